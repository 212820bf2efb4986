using System;

namespace TormeRa.ImportExport.Import.Fatture.Enel
{
    /// <summary>
    /// An entry of the invoice summary's VAT code table (Sommario_Type.TabellaCodiciIVA). No reader
    /// uses its contents, so it holds none of the element's fields.
    /// </summary>
    [Serializable]
    [System.ComponentModel.DesignerCategory("code")]
    public class TabellaCodiciIVA_Type
    {
    }
}
