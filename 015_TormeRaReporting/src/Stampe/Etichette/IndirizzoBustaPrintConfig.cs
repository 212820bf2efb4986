/*
 * Holds user-editable settings for printing address labels: two optional note lines, how many
 * labels to print and how many already-used positions to skip. Each property reads its backing
 * field and writes through SetProperty from BasePrintConfig, while the System.ComponentModel
 * attributes group, name and describe it for a property-grid style editor.
 */
namespace TormeRa.Reporting.Stampe.Etichette
{
    using TormeRa.Reporting.PrintConfig;
    using System.ComponentModel;

    public class IndirizzoBustaPrintConfig : BasePrintConfig
    {
        string _noteRiga1;
        string _noteRiga2;
        /// <summary>
        /// Starts at one so a new config prints a single label, while the skip count starts at
        /// zero.
        /// </summary>
        int _numeroEtichette = 1;
        int _saltaEtichette;

        [Category("Note")]
        [DisplayName("Prima riga")]
        [Description("Prima riga aggiuntiva da inserire nelle etichette")]
        public string NoteRiga1
        {
            get { return _noteRiga1; }
            set { SetProperty(ref _noteRiga1, value); }
        }

        [Category("Note")]
        [DisplayName("Seconda riga")]
        [Description("Seconda riga aggiuntiva da inserire nelle etichette")]
        public string NoteRiga2
        {
            get { return _noteRiga2; }
            set { SetProperty(ref _noteRiga2, value); }
        }

        [Category("Configurazione")]
        [DisplayName("Numero Etichette")]
        [Description("Numero di etichette da stampare")]
        public int NumeroEtichette
        {
            get { return _numeroEtichette; }
            set { SetProperty(ref _numeroEtichette, value); }
        }

        [Category("Configurazione")]
        [DisplayName("Salta Etichette")]
        [Description("Numero di etichette da saltare perchè già utilizzate")]
        public int SaltaEtichette
        {
            get { return _saltaEtichette; }
            set { SetProperty(ref _saltaEtichette, value); }
        }
    }
}
