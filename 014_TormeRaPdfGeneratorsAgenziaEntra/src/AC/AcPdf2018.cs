/*
 * Fills one page image of an AC form for a ModelloAc and saves it as a PDF, using the 2018
 * background images. GeneraPdf opens a document on the base generator, draws a background chosen
 * by the form type, and then writes text at fixed coordinates. Four small switches supply the
 * settings for each type: the image, the vertical shift, the horizontal shift of the identifier,
 * and how many entries fit on a page. Entries are sorted and spread across pages. The header block
 * is written again on every page.
 */
using System.Linq;
using TormeRa.Common.Utils;
using TormeRa.Model.AgenziaEntrate.AC;

namespace TormeRa.PdfGenerators.AgenziaEntrate.AC
{
    public class AcPdf2018 : BasePDFGenerator, IAcPdfWriter
    {
        /// <summary>
        /// The folder path ends with a separator, so each property below joins it directly, for
        /// example to &lt;DirectorySfondi&gt;\AC\2018\01_PF.PNG.
        /// </summary>
        string BASE_IMAGE_FOLDER = System.IO.Path.Combine(PdfTools.DirectorySfondi, @"AC\2018\");
        string P01_SP => $"{BASE_IMAGE_FOLDER}{"01"}_SP.PNG";
        string P01_PF => $"{BASE_IMAGE_FOLDER}{"01"}_PF.PNG";
        string P01_SC => $"{BASE_IMAGE_FOLDER}{"01"}_SC.PNG";


        /// <summary>
        /// An enum value that is not listed falls through to the PF image, and the three helpers
        /// below use the same PF default.
        /// </summary>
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
        /// Vertical shift added to every entry position: PF entries sit 12 units lower, while SC
        /// and SP entries sit at the base positions.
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
        /// Subtracted from x = 328 where the identifier is drawn, so PF starts at 256 and SC and SP
        /// start at 328.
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
        /// Entries per page, which sets the page breaks in GeneraPdf: PF holds 6, SC holds 7 and SP
        /// holds 5.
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
        /// PF takes the first value that is not empty from the administrator's codice fiscale, the
        /// studio's codice fiscale and the studio's partita IVA. Amministratore may be null, which
        /// the ?. handles. SC and SP use the studio's partita IVA directly.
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
        /// Depends on CreateDocument running first, because every later write goes to the base
        /// generator's current page. The returned path is the base class's TempFileName.
        /// </summary>
        public string GeneraPdf(ModelloAc mod, ModelloAcTipoPdf tipoPdf)
        {
            CreateDocument();
            AddBackgroundImage(GetImage(tipoPdf));
            var offset = GetOffset(tipoPdf);
            var rows = GetRows(tipoPdf);
            var cf = GetCf(tipoPdf, mod);

            // With no entries, only the header is written, so the result has exactly one page.
            if (mod.Righe.Count == 0)
            {
                WriteChar(328 - GetOffsetCf(tipoPdf), 75, cf, 14.5, 0, true);

                WriteText(130, 170, mod.CodiceFiscale);
                WriteText(270, 170, mod.Denominazione);

                WriteText(172, 208, mod.CodiceComune);
                WriteText(234, 208, mod.TipoCatasto);
                WriteText(265, 208, mod.DocumentoCatastale);
                WriteText(315, 208, mod.Foglio);
                WriteText(375, 208, mod.ParticellaA);
                WriteText(445, 208, mod.ParticellaB);
                WriteText(510, 208, mod.Subalterno);

                // The date is split into day, month and year cells, and each call is passed
                // whether the date has a value.
                WriteText(295, 243, $"{mod.DataDomandaAccatastamento:dd}", mod.DataDomandaAccatastamento.HasValue);
                WriteText(318, 243, $"{mod.DataDomandaAccatastamento:MM}", mod.DataDomandaAccatastamento.HasValue);
                WriteText(340, 243, $"{mod.DataDomandaAccatastamento:yyyy}", mod.DataDomandaAccatastamento.HasValue);

                WriteText(418, 243, mod.NumeroDomandaAccatastamento);
                WriteText(520, 243, mod.ProvinciaDomandaAccatastamento);
            }
            else
            {
                // Sorting by CognomeDenominazione and then Nome makes page placement independent
                // of input order. ToList allows access by index below.
                var righe = mod.Righe.OrderBy(x => x.CognomeDenominazione).ThenBy(x => x.Nome).ToList();
                for (int i = 0; i < righe.Count; i++)
                {
                    var riga = righe[i];
                    // This test is true for the first entry on each page. With PF, that is i = 0,
                    // 6, 12, and so on.
                    if (i % rows == 0)
                    {
                        //se nuova pagina
                        if (i != 0)
                        {
                            // The first page already has its background, so only later pages add a
                            // page and a new background before the header is written again.
                            AddPage();
                            AddBackgroundImage(GetImage(tipoPdf));
                        }

                        WriteChar(328 - GetOffsetCf(tipoPdf), 75, cf, 14.5, 0, true);

                        WriteText(130, 170, mod.CodiceFiscale);
                        WriteText(270, 170, mod.Denominazione);

                        WriteText(172, 208, mod.CodiceComune);
                        WriteText(234, 208, mod.TipoCatasto);
                        WriteText(265, 208, mod.DocumentoCatastale);
                        WriteText(315, 208, mod.Foglio);
                        WriteText(375, 208, mod.ParticellaA);
                        WriteText(445, 208, mod.ParticellaB);
                        WriteText(510, 208, mod.Subalterno);

                        WriteText(295, 243, $"{mod.DataDomandaAccatastamento:dd}", mod.DataDomandaAccatastamento.HasValue);
                        WriteText(318, 243, $"{mod.DataDomandaAccatastamento:MM}", mod.DataDomandaAccatastamento.HasValue);
                        WriteText(340, 243, $"{mod.DataDomandaAccatastamento:yyyy}", mod.DataDomandaAccatastamento.HasValue);

                        WriteText(418, 243, mod.NumeroDomandaAccatastamento);
                        WriteText(520, 243, mod.ProvinciaDomandaAccatastamento);



                        // The first entry on a page uses fixed slot coordinates. The identifier
                        // falls back from CodiceFiscale to PartitaIva.
                        WriteText(130, 281, StringUtils.FirstNotNullNotEmpty(riga.CodiceFiscale, riga.PartitaIva));
                        WriteText(270, 281, riga.CognomeDenominazione);

                        WriteText(130, 317, riga.Nome);
                        // Writes "M" for Maschio and "F" for every other value, and passes a flag
                        // that is false when Sesso is Nessuno.
                        WriteText(270, 317, riga.Sesso == Model.Anagrafiche.Sesso.Maschio ? "M" : "F", riga.Sesso != Model.Anagrafiche.Sesso.Nessuno);
                        WriteText(290, 317, $"{riga.DataNascita:dd}", riga.DataNascita.HasValue);
                        WriteText(310, 317, $"{riga.DataNascita:MM}", riga.DataNascita.HasValue);
                        WriteText(335, 317, $"{riga.DataNascita:yyyy}", riga.DataNascita.HasValue);
                        WriteText(370, 317, riga.ComuneNascita);
                        WriteText(540, 317, riga.ProvinciaNascita);

                        // The amount is formatted with a euro sign, no decimals and group
                        // separators, and drawn at y = 352 + offset, which is 364 for PF.
                        WriteText(200, 352 + offset, $"{riga.Importo:€ #,##0}", PdfTextAlign.Right, true);
                    }
                    else
                    {
                        // Later slots start at 377 and are 71 units apart. For PF (offset 12), i =
                        // 1 gives 389 and i = 5 gives 673. For SC, i % 7 = 6 gives 732.
                        var firstLine = 377 + (i % rows - 1) * 71 + offset;
                        WriteText(130, firstLine, StringUtils.FirstNotNullNotEmpty(riga.CodiceFiscale, riga.PartitaIva));
                        WriteText(270, firstLine, riga.CognomeDenominazione);

                        // The name and birth line sits 25 units below the slot's top line, and the
                        // amount sits 48 units below it.
                        WriteText(130, firstLine + 25, riga.Nome);
                        WriteText(270, firstLine + 25, riga.Sesso == Model.Anagrafiche.Sesso.Maschio ? "M" : "F", riga.Sesso != Model.Anagrafiche.Sesso.Nessuno);
                        WriteText(290, firstLine + 25, $"{riga.DataNascita:dd}", riga.DataNascita.HasValue);
                        WriteText(310, firstLine + 25, $"{riga.DataNascita:MM}", riga.DataNascita.HasValue);
                        WriteText(335, firstLine + 25, $"{riga.DataNascita:yyyy}", riga.DataNascita.HasValue);
                        WriteText(370, firstLine + 25, riga.ComuneNascita);
                        WriteText(540, firstLine + 25, riga.ProvinciaNascita);

                        WriteText(200, firstLine + 48, $"{riga.Importo:€ #,##0}", PdfTextAlign.Right, true);
                    }
                }
            }

            // The document is saved before the path is returned, so the caller gets a finished
            // file.
            Save();
            return TempFileName;
        }



    }
}
