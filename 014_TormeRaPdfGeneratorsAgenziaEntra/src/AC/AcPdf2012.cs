/*
 * Fills one AC form PDF from a ModelloAc by placing text at fixed coordinates over a single
 * background image, and returns the saved file's name. Payees are sorted and then grouped by
 * index: each index divisible by five opens a page and repeats the header fields there, and the
 * other four indices go into slots below it.
 */
using BitMiracle.Docotic.Pdf;
using TormeRa.Common.Utils;
using TormeRa.Model.AgenziaEntrate.AC;
using System.IO;
using System.Linq;

namespace TormeRa.PdfGenerators.AgenziaEntrate.AC
{
    /// <summary>
    /// Draws the AC form over the 2012 background, five payees per page. The building block is
    /// repeated on every page, and written alone when there are no payees.
    /// </summary>
    public class AcPdf2012 : BasePDFGenerator, IAcPdfWriter
    {
        /// <summary>
        /// The trailing separator lets P01 append a file name directly, so the image path is this
        /// folder followed by 01.PNG.
        /// </summary>
        private string BASE_IMAGE_FOLDER = Path.Combine(PdfTools.DirectorySfondi, $"AC\\2012\\");
        private string P01 { get { return string.Format("{0}{1}.PNG", BASE_IMAGE_FOLDER, "01"); } }
        public string GeneraPdf(ModelloAc mod, ModelloAcTipoPdf tipoPdf)
        {
            CreateDocument();
            // CreateDocument must run first; the first page gets its background here, and later
            // pages get theirs inside the loop.
            AddBackgroundImage(P01);
            // With no payees, the building block is still written, so the form is not left blank.
            if (mod.Righe.Count == 0)
            {
                WriteText(130, 170, mod.CodiceFiscale, true);
                WriteText(270, 170, mod.Denominazione, true);
                WriteText(130, 205, mod.ComuneDomicilio, true);
                WriteText(325, 205, mod.ProvinciaDomicilio, true);
                WriteText(355, 205, mod.Indirizzo, true);

                WriteText(172, 245, mod.CodiceComune, true);
                WriteText(222, 245, mod.TipoCatasto, true);
                WriteText(245, 245, mod.TipoImmobile, true);
                WriteText(265, 245, mod.DocumentoCatastale, true);
                WriteText(315, 245, mod.Foglio, true);
                WriteText(375, 245, mod.ParticellaA, true);
                WriteText(445, 245, mod.ParticellaB, true);
                WriteText(510, 245, mod.Subalterno, true);

                WriteText(295, 280, $"{mod.DataDomandaAccatastamento:dd}", mod.DataDomandaAccatastamento.HasValue);
                WriteText(318, 280, $"{mod.DataDomandaAccatastamento:MM}", mod.DataDomandaAccatastamento.HasValue);
                WriteText(340, 280, $"{mod.DataDomandaAccatastamento:yyyy}", mod.DataDomandaAccatastamento.HasValue);
                WriteText(418, 280, mod.NumeroDomandaAccatastamento, true);
                WriteText(520, 280, mod.ProvinciaDomandaAccatastamento, true);
            }
            // Sorting by CognomeDenominazione, then Nome, fixes which payee lands on which page
            // and slot; the input list itself keeps its order.
            var righe = mod.Righe.OrderBy(x => x.CognomeDenominazione).ThenBy(x => x.Nome).ToList();
            for (int i = 0; i < righe.Count; i++)
            {
                var riga = righe[i];
                // Indices 0, 5, 10 and so on open a page: for 12 payees, indices 0, 5 and 10 start
                // pages 1 to 3, so page 3 holds only two.
                if (i % 5 == 0)
                {
                    // The first page already exists with its background, so AddPage is skipped
                    // only at index 0.
                    if (i != 0)
                    {
                        AddPage();
                        AddBackgroundImage(P01);
                    }
                    WriteText(130, 170, mod.CodiceFiscale, true);
                    WriteText(270, 170, mod.Denominazione, true);
                    WriteText(130, 205, mod.ComuneDomicilio, true);
                    WriteText(325, 205, mod.ProvinciaDomicilio, true);
                    WriteText(355, 205, mod.Indirizzo, true);

                    WriteText(172, 245, mod.CodiceComune, true);
                    WriteText(222, 245, mod.TipoCatasto, true);
                    WriteText(245, 245, mod.TipoImmobile, true);
                    WriteText(265, 245, mod.DocumentoCatastale, true);
                    WriteText(315, 245, mod.Foglio, true);
                    WriteText(375, 245, mod.ParticellaA, true);
                    WriteText(445, 245, mod.ParticellaB, true);
                    WriteText(510, 245, mod.Subalterno, true);

                    WriteText(295, 280, $"{mod.DataDomandaAccatastamento:dd}", mod.DataDomandaAccatastamento.HasValue);
                    WriteText(318, 280, $"{mod.DataDomandaAccatastamento:MM}", mod.DataDomandaAccatastamento.HasValue);
                    WriteText(340, 280, $"{mod.DataDomandaAccatastamento:yyyy}", mod.DataDomandaAccatastamento.HasValue);
                    WriteText(418, 280, mod.NumeroDomandaAccatastamento, true);
                    WriteText(520, 280, mod.ProvinciaDomandaAccatastamento, true);

                    // The first slot has its own fixed rows at y 317, 355, 388 and 425; the
                    // identifier is the value StringUtils.FirstNotNullNotEmpty picks from
                    // CodiceFiscale and PartitaIva.
                    WriteText(130, 317, StringUtils.FirstNotNullNotEmpty(riga.CodiceFiscale, riga.PartitaIva), true);
                    WriteText(270, 317, riga.CognomeDenominazione, true);
                    WriteText(130, 355, riga.Nome, true);
                    // Any value other than Maschio prints F; the flag passed is false when Sesso
                    // holds its default value.
                    WriteText(270, 355, riga.Sesso == TormeRa.Model.Anagrafiche.Sesso.Maschio ? "M" : "F", riga.Sesso != default(TormeRa.Model.Anagrafiche.Sesso));
                    // A null DataNascita formats to an empty string, and HasValue is the flag
                    // passed alongside.
                    WriteText(290, 355, $"{riga.DataNascita:dd}", riga.DataNascita.HasValue);
                    WriteText(310, 355, $"{riga.DataNascita:MM}", riga.DataNascita.HasValue);
                    WriteText(335, 355, $"{riga.DataNascita:yyyy}", riga.DataNascita.HasValue);
                    WriteText(370, 355, riga.ComuneNascita, true);
                    WriteText(540, 355, riga.ProvinciaNascita, true);

                    WriteText(130, 388, riga.ComuneDomicilio, true);
                    WriteText(315, 388, riga.ProvinciaDomicilio, true);
                    WriteText(340, 388, riga.Indirizzo, true);
                    // The amount is right-aligned at x 200 and, with the custom format, shown
                    // after a euro sign with group separators and no decimals.
                    WriteText(200, 425, $"{riga.Importo:€ #,##0}", PdfTextAlign.Right, true);
                }
                else
                {
                    // Slots 2 to 5 sit 97 units apart: i % 5 of 1, 2, 3 and 4 gives delta 448,
                    // 545, 642 and 739, and each slot's rows follow at delta, +25, +48 and +70.
                    int delta = 448 + ((i % 5 - 1) * 97);
                    WriteText(130, delta, StringUtils.FirstNotNullNotEmpty(riga.CodiceFiscale, riga.PartitaIva), true);
                    WriteText(270, delta, riga.CognomeDenominazione, true);
                    WriteText(130, delta + 25, riga.Nome, true);
                    WriteText(270, delta + 25, riga.Sesso == TormeRa.Model.Anagrafiche.Sesso.Maschio ? "M" : "F", riga.Sesso != default(TormeRa.Model.Anagrafiche.Sesso));
                    WriteText(290, delta + 25, $"{riga.DataNascita:dd}", riga.DataNascita.HasValue);
                    WriteText(310, delta + 25, $"{riga.DataNascita:MM}", riga.DataNascita.HasValue);
                    WriteText(335, delta + 25, $"{riga.DataNascita:yyyy}", riga.DataNascita.HasValue);
                    WriteText(370, delta + 25, riga.ComuneNascita, true);
                    WriteText(540, delta + 25, riga.ProvinciaNascita, true);

                    WriteText(130, delta + 48, riga.ComuneDomicilio, true);
                    WriteText(315, delta + 48, riga.ProvinciaDomicilio, true);
                    WriteText(340, delta + 48, riga.Indirizzo, true);
                    WriteText(200, delta + 70, $"{riga.Importo:€ #,##0}", PdfTextAlign.Right, true);
                }
            }
            // Save runs before TempFileName is returned, on both the empty and the filled path.
            Save();
            return TempFileName;
        }
    }
}
