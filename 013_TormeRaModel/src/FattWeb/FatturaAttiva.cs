/*
 * Defines the persistent DevExpress XPO record for an issued invoice, mapped to the
 * CHA_FatturaAttiva table with a Guid key from its tracked-entity base and checked by
 * FatturaAttivaValidator. Every property in the Properties region pairs a private backing field
 * with a setter that goes through SetPropertyValue, so XPO is told of each change.
 * FormatoTrasmissione is the one stored-looking property that skips this. Amounts map to
 * decimal(10,2) columns, dates are split into required DateTime values and optional nullable ones,
 * and customer, payment and tax data are plain strings and ints with no checks in the class
 * itself. Three association properties link the invoice to a StudioAmministratori, a
 * DatiOrdineAcquisto and a DatiFatturaCollegata, and three read-only properties build text keys
 * from stored values.
 */
namespace TormeRa.Model.FattWeb
{
    using System;
    using TormeRa.Common;
    using TormeRa.Core;
    using TormeRa.Model.Condomini;
    using TormeRa.Model.Studi;
    using DevExpress.Xpo;
    using FluentValidation.Attributes;

    /// <summary>
    /// Entity of FatturaAttiva.
    /// </summary>
    [ValidatorAttribute(typeof(FatturaAttivaValidator))]
    [Persistent(@"CHA_FatturaAttiva")]
    public partial class FatturaAttiva : TrackedEntity<Guid>
    {
        /// <summary>
        /// Plain auto-property set to "FPR12" on every construction; its setter bypasses
        /// SetPropertyValue, so assigning it raises no XPO change notification, unlike the
        /// properties in the region below.
        /// </summary>
        public string FormatoTrasmissione { get; set; } = "FPR12";

        /// <summary>
        /// Parameterless constructor that only defers to the base; use the Session overload when
        /// the object has to belong to a specific XPO session or unit of work.
        /// </summary>
        public FatturaAttiva()
          : base()
        { }
        /// <summary>
        /// Hands the given XPO Session to the base, the constructor form XPO relies on to create
        /// and load instances inside a session.
        /// </summary>
        public FatturaAttiva(Session session) : base(session) { }


        #region Properties

        private String _ragioneSocialeCliente;
        /// <summary>
        /// DisplayName only supplies a caption equal to the property name; the string passed to
        /// SetPropertyValue must match the property name, or the change notification names the
        /// wrong member.
        /// </summary>
        [DisplayName(@"RagioneSocialeCliente")]
        public String RagioneSocialeCliente
        {
            get
            {
                return _ragioneSocialeCliente;
            }
            set
            {
                // SetPropertyValue writes the backing field and raises XPO's change notification
                // only when the new value differs, so assigning the same value again leaves the
                // object unmodified; every setter in this region follows the same pattern.
                SetPropertyValue(@"RagioneSocialeCliente", ref _ragioneSocialeCliente, value);
            }
        }


        private StudioAmministratori _studio;
        /// <summary>
        /// XPO pairs the two ends of a relation by this association name, so the
        /// StudioAmministratori side has to use the same string; renaming it on one side only
        /// breaks the mapping.
        /// </summary>
        [Association(@"StudioAmministratori-FatturaAttiva")]
        [DisplayName(@"Studio")]
        public StudioAmministratori Studio
        {
            get
            {
                return _studio;
            }
            set
            {
                SetPropertyValue<StudioAmministratori>(@"Studio", ref _studio, value);
            }
        }


        /// <summary>
        /// Stored as free text with no validation in this class; like the other strings without
        /// Size or DbType, it gets XPO's default column length.
        /// </summary>
        private string _tipodocumento;
        public string TipoDocumento
        {
            get
            {
                return _tipodocumento;
            }
            set
            {
                SetPropertyValue<string>(@"TipoDocumento", ref _tipodocumento, value);
            }
        }


        /// <summary>
        /// CausalePagamento and TipoModalitaPagamento are free strings; null or empty values are
        /// accepted by these setters.
        /// </summary>
        private string _causalePagamento;
        public string CausalePagamento
        {
            get
            {
                return _causalePagamento;
            }
            set
            {
                SetPropertyValue<string>(@"CausalePagamento", ref _causalePagamento, value);
            }
        }

