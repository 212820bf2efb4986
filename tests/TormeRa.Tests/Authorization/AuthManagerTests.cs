/*
 * Tests how AuthManager.Check decides on a claim for the user set through SetUser on one
 * installation. The constructor adds a second installation and one user to the database, and each
 * test stores profiles, groups and assignments through Prepara before creating its manager. Cases
 * cover which source wins (the user's installation profile over a group profile, an installation
 * profile over the base profile and the user's own claims), scoping to the current installation,
 * null levels, suspension down to read-only, super admins, a failing database and switching users.
 */
using System.Linq;
using DevExpress.Xpo;
using TormeRa.Authorization;
using TormeRa.ConfigModel;

namespace TormeRa.Tests
{
    /// <summary>
    /// AuthManager.Check over a configuration database on a SQLite file.
    /// </summary>
    public class AuthManagerTests : IDisposable
    {
        /// <summary>
        /// A fresh ConfigDb for every test, since xUnit creates a new instance per test and calls
        /// Dispose after it.
        /// </summary>
        readonly ConfigDb _db = new ConfigDb();
        IDataLayer _dl => _db.Dl;
        readonly Guid _installazione;
        readonly Guid _altraInstallazione;
        readonly Guid _utente;

        public AuthManagerTests()
        {
            // A1 is the installation every manager checks against; B2 below exists only to test
            // that other installations do not count.
            _installazione = _db.PrimaInstallazione("A1");
            using (var uow = new UnitOfWork(_dl))
            {
                var altra = new Installazione(uow) { Identificativo = "B2" };
                var u = new Utente(uow) { Username = "mrossi", Nome = "Mario", Cognome = "Rossi" };
                uow.CommitChanges();
                // Only the Guids are kept after CommitChanges, so later units of work reload the
                // objects by key.
                _altraInstallazione = altra.Id;
                _utente = u.Id;
            }
        }

        public void Dispose() => _db.Dispose();

        /// <summary>
        /// Builds a profile in the caller's unit of work with one claim row per pair; Prepara saves
        /// it. A null level stays null, which LivelloNullo expects to grant nothing.
        /// </summary>
        ProfiloAutorizzazioni Profilo(UnitOfWork uow, string descrizione, params (SuiteClaim claim, ClaimLevel? livello)[] claims)
        {
            var p = new ProfiloAutorizzazioni(uow) { Descrizione = descrizione };
            foreach (var c in claims)
                p.Claims.Add(new ProfiloAutorizzazioniClaim(uow) { ClaimId = c.claim.Id, Livello = c.livello });
            return p;
        }

        /// <summary>
        /// Runs setup with the stored user loaded into a new unit of work and commits once at the
        /// end, so everything it creates is saved together.
        /// </summary>
        void Prepara(System.Action<UnitOfWork, Utente> setup)
        {
            using (var uow = new UnitOfWork(_dl))
            {
                setup(uow, uow.GetObjectByKey<Utente>(_utente));
                uow.CommitChanges();
            }
        }

        /// <summary>
        /// installazioneSospesa is nullable; InstallazioneSospesaNulla passes null and expects no
        /// suspension.
        /// </summary>
        AuthManager Manager(bool superAdmin = false, bool sospeso = false, bool? installazioneSospesa = false)
        {
            var auth = new AuthManager(_dl, _installazione, installazioneSospesa);
            // The user is set after construction; SetUser_AzzeraIDirittiDelPrecedente shows that a
            // second call replaces the first user's rights.
            auth.SetUser(_utente, superAdmin, sospeso);
            return auth;
        }

        [Fact]
        public void AU1_Check_ProfiloInstallazioneUtente()
        {
            Prepara((uow, u) => new AutorizzazioneUtenteInstallazione(uow)
            {
                Utente = u,
                Installazione = uow.GetObjectByKey<Installazione>(_installazione),
                ProfiloAutorizzazioniInstallazione = Profilo(uow, "Operatore", (SuiteClaim.Condomini, ClaimLevel.Scrittura), (SuiteClaim.Soggetti, ClaimLevel.Lettura))
            });

            var auth = Manager();

            // Levels are ordered: Scrittura also grants Lettura but not Amministrazione, and a
            // claim missing from the profile, such as Gestioni, grants nothing.
            Assert.True(auth.Check(SuiteClaim.Condomini, ClaimLevel.Scrittura));
            Assert.True(auth.Check(SuiteClaim.Condomini, ClaimLevel.Lettura));
            Assert.False(auth.Check(SuiteClaim.Condomini, ClaimLevel.Amministrazione));
            Assert.True(auth.Check(SuiteClaim.Soggetti, ClaimLevel.Lettura));
            Assert.False(auth.Check(SuiteClaim.Soggetti, ClaimLevel.Scrittura));
            Assert.False(auth.Check(SuiteClaim.Gestioni, ClaimLevel.Lettura));
        }

