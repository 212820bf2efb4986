using BitMiracle.Docotic.Pdf;
using TormeRa.Common.Utils;
using TormeRa.Model.Base;

namespace TormeRa.PdfGenerators
{
    /// <summary>
    /// Sets the horizontal alignment of text relative to the given x coordinate.
    /// </summary>
    public enum PdfTextAlign
    {
        Left,
        Right,
        Center
    }
}
