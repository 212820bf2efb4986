/*
 * Extension method that redraws an image into a new bitmap of a requested size, using bicubic
 * interpolation.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace TormeRa.Utils
{
    public static class ImageExtensions
    {
        /// <summary>A copy of the image drawn at the given size.</summary>
        public static Image ResizeImage(this Image image, Size size)
        {
            // Each side is at least 1 pixel, so a zero or negative size gives a 1-pixel image; the
            // caller owns the returned bitmap.
            var bmp = new Bitmap(System.Math.Max(1, size.Width), System.Math.Max(1, size.Height));
            using (var g = Graphics.FromImage(bmp))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.DrawImage(image, 0, 0, bmp.Width, bmp.Height);
            }
            return bmp;
        }
    }
}
