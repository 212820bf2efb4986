/*
 * Persistent record of a change of holders on a property unit within a Gestione, kept through
 * DevExpress XPO with change tracking from SetPropertyValue. It owns a sorted collection of
 * IntestatarioSubentro entries, each marked either Uscita or not, and derives the affected unit
 * and readable summaries from them. Beside audit, date, state, rate-plan and invoicing fields, it
 * offers helpers that convert between TipoRata and TipoRataSubentro, look for later events on the
 * same holders, drop rows with no table, reset processing back to Preparato, and move the event
 * date through the holders' registers before updating DataSubentro itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.Enums;
using TormeRa.Common.Extensions;
using TormeRa.Common.ValueConverters;
using TormeRa.Model.Condomini;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Preventivi;
using TormeRa.Model.Gestioni.Rate;
using DevExpress.Xpo;
using FluentValidation.Attributes;

namespace TormeRa.Model.Gestioni.Subentri {

    /// <summary>
    /// Validation rules are attached through FluentValidation's attribute, which points at
    /// SubentroValidator.
    /// </summary>
    [ValidatorAttribute(typeof(SubentroValidator))]    
    public class Subentro : TrackedEntity<Guid> {
        #region Constructors and Destructors

        public Subentro() {
        }

        /// <summary>
        /// XPO uses this constructor for objects bound to a specific session, both when creating
        /// and when loading them.
        /// </summary>
        public Subentro(Session session) : base(session) {
        }
        #endregion

        private Gestione _gestione;

        /// <summary>
        /// The association name must match the one on the Gestione side so XPO can pair both ends
        /// of the relation.
        /// </summary>
        [Association("Gestione-Subentro")]
        [DisplayName("Gestione")]
        public Gestione Gestione {
            get {
                return _gestione;
            }
            set {
                SetPropertyValue("Gestione", ref _gestione, value);
            }
        }

        public UnitaImmobiliare Unita {
            get {
                // Only the first Uscita entry, in the collection's Tipo ordering, decides the
                // unit; with no Uscita entry the property returns null.
                var uscita = Intestatari.Where(x => x.Tipo == TipoIntestatarioSubentro.Uscita).FirstOrDefault();
                if (uscita == null)
                    return null;
                return uscita.Intestatario.UnitaImmobiliare;
            }
        }

        public IEnumerable<IntestatarioUnitaImmobiliare> GetIntestatariCoinvolti() {
            // ToList gives the caller a separate list of the underlying holders, so later changes
            // to Intestatari do not alter what was returned.
            return Intestatari.Select(x => x.Intestatario).ToList();
        }

        public string GetDescrizioneIngressi() {
            // Entries not marked Uscita are sorted by name, and each is shown with the short
            // description of its new role, TipoRuoloSubentro; for names B and A with roles x and y
            // the result is "A [y]\nB [x]".
            var ingressi = Intestatari.Where(x => x.Tipo != TipoIntestatarioSubentro.Uscita).OrderBy(x => x.Intestatario.Soggetto.Denominazione).ToList();
            // The empty check is needed because Aggregate with no seed throws on an empty
            // sequence, so no entries yields "-".
            return (ingressi.Count() > 0) ? ingressi.Select(x => string.Format("{0} [{1}]",x.Intestatario.Soggetto.Denominazione, x.TipoRuoloSubentro.GetDescrizioneBreve())).Aggregate((current, next) => current + "\n" + next) : "-";
        }
        public string GetDescrizioneUscite() {
            // Mirrors GetDescrizioneIngressi for Uscita entries, but labels each with
            // TipoRuoloOriginale, the role held before the change.
            var uscite = Intestatari.Where(x => x.Tipo == TipoIntestatarioSubentro.Uscita).OrderBy(x => x.Intestatario.Soggetto.Denominazione).ToList();
            return (uscite.Count() > 0) ? uscite.Select(x => string.Format("{0} [{1}]", x.Intestatario.Soggetto.Denominazione, x.TipoRuoloOriginale.GetDescrizioneBreve())).Aggregate((current, next) => current + "\n" + next) : "-";
        }

        private string _inseritoDa;

        [DisplayName("InseritoDa")]
        public string InseritoDa {
            get {
                return _inseritoDa;
            }
            set {
                SetPropertyValue("InseritoDa", ref _inseritoDa, value);
            }
        }

        private string _confermatoDa;

        [DisplayName("ConfermatoDa")]
        public string ConfermatoDa {
            get {
                return _confermatoDa;
            }
            set {
                SetPropertyValue("ConfermatoDa", ref _confermatoDa, value);
            }
        }

        private DateTime _dataInserimento;

        [DisplayName("DataInserimento")]
        public DateTime DataInserimento {
            get {
                return _dataInserimento;
            }
            set {
                SetPropertyValue("DataInserimento", ref _dataInserimento, value);
            }
        }

        /// <summary>
        /// Nullable, unlike DataInserimento, so the record can exist without a confirmation date.
        /// </summary>
        private DateTime? _dataConferma;

        [DisplayName("DataConferma")]
        public DateTime? DataConferma {
            get {
                return _dataConferma;
            }
            set {
                SetPropertyValue("DataConferma", ref _dataConferma, value);
            }
        }

        private DateTime _dataSubentro;

        [DisplayName("DataSubentro")]
        [ValueConverter(typeof(StripTimeConverter))]
        public DateTime DataSubentro {
            get {
                return _dataSubentro;
            }
            set {
                SetPropertyValue("DataSubentro", ref _dataSubentro, value);
            }
        }

        private StatoSubentro _stato;

        [DisplayName("Stato")]
        public StatoSubentro Stato {
            get {
                return _stato;
            }
            set {
                SetPropertyValue("Stato", ref _stato, value);
            }
        }

        private TipoSubentro _tipo;

        [DisplayName("Tipo")]
        public TipoSubentro Tipo {
            get {
                return _tipo;
            }
            set {
                SetPropertyValue("Tipo", ref _tipo, value);
            }
        }

        private string _note;

        [Size(SizeAttribute.Unlimited)]
        [DisplayName("Note")]
        public string Note {
            get {
                return _note;
            }
            set {
                SetPropertyValue("Note", ref _note, value);
            }
        }        

        /// <summary>
        /// A missing rata is treated as a rate of type Subentro rather than as an error.
        /// </summary>
        public static TipoRataSubentro GetTipoRata(Rata rata) {
            if (rata == null)
                return TipoRataSubentro.Subentro;
            return GetTipoRata(rata.Tipo);
        }

        public static TipoRataSubentro GetTipoRata(TipoRata tipoRata) {
            // Only the five ordinary kinds map one to one; any other TipoRata value falls to the
            // default and becomes Subentro.
            switch (tipoRata) {
                case TipoRata.Acconto:
                    return TipoRataSubentro.Acconto;
                case TipoRata.Ordinaria:
                    return TipoRataSubentro.Ordinaria;
                case TipoRata.Straordinaria:
                    return TipoRataSubentro.Straordinaria;
                case TipoRata.Dilazione:
                    return TipoRataSubentro.Dilazione;
                case TipoRata.Conguaglio:
                    return TipoRataSubentro.Conguaglio;
                default:
                    return TipoRataSubentro.Subentro;
            }
        }
        /// <summary>
        /// Inverse of the mapping above, so Ordinaria survives a round trip, but Subentro or any
        /// unlisted value throws, and callers must not pass those.
        /// </summary>
        public static TipoRata GetTipoRata(TipoRataSubentro tipoRata) {
            switch (tipoRata) {
                case TipoRataSubentro.Acconto:
                    return TipoRata.Acconto;
                case TipoRataSubentro.Ordinaria:
                    return TipoRata.Ordinaria;
                case TipoRataSubentro.Straordinaria:
                    return TipoRata.Straordinaria;
                case TipoRataSubentro.Dilazione:
                    return TipoRata.Dilazione;
                case TipoRataSubentro.Conguaglio:
                    return TipoRata.Conguaglio;
                default:
                    throw new Exception("Tipo rata normale non valido SUBENTRO!!!");
            }
        }

        public bool HasSubentriSuccessivi() {
            // For each holder, scans every event linked to the underlying Intestatario and reports
            // true when one has a strictly later DataSubentro; with this event on 1 March and
            // another on 1 June it returns true, while another on 1 March does not count.
            return Intestatari.Any(i => i.Intestatario.Subentri.Where(s => s.Subentro.DataSubentro > DataSubentro).Count() > 0);
        }

        public void RimuoviDatiInutili() {
            foreach (var intestatario in Intestatari) {
                // Rows are gathered with ToList before removal because removing items while
                // enumerating the same XPCollection would break the enumeration.
                var deliberaRemove = intestatario.MillesimiSubentro.Where(x => null == x.Tabella).ToList();
                foreach (var mill in deliberaRemove) {
                    intestatario.MillesimiSubentro.Remove(mill);
                }
                var pianoRemove = intestatario.QuoteSubentro.Where(x => null == x.Tabella).ToList();
                foreach (var pian in pianoRemove) {
                    intestatario.QuoteSubentro.Remove(pian);
                }
            }
        }

        /// <summary>
        /// Clears computed millesimi, quotes, allocations and rates on every holder, detaches the
        /// Preventivo and returns the state to Preparato, while the holders and ParametriRate
        /// themselves stay in place.
        /// </summary>
        public void AzzeraElaborazione() {
            foreach (var intestatario in Intestatari) {
                intestatario.AzzeraMillesimi();
                intestatario.AzzeraQuote();
                intestatario.AzzeraRipartizioni();
                intestatario.AzzeraRate();
            }
            
            Preventivo = null;

            Stato = StatoSubentro.Preparato;
        }

        public void CambiaDataSubentro(DateTime data) {
            // DataSubentro must be assigned only after this loop, because the nucleus registers
            // are matched against the old date.
            foreach (var intestatario in Intestatari) {
                foreach (var nucleo in intestatario.Intestatario.RegistriNucleoFamiliare) {
                    // Only nucleus registers dated exactly on the current event date are moved;
                    // registers with other dates keep theirs.
                    if (nucleo.DataRiferimento == DataSubentro) {
                        nucleo.DataRiferimento = data;
                    }
                }
                // Unlike the nucleus registers, every percentage register of the entry is moved
                // with no date check.
                foreach (var percentuale in intestatario.RegistriPercentuali) {
                    percentuale.DataRiferimento = data;
                }
                // Called after the registers are updated so it works from the new dates.
                intestatario.Intestatario.CompilaDateSubentro();
            }
            DataSubentro = data;
        }

        private Preventivo _preventivo;
        
        /// <summary>
        /// Paired with the Preventivo side of the relation; AzzeraElaborazione sets this to null
        /// when processing is reset.
        /// </summary>
        [Association("Preventivo-Subentro")]
        [DisplayName("Preventivo")]
        public Preventivo Preventivo {
            get {
                return _preventivo;
            }
            set {
                SetPropertyValue("Preventivo", ref _preventivo, value);
            }
        }

        private ModalitaRateSubentro _modalitaRate;
        
        [DisplayName("ModalitaRate")]
        public ModalitaRateSubentro ModalitaRate {
            get {
                return _modalitaRate;
            }
            set {
                SetPropertyValue("ModalitaRate", ref _modalitaRate, value);
            }
        }

        /// <summary>
        /// Defaults to 1 in AfterConstruction.
        /// </summary>
        private int _numeroRate;

        [DisplayName("NumeroRate")]
        public int NumeroRate {
            get {
                return _numeroRate;
            }
            set {
                SetPropertyValue("NumeroRate", ref _numeroRate, value);
            }
        }

        private int _intervalloMesiRate;
        
        [DisplayName("IntervalloMesiRate")]
        public int IntervalloMesiRate {
            get {
                return _intervalloMesiRate;
            }
            set {
                SetPropertyValue("IntervalloMesiRate", ref _intervalloMesiRate, value);
            }
        }

        /// <summary>
        /// Defaults to 31 in AfterConstruction.
        /// </summary>
        private int _giornoScadenzaRate;       

        [DisplayName("GiornoScadenzaRate")]
        public int GiornoScadenzaRate {
            get {
                return _giornoScadenzaRate;
            }
            set {
                SetPropertyValue("GiornoScadenzaRate", ref _giornoScadenzaRate, value);
            }
        }

        private DateTime? _dataInizioRate;
        
        [DisplayName("DataInizioRate")]
        [ValueConverter(typeof(StripTimeConverter))]
        public DateTime? DataInizioRate {
            get {
                return _dataInizioRate;
            }
            set {
                SetPropertyValue("DataInizioRate", ref _dataInizioRate, value);
            }
        }

        /// <summary>
        /// Defaults to 2 in AfterConstruction.
        /// </summary>
        private int _arrotondamentoRate;
        
        [DisplayName("ArrotondamentoRate")]
        public int ArrotondamentoRate {
            get {
                return _arrotondamentoRate;
            }
            set {
                SetPropertyValue("ArrotondamentoRate", ref _arrotondamentoRate, value);
            }
        }

        private bool _fatturato;

        [System.ComponentModel.DisplayName("Fatturato")]
        public bool Fatturato {
            get {
                return _fatturato;
            }
            set {
                SetPropertyValue("Fatturato", ref _fatturato, value);
            }
        }

        /// <summary>
        /// Kept separately from the Fatturato flag; nothing here keeps the two consistent.
        /// </summary>
        private TipoFatturazione _statoFatturazione;

        [System.ComponentModel.DisplayName("StatoFatturazione")]       
        public TipoFatturazione StatoFatturazione {
            get {
                return _statoFatturazione;
            }
            set {
                SetPropertyValue("StatoFatturazione", ref _statoFatturazione, value);
            }
        }

        private string _numeroFattura;

        [System.ComponentModel.DisplayName("NumeroFattura")]
        public string NumeroFattura {
            get {
                return _numeroFattura;
            }
            set {
                SetPropertyValue("NumeroFattura", ref _numeroFattura, value);
            }
        }

        /// <summary>
        /// Aggregated with DeleteOnRemove makes the entries owned by this record: deleting it
        /// deletes them, and removing one from the collection deletes that entry instead of only
        /// unlinking it.
        /// </summary>
        [Aggregated]
        [Association("Subentro-IntestatarioSubentro")]
        [DeleteOnRemove]
        [SortCollection("Tipo")]
        public XPCollection<IntestatarioSubentro> Intestatari {
            get {
                return GetCollection<IntestatarioSubentro>("Intestatari");
            }
        }

        [Aggregated]
        [Association("Subentro-ParametriRataSubentro")]
        [DeleteOnRemove]
        [SortCollection("DataScadenza")]
        public XPCollection<ParametriRataSubentro> ParametriRate {
            get {
                return GetCollection<ParametriRataSubentro>("ParametriRate");
            }
        }

        /// <summary>
        /// XPO calls this only for newly created objects, not for ones loaded from the database, so
        /// these defaults never overwrite stored values.
        /// </summary>
        public override void AfterConstruction() {
            base.AfterConstruction();
            Tipo = TipoSubentro.Normale;
            ModalitaRate = ModalitaRateSubentro.RateEsistenti;
            IntervalloMesiRate = 1;
            NumeroRate = 1;
            GiornoScadenzaRate = 31;
            ArrotondamentoRate = 2;
        }
    }
}
