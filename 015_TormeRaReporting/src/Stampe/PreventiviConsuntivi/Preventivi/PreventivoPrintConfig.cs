/*
 * Holds the user-editable settings for the preventivo print run. They cover which reports to
 * print, shared header and footer options, options for the preventivo, prospetto riparto,
 * prospetto rate and versamenti reports, and the print position of each report. Every property is
 * a plain getter over a private field, with a setter that routes through the inherited
 * SetProperty, so all changes take one base-class path. The System.ComponentModel Category,
 * DisplayName and Description attributes, plus PropertyOrder, group and label each setting for a
 * property editor. Nothing here checks ranges or consistency between properties; each value is
 * stored as given.
 */
using System.ComponentModel;
using System.Drawing;
using TormeRa.Common.Attributes;
using TormeRa.Reporting.PrintConfig;
using TormeRa.Reporting.Stampe.PreventiviConsuntivi.DataSources;

namespace TormeRa.Reporting.Stampe.PreventiviConsuntivi.Preventivi
{
	/// <summary>
	/// SetProperty is called unqualified in every setter and comes from BasePrintConfig, so any
	/// change-handling behaviour is decided there rather than in this class.
	/// </summary>
	public class PreventivoPrintConfig : BasePrintConfig
	{
		/// <summary>
		/// Category names carry two-digit prefixes, so compared as text they sort 00, 01 … 05, 99,
		/// putting report selection first and ordering last. Many properties share each constant,
		/// so editing one string moves or relabels its whole group.
		/// </summary>
		private const string SELEZIONE_STAMPE = "00. Selezione Stampe";
		private const string C01 = "01. Impostazioni Comuni";
		private const string C02 = "02. Preventivo";
		private const string C03 = "03. Prospetto Riparto";
		private const string C04 = "04. Prospetto Rate";
		private const string C05 = "05. Opzioni versamenti";
		private const string C99 = "99. Ordinamento Stampe";

		/// <summary>
		/// Fields declared here without initializers start at the language defaults: false for the
		/// bools and the zero value of each enum. That is what a freshly built config shows for
		/// those options.
		/// </summary>
		private bool _filtroCorpi;

		private bool _preventivoMastriAZero;
		private bool _preventivoContiAZero;

		/// <summary>
		/// The preventivo filter uses AccorpamentoPerRuoloPropInq while the riparto and rate
		/// reports use AccorpamentoPerRuolo, so their values are different enum types and cannot be
		/// assigned across.
		/// </summary>
		private AccorpamentoPerRuoloPropInq _accorpamentoPerRuoloConti;

		private FormatoCarta _ripartoFormatoCarta;
		private OrientamentoPagina _ripartoOrientamentoPagina;
		private ModalitaStampaSaldo _ripartoModalitaStampaSaldo;
		private bool _ripartoStampaPosizioniZero;
		private bool _ripartoStampaColonneZero;

		private bool _ripartoStampaVersamenti;
		private bool _separaVersamentiSaldo;

		private AccorpamentoPerRuolo _accorpamentoPerRuoloRiparto;

		private FormatoCarta _rateFormatoCarta;
		private OrientamentoPagina _rateOrientamentoPagina;
		private bool _rateStampaPosizioniZero;
        private bool _stampaArrotondamento;

        private AccorpamentoPerRuolo _accorpamentoPerRuoloProspettoRate;

        /// <summary>
        /// These two fields back the rate-report switches, and the two after them back the
        /// riparto-report switches, so each report can drop its columns and tables independently of
        /// the other.
        /// </summary>
        private bool _togliSaldoFinaleRate;
        private bool _ProspettoRate__TogliTabellaTrasferimentoSaldi;

		private bool _togliSaldoFinaleRiparto;
		private bool _togliTabellaTrasferimentoSaldi;

		private bool _versamentiDettagliati;


		#region Selezione Stampe

		/// <summary>
		/// Every report in the selection group defaults to true, so a new config prints all of
		/// them. PropertyOrder slot 6 here is filled by PreventivoTabella, declared further down
		/// the class.
		/// </summary>
		private bool _preventivo = true;		
		[Category(SELEZIONE_STAMPE)]
		[DisplayName("Preventivo")]
		[PropertyOrder(1)]
		[Description("Stampa il preventivo")]
		public bool Preventivo
		{
			get => _preventivo;
			set => SetProperty(ref _preventivo, value);
		}

