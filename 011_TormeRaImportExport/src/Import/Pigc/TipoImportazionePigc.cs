/*
 * Lists three import choices, Tutto, Condominio and Fornitori, with no attributes attached.
 */
using TormeRa.Common.Attributes;

namespace TormeRa.ImportExport.Import.Pigc
{
    public enum TipoImportazionePigc
    {
        Tutto,
        Condominio,
        Fornitori
    }
}
