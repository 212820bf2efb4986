/*
 * Renders a ModelloISA over one background image: it writes the fiscal code, places rows C08 to
 * C12 at fixed positions, saves, and returns the base class's temporary file name.
 */
using System.IO;

using TormeRa.Common.Utils;
using TormeRa.Model.AgenziaEntrate.ISA;

namespace TormeRa.PdfGenerators.AgenziaEntrate.ISA
{
    public class ISAPdf2021 : BasePDFGenerator, IISAPdfWriter
    {
        /// <summary>
        /// The folder ends with a separator because the image name is appended by concatenation,
        /// not Path.Combine.
        /// </summary>
        private readonly string _baseImageFolder = Path.Combine(PdfTools.DirectorySfondi, @"ISA\2021\");

        private string Pdfimage { get { return _baseImageFolder + "BK16U_2.PNG"; } }
        
        private string Image { get { return Pdfimage; } }
        
        /// <summary>
        /// CodiceFiscale is passed first, with PartitaIVA as the second candidate.
        /// </summary>
        private string GetCf(ModelloISA mod)
        {
            return StringUtils.FirstNotNullNotEmpty(mod.CodiceFiscale, mod.PartitaIVA);
        }

        public string GeneraPdf(ModelloISA mod)
        {
            CreateDocument();
            AddBackgroundImage(Image);

            var cf = GetCf(mod);
            WriteChar(340, 90, cf, 14.5, 0, true);

            // Rows are written in list order; other codes are ignored, and a repeated code is
            // drawn again at the same position.
            foreach (var riga in mod.Righe)
            {
                switch (riga.Codice)
                {
                    case "C08":
                        WriteText(518, 343, string.Format("{0}",riga.Valore), PdfTextAlign.Right, true);
                        break;
                    case "C09":
                        WriteText(518, 355, string.Format("{0}", riga.Valore), PdfTextAlign.Right, true);
                        break;
                    case "C10":
                        // The custom format prints a literal euro sign and group separators with
                        // no decimals, so numeric values come out as whole numbers.
                        WriteText(508, 367, string.Format("{0:€ #,0}", riga.Valore), PdfTextAlign.Right, true);
                        break;
                    case "C11":
                        WriteText(508, 379, string.Format("{0:€ #,0}", riga.Valore), PdfTextAlign.Right, true);
                        break;
                    case "C12":
                        WriteText(518, 415, string.Format("{0}", riga.Valore), PdfTextAlign.Right, true);
                        break;
                }
            }


            Save();
            return TempFileName;
        }
    }
}
