// Stand-in for YAXLib's YAXSerializer: writes an object graph as XML (one element per member, lists as
// child elements named after the item type) and reads it back, over System.Xml.Linq.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;

namespace YAXLib
{
    public class YAXSerializer
    {
        private readonly Type _type;
        private readonly YAXExceptionHandlingPolicies _policy;

        public YAXSerializer(Type type) : this(type, YAXExceptionHandlingPolicies.ThrowWarningsAndErrors) { }

        public YAXSerializer(Type type, YAXExceptionHandlingPolicies exceptionPolicy)
        {
            _type = type ?? throw new ArgumentNullException(nameof(type));
            _policy = exceptionPolicy;
        }

        public string Serialize(object obj)
        {
            return new XDocument(Write(ElementName(_type), obj, _type, null)).ToString();
        }

        public void SerializeToFile(object obj, string fileName)
        {
            File.WriteAllText(fileName, Serialize(obj));
        }

        public object Deserialize(string input)
        {
            try
            {
                // YAXLib keeps the problems it skips under DoNotThrow in its ParsingErrors, while
                // this stub records none of them.
                return Read(XDocument.Parse(input).Root, _type);
            }
            catch (Exception) when (_policy == YAXExceptionHandlingPolicies.DoNotThrow)
            {
                // DoNotThrow: an unreadable document gives null instead of an exception.
                return null;
            }
        }

        private static string ElementName(Type t)
        {
            if (t.IsGenericType)
            {
                var name = t.Name.Substring(0, t.Name.IndexOf('`'));
                return XmlConvert.EncodeLocalName(name + "Of" + string.Join("", t.GetGenericArguments().Select(ElementName)));
            }
            return XmlConvert.EncodeLocalName(t.IsArray ? "ArrayOf" + ElementName(t.GetElementType()) : t.Name);
        }

        private static bool IsSimple(Type t)
        {
            t = Nullable.GetUnderlyingType(t) ?? t;
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || t == typeof(DateTime)
                   || t == typeof(DateTimeOffset) || t == typeof(Guid) || t == typeof(TimeSpan);
        }

