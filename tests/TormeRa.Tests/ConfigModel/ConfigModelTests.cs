/*
 * Each test runs against its own configuration database from ConfigDb, which the class creates per
 * instance and releases in Dispose. The helpers each open a short UnitOfWork and commit before
 * returning, so the upgrade runners and later reads see the rows they write. Upgrade tests first
 * seed a DatabaseVersion row as the starting point. They then call DbUpgrade.Upgrade or
 * LayoutUpgradeRunner.Upgrade and read back the stored version along with the rows that survived.
 * The remaining tests check legal-interest arithmetic and the parsing of technical settings on
 * unsaved or freshly committed objects.
 */
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpo;
using TormeRa.Common.Enums;
using TormeRa.ConfigModel;
using TormeRa.ConfigModel.Common.Extensions;
using TormeRa.ConfigModel.Configurations.DTO;
using TormeRa.ConfigModel.DatabaseUpgrade;
using TormeRa.ConfigModel.LayoutUpgrade;
using DbUpgrade = TormeRa.ConfigModel.DatabaseUpgrade.DatabaseUpgrade;
using LayoutUpgradeRunner = TormeRa.ConfigModel.LayoutUpgrade.LayoutUpgrade;

namespace TormeRa.Tests
{
    /// <summary>
    /// The configuration database (007) on a SQLite file: creation from the model, version upgrades,
    /// layout upgrades, legal interest and technical settings.
    /// </summary>
    public class ConfigModelTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance of the class for every test, so no two tests share this
        /// database.
        /// </summary>
        readonly ConfigDb _db = new ConfigDb();
        IDataLayer _dl => _db.Dl;

        public void Dispose() => _db.Dispose();

        /// <summary>
        /// Reads the member "Versione" by name, so one helper serves both DatabaseVersion and
        /// LayoutVersion. The row is looked up by its application key, and -1 comes back when no
        /// row exists for it.
        /// </summary>
        double Versione<T>(string application) where T : XPBaseObject
        {
            using (var uow = new UnitOfWork(_dl))
            {
                var v = uow.GetObjectByKey<T>(application);
                return v == null ? -1 : (double)v.GetMemberValue("Versione");
            }
        }

        /// <summary>
        /// Writes the SUITECONFIG row that DbUpgrade.Upgrade takes as its starting version. That
        /// lets a test start the upgrade from any chosen step.
        /// </summary>
        void ImpostaVersioneConfig(double versione)
        {
            using (var uow = new UnitOfWork(_dl))
            {
                new DatabaseVersion(uow) { Application = "SUITECONFIG", Versione = versione };
                uow.CommitChanges();
            }
        }

        void SalvaLayout(string formName)
        {
            using (var uow = new UnitOfWork(_dl))
            {
                // The layout bytes are arbitrary; the tests only look at which FormName values
                // remain.
                new GenericLayout(uow) { FormName = formName, Key = "grid", Layout = new byte[] { 1, 2, 3 } };
                uow.CommitChanges();
            }
        }

        List<string> FormConLayout()
        {
            using (var uow = new UnitOfWork(_dl))
                return uow.Query<GenericLayout>().Select(x => x.FormName).OrderBy(x => x).ToList();
        }

        [Fact]
        public void CM1_DatabaseConfig_CreatoAggiornatoELayoutRipristinati()
        {
            // Starting from a database with no version row, the upgrade runs through to its last
            // step, 20230328.
            DbUpgrade.Upgrade(_dl);
            Assert.Equal(20230328, Versione<DatabaseVersion>("SUITECONFIG"));

            SalvaLayout("SollecitiElenco");
            SalvaLayout("DocumentiElenco");
            SalvaLayout("CondominiElenco");
            using (var uow = new UnitOfWork(_dl))
            {
                new ImpostazioneUtente(uow) { PropValue = "SkinName", Value = "Office 2016" };
                new ImpostazioneUtente(uow) { PropValue = "Zoom", Value = "100" };
                uow.CommitChanges();
            }

            // The layout upgrade deletes the saved layouts of SollecitiElenco and DocumentiElenco
            // and the SkinName user setting. It keeps CondominiElenco and Zoom, then records
            // layout version 20151022 under SUITE.
            LayoutUpgradeRunner.Upgrade(_dl);

            Assert.Equal(20151022, Versione<LayoutVersion>("SUITE"));
            Assert.Equal(new[] { "CondominiElenco" }, FormConLayout());
            using (var uow = new UnitOfWork(_dl))
                Assert.Equal(new[] { "Zoom" }, uow.Query<ImpostazioneUtente>().Select(x => x.PropValue).ToArray());
        }

