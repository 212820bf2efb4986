/*
 * Holds the user-editable print options for the instalment table, shown as properties in a
 * settings grid. The Category, DisplayName, PropertyOrder and Description attributes group, label,
 * order and explain each property there. Every property keeps its value in a private field and
 * writes through the base class's SetProperty. AccorpaPosizioni, StampaPosizioniZero and
 * AccorpamentoPerRuolo share their names with parameters of the ReportProspettoRateDS constructor.
 * The remaining flags and colours affect layout: page fitting, optional sections, hidden columns
 * and column background colours.
 */
using TormeRa.Common.Attributes;
using TormeRa.Reporting.PrintConfig;
using System.ComponentModel;
using System.Drawing;

namespace TormeRa.Reporting.Stampe.PreventiviConsuntivi.Preventivi
{
    public class ProspettoRatePrintConfig : CustomPagePrintConfig
    {
        /// <summary>
        /// This shared category name keeps the option flags in one group of the grid.
        /// </summary>
        private const string _CategoryOpzioni = "Opzioni";

        /// <summary>
        /// Starts at 1, fitting the table horizontally onto one page.
        /// </summary>
        private int _adattaNumeroPagine = 1;
        /// <summary>
        /// Numero di pagine su cui adattare la stampa
        /// </summary>
        [Category("Pagina")]
        [DisplayName("Adatta a numero pagine")]
        [PropertyOrder(3)]
        [Description("Adatta la stampa a un numero di pagine fisso in orizzontale")]
        public int AdattaNumeroPagine
        {
            get => _adattaNumeroPagine;
            // The value is stored through SetProperty with a reference to the field, rather than
            // being assigned directly.
            set => SetProperty(ref _adattaNumeroPagine, value);
        }

        /// <summary>
        /// Defaults to true, so rows are merged per subject unless this is turned off.
        /// </summary>
        private bool _accorpaPosizioni = true;
        /// <summary>
        /// Accorpa le posizioni per soggetto
        /// </summary>
        [Category(_CategoryOpzioni)]
        [DisplayName("Accorpa Posizioni")]
        [PropertyOrder(1)]
        [Description("Accorpare le posizioni per Soggetto")]
        public bool AccorpaPosizioni
        {
            get => _accorpaPosizioni;
            set => SetProperty(ref _accorpaPosizioni, value);
        }

        /// <summary>
        /// Defaults to false, so holders whose amounts are all zero are left out by default.
        /// </summary>
        private bool _stampaPosizioniZero;
        /// <summary>
        /// Stampa Posizioni tutte a zero
        /// </summary>
        [Category(_CategoryOpzioni)]
        [DisplayName("Stampa INTESTATARI a ZERO")]
        [PropertyOrder(2)]
        [Description("Stampare le posizioni senza importi valorizzati")]
        public bool StampaPosizioniZero
        {
            get => _stampaPosizioniZero;
            set => SetProperty(ref _stampaPosizioniZero, value);
        }

        /// <summary>
        /// Defaults to false. Its description limits its effect to the grand total.
        /// </summary>
        private bool _stampaArrotondamento;
        /// <summary>
        /// Stampa Arrotondamenti
        /// </summary>
        [Category(_CategoryOpzioni)]
        [DisplayName("Stampa Arrotondamento")]
        [PropertyOrder(3)]
        [Description("Stampare la riga di arrotondamento (effettiva solo per il totale generale)")]
        public bool StampaArrotondamento
        {
            get => _stampaArrotondamento;
            set => SetProperty(ref _stampaArrotondamento, value);
        }

        /// <summary>
        /// Defaults to true, so the instalment configuration section prints unless this is turned
        /// off.
        /// </summary>
        private bool _stampaConfigurazioneRate = true;
        /// <summary>
        /// Stampa Configurazione Rate
        /// </summary>
        [Category(_CategoryOpzioni)]
        [DisplayName("Stampa Configurazione Rate")]
        [PropertyOrder(4)]
        [Description("Stampare la sezione relativa alla configurazione delle rate")]
        public bool StampaConfigurazioneRate
        {
            get => _stampaConfigurazioneRate;
            set => SetProperty(ref _stampaConfigurazioneRate, value);
        }

        /// <summary>
        /// This is only an on/off flag; the property itself holds no list of buildings.
        /// </summary>
        private bool _filtroCorpi;
        /// <summary>
        /// filtra corpi
        /// </summary>
        [Category(_CategoryOpzioni)]
        [DisplayName("Applica filtro corpi")]
        [PropertyOrder(11)]
        [Description("Filtra prospetto rate per corpi")]
        public bool FiltroCorpi
        {
            get => _filtroCorpi;
            set => SetProperty(ref _filtroCorpi, value);
        }

