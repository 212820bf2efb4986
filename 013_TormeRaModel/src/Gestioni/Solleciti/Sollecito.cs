/*
 * Persists a sollecito record for a Soggetto of a Condominio. Aggregated child rows link it to the
 * Rata it covers, the RipartizioneVersamento allocations that reduce it, acconto allocations,
 * intestatari and attachments. The amount is not stored: ImportoSollecito and
 * ImportoSollecitoInScadenza recompute it on each read from the Rate and Ripartizioni rows, and
 * the first also reads a setting on the Condominio's Studio. Other read-only properties turn
 * stored fields into flags or labels. The remaining fields track dates, numbering, status,
 * invoicing and send mode, and the attached validator declares no rules.
 */
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.Documenti;
using TormeRa.Model.Gestioni.Rate;
using TormeRa.Model.Gestioni.Rate.Utils;
using TormeRa.Model.Gestioni.Versamenti;
using DevExpress.Xpo;
using TormeRa.Common.Enums;
using System;
using System.Linq;
using FluentValidation.Attributes;

namespace TormeRa.Model.Gestioni.Solleciti
{
    [Validator(typeof(SollecitoValidator))]
    public class Sollecito : TrackedEntity<Guid>
    {
        /// <summary>
        /// Sums TotaleRata over the linked Rata, then subtracts allocations. When
        /// Condominio.Studio.ShowDownPayment is true it subtracts all Ripartizioni; otherwise only
        /// those whose Ripartizione.Rata is set and has the Id of a linked Rata. Example: rate of
        /// 100 and 50 give 150; with allocations of 30 on the first rata and 20 tied to no rata,
        /// the result is 100 when the setting is true and 120 otherwise. Condominio and its Studio
        /// must be set, since both are dereferenced.
        /// </summary>
        public decimal ImportoSollecito
        {
            get
            {
                decimal ris = 0m;

                ris += Rate.Sum(x => x.Rata.TotaleRata);
                decimal AccontiStornare = 0;
                // Matching is by Rata.Id, so an allocation counts even when it points to a
                // different in-memory instance of the same Rata than the SollecitoRata row holds.
                AccontiStornare = Condominio.Studio.ShowDownPayment == true ? Ripartizioni.Sum(x => x.Ripartizione.Importo) : Ripartizioni.Where(x => x.Ripartizione.Rata != null && Rate.Any(r => r.Rata.Id == x.Ripartizione.Rata.Id)).Sum(x => x.Ripartizione.Importo);
                ris -= AccontiStornare;

                return ris;
            }
        }
        /// <summary>
        /// Same sum as ImportoSollecito, but it always subtracts only the allocations tied to a
        /// linked Rata and ignores the Studio setting. With the example above it gives 120 in both
        /// cases.
        /// </summary>
        public decimal ImportoSollecitoInScadenza
        {
            get
            {
                decimal ris = 0m;

                ris += Rate.Sum(x => x.Rata.TotaleRata);
                decimal AccontiStornare = 0;
                AccontiStornare = Ripartizioni.Where(x => x.Ripartizione.Rata != null && Rate.Any(r => r.Rata.Id == x.Ripartizione.Rata.Id)).Sum(x => x.Ripartizione.Importo);
                ris -= AccontiStornare;

                return ris;
            }
        }
        /// <summary>
        /// True if at least one linked Rata has PraticaLegaleInCorso set; false when Rate is empty.
        /// </summary>
        public bool HasPraticaLegaleCollegata
        {
            get
            {
                return Rate.Any(r => r.Rata.PraticaLegaleInCorso);
            }
        }
        /// <summary>
        /// True only when RagioneMancatoInvioAutomatico is NessunaInformazione; any other stored
        /// value makes it false.
        /// </summary>
        public bool SollecitoAutomaticoInviabile
        {
            get
            {
                return RagioneMancatoInvioAutomatico == StatoSollecitoRigariepilogoRateVersamenti.NessunaInformazione;                
            }
        }
        /// <summary>
        /// Reports "SISTEMA" when RicreatoDaELRATIA is set or CreatedBy equals "SYSTEM" in any case;
        /// every other creator, null included, reports "UTENTE".
        /// </summary>
        public string CreatoDa
        {
            get
            {
                return this.RicreatoDaELRATIA||(this.CreatedBy!=null&& this.CreatedBy.Equals("SYSTEM", StringComparison.InvariantCultureIgnoreCase)) ? "SISTEMA" : "UTENTE";
            }
        }
        /// <summary>
        /// Unlike CreatoDa, only "SYSTEM" in any case is mapped, to "SISTEMA". Every other value,
        /// null included, is returned unchanged rather than as "UTENTE".
        /// </summary>
        public string AggiornatoDa
        {
            get
            {
                return (this.UpdatedBy != null && this.UpdatedBy.Equals("SYSTEM", StringComparison.InvariantCultureIgnoreCase)) ? "SISTEMA" : this.UpdatedBy;
            }
        }


