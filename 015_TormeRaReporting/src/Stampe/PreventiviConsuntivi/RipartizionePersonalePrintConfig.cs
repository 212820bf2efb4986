/*
 * Holds two print options for a print configuration derived from BasePrintConfig: grouping of
 * positions, on by default, and ordering. Each is a property tagged with System.ComponentModel
 * category, display name and description attributes, and each setter writes through the base
 * SetProperty helper instead of assigning the field directly.
 */
using System.ComponentModel;

using TormeRa.Common.Attributes;
using TormeRa.Common.Enums;
using TormeRa.Reporting.PrintConfig;

namespace TormeRa.Reporting.Stampe.PreventiviConsuntivi
{
    public class RipartizionePersonalePrintConfig : BasePrintConfig
    {
        #region Private Fields



        /// <summary>
        /// Starts true, so positions are grouped unless the user turns this off.
        /// </summary>
        private bool _accorpaPosizioni = true;



        /// <summary>
        /// Keeps the enum's default value until a value is set.
        /// </summary>
        private ModalitaGenerica _ordinamento;



        #endregion Private Fields



        #region Public Constructors



        #endregion Public Constructors



        #region Public Properties



        [Category("Opzioni")]
        [DisplayName("Accorpa Posizioni")]
        [Description("Accorpare le posizioni per Soggetto")]
        public bool AccorpaPosizioni
        {
            get { return _accorpaPosizioni; }
            set { SetProperty(ref _accorpaPosizioni, value); }
        }



        [Category("Opzioni")]
        [DisplayName("Ordinamento")]
        [Description("Ordinamento delle stampe")]
        public ModalitaGenerica Ordinamento
        {
            get { return _ordinamento; }
            set { SetProperty(ref _ordinamento, value); }
        }




        #endregion Public Properties
    }
}
