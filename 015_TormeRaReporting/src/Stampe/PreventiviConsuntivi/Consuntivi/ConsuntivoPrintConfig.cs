/*
 * Holds the options for a consuntivo print run. They cover which of nine reports to produce,
 * settings shared by all of them, per-report settings such as titles, sorting, zero filtering and
 * page layout, and a numeric print position for each report. Every public property is a plain get
 * over a private backing field and a set that goes through the base class's SetProperty, so all
 * changes follow one path. The System.ComponentModel attributes give each property a category,
 * label and description for a property editor, and PropertyOrder places it within its category.
 * The field initializers are the values a new instance starts with.
 */
using TormeRa.Common.Attributes;
using TormeRa.Reporting.PrintConfig;
using TormeRa.Reporting.Stampe.PreventiviConsuntivi.DataSources;
using System.ComponentModel;

namespace TormeRa.Reporting.Stampe.PreventiviConsuntivi.Consuntivi
{
    /// <summary>
    /// Adds no constructor, method or validation of its own. Its behaviour is the field defaults
    /// plus whatever the inherited SetProperty does on each assignment.
    /// </summary>
    public class ConsuntivoPrintConfig : BasePrintConfig
    {
        /// <summary>
        /// The two-digit prefixes make a text sort of the category names keep the groups in this
        /// sequence: selection at 00, shared settings at 01, report groups 02 to 08 and print order
        /// at 99. Every Category attribute below uses these constants, so editing one renames that
        /// whole group at once.
        /// </summary>
        private const string SELEZIONE_STAMPE = "00. Selezione Stampe";
        private const string IMPOSTAZIONI_COMUNI = "01. Impostazioni Comuni";
        private const string STATO_PATRIMONIALE = "02. Stato Patrimoniale";
        private const string RIEPILOGO_CONSUNTIVO = "03. Riepilogo Consuntivo";
        private const string CONSUNTIVO_DETTAGLIATO = "04. Consuntivo Dettagliato";
        private const string PROSPETTO_RIPARTO = "05. Prospetto Riparto";
        private const string NOTA_SINTETICA = "06. Nota sintetica";
        private const string ELENCO_VERSAMENTI = "07. Elenco Versamenti";
        private const string STAMPA_COMPARATIVA = "08. Stampa comparativa";
        /// <summary>
        /// At 99 the ordering group sorts after every report group, which leaves free prefixes
        /// between 08 and 99 for new report groups.
        /// </summary>
        private const string ORDINAMENTO_STAMPE = "99. Ordinamento Stampe";

        /// <summary>
        /// A new instance has the first seven reports switched on. _elencoVersamenti and
        /// _stampaComparativa have no initializer and take the bool default of false, so those two
        /// print only when enabled.
        /// </summary>
        private bool _statoPatrimoniale = true;
        private bool _riepilogoConsuntivo = true;
        private bool _consuntivoDettagliato = true;
        private bool _ripartoNormale = true;
        private bool _ripartoAccorpato = true;
        private bool _consuntivoDettagliatoGriglia = true;
        private bool _notaSintetica = true;
        private bool _elencoVersamenti;
        private bool _stampaComparativa;

        /// <summary>
        /// The shared defaults are a logo heading, a normal condominium heading, date/time and page
        /// numbers on, columns by Mastri, and the corpi filter off.
        /// </summary>
        private TipoIntestazioneStudio _intestazioneStudio = TipoIntestazioneStudio.Logo;
        private TipoIntestazioneCondominio _intestazioneCondominio = TipoIntestazioneCondominio.Normale;
        private bool _dataOra = true;
        private bool _numerazionePagine = true;
        private TipoColonnaReportRipartizione _tipoColonna = TipoColonnaReportRipartizione.Mastri;
        private bool _filtroCorpi;

        /// <summary>
        /// _patrimonialeEscludiRigheZero starts true while _patrimonialeMastriZero starts false.
        /// The explicit false initializers below it give the same value as the bool default.
        /// </summary>
        private string _patrimonialeTitolo = "Stato Patrimoniale";
        private bool _patrimonialeMastriZero;
        private bool _patrimonialeFondiNonMovimentati;
        private bool _EscludiContoEconomico = false;
        private bool _escludiDettaglioVersamentiOltreGestione = false;
        private bool _escludiRiepiloghi = false;
        private bool _patrimonialeEscludiRigheZero = true;
        private bool _stampaStatoPatrimonialeTabellare = false;

        /// <summary>
        /// _accorpamentoPerRuoloRiepilogo has no initializer, so it starts at its type's default
        /// value.
        /// </summary>
        private string _riepilogoTitolo = "Riepilogo Consuntivo";
        private bool _StampoPerTabella;
        private bool _riepilogoMastriZero;
        private bool _riepilogoContiZero;
        private AccorpamentoPerRuoloPropInq _accorpamentoPerRuoloRiepilogo;

