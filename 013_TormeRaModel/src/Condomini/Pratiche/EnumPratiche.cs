/*
 * Enums classifying legal cases: court level, kind of counterparty, kind of attached document and
 * kind of case. Each one starts at 1, so zero, the default of an unset field, matches no member
 * and has no Description.
 */
using TormeRa.Common;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Documenti;
using DevExpress.Xpo;
using System.ComponentModel;
using MoreLinq;
using TormeRa.Model.CRM;
using FluentValidation.Attributes;
using FluentValidation;
using DevExpress.Xpo.Metadata;
using System.Runtime.CompilerServices;
using DevExpress.Data.Filtering;
using Newtonsoft.Json;
using Itenso.TimePeriod;

namespace TormeRa.Model.Condomini.Pratiche {
    /// <summary>
    /// Mediazione has value 5, after Altro (4), so the numbers do not follow the order of court
    /// levels.
    /// </summary>
    public enum GradoPratica {
        [Description("1° grado")]
        Primogrado = 1,

        [Description("Appello")]
        Appello,

        [Description("Cassazione")]
        Cassazione,

        [Description("Altro")]
        Altro,

        [Description("Mediazione")]
        Mediazione,
    }

    /// <summary>
    /// Legale is 4 and Perito 5 here, while TipoSettoreAttivita numbers them 1 and 2, so values
    /// cannot be cast between the two enums.
    /// </summary>
    public enum TipoContropartePratica {
        [Description("Condominio")]
        Condominio = 1,

        [Description("Fornitore")]
        Fornitore,

        [Description("Soggetto")]
        Soggetto,

        [Description("Legale")]
        Legale,

        [Description("Perito")]
        Perito,

        [Description("CTU")]
        Ctu,

        [Description("Altro")]
        Altro,
    }

    /// <summary>
    /// Only AttiGiudiziari has a Description; the other members have none.
    /// </summary>
    public enum TipoDocumentoPratica {
        Preventivo = 1,
        Consuntivo,
        Verbale,
        Estrattoconto,
        Corrispondenza,

        [Description("Atti Giudiziari")]
        AttiGiudiziari,

        Altro,
    }

    /// <summary>
    /// Altro is 1 here, the first member, while GradoPratica and TipoContropartePratica place it
    /// later with other values.
    /// </summary>
    public enum TipoPratica {
        [Description("Altro")]
        Altro = 1,

        [Description("Azione verso condomino")]
        AzioneVersoCondomino,

        [Description("Azione verso costruttore")]
        AzioneVersoCostruttore,

        [Description("Azione verso fornitore")]
        AzioneVersoFornitore,

        [Description("Azione verso terze parti")]
        AzioneVersoTerzeParti,

        [Description("Messa in mora")]
        MessaInMora,

        [Description("Decreto")]
        Decreto,

        [Description("Negoziazione")]
        Negoziazione,
    }
}
