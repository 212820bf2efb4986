/*
 * Fills the AC form PDF from a ModelloAc by writing text at fixed coordinates over the 2013
 * background image, five payees to a page, and returns the saved file's name. With no payees, one
 * page gets only the block of ModelloAc's own fields. Otherwise payees are sorted; each index
 * divisible by five opens a page, repeats that block and fills the top slot, and the next four
 * indices fill the lower slots.
 */
using BitMiracle.Docotic.Pdf;
using TormeRa.Common.Utils;
using TormeRa.Model.AgenziaEntrate.AC;
using System.IO;
using System.Linq;

namespace TormeRa.PdfGenerators.AgenziaEntrate.AC
{
    public class AcPdf2013 : BasePDFGenerator, IAcPdfWriter
    {
        /// <summary>
        /// The trailing separator lets P01 append 01.PNG directly, giving the folder path followed
        /// by 01.PNG.
        /// </summary>
        private string BASE_IMAGE_FOLDER = Path.Combine(PdfTools.DirectorySfondi, $"AC\\2013\\");
        private string P01 { get { return string.Format("{0}{1}.PNG", BASE_IMAGE_FOLDER, "01"); } }
        public string GeneraPdf(ModelloAc mod, ModelloAcTipoPdf tipoPdf)
        {
            CreateDocument();
            // The first page's background is added once here; later pages get theirs right after
            // AddPage in the loop.
            AddBackgroundImage(P01);
            // The empty case and the loop are exclusive branches, so the header block is never
            // written twice on page one.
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

                // A null DataDomandaAccatastamento formats to empty strings for day, month and
                // year; HasValue is passed as the flag.
                WriteText(295, 280, $"{mod.DataDomandaAccatastamento:dd}", mod.DataDomandaAccatastamento.HasValue);
                WriteText(318, 280, $"{mod.DataDomandaAccatastamento:MM}", mod.DataDomandaAccatastamento.HasValue);
                WriteText(340, 280, $"{mod.DataDomandaAccatastamento:yyyy}", mod.DataDomandaAccatastamento.HasValue);
                WriteText(418, 280, mod.NumeroDomandaAccatastamento, true);
                WriteText(520, 280, mod.ProvinciaDomandaAccatastamento, true);
            }
            else
            {
                // Ordering by CognomeDenominazione and then Nome decides each payee's page and
                // slot; ToList gives indexed access for the modulo tests.
                var righe = mod.Righe.OrderBy(x => x.CognomeDenominazione).ThenBy(x => x.Nome).ToList();
                for (int i = 0; i < righe.Count; i++)
                {
                    var riga = righe[i];
                    // For 7 payees, index 0 starts page 1 and index 5 starts page 2, which ends up
                    // with two payees.
                    if (i % 5 == 0)
                    {
                        // Index 0 reuses the first page, so only later groups call AddPage and
                        // redraw P01.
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

                        // Top slot rows are fixed at y 317, 355, 388 and 425; the identifier is
                        // what StringUtils.FirstNotNullNotEmpty returns for CodiceFiscale and
                        // PartitaIva.
                        WriteText(130, 317, StringUtils.FirstNotNullNotEmpty(riga.CodiceFiscale, riga.PartitaIva), true);
                        WriteText(270, 317, riga.CognomeDenominazione, true);
                        WriteText(130, 355, riga.Nome, true);
                        // Maschio prints M and every other value prints F; the flag is false while
                        // Sesso is at its default.
                        WriteText(270, 355, riga.Sesso == TormeRa.Model.Anagrafiche.Sesso.Maschio ? "M" : "F", riga.Sesso != default(TormeRa.Model.Anagrafiche.Sesso));
                        WriteText(290, 355, $"{riga.DataNascita:dd}", riga.DataNascita.HasValue);
                        WriteText(310, 355, $"{riga.DataNascita:MM}", riga.DataNascita.HasValue);
                        WriteText(335, 355, $"{riga.DataNascita:yyyy}", riga.DataNascita.HasValue);
                        WriteText(370, 355, riga.ComuneNascita, true);
                        WriteText(540, 355, riga.ProvinciaNascita, true);

                        WriteText(130, 388, riga.ComuneDomicilio, true);
                        WriteText(315, 388, riga.ProvinciaDomicilio, true);
                        WriteText(340, 388, riga.Indirizzo, true);
                        // Right-aligned at x 200; the custom format puts a euro sign before the
                        // integer amount with group separators.
                        WriteText(200, 425, $"{riga.Importo:€ #,##0}", PdfTextAlign.Right, true);
                    }
                    else
                    {
                        // Lower slots step 97 units: i % 5 of 1 to 4 gives delta 448, 545, 642 and
                        // 739, with rows at delta, +25, +48 and +70.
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
            }
            // Save precedes returning TempFileName on both branches.
            Save();
            return TempFileName;
        }
    }
}