        private static Type ItemType(Type t)
        {
            if (t.IsArray) return t.GetElementType();
            var en = t.IsGenericType && t.GetGenericTypeDefinition() == typeof(IEnumerable<>)
                ? t : t.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>));
            return en?.GetGenericArguments()[0] ?? typeof(object);
        }

        /// <summary>
        /// Members written for a type: with AttributedFieldsOnly only [YAXSerializableField] ones; otherwise the
        /// public read/write properties plus any attributed member.
        /// </summary>
        private static IEnumerable<MemberInfo> Members(Type t)
        {
            // Other YAXLib attributes, such as YAXDontSerialize or YAXSerializeAs, are never
            // consulted here, while YAXLib uses them to choose and name members.
            var mode = t.GetCustomAttribute<YAXSerializableTypeAttribute>(true)?.FieldsToSerialize
                       ?? YAXSerializationFields.PublicPropertiesOnly;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            foreach (var p in t.GetProperties(flags))
            {
                if (p.GetIndexParameters().Length > 0 || p.GetMethod == null) continue;
                var attributed = p.IsDefined(typeof(YAXSerializableFieldAttribute), true);
                var publicRw = p.GetMethod.IsPublic && p.SetMethod != null && p.SetMethod.IsPublic;
                if (attributed || (mode != YAXSerializationFields.AttributedFieldsOnly && publicRw))
                    yield return p;
            }
            foreach (var f in t.GetFields(flags))
            {
                if (f.IsDefined(typeof(YAXSerializableFieldAttribute), true)
                    || (mode == YAXSerializationFields.AllFields && !f.Name.Contains("<")))
                    yield return f;
            }
        }

        private static Type MemberType(MemberInfo m) => m is PropertyInfo p ? p.PropertyType : ((FieldInfo)m).FieldType;

        private static string ToText(object value, string format)
        {
            if (value is DateTime dt && format == null) return dt.ToString("o", CultureInfo.InvariantCulture);
            if (value is bool b) return b ? "true" : "false";
            if (value is IFormattable f && !(value is Enum)) return f.ToString(format, CultureInfo.InvariantCulture);
            return value.ToString();
        }

        private static object FromText(string text, Type t)
        {
            var u = Nullable.GetUnderlyingType(t);
            if (u != null)
            {
                if (string.IsNullOrEmpty(text)) return null;
                t = u;
            }
            if (t == typeof(string)) return text;
            if (t.IsEnum) return Enum.Parse(t, text.Trim());
            if (t == typeof(DateTime)) return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            if (t == typeof(DateTimeOffset)) return DateTimeOffset.Parse(text, CultureInfo.InvariantCulture);
            if (t == typeof(Guid)) return Guid.Parse(text);
            if (t == typeof(TimeSpan)) return TimeSpan.Parse(text, CultureInfo.InvariantCulture);
            if (t == typeof(bool)) return XmlConvert.ToBoolean(text.Trim().ToLowerInvariant());
            return Convert.ChangeType(text, t, CultureInfo.InvariantCulture);
        }

        private XElement Write(string name, object value, Type declared, string format)
        {
            var el = new XElement(name);
            if (value == null) return el;
            var t = value.GetType();
            if (IsSimple(t))
            {
                el.Value = ToText(value, format);
            }
            else if (value is IEnumerable list)
            {
                var itemType = ItemType(t);
                foreach (var item in list)
                    el.Add(Write(ElementName(item?.GetType() ?? itemType), item, itemType, format));
            }
            else
            {
                foreach (var m in Members(t))
                {
                    try
                    {
                        var v = m is PropertyInfo p ? p.GetValue(value) : ((FieldInfo)m).GetValue(value);
                        if (v == null) continue;
                        el.Add(Write(m.Name, v, MemberType(m), m.GetCustomAttribute<YAXFormatAttribute>(true)?.Format));
                    }
                    catch (Exception) when (_policy == YAXExceptionHandlingPolicies.DoNotThrow)
                    {
                        // DoNotThrow: a member that cannot be read is skipped.
                    }
                }
            }
            return el;
        }

        private object Read(XElement el, Type t)
        {
            if (IsSimple(t)) return FromText(el.Value, t);
            // Dictionaries go through this plain list path here, unlike YAXLib, which serializes
            // dictionaries through its own dictionary handling.
            if (t.IsArray || (typeof(IEnumerable).IsAssignableFrom(t) && t != typeof(string)))
            {
                var itemType = ItemType(t);
                var items = el.Elements().Select(x => Read(x, itemType)).ToList();
                if (t.IsArray)
                {
                    var arr = Array.CreateInstance(itemType, items.Count);
                    for (var i = 0; i < items.Count; i++) arr.SetValue(items[i], i);
                    return arr;
                }
                var target = (t.IsInterface ? Activator.CreateInstance(typeof(List<>).MakeGenericType(itemType))
                    : Activator.CreateInstance(t, true)) as IList;
                foreach (var item in items) target.Add(item);
                return target;
            }
            var obj = Activator.CreateInstance(t, true);
            Fill(obj, el);
            return obj;
        }

        private void Fill(object obj, XElement el)
        {
            foreach (var m in Members(obj.GetType()))
            {
                var child = el.Element(m.Name);
                if (child == null) continue;
                try
                {
                    var mt = MemberType(m);
                    var value = Read(child, mt);
                    if (m is PropertyInfo p)
                    {
                        if (p.SetMethod != null) p.SetValue(obj, value, null);
                        else if (p.GetValue(obj) is IList existing && value is IList read)
                        {
                            existing.Clear();
                            foreach (var item in read) existing.Add(item);
                        }
                    }
                    else ((FieldInfo)m).SetValue(obj, value);
                }
                catch (Exception) when (_policy == YAXExceptionHandlingPolicies.DoNotThrow)
                {
                    // DoNotThrow: a member that cannot be written or read is skipped.
                }
            }
        }
    }
}
