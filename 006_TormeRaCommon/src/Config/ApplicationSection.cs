/*
 * Maps a configuration section's attributes and two child elements onto typed properties; each
 * getter and setter goes through the base indexer, keyed by the name given in its
 * ConfigurationProperty attribute. None is required, so an attribute missing from the
 * configuration file reads as its declared default.
 */
namespace TormeRa.Common.Config
{
    using System.Configuration;

    using TormeRa.Core.Configuration;

    public class ApplicationSection : FixSerializationSection
    {
        #region Properties

        [ConfigurationProperty("tempFolder", DefaultValue = "", IsRequired = false)]
        public string TempFolder
        {
            get { return (string)this["tempFolder"]; }
            set { this["tempFolder"] = value; }
        }

        /// <summary>
        /// The default is written as the string "10" but the property is an int;
        /// System.Configuration converts string defaults with the property's type converter, so the
        /// int cast in the getter holds.
        /// </summary>
        [ConfigurationProperty("dimensioneMassimaAllegati", DefaultValue = "10", IsRequired = false)]
        public int DimensioneMassimaAllegati
        {
            get { return (int)this["dimensioneMassimaAllegati"]; }
            set { this["dimensioneMassimaAllegati"] = value; }
        }

        [ConfigurationProperty("urlInterventi", DefaultValue = "", IsRequired = false)]
        public string UrlInterventi
        {
            get { return (string)this["urlInterventi"]; }
            set { this["urlInterventi"] = value; }
        }

        [ConfigurationProperty("localFoldersDelay", DefaultValue = 0, IsRequired = false)]
        public int LocalFoldersDelay
        {
            get { return (int)this["localFoldersDelay"]; }
            set { this["localFoldersDelay"] = value; }
        }

        /// <summary>
        /// Smtp and helpdesk are nested child elements rather than attributes, so they declare no
        /// default and are cast to their own element types.
        /// </summary>
        [ConfigurationProperty("smtp")]
        public SmtpElement Smtp
        {
            get { return (SmtpElement)this["smtp"]; }
            set { this["smtp"] = value; }
        }
        [ConfigurationProperty("helpdesk")]
        public HelpdeskElement Helpdesk
        {
            get { return (HelpdeskElement)this["helpdesk"]; }
            set { this["helpdesk"] = value; }
        }
        #endregion
    }
}