        /// <summary>
        /// Defaults to false, keeping the grand total column and its note.
        /// </summary>
        private bool _togliSaldoFinale;
        /// <summary>
        /// TogliSaldoFinale
        /// </summary>
        [Category(_CategoryOpzioni)]
        [DisplayName("Tolgo colonna totale generale e la relativa scritta informativa")]
        [PropertyOrder(12)]
        [Description("Tolgo colonna totale generale e la relativa scritta informativa")]
        public bool TogliSaldoFinale
        {
            get => _togliSaldoFinale;
            set => SetProperty(ref _togliSaldoFinale, value);
        }

        /// <summary>
        /// Defaults to false, keeping the balance transfer table.
        /// </summary>
        private bool _togliTabellaTrasferimentoSaldi;
        /// <summary>
        /// TogliTabellaTrasferimentoSaldi
        /// </summary>
        [Category(_CategoryOpzioni)]
        [DisplayName("Tolgo tabella trasferimento saldo")]
        [PropertyOrder(13)]
        [Description("Tolgo tabella trasferimento saldo")]
        public bool TogliTabellaTrasferimentoSaldi
        {
            get => _togliTabellaTrasferimentoSaldi;
            set => SetProperty(ref _togliTabellaTrasferimentoSaldi, value);
        }

        #region Colori colonne da configurazione

        /// <summary>
        /// The three-argument FromArgb gives a fully opaque colour.
        /// </summary>
        private Color _coloreTotale = Color.FromArgb(0xFF, 0xFD, 0xED);
        /// <summary>
        /// Colore di sfondo da utilizzare per le colonne: Totale Preventivo, Saldo Gestione Precedente e Totale Generale
        /// </summary>
        [Category("Colori Colonne")]
        [DisplayName("Totali")]
        [Description("Colore di sfondo da utilizzare per le colonne: Totale Preventivo, Saldo Gestione Precedente e Totale Generale")]
        public Color ColoreTotale
        {
            get => _coloreTotale;
            set => SetProperty(ref _coloreTotale, value);
        }

        /// <summary>
        /// Starts with the same value as ColoreRateSubentro, so both column groups look alike until
        /// one is changed.
        /// </summary>
        private Color _coloreCredito = Color.FromArgb(0xED, 0xFF, 0xED);
        /// <summary>
        /// Colore di sfondo da utilizzare per le colonne: Versamenti, Residuo Dare, Credito
        /// </summary>
        [Category("Colori Colonne")]
        [DisplayName("Crediti/Debiti")]
        [Description("Colore di sfondo da utilizzare per le colonne: Versamenti, Residuo Dare, Credito")]
        public Color ColoreCredito
        {
            get => _coloreCredito;
            set => SetProperty(ref _coloreCredito, value);
        }

        /// <summary>
        /// Applies to the advance, remaining-advance and takeover columns named in the description.
        /// </summary>
        private Color _coloreRateSubentro = Color.FromArgb(0xED, 0xFF, 0xED);
        /// <summary>
        /// Colore di sfondo da utilizzare per le colonne: Rate Acconto, Residuo Acconti e Rate Subentro 
        /// </summary>
        [Category("Colori Colonne")]
        [DisplayName("Acconti/Subentri")]
        [Description("Colore di sfondo da utilizzare per le colonne: Rate Acconto, Residuo Acconti e Rate Subentro ")]
        public Color ColoreRateSubentro
        {
            get => _coloreRateSubentro;
            set => SetProperty(ref _coloreRateSubentro, value);
        }

        #endregion



        #region Filtri e accorpamento intestatari per ruolo

        /// <summary>
        /// Starts at the enum's default value. It selects one of the role filter or merge modes
        /// handled by the data source.
        /// </summary>
        private AccorpamentoPerRuolo _accorpamentoPerRuolo;
        /// <summary>
        /// Raggruppa/Filtro importi per ruolo intestatario
        /// </summary>
        [Category("Ruoli")]
        [DisplayName("Accorpamento/filtro ruolo")]
        [PropertyOrder(1)]
        [Description("Accorpa/filtra importi in base a ruolo intestatario")]
        public AccorpamentoPerRuolo AccorpamentoPerRuolo
        {
            get => _accorpamentoPerRuolo;
            // Unlike the other setters, this one passes the extra string "FiltroRuolo" to
            // SetProperty, which differs from the property's own name.
            set => SetProperty(ref _accorpamentoPerRuolo, value, "FiltroRuolo");
        }

        #endregion
    }
}
