/*
 * Holds one counterparty row, with type and description, for the Controparti collection of a legal
 * case note, built from sample text or from a ContropartePratica.
 */
using TormeRa.Common.Extensions;
using TormeRa.Model.Condomini.Pratiche;

namespace TormeRa.Reporting.ModelloDataSources.PreventiviConsuntivi.Consuntivi
{
    public class NotaSinteticaPraticaLegaleControparte : BaseModelloDataSource
    {
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            new MergeFieldDefinition(parent, "Tipo");
            new MergeFieldDefinition(parent, "Descrizione");
        }

        public NotaSinteticaPraticaLegaleControparte(int index)
        {
            this.Tipo = TestData("TIPO", index);
            this.Descrizione = TestData("DESCRIZIONE", index);
        }

        public NotaSinteticaPraticaLegaleControparte(ContropartePratica item)
        {
            // The type enum is shown through its description text rather than its name.
            this.Tipo = item.TipoContropartePratica.GetDescrizione();
            this.Descrizione = item.Descrizione;
        }

        public string Tipo { get; set; }
        public string Descrizione { get; set; }
    }
}