        private string _tipomodalitapagamento;
        public string TipoModalitaPagamento
        {
            get
            {
                return _tipomodalitapagamento;
            }
            set
            {
                SetPropertyValue<string>(@"TipoModalitaPagamento", ref _tipomodalitapagamento, value);
            }
        }


        /// <summary>
        /// Condominio and Soggetto hold text, not references to other entities, so they keep
        /// whatever value was assigned even if related records change.
        /// </summary>
        private string _condominio;
        public string Condominio
        {
            get
            {
                return _condominio;
            }
            set
            {
                SetPropertyValue<string>(@"Condominio", ref _condominio, value);
            }
        }

        private string _soggetto;
        public string Soggetto
        {
            get
            {
                return _soggetto;
            }
            set
            {
                SetPropertyValue<string>(@"Soggetto", ref _soggetto, value);
            }
        }


        /// <summary>
        /// Non-nullable, so an invoice that was never given this date holds DateTime.MinValue
        /// rather than null; readers cannot use null to detect a missing value.
        /// </summary>
        private DateTime _dataEmissione;
        [DisplayName("DataEmissione")]
        public DateTime DataEmissione
        {
            get
            {
                return _dataEmissione;
            }
            set
            {
                SetPropertyValue("DataEmissione", ref _dataEmissione, value);
            }
        }


        /// <summary>
        /// Nullable, unlike DataEmissione: null means no date has been assigned, so the column
        /// stays empty until one is set.
        /// </summary>
        private DateTime? _dataIncasso;
        [DisplayName("DataIncasso")]
        public DateTime? DataIncasso
        {
            get
            {
                return _dataIncasso;
            }
            set
            {
                SetPropertyValue("DataIncasso", ref _dataIncasso, value);
            }
        }


        /// <summary>
        /// Also non-nullable, so an unset value reads as DateTime.MinValue.
        /// </summary>
        private DateTime _finoA;
        [DisplayName("FinoA")]
        public DateTime FinoA
        {
            get
            {
                return _finoA;
            }
            set
            {
                SetPropertyValue("FinoA", ref _finoA, value);
            }
        }


        /// <summary>
        /// Nullable, so an invoice can exist without this number; null and zero stay distinct.
        /// </summary>
        private int? _numeroProtocollo;
        [DisplayName("NumeroProtocollo")]
        public int? NumeroProtocollo
        {
            get
            {
                return _numeroProtocollo;
            }
            set
            {
                SetPropertyValue("NumeroProtocollo", ref _numeroProtocollo, value);
            }
        }

        /// <summary>
        /// Nullable like NumeroProtocollo; when null, GetNumeroProforma renders it as an empty
        /// string before the slash.
        /// </summary>
        private int? _numeroProforma;
        [DisplayName("NumeroProforma")]
        public int? NumeroProforma
        {
            get
            {
                return _numeroProforma;
            }
            set
            {
                SetPropertyValue("NumeroProforma", ref _numeroProforma, value);
            }
        }

        private string _serieProforma;
        [DisplayName("SerieProforma")]
        public string SerieProforma
        {
            get
            {
                return _serieProforma;
            }
            set
            {
                SetPropertyValue("SerieProforma", ref _serieProforma, value);
            }
        }

        private string _numeroFattura;
        /// <summary>
        /// Column forced to NvarChar(50), so the invoice number is text of up to 50 characters and
        /// may contain non-digits; GetNumeroFattura joins it with Serie.
        /// </summary>
        [DbType("NvarChar(50)")]
        [DisplayName("NumeroFattura")]
        public string NumeroFattura
        {
            get
            {
                return _numeroFattura;
            }
            set
            {
                SetPropertyValue("NumeroFattura", ref _numeroFattura, value);
            }
        }

        /// <summary>
        /// Non-nullable like DataEmissione; together with NumeroFatturaCollegata and SerieCollegata
        /// it holds a second invoice's data as plain values, apart from the FatturaCollegata
        /// association at the end of the class.
        /// </summary>
        private DateTime _dataEmissioneCollegata;
        [DisplayName("DataEmissioneCollegata")]
        public DateTime DataEmissioneCollegata
        {
            get
            {
                return _dataEmissioneCollegata;
            }
            set
            {
                SetPropertyValue("DataEmissioneCollegata", ref _dataEmissioneCollegata, value);
            }
        }

