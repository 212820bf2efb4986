/*
 * Plain holder of two settable strings, ContainerName and LivelloArchiviazione.
 */
namespace TormeRa.Model.Documenti.DocumentStorageManager
{
    public class DatiDbStorageManager
    {
        public string ContainerName { get; set; }
        public string LivelloArchiviazione { get; set; }
    }
}
