/*
 * Chooses the ISA writer by year: 2020 and 2021 share ISAPdf2021, 2022 onward get ISAPdfV1 built
 * with that year, and earlier years get null.
 */
namespace TormeRa.PdfGenerators.AgenziaEntrate.ISA
{
    public static class ISAPdfWriterFactory
    {
        public static IISAPdfWriter GetInstance(int anno)
        {
            switch (anno)
            {
                case 2020:
                case 2021:
                    return new ISAPdf2021();
                default:
                    return anno >= 2022 ? new ISAPdfV1(anno) : null;
            }
        }
    }
}
