/*
 * Settings for a generic print: the title, the studio and condominium header types, and switches
 * for the date/time and page numbers in the footer. Each property reads a private backing field
 * and writes it through SetProperty, inherited from BasePrintConfig, which gets the field by
 * reference. The System.ComponentModel attributes give each property a category, display name and
 * description for editors such as a property grid.
 */
using TormeRa.Common.Enums;

namespace TormeRa.Reporting.PrintConfig
{
    public class GenericPrintConfig : BasePrintConfig
    {
        #region Variabili

        /// <summary>
        /// This field has no initializer, so Titolo returns null until it is assigned.
        /// </summary>
        private string _titolo;
        private TipoIntestazioneStudio _intestazioneStudio = TipoIntestazioneStudio.Logo;
        private TipoIntestazioneCondominio _intestazioneCondominio = TipoIntestazioneCondominio.Normale;
        /// <summary>
        /// The footer date/time and page numbering both start enabled, so a fresh instance prints
        /// them unless they are turned off.
        /// </summary>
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
            // The setter passes the field by ref so that SetProperty can assign it; writing
            // _titolo directly would skip that helper.
            set => SetProperty(ref _titolo, value);
        }

        [System.ComponentModel.Category("Intestazione")]
        [System.ComponentModel.DisplayName("Studio")]
        [System.ComponentModel.Description("Tipo di intestazione studio da utilizzare")]
        public TipoIntestazioneStudio IntestazioneStudio
        {
            get => _intestazioneStudio;
            set => SetProperty(ref _intestazioneStudio, value);
        }

        [System.ComponentModel.Category("Intestazione")]
        [System.ComponentModel.DisplayName("Condominio")]
        [System.ComponentModel.Description("Tipo di intestazione condominio da utilizzare")]
        public TipoIntestazioneCondominio IntestazioneCondominio
        {
            get => _intestazioneCondominio;
            set => SetProperty(ref _intestazioneCondominio, value);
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
