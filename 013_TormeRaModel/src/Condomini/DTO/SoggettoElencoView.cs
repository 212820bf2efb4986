/*
 * Carries one row of the people list as a plain object with no XPO Session. It holds the same
 * fields as SoggettoElencoQueryView, except that ModalitaComunicazioni is a nullable enum instead
 * of an integer.
 */
using System;
using TormeRa.Common.Enums;
using TormeRa.Model.Anagrafiche;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
namespace TormeRa.Model.Condomini.DTO
{
    /// <summary>
    /// Unlike the query view it needs no Session, so it can be built with new and filled property
    /// by property.
    /// </summary>
    public class SoggettoElencoView
    {
        public SoggettoElencoView()
        {
        }

        /// <summary>
        /// Key comes from DevExpress.Xpo and marks Id, the Soggetto Id, as the row identity.
        /// </summary>
        [Key]
        public Guid Id { get; set; }
        public string Denominazione { get; set; }
        public string Titolo { get; set; }
        public string Presso { get; set; }
        public TipoSoggetto Tipo { get; set; }
        public bool ContrattoAttivo { get; set; }
        public bool EsoneroRitenuta { get; set; }
        public string CodiceFiscale { get; set; }
        public string PartitaIva { get; set; }
        public string Nome { get; set; }
        public string Cognome { get; set; }
        public DateTime? DataNascita { get; set; }
        public string CodiceDestinatarioSDI { get; set; }
        public string Pec { get; set; }
        public string Username { get; set; }
        public string Nazione { get; set; }
        public DateTime? LastMyRaldaVikLogin { get; set; }
        public int MyRaldaVikLoginNumber { get; set; }
        public bool MyRaldaVikPushEnabled { get; set; }
        public bool SollecitoAutomatico { get; set; }
        public DateTime? WebLastAccessTime { get; set; }
        public int? WebAccessCount { get; set; }
        /// <summary>
        /// Nullable, so a row with no stored communication mode can keep null here.
        /// </summary>
        public ModalitaComunicazioni? ModalitaComunicazioni { get; set; }
        public bool WebEnabled { get; set; }
        public string WebUsername { get; set; }
        public string Note { get; set; }
        public string IndirizzoVia { get; set; }
        public string IndirizzoComune { get; set; }
        public string IndirizzoCap { get; set; }
        public string IndirizzoCivico { get; set; }
        public string IndirizzoNazione { get; set; }
        public string IndirizzoSiglaProvincia { get; set; }
        public string IndirizzoInterno { get; set; }
        public string IndirizzoLocalita { get; set; }
        public string IndirizzoCorrispondenzaVia { get; set; }
        public string IndirizzoCorrispondenzaComune { get; set; }
        public string IndirizzoCorrispondenzaCap { get; set; }
        public string IndirizzoCorrispondenzaCivico { get; set; }
        public string IndirizzoCorrispondenzaNazione { get; set; }
        public string IndirizzoCorrispondenzaSiglaProvincia { get; set; }
        public string IndirizzoCorrispondenzaInterno { get; set; }
        public string IndirizzoCorrispondenzaLocalita { get; set; }
        public bool UsaIndirizzoCorrispondenza { get; set; }
        /// <summary>
        /// Packed contact string: split first on SoggettoElencoViewUtils.contactsTypeSeparator,
        /// then split each part on contactsRowSeparator to get the type code and the reference.
        /// Unlike the counts below, it includes contacts not flagged for communications.
        /// </summary>
        public string ContattiGrigliaStuffed { get; set; }
        /// <summary>
        /// These three count contacts of type Email, EmailPec and Cellulare respectively, keeping
        /// only those flagged for communications and with Scadenze set.
        /// </summary>
        public int NumeroContattiEmailStatoAvvisi { get; set; }
        public int NumeroContattiPecStatoAvvisi { get; set; }
        public int NumeroContattiSmsStatoAvvisi { get; set; }
        public int NumeroContattiEmail { get; set; }
        public int NumeroContattiPec { get; set; }
        /// <summary>
        /// Email and EmailPec contacts together, counting those flagged for communications with
        /// SollecitoAutomatico set.
        /// </summary>
        public int NumeroContattiSolleciti { get; set; }
        public int ColConsigliere { get; set; }
        public string StudioDenominazione { get; set; }
        /// <summary>
        /// False unless the list was loaded with the matching SelectQuery option;
        /// SoggettoElencoViewUtils builds the test behind each flag.
        /// </summary>
        public bool FiltroSoggettiAttiviAdOggi { get; set; }
        public bool FiltroSoggettiAttiviAdOggiNotifica { get; set; }
        public bool FiltroSoggettiOrigineAttiviAdOggi { get; set; }
    }
}
