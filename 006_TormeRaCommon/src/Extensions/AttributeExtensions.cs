using System.ComponentModel;
using System.Linq;
using System.Reflection;
using DevExpress.Xpo;
using TormeRa.Common.Attributes;

namespace TormeRa.Common.Extensions
{
    /// <summary>
    /// Reads the attributes put on enum members and on entity properties.
    /// </summary>
    public static class AttributeExtensions
    {
        // XPO's size of a string column without a Size attribute.
        private const int DefaultStringSize = 100;

        /// <summary>The attribute on the enum member, or null (also for values that name no member).</summary>
        public static T GetAttribute<T>(this Enum value) where T : Attribute
        {
            var member = value.GetType().GetField(value.ToString());
            return member?.GetCustomAttributes(typeof(T), false).OfType<T>().FirstOrDefault();
        }

        /// <summary>The member's [Description] text, or its name.</summary>
        public static string GetDescrizione(this Enum value) => value.GetAttribute<DescriptionAttribute>()?.Description ?? value.ToString();

        /// <summary>The member's [XmlDescription] text, or its name.</summary>
        public static string GetDescrizioneXml(this Enum value) => value.GetAttribute<XmlDescriptionAttribute>()?.Description ?? value.ToString();

        /// <summary>The member's [ShortDescription] text; without one, its description.</summary>
        public static string GetDescrizioneBreve(this Enum value) => value.GetAttribute<ShortDescriptionAttribute>()?.Description ?? value.GetDescrizione();

        /// <summary>The property's [DisplayName] text, or the property name.</summary>
        public static string GetDisplayName(this Type type, string propertyName, bool inherit = true)
        {
            var property = type.GetProperty(propertyName);
            var attribute = property?.GetCustomAttributes(inherit).OfType<System.ComponentModel.DisplayNameAttribute>().FirstOrDefault();
            return attribute?.DisplayName ?? propertyName;
        }

        /// <summary>
        /// The column size of a string property from its [Size] attribute; 100 (XPO's default)
        /// without one, int.MaxValue for an unlimited one.
        /// </summary>
        public static int GetPropertySize(this Type type, string propertyName)
        {
            var property = type.GetProperty(propertyName);
            if (property == null)
            {
                throw new ArgumentException($"{type.Name} has no property {propertyName}.", nameof(propertyName));
            }

            var size = property.GetCustomAttributes(typeof(SizeAttribute), true).OfType<SizeAttribute>().FirstOrDefault();
            if (size == null)
            {
                return DefaultStringSize;
            }

            return size.Size == SizeAttribute.Unlimited ? int.MaxValue : size.Size;
        }
    }
}
