/*
 * Renders a ModelloAc into a PDF by writing its values at fixed coordinates over a background
 * image, using one of three layouts picked by ModelloAcTipoPdf (PF, SC, SP), with any other value
 * treated as PF. GeneraPdf asks the Get* helpers for the layout's image, vertical shift,
 * header-code shift, rows per page and header code. It then writes the header and the sorted rows
 * of mod.Righe, opening a new page with the same background whenever a page is full.
 * CreateDocument must come before any write and Save after the last one, and the result is the
 * base class's TempFileName.
 */
using BitMiracle.Docotic.Pdf;

using TormeRa.Common.Utils;
using TormeRa.Model.AgenziaEntrate.AC;
using System.IO;
using System.Linq;


namespace TormeRa.PdfGenerators.AgenziaEntrate.AC {
    public class AcPdf2022 : BasePDFGenerator,  IAcPdfWriter {
        /// <summary>
        /// Built once when the object is created, with a trailing separator so the file names below
        /// can be appended directly.
        /// </summary>
        private string BASE_IMAGE_FOLDER = System.IO.Path.Combine(PdfTools.DirectorySfondi, @"AC\2022\");

        private string P01_SP => $"{BASE_IMAGE_FOLDER}{"01"}_SP.PNG";
        private string P01_PF => $"{BASE_IMAGE_FOLDER}{"01"}_PF.PNG";
        private string P01_SC => $"{BASE_IMAGE_FOLDER}{"01"}_SC.PNG";

        /// <summary>
        /// Maps the layout to its first-page background; the same image is reused for every extra
        /// page.
        /// </summary>
        private string GetImage(ModelloAcTipoPdf tipoPdf) {
            switch (tipoPdf) {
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
        /// Extra vertical shift, in the same units as the WriteText coordinates, added to every
        /// row's amount line and every later row on the page; only the PF layout moves them down,
        /// by 12.
        /// </summary>
        private int GetOffset(ModelloAcTipoPdf tipoPdf) {
            switch (tipoPdf) {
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
        /// Amount subtracted from the header code's x position: PF writes it at 328 - 72 = 256, SC
        /// and SP at 328.
        /// </summary>
        private int GetOffsetCf(ModelloAcTipoPdf tipoPdf) {
            switch (tipoPdf) {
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
        /// Rows that fit on one page: 6 for PF, 7 for SC, 5 for SP; the pagination in GeneraPdf
        /// depends on this value.
        /// </summary>
        private int GetRows(ModelloAcTipoPdf tipoPdf) {
            switch (tipoPdf) {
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
        /// For PF, takes the first value that is neither null nor empty from the administrator's
        /// fiscal code (skipped when Amministratore is null), the studio's fiscal code and the
        /// studio's VAT number; SC and SP use only the studio's VAT number.
        /// </summary>
        private string GetCf(ModelloAcTipoPdf tipoPdf, ModelloAc mod) {
            switch (tipoPdf) {
                case ModelloAcTipoPdf.PF:
                    return
                        StringUtils.FirstNotNullNotEmpty(
                            mod.Condominio.Amministratore?.CodiceFiscale,
                            mod.Condominio.Studio.CodiceFiscale,
                            mod.Condominio.Studio.PartitaIva);
                case ModelloAcTipoPdf.SC:
                    return mod.Condominio.Studio.PartitaIva;
                case ModelloAcTipoPdf.SP:
                    return mod.Condominio.Studio.PartitaIva;
                default:
                    return 
                        StringUtils.FirstNotNullNotEmpty(
                            mod.Condominio.Amministratore?.CodiceFiscale,
                            mod.Condominio.Studio.CodiceFiscale,
                            mod.Condominio.Studio.PartitaIva);
            }
        }
        public string GeneraPdf(ModelloAc mod, ModelloAcTipoPdf tipoPdf) {
            CreateDocument();
            AddBackgroundImage(GetImage(tipoPdf));

            int offset = GetOffset(tipoPdf);
            int num_rows = GetRows(tipoPdf);
            var cfOffset = GetOffsetCf(tipoPdf);
            string cf = GetCf(tipoPdf, mod);
            // With no rows, one page is produced that holds only the header block.
            if (mod.Righe.Count == 0) {
                WriteChar(328 - cfOffset, 75, cf, 14.5, 0, true);
                WriteText(130, 170, mod.CodiceFiscale);
                WriteText(270, 170, mod.Denominazione);

                WriteText(172, 208, mod.CodiceComune);
                WriteText(234, 208, mod.TipoCatasto);
                WriteText(265, 208, mod.DocumentoCatastale);

                WriteText(315, 208, mod.Foglio);
                WriteText(375, 208, mod.ParticellaA);
                WriteText(445, 208, mod.ParticellaB);
                WriteText(510, 208, mod.Subalterno);

                // The three date parts are written with a flag that is true only when the date is
                // set, so an absent date has the same condition on each part.
                WriteText(295, 243, "{0:dd}".With(mod.DataDomandaAccatastamento), mod.DataDomandaAccatastamento != null);
                WriteText(318, 243, "{0:MM}".With(mod.DataDomandaAccatastamento), mod.DataDomandaAccatastamento != null);
                WriteText(340, 243, "{0:yyyy}".With(mod.DataDomandaAccatastamento), mod.DataDomandaAccatastamento != null);

                WriteText(418, 243, mod.NumeroDomandaAccatastamento);
                WriteText(520, 243, mod.ProvinciaDomandaAccatastamento);

            } else {
                // Rows are ordered by surname or name, then by first name; this order decides
                // which page and slot each row gets.
                var max = mod.Righe.OrderBy(x => x.CognomeDenominazione).ThenBy(x => x.Nome).ToList();
                for (int i = 0; i < max.Count; i++) {
                    var m = max[i];
                    // The first row of each page sits in a fixed slot right under the header, so a
                    // page starts whenever i is a multiple of num_rows, e.g. PF with 13 rows
                    // starts pages at i = 0, 6 and 12.
                    if (i % num_rows == 0) {
                        // CreateDocument and the first background already supply page one, so a
                        // page is added only from the second page on.
                        if (i != 0) {
                            AddPage();
                            AddBackgroundImage(GetImage(tipoPdf));
                        }

                        // Every page repeats the whole header block, which keeps each page
                        // readable on its own.
                        WriteChar(328 - cfOffset, 75, cf, 14.5, 0, true);
                        WriteText(130, 170, mod.CodiceFiscale);
                        WriteText(270, 170, mod.Denominazione);

                        WriteText(172, 208, mod.CodiceComune);
                        WriteText(234, 208, mod.TipoCatasto);
                        WriteText(265, 208, mod.DocumentoCatastale);

                        WriteText(315, 208, mod.Foglio);
                        WriteText(375, 208, mod.ParticellaA);
                        WriteText(445, 208, mod.ParticellaB);
                        WriteText(510, 208, mod.Subalterno);

                        WriteText(295, 243, "{0:dd}".With(mod.DataDomandaAccatastamento), mod.DataDomandaAccatastamento != null);
                        WriteText(318, 243, "{0:MM}".With(mod.DataDomandaAccatastamento), mod.DataDomandaAccatastamento != null);
                        WriteText(340, 243, "{0:yyyy}".With(mod.DataDomandaAccatastamento), mod.DataDomandaAccatastamento != null);

                        WriteText(418, 243, mod.NumeroDomandaAccatastamento);
                        WriteText(520, 243, mod.ProvinciaDomandaAccatastamento);


                        // Prints the row's fiscal code or, when that is null or empty, its VAT
                        // number.
                        WriteText(130, 281, StringUtils.FirstNotNullNotEmpty(m.CodiceFiscale, m.PartitaIva));
                        WriteText(270, 281, m.CognomeDenominazione);

                        WriteText(130, 317, m.Nome);
                        // Any sex other than Maschio prints "F", and nothing is written when it is
                        // Nessuno.
                        WriteText(270, 317, (m.Sesso == Model.Anagrafiche.Sesso.Maschio ? "M" : "F"), m.Sesso != Model.Anagrafiche.Sesso.Nessuno);
                        WriteText(290, 317, "{0:dd}".With(m.DataNascita), m.DataNascita != null);
                        WriteText(310, 317, "{0:MM}".With(m.DataNascita), m.DataNascita != null);
                        WriteText(335, 317, "{0:yyyy}".With(m.DataNascita), m.DataNascita != null);
                        WriteText(370, 317, m.ComuneNascita);
                        WriteText(540, 317, m.ProvinciaNascita);

                        // The amount is right-aligned at x 200, at 352 plus the layout shift, so
                        // 364 for PF.
                        WriteText(200, 352 + offset, "{0:€ #,##0}".With(m.Importo), PdfTextAlign.Right);
                    } else {
                        // Later slots are 71 units apart, counted from slot 1; for PF at i = 8, i
                        // % 6 = 2 gives 377 + 71 + 12 = 460, and the last slot (i % 6 = 5) lands
                        // at 673.
                        var roffset = 377 + ((i % num_rows - 1) * 71) + offset;

                        WriteText(130, roffset, StringUtils.FirstNotNullNotEmpty(m.CodiceFiscale, m.PartitaIva));
                        WriteText(270, roffset, m.CognomeDenominazione);

                        WriteText(130, roffset + 25, m.Nome);
                        WriteText(270, roffset + 25, m.Sesso == Model.Anagrafiche.Sesso.Maschio ? "M" : "F", m.Sesso != Model.Anagrafiche.Sesso.Nessuno);
                        WriteText(290, roffset + 25, "{0:dd}".With(m.DataNascita), m.DataNascita != null);
                        WriteText(310, roffset + 25, "{0:MM}".With(m.DataNascita), m.DataNascita != null);
                        WriteText(335, roffset + 25, "{0:yyyy}".With(m.DataNascita), m.DataNascita != null);
                        WriteText(370, roffset + 25, m.ComuneNascita);
                        WriteText(540, roffset + 25, m.ProvinciaNascita);

                        // The name line is 25 below the slot's top and the amount 48 below it.
                        WriteText(200, roffset + 48, "{0:€ #,##0}".With(m.Importo), PdfTextAlign.Right);
                    }
                }
            }


            // Saving closes out the writes, and the base class's temporary file path is returned
            // to the caller.
            Save();
            return TempFileName;
        }
    }
}
