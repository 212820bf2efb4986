/*
 * Holds the options for a distribution print on custom pages. Each option is a private field with
 * its default, exposed as a property. The attributes place each property in the "Pagina",
 * "Opzioni" or "Ruoli" category, with a display name, a description and a PropertyOrder rank.
 * Setters go through the base SetProperty helper. ColonneAggiuntive is the one derived value: it
 * has no setter and is recomputed on every read from StampaTotaleVersamenti and
 * SeparaVersamentiSaldo.
 */
using System.ComponentModel;
using TormeRa.Common.Attributes;
using TormeRa.Reporting.PrintConfig;
using TormeRa.Reporting.Stampe.PreventiviConsuntivi.DataSources;

namespace TormeRa.Reporting.Stampe.PreventiviConsuntivi
{
    public class RipartizionePrintConfig : CustomPagePrintConfig
    {
        #region Private Fields

        /// <summary>
        /// Defaults to 1, so the print is fitted to a single page horizontally.
        /// </summary>
        private int _adattaNumeroPagine = 1;
        /// <summary>
        /// Ledger accounts ("Mastri") are the default column type. Accounts or tables can be chosen
        /// instead.
        /// </summary>
        private TipoColonnaReportRipartizione _tipoColonna = TipoColonnaReportRipartizione.Mastri;



        /// <summary>
        /// Starts true, so positions are grouped per subject unless turned off.
        /// </summary>
        private bool _accorpaPosizioni = true;



        /// <summary>
        /// Both payment flags start false, so ColonneAggiuntive starts at 2.
        /// </summary>
        private bool _stampaTotaleVersamenti;



        private bool _separaVersamentiSaldo;



        private ModalitaStampaSaldo _modalitaStampaSaldo;



        private bool _stampaPosizioniZero;



        private bool _stampaColonneZero;



        private bool _filtroCorpi;



        private bool _togliSaldoFinale;



        private bool _togliTabellaTrasferimentoSaldi;



        private AccorpamentoPerRuolo _accorpamentoPerRuolo;



        #endregion Private Fields



        #region Public Constructors



        #endregion Public Constructors



        #region Public Properties



        /// <summary>
        /// Hidden from the property grid because it has no setter. Its count follows the two
        /// payment flags.
        /// </summary>
        [Browsable(false)]
        public int ColonneAggiuntive {
            get {
                // Two extra columns are always counted.
                int retval = 2;
                // The total-payments flag adds one. For example, with it on and
                // SeparaVersamentiSaldo off, the result is 3.
                if (StampaTotaleVersamenti) {
                    retval++;
                    // Counts only inside the total branch. Both flags on gives 4.
                    // SeparaVersamentiSaldo alone leaves the result at 2.
                    if (SeparaVersamentiSaldo)
                        retval++;
                }
                return retval;
            }
        }

        [Category("Pagina")]
        [DisplayName("Adatta a numero pagine")]
        [PropertyOrder(3)]
        [Description("Adatta la stampa a un numero di pagine fisso in orizzontale")]
        public int AdattaNumeroPagine {
            get { return _adattaNumeroPagine; }
            // Any int is stored as given. This setter applies no range check.
            set { SetProperty(ref _adattaNumeroPagine, value); }
        }

        [Category("Opzioni")]
        [DisplayName("Tipo colonne")]
        [Description("Quali colonne utilizzare per la stampa: mastri, conti o tabelle")]
        [PropertyOrder(4)]
        public TipoColonnaReportRipartizione TipoColonna {
            get { return _tipoColonna; }
            set { SetProperty(ref _tipoColonna, value); }
        }

        [Category("Opzioni")]
        [DisplayName("Accorpa Posizioni")]
        [Description("Accorpare le posizioni per Soggetto")]
        [PropertyOrder(5)]
        public bool AccorpaPosizioni
        {
            get { return _accorpaPosizioni; }
            set { SetProperty(ref _accorpaPosizioni, value); }
        }