        /// <summary>
        /// Both sort-order fields and _dettaglioCaseOptions start at their types' default values.
        /// _testoAlternativoDataPagamento starts as null, not as an empty string.
        /// </summary>
        private string _dettaglioTitolo = "Consuntivo";
        private bool _StampoPerTabellaDettaglio;
        private OrdinamentoSpeseConsuntivo _dettaglioOrdinamentoSpese;
        private OrdinamentoIndividualiConsuntrivo _dettaglioOrdinamentoIndividuali;
        private bool _omettiFornitore;
        private bool _omettiDataPagamento;
        private string _testoAlternativoDataPagamento;
        private bool _evidenziaMastri;
        private bool _ignoraRaggruppamenti;
        private bool _mostraPagamentoRitenuta;
        private DettaglioCaseOptions _dettaglioCaseOptions;

        /// <summary>
        /// The riparto defaults are one page for the fit-to-pages setting and the versamenti column
        /// on. Paper format, orientation, saldo mode and role grouping start at their types'
        /// default values.
        /// </summary>
        private string _ripartoTitolo = "Prospetto di riparto del consuntivo";
        private FormatoCarta _ripartoFormatoCarta;
        private OrientamentoPagina _ripartoOrientamentoPagina;
        private int _ripartoAdattaNumeroPagine = 1;
        private ModalitaStampaSaldo _ripartoModalitaStampaSaldo;
        private bool _ripartoStampaPosizioniZero;
        private bool _ripartoStampaColonneZero;
        private bool _ripartoStampaVersamenti = true;
        private bool _separaVersamentiSaldo;
        private AccorpamentoPerRuolo _accorpamentoPerRuoloRiparto;
        private bool _togliTabellaTrasferimentoSaldi;

        /// <summary>
        /// Each of these titles is only the starting text and can be replaced through its property.
        /// The comparison includes personal expenses by default.
        /// </summary>
        private string _notaSinteticaTitolo = "Nota Sintetica";
        private string _elencoVersamentiTitolo = "Elenco Versamenti";
        private string _stampaComparativaTitolo = "Comparazione preventivo/consuntivo";
        private bool _stampaComparativaIncludiSpesePersonali = true;

        /// <summary>
        /// The default positions 1 to 9 follow the same sequence as the selection flags and their
        /// PropertyOrder values. Each is a free int: nothing in this class keeps the positions
        /// distinct, contiguous or positive, so two reports can be given the same position.
        /// </summary>
        private int _statoPatrimonialeOrd = 1;
        private int _riepilogoConsuntivoOrd = 2;
        private int _consuntivoDettagliatoOrd = 3;
        private int _ripartoNormaleOrd = 4;
        private int _ripartoAccorpatoOrd = 5;
        private int _consuntivoDettagliatoGrigliaOrd = 6;
        private int _notaSinteticaOrd = 7;
        private int _elencoVersamentiOrd = 8;
        private int _stampaComparativaOrd = 9;

        #region Selezione Stampe

        /// <summary>
        /// A selection flag only records whether the report is wanted. The report's own settings
        /// further down keep their values while it is off, so switching it back on brings them back
        /// unchanged.
        /// </summary>
        [Category(SELEZIONE_STAMPE)]
        [DisplayName("Stato Patrimoniale")]
        [PropertyOrder(1)]
        [Description("Stampa lo stato patrimoniale")]
        public bool StatoPatrimoniale
        {
            get => _statoPatrimoniale;
            // The field is passed by reference so SetProperty does the storing. Assigning
            // _statoPatrimoniale directly would skip anything SetProperty does beyond storing, and
            // the same holds for every setter in this class.
            set => SetProperty(ref _statoPatrimoniale, value);
        }

        [Category(SELEZIONE_STAMPE)]
        [DisplayName("Riepilogo Consuntivo")]
        [PropertyOrder(2)]
        [Description("Stampa il riepilogo consuntivo")]
        public bool RiepilogoConsuntivo
        {
            get => _riepilogoConsuntivo;
            set => SetProperty(ref _riepilogoConsuntivo, value);
        }

        [Category(SELEZIONE_STAMPE)]
        [DisplayName("Consuntivo Dettagliato")]
        [PropertyOrder(3)]
        [Description("Stampa il consuntivo con il dettaglio spese")]
        public bool ConsuntivoDettagliato
        {
            get => _consuntivoDettagliato;
            set => SetProperty(ref _consuntivoDettagliato, value);
        }

        [Category(SELEZIONE_STAMPE)]
        [DisplayName("Prospetto Riparto")]
        [PropertyOrder(4)]
        [Description("Stampa il prospetto di riparto")]
        public bool RipartoNormale
        {
            get => _ripartoNormale;
            set => SetProperty(ref _ripartoNormale, value);
        }

