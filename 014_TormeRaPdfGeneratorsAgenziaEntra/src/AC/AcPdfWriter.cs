/*
 * Picks the AC PDF generator for a year: 2010 and 2011 use AcPdf2012, and each year from 2012 to
 * 2021 uses the class named for the following year. 2022, 2023 and every other year get
 * AcPdfVersione1 built with that year.
 */
namespace TormeRa.PdfGenerators.AgenziaEntrate.AC
{
    public static class AcPdfWriter
    {
        public static IAcPdfWriter GetGeneratorePdf(int anno)
        {
            switch (anno)
            {
                case 2010:
                case 2011:
                    return new AcPdf2012(); 
                case 2012:
                    return new AcPdf2013();
                case 2013:
                    return new AcPdf2014();
                case 2014:
                    return new AcPdf2015();
                case 2015:
                    return new AcPdf2016(); 
                case 2016:
                    return new AcPdf2017();
                case 2017:
                    return new AcPdf2018(); 
                case 2018:
                    return new AcPdf2019();
                case 2019:
                    return new AcPdf2020();
                case 2020:
                    return new AcPdf2021(); 
                case 2021:
                    return new AcPdf2022(); 
                case 2022:
                case 2023:
                    return new AcPdfVersione1(anno);
                // Years before 2010 also fall here, so any unlisted year gets AcPdfVersione1 with
                // the year passed through.
                default:
                    return new AcPdfVersione1(anno);
            }
        }
    }
}
