/*
 * Maps a year to its writer: only 2021 yields a Pdf2021, and every other year returns null.
 */
namespace TormeRa.PdfGenerators.AgenziaEntrate.AA5_6
{
    public static class PdfWriterFactory
    {
        public static IPdfWriter GetInstance(int anno)
        {
            switch (anno)
            {
                case 2021:
                    return new Pdf2021();
                default:
                    return null;
            }
        }

    }
}