        /// <summary>
        /// Independent of RipartoNormale. Both default to true, so both riparto variants are
        /// selected until one is turned off.
        /// </summary>
        [Category(SELEZIONE_STAMPE)]
        [DisplayName("Prospetto Riparto Accorpato")]
        [PropertyOrder(5)]
        [Description("Stampa il prospetto di riparto accorpato")]
        public bool RipartoAccorpato
        {
            get => _ripartoAccorpato;
            set => SetProperty(ref _ripartoAccorpato, value);
        }

        /// <summary>
        /// A separate flag from ConsuntivoDettagliato, with its own print position (6 against 3).
        /// Enabling both selects the plain and the grid detail reports together.
        /// </summary>
        [Category(SELEZIONE_STAMPE)]
        [DisplayName("Consuntivo Dettagliato Griglia")]
        [PropertyOrder(6)]
        [Description("Stampa il consuntivo con il dettaglio spese in griglia")]
        public bool ConsuntivoDettagliatoGriglia
        {
            get => _consuntivoDettagliatoGriglia;
            set => SetProperty(ref _consuntivoDettagliatoGriglia, value);
        }

        [Category(SELEZIONE_STAMPE)]
        [DisplayName("Nota Sintetica")]
        [PropertyOrder(7)]
        [Description("Stampa la nota sintetica")]
        public bool NotaSintetica
        {
            get => _notaSintetica;
            set => SetProperty(ref _notaSintetica, value);
        }

        [Category(SELEZIONE_STAMPE)]
        [DisplayName("Elenco Versamenti")]
        [PropertyOrder(8)]
        [Description("Stampa l'elenco versamenti")]
        public bool ElencoVersamenti
        {
            get => _elencoVersamenti;
            set => SetProperty(ref _elencoVersamenti, value);
        }

        /// <summary>
        /// Off by default. Its title and personal-expense option still hold their values while it
        /// is off.
        /// </summary>
        [Category(SELEZIONE_STAMPE)]
        [DisplayName("Stampa comparativa")]
        [PropertyOrder(9)]
        [Description("Stampa comparazione preventivo-consuntivo")]
        public bool StampaComparativa
        {
            get => _stampaComparativa;
            set => SetProperty(ref _stampaComparativa, value);
        }

        #endregion

        #region Impostazioni Comuni

        /// <summary>
        /// Defined once in the shared group rather than per report, so there is a single value for
        /// the heading type.
        /// </summary>
        [Category(IMPOSTAZIONI_COMUNI)]
        [DisplayName("Intestazione Studio")]
        [PropertyOrder(1)]
        [Description("Tipo di intestazione studio da utilizzare")]
        public TipoIntestazioneStudio IntestazioneStudio
        {
            get => _intestazioneStudio;
            set => SetProperty(ref _intestazioneStudio, value);
        }

        [Category(IMPOSTAZIONI_COMUNI)]
        [DisplayName("Intestazione Condominio")]
        [PropertyOrder(2)]
        [Description("Tipo di intestazione condominio da utilizzare")]
        public TipoIntestazioneCondominio IntestazioneCondominio
        {
            get => _intestazioneCondominio;
            set => SetProperty(ref _intestazioneCondominio, value);
        }

        [Category(IMPOSTAZIONI_COMUNI)]
        [DisplayName("Data/Ora")]
        [PropertyOrder(3)]
        [Description("Aggiungi data e ora nel pié di pagina del report")]
        public bool DataOra
        {
            get => _dataOra;
            set => SetProperty(ref _dataOra, value);
        }

        [Category(IMPOSTAZIONI_COMUNI)]
        [DisplayName("Numerazione")]
        [PropertyOrder(4)]
        [Description("Aggiungi numeri pagina nel pié di pagina del report")]
        public bool NumerazionePagine
        {
            get => _numerazionePagine;
            set => SetProperty(ref _numerazionePagine, value);
        }

        /// <summary>
        /// Starts at Mastri. A single value here, not a per-report copy.
        /// </summary>
        [Category(IMPOSTAZIONI_COMUNI)]
        [DisplayName("Tipo colonne")]
        [PropertyOrder(5)]
        [Description("Quali colonne utilizzare per la stampa: mastri, conti o tabelle")]
        public TipoColonnaReportRipartizione TipoColonna
        {
            get => _tipoColonna;
            set => SetProperty(ref _tipoColonna, value);
        }

        /// <summary>
        /// Off by default. It is kept in the shared group, although its description refers to the
        /// riparto.
        /// </summary>
        [Category(IMPOSTAZIONI_COMUNI)]
        [DisplayName("Applica filtro corpi")]
        [PropertyOrder(6)]
        [Description("Filtra prospetto riparto per corpi")]
        public bool FiltroCorpi
        {
            get => _filtroCorpi;
            set => SetProperty(ref _filtroCorpi, value);
        }

        #endregion

