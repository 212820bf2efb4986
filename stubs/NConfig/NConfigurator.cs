// Stand-in for NConfig (NConfigurator): a set of .config files read through System.Configuration, where a file
// earlier in the list wins over a later one; the set can become the process-wide configuration.
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Configuration.Internal;
using System.IO;
using System.Linq;
using System.Reflection;

namespace NConfig
{
    /// <summary>
    /// Keeps one lazily created default settings object, which SetAsDefault replaces.
    /// NConfigSettings opens each existing file in the given order, and section lookups scan that
    /// list, so the earliest file holding a section wins. SetAsSystemDefault finds
    /// ConfigurationManager's private static IInternalConfigSystem field by reflection and puts a
    /// SystemConfig there that wraps the system it replaces. If that system is already a
    /// SystemConfig, its Previous is wrapped instead, so repeated calls do not stack wrappers.
    /// SystemConfig merges appSettings and connectionStrings with file entries winning, and for any
    /// other section falls back to the previous system.
    /// </summary>
    public static class NConfigurator
    {
        private static NConfigSettings _default;

        /// <summary>The set made default by SetAsDefault/SetAsSystemDefault; before that, the application's own config file.</summary>
        public static NConfigSettings Default => _default ?? (_default = new NConfigSettings(new string[0]));

        /// <summary>Relative names are taken from the application folder; '\' and '/' both separate folders; missing files are skipped.</summary>
        public static NConfigSettings UsingFiles(params string[] fileNames) => new NConfigSettings(fileNames);

        internal static void SetDefault(NConfigSettings settings) => _default = settings;
    }

    public class NConfigSettings
    {
        private readonly List<Configuration> _configurations = new List<Configuration>();

        internal NConfigSettings(IEnumerable<string> fileNames)
        {
            foreach (var name in fileNames)
            {
                var path = name.Replace('\\', Path.DirectorySeparatorChar).Replace('/', Path.DirectorySeparatorChar);
                if (!Path.IsPathRooted(path))
                {
                    path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path);
                }
                if (File.Exists(path))
                {
                    var map = new ExeConfigurationFileMap { ExeConfigFilename = path };
                    _configurations.Add(ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None));
                }
            }
        }

        public NConfigSettings SetAsDefault()
        {
            NConfigurator.SetDefault(this);
            return this;
        }

        /// <summary>Also makes ConfigurationManager (AppSettings, ConnectionStrings, GetSection) read through these files.</summary>
        public NConfigSettings SetAsSystemDefault()
        {
            SetAsDefault();
            var field = typeof(ConfigurationManager).GetFields(BindingFlags.Static | BindingFlags.NonPublic)
                .First(f => f.FieldType == typeof(IInternalConfigSystem));
            var current = field.GetValue(null) as IInternalConfigSystem;
            var previous = current is SystemConfig sc ? sc.Previous : current;
            field.SetValue(null, new SystemConfig(this, previous));
            return this;
        }

        /// <summary>The section from the first file that holds it; a new section with its defaults when none does.</summary>
        public T GetSection<T>(string sectionName) where T : ConfigurationSection, new()
        {
            return (FindSection(sectionName) as T) ?? new T();
        }

        internal ConfigurationSection FindSection(string sectionName)
        {
            foreach (var configuration in _configurations)
            {
                var section = configuration.GetSection(sectionName);
                if (section != null && section.ElementInformation.IsPresent)
                {
                    return section;
                }
            }
            return null;
        }

        internal NameValueCollection MergeAppSettings(NameValueCollection baseSettings)
        {
            var result = new NameValueCollection();
            foreach (var configuration in Enumerable.Reverse(_configurations).Select(c => c.AppSettings.Settings))
            {
                foreach (KeyValueConfigurationElement element in configuration)
                {
                    result[element.Key] = element.Value;
                }
            }
            if (baseSettings != null)
            {
                foreach (string key in baseSettings.AllKeys.Where(k => result[k] == null))
                {
                    result[key] = baseSettings[key];
                }
            }
            return result;
        }

        internal ConnectionStringsSection MergeConnectionStrings(ConnectionStringsSection baseSection)
        {
            var result = new ConnectionStringsSection();
            var all = _configurations.Select(c => c.ConnectionStrings.ConnectionStrings.Cast<ConnectionStringSettings>());
            if (baseSection != null)
            {
                all = all.Concat(new[] { baseSection.ConnectionStrings.Cast<ConnectionStringSettings>() });
            }
            foreach (var setting in all.SelectMany(x => x))
            {
                if (result.ConnectionStrings[setting.Name] == null)
                {
                    result.ConnectionStrings.Add(new ConnectionStringSettings(setting.Name, setting.ConnectionString, setting.ProviderName));
                }
            }
            return result;
        }
    }

    /// <summary>Configuration system put in place of ConfigurationManager's own; what the files lack comes from the previous one.</summary>
    internal class SystemConfig : IInternalConfigSystem
    {
        private readonly NConfigSettings _settings;

        public SystemConfig(NConfigSettings settings, IInternalConfigSystem previous)
        {
            _settings = settings;
            Previous = previous;
        }

        public IInternalConfigSystem Previous { get; }

        public bool SupportsUserConfig => Previous?.SupportsUserConfig ?? false;

        public object GetSection(string configKey)
        {
            var previous = Previous?.GetSection(configKey);
            switch (configKey)
            {
                case "appSettings":
                    return _settings.MergeAppSettings((previous as AppSettingsSection)?.Settings.AllKeys
                        .Aggregate(new NameValueCollection(), (c, k) => { c[k] = ((AppSettingsSection)previous).Settings[k].Value; return c; })
                        ?? previous as NameValueCollection);
                case "connectionStrings":
                    return _settings.MergeConnectionStrings(previous as ConnectionStringsSection);
                default:
                    return (object)_settings.FindSection(configKey) ?? previous;
            }
        }

        public void RefreshConfig(string sectionName) => Previous?.RefreshConfig(sectionName);
    }
}
