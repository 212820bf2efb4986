// Stand-in for YAXLib's attributes (YAXSerializableField, YAXFormat, YAXSerializableType) as the tree uses them.
using System;

namespace YAXLib
{
    /// <summary>Which members of a type are written: the tree only uses PublicPropertiesOnly.</summary>
    public enum YAXSerializationFields
    {
        AttributedFieldsOnly,
        PublicPropertiesOnly,
        AllFields
    }

    public enum YAXExceptionHandlingPolicies
    {
        ThrowWarningsAndErrors,
        ThrowErrorsOnly,
        DoNotThrow
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class YAXSerializableFieldAttribute : Attribute
    {
    }

    /// <summary>Format string passed to IFormattable.ToString when the member is written.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class YAXFormatAttribute : Attribute
    {
        public YAXFormatAttribute(string format) { Format = format; }
        public string Format { get; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, Inherited = true)]
    public class YAXSerializableTypeAttribute : Attribute
    {
        public YAXSerializationFields FieldsToSerialize { get; set; } = YAXSerializationFields.PublicPropertiesOnly;
    }
}