        #region Stato Patrimoniale

        /// <summary>
        /// The setter stores any string as given, including null or empty, with no trimming or
        /// check. The same holds for every Titolo property below.
        /// </summary>
        [Category(STATO_PATRIMONIALE)]
        [DisplayName("Titolo")]
        [PropertyOrder(1)]
        [Description("Titolo da assegnare alla stampa")]
        public string PatrimonialeTitolo
        {
            get => _patrimonialeTitolo;
            set => SetProperty(ref _patrimonialeTitolo, value);
        }

        /// <summary>
        /// Stored independently of PatrimonialeEscludiRigheZero, which has the opposite default.
        /// Nothing here reconciles a combination such as both being true.
        /// </summary>
        [Category(STATO_PATRIMONIALE)]
        [DisplayName("Stampa mastri a ZERO")]
        [PropertyOrder(2)]
        [Description("Stampa mastri a ZERO")]
        public bool PatrimonialeMastriZero
        {
            get => _patrimonialeMastriZero;
            set => SetProperty(ref _patrimonialeMastriZero, value);
        }

        [Category(STATO_PATRIMONIALE)]
        [DisplayName("Stampa fondi non movimentati")]
        [PropertyOrder(3)]
        [Description("Stampare i fondi senza movimentazioni")]
        public bool PatrimonialeFondiNonMovimentati
        {
            get => _patrimonialeFondiNonMovimentati;
            set => SetProperty(ref _patrimonialeFondiNonMovimentati, value);
        }

        /// <summary>
        /// True by default, so zero rows are excluded from a new configuration until this is
        /// cleared.
        /// </summary>
        [Category(STATO_PATRIMONIALE)]
        [DisplayName("Escludi righe a ZERO")]
        [PropertyOrder(4)]
        [Description("Escludi le righe a zero nella sezione stato patrimoniale")]
        public bool PatrimonialeEscludiRigheZero
        {
            get => _patrimonialeEscludiRigheZero;
            set => SetProperty(ref _patrimonialeEscludiRigheZero, value);
        }

        /// <summary>
        /// The block-bodied accessors in this group behave the same as the expression-bodied ones
        /// elsewhere.
        /// </summary>
        [Category(STATO_PATRIMONIALE)]
        [DisplayName("Escludi Conto Economico")]
        [PropertyOrder(5)]
        [Description("Non stampare la sezione Conto Economico")]
        public bool EscludiContoEconomico
        {
            get { return _EscludiContoEconomico; }
            set { SetProperty(ref _EscludiContoEconomico, value); }
        }

        /// <summary>
        /// The property name and the backing field name differ
        /// (_escludiDettaglioVersamentiOltreGestione). Search for the field name when tracing where
        /// this value is stored.
        /// </summary>
        [Category(STATO_PATRIMONIALE)]
        [DisplayName("Escludi Dettaglio Fondo Incassi oltre gestione")]
        [PropertyOrder(6)]
        [Description("Non stampare la sezione Fondo Incassi oltre gestione")]
        public bool EscludiVersamentiOltreGestione
        {
            get { return _escludiDettaglioVersamentiOltreGestione; }
            set { SetProperty(ref _escludiDettaglioVersamentiOltreGestione, value); }
        }

        [Category(STATO_PATRIMONIALE)]
        [DisplayName("Escludi Riepiloghi")]
        [PropertyOrder(7)]
        [Description("Non stampare le sezioni Riepilogo finanziario e Riepilogo fondi")]
        public bool EscludiRiepiloghi
        {
            get { return _escludiRiepiloghi; }
            set { SetProperty(ref _escludiRiepiloghi, value); }
        }

        /// <summary>
        /// Backed by _stampaStatoPatrimonialeTabellare and false by default. The property name
        /// differs from the field name.
        /// </summary>
        [Category(STATO_PATRIMONIALE)]
        [DisplayName("Stampa Tabellare")]
        [PropertyOrder(8)]
        [Description("Stampare stato patrimoniale in formato tabella")]
        public bool StampaStatoPatrimonialeFormatoTabella
        {
            get { return _stampaStatoPatrimonialeTabellare; }
            set { SetProperty(ref _stampaStatoPatrimonialeTabellare, value); }
        }

        #endregion

        #region Riepilogo Consuntivo

        [Category(RIEPILOGO_CONSUNTIVO)]
        [DisplayName("Titolo")]
        [PropertyOrder(1)]
        [Description("Titolo da assegnare alla stampa")]
        public string RiepilogoTitolo
        {
            get => _riepilogoTitolo;
            set => SetProperty(ref _riepilogoTitolo, value);
        }

