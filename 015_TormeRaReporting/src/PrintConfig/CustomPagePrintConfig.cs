/*
 * Adds paper format and page orientation to the generic print configuration, both shown under one
 * property-grid category in a fixed order. Each setter stores its value through SetProperty and
 * then raises LayoutStampaChanged with the current pair of values, so a listener always receives
 * format and orientation together, not just the one that changed.
 */
using TormeRa.Common.Attributes;
using System.ComponentModel;

namespace TormeRa.Reporting.PrintConfig
{
    public class CustomPagePrintConfig : GenericPrintConfig
    {
        /// <summary>
        /// Category name shared by both properties so the grid groups them together.
        /// </summary>
        protected const string _C01 = "Pagina";
        private FormatoCarta _formatoCarta;
        private OrientamentoPagina _orientamentoPagina;

        /// <summary>
        /// Raised by both setters; the args carry format and orientation read back after the store.
        /// </summary>
        public event System.EventHandler<LayoutStampaChangedEventArgs> LayoutStampaChanged;

        /// <summary>
        /// Formato della carta utilizzato
        /// </summary>
        [System.ComponentModel.Category(_C01)]
        [System.ComponentModel.DisplayName("Formato")]
        [PropertyOrder(1)]
        [Description("Formato della carta su cui stampare il report")]
        public FormatoCarta FormatoCarta
        {
            get
            {
                return _formatoCarta;
            }
            set
            {
                base.SetProperty(ref _formatoCarta, value, "FormatoCarta");
                // Skipped when nobody is subscribed; otherwise it fires on every assignment, even
                // one repeating the current value, because the result of SetProperty is not
                // checked.
                if (LayoutStampaChanged != null)
                {
                    LayoutStampaChanged(this, new LayoutStampaChangedEventArgs(FormatoCarta, OrientamentoPagina));
                }
            }
        }

        /// <summary>
        /// Orientamento della pagina
        /// </summary>
        [System.ComponentModel.Category(_C01)]
        [System.ComponentModel.DisplayName("Orientamento")]
        [PropertyOrder(2)]
        [Description("Orientamento della stampa")]
        public OrientamentoPagina OrientamentoPagina
        {
            get
            {
                return _orientamentoPagina;
            }
            set
            {
                // Same order as the format setter: store first, then read both properties back
                // into the event args.
                base.SetProperty(ref _orientamentoPagina, value, "OrientamentoPagina");
                if (LayoutStampaChanged != null)
                {
                    LayoutStampaChanged(this, new LayoutStampaChangedEventArgs(FormatoCarta, OrientamentoPagina));
                }
            }
        }
    }
}
