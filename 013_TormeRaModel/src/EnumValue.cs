using TormeRa.Common.Interfaces;

namespace TormeRa.Model
{
    /// <summary>
    /// Lookup entry for one enum member. Id holds its numeric value, and the lookup shows Value.
    /// </summary>
    public sealed class EnumValue : ILookupItem
    {
        public int Id { get; set; }
        public string Value { get; set; }
        public string DescrizioneLookup => Value;
    }
}
