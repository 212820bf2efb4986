/*
 * Adapts ModelloDocumentoTmp for cover documents, built either from a stored template with its
 * category or from raw bytes. It also declares a small pair holding a template Guid and its type
 * string.
 */
using System;
using TormeRa.Core.Logging;
using TormeRa.Model.Modelli;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;

namespace TormeRa.Reporting.MODELLI
{
    public class ModelloCopertinaTmp : ModelloDocumentoTmp
    {
        private static ILog Log = LogProvider.GetCurrentClassLogger();

        /// <summary>
        /// Hands the stored ModelloDocumento to the base constructor, then sets Categoria from the
        /// argument.
        /// </summary>
        public ModelloCopertinaTmp(ModelloDocumento modello, CategoriaModello categoria)
            : base(modello)
        {
            this.Categoria = categoria;
        }

        /// <summary>
        /// Builds from a description and raw document bytes with ModalitaGenerazione.Semplice. This
        /// constructor leaves Categoria unset.
        /// </summary>
        public ModelloCopertinaTmp(string descrizione, byte[] documentData)
            : base(descrizione, documentData, ModalitaGenerazione.Semplice)
        {
        }

    }

    /// <summary>
    /// Pairs a template id with its type string. Both properties stay settable after construction.
    /// </summary>
    public class ModelloPredefinito
    {
        public ModelloPredefinito(Guid idModello, string tipoModello)
        {
            this.IdModello = idModello;
            this.TipoModello = tipoModello;
        }

        public Guid IdModello { get; set; }
        public string TipoModello { get; set; }
    }
}
