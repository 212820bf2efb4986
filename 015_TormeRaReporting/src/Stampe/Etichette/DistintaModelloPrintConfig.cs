/*
 * Holds the options chosen before printing a distinta: whether to add additional recipients, how
 * to group and how to order. The System.ComponentModel attributes give each option its category,
 * label and help text in a property grid. Every setter passes through the base SetProperty along
 * with the property name.
 */
using TormeRa.Common.Enums;
using TormeRa.Reporting.PrintConfig;

namespace TormeRa.Reporting.Stampe.Etichette
{
    public class DistintaModelloPrintConfig : BasePrintConfig
    {
        #region fields

        private bool _includiDestinatariAggiuntivi;

        private ModalitaGenerica _raggruppamento;

        private ModalitaGenerica _ordinamento;

        #endregion fields

        #region Properties

        [System.ComponentModel.Category("Opzioni")]
        [System.ComponentModel.DisplayName("Includi destinatari aggiuntivi")]
        [System.ComponentModel.Description("Includere i destinatari aggiuntivi nella distinta")]
        public bool IncludiDestinatariAggiuntivi
        {
            get => _includiDestinatariAggiuntivi;
            set => SetProperty(ref _includiDestinatariAggiuntivi, value, nameof(IncludiDestinatariAggiuntivi));
        }

        /// <summary>
        /// Distinta in EtichettePrintUtils checks this only for ModalitaGenerica.Soggetto, which
        /// builds a list of soggetti. Any other value hands the intestatari to DistintaIntestatari
        /// instead.
        /// </summary>
        [System.ComponentModel.Category("Ordinamento/Raggruppamento")]
        [System.ComponentModel.DisplayName("Raggruppamento")]
        [System.ComponentModel.Description("Modalità di raggruppamento dei dati")]
        public ModalitaGenerica Raggruppamento
        {
            get => _raggruppamento;
            set =>
                SetProperty(ref _raggruppamento, value, nameof(Raggruppamento));
        }

        /// <summary>
        /// Read only on the intestatari path of Distinta, where it is passed on to
        /// DistintaIntestatari.
        /// </summary>
        [System.ComponentModel.Category("Ordinamento/Raggruppamento")]
        [System.ComponentModel.DisplayName("Ordinamento")]
        [System.ComponentModel.Description("Ordinamento della stampa")]
        public ModalitaGenerica Ordinamento
        {
            get => _ordinamento;
            set =>
                SetProperty(ref _ordinamento, value, nameof(Ordinamento));
        }

        #endregion Properties
    }
}
