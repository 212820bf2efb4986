/*
 * Chooses what a Danea import loads: condominium data, suppliers, or both, as flag values with
 * display descriptions.
 */
using System;
using System.ComponentModel;


namespace TormeRa.ImportExport.Import.Danea.DaneaXML
{
    [Flags]
    public enum TipoImportazioneDanea
    {
        [Description("Solo Condominio")]
        Condominio = 1,
        [Description("Solo Fornitori")]
        Fornitori = 2,
        [Description("Condominio e Fornitori")]
        Tutto = 7
    }

}