        /// <summary>
        /// Shares its label with StampoPerTabellaDettaglio in the detail group, but each has its
        /// own field, so setting one leaves the other unchanged.
        /// </summary>
        [Category(RIEPILOGO_CONSUNTIVO)]
        [DisplayName("Stampa per Tabella")]
        [PropertyOrder(2)]
        [Description("Stampa per Tabella")]
        public bool StampoPerTabella
        {
            get => _StampoPerTabella;
            set => SetProperty(ref _StampoPerTabella, value);
        }

        [Category(RIEPILOGO_CONSUNTIVO)]
        [DisplayName("Stampa mastri a ZERO")]
        [PropertyOrder(3)]
        [Description("Stampa mastri a ZERO")]
        public bool RiepilogoMastriZero
        {
            get => _riepilogoMastriZero;
            set => SetProperty(ref _riepilogoMastriZero, value);
        }

        /// <summary>
        /// Kept apart from RiepilogoMastriZero, and both are off by default, so accounts and mastri
        /// at zero can be shown or hidden separately.
        /// </summary>
        [Category(RIEPILOGO_CONSUNTIVO)]
        [DisplayName("Stampa conti a ZERO")]
        [PropertyOrder(4)]
        [Description("Stampa conti a ZERO")]
        public bool RiepilogoContiZero
        {
            get => _riepilogoContiZero;
            set => SetProperty(ref _riepilogoContiZero, value);
        }

        /// <summary>
        /// Its type is AccorpamentoPerRuoloPropInq, which is not the AccorpamentoPerRuolo type used
        /// by the riparto grouping. The two settings are not interchangeable.
        /// </summary>
        [Category(RIEPILOGO_CONSUNTIVO)]
        [DisplayName("Filtro per ruolo")]
        [PropertyOrder(5)]
        [Description("Visualizza solo i ruoli selezionati")]
        public AccorpamentoPerRuoloPropInq AccorpamentoPerRuoloRiepilogo
        {
            get => _accorpamentoPerRuoloRiepilogo;
            // The name passed is "FiltroRuolo", not this property's name, so SetProperty receives
            // that string. Renaming the property leaves the string unchanged.
            set => SetProperty(ref _accorpamentoPerRuoloRiepilogo, value, "FiltroRuolo");
        }

        #endregion

        #region Consuntivo Dettagliato

        [Category(CONSUNTIVO_DETTAGLIATO)]
        [DisplayName("Titolo")]
        [PropertyOrder(1)]
        [Description("Titolo da assegnare alla stampa")]
        public string DettaglioTitolo
        {
            get => _dettaglioTitolo;
            set => SetProperty(ref _dettaglioTitolo, value);
        }

        [Category(CONSUNTIVO_DETTAGLIATO)]
        [DisplayName("Stampa per Tabella")]
        [PropertyOrder(2)]
        [Description("Stampa per Tabella")]
        public bool StampoPerTabellaDettaglio
        {
            get => _StampoPerTabellaDettaglio;
            set => SetProperty(ref _StampoPerTabellaDettaglio, value);
        }

        /// <summary>
        /// Starts at the type's default value. It is independent of the individual-expense sort
        /// below.
        /// </summary>
        [Category(CONSUNTIVO_DETTAGLIATO)]
        [DisplayName("Spese Comuni")]
        [PropertyOrder(3)]
        [Description("Ordinamento delle spese comuni")]
        public OrdinamentoSpeseConsuntivo DettaglioOrdinamentoSpese
        {
            get => _dettaglioOrdinamentoSpese;
            set => SetProperty(ref _dettaglioOrdinamentoSpese, value);
        }

        /// <summary>
        /// Also starts at its type's default value. Its sort order is chosen separately from the
        /// common-expense order.
        /// </summary>
        [Category(CONSUNTIVO_DETTAGLIATO)]
        [DisplayName("Spese Individuali")]
        [PropertyOrder(4)]
        [Description("Ordinamento delle spese individuali")]
        public OrdinamentoIndividualiConsuntrivo DettaglioOrdinamentoIndividuali
        {
            get => _dettaglioOrdinamentoIndividuali;
            set => SetProperty(ref _dettaglioOrdinamentoIndividuali, value);
        }

        /// <summary>
        /// The label states that this option does not apply to the grid variant. The flag itself is
        /// a single stored bool.
        /// </summary>
        [Category(CONSUNTIVO_DETTAGLIATO)]
        [DisplayName("Ometti Fornitore (No stampa in griglia)")]
        [PropertyOrder(5)]
        [Description("Rimuove il fornitore dal dettaglio della spesa")]
        public bool OmettiFornitore
        {
            get => _omettiFornitore;
            set => SetProperty(ref _omettiFornitore, value);
        }

        /// <summary>
        /// Stored independently of TestoAlternativoDataPagamento. Nothing here clears or requires
        /// the alternative text when the date is omitted.
        /// </summary>
        [Category(CONSUNTIVO_DETTAGLIATO)]
        [DisplayName("Ometti data Pagamento")]
        [PropertyOrder(6)]
        [Description("Rimuove la data pagamento")]
        public bool OmettiDataPagamento
        {
            get => _omettiDataPagamento;
            set => SetProperty(ref _omettiDataPagamento, value);
        }

