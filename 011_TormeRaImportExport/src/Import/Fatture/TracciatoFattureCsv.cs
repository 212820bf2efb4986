/*
 * Reads the invoice CSV into FatturaCsv records, skipping the header line and throwing on the
 * first line that fails to convert.
 */
using FileHelpers;

namespace TormeRa.ImportExport.Import.Fatture
{
    public class TracciatoFattureCsv
    {
        public static Drarotor.FatturaCsv[] LeggiFile(string nomeFile)
        {
            var engine = new FileHelperEngine(typeof(Drarotor.FatturaCsv));
            engine.ErrorManager.ErrorMode = ErrorMode.ThrowException;
            engine.BeforeReadRecord += (e, args) =>
            {
                args.SkipThisRecord = e.LineNumber == 1; // salto la prima riga con le intestazioni delle colonne
            };
            return engine.ReadFile(nomeFile) as Drarotor.FatturaCsv[];
        }
    }
}
