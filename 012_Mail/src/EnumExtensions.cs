/*
 * Returns an enum value's Description attribute text, falling back to the member name, and returns
 * null when the struct is not an enum.
 */
using System;
using System.ComponentModel;
using System.Reflection;

public static class EnumExtensions
{
    public static string GetDescription<T>(this T enumValue) where T : struct, IConvertible
    {
        if (!typeof(T).IsEnum) return null;

        string r = enumValue.ToString();

        // A combined flags value prints as "A, B" and matches no field, so the plain ToString text
        // is returned.
        FieldInfo fi = enumValue.GetType().GetField(enumValue.ToString());

        if (fi != null)
        {
            object[] attrs = fi.GetCustomAttributes(typeof(DescriptionAttribute), true);

            if ((attrs != null) && (attrs.Length > 0))
            {
                r = ((DescriptionAttribute)attrs[0]).Description;
            }
        }

        return r;
    }
}
