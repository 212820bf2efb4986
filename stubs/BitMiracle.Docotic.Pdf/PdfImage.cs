// Stand-in for BitMiracle Docotic.Pdf over PDFsharp 6: an image added to a document (JPEG, PNG or
// BMP bytes; other formats System.Drawing reads are turned into PNG first).
using System.Drawing.Imaging;
using System.IO;
using PdfSharp.Drawing;

namespace BitMiracle.Docotic.Pdf
{
    public sealed class PdfImage
    {
        internal readonly XImage Image;

        internal PdfImage(byte[] bytes)
        {
            try
            {
                Image = XImage.FromStream(new MemoryStream(bytes));
            }
            catch
            {
                using (var bitmap = new System.Drawing.Bitmap(new MemoryStream(bytes)))
                {
                    var png = new MemoryStream();
                    bitmap.Save(png, ImageFormat.Png);
                    png.Position = 0;
                    Image = XImage.FromStream(png);
                }
            }
        }
    }
}
