/*
 * Builds a list of config file paths, registers it with NConfig as the default configuration, and
 * provides typed getters for named sections. LoadConfiguration sets up NConfigurator.Default, and
 * every getter reads that instance. Each getter's section name must match a section declared in
 * one of the listed files.
 */
using NConfig;
using System.Collections.Generic;

namespace TormeRa.Common.Config
{
	public static class SuiteConfigurationManager
	{
		public static void LoadConfiguration(bool useZipped = false)
		{
			var configFiles = new List<string>();

			// custom.config is included only when not in zipped mode, and it is placed ahead of
			// every other file.
			if (!useZipped)
			{
				configFiles.Add($"ConfigFiles\\custom.config");
			}

			//		Priorità decrescente dall'alto verso il basso
			configFiles.Add($"ConfigFiles\\license.config");
			configFiles.Add($"ConfigFiles\\application.config");
			configFiles.Add($"ConfigFiles\\loupe.config");
			configFiles.Add($"ConfigFiles\\mav.config");
			configFiles.Add($"ConfigFiles\\ms-graph.config");
			configFiles.Add($"ConfigFiles\\goToMeeting.config");
			configFiles.Add($"ConfigFiles\\gmeet.config");
			configFiles.Add($"ConfigFiles\\webex.config");

			// Each path is relative to the working directory and uses a backslash separator.
			NConfigurator.UsingFiles(configFiles.ToArray()).SetAsSystemDefault();
		}

		/// <summary>
		/// Reads the "license" section, which LicenseSection models.
		/// </summary>
		public static LicenseSection GetLinceseConfiguration()
		{
			return NConfigurator.Default.GetSection<LicenseSection>("license");
		}

		public static ApplicationSection GetApplicationConfiguration()
		{
			return NConfigurator.Default.GetSection<ApplicationSection>("application");
		}

		/// <summary>
		/// Reads the "mav" section, whose nested elements are defined in MavSection.
		/// </summary>
		public static MavSection GetMavConfiguration()
		{
			return NConfigurator.Default.GetSection<MavSection>("mav");
		}

		public static MsGraphSection GetMsGraphConfiguration()
		{
			return NConfigurator.Default.GetSection<MsGraphSection>("ms-graph");
		}

		public static GoToMeetingSection GetGoToMeetingSection()
		{
			return NConfigurator.Default.GetSection<GoToMeetingSection>("goToMeeting");
		}

		public static GMeetSection GetGmeetSection()
		{
			return NConfigurator.Default.GetSection<GMeetSection>("gmeet");
		}

		public static WebexSection GetWebexSection()
		{
			return NConfigurator.Default.GetSection<WebexSection>("webex");
		}
	}
}
