/*
 * Models a three-level configuration tree. The section holds a mav_sondrio element, which holds
 * the service URL, the certificate file name and password, and an informazioni_banca element with
 * four string codes. Each level is a nested class, so the inner types are named
 * MavSection.MavSondrioElement and MavSection.MavSondrioElement.InformazioniBancaElement. Every
 * property is optional and uses the base indexer under its attribute name, so the key strings must
 * match the ConfigurationProperty names exactly.
 */
using TormeRa.Core.Configuration;
using System.Configuration;

namespace TormeRa.Common.Config
{
	public class MavSection : FixSerializationSection
	{
		/// <summary>
		/// This element-typed property declares a null default, unlike the string properties, which
		/// default to text.
		/// </summary>
		[ConfigurationProperty("mav_sondrio", IsRequired = false, DefaultValue = null)]
		public MavSondrioElement MavSondrio
		{
			get { return (MavSondrioElement)this["mav_sondrio"]; }
			set { this["mav_sondrio"] = value; }
		}

		/// <summary>
		/// Nested inside the section class, so outside code reaches it as
		/// MavSection.MavSondrioElement.
		/// </summary>
		public class MavSondrioElement : FixSerializationElement
		{
			[ConfigurationProperty("service_url", IsRequired = false, DefaultValue = "")]
			public string ServiceUrl
			{
				get { return (string)this["service_url"]; }
				set { this["service_url"] = value; }
			}
			[ConfigurationProperty("pfx_filename", IsRequired = false, DefaultValue = "")]
			public string PfxFilename
			{
				get { return (string)this["pfx_filename"]; }
				set { this["pfx_filename"] = value; }
			}
			[ConfigurationProperty("pfx_password", IsRequired = false, DefaultValue = "")]
			public string PfxPassword
			{
				get { return (string)this["pfx_password"]; }
				set { this["pfx_password"] = value; }
			}
			/// <summary>
			/// A second nested element sits under mav_sondrio, one level deeper than the connection
			/// settings.
			/// </summary>
			[ConfigurationProperty("informazioni_banca", IsRequired = false, DefaultValue = null)]
			public InformazioniBancaElement InformazioniBanca
			{
				get { return (InformazioniBancaElement)this["informazioni_banca"]; }
				set { this["informazioni_banca"] = value; }
			}

			/// <summary>
			/// Holds the four codes as strings, so any leading zeros in the config text survive as
			/// written.
			/// </summary>
			public class InformazioniBancaElement : FixSerializationElement
			{
				[ConfigurationProperty("codice_sia", IsRequired = false, DefaultValue = "")]
				public string CodiceSia
				{
					get { return (string)this["codice_sia"]; }
					set { this["codice_sia"] = value; }
				}
				[ConfigurationProperty("codice_servizio", IsRequired = false, DefaultValue = "")]
				public string CodiceServizio
				{
					get { return (string)this["codice_servizio"]; }
					set { this["codice_servizio"] = value; }
				}
				[ConfigurationProperty("codice_sottoservizio", IsRequired = false, DefaultValue = "")]
				public string CodiceSottoServizio
				{
					get { return (string)this["codice_sottoservizio"]; }
					set { this["codice_sottoservizio"] = value; }
				}
				[ConfigurationProperty("numero_lista", IsRequired = false, DefaultValue = "")]
				public string NumeroLista
				{
					get { return (string)this["numero_lista"]; }
					set { this["numero_lista"] = value; }
				}
			}
		}
	}
}
