using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace TormeRa.Model
{
    public static class EnumExtensions
    {
        /// <summary>
        /// Returns the member's DescriptionAttribute text, or its name if there is none. Values
        /// with no single member name, such as flag combinations, fall back to ToString. Throws for
        /// non-enum structs.
        /// </summary>
        public static string GetDescription<T>(this T enumerationValue)
                    where T : struct
        {
            var type = enumerationValue.GetType();
            if (!type.IsEnum)
            {
                throw new ArgumentException("enumerationValue must be of Enum type", "enumerationValue");
            }

            //Tries to find a DescriptionAttribute for a potential friendly name
            //for the enum
            var memberInfo = type.GetMember(enumerationValue.ToString());
            if (memberInfo.Length > 0)
            {
                var attrs = memberInfo[0].GetCustomAttributes(typeof(DescriptionAttribute), false);

                if (attrs.Length > 0)
                {
                    //Pull out the description value
                    return ((DescriptionAttribute)attrs[0]).Description;
                }
            }
            //If we have no description attribute, just return the 
            //ToString of the enum
            return enumerationValue.ToString();

        }

        /// <summary>
        /// Lists members by name, with underscores turned into spaces (Da_Pagare gives "Da
        /// Pagare"), and ignores any DescriptionAttribute. Returns null, not an empty list, for
        /// non-enum types.
        /// </summary>
        public static List<EnumValue> MapEnumToList<Z>() where Z : System.IConvertible
        {
            if (typeof(Z).IsEnum)
            {
                var list = new List<EnumValue>();
                foreach (var v in Enum.GetValues(typeof(Z)))
                {
                    // The unboxing cast works only for enums whose underlying type is int; other
                    // enums throw here.
                    list.Add(new EnumValue() { Id = (int)v, Value = v.ToString().Replace("_", " ") });
                }

                return list;
            }

            return null;
        }
    }
}
