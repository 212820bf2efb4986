/*
 * Holds the same settings as the generic print config but without the condominium header: the
 * title, the studio header type, and the footer date/time and page-number switches. Values live in
 * private fields, and every setter goes through the inherited SetProperty by reference. The
 * ComponentModel attributes supply a category, display name and description for property editors.
 */
using TormeRa.Common.Enums;

namespace TormeRa.Reporting.PrintConfig
{
    public class GenericStudioPrintConfig : BasePrintConfig
    {
        #region Variabili

        /// <summary>
        /// This field is left unset, so Titolo returns null until it is assigned.
        /// </summary>
        private string _titolo;
        /// <summary>
        /// The studio header defaults to Logo, and the footer date/time and page numbering default
        /// to on.
        /// </summary>
        private TipoIntestazioneStudio _intestazioneStudio = TipoIntestazioneStudio.Logo;
        private bool _dataOra = true;
        private bool _numerazionePagine = true;

        #endregion Variabili

        #region Proprietà

        [System.ComponentModel.Category("Generale")]
        [System.ComponentModel.DisplayName("Titolo Stampa")]
        [System.ComponentModel.Description("Titolo da assegnare alla stampa")]
        public string Titolo
        {
            get => _titolo;
            set => SetProperty(ref _titolo, value);
        }

        [System.ComponentModel.Category("Intestazione")]
        [System.ComponentModel.DisplayName("Studio")]
        [System.ComponentModel.Description("Tipo di intestazione studio da utilizzare")]
        public TipoIntestazioneStudio IntestazioneStudio
        {
            get => _intestazioneStudio;
            // Going through SetProperty instead of assigning the field keeps this setter
            // consistent with the others here.
            set => SetProperty(ref _intestazioneStudio, value);
        }

        [System.ComponentModel.Category("Pié di Pagina")]
        [System.ComponentModel.DisplayName("Data/Ora")]
        [System.ComponentModel.Description("Aggiungi data e ora nel pié di pagina del report")]
        public bool DataOra
        {
            get => _dataOra;
            set => SetProperty(ref _dataOra, value);
        }

        [System.ComponentModel.Category("Pié di Pagina")]
        [System.ComponentModel.DisplayName("Numerazione")]
        [System.ComponentModel.Description("Aggiungi numeri pagina nel pié di pagina del report")]
        public bool NumerazionePagine
        {
            get => _numerazionePagine;
            set => SetProperty(ref _numerazionePagine, value);
        }

        #endregion Proprietà
    }
}