        private string _numeroFatturaCollegata;
        [DbType("NvarChar(50)")]
        [DisplayName("NumeroFatturaCollegata")]
        public string NumeroFatturaCollegata
        {
            get
            {
                return _numeroFatturaCollegata;
            }
            set
            {
                SetPropertyValue("NumeroFatturaCollegata", ref _numeroFatturaCollegata, value);
            }
        }

        private string _serie;
        [DisplayName("Serie")]
        public string Serie
        {
            get
            {
                return _serie;
            }
            set
            {
                SetPropertyValue(@"Serie", ref _serie, value);
            }
        }


        /// <summary>
        /// SerieSelected is a separate column from Serie; nothing in this class copies one into the
        /// other, and GetNumeroFattura reads only Serie.
        /// </summary>
        private string _serieSelected;
        [DisplayName("SerieSelected")]
        public string SerieSelected
        {
            get
            {
                return _serieSelected;
            }
            set
            {
                SetPropertyValue(@"SerieSelected", ref _serieSelected, value);
            }
        }


        private string _serieCollegata;
        [DisplayName("SerieCollegata")]
        public string SerieCollegata
        {
            get
            {
                return _serieCollegata;
            }
            set
            {
                SetPropertyValue(@"SerieCollegata", ref _serieCollegata, value);
            }
        }


        private string _note;
        [DisplayName("Note")]
        public string Note
        {
            get
            {
                return _note;
            }
            set
            {
                SetPropertyValue(@"Note", ref _note, value);
            }
        }


        /// <summary>
        /// Stato, Esito and StatoFattura are plain ints with no range check or enum here, so any
        /// integer is stored as given and new objects start at zero.
        /// </summary>
        private int _stato;
        [DisplayName("Stato")]
        public int Stato
        {
            get
            {
                return _stato;
            }
            set
            {
                SetPropertyValue(@"Stato", ref _stato, value);
            }
        }

        private int _esito;
        [DisplayName("Esito")]
        public int Esito
        {
            get
            {
                return _esito;
            }
            set
            {
                SetPropertyValue(@"Esito", ref _esito, value);
            }
        }


        /// <summary>
        /// Customer identifiers and delivery fields such as CodiceDestinatario and PEC are stored
        /// as assigned; this class does no format or length check on them.
        /// </summary>
        private string _codiceFiscaleCliente;
        [DisplayName("CodiceFiscaleCliente")]
        public String CodiceFiscaleCliente
        {
            get
            {
                return _codiceFiscaleCliente;
            }
            set
            {
                SetPropertyValue(@"CodiceFiscaleCliente", ref _codiceFiscaleCliente, value);
            }
        }


        private string _partitaIvaCliente;
        [DisplayName("PartitaIvaCliente")]
        public String PartitaIvaCliente
        {
            get
            {
                return _partitaIvaCliente;
            }
            set
            {
                SetPropertyValue(@"PartitaIvaCliente", ref _partitaIvaCliente, value);
            }
        }


        private string _codiceDestinatario;
        [DisplayName("CodiceDestinatario")]
        public String CodiceDestinatario
        {
            get
            {
                return _codiceDestinatario;
            }
            set
            {
                SetPropertyValue(@"CodiceDestinatario", ref _codiceDestinatario, value);
            }
        }


        private string _pec;
        [DisplayName("PEC")]
        public String PEC
        {
            get
            {
                return _pec;
            }
            set
            {
                SetPropertyValue(@"PEC", ref _pec, value);
            }
        }


        /// <summary>
        /// decimal(10,2) keeps two decimal places and at most eight digits before the point, so
        /// 99999999.99 is the largest storable amount; every decimal property in this class uses
        /// this mapping except ImportoScontoMaggiorazioneTotale.
        /// </summary>
        private decimal _importoTotale;
        [DbType("decimal(10,2)")]
        [DisplayName("ImportoTotale")]
        public decimal ImportoTotale
        {
            get
            {
                return _importoTotale;
            }
            set
            {
                SetPropertyValue(@"ImportoTotale", ref _importoTotale, value);
            }
        }


