/*
 * Contract turning a Modello770Base into a PDF, returned as a string.
 */
using TormeRa.Model.AgenziaEntrate.M770;

namespace TormeRa.PdfGenerators.AgenziaEntrate.M770
{
    public interface IM770PdfWriter
    {
        string GeneraPdf(Modello770Base modello);
    }
}
