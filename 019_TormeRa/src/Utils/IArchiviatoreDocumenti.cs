/*
 * Contract for reading, configuring and applying document archiving settings held in
 * InfoArchiviazione.
 */
namespace TormeRa.Utils
{
   public interface IArchiviatoreDocumenti
   {
      InfoArchiviazione GetInfoArchiviazione();

      bool ConfiguraArchiviazione();

      /// <summary>
      /// saveWithoutDoc defaults to false, so callers may omit it.
      /// </summary>
      bool ArchiviaDocumento(InfoArchiviazione dati, bool saveWithoutDoc = false);

      InfoArchiviazione ImpostazioniPredefinite { get; }
   }
}
