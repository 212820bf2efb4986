/*
 * Contract for turning a ModelloAA into a PDF, returning a string.
 */
using TormeRa.Model.AgenziaEntrate.AA5_6;

namespace TormeRa.PdfGenerators.AgenziaEntrate.AA5_6
{
    public interface IPdfWriter
    {
        string GeneraPdf(ModelloAA modello);
    }
}
