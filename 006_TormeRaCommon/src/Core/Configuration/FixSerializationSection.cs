using System.Configuration;

namespace TormeRa.Core.Configuration
{
    /// <summary>
    /// Base of the suite's configuration sections.
    /// </summary>
    public abstract class FixSerializationSection : ConfigurationSection
    {
    }

    /// <summary>
    /// Base of the elements nested in the suite's configuration sections.
    /// </summary>
    public abstract class FixSerializationElement : ConfigurationElement
    {
    }
}
