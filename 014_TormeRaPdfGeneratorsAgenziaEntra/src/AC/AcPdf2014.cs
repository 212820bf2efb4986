/*
 * Fills the AC form PDF from a ModelloAc over the 2014 background, five payees per page, and
 * returns the saved file's name. With no payees, one page gets only the block of ModelloAc's own
 * fields. Otherwise payees are sorted, and each index divisible by five opens a page carrying that
 * same block, the PartitaIva of mod.Condominio.Studio written through WriteChar, and the top payee
 * slot. The next four indices fill the lower slots.
 */
using BitMiracle.Docotic.Pdf;
using TormeRa.Common.Utils;
using TormeRa.Model.AgenziaEntrate.AC;
using System.IO;
using System.Linq;

namespace TormeRa.PdfGenerators.AgenziaEntrate.AC
{
    public class AcPdf2014 : BasePDFGenerator, IAcPdfWriter
    {
        /// <summary>
        /// Ends with a separator so P01 can append 01.PNG straight onto it.
        /// </summary>
        private string BASE_IMAGE_FOLDER = Path.Combine(PdfTools.DirectorySfondi, $"AC\\2014\\");
        private string P01 { get { return string.Format("{0}{1}.PNG", BASE_IMAGE_FOLDER, "01"); } }
        public string GeneraPdf(ModelloAc mod, ModelloAcTipoPdf tipoPdf)
        {
            CreateDocument();
            // Background for page one; every later page adds P01 again after AddPage.
            AddBackgroundImage(P01);
            // The empty branch makes no WriteChar call, so that PartitaIva appears only on pages
            // that hold payees.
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
            else
            {
                // Sorted by CognomeDenominazione, then Nome, into a new list; the order fixes
                // which page and slot each payee takes.
                var righe = mod.Righe.OrderBy(x => x.CognomeDenominazione).ThenBy(x => x.Nome).ToList();
                for (int i = 0; i < righe.Count; i++)
                {
                    var riga = righe[i];
                    // Indices 0, 5 and 10 open pages; 11 payees need three pages, the last holding
                    // one payee.
                    if (i % 5 == 0)
                    {
                        if (i != 0)
                        {
                            AddPage();
                            AddBackgroundImage(P01);
                        }
                        // Reached once per page, since it sits in the page-opening branch;
                        // mod.Condominio and its Studio are dereferenced here, so both must be
                        // non-null when there are payees.
                        WriteChar(328, 75, mod.Condominio.Studio.PartitaIva, 14.5f, 0, true);
                       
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

                        // A null DataDomandaAccatastamento yields empty day, month and year
                        // strings, with HasValue as the flag.
                        WriteText(295, 280, $"{mod.DataDomandaAccatastamento:dd}", mod.DataDomandaAccatastamento.HasValue);
                        WriteText(318, 280, $"{mod.DataDomandaAccatastamento:MM}", mod.DataDomandaAccatastamento.HasValue);
                        WriteText(340, 280, $"{mod.DataDomandaAccatastamento:yyyy}", mod.DataDomandaAccatastamento.HasValue);
                        WriteText(418, 280, mod.NumeroDomandaAccatastamento, true);
                        WriteText(520, 280, mod.ProvinciaDomandaAccatastamento, true);

                        // Top slot rows are fixed at y 317, 355, 388 and 425, not derived from
                        // delta; the identifier comes from StringUtils.FirstNotNullNotEmpty over
                        // CodiceFiscale and PartitaIva.
                        WriteText(130, 317, StringUtils.FirstNotNullNotEmpty(riga.CodiceFiscale, riga.PartitaIva), true);
                        WriteText(270, 317, riga.CognomeDenominazione, true);
                        WriteText(130, 355, riga.Nome, true);
                        // Only Maschio prints M and anything else prints F; the flag is false for
                        // the default Sesso value.
                        WriteText(270, 355, riga.Sesso == TormeRa.Model.Anagrafiche.Sesso.Maschio ? "M" : "F", riga.Sesso != default(TormeRa.Model.Anagrafiche.Sesso));
                        // A null DataNascita gives empty parts, with HasValue passed as the flag.
                        WriteText(290, 355, $"{riga.DataNascita:dd}", riga.DataNascita.HasValue);
                        WriteText(310, 355, $"{riga.DataNascita:MM}", riga.DataNascita.HasValue);
                        WriteText(335, 355, $"{riga.DataNascita:yyyy}", riga.DataNascita.HasValue);
                        WriteText(370, 355, riga.ComuneNascita, true);
                        WriteText(540, 355, riga.ProvinciaNascita, true);

                        WriteText(130, 388, riga.ComuneDomicilio, true);
                        WriteText(315, 388, riga.ProvinciaDomicilio, true);
                        WriteText(340, 388, riga.Indirizzo, true);
                        // Right-aligned at x 200, shown as a euro sign and a whole number with
                        // group separators.
                        WriteText(200, 425, $"{riga.Importo:€ #,##0}", PdfTextAlign.Right, true);
                    }
                    else
                    {
                        // delta = 448 + (i % 5 - 1) * 97: index 7 gives i % 5 = 2 and delta 545,
                        // with its rows at 545, 570, 593 and 615.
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
            // Save runs before TempFileName is returned on either branch.
            Save();
            return TempFileName;
        }
    }
}
