// Stand-in for Omu.ValueInjecter's InjectFrom extension: copies every readable property of each source onto
// the writable property of the target that has the same name and the same type (sources applied in order).
using System.Linq;
using System.Reflection;

namespace Omu.ValueInjecter
{
    public static class StaticValueInjecter
    {
        public static object InjectFrom(this object target, params object[] source)
        {
            if (target == null || source == null) return target;
            var targetProps = target.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                                    .Where(p => p.CanWrite && p.GetSetMethod() != null && p.GetIndexParameters().Length == 0).ToList();
            foreach (var s in source.Where(x => x != null))
            {
                foreach (var sp in s.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                                    .Where(p => p.CanRead && p.GetGetMethod() != null && p.GetIndexParameters().Length == 0))
                {
                    var tp = targetProps.FirstOrDefault(p => p.Name == sp.Name && p.PropertyType == sp.PropertyType);
                    tp?.SetValue(target, sp.GetValue(s, null), null);
                }
            }
            return target;
        }
    }
}
