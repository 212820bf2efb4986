/*
 * Collects every document from every category of the condominium, keeps those whose own extension
 * or any attachment's extension matches the requested one, sorts them newest first and hands them
 * to the generic lookup picker, which labels each row with Testo and returns the choice through
 * DocumentoSelezionato.
 */
using System.Linq;
using TormeRa.Forms.Input;
using TormeRa.Model.Condomini;
using TormeRa.Model.Documenti;

namespace TormeRa.Reporting.ProcessoStampa
{
    /// <summary>Picks one of the condominium's archived documents whose file, or one of whose attachments, has the given extension.</summary>
    public class DocumentoPickerDialog : LookupItemPickerDialog<Documento>
    {
        public DocumentoPickerDialog(Condominio condominio, string estensione)
            : base("Archivio documenti", condominio.CategorieDocumenti.SelectMany(c => c.Documenti)
                  .Where(d => Ha(d.Estensione, estensione) || d.Allegati.Any(a => Ha(a.Estensione, estensione)))
                  .OrderByDescending(d => d.Data).ToList(), false, null, null)
        {
        }

        /// <summary>
        /// Ordinal, case-insensitive comparison, so ".PDF" matches ".pdf"; a null on just one side
        /// never matches.
        /// </summary>
        private static bool Ha(string estensione, string cercata) => string.Equals(estensione, cercata, StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// A document without a category still gets a label; the category part is simply left
        /// empty.
        /// </summary>
        protected override string Testo(Documento d) => $"{d.Data:dd/MM/yyyy} {d.Categoria?.Titolo} - {d.Titolo}";

        public Documento DocumentoSelezionato => GetElementoSelezionato();
    }
}