		private bool _ripartoNormale = true;
		[Category(SELEZIONE_STAMPE)]
		[DisplayName("Prospetto Riparto")]
		[PropertyOrder(2)]
		[Description("Stampa il prospetto di riparto")]
		public bool RipartoNormale
		{
			get => _ripartoNormale;
			set => SetProperty(ref _ripartoNormale, value);
		}

		private bool _ripartoAccorpato = true;
		[Category(SELEZIONE_STAMPE)]
		[DisplayName("Prospetto Riparto Accorpato")]
		[PropertyOrder(3)]
		[Description("Stampa il prospetto di riparto accorpato")]
		public bool RipartoAccorpato
		{
			get => _ripartoAccorpato;
			set => SetProperty(ref _ripartoAccorpato, value);
		}

		private bool _rateNormale = true;
        [Category(SELEZIONE_STAMPE)]
        [DisplayName("Prospetto Rate")]
		[PropertyOrder(4)]
		[Description("Stampa il prospetto rate")]
		public bool RateNormale
		{
			get => _rateNormale;
			set => SetProperty(ref _rateNormale, value);
		}

		private bool _rateAccorpato = true;
		[Category(SELEZIONE_STAMPE)]
		[DisplayName("Prospetto Rate Accorpato")]
		[PropertyOrder(5)]
		[Description("Stampa il prospetto rate accorpato")]
		public bool RateAccorpato
		{
			get => _rateAccorpato;
			set => SetProperty(ref _rateAccorpato, value);
		}

		/// <summary>
		/// Selects the separate versamenti summary report. It is independent of
		/// RipartoStampaVersamenti, which adds a totals column inside the riparto prospetto.
		/// </summary>
		private bool _versamenti = true;
		[Category(SELEZIONE_STAMPE)]
		[DisplayName("Riepilogo versamenti")]
		[PropertyOrder(7)]
		[Description("Stampa il prospetto dei versamenti")]
		public bool Versamenti
		{
			get => _versamenti;
			set => SetProperty(ref _versamenti, value);
		}

		#endregion

		#region Impostazioni Comuni
		/// <summary>
		/// Common settings default to the Logo studio header, the Normale condominio header, and
		/// date/time and page numbers in the footer.
		/// </summary>
		private TipoIntestazioneStudio _intestazioneStudio = TipoIntestazioneStudio.Logo;
		[Category(C01)]
		[DisplayName("Intestazione Studio")]
		[PropertyOrder(1)]
		[Description("Tipo di intestazione studio da utilizzare")]
		public TipoIntestazioneStudio IntestazioneStudio
		{
			get => _intestazioneStudio;
			set => SetProperty(ref _intestazioneStudio, value);
		}

		private TipoIntestazioneCondominio _intestazioneCondominio = TipoIntestazioneCondominio.Normale;
		[Category(C01)]
		[DisplayName("Intestazione Condominio")]
		[PropertyOrder(2)]
		[Description("Tipo di intestazione condominio da utilizzare")]
		public TipoIntestazioneCondominio IntestazioneCondominio
		{
			get => _intestazioneCondominio;
			set => SetProperty(ref _intestazioneCondominio, value);
		}

		private bool _dataOra = true;
		[Category(C01)]
		[DisplayName("Data/Ora")]
		[PropertyOrder(3)]
		[Description("Aggiungi data e ora nel pié di pagina del report")]
		public bool DataOra
		{
			get => _dataOra;
			set => SetProperty(ref _dataOra, value);
		}

		private bool _numerazionePagine = true;
		[Category(C01)]
		[DisplayName("Numerazione")]
		[PropertyOrder(4)]
		[Description("Aggiungi numeri pagina nel pié di pagina del report")]
		public bool NumerazionePagine
		{
			get => _numerazionePagine;
			set => SetProperty(ref _numerazionePagine, value);
		}

