/*
 * Enumerates the import sources the program distinguishes, each with a fixed number and a
 * Description label that starts with the data area or format, such as CONDOMINIO or DANEA.
 */
using System.ComponentModel;

namespace TormeRa.ImportExport
{
    public enum TipoImportazioneDati
    {
        [Description("CONDOMINIO: Modelli Excel RaldaVik Suite")]
        ExcelModelli = 0,
        [Description("CONDOMINIO: Importazione dati da Excel Danea")]
        ExcelModelliDanea = 1,
        [Description("FORNITORI: Modelli Excel RaldaVik Suite")]
        FornitoriExcel = 2,
        [Description("DANEA: File passaggio di consegne (xml)")]
        DaneaPassaggioDiConsegne = 3,
        [Description("PIGC: File passaggio di consegne digitale (archivio completo)")]
        Pigc = 4,
    }
}
