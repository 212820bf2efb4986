/*
 * Writes one form as a temporary PDF whose background and layout depend on the requested
 * ModelloAcTipoPdf variant. Five small helpers each map PF, SC and SP to one setting: background
 * file, vertical shift, horizontal shift of the top identifier, rows per page, and which
 * identifier is printed. Each helper falls back to the PF setting for any other value. GeneraPdf
 * reads these settings and draws the header block on every page. It then pages the sorted rows:
 * the first row of each page goes under the header, and the rest go into a band of slots 71 units
 * apart. With no rows, a single header-only page is produced.
 */
using System.Linq;
using BitMiracle.Docotic.Pdf;
using TormeRa.Common.Utils;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.AgenziaEntrate.AC;

namespace TormeRa.PdfGenerators.AgenziaEntrate.AC
{
    public class AcPdf2016 : PdfGenerators.BasePDFGenerator, IAcPdfWriter
    {
        /// <summary>
        /// The trailing backslash is needed because the image properties append the file name with
        /// string.Format, not Path.Combine.
        /// </summary>
        string BASE_IMAGE_FOLDER = System.IO.Path.Combine(PdfGenerators.PdfTools.DirectorySfondi, @"AC\2016\");
        /// <summary>
        /// Each property rebuilds its path on access, for example the folder followed by 01_SP.PNG.
        /// </summary>
        string P01_SP { get { return string.Format("{0}{1}_SP.PNG", BASE_IMAGE_FOLDER,"01"); } }
        string P01_PF { get { return string.Format("{0}{1}_PF.PNG", BASE_IMAGE_FOLDER,"01"); } }
        string P01_SC { get { return string.Format("{0}{1}_SC.PNG", BASE_IMAGE_FOLDER,"01"); } }

        string GetImage(ModelloAcTipoPdf tipoPdf)
        {
            switch (tipoPdf)
            {
                case ModelloAcTipoPdf.PF:
                    return P01_PF;
                case ModelloAcTipoPdf.SC:
                    return P01_SC;
                case ModelloAcTipoPdf.SP:
                    return P01_SP;
            }

            return P01_PF;
        }



        /// <summary>
        /// Vertical shift added to the first row's amount line and to every lower slot: 12 for PF,
        /// 0 for SC and SP. The first row's name and birth lines at y 281 and 317 do not move.
        /// </summary>
        int GetOffset(ModelloAcTipoPdf tipoPdf)
        {
            switch (tipoPdf)
            {
                case ModelloAcTipoPdf.PF:
                    return 12;
                case ModelloAcTipoPdf.SC:
                    return 0;
                case ModelloAcTipoPdf.SP:
                    return 0;
            }

            return 12;
        }

        /// <summary>
        /// Subtracted from x 328, where the top identifier starts. PF therefore writes it at 256,
        /// and SC and SP at 328.
        /// </summary>
        int GetOffsetCf(ModelloAcTipoPdf tipoPdf)
        {
            switch (tipoPdf)
            {
                case ModelloAcTipoPdf.PF:
                    return 72;
                case ModelloAcTipoPdf.SC:
                    return 0;
                case ModelloAcTipoPdf.SP:
                    return 0;
            }

            return 72;
        }
        
        /// <summary>
        /// Rows per page, which drives both the page breaks and the number of slots. With SC's 7,
        /// indexes 0, 7 and 14 open pages, and slots 1 to 6 fill the lower band.
        /// </summary>
        int GetRows(ModelloAcTipoPdf tipoPdf)
        {
            switch (tipoPdf)
            {
                case ModelloAcTipoPdf.PF:
                    return 6;
                case ModelloAcTipoPdf.SC:
                    return 7;
                case ModelloAcTipoPdf.SP:
                    return 5;
            }

            return 6;
        }
        /// <summary>
        /// Picks the top identifier. For PF, the administrator's CodiceFiscale is tried first, and
        /// the null-conditional covers a missing Amministratore; the studio's CodiceFiscale and
        /// then its PartitaIva follow, in that order. SC and SP print the studio's PartitaIva
        /// directly.
        /// </summary>
        string GetCf(ModelloAcTipoPdf tipoPdf, ModelloAc mod)
        {
            switch (tipoPdf)
            {
                case ModelloAcTipoPdf.PF:
                    return StringUtils.FirstNotNullNotEmpty(mod.Condominio.Amministratore?.CodiceFiscale, mod.Condominio.Studio.CodiceFiscale, mod.Condominio.Studio.PartitaIva);
                case ModelloAcTipoPdf.SC:
                    return mod.Condominio.Studio.PartitaIva;
                case ModelloAcTipoPdf.SP:
                    return mod.Condominio.Studio.PartitaIva;
            }

            return StringUtils.FirstNotNullNotEmpty(mod.Condominio.Amministratore?.CodiceFiscale, mod.Condominio.Studio.CodiceFiscale, mod.Condominio.Studio.PartitaIva);
        }

        /// <summary>
        /// Offset, rows and identifier are computed once and reused on every page. GetImage and
        /// GetOffsetCf are called again each time a page's header is drawn.
        /// </summary>
        public string GeneraPdf(ModelloAc mod, ModelloAcTipoPdf tipoPdf)
        {
            CreateDocument();
            AddBackgroundImage(GetImage(tipoPdf));
            var offset = GetOffset(tipoPdf);
            var rows = GetRows(tipoPdf);
            var cf = GetCf(tipoPdf, mod);
            // With no rows, only the header is written, on the page already created.
            if (mod.Righe.Count == 0)
            {
                WriteChar(328-GetOffsetCf(tipoPdf), 75, cf, 14.5, 0, true);

                WriteText(130, 170, mod.CodiceFiscale, true);
                WriteText(270, 170, mod.Denominazione, true);

                WriteText(172, 208, mod.CodiceComune, true);
                WriteText(234, 208, mod.TipoCatasto, true);
                WriteText(265, 208, mod.DocumentoCatastale, true);
                WriteText(315, 208, mod.Foglio, true);
                WriteText(375, 208, mod.ParticellaA, true);
                WriteText(445, 208, mod.ParticellaB, true);
                WriteText(510, 208, mod.Subalterno, true);

                // A missing date formats to empty strings. HasValue goes in as the flag for each
                // of the three parts.
                WriteText(295, 243, string.Format("{0:dd}", mod.DataDomandaAccatastamento), mod.DataDomandaAccatastamento.HasValue);
                WriteText(318, 243, string.Format("{0:MM}", mod.DataDomandaAccatastamento), mod.DataDomandaAccatastamento.HasValue);
                WriteText(340, 243, string.Format("{0:yyyy}", mod.DataDomandaAccatastamento), mod.DataDomandaAccatastamento.HasValue);
                WriteText(418, 243, mod.NumeroDomandaAccatastamento, true);
                WriteText(520, 243, mod.ProvinciaDomandaAccatastamento, true);
            }
            else
            {
                // Ordering by CognomeDenominazione and then Nome fixes which row lands on which
                // page. The list gives index access for the slot arithmetic.
                var ll = mod.Righe.OrderBy(x => x.CognomeDenominazione).ThenBy(x => x.Nome).ToList();
                for (int i = 0; i < ll.Count; i++)
                {
                    var riga = ll[i];
                    // An index divisible by rows opens a page. Page one already exists, so AddPage
                    // and a fresh background happen only from the second page on. After that, the
                    // header block is redrawn and this row takes the slot under it.
                    if ((i % rows)==0)
                    {
                        if (i != 0)
                        {
                            AddPage();
                            AddBackgroundImage(GetImage(tipoPdf));
                        }
                        WriteChar(328-GetOffsetCf(tipoPdf), 75, cf, 14.5, 0, true);


                        WriteText(130, 170, mod.CodiceFiscale, true);
                        WriteText(270, 170, mod.Denominazione, true);

                        WriteText(172, 208, mod.CodiceComune, true);
                        WriteText(234, 208, mod.TipoCatasto, true);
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
                        // Anything but Maschio prints F. The flag is false when Sesso is Nessuno.
                        WriteText(270, 317, riga.Sesso == Sesso.Maschio ? "M" : "F", riga.Sesso != Sesso.Nessuno);
                        WriteText(290, 317, string.Format("{0:dd}", riga.DataNascita), riga.DataNascita.HasValue);
                        WriteText(310, 317, string.Format("{0:MM}", riga.DataNascita), riga.DataNascita.HasValue);
                        WriteText(335, 317, string.Format("{0:yyyy}", riga.DataNascita), riga.DataNascita.HasValue);
                        WriteText(370, 317, riga.ComuneNascita, true);
                        WriteText(540, 317, riga.ProvinciaNascita, true);

                        // The first slot's amount moves by offset: y 364 for PF, 352 for SC and
                        // SP. The format gives a euro sign, grouped thousands and no decimals.
                        WriteText(200, 352 +offset, string.Format("{0:€ #,##0}", riga.Importo), PdfTextAlign.Right, true);
                    }
                    else
                    {
                        // Lower slots start at 377 plus offset and step by 71. For PF, i=5 gives
                        // 377+4*71+12 = 673, with names at 698 and the amount at 721. For SP, i=4
                        // gives 590.
                        var op = 377 + (((i % rows) - 1) * 71) + offset;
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

            // Saved first, so the returned TempFileName points at the completed document.
            Save();
            return this.TempFileName;
        }
    }
}
