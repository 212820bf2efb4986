/*
 * Fills a ModelloAc form as a PDF whose background images come from a folder chosen by the
 * reference year passed to the constructor, in one of three layouts chosen by ModelloAcTipoPdf
 * (PF, SC, SP); any other value uses PF. GeneraPdf reads the layout's image, shifts, rows per page
 * and header code from the private helpers. It then places the header and each row of mod.Righe at
 * absolute positions, starting a new page with the same background when the current one is full.
 * The document is created first and saved last, and the base class's TempFileName is returned.
 */
using BitMiracle.Docotic.Pdf;

using TormeRa.Common.Utils;
using TormeRa.Model.AgenziaEntrate.AC;
using TormeRa.Model.Condomini;
using System.IO;
using System.Linq;

using Condominio = TormeRa.Model.Condomini.Condominio;

namespace TormeRa.PdfGenerators.AgenziaEntrate.AC {
    public class AcPdfVersione1 : BasePDFGenerator,  IAcPdfWriter {
        /// <summary>
        /// Only the constructor sets this, and it feeds the background folder path.
        /// </summary>
        private int _annoRiferimento = 0;

        public AcPdfVersione1(int annoRiferimento) {
            this._annoRiferimento = annoRiferimento;
        }
        /// <summary>
        /// Recomputed on each read from the reference year plus one, e.g. 2021 gives the folder
        /// "AC\2022\" under PdfTools.DirectorySfondi; the trailing separator lets the file names
        /// below be appended directly.
        /// </summary>
        private string BASE_IMAGE_FOLDER => Path.Combine(PdfTools.DirectorySfondi, $@"AC\{_annoRiferimento + 1}\");
        private string P01_SP => $"{BASE_IMAGE_FOLDER}{"01"}_SP.PNG";
        private string P01_PF => $"{BASE_IMAGE_FOLDER}{"01"}_PF.PNG";
        private string P01_SC => $"{BASE_IMAGE_FOLDER}{"01"}_SC.PNG";

        /// <summary>
        /// Returns the background for the layout, used both for the first page and for every page
        /// added later.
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
        /// Vertical shift for the amount line of a page's first row and for all later rows: 12 for
        /// PF and unknown values, 0 for SC and SP.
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
        /// Moves the header code left by this amount from x 328, giving 256 for PF and 328 for SC
        /// and SP.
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
        /// Page capacity in rows (PF 6, SC 7, SP 5); GeneraPdf uses it both to decide page breaks
        /// and to compute slot positions.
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
        /// PF picks the first non-null, non-empty value among the administrator's fiscal code
        /// (skipped when there is no Amministratore), the studio's fiscal code and the studio's VAT
        /// number; SC and SP print the studio's VAT number.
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
            // An empty row list still yields a single page carrying just the header fields.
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

                // Day, month and year go into separate boxes, each written with a flag that is
                // false when the date is null.
                WriteText(295, 243, "{0:dd}".With(mod.DataDomandaAccatastamento), mod.DataDomandaAccatastamento != null);
                WriteText(318, 243, "{0:MM}".With(mod.DataDomandaAccatastamento), mod.DataDomandaAccatastamento != null);
                WriteText(340, 243, "{0:yyyy}".With(mod.DataDomandaAccatastamento), mod.DataDomandaAccatastamento != null);

                WriteText(418, 243, mod.NumeroDomandaAccatastamento);
                WriteText(520, 243, mod.ProvinciaDomandaAccatastamento);

            } else {
                // Sorting by surname or name and then by first name fixes the page and slot of
                // every row.
                var max = mod.Righe.OrderBy(x => x.CognomeDenominazione).ThenBy(x => x.Nome).ToList();
                for (int i = 0; i < max.Count; i++) {
                    var m = max[i];
                    // Index 0, num_rows, 2·num_rows and so on take the first slot of a page; SP
                    // with 11 rows starts pages at i = 0, 5 and 10.
                    if (i % num_rows == 0) {
                        // Page one already exists from CreateDocument, so only pages after it are
                        // added here, each with its background.
                        if (i != 0) {
                            AddPage();
                            AddBackgroundImage(GetImage(tipoPdf));
                        }

                        // The header block is rewritten on each page so that every page carries
                        // the full header.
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


                        // The row is identified by its fiscal code, or by its VAT number when the
                        // fiscal code is null or empty.
                        WriteText(130, 281, StringUtils.FirstNotNullNotEmpty(m.CodiceFiscale, m.PartitaIva));
                        WriteText(270, 281, m.CognomeDenominazione);

                        WriteText(130, 317, m.Nome);
                        // Maschio prints "M" and every other value prints "F", and the write is
                        // skipped via the flag when the value is Nessuno.
                        WriteText(270, 317, (m.Sesso == Model.Anagrafiche.Sesso.Maschio ? "M" : "F"), m.Sesso != Model.Anagrafiche.Sesso.Nessuno);
                        WriteText(290, 317, "{0:dd}".With(m.DataNascita), m.DataNascita != null);
                        WriteText(310, 317, "{0:MM}".With(m.DataNascita), m.DataNascita != null);
                        WriteText(335, 317, "{0:yyyy}".With(m.DataNascita), m.DataNascita != null);
                        WriteText(370, 317, m.ComuneNascita);
                        WriteText(540, 317, m.ProvinciaNascita);

                        // The first slot's amount is right-aligned at x 200 and y 352 plus the
                        // layout shift.
                        WriteText(200, 352 + offset, "{0:€ #,##0}".With(m.Importo), PdfTextAlign.Right);
                    } else {
                        // Slots after the first are 71 apart starting at 377 plus the shift; for
                        // SC at i = 3, i % 7 = 3 gives 377 + 2·71 + 0 = 519.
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

                        // Within a slot the name line is 25 below the identifier line and the
                        // amount 48 below it, right-aligned at x 200.
                        WriteText(200, roffset + 48, "{0:€ #,##0}".With(m.Importo), PdfTextAlign.Right);
                    }
                }
            }


            // After Save writes the document, the method hands back the base class's temporary
            // file path.
            Save();
            return TempFileName;
        }
    }
}
