/*
 * Fills the two-page AA5/6 form as a PDF. GeneraPdf stores the identifying code in the cf field,
 * creates the document, lays a background image under each page and writes the model's values at
 * fixed coordinates before saving. The page-filling methods read cf, so it must be set before they
 * run, and each one adds 8 to its y values. The result is the TempFileName read after Save.
 */
using TormeRa.Common.Utils;
using TormeRa.Model.AgenziaEntrate.Fisconline;

namespace TormeRa.PdfGenerators.AgenziaEntrate.AA5_6
{
    /// <summary>
    /// Generatore PDF per il modello AA5/6
    /// </summary>
    public class Pdf2021 : BasePDFGenerator, IPdfWriter
    {
        /// <summary>
        /// Code written in the header of both pages; GeneraPdf sets it on every call before either
        /// page is filled, so it never carries a value over from an earlier model.
        /// </summary>
        string cf;

        // Immagine pdf di sfondo
        private readonly string _baseImageFolder = System.IO.Path.Combine(PdfTools.DirectorySfondi, @"AA5_6\");
        string Pdfimage_1 { get { return _baseImageFolder + "AA5_6_1.PNG"; } }
        string Pdfimage_2 { get { return _baseImageFolder + "AA5_6_2.PNG"; } }

        private int Offset
        {
            get { return 12; }
        }
        private int OffsetCf
        {
            get { return Offset + 60; }
        }
        /// <summary>
        /// Chooses between the tax code and the VAT number through
        /// StringUtils.FirstNotNullNotEmpty, with CodiceFiscale passed first.
        /// </summary>
        private string GetCf(TormeRa.Model.AgenziaEntrate.AA5_6.ModelloAA mod)
        {
            return StringUtils.FirstNotNullNotEmpty(mod.CodiceFiscale, mod.PartitaIVA);
        }

        public string GeneraPdf(TormeRa.Model.AgenziaEntrate.AA5_6.ModelloAA mod)
        {
            cf = GetCf(mod);
            // The document must exist before a background or any text can be added; AddPage then
            // starts the second page so that its image and fields do not land on the first.
            this.CreateDocument();
            this.AddBackgroundImage(Pdfimage_1);
            CompilaPagina1(mod);

            this.AddPage();
            this.AddBackgroundImage(Pdfimage_2);
            CompilaPagina2(mod);

            this.Save();
            return TempFileName;
        }

        void CompilaPagina1(TormeRa.Model.AgenziaEntrate.AA5_6.ModelloAA mod)
        {
            int offset = 8;
            WriteChar(232, 122, cf, 14.5, 0, true);
            WriteChar(541, 122, "01", 14.5, 0, true);

            // operazione decides which of four rows gets the X and which related fields follow.
            // Value 1 writes only the date, 2 and 3 write CodiceFiscale and the date, 4 writes
            // only CodiceFiscale, and any other value ticks nothing and skips these fields. Dates
            // in these boxes use the ddMMyyyy pattern, with no separators.
            switch (mod.operazione)
            {
                case 1:
                    this.WriteText(121.4f, 155f, "X", PdfTextAlign.Center);
                    // When Data is null, the null-conditional operator passes null to WriteChar
                    // instead of a formatted date.
                    WriteChar(450, 160 + offset, mod.Data?.ToString("ddMMyyyy"), 14.5, 0, true);
                    break;

                case 2:
                    this.WriteText(121.4f, (float)(184 + offset), "X", PdfTextAlign.Center);
                    WriteChar(285, 190 + offset, mod.CodiceFiscale,14.5,0,true);
                    WriteChar(450, 190 + offset, mod.Data?.ToString("ddMMyyyy"), 14.5, 0, true);
                    break;

                case 3:
                    this.WriteText(121.4f, (float)(219 + offset), "X", PdfTextAlign.Center);
                    WriteChar(285, 227 + offset, mod.CodiceFiscale, 14.5, 0, true);
                    WriteChar(450, 227 + offset, mod.Data?.ToString("ddMMyyyy"), 14.5, 0, true);
                    break;

                case 4:
                    this.WriteText(121.4f, (float)(255 + offset), "X", PdfTextAlign.Center);
                    WriteChar(285, 263 + offset, mod.CodiceFiscale, 14.5, 0, true);
                    break;
            }
            
            // The section B and C rows sit at fixed positions and are written whatever operazione
            // was chosen above.
            WriteText(115, 334 + offset, mod.BDenominazione, PdfTextAlign.Left, true);
            WriteChar(115, 360 + offset, mod.BNatura, 14.5, 0, true);
            WriteChar(119, 383 + offset, mod.BAtecoCod, 14.5, 0, true);
            WriteText(202, 383 + offset, mod.BAtecoDes, PdfTextAlign.Left, 500);
            WriteText(115, 419 + offset, mod.BIndirizzo, PdfTextAlign.Left, true);
            WriteChar(115, 442 + offset, mod.BCap, 14.5, 0, true);
            WriteText(190, 442 + offset, mod.BComune, PdfTextAlign.Left, true);
            WriteChar(537, 442 + offset, mod.BProvincia, 14.5, 0, true);

            WriteText(115, 538 + offset, mod.CDenominazione, PdfTextAlign.Left, true);
            WriteText(390, 538 + offset, mod.CNome, PdfTextAlign.Left, true);
            WriteChar(513, 538 + offset, mod.CSesso, 10.8, 0, true);

            WriteText(538, 538 + offset, mod.CCarica, PdfTextAlign.Left, true);
            WriteText(115, 563 + offset, mod.CComune, PdfTextAlign.Left, true);
            WriteChar(282, 563 + offset, mod.CProvincia, 10.8, 0, true);
            WriteChar(303, 563 + offset, mod.CDataNascita?.ToString("ddMMyyyy"), 10.8, 0, true);
            WriteChar(390, 563 + offset, mod.CCodiceFiscale, 10.8, 0, true);
        }

        void CompilaPagina2(TormeRa.Model.AgenziaEntrate.AA5_6.ModelloAA mod)
        {
            int offset = 8;

            WriteChar(230, 59 + offset, cf, 14.5, 0, true);
            WriteChar(535, 59 + offset, "02", 14.5, 0, true);
            // This date uses dd/MM/yyyy and goes through WriteText, while the other dates in this
            // file use ddMMyyyy through WriteChar.
            WriteText(140, 214 + offset, mod.DataPresentazione?.ToString("dd/MM/yyyy"), PdfTextAlign.Left, true);

            WriteChar(334, 214 + offset, mod.CodiceFiscaleAD, 14.5, 0, true);

            // The intermediary block is written only when Intermediario is true; otherwise this
            // part of page 2 stays blank.
            if (mod.Intermediario)
            {
                WriteChar(118, 358 + offset, mod.CFIntermediario,14.5,0,true);
                // Contribuente puts the X at 381.5 and Soggetto_che_trasmette at 406.5. Any other
                // value leaves 0, so the X is drawn at y 8.
                var yTipoPre = 0f;
                switch (mod.TipoPredisposizione)
                {
                    case TormeRa.Model.AgenziaEntrate.AA5_6.TipoPredisposizione.Contribuente:
                        yTipoPre = 381.5f; break;
                    case TormeRa.Model.AgenziaEntrate.AA5_6.TipoPredisposizione.Soggetto_che_trasmette:
                        yTipoPre = 406.5f; ; break;
                }
                WriteChar(471, yTipoPre + offset, "X", 14.5, 0, true);

                WriteChar(168, 442 + offset, mod.DataImpegnoATrasmettere?.ToString("ddMMyyyy"), 14.5, 0, true);
            }
            
        }
    }
}