		/// <summary>
		/// Defaults to Mastri; the description lists mastri, conti or tabelle as the column
		/// sources.
		/// </summary>
		private TipoColonnaReportRipartizione _tipoColonna = TipoColonnaReportRipartizione.Mastri;
		[Category(C01)]
		[DisplayName("Tipo colonne")]
		[PropertyOrder(5)]
		[Description("Quali colonne utilizzare per la stampa: mastri, conti o tabelle")]
		public TipoColonnaReportRipartizione TipoColonna
		{
			get => _tipoColonna;
			set => SetProperty(ref _tipoColonna, value);
		}

		/// <summary>
		/// Backed by _filtroCorpi, declared at the top without an initializer, so the corpi filter
		/// is off until the user sets it.
		/// </summary>
		[Category(C01)]
		[DisplayName("Applica filtro corpi")]
		[PropertyOrder(6)]
		[Description("Filtra prospetto riparto per corpi")]
		public bool FiltroCorpi
		{
			get => _filtroCorpi;
			set => SetProperty(ref _filtroCorpi, value);
		}

		#endregion

		#region Preventivo

		/// <summary>
		/// Title strings are stored exactly as assigned; no null or empty check is made here.
		/// </summary>
		private string _preventivoTitolo = "Preventivo";
		[Category(C02)]
		[DisplayName("Titolo")]
		[PropertyOrder(1)]
		[Description("Titolo da assegnare alla stampa")]
		public string PreventivoTitolo
		{
			get => _preventivoTitolo;
			set => SetProperty(ref _preventivoTitolo, value);
		}

		/// <summary>
		/// Both zero-amount flags rely on their fields' default of false, so mastri and conti
		/// without amounts start out excluded.
		/// </summary>
		[Category(C02)]
		[DisplayName("Stampa MASTRI a ZERO")]
		[PropertyOrder(2)]
		[Description("Stampare i MASTRI senza importi caricati")]
		public bool PreventivoMastriAZero
		{
			get => _preventivoMastriAZero;
			set => SetProperty(ref _preventivoMastriAZero, value);
		}

		[Category(C02)]
		[DisplayName("Stampa CONTI a ZERO")]
		[PropertyOrder(3)]
		[Description("Stampare i conti senza importi caricati")]
		public bool PreventivoContiAZero
		{
			get => _preventivoContiAZero;
			set => SetProperty(ref _preventivoContiAZero, value);
		}

		/// <summary>
		/// Defaults to true, unlike the zero-amount flags above, so conti are printed unless
		/// switched off.
		/// </summary>
		private bool _preventivoStampaConti = true;
		[Category(C02)]
		[DisplayName("Stampa CONTI")]
		[PropertyOrder(4)]
		[Description("Stampare i conti")]
		public bool PreventivoStampaConti
		{
			get => _preventivoStampaConti;
			set => SetProperty(ref _preventivoStampaConti, value);
		}

		/// <summary>
		/// Unlike most setters in this class, this one passes an extra name string to SetProperty.
		/// Keep that argument when refactoring, since whatever it triggers is handled in
		/// BasePrintConfig.
		/// </summary>
		[Category(C02)]
		[DisplayName("Filtro per ruolo")]
		[PropertyOrder(5)]
		[Description("Visualizza solo i ruoli selezionati")]
		public AccorpamentoPerRuoloPropInq AccorpamentoPerRuoloConti
		{
			get => _accorpamentoPerRuoloConti;
			set => SetProperty(ref _accorpamentoPerRuoloConti, value, "FiltroRuolo");
		}

		#endregion

		#region Riparto

		/// <summary>
		/// Each report keeps its own title field, so changing this one leaves the preventivo and
		/// rate titles untouched.
		/// </summary>
		private string _ripartoTitolo = "Prospetto di riparto del preventivo";
		[Category(C03)]
		[DisplayName("Titolo")]
		[PropertyOrder(1)]
		[Description("Titolo da assegnare alla stampa")]
		public string RipartoTitolo
		{
			get => _ripartoTitolo;
			set => SetProperty(ref _ripartoTitolo, value);
		}

		/// <summary>
		/// Paper format and orientation have no initializer, so they start at the zero value of
		/// FormatoCarta and OrientamentoPagina.
		/// </summary>
		[Category(C03)]
		[DisplayName("Formato Pagina")]
		[PropertyOrder(2)]
		[Description("Formato della carta su cui stampare il report")]
		public FormatoCarta RipartoFormatoCarta
		{
			get => _ripartoFormatoCarta;
			set => SetProperty(ref _ripartoFormatoCarta, value);
		}