        [Fact]
        public void DatabaseUpgrade_VersionePiuRecente_Rifiutata()
        {
            // A stored version newer than the last known step is refused: Upgrade throws
            // ApplicationException and the row keeps 20990101.
            ImpostaVersioneConfig(20990101);

            Assert.Throws<ApplicationException>(() => DbUpgrade.Upgrade(_dl));
            Assert.Equal(20990101, Versione<DatabaseVersion>("SUITECONFIG"));
        }

        [Fact]
        public void DatabaseUpgrade_DaVersioneVecchia_EseguePassiSuccessivi()
        {
            _db.PrimaInstallazione("A");
            using (var uow = new UnitOfWork(_dl))
            {
                new Installazione(uow) { Identificativo = "B" };
                uow.CommitChanges();
            }
            using (var uow = new UnitOfWork(_dl))
            {
                // Both installations get the same IntId of 40, so the 2016 step has a clash to
                // resolve; afterwards they are numbered 1 and 2.
                foreach (var i in uow.Query<Installazione>().ToList()) i.IntId = 40;
                uow.CommitChanges();
            }
            // Starting at 20161001 makes Upgrade run only the steps that come after that date.
            ImpostaVersioneConfig(20161001);

            DbUpgrade.Upgrade(_dl);

            // The 2016 step renumbers the installations, then the version moves to the last step.
            Assert.Equal(20230328, Versione<DatabaseVersion>("SUITECONFIG"));
            using (var uow = new UnitOfWork(_dl))
                Assert.Equal(new[] { 1, 2 }, uow.Query<Installazione>().Select(i => i.IntId).OrderBy(x => x).ToArray());
        }

        [Fact]
        public void DatabaseUpgrade_PassoFallito_NonSalvaNulla()
        {
            // 20140603 drops table PeriodoAbilitazione, which a database made from the model lacks.
            ImpostaVersioneConfig(20140601);

            // The failing step throws, and the stored version stays at the starting value rather
            // than at the last step that succeeded.
            Assert.ThrowsAny<Exception>(() => DbUpgrade.Upgrade(_dl));
            Assert.Equal(20140601, Versione<DatabaseVersion>("SUITECONFIG"));
        }

        [Fact]
        public void LayoutUpgrade_GiaAggiornato_NonRipristinaDiNuovo()
        {
            // The first run records the layout version, so the second run does not delete the
            // SollecitiElenco layout saved between the two runs.
            LayoutUpgradeRunner.Upgrade(_dl);
            SalvaLayout("SollecitiElenco");

            LayoutUpgradeRunner.Upgrade(_dl);

            Assert.Equal(new[] { "SollecitiElenco" }, FormConLayout());
        }

        [Fact]
        public void CM2_InteressiLegaliEConfigurazioniTecniche()
        {
            using (var uow = new UnitOfWork(_dl))
            {
                new TassoLegale(uow) { Anno = 2023, Tasso = 5m };
                // Parametro holds '|'-separated names and Valore holds ';'-separated values; the
                // getters below split them.
                new TechnicalConfigurations(uow) { Categoria = default(CategoryTC), Parametro = "DELEGATI|ESTERI", Valore = "3;7" };
                uow.CommitChanges();
            }

            using (var uow = new UnitOfWork(_dl))
            {
                var tasso = uow.Query<TassoLegale>().ToDto().Single();
                Assert.Equal(2023, tasso.Anno);
                // 5% on 1000 for the 73 days from 1 January to 14 March 2023 is 10.00.
                Assert.Equal(10.00m, tasso.CalcolaInteressi(new DateTime(2023, 1, 1), new DateTime(2023, 3, 14), 1000m));

                var tc = uow.Query<TechnicalConfigurations>().Single();
                // "3;7" is read in three ways: GetValori parses each value, the delegate-code
                // getter expands the pair into the range 3..7, and GetParametri splits the
                // parameter on '|'.
                Assert.Equal(new List<int> { 3, 7 }, tc.GetValori<int>());
                Assert.Equal(new List<string> { "3", "4", "5", "6", "7" }, tc.GetCodiciDelegatiEsteriAssemblea());
                Assert.Equal(new List<string> { "DELEGATI", "ESTERI" }, tc.GetParametri());
            }
        }

