/*
 * Chooses the PDF generator matching a Certificazione Unica year through a fixed switch of year
 * numbers.
 */
using TormeRa.Common.Extensions;
using TormeRa.Model.AgenziaEntrate.CU;
using TormeRa.Utils;

namespace TormeRa.PdfGenerators.AgenziaEntrate.CU
{
    public static class CUPdfWriter
    {
        /// <summary>
        /// Each year maps to the generator class named for the following year; for example, 2020
        /// returns CUPdf2021. Years outside 2014–2024 return null, so callers must check for null
        /// before calling GeneraPdf.
        /// </summary>
        public static ICUPdfWriter GetGeneratorePdf(int anno)
        {
            switch (anno)
            {
                case 2014:
                    return new CUPdf2015();
                case 2015:
                    return new CUPdf2016();
                case 2016:
                    return new CUPdf2017();
                case 2017:
                    return new CUPdf2018();
                case 2018:
                    return new CUPdf2019();
                case 2019:
                    return new CUPdf2020();
                case 2020:
                    return new CUPdf2021();
                case 2021:
                    return new CUPdf2022();
                case 2022:
                    return new CUPdf2023();
                case 2023:
                    return new CUPdf2024();
                case 2024:
                    return new CUPdf2025();
                default:
                    return null;
            }
        }
    }
}