		[Category(C03)]
		[DisplayName("Orientamento")]
		[PropertyOrder(3)]
		[Description("Orientamento della stampa")]   
		public OrientamentoPagina RipartoOrientamentoPagina
		{
			get => _ripartoOrientamentoPagina;
			set => SetProperty(ref _ripartoOrientamentoPagina, value);
		}

		/// <summary>
		/// Defaults to fitting the print into 1 page across. The setter accepts any int, including
		/// zero or negative values, without clamping.
		/// </summary>
		private int _ripartoAdattaNumeroPagine = 1;
		[Category(C03)]
		[DisplayName("Adatta a numero pagine")]
		[PropertyOrder(4)]
		[Description("Adatta la stampa a un numero di pagine fisso in orizzontale")]
		public int RipartoAdattaNumeroPagine
		{
			get => _ripartoAdattaNumeroPagine;
			set => SetProperty(ref _ripartoAdattaNumeroPagine, value);
		}

		/// <summary>
		/// Chooses how the previous period's balance is printed; it starts at the enum's zero value
		/// because the field has no initializer.
		/// </summary>
		[Category(C03)]
		[DisplayName("Stampa Saldo")]
		[PropertyOrder(5)]
		[Description("Modalità di stampa del saldo gestione precedente")]
		public ModalitaStampaSaldo RipartoModalitaStampaSaldo
		{
			get => _ripartoModalitaStampaSaldo;
			set => SetProperty(ref _ripartoModalitaStampaSaldo, value);
		}

		[Category(C03)]
		[DisplayName("Stampa INTESTATARI a ZERO")]
		[PropertyOrder(6)]
		[Description("Stampare le posizioni senza importi valorizzati")]
		public bool RipartoStampaPosizioniZero
		{
			get => _ripartoStampaPosizioniZero;
			set => SetProperty(ref _ripartoStampaPosizioniZero, value);
		}

		[Category(C03)]
		[DisplayName("Stampa COLONNE a ZERO")]
		[PropertyOrder(7)]
		[Description("Stampa le colonne senza importi")]
		public bool RipartoStampaColonneZero
		{
			get => _ripartoStampaColonneZero;
			set => SetProperty(ref _ripartoStampaColonneZero, value);
		}

		/// <summary>
		/// RipartoStampaVersamenti and SeparaVersamentiSaldo both start false, so neither
		/// versamenti column appears in the riparto until enabled.
		/// </summary>
		[Category(C03)]
		[DisplayName("Totale Versamenti")]
		[PropertyOrder(8)]
		[Description("Aggiungere colonna totale versamenti al prospetto")]
		public bool RipartoStampaVersamenti
		{
			get => _ripartoStampaVersamenti;
			set => SetProperty(ref _ripartoStampaVersamenti, value);
		}

		[Category(C03)]
		[DisplayName("Separa Versamenti Saldo")]
		[PropertyOrder(9)]
		[Description("Aggiungi colonna con versamenti saldo separati")]
		public bool SeparaVersamentiSaldo
		{
			get => _separaVersamentiSaldo;
			set => SetProperty(ref _separaVersamentiSaldo, value);
		}

		/// <summary>
		/// Passes an extra name string to SetProperty besides the value. The field is separate from
		/// the rate report's filter of the same enum type, so the two reports can group or filter
		/// by role differently.
		/// </summary>
		[Category(C03)]
		[DisplayName("Accorpamento/filtro ruolo")]
		[PropertyOrder(10)]
		[Description("Accorpa/filtra importi in base a ruolo intestatario")]
		public AccorpamentoPerRuolo AccorpamentoPerRuoloRiparto
		{
			get => _accorpamentoPerRuoloRiparto;
			set => SetProperty(ref _accorpamentoPerRuoloRiparto, value, "AccorpamentoPerRuolo");
		}

		#endregion

		#region Prospetto Rate