        /// <summary>
        /// Null until set. The setter accepts null or empty strings as they are.
        /// </summary>
        [Category(CONSUNTIVO_DETTAGLIATO)]
        [DisplayName("Testo alternativo data pagamento")]
        [PropertyOrder(7)]
        [Description("Testo alternativo da indicare quando data pagamento non è compilata")]
        public string TestoAlternativoDataPagamento
        {
            get { return _testoAlternativoDataPagamento; }
            set { SetProperty(ref _testoAlternativoDataPagamento, value); }
        }

        [Category(CONSUNTIVO_DETTAGLIATO)]
        [DisplayName("Evidenzia mastri")]
        [PropertyOrder(8)]
        [Description("Aggiunge sfondo a sezione mastro")]
        public bool EvidenziaMastri
        {
            get => _evidenziaMastri;
            set => SetProperty(ref _evidenziaMastri, value);
        }

        /// <summary>
        /// Off by default. It is independent of EvidenziaMastri and of the sort settings above.
        /// </summary>
        [Category(CONSUNTIVO_DETTAGLIATO)]
        [DisplayName("Ignora Raggruppamenti")]
        [PropertyOrder(9)]
        [Description("Ignora i raggruppamenti e ordina i conti secondo il loro naturale ordine senza inserire il totale per raggruppamento")]
        public bool IgnoraRaggruppamenti
        {
            get => _ignoraRaggruppamenti;
            set => SetProperty(ref _ignoraRaggruppamenti, value);
        }

        [Category(CONSUNTIVO_DETTAGLIATO)]
        [DisplayName("Mostra pagamenti ritenuta")]
        [PropertyOrder(10)]
        [Description("Mostra la data del pagamento della ritenuta se pagata interamente")]
        public bool MostraPagamentoRitenuta
        {
            get => _mostraPagamentoRitenuta;
            set => SetProperty(ref _mostraPagamentoRitenuta, value);
        }

        /// <summary>
        /// The property and its type share the name DettaglioCaseOptions, which C# allows. Inside
        /// this class the name resolves to the property or the type from context.
        /// </summary>
        [Category(CONSUNTIVO_DETTAGLIATO)]
        [DisplayName("Font descrizione")]
        [PropertyOrder(11)]
        [Description("Font da applicare al campo descrizione")]
        public DettaglioCaseOptions DettaglioCaseOptions
        {
            get => _dettaglioCaseOptions;
            set => SetProperty(ref _dettaglioCaseOptions, value);
        }

        #endregion

        #region Prospetto Riparto

        [Category(PROSPETTO_RIPARTO)]
        [DisplayName("Titolo")]
        [PropertyOrder(1)]
        [Description("Titolo da assegnare alla stampa")]
        public string RipartoTitolo
        {
            get => _ripartoTitolo;
            set => SetProperty(ref _ripartoTitolo, value);
        }

        /// <summary>
        /// Starts at FormatoCarta's default value. Paper format and orientation apply only to the
        /// riparto group here.
        /// </summary>
        [Category(PROSPETTO_RIPARTO)]
        [DisplayName("Formato Pagina")]
        [PropertyOrder(2)]
        [Description("Formato della carta su cui stampare il report")]
        public FormatoCarta RipartoFormatoCarta
        {
            get { return _ripartoFormatoCarta; }
            set { SetProperty(ref _ripartoFormatoCarta, value); }
        }

        [Category(PROSPETTO_RIPARTO)]
        [DisplayName("Orientamento")]
        [PropertyOrder(3)]
        [Description("Orientamento della stampa")]
        public OrientamentoPagina RipartoOrientamentoPagina
        {
            get => _ripartoOrientamentoPagina;
            set => SetProperty(ref _ripartoOrientamentoPagina, value);
        }

        /// <summary>
        /// Defaults to 1. The setter stores any int, including zero or negative values; no range is
        /// checked in this class.
        /// </summary>
        [Category(PROSPETTO_RIPARTO)]
        [DisplayName("Adatta a numero pagine")]
        [PropertyOrder(4)]
        [Description("Adatta la stampa a un numero di pagine fisso in orizzontale")]
        public int RipartoAdattaNumeroPagine
        {
            get => _ripartoAdattaNumeroPagine;
            set => SetProperty(ref _ripartoAdattaNumeroPagine, value);
        }

        /// <summary>
        /// Starts at ModalitaStampaSaldo's default value.
        /// </summary>
        [Category(PROSPETTO_RIPARTO)]
        [DisplayName("Stampa Saldo")]
        [PropertyOrder(5)]
        [Description("Modalità di stampa del saldo gestione precedente")]
        public ModalitaStampaSaldo RipartoModalitaStampaSaldo
        {
            get => _ripartoModalitaStampaSaldo;
            set => SetProperty(ref _ripartoModalitaStampaSaldo, value);
        }