        /// <summary>
        /// Each amount is its own stored column: nothing here derives ImportoIva or ImportoIvato
        /// from ImportoTotale and AliquotaIva, so they hold whatever the caller computed, and
        /// changing one leaves the others unchanged.
        /// </summary>
        private decimal _importoIva;
        [DbType("decimal(10,2)")]
        [DisplayName("ImportoIva")]
        public decimal ImportoIva
        {
            get
            {
                return _importoIva;
            }
            set
            {
                SetPropertyValue(@"ImportoIva", ref _importoIva, value);
            }
        }


        private decimal _importoIvato;
        [DbType("decimal(10,2)")]
        [DisplayName("ImportoIvato")]
        public decimal ImportoIvato
        {
            get
            {
                return _importoIvato;
            }
            set
            {
                SetPropertyValue(@"ImportoIvato", ref _importoIvato, value);
            }
        }


        /// <summary>
        /// Onorario and the three Imponibile values are stored independently; none is recalculated
        /// when another changes.
        /// </summary>
        private decimal _onorario;
        [DbType("decimal(10,2)")]
        [DisplayName("Onorario")]
        public decimal Onorario
        {
            get
            {
                return _onorario;
            }
            set
            {
                SetPropertyValue(@"Onorario", ref _onorario, value);
            }
        }


        private decimal _imponibileIva;
        [DbType("decimal(10,2)")]
        [DisplayName("ImponibileIva")]
        public decimal ImponibileIva
        {
            get
            {
                return _imponibileIva;
            }
            set
            {
                SetPropertyValue(@"ImponibileIva", ref _imponibileIva, value);
            }
        }


        private decimal _imponibileINPS;
        [DbType("decimal(10,2)")]
        [DisplayName("ImponibileINPS")]
        public decimal ImponibileINPS
        {
            get
            {
                return _imponibileINPS;
            }
            set
            {
                SetPropertyValue(@"ImponibileINPS", ref _imponibileINPS, value);
            }
        }


        private decimal _imponibileCassa;
        [DbType("decimal(10,2)")]
        [DisplayName("ImponibileCassa")]
        public decimal ImponibileCassa
        {
            get
            {
                return _imponibileCassa;
            }
            set
            {
                SetPropertyValue(@"ImponibileCassa", ref _imponibileCassa, value);
            }
        }


        /// <summary>
        /// Rates share the two-decimal mapping, so a value such as 22.50 fits while a third decimal
        /// place, as in 22.125, is not kept.
        /// </summary>
        private decimal _aliquotaIva;
        [DbType("decimal(10,2)")]
        [DisplayName("AliquotaIva")]
        public decimal AliquotaIva
        {
            get
            {
                return _aliquotaIva;
            }
            set
            {
                SetPropertyValue(@"AliquotaIva", ref _aliquotaIva, value);
            }
        }


        private decimal _aliquotaIvaCassaPrevidenziale;
        [DbType("decimal(10,2)")]
        [DisplayName("AliquotaIvaCassaPrevidenziale")]
        public decimal AliquotaIvaCassaPrevidenziale
        {
            get
            {
                return _aliquotaIvaCassaPrevidenziale;
            }
            set
            {
                SetPropertyValue(@"AliquotaIvaCassaPrevidenziale", ref _aliquotaIvaCassaPrevidenziale, value);
            }
        }


        private decimal _aliquotaIvaRivalsaINPS;
        [DbType("decimal(10,2)")]
        [DisplayName("AliquotaIvaRivalsaINPS")]
        public decimal AliquotaIvaRivalsaINPS
        {
            get
            {
                return _aliquotaIvaRivalsaINPS;
            }
            set
            {
                SetPropertyValue(@"AliquotaIvaRivalsaINPS", ref _aliquotaIvaRivalsaINPS, value);
            }
        }


        private decimal _importoIvaCassaPrevidenziale;
        [DbType("decimal(10,2)")]
        [DisplayName("ImportoIvaCassaPrevidenziale")]
        public decimal ImportoIvaCassaPrevidenziale
        {
            get
            {
                return _importoIvaCassaPrevidenziale;
            }
            set
            {
                SetPropertyValue(@"ImportoIvaCassaPrevidenziale", ref _importoIvaCassaPrevidenziale, value);
            }
        }


        /// <summary>
        /// SpeseIva and SpeseIvaEsclusa are separate stored amounts; this class adds neither into
        /// ImportoTotale.
        /// </summary>
        private decimal _speseIva;
        [DbType("decimal(10,2)")]
        [DisplayName("SpeseIva")]
        public decimal SpeseIva
        {
            get
            {
                return _speseIva;
            }
            set
            {
                SetPropertyValue(@"SpeseIva", ref _speseIva, value);
            }
        }