		/// <summary>
		/// Default title for the rate report; like the other titles it is free text with no
		/// validation.
		/// </summary>
		private string _rateTitolo = "Prospetto rate preventivo";
		[Category(C04)]
		[DisplayName("Titolo")]
		[PropertyOrder(1)]
		[Description("Titolo da assegnare alla stampa")]
		public string RateTitolo
		{
			get => _rateTitolo;
			set => SetProperty(ref _rateTitolo, value);
		}

		[Category(C04)]
		[DisplayName("Formato Pagina")]
		[PropertyOrder(2)]
		[Description("Formato della carta su cui stampare il report")]
		public FormatoCarta RateFormatoCarta
		{
			get => _rateFormatoCarta;
			set => SetProperty(ref _rateFormatoCarta, value);
		}

		[Category(C04)]
		[DisplayName("Orientamento")]
		[PropertyOrder(3)]
		[Description("Orientamento della stampa")]   
		public OrientamentoPagina RateOrientamentoPagina
		{
			get => _rateOrientamentoPagina;
			set => SetProperty(ref _rateOrientamentoPagina, value, "RipartoOrientamentoPagina");
		}

		/// <summary>
		/// Same default of 1 and the same lack of clamping as RipartoAdattaNumeroPagine, but stored
		/// separately so each report fits its own width.
		/// </summary>
		private int _rateAdattaNumeroPagine = 1;
		[Category(C04)]
		[DisplayName("Adatta a numero pagine")]
		[PropertyOrder(4)]
		[Description("Adatta la stampa a un numero di pagine fisso in orizzontale")]
		public int RateAdattaNumeroPagine
		{
			get => _rateAdattaNumeroPagine;
			set => SetProperty(ref _rateAdattaNumeroPagine, value);
		}

		[Category(C04)]
		[DisplayName("Stampa INTESTATARI a ZERO")]
		[PropertyOrder(5)]
		[Description("Stampare le posizioni senza importi valorizzati")]
		public bool RateStampaPosizioniZero
		{
			get => _rateStampaPosizioniZero;
			set => SetProperty(ref _rateStampaPosizioniZero, value);
		}

        /// <summary>
        /// Starts false through the field default. The description limits its effect to the grand
        /// total row.
        /// </summary>
        [Category(C04)]
        [DisplayName("Stampa Arrotondamento")]
        [PropertyOrder(6)]
        [Description("Stampare la riga di arrotondamento (effettiva solo per il totale generale)")]
        public bool StampaArrotondamento
        {
            get => _stampaArrotondamento;
            set => SetProperty(ref _stampaArrotondamento, value);
        }

        /// <summary>
        /// Defaults to true, so the rate configuration section is printed unless switched off.
        /// </summary>
        private bool _stampaConfigurazioneRate = true;
        [Category(C04)]
        [DisplayName("Stampa Configurazione Rate")]
        [PropertyOrder(10)]
        [Description("Stampare la sezione relativa alla configurazione delle rate")]
        public bool StampaConfigurazioneRate
        {
            get => _stampaConfigurazioneRate;
            set => SetProperty(ref _stampaConfigurazioneRate, value, "StampaArrotondamento");
        }

        /// <summary>
        /// FromArgb with three components yields a fully opaque colour (alpha 255). The default
        /// here is a light, near-white tint behind the total columns.
        /// </summary>
        private Color _coloreTotale = Color.FromArgb(255, 253, 237);
        [Category(C04)]
        [DisplayName("Colore Totali")]
        [PropertyOrder(7)]
        [Description("Colore di sfondo da utilizzare per le colonne: Totale Preventivo, Saldo Gestione Precedente e Totale Generale")]
        public System.Drawing.Color ColoreTotale
        {
            get => _coloreTotale;
            set => SetProperty(ref _coloreTotale, value);
        }

        /// <summary>
        /// Defaults to the same ARGB value as ColoreRateSubentro, so the credit/debit and
        /// acconti/subentri columns share a background until one of them is changed.
        /// </summary>
        private Color _coloreCredito = Color.FromArgb(237, 255, 237);
        [Category(C04)]
        [DisplayName("Colore Crediti/Debiti")]
        [PropertyOrder(8)]
        [Description("Colore di sfondo da utilizzare per le colonne: Versamenti, Residuo Dare, Credito")]
        public System.Drawing.Color ColoreCredito
        {
            get => _coloreCredito;
            set => SetProperty(ref _coloreCredito, value);
        }