        /// <summary>
        /// Off by default, so the zero-position setting starts disabled.
        /// </summary>
        [Category(PROSPETTO_RIPARTO)]
        [DisplayName("Stampa INTESTATARI a ZERO")]
        [PropertyOrder(6)]
        [Description("Stampare le posizioni senza importi valorizzati")]
        public bool RipartoStampaPosizioniZero
        {
            get => _ripartoStampaPosizioniZero;
            set => SetProperty(ref _ripartoStampaPosizioniZero, value);
        }

        /// <summary>
        /// Separate from RipartoStampaPosizioniZero, and both are off by default, so zero rows and
        /// zero columns can be shown independently.
        /// </summary>
        [Category(PROSPETTO_RIPARTO)]
        [DisplayName("Stampa COLONNE a ZERO")]
        [PropertyOrder(7)]
        [Description("Stampa le colonne senza importi")]
        public bool RipartoStampaColonneZero
        {
            get => _ripartoStampaColonneZero;
            set => SetProperty(ref _ripartoStampaColonneZero, value);
        }

        /// <summary>
        /// On by default, while SeparaVersamentiSaldo starts off. The two are stored independently.
        /// </summary>
        [Category(PROSPETTO_RIPARTO)]
        [DisplayName("Totale Versamenti")]
        [PropertyOrder(8)]
        [Description("Aggiungere colonna totale versamenti al prospetto")]
        public bool RipartoStampaVersamenti
        {
            get => _ripartoStampaVersamenti;
            set => SetProperty(ref _ripartoStampaVersamenti, value);
        }

        [Category(PROSPETTO_RIPARTO)]
        [DisplayName("Separa Versamenti Saldo")]
        [PropertyOrder(9)]
        [Description("Aggiungi colonna con versamenti saldo separati")]
        public bool SeparaVersamentiSaldo
        {
            get { return _separaVersamentiSaldo; }
            set { SetProperty(ref _separaVersamentiSaldo, value); }
        }

        /// <summary>
        /// Uses the AccorpamentoPerRuolo type, not the PropInq type of the riepilogo filter.
        /// </summary>
        [Category(PROSPETTO_RIPARTO)]
        [DisplayName("Accorpamento/filtro ruolo")]
        [PropertyOrder(10)]
        [Description("Accorpa/filtra importi in base a ruolo intestatario")]
        public AccorpamentoPerRuolo AccorpamentoPerRuoloRiparto
        {
            get => _accorpamentoPerRuoloRiparto;
            // Passes "AccorpamentoPerRuolo", which is the type's name rather than this property's
            // name. SetProperty receives that string, and renaming the property leaves it
            // unchanged.
            set => SetProperty(ref _accorpamentoPerRuoloRiparto, value, "AccorpamentoPerRuolo");
        }

        /// <summary>
        /// False by default.
        /// </summary>
        [Category(PROSPETTO_RIPARTO)]
        [DisplayName("Tolgo tabella trasferimento saldo")]
        [PropertyOrder(11)]
        [Description("Tolgo tabella trasferimento saldo")]
        public bool TogliTabellaTrasferimentoSaldi
        {
            get => _togliTabellaTrasferimentoSaldi;
            set => SetProperty(ref _togliTabellaTrasferimentoSaldi, value);
        }

        #endregion

        #region Nota sintetica

        /// <summary>
        /// The nota sintetica group has only this title. Its selection flag and print position sit
        /// in the other groups.
        /// </summary>
        [Category(NOTA_SINTETICA)]
        [DisplayName("Titolo")]
        [PropertyOrder(1)]
        [Description("Titolo da assegnare alla stampa")]
        public string NotaSinteticaTitolo
        {
            get => _notaSinteticaTitolo;
            set => SetProperty(ref _notaSinteticaTitolo, value);
        }

        #endregion

        #region Elenco Versamenti

        /// <summary>
        /// As with the nota sintetica, only the title lives here. The report itself is off by
        /// default.
        /// </summary>
        [Category(ELENCO_VERSAMENTI)]
        [DisplayName("Titolo")]
        [PropertyOrder(1)]
        [Description("Titolo da assegnare alla stampa")]
        public string ElencoVersamentiTitolo
        {
            get => _elencoVersamentiTitolo;
            set => SetProperty(ref _elencoVersamentiTitolo, value);
        }

        #endregion

        #region Stampa comparativa

        /// <summary>
        /// The title still holds its value while StampaComparativa is off.
        /// </summary>
        [Category(STAMPA_COMPARATIVA)]
        [DisplayName("Titolo")]
        [PropertyOrder(1)]
        [Description("Titolo da assegnare alla stampa")]
        public string StampaComparativaTitolo
        {
            get => _stampaComparativaTitolo;
            set => SetProperty(ref _stampaComparativaTitolo, value);
        }

