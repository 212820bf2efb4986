/*
 * Decides whether the current user holds a claim at a given level on one installation. SetUser
 * empties the cache and stores the user's identity and flags. The first Check after that opens a
 * UnitOfWork, reads the installation profile, the base profile and the per-user claims, and fills
 * AuthCache; later Checks read the cache without querying again. A super admin skips every check,
 * and any exception during loading empties the cache and denies.
 */
using TormeRa.Common;
using TormeRa.ConfigModel;
using TormeRa.Core.Logging;
using DevExpress.Xpo;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TormeRa.Authorization
{
    public class AuthManager
    {
        private static ILog Log = LogProvider.GetLogger(typeof(AuthManager).Name);

        private readonly IDataLayer _dataLayer;
        private readonly Guid _idInstallazione;

        private Guid _userId = Guid.Empty;
        private bool _isAdmin;
        private bool _isSospeso;
        /// <summary>
        /// Only an explicit true counts as suspended; null and false both leave write levels
        /// intact.
        /// </summary>
        private bool? _isInstallazioneSospesa = false;
        private AuthCache _cache;

        public AuthManager(IDataLayer dataLayer, Guid idInstallazione, bool? installazioneSospesa)
        {
            _dataLayer = dataLayer;
            _idInstallazione = idInstallazione;
            _isInstallazioneSospesa = installazioneSospesa;
            _cache = new AuthCache();
        }

        public void SetUser(Guid id, bool superAdmin, bool sospeso)
        {
            // Resetting forces the next Check to rebuild levels for the new user instead of
            // answering from the previous one's cache.
            _cache.Reset();
            _userId = id;
            _isAdmin = superAdmin;
            _isSospeso = sospeso;
        }

        private UnitOfWork GetUow()
        {
            if (_dataLayer == null) return null;
            return new UnitOfWork(_dataLayer);
        }

        private ProfiloAutorizzazioni GetProfiloBaseUtente(UnitOfWork uow)
        {
            if (uow == null) return null;
            return uow.Query<Utente>().Where(x => x.Id == _userId).Select(x => x.ProfiloAutorizzazioniBase).FirstOrDefault();
        }

        private ProfiloAutorizzazioni GetProfiloInstallazione(UnitOfWork uow)
        {
            if (uow == null) return null;
            // A direct user assignment with a profile takes precedence; the group assignment is
            // used only when none exists. With several matching groups, FirstOrDefault takes one
            // with no ordering applied.
            var autorizzazioneUtenteInstallazione =
                uow.Query<AutorizzazioneUtenteInstallazione>()
                   .Where(i => i.Utente.Id == _userId && i.Installazione.Id == _idInstallazione && i.ProfiloAutorizzazioniInstallazione != null)
                   .FirstOrDefault();

            var autorizzazioneGruppoInstallazione =
                uow.Query<AutorizzazioneGruppoInstallazione>()
                   .Where(i => i.Gruppo.UtentiAssociati.Any(x => x.Utente.Id == _userId)
                              && i.Installazione.Id == _idInstallazione
                              && i.ProfiloAutorizzazioneGruppo != null)
                   .FirstOrDefault();

            return autorizzazioneUtenteInstallazione?.ProfiloAutorizzazioniInstallazione
                        ?? autorizzazioneGruppoInstallazione?.ProfiloAutorizzazioneGruppo;
        }

        private List<UtenteClaim> GetUserClaims(UnitOfWork uow)
        {
            if (uow == null) return null;
            return uow.Query<UtenteClaim>().Where(c => c.Utente.Id == _userId).ToList();
        }

        public bool Check(SuiteClaim claim, ClaimLevel livello)
        {
            if (_isAdmin)
                return true;

            // Once loaded, answers come from the cache until SetUser or a failed load resets it,
            // so database changes made meanwhile are not seen.
            if (_cache.CacheLoaded)
                return _cache.Get(claim).HasFlag(livello);

            try
            {
                using (var uow = GetUow())
                {
                    var profiloInstallazione = GetProfiloInstallazione(uow);
                    var profiloBase = GetProfiloBaseUtente(uow);
                    // With no data layer the helpers all return null; the null userClaims then
                    // makes the per-user loop throw, and Check returns false.
                    var userClaims = GetUserClaims(uow);
                    var allClaims = SuiteClaim.GetAllClaims();

                    // Every claim starts at Nessuno, so a claim found in no source keeps that
                    // level.
                    _cache.Init(allClaims);

                    // When an installation profile exists it alone decides the levels; the base
                    // profile and per-user claims are not applied.
                    if (profiloInstallazione != null)
                    {
                        Log.Info("Applico autorizzazioni da profilo " + profiloInstallazione.Descrizione);
                        foreach (var allClaim in allClaims)
                        {
                            var auth = profiloInstallazione.Claims.FirstOrDefault(x => x.ClaimId == allClaim.Id);
                            // Entries with a null Livello are skipped, leaving the claim at its
                            // current level.
                            if (auth != null && auth.Livello != null)
                                _cache.Load(allClaim, (ClaimLevel)auth.Livello);
                        }
                    }
                    else
                    {
                        if (profiloBase != null)
                        {
                            Log.Info("Applico autorizzazioni da profilo " + profiloBase.Descrizione);
                            foreach (var allClaim in allClaims)
                            {
                                var auth = profiloBase.Claims.FirstOrDefault(x => x.ClaimId == allClaim.Id);
                                if (auth != null && auth.Livello != null)
                                    _cache.Load(allClaim, (ClaimLevel)auth.Livello);
                            }
                        }

                        // le autorizzazioni utente non scavalcano il profilo installazione
                        foreach (var allClaim in allClaims)
                        {
                            // Per-user claims run after the base profile, so for the same claim
                            // the user's level replaces the profile's instead of being combined
                            // with it.
                            var ucl = userClaims.FirstOrDefault(x => x.ClaimId == allClaim.Id);
                            if (ucl != null && ucl.Livello != null)
                                _cache.Load(allClaim, (ClaimLevel)ucl.Livello);
                        }
                    }

                    // Se l'utente è sospeso o l'installazione è sospesa 
                    // tutti i permessi di tipo write 
                    // vengono degradati a read
                    if (_isSospeso || _isInstallazioneSospesa == true)
                    {
                        // Runs after whichever source was applied, so the downgrade covers every
                        // loaded level.
                        _cache.SetUtenteSospeso();
                    }

                    // Set only after every step succeeded; an exception skips it and the catch
                    // empties the cache, so the next Check retries the load.
                    _cache.CacheLoaded = true;
                }

                // HasFlag is true only when every bit of livello is present in the stored level.
                return _cache.Get(claim).HasFlag(livello);
            }
            catch
            {
                _cache.Reset();
                return false;
            }
        }
    }
}