        private Color _coloreRateSubentro = Color.FromArgb(237, 255, 237);
        [Category(C04)]
        [DisplayName("Colore Acconti/Subentri")]
        [PropertyOrder(9)]
        [Description("Colore di sfondo da utilizzare per le colonne: Rate Acconto, Residuo Acconti e Rate Subentro ")]
        public System.Drawing.Color ColoreRateSubentro
        {
            get => _coloreRateSubentro;
            set => SetProperty(ref _coloreRateSubentro, value);
        }

        /// <summary>
        /// Separate field from AccorpamentoPerRuoloRiparto although both use AccorpamentoPerRuolo,
        /// so changing one report's role grouping does not affect the other.
        /// </summary>
        [Category(C04)]
		[DisplayName("Accorpamento/filtro ruolo")]
		[PropertyOrder(10)]
		[Description("Accorpa/filtra importi in base a ruolo intestatario")]
		public AccorpamentoPerRuolo AccorpamentoPerRuoloProspettoRate
		{
			get => _accorpamentoPerRuoloProspettoRate;
			set => SetProperty(ref _accorpamentoPerRuoloProspettoRate, value, "FiltroRuolo");
		}

        /// <summary>
        /// Starts false through the field default, so the grand total column and its note are
        /// printed unless removed.
        /// </summary>
        [Category(C04)]
        [DisplayName("Tolgo colonna totale generale e la relativa scritta informativa")]
        [PropertyOrder(11)]
        [Description("Tolgo colonna totale generale e la relativa scritta informativa")]
        public bool TogliSaldoFinaleRate
        {
            get => _togliSaldoFinaleRate;
            set => SetProperty(ref _togliSaldoFinaleRate, value);
        }

        /// <summary>
        /// The ProspettoRate_ prefix keeps this property distinct from
        /// TogliTabellaTrasferimentoSaldi, its riparto counterpart. Both show the same display name
        /// but sit in different categories.
        /// </summary>
        [Category(C04)]
        [DisplayName("Tolgo tabella trasferimento saldo")]
        [PropertyOrder(12)]
        [Description("Tolgo tabella trasferimento saldo")]
        public bool ProspettoRate_TogliTabellaTrasferimentoSaldi
        {
            get => _ProspettoRate__TogliTabellaTrasferimentoSaldi;
            set => SetProperty(ref _ProspettoRate__TogliTabellaTrasferimentoSaldi, value);
        }
        #endregion

        #region Prospetto Riparto

        /// <summary>
        /// Declared in its own region but tagged C03, so it joins the riparto settings after
        /// AccorpamentoPerRuoloRiparto at order 10.
        /// </summary>
        [Category(C03)]
        [DisplayName("Tolgo colonna saldo finale")]
        [PropertyOrder(11)]
        [Description("Tolgo colonna saldo finale")]
        public bool TogliSaldoFinaleRiparto
        {
            get => _togliSaldoFinaleRiparto;
            set => SetProperty(ref _togliSaldoFinaleRiparto, value);
        }

        /// <summary>
        /// Riparto counterpart of ProspettoRate_TogliTabellaTrasferimentoSaldi, also starting
        /// false.
        /// </summary>
        [Category(C03)]
        [DisplayName("Tolgo tabella trasferimento saldo")]
        [PropertyOrder(12)]
        [Description("Tolgo tabella trasferimento saldo")]
        public bool TogliTabellaTrasferimentoSaldi
        {
            get => _togliTabellaTrasferimentoSaldi;
            set => SetProperty(ref _togliTabellaTrasferimentoSaldi, value);
        }

        #endregion

        /// <summary>
        /// Declared after the other regions but tagged SELEZIONE_STAMPE with order 6, so it fills
        /// the gap between RateAccorpato (5) and Versamenti (7). It defaults to true like the rest
        /// of the selection flags.
        /// </summary>
        private bool _preventivoTabella = true;
        [Category(SELEZIONE_STAMPE)]
        [DisplayName("Preventivo Tabella")]
        [PropertyOrder(6)]
        [Description("Stampa il preventivo per tabella")]
        public bool PreventivoTabella
        {
            get => _preventivoTabella;
            set => SetProperty(ref _preventivoTabella, value);
        }

