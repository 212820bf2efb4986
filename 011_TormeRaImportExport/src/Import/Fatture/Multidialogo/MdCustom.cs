/*
 * Name and value pair attached to a recipient; GetSuddivisioneImporti reads the one named
 * RIFERIMENTO.
 */
namespace TormeRa.ImportExport.Import.Fatture.Multidialogo
{
    public class MdCustom
    {
        public string nome { get; set; }
        public string valore { get; set; }
    }
}
