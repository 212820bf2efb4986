/*
 * Contract turning a ModelloAdesione into a PDF, returned as a string.
 */
using TormeRa.Model.AgenziaEntrate.Fisconline;

namespace TormeRa.PdfGenerators.AgenziaEntrate.Fisconline
{
    public interface IPdfWriter
    {
        string GeneraPdf(ModelloAdesione modello);
    }
}
