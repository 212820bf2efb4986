/*
 * Envelope for a list of reports with a status text.
 */
namespace TormeRa.ImportExport.Import.Fatture.Multidialogo
{
    #region list
    public class MdReportList
    {
        public MdReport[] report { get; set; }
        public string status { get; set; }
    }
    #endregion
}
