/*
 * Makes Json.NET write an empty string where a null would appear in two places: string-typed
 * properties of ordinary objects and values of dictionaries. For properties the value provider is
 * wrapped; for dictionaries a write-only converter is attached to the contract. In both cases
 * reading keeps the default behaviour. The resolver takes effect only when it is set as the
 * contract resolver of the serializer settings.
 */
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace TormeRa.Tracciati.SerializerSettings
{
    /// <summary>
    /// Json.NET contract resolver that writes null strings as "" instead of null, so the JSON
    /// files of the communications never hold null values.
    /// </summary>
    public class SubstituteNullWithEmptyStringContractResolver : DefaultContractResolver
    {
        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            var property = base.CreateProperty(member, memberSerialization);
            // Only properties declared exactly as string are wrapped; an object-typed property
            // that holds null is still written as null.
            if (property.PropertyType == typeof(string))
            {
                property.ValueProvider = new NullToEmptyStringValueProvider(property.ValueProvider);
            }
            return property;
        }

        protected override JsonDictionaryContract CreateDictionaryContract(System.Type objectType)
        {
            // Dictionaries (the ExpandoObjects of the files) hold untyped values: written by a
            // converter that maps each null value to "".
            var contract = base.CreateDictionaryContract(objectType);
            contract.Converter = new NullToEmptyDictionaryConverter();
            return contract;
        }

        private sealed class NullToEmptyStringValueProvider : IValueProvider
        {
            private readonly IValueProvider _inner;
            public NullToEmptyStringValueProvider(IValueProvider inner) { _inner = inner; }
            /// <summary>
            /// Null becomes "" only when writing; SetValue passes values through, so nulls read
            /// during deserialization are unchanged.
            /// </summary>
            public object GetValue(object target) => _inner.GetValue(target) ?? string.Empty;
            public void SetValue(object target, object value) => _inner.SetValue(target, value);
        }

        private sealed class NullToEmptyDictionaryConverter : JsonConverter
        {
            /// <summary>
            /// Because CanRead is false, Json.NET reads dictionaries its usual way and ReadJson is
            /// never reached.
            /// </summary>
            public override bool CanRead => false;
            public override bool CanConvert(System.Type objectType) => true;
            public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer) => throw new System.NotSupportedException();
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                writer.WriteStartObject();
                foreach (System.Collections.DictionaryEntry entry in ToEntries(value))
                {
                    writer.WritePropertyName(entry.Key.ToString());
                    // Non-null values go back through the serializer, so nested objects and
                    // dictionaries get the same null handling.
                    if (entry.Value == null) writer.WriteValue(string.Empty);
                    else serializer.Serialize(writer, entry.Value);
                }
                writer.WriteEndObject();
            }

            private static System.Collections.Generic.IEnumerable<System.Collections.DictionaryEntry> ToEntries(object value)
            {
                // An ExpandoObject matches the second branch, because it exposes
                // KeyValuePair<string, object> but not the non-generic IDictionary; a value that
                // matches neither branch is written as an empty object {}.
                if (value is System.Collections.IDictionary dictionary)
                {
                    foreach (System.Collections.DictionaryEntry entry in dictionary) yield return entry;
                }
                else if (value is System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, object>> pairs)
                {
                    foreach (var pair in pairs) yield return new System.Collections.DictionaryEntry(pair.Key, pair.Value);
                }
            }
        }
    }
}
