/*
 * Builds the AC form as a PDF from a ModelloAc, drawing on background images from the AC\2021
 * folder, and returns the saved file's path. The tipoPdf value selects the page image, the number
 * of rows per page, the vertical shift of the row area and where the header tax code starts and
 * what it holds, with unknown values falling back to PF. GeneraPdf opens the document with its
 * first background and fills in the property header. It then writes the rows in name order, adding
 * a page, background and repeated header each time a page fills, and saves at the end.
 */
using TormeRa.Model.AgenziaEntrate.AC;
using System.IO;
using TormeRa.Common.Utils;
using System.Linq;

namespace TormeRa.PdfGenerators.AgenziaEntrate.AC
{
    public class AcPdf2021 : BasePDFGenerator, IAcPdfWriter
    {
        /// <summary>
        /// Carries a trailing separator so that the image properties can concatenate a file name
        /// such as "01_SC.PNG" without another separator.
        /// </summary>
        private string BASE_IMAGE_FOLDER = Path.Combine(PdfTools.DirectorySfondi, @"AC\2021\");
        private string P01_SP { get { return string.Format("{0}{1}_SP.PNG", BASE_IMAGE_FOLDER, "01"); } }
        private string P01_PF { get { return string.Format("{0}{1}_PF.PNG", BASE_IMAGE_FOLDER, "01"); } }
        private string P01_SC { get { return string.Format("{0}{1}_SC.PNG", BASE_IMAGE_FOLDER, "01"); } }
        private string GetImage(ModelloAcTipoPdf tipoPdf)
        {
            switch (tipoPdf)
            {
                case ModelloAcTipoPdf.PF:
                    return P01_PF;
                case ModelloAcTipoPdf.SC:
                    return P01_SC;
                case ModelloAcTipoPdf.SP:
                    return P01_SP;
                default:
                    return P01_PF;
            }
        }
        /// <summary>
        /// Shift in points added to the amount of each page's first row and to each later slot, 12
        /// for PF and 0 for SC and SP.
        /// </summary>
        private int GetOffset(ModelloAcTipoPdf tipoPdf)
        {
            switch (tipoPdf)
            {
                case ModelloAcTipoPdf.PF:
                    return 12;
                case ModelloAcTipoPdf.SC:
                    return 0;
                case ModelloAcTipoPdf.SP:
                    return 0;
                default:
                    return 12;
            }
        }
        /// <summary>
        /// Taken off the starting x of 328 for the header tax code: PF starts at 256, SC and SP at
        /// 328.
        /// </summary>
        private int GetOffsetCf(ModelloAcTipoPdf tipoPdf)
        {
            switch (tipoPdf)
            {
                case ModelloAcTipoPdf.PF:
                    return 72;
                case ModelloAcTipoPdf.SC:
                    return 0;
                case ModelloAcTipoPdf.SP:
                    return 0;
                default:
                    return 72;
            }
        }

        /// <summary>
        /// Rows per page: PF 6, SC 7, SP 5. With SP, indexes 0 to 4 share page one and index 5
        /// opens page two.
        /// </summary>
        private int GetRows(ModelloAcTipoPdf tipoPdf)
        {
            switch (tipoPdf)
            {
                case ModelloAcTipoPdf.PF:
                    return 6;
                case ModelloAcTipoPdf.SC:
                    return 7;
                case ModelloAcTipoPdf.SP:
                    return 5;
                default:
                    return 6;
            }
        }
        /// <summary>
        /// For PF, the administrator's tax code is used if present (a null Amministratore is
        /// allowed), else the studio's tax code, else its VAT number. For SC and SP, the studio's
        /// VAT number is always used.
        /// </summary>
        private string GetCf(ModelloAcTipoPdf tipoPdf, ModelloAc mod)
        {
            switch (tipoPdf)
            {
                case ModelloAcTipoPdf.PF:
                    return StringUtils.FirstNotNullNotEmpty(mod.Condominio.Amministratore?.CodiceFiscale, mod.Condominio.Studio.CodiceFiscale, mod.Condominio.Studio.PartitaIva);
                case ModelloAcTipoPdf.SC:
                    return mod.Condominio.Studio.PartitaIva;
                case ModelloAcTipoPdf.SP:
                    return mod.Condominio.Studio.PartitaIva;
                default:
                    return StringUtils.FirstNotNullNotEmpty(mod.Condominio.Amministratore?.CodiceFiscale, mod.Condominio.Studio.CodiceFiscale, mod.Condominio.Studio.PartitaIva);
            }
        }

        public string GeneraPdf(ModelloAc mod, ModelloAcTipoPdf tipoPdf)
        {
            CreateDocument();
            AddBackgroundImage(GetImage(tipoPdf));
            int offset = GetOffset(tipoPdf);
            int cRows = GetRows(tipoPdf);
            string cf = GetCf(tipoPdf, mod);

            // An empty row list yields one page holding only the header fields.
            if (mod.Righe.Count == 0)
            {
                WriteChar(328 - GetOffsetCf(tipoPdf), 75, cf, 14.5, 0, true);

                WriteText(130, 170, mod.CodiceFiscale, true);
                WriteText(270, 170, mod.Denominazione, true);

                WriteText(172, 208, mod.CodiceComune, true);
                WriteText(234, 208, mod.TipoCatasto, true);
                WriteText(265, 208, mod.DocumentoCatastale, true);
                WriteText(315, 208, mod.Foglio, true);
                WriteText(375, 208, mod.ParticellaA, true);
                WriteText(445, 208, mod.ParticellaB, true);
                WriteText(510, 208, mod.Subalterno, true);

                // The date is written as separate day, month and year boxes, with whether it is
                // set passed as the last argument.
                WriteText(295, 243, $"{mod.DataDomandaAccatastamento:dd}", mod.DataDomandaAccatastamento != null);
                WriteText(318, 243, $"{mod.DataDomandaAccatastamento:MM}", mod.DataDomandaAccatastamento != null);
                WriteText(340, 243, $"{mod.DataDomandaAccatastamento:yyyy}", mod.DataDomandaAccatastamento != null);
                WriteText(418, 243, mod.NumeroDomandaAccatastamento, true);
                WriteText(520, 243, mod.ProvinciaDomandaAccatastamento, true);
            }
            else
            {
                // Ordering by surname or company name and then first name fixes which page and
                // slot each row lands in.
                var lst = mod.Righe.OrderBy(x => x.CognomeDenominazione).ThenBy(x => x.Nome).ToList();

                for (int idx = 0; idx < lst.Count; idx++)
                {
                    var riga = lst[idx];

                    // Each index that is a multiple of cRows begins a page, whose first row uses
                    // fixed coordinates alongside the header.
                    if (idx % cRows == 0)
                    {
                        // CreateDocument already gave the first page, so a page and its background
                        // are added only from the second onward.
                        if (idx != 0)
                        {
                            AddPage();
                            AddBackgroundImage(GetImage(tipoPdf));
                        }
                        WriteChar(328 - GetOffsetCf(tipoPdf), 75, cf, 14.5, 0, true);

                        WriteText(130, 170, mod.CodiceFiscale, true);
                        WriteText(270, 170, mod.Denominazione, true);

                        WriteText(172, 208, mod.CodiceComune, true);
                        WriteText(234, 208, mod.TipoCatasto, true);
                        WriteText(265, 208, mod.DocumentoCatastale, true);
                        WriteText(315, 208, mod.Foglio, true);
                        WriteText(375, 208, mod.ParticellaA, true);
                        WriteText(445, 208, mod.ParticellaB, true);
                        WriteText(510, 208, mod.Subalterno, true);



                        WriteText(295, 243, $"{mod.DataDomandaAccatastamento:dd}", mod.DataDomandaAccatastamento != null);
                        WriteText(318, 243, $"{mod.DataDomandaAccatastamento:MM}", mod.DataDomandaAccatastamento != null);
                        WriteText(340, 243, $"{mod.DataDomandaAccatastamento:yyyy}", mod.DataDomandaAccatastamento != null);
                        WriteText(418, 243, mod.NumeroDomandaAccatastamento, true);
                        WriteText(520, 243, mod.ProvinciaDomandaAccatastamento, true);

                        // Falls back to the VAT number when the row's tax code is empty.
                        WriteText(130, 281, StringUtils.FirstNotNullNotEmpty(riga.CodiceFiscale, riga.PartitaIva), true);
                        WriteText(270, 281, riga.CognomeDenominazione, true);
                        WriteText(130, 317, riga.Nome, true);
                        // "M" only for Maschio and "F" otherwise, with whether Sesso differs from
                        // Nessuno passed as the last argument.
                        WriteText(270, 317, riga.Sesso == Model.Anagrafiche.Sesso.Maschio ? "M" : "F", riga.Sesso != Model.Anagrafiche.Sesso.Nessuno);
                        WriteText(290, 317, $"{riga.DataNascita:dd}", riga.DataNascita != null);
                        WriteText(310, 317, $"{riga.DataNascita:MM}", riga.DataNascita != null);
                        WriteText(335, 317, $"{riga.DataNascita:yyyy}", riga.DataNascita != null);
                        WriteText(370, 317, riga.ComuneNascita, true);
                        WriteText(540, 317, riga.ProvinciaNascita, true);
                        // The amount is right-aligned at x = 200 and formatted with grouping and
                        // no decimals, for example 1500 shows as "€ 1,500" under a culture that
                        // uses a comma separator.
                        WriteText(200, 352 + offset, $"{riga.Importo:€ #,##0}", PdfTextAlign.Right, true);
                    }
                    else
                    {
                        // Later slots step 71 points down from y = 377. For SP, idx 4 gives 377 +
                        // 3 * 71 = 590; for PF, idx 2 gives 377 + 71 + 12 = 460.
                        int row = 377 + ((idx % cRows - 1) * (71)) + offset;

                        WriteText(130, row, StringUtils.FirstNotNullNotEmpty(riga.CodiceFiscale, riga.PartitaIva), true);
                        WriteText(270, row, riga.CognomeDenominazione, true);
                        // Within a slot, the name, sex, birth-date and birthplace line is 25
                        // points lower and the amount 48 points lower.
                        WriteText(130, row + 25, riga.Nome, true);

                        WriteText(270, row + 25, riga.Sesso == Model.Anagrafiche.Sesso.Maschio ? "M" : "F", riga.Sesso != Model.Anagrafiche.Sesso.Nessuno);

                        WriteText(290, row + 25, $"{riga.DataNascita:dd}", riga.DataNascita != null);
                        WriteText(310, row + 25, $"{riga.DataNascita:MM}", riga.DataNascita != null);
                        WriteText(335, row + 25, $"{riga.DataNascita:yyyy}", riga.DataNascita != null);

                        WriteText(370, row + 25, riga.ComuneNascita, true);
                        WriteText(540, row + 25, riga.ProvinciaNascita, true);

                        WriteText(200, row + 48, $"{riga.Importo:€ #,##0}", PdfTextAlign.Right, true);
                    }
                }
            }
            // TempFileName, returned after Save, is the path the caller uses to reach the
            // generated PDF.
            Save();
            return TempFileName;
        }
    }
}
