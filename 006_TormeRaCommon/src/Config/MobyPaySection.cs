/*
 * Exposes client credentials and endpoint addresses from a configuration section as string
 * properties, each backed by the base indexer under its attribute name. All five are optional and
 * default to an empty string, so a missing attribute reads as "" rather than null.
 */
namespace TormeRa.Common.Config
{
    using System.Configuration;

    using TormeRa.Core.Configuration;

    public class MobyPaySection : FixSerializationSection
    {
        #region Properties

        /// <summary>
        /// These keys use underscores, unlike the camelCase keys in ApplicationSection; the name in
        /// the attribute and the one in the indexer must match exactly for a value to round-trip.
        /// </summary>
        [ConfigurationProperty("client_id", DefaultValue = "", IsRequired = false)]
        public string ClientId
        {
            get { return (string)this["client_id"]; }
            set { this["client_id"] = value; }
        }

        [ConfigurationProperty("client_secret", DefaultValue = "", IsRequired = false)]
        public string ClientSecret
        {
            get { return (string)this["client_secret"]; }
            set { this["client_secret"] = value; }
        }

        [ConfigurationProperty("token_url", DefaultValue = "", IsRequired = false)]
        public string TokenUrl
        {
            get { return (string)this["token_url"]; }
            set { this["token_url"] = value; }
        }

        [ConfigurationProperty("validation_url", DefaultValue = "", IsRequired = false)]
        public string ValidationUrl
        {
            get { return (string)this["validation_url"]; }
            set { this["validation_url"] = value; }
        }

        [ConfigurationProperty("webhook_endpoint", DefaultValue = "", IsRequired = false)]
        public string WebhookEndpoint
        {
            get { return (string)this["webhook_endpoint"]; }
            set { this["webhook_endpoint"] = value; }
        }

        #endregion
    }
}
