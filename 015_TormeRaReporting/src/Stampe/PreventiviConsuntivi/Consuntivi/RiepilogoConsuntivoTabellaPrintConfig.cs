/*
 * Holds the options for two print configurations that share three settings: whether zero-value
 * MASTRI are printed, whether zero-value CONTI are printed, and a role filter. Both classes derive
 * from GenericPrintConfig and keep each value in a private field that its getter returns directly.
 * Every setter goes through base.SetProperty, passing the field by reference along with a name
 * string. The System.ComponentModel attributes supply the grouping, label and description that
 * property editors read.
 */
namespace TormeRa.Reporting.Stampe.PreventiviConsuntivi.Consuntivi
{
    using TormeRa.Reporting.PrintConfig;
    using TormeRa.Common.Attributes;
    using System.ComponentModel;

    /// <summary>
    /// Has the same members and attributes as RiepilogoConsuntivoTabellaPrintConfig below, so a
    /// change made to one class does not carry over to the other.
    /// </summary>
    public class RiepilogoConsuntivoPrintConfig : TormeRa.Reporting.PrintConfig.GenericPrintConfig
    {
        /// <summary>
        /// The fields start as false and null until a setter runs.
        /// </summary>
        private bool _mastriAZero;
        private bool _contiAZero;
        private AccorpamentoPerRuoloPropInq _accorpamentoPerRuolo;


        [Category("Opzioni")]
        [DisplayName("Stampa MASTRI a ZERO")]
        [Description("Stampare i MASTRI senza importi caricati")]
        public bool MastriAZero
        {
            get
            {
                return this._mastriAZero;
            }
            set
            {
                // The field is passed by ref so SetProperty can write it; assigning the field
                // directly would skip the base call.
                base.SetProperty(ref this._mastriAZero, value, "MastriAZero");
            }
        }

        [Category("Opzioni")]
        [DisplayName("Stampa CONTI a ZERO")]
        [Description("Stampare i CONTI senza importi caricati")]
        public bool ContiAZero
        {
            get
            {
                return this._contiAZero;
            }
            set
            {
                base.SetProperty(ref this._contiAZero, value, "ContiAZero");
            }
        }

        [Category("Ruoli")]
        [DisplayName("Filtro per ruolo")]
        [PropertyOrder(3)]
        [Description("Visualizza solo i ruoli selezionati")]
        public AccorpamentoPerRuoloPropInq AccorpamentoPerRuolo
        {
            get
            {
                return this._accorpamentoPerRuolo;
            }
            set
            {
                base.SetProperty(ref this._accorpamentoPerRuolo, value, "FiltroRuolo");
            }
        }
    }


    /// <summary>
    /// This table variant copies RiepilogoConsuntivoPrintConfig member for member as a separate
    /// type.
    /// </summary>
    public class RiepilogoConsuntivoTabellaPrintConfig : TormeRa.Reporting.PrintConfig.GenericPrintConfig
    {
        private bool _mastriAZero;
        private bool _contiAZero;
        private AccorpamentoPerRuoloPropInq _accorpamentoPerRuolo;


        [Category("Opzioni")]
        [DisplayName("Stampa MASTRI a ZERO")]
        [Description("Stampare i MASTRI senza importi caricati")]
        public bool MastriAZero
        {
            get
            {
                return this._mastriAZero;
            }
            set
            {
                base.SetProperty(ref this._mastriAZero, value, "MastriAZero");
            }
        }
        
        [Category("Opzioni")]
        [DisplayName("Stampa CONTI a ZERO")]
        [Description("Stampare i CONTI senza importi caricati")]
        public bool ContiAZero
        {
            get
            {
                return this._contiAZero;
            }
            set
            {
                base.SetProperty(ref this._contiAZero, value, "ContiAZero");
            }
        }

        [Category("Ruoli")]
        [DisplayName("Filtro per ruolo")]
        [PropertyOrder(3)]
        [Description("Visualizza solo i ruoli selezionati")]
        public AccorpamentoPerRuoloPropInq AccorpamentoPerRuolo
        {
            get
            {
                return this._accorpamentoPerRuolo;
            }
            set
            {
                base.SetProperty(ref this._accorpamentoPerRuolo, value, "FiltroRuolo");
            }
        }

    }
}
