/*
 * XPO value converter that persists a System.Drawing.Rectangle in a string column, writing four
 * semicolon-separated integers and reading them back.
 */
using DevExpress.Xpo.Metadata;
using System;
using System.Drawing;
using System.Globalization;

namespace TormeRa.Common.ValueConverters
{
    /// <summary>
    /// Stores a rectangle as the text "X;Y;Width;Height", e.g. "10;20;800;600".
    /// </summary>
    public class RectangleValueConverter : ValueConverter
    {
        public override Type StorageType
        {
            get
            {
                return typeof(string);
            }
        }

        public override object ConvertToStorageType(object value)
        {
            // Anything that is not a Rectangle, null included, is stored as null.
            if (!(value is Rectangle))
            {
                return null;
            }

            var r = (Rectangle)value;
            return string.Join(";", r.X, r.Y, r.Width, r.Height);
        }

        public override object ConvertFromStorageType(object value)
        {
            var parti = (value as string)?.Split(';');
            // Null, a non-string, or text without exactly four parts reads back as Rectangle.Empty
            // instead of failing.
            if (parti == null || parti.Length != 4)
            {
                return Rectangle.Empty;
            }

            // A non-numeric part such as "10;a;800;600" makes int.Parse throw a FormatException.
            var n = Array.ConvertAll(parti, p => int.Parse(p, CultureInfo.InvariantCulture));
            return new Rectangle(n[0], n[1], n[2], n[3]);
        }
    }
}
