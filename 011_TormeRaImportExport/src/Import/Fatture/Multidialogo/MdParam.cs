/*
 * Holds the warnings text that MdResponse.GetErrorMessage falls back to when no errors are listed.
 */
namespace TormeRa.ImportExport.Import.Fatture.Multidialogo
{
    public class MdParam
    {
        public string warnings { get; set; }
    }
}
