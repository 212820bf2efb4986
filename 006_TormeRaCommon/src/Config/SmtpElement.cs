/*
 * Maps SMTP settings from a configuration element. Host, username and password are strings, port
 * is an int and useSsl is a bool. Each is optional, and each is read and written through the base
 * indexer under its attribute name.
 */
using TormeRa.Core.Configuration;
using System.Configuration;

namespace TormeRa.Common.Config
{
  public class SmtpElement : FixSerializationElement
  {
    [ConfigurationProperty("host", IsRequired = false, DefaultValue = "")]
    public string Host
    {
      get { return (string)this["host"]; }
      set { this["host"] = value; }
    }

    /// <summary>
    /// An absent port reads back as 25. The int cast matches the declared integer default.
    /// </summary>
    [ConfigurationProperty("port", IsRequired = false, DefaultValue = 25)]
    public int Port
    {
      get { return (int)this["port"]; }
      set { this["port"] = value; }
    }

    /// <summary>
    /// Only a true or false SSL switch is available here, so this element cannot express the TLS
    /// choice found in the SmtpSecurityModel enum.
    /// </summary>
    [ConfigurationProperty("useSsl", IsRequired = false, DefaultValue = false)]
    public bool UseSsl
    {
      get { return (bool)this["useSsl"]; }
      set { this["useSsl"] = value; }
    }

    [ConfigurationProperty("username", IsRequired = false, DefaultValue = "")]
    public string Username
    {
      get { return (string)this["username"]; }
      set { this["username"] = value; }
    }

    [ConfigurationProperty("password", IsRequired = false, DefaultValue = "")]
    public string Password
    {
      get { return (string)this["password"]; }
      set { this["password"] = value; }
    }

  }
}
