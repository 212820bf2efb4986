/*
 * Exposes the license configuration section. It has a boolean floating flag and two string
 * attributes for the server and the code. All three are optional with declared defaults, and each
 * is read and written through the base indexer under its attribute name.
 */
using TormeRa.Core.Configuration;
using System.Configuration;

namespace TormeRa.Common.Config
{
	public class LicenseSection : FixSerializationSection
	{
		[ConfigurationProperty("floating", IsRequired = false, DefaultValue = false)]
		public bool Floating
		{
			// An absent floating attribute reads back as false, which comes from the declared
			// DefaultValue.
			get { return (bool)this["floating"]; }
			set { this["floating"] = value; }
		}

		[ConfigurationProperty("licenseServer", IsRequired = false, DefaultValue = "")]
		public string LicenseServer
		{
			get { return (string)this["licenseServer"]; }
			set { this["licenseServer"] = value; }
		}

		[ConfigurationProperty("licenseCode", IsRequired = false, DefaultValue = "")]
		public string LicenseCode
		{
			get { return (string)this["licenseCode"]; }
			set { this["licenseCode"] = value; }
		}
	}
}
