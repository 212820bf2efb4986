// Stand-in for BitMiracle Docotic.Pdf over PDFsharp 6: points, sizes and rectangles in points,
// top-left origin.
namespace BitMiracle.Docotic.Pdf
{
    public sealed class PdfRectangle
    {
        public PdfRectangle()
        {
        }

        public PdfRectangle(double x, double y, double width, double height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
    }

    public sealed class PdfSize
    {
        public PdfSize(double width, double height)
        {
            Width = width;
            Height = height;
        }

        public double Width { get; }
        public double Height { get; }
    }

    public sealed class PdfPoint
    {
        public PdfPoint(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; }
        public double Y { get; }
    }
}
