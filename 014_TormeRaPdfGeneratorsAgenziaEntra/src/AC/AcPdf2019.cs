/*
 * Builds the same AC form PDF as AcPdf2018, with identical coordinates, page sizes and fallbacks,
 * but draws the 2019 background images. GeneraPdf calls CreateDocument and adds the background for
 * the chosen type. It reads the shift, the entries per page and the identifier from the helper
 * switches, writes the header and the sorted entries, and returns the saved file's path. Entries
 * that overflow a page start a new page with the same background and a repeated header.
 */
using System.Linq;
using TormeRa.Common.Utils;
using TormeRa.Model.AgenziaEntrate.AC;

namespace TormeRa.PdfGenerators.AgenziaEntrate.AC
{
    public class AcPdf2019 : BasePDFGenerator, IAcPdfWriter
    {
        /// <summary>
        /// The trailing separator lets the image properties append file names directly, giving
        /// &lt;DirectorySfondi&gt;\AC\2019\01_SC.PNG for SC.
        /// </summary>
        string BASE_IMAGE_FOLDER = System.IO.Path.Combine(PdfTools.DirectorySfondi, @"AC\2019\");
        string P01_SP => $"{BASE_IMAGE_FOLDER}{"01"}_SP.PNG";
        string P01_PF => $"{BASE_IMAGE_FOLDER}{"01"}_PF.PNG";
        string P01_SC => $"{BASE_IMAGE_FOLDER}{"01"}_SC.PNG";


        /// <summary>
        /// SP, SC and PF each map to their own image. Any other value uses the PF image.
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
        /// PF shifts entry rows down by 12. SC and SP add nothing, and an unlisted value behaves
        /// like PF.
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
        /// The identifier's x is 328 minus this value: 256 for PF, 328 for SC and SP.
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
        /// Page capacity for each type. With SP (5 per page), entries 0 to 4 fill page one and
        /// entry 5 opens page two.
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
        /// Only PF, and unlisted values, fall back through the administrator's codice fiscale, the
        /// studio's codice fiscale and then the partita IVA. SC and SP take the studio's partita
        /// IVA.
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
        /// Each call starts a new document with CreateDocument, so the page and file state comes
        /// from the base generator.
        /// </summary>
        public string GeneraPdf(ModelloAc mod, ModelloAcTipoPdf tipoPdf)
        {
            CreateDocument();
            AddBackgroundImage(GetImage(tipoPdf));
            var offset = GetOffset(tipoPdf);
            var rows = GetRows(tipoPdf);
            var cf = GetCf(tipoPdf, mod);

            // An empty Righe list produces a single page containing only the identifier and the
            // property data.
            if (mod.Righe.Count == 0)
            {
                // The identifier is placed with WriteChar at y = 75, with x depending on the form
                // type.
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
            }
            else
            {
                // Entries are ordered by CognomeDenominazione and then Nome before being laid out.
                var righe = mod.Righe.OrderBy(x => x.CognomeDenominazione).ThenBy(x => x.Nome).ToList();
                for (int i = 0; i < righe.Count; i++)
                {
                    var riga = righe[i];
                    // The remainder of the index divided by the page size gives the slot. A
                    // remainder of 0 opens a page and uses the first-slot layout.
                    if (i % rows == 0)
                    {
                        //se nuova pagina
                        if (i != 0)
                        {
                            AddPage();
                            AddBackgroundImage(GetImage(tipoPdf));
                        }

                        // The identifier and property block are repeated on each page.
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



                        // The first slot's rows sit at y = 281 and 317, and its amount at 352 +
                        // offset.
                        WriteText(130, 281, StringUtils.FirstNotNullNotEmpty(riga.CodiceFiscale, riga.PartitaIva));
                        WriteText(270, 281, riga.CognomeDenominazione);

                        WriteText(130, 317, riga.Nome);
                        // Anything other than Maschio prints "F". The flag argument is false for
                        // Nessuno.
                        WriteText(270, 317, riga.Sesso == Model.Anagrafiche.Sesso.Maschio ? "M" : "F", riga.Sesso != Model.Anagrafiche.Sesso.Nessuno);
                        WriteText(290, 317, $"{riga.DataNascita:dd}", riga.DataNascita.HasValue);
                        WriteText(310, 317, $"{riga.DataNascita:MM}", riga.DataNascita.HasValue);
                        WriteText(335, 317, $"{riga.DataNascita:yyyy}", riga.DataNascita.HasValue);
                        WriteText(370, 317, riga.ComuneNascita);
                        WriteText(540, 317, riga.ProvinciaNascita);

                        WriteText(200, 352 + offset, $"{riga.Importo:€ #,##0}", PdfTextAlign.Right, true);
                    }
                    else
                    {
                        // Slot k = i % rows (k ≥ 1) starts at 377 + (k − 1) × 71 + offset. For SP,
                        // k = 4 gives 590, with the amount at 638.
                        var firstLine = 377 + (i % rows - 1) * 71 + offset;
                        WriteText(130, firstLine, StringUtils.FirstNotNullNotEmpty(riga.CodiceFiscale, riga.PartitaIva));
                        WriteText(270, firstLine, riga.CognomeDenominazione);

                        WriteText(130, firstLine + 25, riga.Nome);
                        WriteText(270, firstLine + 25, riga.Sesso == Model.Anagrafiche.Sesso.Maschio ? "M" : "F", riga.Sesso != Model.Anagrafiche.Sesso.Nessuno);
                        WriteText(290, firstLine + 25, $"{riga.DataNascita:dd}", riga.DataNascita.HasValue);
                        WriteText(310, firstLine + 25, $"{riga.DataNascita:MM}", riga.DataNascita.HasValue);
                        WriteText(335, firstLine + 25, $"{riga.DataNascita:yyyy}", riga.DataNascita.HasValue);
                        WriteText(370, firstLine + 25, riga.ComuneNascita);
                        WriteText(540, firstLine + 25, riga.ProvinciaNascita);

                        // The amount is right-aligned at x = 200, shown in euro with no decimal
                        // digits.
                        WriteText(200, firstLine + 48, $"{riga.Importo:€ #,##0}", PdfTextAlign.Right, true);
                    }
                }
            }

            // Save writes the document, and TempFileName is then returned to the caller.
            Save();
            return TempFileName;
        }



    }
}
