/*
 * Fills a single background image with text at fixed page coordinates and returns the path of the
 * saved temporary PDF. GeneraPdf draws a header block on every page: the top identifier, the
 * building's own data, and the cadastral request. It then lays the model's rows out five to a
 * page. The first row of a page fills the slot just under the header, and the other four go into a
 * repeating lower band. With no rows, it produces one page that carries only the header.
 */
using System.Linq;
using BitMiracle.Docotic.Pdf;
using TormeRa.Common.Utils;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.AgenziaEntrate.AC;
namespace TormeRa.PdfGenerators.AgenziaEntrate.AC
{
    public class AcPdf2015 : PdfGenerators.BasePDFGenerator, IAcPdfWriter
    {
        /// <summary>
        /// Folder of the background images for this form. The trailing backslash matters because
        /// P01 joins the file name by plain string formatting, not by Path.Combine.
        /// </summary>
        string BASE_IMAGE_FOLDER = System.IO.Path.Combine(PdfGenerators.PdfTools.DirectorySfondi, @"AC\2015\");
        /// <summary>
        /// Rebuilt on every access: the folder followed by 01.PNG.
        /// </summary>
        string P01 { get { return string.Format("{0}{1}.PNG", BASE_IMAGE_FOLDER,"01"); } }
        /// <summary>
        /// CreateDocument and the first background run before any text is written. Save runs before
        /// TempFileName is handed back, so the caller gets the finished file.
        /// </summary>
        public string GeneraPdf(ModelloAc mod, ModelloAcTipoPdf tipoPdf)
        {
            CreateDocument();
            AddBackgroundImage(P01);
            // With an empty row list, only the header fields are written, on the single page that
            // already exists.
            if (mod.Righe.Count == 0)
            {
                WriteChar(328, 75, mod.Condominio.Studio.PartitaIva, 14.5, 0, true);

                WriteText(130, 170, mod.CodiceFiscale, true);
                WriteText(270, 170, mod.Denominazione, true);

                WriteText(172, 208, mod.CodiceComune,true);
                WriteText(222, 208, mod.TipoCatasto, true);
                WriteText(245, 208, mod.TipoImmobile, true);
                WriteText(265, 208, mod.DocumentoCatastale, true);
                WriteText(315, 208, mod.Foglio, true);
                WriteText(375, 208, mod.ParticellaA, true);
                WriteText(445, 208, mod.ParticellaB, true);
                WriteText(510, 208, mod.Subalterno, true);

                // A null DataDomandaAccatastamento formats to an empty string. HasValue is passed
                // as the last argument, so day, month and year each carry a false flag when there
                // is no date.
                WriteText(295, 243, string.Format("{0:dd}", mod.DataDomandaAccatastamento), mod.DataDomandaAccatastamento.HasValue);
                WriteText(318, 243, string.Format("{0:MM}", mod.DataDomandaAccatastamento), mod.DataDomandaAccatastamento.HasValue);
                WriteText(340, 243, string.Format("{0:yyyy}", mod.DataDomandaAccatastamento), mod.DataDomandaAccatastamento.HasValue);
                WriteText(418, 243, mod.NumeroDomandaAccatastamento, true);
                WriteText(520, 243, mod.ProvinciaDomandaAccatastamento, true);
            }
            else
            {
                // Sorted by CognomeDenominazione and then Nome, and copied to a list so each row
                // can be reached by index. The index alone decides the page and the slot.
                var ll = mod.Righe.OrderBy(x => x.CognomeDenominazione).ThenBy(x => x.Nome).ToList();
                for (int i = 0; i < ll.Count; i++)
                {
                    var riga = ll[i];
                    // Every index that is a multiple of 5 (0, 5, 10 and so on) opens a page. Page
                    // one already exists, so AddPage and a new background happen only from index 5
                    // on. The header is then redrawn, and this row takes the slot from y 281 to
                    // 352.
                    if ((i % 5)==0)
                    {
                        if (i != 0)
                        {
                            AddPage();
                            AddBackgroundImage(P01);
                        }
                        WriteChar(328, 75, mod.Condominio.Studio.PartitaIva, 14.5, 0, true);


                        WriteText(130, 170, mod.CodiceFiscale, true);
                        WriteText(270, 170, mod.Denominazione, true);

                        WriteText(172, 208, mod.CodiceComune, true);
                        WriteText(222, 208, mod.TipoCatasto, true);
                        WriteText(245, 208, mod.TipoImmobile, true);
                        WriteText(265, 208, mod.DocumentoCatastale, true);
                        WriteText(315, 208, mod.Foglio, true);
                        WriteText(375, 208, mod.ParticellaA, true);
                        WriteText(445, 208, mod.ParticellaB, true);
                        WriteText(510, 208, mod.Subalterno, true);

                        WriteText(295, 243, string.Format("{0:dd}", mod.DataDomandaAccatastamento), mod.DataDomandaAccatastamento.HasValue);
                        WriteText(318, 243, string.Format("{0:MM}", mod.DataDomandaAccatastamento), mod.DataDomandaAccatastamento.HasValue);
                        WriteText(340, 243, string.Format("{0:yyyy}", mod.DataDomandaAccatastamento), mod.DataDomandaAccatastamento.HasValue);
                        WriteText(418, 243, mod.NumeroDomandaAccatastamento, true);
                        WriteText(520, 243, mod.ProvinciaDomandaAccatastamento, true);

                        WriteText(130, 281, StringUtils.FirstNotNullNotEmpty(riga.CodiceFiscale, riga.PartitaIva), true);
                        WriteText(270, 281, riga.CognomeDenominazione, true);
                        WriteText(130, 317, riga.Nome, true);
                        // Any value other than Maschio prints F. The flag is false only for
                        // Nessuno.
                        WriteText(270, 317, riga.Sesso == Sesso.Maschio ? "M" : "F", riga.Sesso != Sesso.Nessuno);
                        WriteText(290, 317, string.Format("{0:dd}", riga.DataNascita), riga.DataNascita.HasValue);
                        WriteText(310, 317, string.Format("{0:MM}", riga.DataNascita), riga.DataNascita.HasValue);
                        WriteText(335, 317, string.Format("{0:yyyy}", riga.DataNascita), riga.DataNascita.HasValue);
                        WriteText(370, 317, riga.ComuneNascita, true);
                        WriteText(540, 317, riga.ProvinciaNascita, true);

                        // Right-aligned at x 200, with a literal euro sign, thousands grouping and
                        // no decimals. For example, 1234567 gives € 1,234,567, using the current
                        // culture's group separator.
                        WriteText(200, 352, string.Format("{0:€ #,##0}", riga.Importo), PdfTextAlign.Right, true);
                    }
                    else
                    {
                        // Slots 1 to 4 of a page are stacked 71 units apart, starting at 377. i=1
                        // gives 377, i=7 (slot 2 of the second page) gives 448, and i=4 gives 590.
                        // Name and birth data go 25 below, and the amount 48 below.
                        int op = 377 + (((i % 5) - 1) * 71);
                        WriteText(130, op, StringUtils.FirstNotNullNotEmpty(riga.CodiceFiscale, riga.PartitaIva), true);
                        WriteText(270, op, riga.CognomeDenominazione, true);
                        WriteText(130, op+25, riga.Nome, true);
                        WriteText(270, op+25, riga.Sesso == Sesso.Maschio ? "M" : "F", riga.Sesso != Sesso.Nessuno);
                        WriteText(290, op+25, string.Format("{0:dd}", riga.DataNascita), riga.DataNascita.HasValue);
                        WriteText(310, op+25, string.Format("{0:MM}", riga.DataNascita), riga.DataNascita.HasValue);
                        WriteText(335, op+25, string.Format("{0:yyyy}", riga.DataNascita), riga.DataNascita.HasValue);
                        WriteText(370, op+25, riga.ComuneNascita, true);
                        WriteText(540, op+25, riga.ProvinciaNascita, true);

                        WriteText(200, op+48, string.Format("{0:€ #,##0}", riga.Importo), PdfTextAlign.Right, true);
                    }
                }
            }

            // The document is saved before its temporary path is returned.
            Save();
            return this.TempFileName;
        }
    }
}