        /// <summary>
        /// True by default, so a new configuration includes personal expenses whenever the
        /// comparison is printed.
        /// </summary>
        [Category(STAMPA_COMPARATIVA)]
        [DisplayName("Includi spese personali")]
        [PropertyOrder(2)]
        [Description("Includi le spese personali nella comparazione")]
        public bool StampaComparativaIncludiSpesePersonali
        {
            get => _stampaComparativaIncludiSpesePersonali;
            set => SetProperty(ref _stampaComparativaIncludiSpesePersonali, value);
        }

        #endregion

        #region Ordinamento Stampe

        /// <summary>
        /// The positions are plain ints, kept apart from the selection flags. A report that is
        /// switched off keeps its position.
        /// </summary>
        [Category(ORDINAMENTO_STAMPE)]
        [DisplayName("Stato Patrimoniale")]
        [PropertyOrder(1)]
        [Description("Ordine di stampa per lo stato patrimoniale")]
        public int StatoPatrimonialeOrd
        {
            get => _statoPatrimonialeOrd;
            set => SetProperty(ref _statoPatrimonialeOrd, value);
        }

        [Category(ORDINAMENTO_STAMPE)]
        [DisplayName("Riepilogo Consuntivo")]
        [PropertyOrder(2)]
        [Description("Ordine di stampa per il riepilogo consuntivo")]
        public int RiepilogoConsuntivoOrd
        {
            get => _riepilogoConsuntivoOrd;
            set => SetProperty(ref _riepilogoConsuntivoOrd, value);
        }

        [Category(ORDINAMENTO_STAMPE)]
        [DisplayName("Consuntivo Dettagliato")]
        [PropertyOrder(3)]
        [Description("Ordine di stampa per il dettaglio spese")]
        public int ConsuntivoDettagliatoOrd
        {
            get => _consuntivoDettagliatoOrd;
            set => SetProperty(ref _consuntivoDettagliatoOrd, value);
        }

        /// <summary>
        /// Defaults to 4, right after the detail report, with the merged variant at 5.
        /// </summary>
        [Category(ORDINAMENTO_STAMPE)]
        [DisplayName("Prospetto Riparto")]
        [PropertyOrder(4)]
        [Description("Ordine di stampa per il prospetto di riparto")]
        public int RipartoNormaleOrd
        {
            get => _ripartoNormaleOrd;
            set => SetProperty(ref _ripartoNormaleOrd, value);
        }

        [Category(ORDINAMENTO_STAMPE)]
        [DisplayName("Prospetto Riparto Accorpato")]
        [PropertyOrder(5)]
        [Description("Ordine di stampa per il prospetto di riparto accorpato")]
        public int RipartoAccorpatoOrd
        {
            get => _ripartoAccorpatoOrd;
            set => SetProperty(ref _ripartoAccorpatoOrd, value);
        }

        /// <summary>
        /// The label differs from the selection flag's, but it applies to the same grid report. It
        /// defaults to 6, after both riparto variants.
        /// </summary>
        [Category(ORDINAMENTO_STAMPE)]
        [DisplayName("Dettaglio Consuntivo Griglia")]
        [PropertyOrder(6)]
        [Description("Ordine di stampa per il dettaglio consuntivo griglia")]
        public int ConsuntivoDettagliatoGrigliaOrd
        {
            get => _consuntivoDettagliatoGrigliaOrd;
            set => SetProperty(ref _consuntivoDettagliatoGrigliaOrd, value);
        }

        [Category(ORDINAMENTO_STAMPE)]
        [DisplayName("Nota Sintetica")]
        [PropertyOrder(7)]
        [Description("Ordine di stampa per la nota sintetica")]
        public int NotaSinteticaOrd
        {
            get => _notaSinteticaOrd;
            set => SetProperty(ref _notaSinteticaOrd, value);
        }

        [Category(ORDINAMENTO_STAMPE)]
        [DisplayName("Elenco Versamenti")]
        [PropertyOrder(8)]
        [Description("Ordine di stampa per l'elenco versamenti")]
        public int ElencoVersamentiOrd
        {
            get => _elencoVersamentiOrd;
            set => SetProperty(ref _elencoVersamentiOrd, value);
        }

        /// <summary>
        /// Defaults to 9, the last of the default positions.
        /// </summary>
        [Category(ORDINAMENTO_STAMPE)]
        [DisplayName("Stampa comparativa")]
        [PropertyOrder(9)]
        [Description("Ordine di stampa per la stampa comparativa")]
        public int StampaComparativaOrd
        {
            get => _stampaComparativaOrd;
            set => SetProperty(ref _stampaComparativaOrd, value);
        }

        #endregion
    }
}
