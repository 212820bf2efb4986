/*
 * XPO converter that stores a Color as its signed 32-bit ARGB integer and rebuilds it on load. For
 * example, opaque red is stored as -65536. A value of the wrong type converts to null in either
 * direction.
 */
using DevExpress.Xpo.Metadata;
using System;
using System.Drawing;

namespace TormeRa.Common.ValueConverters
{
    public class ColorValueConverter : ValueConverter
    {
        public override Type StorageType
        {
            get
            {
                return typeof(int);
            }
        }

        public override object ConvertToStorageType(object value)
        {
            if (!(value is Color))
            {
                return null;
            }

            return ((Color)value).ToArgb();
        }

        public override object ConvertFromStorageType(object value)
        {
            if (!(value is int))
            {
                return null;
            }

            return Color.FromArgb((int)value);
        }
    }
}