        [Fact]
        public void TassoLegale_ContaSoloIGiorniDellAnno()
        {
            // For 2024 the expected value is 2.5 × 31 × 1200 / 36600 = 2.5409…, which rounds to
            // 2.54.
            var tasso2024 = new TassoLegaleDto { Anno = 2024, Tasso = 2.5m };

            // Due in 2023, paid on 31 January 2024: only the 31 days of 2024 count, out of 366.
            Assert.Equal(Math.Round(2.5m * 31 * 1200m / (100 * 366), 2, MidpointRounding.AwayFromZero),
                tasso2024.CalcolaInteressi(new DateTime(2023, 10, 1), new DateTime(2024, 1, 31), 1200m));
            Assert.Equal(366, tasso2024.GiorniTotali);
            // Paid before the year starts: nothing in this year.
            Assert.Equal(0m, tasso2024.CalcolaInteressi(new DateTime(2023, 1, 1), new DateTime(2023, 6, 30), 1200m));
        }

        [Fact]
        public void TassoLegaleSanzione_DtoEPeriodoSuccessivo()
        {
            using (var uow = new UnitOfWork(_dl))
            {
                new TassoLegaleSanzione(uow) { Dal = new DateTime(2024, 1, 1), Al = new DateTime(2024, 3, 31), TassoEntro14gg = 0.1m, TassoOltre = 30m };
                uow.CommitChanges();
            }
            using (var uow = new UnitOfWork(_dl))
            {
                var entity = uow.Query<TassoLegaleSanzione>().Single();
                var dto = entity.GetDto();
                Assert.Equal(entity.Id, dto.Id);

                // Builds the following period from an existing one: it starts the day after Al (1
                // April 2024), has no end, and copies both rates.
                var next = new SanzioneTassoLegaleDto(dto);
                Assert.Equal(new DateTime(2024, 4, 1), next.Dal);
                Assert.Null(next.Al);
                Assert.Equal(0.1m, next.TassoEntro14gg);
                Assert.Equal(30m, next.TassoOltre);
            }
        }

        [Fact]
        public void TechnicalConfigurations_ValoriNonValidi()
        {
            // The object is never saved. With a non-numeric Valore, GetValoreInt falls back to 0,
            // while GetValori lets the FormatException through.
            var tc = new TechnicalConfigurations(new Session(_dl)) { Valore = "abc" };
            Assert.Equal(0, tc.GetValoreInt());
            Assert.Throws<FormatException>(() => tc.GetValori<int>());

            // A descending pair such as "7;3" produces an empty range.
            tc.Valore = "7;3";
            Assert.Empty(tc.GetCodiciDelegatiEsteriAssemblea());
            tc.Valore = "12";
            Assert.Equal(12, tc.GetValoreInt());
        }

        [Fact]
        public void StudioConfig_DescrizioneLookupSenzaDatabase()
        {
            // With only Denominazione set, the lookup text is the name followed by empty
            // parentheses.
            var studio = new StudioConfig(new Session(_dl)) { Denominazione = "Rossi" };
            Assert.Equal("Rossi ()", studio.DescrizioneLookup);
        }

        [Fact]
        public void UtenteApi_PasswordNotificataConIlSuoNome()
        {
            var utente = new UtenteApi(new Session(_dl));
            var nomi = new List<string>();
            // Records every property name raised, to prove that setting Password raises exactly
            // one notification, named "Password".
            utente.PropertyChanged += (s, e) => nomi.Add(e.PropertyName);
            utente.Password = "segreta";
            Assert.Equal(new[] { "Password" }, nomi);
        }
    }
}
