/*
 * Exposes a tax-deduction file's description and notes to templates, taken from sample text for an
 * index or copied from a model file.
 */
using TormeRa.Model.DetrazioniFiscali;

namespace TormeRa.Reporting.ModelloDataSources
{
    /// <summary>A tax-deduction file (pratica) as templates see it.</summary>
    public class PraticaModelloDataSource : BaseModelloDataSource
    {
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            new MergeFieldDefinition(parent, nameof(Descrizione));
            new MergeFieldDefinition(parent, nameof(Note));
        }

        public PraticaModelloDataSource(int index)
        {
            Descrizione = TestData("PRATICA", index);
            Note = TestData("NOTE", index);
        }

        public PraticaModelloDataSource(PraticaDetrazioneFiscale item)
        {
            // A null file leaves both fields null.
            if (item == null) return;
            Descrizione = item.Descrizione;
            Note = item.Note;
        }

        public string Descrizione { get; set; }
        public string Note { get; set; }
    }
}
