/*
 * Holds one row of the people list as the database returns it. It is an XPO object with no table
 * of its own, keyed by the Soggetto Id, and its properties share names with most columns of the
 * SELECT built by SoggettoElencoViewUtils.SelectQuery. SoggettoElencoView carries the same fields
 * as a plain class.
 */
using DevExpress.Xpo;
using System;

namespace TormeRa.Model.Condomini.DTO
{
    /// <summary>
    /// NonPersistent keeps XPO from mapping this class to a table, so instances only carry values
    /// and are never saved as rows.
    /// </summary>
    [NonPersistent]
    public class SoggettoElencoQueryView : XPLiteObject
    {
        /// <summary>
        /// XPLiteObject needs the Session it belongs to; the constructor passes it on and sets
        /// nothing else.
        /// </summary>
        public SoggettoElencoQueryView(Session session) : base(session)
        { 
        }

        /// <summary>
        /// Key marks Id as the object's identity; it holds the Soggetto Id, the same value the
        /// query filters with its IN list.
        /// </summary>
        [Key]
        public Guid Id { get; set; }
        public string Denominazione { get; set; }
        public string Titolo { get; set; }
        public string Presso { get; set; }
        public string CodiceFiscale { get; set; }
        public string PartitaIva { get; set; }
        public Anagrafiche.TipoSoggetto Tipo { get; set; }
        public bool ContrattoAttivo{ get; set; }
        public bool EsoneroRitenuta { get; set; }
        public string Nome { get; set; }
        public string Cognome { get; set; }
        public string CodiceDestinatarioSDI { get; set; }
        public DateTime? DataNascita { get; set; }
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
        /// Raw nullable integer as stored; SoggettoElencoView types the same field as the nullable
        /// ModalitaComunicazioni enum.
        /// </summary>
        public int? ModalitaComunicazioni { get; set; }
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
        /// Every contact of the person packed into one string. Entries are split by
        /// contactsTypeSeparator, and each entry is the type code, then contactsRowSeparator, then
        /// the reference. It is null when the person has no contacts.
        /// </summary>
        public string ContattiGrigliaStuffed { get; set; }
        public int NumeroContattiEmailStatoAvvisi { get; set; }
        public int NumeroContattiPecStatoAvvisi { get; set; }
        public int NumeroContattiSmsStatoAvvisi { get; set; }
        public int NumeroContattiEmail { get; set; }
        public int NumeroContattiPec { get; set; }
        public int NumeroContattiSolleciti { get; set; }
        /// <summary>
        /// Count of ConsigliereCondominio rows whose appointment spans today, so it can exceed 1.
        /// </summary>
        public int ColConsigliere { get; set; }
        public string StudioDenominazione { get; set; }
        /// <summary>
        /// These three flags are computed only when SelectQuery gets the matching option; otherwise
        /// the query returns 0 and they read false.
        /// </summary>
        public bool FiltroSoggettiAttiviAdOggi { get; set; }
        public bool FiltroSoggettiAttiviAdOggiNotifica { get; set; }
        public bool FiltroSoggettiOrigineAttiviAdOggi { get; set; }
    }
}
