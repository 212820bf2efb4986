/*
 * Horizontal text alignment choices; the AC writers right-align amounts with Right.
 */
using BitMiracle.Docotic.Pdf;
using TormeRa.Common.Utils;

namespace TormeRa.PdfGenerators
{
    public enum PdfTextAlign
    {
        Left,
        Right,
        Center
    }
}