        private decimal _speseIvaEsclusa;
        [DbType("decimal(10,2)")]
        [DisplayName("SpeseIvaEsclusa")]
        public decimal SpeseIvaEsclusa
        {
            get
            {
                return _speseIvaEsclusa;
            }
            set
            {
                SetPropertyValue(@"SpeseIvaEsclusa", ref _speseIvaEsclusa, value);
            }
        }


        /// <summary>
        /// PercentualeCassaPrevidenziale and ImportoCassaPrevidenziale sit side by side, and the
        /// amount is not computed from the percentage here.
        /// </summary>
        private decimal _percentualeCassaPrevidenziale;
        [DbType("decimal(10,2)")]
        [DisplayName("PercentualeCassaPrevidenziale")]
        public decimal PercentualeCassaPrevidenziale
        {
            get
            {
                return _percentualeCassaPrevidenziale;
            }
            set
            {
                SetPropertyValue(@"PercentualeCassaPrevidenziale", ref _percentualeCassaPrevidenziale, value);
            }
        }


        private decimal _importoCassaPrevidenziale;
        [DbType("decimal(10,2)")]
        [DisplayName("ImportoCassaPrevidenziale")]
        public decimal ImportoCassaPrevidenziale
        {
            get
            {
                return _importoCassaPrevidenziale;
            }
            set
            {
                SetPropertyValue(@"ImportoCassaPrevidenziale", ref _importoCassaPrevidenziale, value);
            }
        }


        /// <summary>
        /// As with the pair above, ImportoRivalsaInps is not derived from PercentualeRivalsaInps in
        /// this class.
        /// </summary>
        private decimal _percentualeRivalsaInps;
        [DbType("decimal(10,2)")]
        [DisplayName("PercentualeRivalsaInps")]
        public decimal PercentualeRivalsaInps
        {
            get
            {
                return _percentualeRivalsaInps;
            }
            set
            {
                SetPropertyValue(@"PercentualeRivalsaInps", ref _percentualeRivalsaInps, value);
            }
        }


        private decimal _importoRivalsaInps;
        [DbType("decimal(10,2)")]
        [DisplayName("ImportoRivalsaInps")]
        public decimal ImportoRivalsaInps
        {
            get
            {
                return _importoRivalsaInps;
            }
            set
            {
                SetPropertyValue(@"ImportoRivalsaInps", ref _importoRivalsaInps, value);
            }
        }


        private decimal _importoRimborsiIVAEsclusa;
        [DbType("decimal(10,2)")]
        [DisplayName("ImportoRimborsiIVAEsclusa")]
        public decimal ImportoRimborsiIVAEsclusa
        {
            get
            {
                return _importoRimborsiIVAEsclusa;
            }
            set
            {
                SetPropertyValue(@"ImportoRimborsiIVAEsclusa", ref _importoRimborsiIVAEsclusa, value);
            }
        }


        /// <summary>
        /// The backing field name contains IVA while the property and the name passed to
        /// SetPropertyValue do not; XPO maps the property, so the field name has no effect on
        /// storage.
        /// </summary>
        private decimal _importoRimborsiIVARitenutaEsclusa;
        [DbType("decimal(10,2)")]
        [DisplayName("ImportoRimborsiRitenutaEsclusa")]
        public decimal ImportoRimborsiRitenutaEsclusa
        {
            get
            {
                return _importoRimborsiIVARitenutaEsclusa;
            }
            set
            {
                SetPropertyValue(@"ImportoRimborsiRitenutaEsclusa", ref _importoRimborsiIVARitenutaEsclusa, value);
            }
        }


        /// <summary>
        /// Third reimbursement amount next to the two above; all three are independent columns with
        /// the same decimal(10,2) limits.
        /// </summary>
        private decimal _importoRimborsi_Ritenuta_IVAEsclusa;
        [DbType("decimal(10,2)")]
        [DisplayName("ImportoRimborsi_Ritenuta_IVAEsclusa")]
        public decimal ImportoRimborsi_Ritenuta_IVAEsclusa
        {
            get
            {
                return _importoRimborsi_Ritenuta_IVAEsclusa;
            }
            set
            {
                SetPropertyValue(@"ImportoRimborsi_Ritenuta_IVAEsclusa", ref _importoRimborsi_Ritenuta_IVAEsclusa, value);
            }
        }