        [Fact]
        public void SuperAdmin_PassaOgniClaimAncheSospeso()
        {
            // A null data layer, with both the user and the installation suspended, still lets the
            // super admin pass every claim.
            var auth = new AuthManager(null, _installazione, true);
            auth.SetUser(_utente, true, true);

            Assert.True(auth.Check(SuiteClaim.Studi, ClaimLevel.Amministrazione));
        }

        [Fact]
        public void AssegnazioneUtente_VinceSuQuellaDiGruppo()
        {
            Prepara((uow, u) =>
            {
                var inst = uow.GetObjectByKey<Installazione>(_installazione);
                var gruppo = new Gruppo(uow) { Descrizione = "Contabili" };
                gruppo.UtentiAssociati.Add(new GruppoUtente(uow) { Utente = u });
                new AutorizzazioneGruppoInstallazione(uow)
                {
                    Gruppo = gruppo, Installazione = inst,
                    ProfiloAutorizzazioneGruppo = Profilo(uow, "Gruppo", (SuiteClaim.Condomini, ClaimLevel.Amministrazione))
                };
                new AutorizzazioneUtenteInstallazione(uow)
                {
                    Utente = u, Installazione = inst,
                    ProfiloAutorizzazioniInstallazione = Profilo(uow, "Utente", (SuiteClaim.Condomini, ClaimLevel.Lettura))
                };
            });

            var auth = Manager();

            // The user's own installation profile gives only Lettura, so the group's
            // Amministrazione adds nothing.
            Assert.True(auth.Check(SuiteClaim.Condomini, ClaimLevel.Lettura));
            Assert.False(auth.Check(SuiteClaim.Condomini, ClaimLevel.Scrittura));
        }

        [Fact]
        public void ProfiloDiGruppo_SoloSullInstallazioneCorrente()
        {
            Prepara((uow, u) =>
            {
                var gruppo = new Gruppo(uow) { Descrizione = "Contabili" };
                gruppo.UtentiAssociati.Add(new GruppoUtente(uow) { Utente = u });
                new AutorizzazioneGruppoInstallazione(uow)
                {
                    Gruppo = gruppo, Installazione = uow.GetObjectByKey<Installazione>(_installazione),
                    ProfiloAutorizzazioneGruppo = Profilo(uow, "Gruppo A1", (SuiteClaim.Preventivo, ClaimLevel.Scrittura))
                };
                // The same group on B2 grants Consuntivo, which must not count on A1.
                new AutorizzazioneGruppoInstallazione(uow)
                {
                    Gruppo = gruppo, Installazione = uow.GetObjectByKey<Installazione>(_altraInstallazione),
                    ProfiloAutorizzazioneGruppo = Profilo(uow, "Gruppo B2", (SuiteClaim.Consuntivo, ClaimLevel.Scrittura))
                };
            });

            var auth = Manager();

            Assert.True(auth.Check(SuiteClaim.Preventivo, ClaimLevel.Scrittura));
            Assert.False(auth.Check(SuiteClaim.Consuntivo, ClaimLevel.Lettura));
        }

        [Fact]
        public void SenzaProfiloInstallazione_ProfiloBasePoiClaimUtente()
        {
            Prepara((uow, u) =>
            {
                u.ProfiloAutorizzazioniBase = Profilo(uow, "Base", (SuiteClaim.Condomini, ClaimLevel.Scrittura), (SuiteClaim.Soggetti, ClaimLevel.Scrittura));
                // The user's own claims override the base profile both ways.
                new UtenteClaim(uow) { Utente = u, ClaimId = SuiteClaim.Soggetti.Id, Livello = ClaimLevel.Lettura };
                new UtenteClaim(uow) { Utente = u, ClaimId = SuiteClaim.Gestioni.Id, Livello = ClaimLevel.Amministrazione };
            });

            var auth = Manager();

            Assert.True(auth.Check(SuiteClaim.Condomini, ClaimLevel.Scrittura));
            // Soggetti drops from the base profile's Scrittura to the user claim's Lettura.
            Assert.False(auth.Check(SuiteClaim.Soggetti, ClaimLevel.Scrittura));
            Assert.True(auth.Check(SuiteClaim.Soggetti, ClaimLevel.Lettura));
            Assert.True(auth.Check(SuiteClaim.Gestioni, ClaimLevel.Amministrazione));
        }

