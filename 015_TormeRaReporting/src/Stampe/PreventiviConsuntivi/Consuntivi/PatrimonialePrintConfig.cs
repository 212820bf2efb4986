/*
 * Holds the user-settable options for printing the Patrimoniale report as boolean flags on a
 * GenericPrintConfig subclass, plus a small separate class of layout defaults. Each option is a
 * property whose setter goes through the inherited SetProperty with its private backing field. The
 * System.ComponentModel attributes group every option under one category, with a display name and
 * a description for any UI that reads them.
 */
using TormeRa.Reporting.PrintConfig;
using System.ComponentModel;

namespace TormeRa.Reporting.Stampe.PreventiviConsuntivi.Consuntivi
{
    public class PatrimonialePrintConfig : GenericPrintConfig
    {
        private bool _stampaTabellare;
        private bool _mastriAZero;          
        /// <summary>
        /// This is the only flag initialised to true, so row exclusion is on for a new instance
        /// unless it is turned off; the other six flags start false.
        /// </summary>
        private bool _escludiRigheZero = true;
        private bool _fondiNonMovimentati;

        /// <summary>
        /// These three backing fields serve the exclusion options below and, like the others, start
        /// false.
        /// </summary>
        private bool _EscludiContoEconomico;
        private bool _EscludiVersamentiOltreGestione;
        private bool _EscludiRiepiloghi;



        /// <summary>
        /// All seven options share the "Opzioni" category, so a property grid lists them together
        /// under that heading.
        /// </summary>
        [Category("Opzioni")]
        [DisplayName("Stampa Tabellare")]
        [Description("Stampare stato patrimoniale in formato tabella")]
        public bool StampaFormatoTabella
        {
            get
            {
                return _stampaTabellare;
            }
            set
            {
                // Passes the backing field by ref to the inherited SetProperty; every setter in
                // this class follows this pattern, so a new option should too.
                SetProperty(ref _stampaTabellare, value);
            }
        }

        [Category("Opzioni")]
        [DisplayName("Stampa MASTRI a ZERO")]
        [Description("Stampare i MASTRI senza importi caricati")]
        public bool MastriAZero
        {
            get
            {
                return _mastriAZero;
            }
            set
            {
                SetProperty(ref _mastriAZero, value);
            }
        }

        [Category("Opzioni")]
        [DisplayName("Stampa fondi non movimentati")]
        [Description("Stampare i fondi senza movimentazioni")]
        public bool FondiNonMovimentati
        {
            get
            {
                return _fondiNonMovimentati;
            }
            set
            {
                SetProperty(ref _fondiNonMovimentati, value);
            }
        }

        [Category("Opzioni")]
        [DisplayName("Escludi righe a ZERO")]
        [Description("Escludi le righe a zero nella sezione stato patrimoniale")]
        public bool EscludiRigheZero
        {
            get
            {
                return _escludiRigheZero;
            }
            set
            {
                SetProperty(ref _escludiRigheZero, value);
            }
        }

        [Category("Opzioni")]
        [DisplayName("Escludi Conto Economico")]
        [Description("Non stampare la sezione Conto Economico")]
        public bool EscludiContoEconomico
        {
            get
            {
                return _EscludiContoEconomico;
            }

            set
            {
                SetProperty(ref _EscludiContoEconomico, value);
            }
        }

        [Category("Opzioni")]
        [DisplayName("Escludi dettaglio Fondo Incassi oltre gestione")]
        [Description("Non stampare la sezione Fondo Incassi oltre gestione")]
        public bool EscludiVersamentiOltreGestione
        {
            get
            {
                return _EscludiVersamentiOltreGestione;
            }

            set
            {
                SetProperty(ref _EscludiVersamentiOltreGestione, value);
            }
        }


        [Category("Opzioni")]
        [DisplayName("Escludi Riepiloghi")]
        [Description("Non stampare le sezioni Riepilogo finanziario e Riepilogo fondi")]
        public bool EscludiRiepiloghi
        {
            get
            {
                return _EscludiRiepiloghi;
            }

            set
            {
                SetProperty(ref _EscludiRiepiloghi, value);
            }
        }
    }

    /// <summary>
    /// Unlike the class above, this one does not derive from GenericPrintConfig, and its
    /// auto-properties carry no attributes and do not call SetProperty.
    /// </summary>
    public class LayoutConfigurations
    {
        /// <summary>
        /// Both defaults apply to every new instance; an object initializer can replace them.
        /// </summary>
        public string CE_TitleTotali { get; set; } = "Totale";
        public bool CE_FooterVisible { get; set; } = true;
    }
}
