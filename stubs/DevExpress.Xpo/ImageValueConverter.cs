// Stand-in for DevExpress XPO's ImageValueConverter: stores an Image as PNG bytes. Written from how this code uses it.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace DevExpress.Xpo.Metadata
{
    public class ImageValueConverter : ValueConverter
    {
        public override Type StorageType => typeof(byte[]);

        public override object ConvertToStorageType(object value)
        {
            if (!(value is Image image)) return null;
            using (var ms = new MemoryStream())
            {
                image.Save(ms, ImageFormat.Png);
                return ms.ToArray();
            }
        }

        public override object ConvertFromStorageType(object value)
        {
            if (!(value is byte[] bytes) || bytes.Length == 0) return null;
            // The stream stays open for the image's lifetime, as GDI+ requires.
            return Image.FromStream(new MemoryStream(bytes));
        }
    }
}
