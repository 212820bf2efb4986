/*
 * Print configuration that adds one option, whether the versamenti are printed in detail, to the
 * settings inherited from GenericPrintConfig, labelled for display under the Opzioni category.
 */
using System.ComponentModel;
using TormeRa.Common.Attributes;
using TormeRa.Reporting.PrintConfig;

namespace TormeRa.Reporting.Stampe.PreventiviConsuntivi.Preventivi
{
    public class PreventivoVersamentiPrintConfig : GenericPrintConfig
    {
        private bool _versamentiDettagliati;

        [Category("Opzioni")]
        [DisplayName("Versamenti dettagliati")]
        [Description("Stampare il dettaglio dei versamenti")]
        [PropertyOrder(1)]
        public bool VersamentiDettagliati
        {
            get { return _versamentiDettagliati; } 
            // Writes go through the inherited SetProperty, which receives the backing field by
            // reference.
            set { SetProperty(ref _versamentiDettagliati, value); }
        }
    }
}
