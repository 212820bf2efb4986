/*
 * Contract of the yearly AC generators: ModelloAc and ModelloAcTipoPdf in, string out.
 */
using TormeRa.Model.AgenziaEntrate.AC;

namespace TormeRa.PdfGenerators.AgenziaEntrate.AC
{
    public interface IAcPdfWriter
    {
        string GeneraPdf(ModelloAc modello, ModelloAcTipoPdf tipoPdf);
    }
}
