using System.Linq;

namespace TormeRa.Common.Extensions
{
    public static class EnumExtensions
    {
        /// <summary>The highest member declared by the value's enum type.</summary>
        public static T GetMaxValue<T>(this T value) where T : struct, Enum
        {
            return Enum.GetValues(typeof(T)).Cast<T>().Max();
        }
    }
}
