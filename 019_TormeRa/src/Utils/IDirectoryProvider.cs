/*
 * Contract exposing a single folder path string, Folder_Documenti_Transito.
 */
namespace TormeRa.Utils
{
   public interface IDirectoryProvider
   {
      string Folder_Documenti_Transito { get; }
   }
}