        [Fact]
        public void ProfiloInstallazione_IgnoraBaseEClaimUtente()
        {
            Prepara((uow, u) =>
            {
                u.ProfiloAutorizzazioniBase = Profilo(uow, "Base", (SuiteClaim.Soggetti, ClaimLevel.Scrittura));
                new UtenteClaim(uow) { Utente = u, ClaimId = SuiteClaim.Gestioni.Id, Livello = ClaimLevel.Scrittura };
                new AutorizzazioneUtenteInstallazione(uow)
                {
                    Utente = u, Installazione = uow.GetObjectByKey<Installazione>(_installazione),
                    ProfiloAutorizzazioniInstallazione = Profilo(uow, "Installazione", (SuiteClaim.Condomini, ClaimLevel.Lettura))
                };
            });

            var auth = Manager();

            // Once an installation profile exists, neither the base profile's Soggetti nor the
            // user claim on Gestioni is granted.
            Assert.True(auth.Check(SuiteClaim.Condomini, ClaimLevel.Lettura));
            Assert.False(auth.Check(SuiteClaim.Soggetti, ClaimLevel.Lettura));
            Assert.False(auth.Check(SuiteClaim.Gestioni, ClaimLevel.Lettura));
        }

        [Fact]
        public void LivelloNullo_NonConcedeNulla()
        {
            Prepara((uow, u) => u.ProfiloAutorizzazioniBase = Profilo(uow, "Base", (SuiteClaim.Condomini, (ClaimLevel?)null)));

            // A claim row with a null level grants not even Lettura.
            Assert.False(Manager().Check(SuiteClaim.Condomini, ClaimLevel.Lettura));
        }

        /// <summary>
        /// Each case suspends either the user or the installation, and either one alone caps
        /// Amministrazione at Lettura.
        /// </summary>
        [Theory]
        [InlineData(true, false)]
        [InlineData(false, true)]
        public void Sospensione_RiduceASolaLettura(bool utenteSospeso, bool installazioneSospesa)
        {
            Prepara((uow, u) => u.ProfiloAutorizzazioniBase = Profilo(uow, "Base", (SuiteClaim.Condomini, ClaimLevel.Amministrazione)));

            var auth = Manager(sospeso: utenteSospeso, installazioneSospesa: installazioneSospesa);

            Assert.True(auth.Check(SuiteClaim.Condomini, ClaimLevel.Lettura));
            Assert.False(auth.Check(SuiteClaim.Condomini, ClaimLevel.Scrittura));
            Assert.False(auth.Check(SuiteClaim.Condomini, ClaimLevel.Amministrazione));
        }

        [Fact]
        public void InstallazioneSospesaNulla_NonSospende()
        {
            Prepara((uow, u) => u.ProfiloAutorizzazioniBase = Profilo(uow, "Base", (SuiteClaim.Condomini, ClaimLevel.Scrittura)));

            // A null installation suspension is treated like false, so Scrittura stays.
            Assert.True(Manager(installazioneSospesa: null).Check(SuiteClaim.Condomini, ClaimLevel.Scrittura));
        }

        [Fact]
        public void Errore_Nega()
        {
            // A null data layer makes reading rights fail, and for an ordinary user Check then
            // denies even Lettura instead of throwing.
            var auth = new AuthManager(null, _installazione, false);
            auth.SetUser(_utente, false, false);

            Assert.False(auth.Check(SuiteClaim.Condomini, ClaimLevel.Lettura));
        }

        [Fact]
        public void SetUser_AzzeraIDirittiDelPrecedente()
        {
            Prepara((uow, u) => u.ProfiloAutorizzazioniBase = Profilo(uow, "Base", (SuiteClaim.Condomini, ClaimLevel.Scrittura)));
            var auth = Manager();
            Assert.True(auth.Check(SuiteClaim.Condomini, ClaimLevel.Scrittura));

            // A random Guid matches no stored user, so none of the previous user's rights may
            // remain.
            auth.SetUser(Guid.NewGuid(), false, false);

            Assert.False(auth.Check(SuiteClaim.Condomini, ClaimLevel.Lettura));
        }
    }
}
