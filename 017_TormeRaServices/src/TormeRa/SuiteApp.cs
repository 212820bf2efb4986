using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DevExpress.Xpo;
using TormeRa.Authorization;
using TormeRa.ConfigModel;
using TormeRa.Model.Studi;

namespace TormeRa
{
    /// <summary>
    /// State of the running suite: the configuration database, the installation, the logged-in
    /// user with his authorizations, the global filters shared by the screens and the temp folder.
    /// Set by the program at start-up (or by SetUtenteOffline for the offline program).
    /// </summary>
    public static class SuiteApp
    {
        private static AppFiltriGlobali _filtriGlobali = new AppFiltriGlobali();

        public static string AppTempFolder { get; set; } = Path.GetTempPath();

        /// <summary>Data layer of the configuration database (users, installations, layouts).</summary>
        public static IDataLayer ConfigDataLayer { get; set; }

        public static Installazione Installazione { get; set; }

        public static Utente CurrentUtente { get; set; }

        public static AuthManager Auth { get; set; }

        /// <summary>Raised when the global filters (studio, condominio, gestione) change.</summary>
        public static event EventHandler<AppFiltriGlobali> FiltriGlobaliAggiornati;

        public static AppFiltriGlobali FiltriGlobali
        {
            get => _filtriGlobali;
            set
            {
                _filtriGlobali = value ?? new AppFiltriGlobali();
                FiltriGlobaliAggiornati?.Invoke(null, _filtriGlobali);
            }
        }

        public static UnitOfWork CreateConfigUow() => new UnitOfWork(ConfigDataLayer);

        /// <summary>
        /// The offline program has no configuration database: its user is kept in memory only and
        /// its authorization manager, having no data to read, grants no claim.
        /// </summary>
        public static void SetUtenteOffline()
        {
            CurrentUtente = new Utente(new Session((IDataLayer)null))
            {
                Username = "OFFLINE",
                Cognome = "Offline",
                Nome = "Utente",
            };
            Auth = new AuthManager(null, Guid.Empty, false);
            Auth.SetUser(CurrentUtente.Id, false, false);
        }

        /// <summary>
        /// The offices the current user may work on: all of them for a super admin, otherwise those
        /// authorized to him or to one of his groups (on the current installation, when known).
        /// No user, no office.
        /// </summary>
        public static IQueryable<StudioAmministratori> GetQueryStudi(Session uow)
        {
            var studi = uow.Query<StudioAmministratori>();
            if (CurrentUtente == null)
                return studi.Where(s => false);
            if (CurrentUtente.SuperAdmin)
                return studi;

            var idUtente = CurrentUtente.Id;
            var idInstallazione = Installazione?.Id;
            List<Guid> autorizzati;
            using (var cuow = CreateConfigUow())
            {
                var perUtente = cuow.Query<AutorizzazioneUtenteStudio>()
                    .Where(a => a.Utente != null && a.Utente.Id == idUtente && a.Studio != null)
                    .Select(a => a.Studio).ToList();
                var perGruppo = cuow.Query<AutorizzazioneGruppoStudio>()
                    .Where(a => a.Studio != null && a.Gruppo != null && a.Gruppo.UtentiAssociati.Any(g => g.Utente != null && g.Utente.Id == idUtente))
                    .Select(a => a.Studio).ToList();
                autorizzati = perUtente.Concat(perGruppo)
                    .Where(s => idInstallazione == null || (s.Database != null && s.Database.Id == idInstallazione))
                    .Select(s => s.IdStudio).Distinct().ToList();
            }
            return studi.Where(s => autorizzati.Contains(s.Id));
        }

        /// <summary>Saves the current user's layout of a screen's component in the configuration database.</summary>
        public static void StoreLayout(string containerName, string layoutKey, byte[] layout)
        {
            if (CurrentUtente == null) return;
            using (var uow = CreateConfigUow())
            {
                var idUtente = CurrentUtente.Id;
                var record = uow.Query<GenericLayout>()
                    .FirstOrDefault(l => l.Utente != null && l.Utente.Id == idUtente && l.FormName == containerName && l.Key == layoutKey);
                if (record == null)
                {
                    record = new GenericLayout(uow)
                    {
                        Utente = uow.GetObjectByKey<Utente>(idUtente),
                        FormName = containerName,
                        Key = layoutKey,
                    };
                }
                record.Layout = layout;
                uow.CommitChanges();
            }
        }

        /// <summary>The current user's stored layout, or null when there is none.</summary>
        public static byte[] GetLayout(string containerName, string layoutKey)
        {
            if (CurrentUtente == null) return null;
            using (var uow = CreateConfigUow())
            {
                var idUtente = CurrentUtente.Id;
                return uow.Query<GenericLayout>()
                    .FirstOrDefault(l => l.Utente != null && l.Utente.Id == idUtente && l.FormName == containerName && l.Key == layoutKey)
                    ?.Layout;
            }
        }
    }

    /// <summary>The filters chosen once and shared by the screens: office, building, management period.</summary>
    public class AppFiltriGlobali
    {
        public Guid IdStudio { get; set; }
        public Guid IdCondominio { get; set; }
        public Guid IdGestione { get; set; }
    }
}
