/*
 * Checks that TechnicalConfigurationsService.GetConfigs returns only the enabled settings of the
 * requested category. Rows are written and committed on a ConfigDb data layer, then read back two
 * ways: through the static overload, which uses SuiteApp.ConfigDataLayer, and through the instance
 * overload, which takes a UnitOfWork. A null UnitOfWork yields an empty list rather than an error.
 */
using System.Linq;
using DevExpress.Xpo;
using TormeRa.Common.Enums;
using TormeRa.ConfigModel;
using TormeRa.Services;

namespace TormeRa.Tests.Services
{
    /// <summary>SE1: the technical settings of one category, disabled ones left out, read from the config database.</summary>
    public class TechnicalConfigurationsServiceTests
    {
        [Fact]
        public void SE1_GetConfigsSoloCategoriaEAbilitati()
        {
            using (var db = new ConfigDb())
            {
                using (var uow = new UnitOfWork(db.Dl))
                {
                    new TechnicalConfigurations(uow) { Categoria = CategoryTC.ASSEMBLEA_CODICI, Parametro = "CODICI", Valore = "3;7" };
                    // This row has the same category as the row above but is disabled, so it must
                    // not be returned; the single-element assertion below depends on that.
                    new TechnicalConfigurations(uow) { Categoria = CategoryTC.ASSEMBLEA_CODICI, Parametro = "VECCHI", Valore = "1;2", Disabilitato = true };
                    new TechnicalConfigurations(uow) { Categoria = CategoryTC.EMAIL, Parametro = "DELAY", Valore = "5" };
                    uow.CommitChanges();
                }

                // The static overload reads through the suite's config data layer, as the exporters and prints call it.
                var prima = SuiteApp.ConfigDataLayer;
                // SuiteApp.ConfigDataLayer is static shared state, so the previous layer is kept
                // and put back in finally even if an assertion fails.
                SuiteApp.ConfigDataLayer = db.Dl;
                try
                {
                    var codici = TechnicalConfigurationsService.GetConfigs(CategoryTC.ASSEMBLEA_CODICI);
                    Assert.Equal("CODICI", Assert.Single(codici).Parametro);
                    // The stored value "3;7", split on ';', expands to the inclusive range between
                    // its two endpoints, which gives five codes.
                    Assert.Equal(new[] { "3", "4", "5", "6", "7" }, codici[0].GetCodiciDelegatiEsteriAssemblea(';'));
                }
                finally { SuiteApp.ConfigDataLayer = prima; }

                using (var uow = new UnitOfWork(db.Dl))
                {
                    var mail = new TechnicalConfigurationsService().GetConfigs(CategoryTC.EMAIL, uow);
                    Assert.Equal(5, Assert.Single(mail).GetValoreInt());
                    // No row has the BSEPA category, so the result is an empty list, not null.
                    Assert.Empty(new TechnicalConfigurationsService().GetConfigs(CategoryTC.BSEPA, uow));
                }
            }
        }

        [Fact]
        public void SE1_SenzaUnitOfWorkListaVuota()
        {
            Assert.Empty(new TechnicalConfigurationsService().GetConfigs(CategoryTC.EMAIL, null));
        }
    }
}
