/*
 * Contract exposing a document as a byte array, together with two strings, Nome and
 * ExportFileName.
 */
namespace TormeRa.Utils
{
   public interface IPdfVisualizzabile
   {
      byte[] Documento { get; }
      string Nome { get; }
      string ExportFileName { get; }
   }
}