        #region Versamenti Report
        /// <summary>
        /// The only setting in the C05 group; it starts false, so versamenti are summarised rather
        /// than detailed until enabled.
        /// </summary>
        [Category(C05)]
        [DisplayName("Versamenti dettagliati")]
        [PropertyOrder(1)]
        [Description("Stampare il dettaglio dei versamenti")]
        public bool VersamentiDettagliati
        {
            get => _versamentiDettagliati;
            set => SetProperty(ref _versamentiDettagliati, value);
        }

        #endregion


        #region Ordinamento Stampe

        /// <summary>
        /// Each report's print position is a plain int with no uniqueness or range check. Two
        /// reports given the same number, or gaps, are stored as set and left to whatever sorts the
        /// reports by these values.
        /// </summary>
        [Category(C99)]
        [DisplayName("Preventivo")]
        [PropertyOrder(1)]
        [Description("Ordine di stampa per il preventivo")]
        public int PreventivoOrd
        {
            get => _preventivoOrd;
            set => SetProperty(ref _preventivoOrd, value);
        }

        [Category(C99)]
        [DisplayName("Prospetto Riparto")]
        [PropertyOrder(2)]
        [Description("Ordine di stampa per il prospetto del riparto")]
        public int RipartoNormaleOrd
        {
            get => _ripartoNormaleOrd;
            set => SetProperty(ref _ripartoNormaleOrd, value);
        }

        [Category(C99)]
        [DisplayName("Prospetto Riparto Accorpato")]
        [PropertyOrder(3)]
        [Description("Ordine di stampa il prospetto di riparto accorpato")]
        public int RipartoAccorpatoOrd
        {
            get => _ripartoAccorpatoOrd;
            set => SetProperty(ref _ripartoAccorpatoOrd, value);
        }

        [Category(C99)]
        [DisplayName("Prospetto Rate")]
        [PropertyOrder(4)]
        [Description("Ordine di stampa del prospetto delle rate")]
        public int RateNormaleOrd
        {
            get => _rateNormaleOrd;
            set => SetProperty(ref _rateNormaleOrd, value);
        }

        [Category(C99)]
        [DisplayName("Prospetto Rate Accorpato")]
        [PropertyOrder(5)]
        [Description("Ordine di stampa il prospetto rate accorpato")]
        public int RateAccorpatoOrd
        {
            get => _rateAccorpatOrd;
            set => SetProperty(ref _rateAccorpatOrd, value);
        }

        /// <summary>
        /// These ordering fields sit below the properties that read them, but C# runs field
        /// initializers before the constructor body regardless of position. The defaults 1 to 7
        /// therefore follow the selection order: preventivo, riparto, riparto accorpato, rate, rate
        /// accorpato, preventivo tabella, versamenti.
        /// </summary>
        private int _preventivoOrd = 1;
        private int _ripartoNormaleOrd = 2;
        private int _ripartoAccorpatoOrd = 3;
        private int _rateNormaleOrd = 4;
        private int _rateAccorpatOrd = 5;

        /// <summary>
        /// Default 6 places the per-table preventivo after both rate reports and before the
        /// versamenti summary.
        /// </summary>
        private int _preventivoTabellaOrd = 6;
        [Category(C99)]
        [DisplayName("Preventivo Tabella")]
        [PropertyOrder(6)]
        [Description("Ordine di stampa per il preventivo per tabella")]
        public int PreventivoTabellaOrd
        {
            get => _preventivoTabellaOrd;
            set => SetProperty(ref _preventivoTabellaOrd, value, "PreventivoTabella");
        }


        /// <summary>
        /// Default 7 makes the versamenti summary the last report printed unless another position
        /// is assigned.
        /// </summary>
        private int _versamentiOrd = 7;
        [Category(C99)]
        [DisplayName("Riepilogo versamenti")]
        [PropertyOrder(7)]
        [Description("Ordine di stampa per il riepilogo dei versamenti")]
        public int VersamentiOrd
        {
            get => _versamentiOrd;
            set => SetProperty(ref _versamentiOrd, value);
        }

        #endregion
	}
}
