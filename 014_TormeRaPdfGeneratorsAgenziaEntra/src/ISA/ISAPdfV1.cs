/*
 * Renders a ModelloISA over one background image whose folder comes from the year given to the
 * constructor. It writes the fiscal code, places rows C08 to C12 at fixed positions, saves the
 * document, and returns the base class's temporary file name.
 */
using System.IO;

using TormeRa.Common.Utils;
using TormeRa.Model.AgenziaEntrate.ISA;

namespace TormeRa.PdfGenerators.AgenziaEntrate.ISA
{
    public class ISAPdfV1 : BasePDFGenerator, IISAPdfWriter
    {
        private readonly int _annoRiferimento;
        private readonly string _baseImageFolder;
        private readonly string _pdfImage;
        
        public ISAPdfV1(int annoRiferimento)
        {
            _annoRiferimento = annoRiferimento;
            // The year selects the subfolder; the trailing separator is needed because the image
            // name is appended by concatenation.
            _baseImageFolder = Path.Combine(PdfTools.DirectorySfondi, $@"ISA\{_annoRiferimento}\");
            _pdfImage = _baseImageFolder + "XX16U_2.PNG";
        }

        private string GetCodiceFiscale(ModelloISA mod)
        {
            return StringUtils.FirstNotNullNotEmpty(mod.CodiceFiscale, mod.PartitaIVA);
        }

        public string GeneraPdf(ModelloISA mod)
        {
            CreateDocument();
            AddBackgroundImage(_pdfImage);

            var cf = GetCodiceFiscale(mod);
            WriteChar(340, 90, cf, 14.5, 0, true);

            // x is the position of C08, and each later row up to C11 adds lineSpacing, so C11
            // lands at 355 + 12 × 3 = 391; C12 uses its own position, y.
            var x = 355;
            var y = 427;
            var lineSpacing = 12;
            foreach (var riga in mod.Righe)
            {
                switch (riga.Codice)
                {
                    case "C08":
                        WriteText(516, x, $"{riga.Valore}", PdfTextAlign.Right, true);
                        break;
                    case "C09":
                        WriteText(516, x + lineSpacing, $"{riga.Valore}", PdfTextAlign.Right, true);
                        break;
                    case "C10":
                        // Amounts print with a literal euro sign, group separators and no
                        // decimals.
                        WriteText(508, x + (lineSpacing * 2), $"{riga.Valore:€ #,0}", PdfTextAlign.Right, true);
                        break;
                    case "C11":
                        WriteText(508, x + (lineSpacing * 3), $"{riga.Valore:€ #,0}", PdfTextAlign.Right, true);
                        break;
                    case "C12":
                        WriteText(516, y, $"{riga.Valore}", PdfTextAlign.Right, true);
                        break;
                }
            }
            
            Save();
            return TempFileName;
        }
    }
}
