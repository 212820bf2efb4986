using System.Collections.Generic;
using System.IO;
using System.Linq;
using DevExpress.XtraRichEdit;
using TormeRa.Reporting.MODELLI;
using TormeRa.Reporting.ModelloDataSources;

namespace TormeRa.Tests.Reporting
{
    /// <summary>
    /// Built-in templates (folder\MODELLI\&lt;TipoModello&gt;\*.docx, read by ModelliUtils after
    /// Configure(folder)) made at test time: the plainest DOCX of a template type, its title then
    /// one paragraph "Label: [[Tag]]" per merge field; a collection's fields share one paragraph,
    /// which the merge repeats per element.
    /// </summary>
    static class ModelliPredefiniti
    {
        public static string Crea(string cartella, DefinizioneModello definizione, string nome = "Standard")
        {
            var dir = Path.Combine(new[] { cartella, "MODELLI" }.Concat(definizione.TipoModello.Split('\\')).ToArray());
            Directory.CreateDirectory(dir);
            var file = Path.Combine(dir, nome + ".docx");
            using (var server = new RichEditDocumentServer())
            {
                server.Text = string.Join("\n", new[] { definizione.Descrizione }.Concat(Righe(definizione.MergeFields)));
                server.SaveDocument(file, DocumentFormat.OpenXml);
            }
            return file;
        }

        static IEnumerable<string> Righe(MergeFieldDefinition campo) => campo == null ? Enumerable.Empty<string>() : campo.Figli.SelectMany(f =>
            f.Tipo == MergeFieldType.Simple ? new[] { $"{f.Descrizione}: {f.Tag}" }
            : f.Tipo == MergeFieldType.Collection ? new[] { string.Join(" | ", Semplici(f).Select(x => x.Tag)) }
            : Righe(f));

        static IEnumerable<MergeFieldDefinition> Semplici(MergeFieldDefinition campo) =>
            campo.Figli.SelectMany(f => f.Tipo == MergeFieldType.Simple ? new[] { f } : Semplici(f));
    }
}
