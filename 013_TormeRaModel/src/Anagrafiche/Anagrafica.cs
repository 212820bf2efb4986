/*
 * Contracts and enums for the address-book model. Small interfaces let an entity expose its
 * contact entries, the subset meant for communications, a default bank account and a postal label,
 * and IDestinatarioComunicazione combines all four with an Id, tax codes and web credentials so
 * one type can stand for any recipient. IDestinatarioEmail is separate and exposes plain and PEC
 * addresses, with a method that filters them by contact type. The enums hold the choices stored on
 * these records, with Description, and sometimes ShortDescription, carrying the label for each
 * value.
 */
using TormeRa.Common;
using TormeRa.Model.Assemblee;
using TormeRa.Model.Condomini;
using DevExpress.Xpo;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using MoreLinq;
using TormeRa.Common.Enums;
using TormeRa.Model.Condomini.Pratiche;
using YAXLib;
using System.Runtime.CompilerServices;
using DevExpress.Xpo.Metadata;
using TormeRa.Model.Gestioni.Rate;
using TormeRa.Model.Condomini.Sinistri;
using FluentValidation.Attributes;
using FluentValidation;
using TormeRa.Common.Attributes;
using TormeRa.Model.CRM;
using TormeRa.Model.Condomini.RegistroAnagrafe;

namespace TormeRa.Model.Anagrafiche {
    /// <summary>
    /// Contacts meant for communications; the full list is IContattiProvider.ElencoContatti, and
    /// IDestinatarioComunicazione requires both.
    /// </summary>
    public interface IContattiComunicazioniProvider {
        List<IContatto> ContattiPerComunicazioni { get; }
    }

    public interface IContattiProvider {
        List<IContatto> ElencoContatti { get; }
    }

    /// <summary>
    /// One contact entry: its kind, the value itself in Riferimento, a note, and flags for use in
    /// communications and for deadlines.
    /// </summary>
    public interface IContatto {
        TipoContatto Tipologia { get; set; }
        string Riferimento { get; set; }
        string Note { get; set; }
        bool UtilizzaPerComunicazioni { get; set; }
        bool Scadenze { get; set; }
    }

    /// <summary>
    /// Nullable on purpose: null means no choice was made, which differs from an explicit false.
    /// </summary>
    public interface IContattoIntervento {
        bool? UtilizzaComunicazioneIntervento { get; set; }
    }

    public interface IContoCorrenteProvider {
        ContoCorrente ContoCorrentePredefinito { get; }
    }

    /// <summary>
    /// A recipient that can be labelled for post, reached through its contacts and paid through its
    /// default account, identified by Id, VAT number and tax code.
    /// </summary>
    public interface IDestinatarioComunicazione : IIndirizzoEtichetta, IContattiProvider, IContoCorrenteProvider, IContattiComunicazioniProvider {
        Guid Id { get; }
        string PartitaIva { get; }
        string CodiceFiscale { get; }
        string WebUsername { get; }
        string WebPassword { get; }
    }

    /// <summary>
    /// Email recipient: plain and PEC addresses as arrays, and GetIndirizziEmail to pick the
    /// addresses whose contact type is among those passed.
    /// </summary>
    public interface IDestinatarioEmail {
        Guid Id { get; }
        string DescrizioneDestinatario { get; }
        string[] IndirizziEmail { get; }
        string[] IndirizziPec { get; }

        List<IndirizzoEmail> GetIndirizziEmail(IEnumerable<TipoContatto> tipiEmail);
    }

    /// <summary>
    /// How text for CBI bank files is handled: keep every character (zero, the default) or strip
    /// the discouraged ones.
    /// </summary>
    public enum ModalitaCaratteriCBI {
        [Description("Utilizza tutti i caratteri")]
        UsaTuttiCaratteri = 0,

        [Description("Rimuovi caratteri non consigliati")]
        UsaSoloCaratteriConsigliati
    }

    /// <summary>
    /// Nessuno is zero, so an unset value reads as 'non indicato'.
    /// </summary>
    public enum Sesso {
        [Description("non indicato")]
        Nessuno = 0,

        [Description("M")]
        Maschio,

        [Description("F")]
        Femmina
    }

    /// <summary>
    /// Members run 0 to 7 in order and are not bit flags: Email is 1 and Sms 2, but EmailEPecESms
    /// is 6 and PecESms 7, so OR-ing channels together gives the wrong member.
    /// </summary>
    public enum StatoAvvisi {
        [Description("-")]
        Nessuno = 0,
        Email,
        Sms,

        [Description("Email e Sms")]
        EmailESms,
        Pec,

        [Description("Email e Pec")]
        EmailEPec,

        [Description("Email, Pec e Sms")]
        EmailEPecESms,

        [Description("Pec e Sms")]
        PecESms,
    }

    /// <summary>
    /// Email channels only; Pec is 2 here but 4 in StatoAvvisi, so values cannot be cast between
    /// the two enums.
    /// </summary>
    public enum StatoEmail {
        [Description("-")]
        Nessuno = 0,
        Email,
        Pec,

        [Description("Email e Pec")]
        EmailEPec,
    }

    /// <summary>
    /// Contact kinds with full and short labels; Fax, Skype and Altro have no ShortDescription, and
    /// EmailPec has value 7, after Altro (6).
    /// </summary>
    public enum TipoContatto1 {
        [Description("Telefono Fisso")]
        [ShortDescription("Tel.")]
        Telefono = 0,

        [Description("Telefono Cellulare")]
        [ShortDescription("Cell.")]
        Cellulare,

        [Description("Fax")]
        Fax,

        [Description("Email")]
        [ShortDescription("Email")]
        Email,

        [Description("Web")]
        [ShortDescription("Web")]
        Web,

        [Description("Skype")]
        Skype,

        [Description("Altro")]
        Altro,

        [Description("Email (PEC)")]
        [ShortDescription("PEC")]
        EmailPec,
    }

    /// <summary>
    /// Default bank route for MAV collections; Nessuno is zero and labelled BCC, so an unset value
    /// means that bank.
    /// </summary>
    public enum TipoInvioPredefinitoMAV {
        [Description("BCC")]
        Nessuno = 0,

        [Description("BANCA Sondrio")]
        Sondrio,

        [Description("BANCA Intesa")]
        Intesa
    }

    /// <summary>
    /// Numbered from 1, so zero, the default of an unset field, matches no member.
    /// </summary>
    public enum TipoSettoreAttivita {
        [Description("Legale")]
        Legale = 1,

        [Description("Perito")]
        Perito,

        [Description("Assicurazione")]
        Assicurazione
    }

    /// <summary>
    /// Reale is zero and therefore the default.
    /// </summary>
    public enum TipoSoggetto {
        Reale = 0,
        Virtuale
    }

    /// <summary>
    /// Kind of supplier: company (zero, the default) or sole trader.
    /// </summary>
    public enum TipologiaFornitore {
        [Description("Società")]
        Societa = 0,

        [Description("Ditta Individuale")]
        ImpresaIndividuale
    }
}
