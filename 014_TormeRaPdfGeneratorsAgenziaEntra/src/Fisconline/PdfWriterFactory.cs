/*
 * Maps a year to its Fisconline PDF writer, returning null for any year but 2021.
 */
namespace TormeRa.PdfGenerators.AgenziaEntrate.Fisconline
{
    public static class PdfWriterFactory
    {
        public static IPdfWriter GetInstance(int anno)
        {
            if (anno == 2021)
                return new Pdf2021();
            return null;
        }
    }
}
