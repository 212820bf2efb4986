using System.Drawing;
using System.Drawing.Drawing2D;

namespace TormeRa.Utils
{
    public static class ImageUtils
    {
        /// <summary>
        /// A copy of the image resized to fit within maxWidth x maxHeight, keeping its
        /// proportions: 1000x200 into 250x70 gives 250x50.
        /// </summary>
        public static Image ScaleImage(Image image, int maxWidth, int maxHeight)
        {
            var ratio = Math.Min((double)maxWidth / image.Width, (double)maxHeight / image.Height);
            var width = Math.Max(1, (int)(image.Width * ratio));
            var height = Math.Max(1, (int)(image.Height * ratio));

            var scaled = new Bitmap(width, height);
            using (var graphics = Graphics.FromImage(scaled))
            {
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.DrawImage(image, 0, 0, width, height);
            }

            return scaled;
        }
    }
}
