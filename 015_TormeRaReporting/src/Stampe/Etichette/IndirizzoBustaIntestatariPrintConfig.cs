/*
 * Extends the envelope-address label print settings with two choices, grouping and ordering, each
 * a ModalitaGenerica value read from its backing field and written through the inherited
 * SetProperty.
 */
using TormeRa.Common.Enums;
using System.ComponentModel;

namespace TormeRa.Reporting.Stampe.Etichette
{
    public class IndirizzoBustaIntestatariPrintConfig : IndirizzoBustaPrintConfig
    {
        /// <summary>
        /// No initializer is given, so both fields hold the enum's zero value until set.
        /// </summary>
        ModalitaGenerica _raggruppamento;
        ModalitaGenerica _ordinamento;

        [Category("Ordinamento/Raggruppamento")]
        [DisplayName("Raggruppamento")]
        [Description("Modalità di raggruppamento dei dati")]
        public ModalitaGenerica Raggruppamento
        {
            get { return _raggruppamento; }
            set { SetProperty(ref _raggruppamento, value); }
        }

        [Category("Ordinamento/Raggruppamento")]
        [DisplayName("Ordinamento")]
        [Description("Ordinamento della stampa")]
        public ModalitaGenerica Ordinamento
        {
            get { return _ordinamento; }
            set { SetProperty(ref _ordinamento, value); }
        }
    }
}
