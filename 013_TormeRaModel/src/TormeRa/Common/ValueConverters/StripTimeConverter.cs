using System;
using DevExpress.Xpo.Metadata;

namespace TormeRa.Common.ValueConverters
{
    /// <summary>
    /// Keeps only the date part of a DateTime property, both when it is stored and when it is read
    /// back, so a value like 12/03/2024 15:30 is saved and compared as 12/03/2024. Null stays null.
    /// </summary>
    public class StripTimeConverter : ValueConverter
    {
        public override Type StorageType => typeof(DateTime);

        public override object ConvertToStorageType(object value)
        {
            return value is DateTime d ? d.Date : value;
        }

        public override object ConvertFromStorageType(object value)
        {
            return value is DateTime d ? d.Date : value;
        }
    }
}