        /// <summary>
        /// Changing this flag changes ColonneAggiuntive by one.
        /// </summary>
        [Category("Opzioni")]
        [DisplayName("Totale Versamenti")]
        [Description("Aggiungere colonna totale versamenti al prospetto")]
        [PropertyOrder(6)]
        public bool StampaTotaleVersamenti
        {
            get { return _stampaTotaleVersamenti; }
            set { SetProperty(ref _stampaTotaleVersamenti, value); }
        }



        /// <summary>
        /// Affects ColonneAggiuntive only while StampaTotaleVersamenti is true.
        /// </summary>
        [Category("Opzioni")]
        [DisplayName("Separa Versamenti Saldo")]
        [Description("Aggiungi colonna con versamenti saldo separati")]
        [PropertyOrder(7)]
        public bool SeparaVersamentiSaldo
        {
            get { return _separaVersamentiSaldo; }
            set { SetProperty(ref _separaVersamentiSaldo, value); }
        }



        /// <summary>
        /// Selects how the previous-management balance is printed. It keeps the enum's default
        /// value until set.
        /// </summary>
        [Category("Opzioni")]
        [DisplayName("Stampa Saldo")]
        [Description("Modalità di stampa del saldo gestione precedente")]
        [PropertyOrder(8)]
        public ModalitaStampaSaldo ModalitaStampaSaldo
        {
            get { return _modalitaStampaSaldo; }
            set { SetProperty(ref _modalitaStampaSaldo, value); }
        }



        /// <summary>
        /// Off by default, so holders with no amounts are left out unless this is enabled.
        /// </summary>
        [Category("Opzioni")]
        [DisplayName("Stampa INTESTATARI a ZERO")]
        [Description("Stampare le posizioni senza importi valorizzati")]
        [PropertyOrder(9)]
        public bool StampaPosizioniZero
        {
            get { return _stampaPosizioniZero; }
            set { SetProperty(ref _stampaPosizioniZero, value); }
        }



        /// <summary>
        /// Off by default, so columns without amounts are left out unless this is enabled.
        /// </summary>
        [Category("Opzioni")]
        [DisplayName("Stampa COLONNE a ZERO")]
        [Description("Stampa le colonne senza importi")]
        [PropertyOrder(10)]
        public bool StampaColonneZero
        {
            get { return _stampaColonneZero; }
            set { SetProperty(ref _stampaColonneZero, value); }
        }



        [Category("Opzioni")]
        [DisplayName("Applica filtro corpi")]
        [PropertyOrder(11)]
        [Description("Filtra prospetto riparto per corpi")]
        public bool FiltroCorpi
        {
            get { return _filtroCorpi; }
            set { SetProperty(ref _filtroCorpi, value); }
        }



        /// <summary>
        /// Display name and description are identical here. When true, the final balance column is
        /// removed.
        /// </summary>
        [Category("Opzioni")]
        [DisplayName("Tolgo colonna saldo finale")]
        [PropertyOrder(12)]
        [Description("Tolgo colonna saldo finale")]
        public bool TogliSaldoFinale
        {
            get { return _togliSaldoFinale; }
            set { SetProperty(ref _togliSaldoFinale, value); }
        }

        [Category("Opzioni")]
        [DisplayName("Tolgo tabella trasferimento saldo")]
        [PropertyOrder(13)]
        [Description("Tolgo tabella trasferimento saldo")]
        public bool TogliTabellaTrasferimentoSaldi {
            get { return _togliTabellaTrasferimentoSaldi; }
            set { SetProperty(ref _togliTabellaTrasferimentoSaldi, value); }
        }



        /// <summary>
        /// The only option in the "Ruoli" category, ranked first there. It combines or filters
        /// amounts by the holder's role and keeps the enum's default value until set.
        /// </summary>
        [Category("Ruoli")]
        [DisplayName("Accorpamento/filtro ruolo")]
        [PropertyOrder(1)]
        [Description("Accorpa/filtra importi in base a ruolo intestatario")]
        public AccorpamentoPerRuolo AccorpamentoPerRuolo
        {
            get { return _accorpamentoPerRuolo; }
            set { SetProperty(ref _accorpamentoPerRuolo, value); }
        }




        #endregion Public Properties
    }
}