        private decimal _importoRitenute;
        [DbType("decimal(10,2)")]
        [DisplayName("ImportoRitenute")]
        public decimal ImportoRitenute
        {
            get
            {
                return _importoRitenute;
            }
            set
            {
                SetPropertyValue(@"ImportoRitenute", ref _importoRitenute, value);
            }
        }


        private decimal _imponibileIrpef;
        [DbType("decimal(10,2)")]
        [DisplayName("ImponibileIRPEF")]
        public decimal ImponibileIRPEF
        {
            get
            {
                return _imponibileIrpef;
            }
            set
            {
                SetPropertyValue(@"ImponibileIRPEF", ref _imponibileIrpef, value);
            }
        }


        private bool _versamentiRitenute;
        [DbType("decimal(10,2)")]
        [DisplayName("VersamentiRitenute")]
        public bool VersamentiRitenute
        {
            get
            {
                return _versamentiRitenute;
            }
            set
            {
                SetPropertyValue(@"VersamentiRitenute", ref _versamentiRitenute, value);
            }
        }


        /// <summary>
        /// RitenutePercentuale and ImportoRitenute are separate columns, so the amount is not
        /// recomputed when the percentage changes.
        /// </summary>
        private decimal _ritenutePercentuale;
        [DbType("decimal(10,2)")]
        [DisplayName("RitenutePercentuale")]
        public decimal RitenutePercentuale
        {
            get
            {
                return _ritenutePercentuale;
            }
            set
            {
                SetPropertyValue(@"RitenutePercentuale", ref _ritenutePercentuale, value);
            }
        }


        private decimal _importoNetto;
        [DbType("decimal(10,2)")]
        [DisplayName("ImportoNetto")]
        public decimal ImportoNetto
        {
            get
            {
                return _importoNetto;
            }
            set
            {
                SetPropertyValue(@"ImportoNetto", ref _importoNetto, value);
            }
        }


        /// <summary>
        /// A flag kept apart from Stato and StatoFattura; no setter here keeps them consistent with
        /// each other.
        /// </summary>
        private bool _inviata;
        [DisplayName("Inviata")]
        public bool Inviata
        {
            get
            {
                return _inviata;
            }
            set
            {
                SetPropertyValue(@"Inviata", ref _inviata, value);
            }
        }


        private int _statoFattura;
        [DisplayName("StatoFattura")]
        public int StatoFattura
        {
            get
            {
                return _statoFattura;
            }
            set
            {
                SetPropertyValue(@"StatoFattura", ref _statoFattura, value);
            }
        }


        private TipoRicavo _tipoRicavo;
        [DisplayName("TipoRicavo")]
        public TipoRicavo TipoRicavo
        {
            get
            {
                return _tipoRicavo;
            }
            set
            {
                SetPropertyValue(@"TipoRicavo", ref _tipoRicavo, value);
            }
        }


        /// <summary>
        /// TipoCassa and the TipoNatura strings are stored as given; no lookup or enum restricts
        /// their values in this class.
        /// </summary>
        private string _tipoCassa;
        [DisplayName("TipoCassa")]
        public string TipoCassa
        {
            get
            {
                return _tipoCassa;
            }
            set
            {
                SetPropertyValue(@"TipoCassa", ref _tipoCassa, value);
            }
        }


        private string _tipoNaturaCassaPrevidenziale;
        [DisplayName("TipoNaturaCassaPrevidenziale")]
        public string TipoNaturaCassaPrevidenziale
        {
            get
            {
                return _tipoNaturaCassaPrevidenziale;
            }
            set
            {
                SetPropertyValue(@"TipoNaturaCassaPrevidenziale", ref _tipoNaturaCassaPrevidenziale, value);
            }
        }


        private string _tipoNaturaRivalsaINPS;
        [DisplayName("TipoNaturaRivalsaINPS")]
        public string TipoNaturaRivalsaINPS
        {
            get
            {
                return _tipoNaturaRivalsaINPS;
            }
            set
            {
                SetPropertyValue(@"TipoNaturaRivalsaINPS", ref _tipoNaturaRivalsaINPS, value);
            }
        }


