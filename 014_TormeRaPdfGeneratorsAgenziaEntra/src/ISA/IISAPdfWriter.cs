/*
 * Contract turning a ModelloISA into a PDF, returned as a string.
 */
using TormeRa.Model.AgenziaEntrate.ISA;

namespace TormeRa.PdfGenerators.AgenziaEntrate.ISA
{
    public interface IISAPdfWriter
    {
        string GeneraPdf(ModelloISA modello);
    }
}
