/*
 * Italian status strings for loading, saving and deleting, each with a start, a completed and a
 * failed message, plus item-level add, remove and update messages.
 */
namespace TormeRa.Utils.WorkingStatusManager
{
    public class WorkingStatusMessages
    {
        /// <summary>
        /// These are const values, so the compiler copies them into each caller, and changing one
        /// requires rebuilding those callers.
        /// </summary>
        public const string CreatingLog = "Registrazione modifiche";
        public const string Load = "Caricamento dati";
        public const string LoadComplete = "Caricamento completato";
        public const string LoadFailed = "Caricamento FALLITO!";

        public const string Saving = "Salvataggio modifiche";
        public const string SavingComplete = "Salvataggio completato";
        public const string SavingFailed = "Salvataggio FALLITO!";

        public const string Deleting = "Eliminazione in corso";
        public const string DeletingComplete = "Eliminazione completata";
        public const string DeletingFailed = "Eliminazione FALLITA!";

        /// <summary>
        /// The item-level messages have no completed or failed counterparts.
        /// </summary>
        public const string AddingItem = "Aggiunta elemento";
        public const string RemovingItem = "Rimozione elemento";
        public const string UpdatingItem = "Aggiornamento elemento";
    }
}