        public Sollecito() { }
        public Sollecito(Session session)
            : base(session) { }

        private Condominio _condominio;
        [Association("Condominio-Sollecito"), DisplayName("Condominio")]
        public Condominio Condominio
        {
            get { return _condominio; }
            set { SetPropertyValue("Condominio", ref _condominio, value); }
        }
        private Soggetto _soggetto;
        [Association("Soggetto-Sollecito"), DisplayName("Soggetto")]
        public Soggetto Soggetto
        {
            get { return _soggetto; }
            set { SetPropertyValue("Soggetto", ref _soggetto, value); }
        }

        private DateTime _dataGenerazione;
        [DisplayName("Data Generazione")]
        public DateTime DataGenerazione
        {
            get { return _dataGenerazione; }
            // Setters from here on pass nameof, so renaming a property keeps its
            // change-notification name in step; the string literals used by Condominio and
            // Soggetto do not.
            set { SetPropertyValue(nameof(DataGenerazione), ref _dataGenerazione, value); }
        }

        /// <summary>
        /// The other dates default to DateTime.MinValue until set, while this one can stay null
        /// when no date is recorded.
        /// </summary>
        private DateTime? _dataProprietario;
        [DisplayName("DataProprietario")]
        public DateTime? DataProprietario
        {
            get { return _dataProprietario; }
            set { SetPropertyValue(nameof(DataProprietario), ref _dataProprietario, value); }
        }

        private DateTime _rateAl;
        [DisplayName("RateAl")]
        public DateTime RateAl
        {
            get { return _rateAl; }
            set { SetPropertyValue(nameof(RateAl), ref _rateAl, value); }
        }

        private DateTime _versamentiAl;
        [DisplayName("Versamenti Al")]
        public DateTime VersamentiAl
        {
            get { return _versamentiAl; }
            set { SetPropertyValue(nameof(VersamentiAl), ref _versamentiAl, value); }
        }

        private bool _inviaCopiaProprietario;
        [DisplayName("InviaCopiaProprietario")]
        public bool InviaCopiaProprietario
        {
            get { return _inviaCopiaProprietario; }
            set { SetPropertyValue(nameof(InviaCopiaProprietario), ref _inviaCopiaProprietario, value); }
        }
        private string _note;
        /// <summary>
        /// SizeAttribute.Unlimited maps Note to an unbounded text column instead of XPO's default
        /// string length.
        /// </summary>
        [Size(SizeAttribute.Unlimited)]
        [DisplayName("Note")]
        public string Note
        {
            get { return _note; }
            set { SetPropertyValue(nameof(Note), ref _note, value); }
        }


        private TipoSollecito _tipoSollecito;
        [DisplayName("TipoSollecito")]
        public TipoSollecito TipoSollecito
        {
            get { return _tipoSollecito; }
            set { SetPropertyValue(nameof(TipoSollecito), ref _tipoSollecito, value); }
        }
        /// <summary>
        /// Stored separately from the NumeroSollecito on each SollecitoRata; nothing here keeps the
        /// two equal.
        /// </summary>
        private int _numeroSollecito;
        [DisplayName("NumeroSollecito")]
        public int NumeroSollecito
        {
            get { return _numeroSollecito; }
            set { SetPropertyValue(nameof(NumeroSollecito), ref _numeroSollecito, value); }
        }

