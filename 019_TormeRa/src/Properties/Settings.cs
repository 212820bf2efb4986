using System.Configuration;

namespace TormeRa.Properties
{
    /// <summary>User settings of the UI library (the generated Settings.settings class is not in the tree).</summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default => defaultInstance;

        /// <summary>The filter forms leave out the deactivated buildings.</summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool NascondiCondominiDisattivati
        {
            get => (bool)this["NascondiCondominiDisattivati"];
            set => this["NascondiCondominiDisattivati"] = value;
        }
    }
}
