/*
 * Print settings holding one option, whether to include personal expenses in the comparison, with
 * category, label and description attributes for a property editor.
 */
using System.ComponentModel;

using TormeRa.Reporting.PrintConfig;

namespace TormeRa.Reporting.Stampe.PreventiviConsuntivi.Consuntivi
{
    public class ComparazionePreventivoConsuntivoPrintConfig : GenericPrintConfig
    {
        /// <summary>
        /// Defaults to false, so the option starts switched off.
        /// </summary>
        private bool _includiPersonali;

        [Category("Opzioni")]
        [DisplayName("Includi Spese Personali")]
        [Description("Includi le spese personali nella comparazione")]
        public bool IncludiPersonali
        {
            get { return _includiPersonali; }
            // Writes through the base SetProperty, passing the property name.
            set { SetProperty(ref _includiPersonali, value, nameof(IncludiPersonali)); }
        }
    }
}