        private string _tipoRitenuta;
        [DisplayName("TipoRitenuta")]
        public string TipoRitenuta
        {
            get
            {
                return _tipoRitenuta;
            }
            set
            {
                SetPropertyValue(@"TipoRitenuta", ref _tipoRitenuta, value);
            }
        }


        private string _esigibilitaIva;
        [DisplayName("EsigibilitaIVA")]
        public string EsigibilitaIVA
        {
            get
            {
                return _esigibilitaIva;
            }
            set
            {
                SetPropertyValue(@"EsigibilitaIVA", ref _esigibilitaIva, value);
            }
        }


        /// <summary>
        /// Manuale and Info are booleans that start as false on new objects until a caller sets
        /// them.
        /// </summary>
        private bool _manuale;
        [DisplayName("Manuale")]
        public bool Manuale
        {
            get
            {
                return _manuale;
            }
            set
            {
                SetPropertyValue(@"Manuale", ref _manuale, value);
            }
        }


        private bool _info;
        [DisplayName("Info")]
        public bool Info
        {
            get
            {
                return _info;
            }
            set
            {
                SetPropertyValue(@"Info", ref _info, value);
            }
        }


        /// <summary>
        /// Nullable, so ImportoImpostaBollo can be null whether or not IncludiImpostaBollo is true;
        /// this class does not tie the flag to the amount.
        /// </summary>
        private decimal? _importoImpostaBollo;
        [DbType("decimal(10,2)")]
        [DisplayName("ImportoImpostaBollo")]
        public decimal? ImportoImpostaBollo
        {
            get
            {
                return _importoImpostaBollo;
            }
            set
            {
                SetPropertyValue(@"ImportoImpostaBollo", ref _importoImpostaBollo, value);
            }
        }


        private bool _includiImpostaBollo;
        [DisplayName("IncludiImpostaBollo")]
        public bool IncludiImpostaBollo
        {
            get
            {
                return _includiImpostaBollo;
            }
            set
            {
                SetPropertyValue(@"IncludiImpostaBollo", ref _includiImpostaBollo, value);
            }
        }


        /// <summary>
        /// Kept as plain text on each invoice, with no list of allowed values in this class.
        /// </summary>
        private string _regimeFiscale;
        [DisplayName("RegimeFiscale")]
        public string RegimeFiscale
        {
            get
            {
                return _regimeFiscale;
            }
            set
            {
                SetPropertyValue(@"RegimeFiscale", ref _regimeFiscale, value);
            }
        }


        /// <summary>
        /// Whole days as an int; zero on new objects, and no range check is applied, so negative
        /// values are stored too.
        /// </summary>
        private int _giorniterminipagamento;
        [DisplayName("GiorniTerminiPagamento")]
        public int GiorniTerminiPagamento
        {
            get
            {
                return _giorniterminipagamento;
            }
            set
            {
                SetPropertyValue(@"GiorniTerminiPagamento", ref _giorniterminipagamento, value);
            }
        }


        /// <summary>
        /// String form of the payment condition, distinct from the two typed references below;
        /// nothing here keeps the string and the references in agreement.
        /// </summary>
        private string _condizionepagamento;
        [DisplayName("CondizionePagamento")]
        public string CondizionePagamento
        {
            get
            {
                return _condizionepagamento;
            }
            set
            {
                SetPropertyValue(@"CondizionePagamento", ref _condizionepagamento, value);
            }
        }


        /// <summary>
        /// No using directive imports TormeRa.Model.Fatture, so the type is qualified; the field's
        /// shorter Fatture prefix resolves to the same type because the class sits inside
        /// TormeRa.Model. With no Association attribute, XPO stores this as a plain reference
        /// without a paired collection.
        /// </summary>
        private Fatture.CondizionePagamento _condizionePagamento_elratia;
        [DisplayName("CondizionePagamento_elratia")]
        public TormeRa.Model.Fatture.CondizionePagamento CondizionePagamento_elratia
        {
            get
            {
                return _condizionePagamento_elratia;
            }
            set
            {
                SetPropertyValue<Fatture.CondizionePagamento>(@"CondizionePagamento_elratia", ref _condizionePagamento_elratia, value);
            }
        }


