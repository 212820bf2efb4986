/*
 * Checks that SuiteConfigurationManager reads its sections from the config files copied beside the
 * test assembly, and that a custom.config in the same folder takes precedence. LoadConfiguration
 * must run before the Get calls, and the manager's state is static and shared by all tests. The
 * override test therefore deletes its file and reloads in finally, so later tests see the shipped
 * values again.
 */
using System.IO;
using TormeRa.Common.Config;

namespace TormeRa.Tests.Common
{
    /// <summary>
    /// SuiteConfigurationManager over the ConfigFiles\*.config files shipped with TormeRa.Common
    /// (copied next to the test assembly).
    /// </summary>
    public class SuiteConfigurationTests
    {
        /// <summary>
        /// The override file the manager looks for; the second test writes and deletes it itself.
        /// </summary>
        static string CustomConfig => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ConfigFiles", "custom.config");

        [Fact]
        public void CO1_LoadConfiguration_reads_the_sections_of_the_shipped_files()
        {
            SuiteConfigurationManager.LoadConfiguration();

            var application = SuiteConfigurationManager.GetApplicationConfiguration();
            Assert.Equal("TEMP", application.TempFolder);
            Assert.Equal(10, application.DimensioneMassimaAllegati);
            Assert.Equal("http://127.0.0.1/interventi", application.UrlInterventi);
            Assert.Equal("127.0.0.1", application.Smtp.Host);
            Assert.Equal(25, application.Smtp.Port);
            Assert.False(application.Smtp.UseSsl);
            Assert.Equal("http://127.0.0.1/helpdesk", application.Helpdesk.Uri);
            Assert.Equal("http://127.0.0.1/aggiornamenti/beta", application.Helpdesk.UrlAggiornamentiBeta);

            var license = SuiteConfigurationManager.GetLinceseConfiguration();
            Assert.False(license.Floating);
            Assert.Equal("127.0.0.1", license.LicenseServer);

            var mav = SuiteConfigurationManager.GetMavConfiguration();
            Assert.Equal("https://127.0.0.1/mav", mav.MavSondrio.ServiceUrl);
            // The section loads even though CodiceSia is empty in the shipped file.
            Assert.Equal("", mav.MavSondrio.InformazioniBanca.CodiceSia);

            Assert.NotNull(SuiteConfigurationManager.GetMsGraphConfiguration());
            Assert.NotNull(SuiteConfigurationManager.GetGoToMeetingSection());
            Assert.NotNull(SuiteConfigurationManager.GetGmeetSection());
            Assert.NotNull(SuiteConfigurationManager.GetWebexSection());
        }

        [Fact]
        public void Custom_config_comes_first_unless_the_zipped_set_is_loaded()
        {
            // The override holds only the application section, with tempFolder and an smtp
            // element.
            File.WriteAllText(CustomConfig, @"<?xml version=""1.0"" encoding=""utf-8""?>
<configuration>
  <configSections>
    <section name=""application"" type=""TormeRa.Common.Config.ApplicationSection, TormeRa.Common"" />
  </configSections>
  <application tempFolder=""D:\TEMP"">
    <smtp host=""smtp.studio.local"" port=""587"" useSsl=""true"" />
  </application>
</configuration>");
            try
            {
                SuiteConfigurationManager.LoadConfiguration();
                var application = SuiteConfigurationManager.GetApplicationConfiguration();
                Assert.Equal(@"D:\TEMP", application.TempFolder);
                Assert.Equal(587, application.Smtp.Port);
                Assert.True(application.Smtp.UseSsl);
                // Attributes the file leaves out take the section's defaults.
                Assert.Equal(10, application.DimensioneMassimaAllegati);
                Assert.Equal(0, application.LocalFoldersDelay);
                // Sections custom.config does not hold still come from the other files.
                Assert.Equal("127.0.0.1", SuiteConfigurationManager.GetLinceseConfiguration().LicenseServer);

                // With useZipped the custom file is ignored while it still exists, so the shipped
                // TEMP value returns.
                SuiteConfigurationManager.LoadConfiguration(useZipped: true);
                Assert.Equal("TEMP", SuiteConfigurationManager.GetApplicationConfiguration().TempFolder);
            }
            finally
            {
                File.Delete(CustomConfig);
                // Reloading after the delete restores the shipped values for tests that run later
                // in the same process.
                SuiteConfigurationManager.LoadConfiguration();
            }
        }
    }
}
