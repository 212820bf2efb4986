using System.Drawing;
using System.Globalization;
using System.Resources;

namespace TormeRa
{
    /// <summary>
    /// Blank placeholders for the image resources missing from the tree (Icons16, Icons48,
    /// IconsLettere, ImageStrips): transparent bitmaps of the size the callers expect.
    /// </summary>
    internal static class BlankImages
    {
        public static Bitmap Create(int width, int height = 0)
        {
            var bmp = new Bitmap(width, height == 0 ? width : height);
            using (var g = Graphics.FromImage(bmp))
                g.Clear(Color.Transparent);
            return bmp;
        }
    }

    /// <summary>
    /// Resource manager for image resource classes whose .resx is missing: every object looked up
    /// is a blank 16x16 bitmap.
    /// </summary>
    internal class BlankImageResourceManager : ResourceManager
    {
        public override object GetObject(string name, CultureInfo culture) => BlankImages.Create(16);
    }

    /// <summary>
    /// Image strips cut into 16x16 images by ImageList.Images.AddStrip: blank placeholders.
    /// </summary>
    internal static class ImageStrips
    {
        public static Bitmap categorieinterventi => BlankImages.Create(16 * 16, 16);
    }
}