        private StatoSollecito _stato;
        [DisplayName("Stato")]
        public StatoSollecito Stato
        {
            get { return _stato; }
            set { SetPropertyValue(nameof(Stato), ref _stato, value); }
        }
        private bool _spesaRegistrata;
        [DisplayName("SpesaRegistrata")]
        public bool SpesaRegistrata
        {
            get { return _spesaRegistrata; }
            set { SetPropertyValue(nameof(SpesaRegistrata), ref _spesaRegistrata, value); }
        }
        private bool _fatturato;
        [DisplayName("Fatturato")]
        public bool Fatturato
        {
            get { return _fatturato; }
            set { SetPropertyValue(nameof(Fatturato), ref _fatturato, value); }
        }
        /// <summary>
        /// Nullable, so a sollecito can be saved with no send mode chosen.
        /// </summary>
        private SollecitoModalitaInvio? _modalitaInvio;
        [DisplayName("ModalitaInvio")]
        public SollecitoModalitaInvio? ModalitaInvio
        {
            get { return _modalitaInvio; }
            set { SetPropertyValue(nameof(ModalitaInvio), ref _modalitaInvio, value); }
        }
        /// <summary>
        /// Unlike its neighbours it carries no DisplayName attribute.
        /// </summary>
        bool _incassoVerificato;
        public bool IncassoVerificato
        {
            get { return _incassoVerificato; }
            set { SetPropertyValue(nameof(IncassoVerificato), ref _incassoVerificato, value); }
        }

        private TipoFatturazione _statoFatturazione;
        [DisplayName("StatoFatturazione")]
        public TipoFatturazione StatoFatturazione
        {
            get { return _statoFatturazione; }
            set { SetPropertyValue(nameof(StatoFatturazione), ref _statoFatturazione, value); }
        }
        private string _numeroFattura;
        [DisplayName("NumeroFattura")]
        public string NumeroFattura
        {
            get { return _numeroFattura; }
            set { SetPropertyValue(nameof(NumeroFattura), ref _numeroFattura, value); }
        }

        private StatoSollecitoRigariepilogoRateVersamenti _ragioneMancatoInvioAutomatico;
        [DisplayName("RagioneMancatoInvioAutomatico")]
        public StatoSollecitoRigariepilogoRateVersamenti RagioneMancatoInvioAutomatico
        {
            get { return _ragioneMancatoInvioAutomatico; }
            set { SetPropertyValue(nameof(RagioneMancatoInvioAutomatico), ref _ragioneMancatoInvioAutomatico, value); }
        }
        
        /// <summary>
        /// The explicit false matches the bool default; when true, CreatoDa reports "SISTEMA"
        /// regardless of CreatedBy.
        /// </summary>
        bool _RicreatoDaELRATIA = false;
        [DisplayName("RicreatoDaELRATIA")]
        public bool RicreatoDaELRATIA
        {
            get { return _RicreatoDaELRATIA; }
            set { SetPropertyValue(nameof(RicreatoDaELRATIA), ref _RicreatoDaELRATIA, value); }
        }


        /// <summary>
        /// ImportoSollecito, ImportoSollecitoInScadenza and HasPraticaLegaleCollegata all read
        /// their Rata through these rows, so each row's Rata must be non-null for those getters to
        /// work.
        /// </summary>
        [Association("Sollecito-SollecitoRata"), Aggregated, DeleteOnRemove]
        public XPCollection<SollecitoRata> Rate
        {
            get { return GetCollection<SollecitoRata>(nameof(Rate)); }
        }
        /// <summary>
        /// These are the allocations subtracted by both amount properties, so each row's
        /// Ripartizione must be non-null.
        /// </summary>
        [Association("Sollecito-SollecitoRipartizioneVersamento"), Aggregated, DeleteOnRemove]
        public XPCollection<SollecitoRipartizioneVersamento> Ripartizioni
        {
            get { return GetCollection<SollecitoRipartizioneVersamento>(nameof(Ripartizioni)); }
        }
        /// <summary>
        /// Neither amount property reads Acconti, so rows here do not change ImportoSollecito.
        /// </summary>
        [Association("Sollecito-SollecitoRipartizioneVersamentoAcconto"), Aggregated, DeleteOnRemove]
        public XPCollection<SollecitoRipartizioneVersamentoAcconto> Acconti
        {
            get { return GetCollection<SollecitoRipartizioneVersamentoAcconto>(nameof(Acconti)); }
        }
        [Association("Sollecito-SollecitoIntestatario"), Aggregated, DeleteOnRemove]
        public XPCollection<SollecitoIntestatario> Intestatari
        {
            get { return GetCollection<SollecitoIntestatario>(nameof(Intestatari)); }
        }
        [Association("Sollecito-AllegatoSollecito"), Aggregated, DeleteOnRemove]
        public XPCollection<AllegatoSollecito> Allegati
        {
            get { return GetCollection<AllegatoSollecito>(nameof(Allegati)); }
        }
    }
    /// <summary>
    /// No rules are declared, so FluentValidation accepts every Sollecito.
    /// </summary>
    public class SollecitoValidator : FluentValidation.AbstractValidator<Sollecito>
    {
        public SollecitoValidator()
        {
        }
    }
}