        /// <summary>
        /// Second reference of the same type, also without an association, so it can point to the
        /// same object as CondizionePagamento_elratia or to a different one.
        /// </summary>
        private Fatture.CondizionePagamento _rateCondizionePagamento;
        [DisplayName("RateCondizionePagamento")]
        public TormeRa.Model.Fatture.CondizionePagamento RateCondizionePagamento
        {
            get
            {
                return _rateCondizionePagamento;
            }
            set
            {
                SetPropertyValue<Fatture.CondizionePagamento>(@"RateCondizionePagamento", ref _rateCondizionePagamento, value);
            }
        }


        private string _tipoScontoMaggiorazioneTotale;
        [DisplayName("TipoScontoMaggiorazioneTotale")]
        public string TipoScontoMaggiorazioneTotale
        {
            get
            {
                return _tipoScontoMaggiorazioneTotale;
            }
            set
            {
                SetPropertyValue<string>(@"TipoScontoMaggiorazioneTotale", ref _tipoScontoMaggiorazioneTotale, value);
            }
        }


        /// <summary>
        /// Nullable and without DbType, so it uses XPO's default decimal mapping instead of
        /// decimal(10,2) and may keep a different precision; null means no value was set.
        /// </summary>
        private decimal? _importoScontoMaggiorazioneTotale;
        [DisplayName("ImportoScontoMaggiorazioneTotale")]
        public decimal? ImportoScontoMaggiorazioneTotale
        {
            get
            {
                return _importoScontoMaggiorazioneTotale;
            }
            set
            {
                SetPropertyValue<decimal?>(@"ImportoScontoMaggiorazioneTotale", ref _importoScontoMaggiorazioneTotale, value);
            }
        }



        /// <summary>
        /// Size(15) sets the column length to 15 characters; this setter does not check the length
        /// before assignment.
        /// </summary>
        private string _codiceCIG;
        [DisplayName("CodiceCIG")]
        [Size(15)]
        public string CodiceCIG
        {
            get
            {
                return _codiceCIG;
            }
            set
            {
                SetPropertyValue(@"CodiceCIG", ref _codiceCIG, value);
            }
        }


        /// <summary>
        /// With no access modifier the field is private by C# default; as with Studio, the
        /// association name has to match the one used on DatiOrdineAcquisto.
        /// </summary>
        DatiOrdineAcquisto _OrdineAcquisto;
        [DisplayName("OrdineAcquisto")]
        [Association(@"DatiOrdineAcquisto-FatturaAttiva")]
        public TormeRa.Model.FattWeb.DatiOrdineAcquisto OrdineAcquisto
        {
            get
            {
                return _OrdineAcquisto;
            }
            set
            {
                SetPropertyValue<DatiOrdineAcquisto>(@"OrdineAcquisto", ref _OrdineAcquisto, value);
            }
        }


        /// <summary>
        /// Links to a DatiFatturaCollegata object, separate from the plain NumeroFatturaCollegata,
        /// SerieCollegata and DataEmissioneCollegata columns; this class does not keep the two in
        /// sync.
        /// </summary>
        DatiFatturaCollegata _FatturaCollegata;
        [DisplayName("FatturaCollegata")]
        [Association(@"DatiFatturaCollegata-FatturaAttiva")]
        public TormeRa.Model.FattWeb.DatiFatturaCollegata FatturaCollegata
        {
            get
            {
                return _FatturaCollegata;
            }
            set
            {
                SetPropertyValue<DatiFatturaCollegata>(@"FatturaCollegata", ref _FatturaCollegata, value);
            }
        }

        #endregion


        /// <summary>
        /// Joins with a slash: NumeroFattura "12" and Serie "A" give "12/A"; a null part becomes
        /// empty, so both null yield "/". With no setter, XPO does not persist it.
        /// </summary>
        public string GetNumeroFattura => NumeroFattura + "/" + Serie; 
        /// <summary>
        /// Same pattern for the proforma: NumeroProforma 7 with SerieProforma "P" gives "7/P", and
        /// a null number gives "/P" because string concatenation turns a null int? into an empty
        /// string.
        /// </summary>
        public string GetNumeroProforma => NumeroProforma + "/" + SerieProforma;
        /// <summary>
        /// Text form of the Guid key from the base entity, in the default 36-character format with
        /// hyphens.
        /// </summary>
        public string GuidKey => Id.ToString();
    }
}
