/*
 * Extends the custom page print configuration with one boolean option for merging positions per
 * subject.
 */
using TormeRa.Reporting.PrintConfig;


namespace TormeRa.Reporting.Stampe.Rate
{
    public class RiepilogoRataManualePrintConfig : CustomPagePrintConfig
    {
        #region Private Variables
        private bool _accorpaPosizioni;

        #endregion
        #region INMProperty
        /// <summary>
        /// These System.ComponentModel attributes set the group, label and description text that a
        /// property grid shows for this option.
        /// </summary>
        [System.ComponentModel.Category("Opzioni")]
        [System.ComponentModel.DisplayName("Accorpa Posizioni")]
        [System.ComponentModel.Description("Accorpare le posizioni per Soggetto")]
        public bool AccorpaPosizioni
        {
            get
            {
                return _accorpaPosizioni;
            }
            set
            {
                // Keep this name string matching the property name if the property is renamed.
                SetProperty<bool>(ref _accorpaPosizioni, value, "AccorpaPosizioni");
            }
        }

        #endregion
    }
}
