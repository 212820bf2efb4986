/*
 * Maps five optional string attributes of a configuration element to properties. Each getter and
 * setter goes through the base indexer with the same key as its ConfigurationProperty name.
 * Renaming one side without the other breaks the lookup. Because every attribute is optional, an
 * absent attribute reads back as its declared default instead of raising an error.
 */
using TormeRa.Core.Configuration;
using System.Configuration;

namespace TormeRa.Common.Config
{
	public class HelpdeskElement : FixSerializationElement
	{
		[ConfigurationProperty("uri", IsRequired = false, DefaultValue = "")]
		public string Uri
		{
			// The cast matches the string type declared for "uri"; the other properties follow the
			// same pattern.
			get { return (string)this["uri"]; }
			set { this["uri"] = value; }
		}

		[ConfigurationProperty("alternateUri", IsRequired = false, DefaultValue = "")]
		public string AlternateUri
		{
			get { return (string)this["alternateUri"]; }
			set { this["alternateUri"] = value; }
		}

		[ConfigurationProperty("apiKey", IsRequired = false, DefaultValue = "")]
		public string ApiKey
		{
			get { return (string)this["apiKey"]; }
			set { this["apiKey"] = value; }
		}

		[ConfigurationProperty("urlAggiornamenti", IsRequired = false, DefaultValue = "")]
		public string UrlAggiornamenti
		{
			get { return (string)this["urlAggiornamenti"]; }
			set { this["urlAggiornamenti"] = value; }
		}

		[ConfigurationProperty("urlAggiornamentiBeta", IsRequired = false, DefaultValue = "")]
		public string UrlAggiornamentiBeta
		{
			get { return (string)this["urlAggiornamentiBeta"]; }
			set { this["urlAggiornamentiBeta"] = value; }
		}
	}

}
