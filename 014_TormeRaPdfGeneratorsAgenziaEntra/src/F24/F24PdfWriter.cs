/*
 * Draws an F24 payment form as a three-page PDF by writing the model's values at fixed coordinates
 * over a background image for each page. GeneraPdf relies on the base class's document state:
 * CreateDocument first, then AddPage before each later page, then Save, and finally it returns
 * TempFileName. CompilaPagina writes the same data on every page: the bank and condominium header,
 * then six sections of rows with a totals line under each, then the grand total, the payment date
 * and, on the first page only, the IBAN. Within each section, rows start at a fixed y and move
 * down 12 units per row; the number of rows is not limited here.
 */
using TormeRa.Common;
using TormeRa.Common.Extensions;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Pagamenti.F24;
using DevExpress.Xpo;
using System.IO;
using System.Linq;

namespace TormeRa.PdfGenerators.AgenziaEntrate.F24 {
    public class F24PdfWriter : BasePDFGenerator {
        /// <summary>
        /// The folder path keeps its trailing backslash because P01 to P03 build file names by
        /// plain string formatting, not Path.Combine; without the backslash the file name would be
        /// appended directly to the folder name.
        /// </summary>
        private string BASE_IMAGE_FOLDER = Path.Combine(PdfTools.DirectorySfondi, @"F24\");

        /// <summary>
        /// For example, P01 gives the F24 folder path followed by 01.PNG, which is the background
        /// of the first page.
        /// </summary>
        private string P01 => string.Format("{0}{1}.PNG", BASE_IMAGE_FOLDER, "01");

        private string P02 => string.Format("{0}{1}.PNG", BASE_IMAGE_FOLDER, "02");
        private string P03 => string.Format("{0}{1}.PNG", BASE_IMAGE_FOLDER, "03");

        /// <summary>
        /// The order of calls matters: each background image is added right after its page is
        /// opened, so the page's text is written after the image. Save runs only after all three
        /// pages are filled, and the returned path is the base class's TempFileName.
        /// </summary>
        public string GeneraPdf(ModelloF24 mod) {
            CreateDocument();

            // PRIMA PAGINA
            AddBackgroundImage(P01);
            // Only the first page passes true, so the IBAN is printed on that page alone.
            CompilaPagina(mod, true);

            // SECONDA PAGINA
            AddPage();
            AddBackgroundImage(P02);
            // The second and third pages repeat the first page's data but leave out the IBAN.
            CompilaPagina(mod);

            // TERZA PAGINA
            AddPage();
            AddBackgroundImage(P03);
            CompilaPagina(mod);

            Save();

            return TempFileName;
        }

        /// <summary>
        /// Coordinates are fixed to the layout of the background images, so moving any field means
        /// changing its x/y here. Every amount is formatted with two decimals.
        /// </summary>
        private void CompilaPagina(ModelloF24 mod, bool aggiungiBanca = false) {
            WriteText(337, 60, mod.ContoCorrente.Istituto, bold: true);
            WriteText(337, 85, $"ABI: {mod.ContoCorrente.Abi} CAB: {mod.ContoCorrente.Cab}", bold: true);

            // The spacing argument of WriteChar differs by field in this method (14.5, 10, 7.25 or
            // 6).
            WriteChar(115, 125, mod.Condominio.CodiceFiscale, 14.5, bold: true);
            WriteText(115, 150, mod.Condominio.DescrizioneEstesa, bold: true);
            WriteText(115, 195, mod.Condominio.IndirizzoFiscaleCorrente.Comune, bold: true);
            WriteChar(331, 195, mod.Condominio.IndirizzoFiscaleCorrente.SiglaProvincia, 14.5, bold: true);
            WriteText(365, 195, mod.Condominio.IndirizzoFiscaleCorrente.StampeViaCivico, bold: true);

            // Erario rows that share tax code, year and instalment are merged into one printed
            // row, with debit and credit summed, and the groups are sorted by those three keys.
            // For example, two rows with the same three keys and debits of 100 and 50 print as a
            // single row with a debit of 150.00.
            var righeErario = mod.RigheErario.GroupBy(r => new { r.CodiceTributo, r.AnnoRiferimento, r.Rateazione })
                                              .OrderBy(rG => rG.Key.CodiceTributo)
                                              .ThenBy(rG => rG.Key.AnnoRiferimento)
                                              .ThenBy(rG => rG.Key.Rateazione)
                                              .Select(rG => new { Riferimenti = rG.Key, Debito = rG.Sum(x => x.ImportoDebito), Credito = rG.Sum(x => x.ImportoCredito) }).ToList();

            float ypos = 0;
            for (int i = 0; i < righeErario.Count; i++) {
                var row = righeErario[i];
                // Erario rows start at y 258, so row index 2 lands at 258 + 2*12 = 282.
                ypos = 258 + i * 12;
                WriteText(160, ypos, row.Riferimenti.CodiceTributo, bold: true);
                WriteText(225, ypos, row.Riferimenti.Rateazione, bold: true);
                WriteText(275, ypos, $"{row.Riferimenti.AnnoRiferimento:0000}", bold: true);
                WriteText(401, ypos, $"{row.Debito:0.00}", PdfTextAlign.Right, row.Debito != 0);
                WriteText(488, ypos, $"{row.Credito:0.00}", PdfTextAlign.Right, row.Credito != 0);
            }

            // TOTALEA DEBITI E CREDTI SEZIONE 1
            WriteText(401, 330, $"{righeErario.Sum(x => x.Debito):0.00}", PdfTextAlign.Right, righeErario.Sum(x => x.Debito) != 0);
            WriteText(488, 330, $"{righeErario.Sum(x => x.Credito):0.00}", PdfTextAlign.Right, righeErario.Sum(x => x.Credito) != 0);
            // The balance column at x 573 is debit minus credit, is always written, and can be
            // negative: a debit of 150 and a credit of 200 print as -50.00.
            WriteText(573, 330, $"{righeErario.Sum(x => x.Debito - x.Credito):0.00}", PdfTextAlign.Right, bold: true);

            // RIGHE INPS

            for (int riIPS = 0; riIPS < mod.RigheInps.Count; riIPS++) {
                var rigaInps = mod.RigheInps[riIPS];
                // INPS rows are printed one per model row, without grouping, starting at y 366.
                ypos = 366 + riIPS * 12;
                WriteText(20, ypos, rigaInps.CodiceSede, bold: true);
                WriteText(54, ypos, rigaInps.CausaleTributo, bold: true);
                WriteText(92, ypos, rigaInps.MatricolaInps, bold: true);
                WriteText(220, ypos, rigaInps.MeseInizio, bold: true);
                WriteText(235, ypos, rigaInps.AnnoInizio, bold: true);
                WriteText(270, ypos, rigaInps.MeseFine, bold: true);
                WriteText(285, ypos, rigaInps.AnnoFine, bold: true);
                WriteText(401, ypos, $"{rigaInps.ImportoDebito:0.00}", PdfTextAlign.Right, rigaInps.ImportoDebito != 0);
                WriteText(488, ypos, $"{rigaInps.ImportoCredito:0.00}", PdfTextAlign.Right, rigaInps.ImportoCredito != 0);
            }

            // TOTALEA DEBITI E CREDTI SEZIONE 2
            WriteText(401, 415, $"{mod.RigheInps.Sum(x => x.ImportoDebito):0.00}", PdfTextAlign.Right, mod.RigheInps.Sum(x => x.ImportoDebito) != 0);
            WriteText(488, 415, $"{mod.RigheInps.Sum(x => x.ImportoCredito):0.00}", PdfTextAlign.Right, mod.RigheInps.Sum(x => x.ImportoCredito) != 0);
            WriteText(573, 415, $"{mod.RigheInps.Sum(x => x.ImportoDebito - x.ImportoCredito):0.00}", PdfTextAlign.Right, bold: true);

            for (int rR = 0; rR < mod.RigheRegione.Count; rR++) {
                var rigaR = mod.RigheRegione[rR];
                // Region rows start at y 450; the region code goes through WriteChar, while the
                // other fields use WriteText.
                ypos = 450 + rR * 12;
                WriteChar(22, ypos, rigaR.CodiceRegione, 14.5, bold: true);
                WriteText(156, ypos, rigaR.CodiceTributo, bold: true);
                WriteText(222, ypos, rigaR.MeseRiferimento, bold: true);
                WriteText(272, ypos, $"{rigaR.AnnoRiferimento:0000}", bold: true);
                WriteText(401, ypos, $"{rigaR.ImportoDebito:0.00}", PdfTextAlign.Right, rigaR.ImportoDebito != 0);
                WriteText(488, ypos, $"{rigaR.ImportoCredito:0.00}", PdfTextAlign.Right, rigaR.ImportoCredito != 0);
            }
            // TOTALEA DEBITI E CREDTI SEZIONE 3
            WriteText(401, 498, $"{mod.RigheRegione.Sum(x => x.ImportoDebito):0.00}", PdfTextAlign.Right, mod.RigheRegione.Sum(x => x.ImportoDebito) != 0);
            WriteText(488, 498, $"{mod.RigheRegione.Sum(x => x.ImportoCredito):0.00}", PdfTextAlign.Right, mod.RigheRegione.Sum(x => x.ImportoCredito) != 0);
            WriteText(573, 498, $"{mod.RigheRegione.Sum(x => x.ImportoDebito - x.ImportoCredito):0.00}", PdfTextAlign.Right, bold: true);

            // For the local-tax section, the deduction at (152, 583) is written only on the first
            // pass of the loop, so it appears once and only when there is at least one row. Its
            // value is the sum across all rows, for example 50 + 30 giving 80.00.
            for (int riIC = 0; riIC < mod.RigheIci.Count; riIC++) {
                var rigaIc = mod.RigheIci[riIC];

                ypos = 534 + riIC * 12;
                WriteChar(22, ypos, rigaIc.CodiceEnte, 10, bold: true);
                // The flag is passed as the test argument, so each X is written only when its
                // flag is set.
                WriteText(73, ypos, "X", rigaIc.Ravvedimento);
                // The four flag columns sit next to each other at x 73, 88, 101 and 115.
                WriteText(88, ypos, "X", rigaIc.ImmobiliVariati);
                WriteText(101, ypos, "X", rigaIc.Acconto);
                WriteText(115, ypos, "X", rigaIc.Saldo);
                // The building count is passed as the test argument, so a count of 0 leaves the
                // cell empty.
                WriteText(130, ypos, $"{rigaIc.NumeroFabbricati}", rigaIc.NumeroFabbricati != 0);
                WriteText(157, ypos, rigaIc.CodiceTributo, bold: true);
                WriteText(222, ypos, rigaIc.MeseRiferimento, bold: true);
                // Here the year is written as it stands, unlike the Erario and region sections,
                // which apply the 0000 format.
                WriteText(272, ypos, rigaIc.AnnoRiferimento, bold: true);
                WriteText(401, ypos, $"{rigaIc.ImportoDebito:0.00}", PdfTextAlign.Right, rigaIc.ImportoDebito != 0);
                WriteText(488, ypos, $"{rigaIc.ImportoCredito:0.00}", PdfTextAlign.Right, rigaIc.ImportoCredito != 0);

                // DETRAZIONE IICI
                if (riIC == 0) WriteText(152, 583, $"{mod.RigheIci.Sum(x => x.DetrazioneIci):0.00}", PdfTextAlign.Right, mod.RigheIci.Sum(x => x.DetrazioneIci) != 0);
            }
            // TOTALEA DEBITI E CREDTI SEZIONE 4
            WriteText(401, 583, $"{mod.RigheIci.Sum(x => x.ImportoDebito):0.00}", PdfTextAlign.Right, mod.RigheIci.Sum(x => x.ImportoDebito) != 0);
            WriteText(488, 583, $"{mod.RigheIci.Sum(x => x.ImportoCredito):0.00}", PdfTextAlign.Right, mod.RigheIci.Sum(x => x.ImportoCredito) != 0);
            WriteText(573, 583, $"{mod.RigheIci.Sum(x => x.ImportoDebito - x.ImportoCredito):0.00}", PdfTextAlign.Right, bold: true);

            for (int riInail = 0; riInail < mod.RigheInail.Count; riInail++) {
                var rigaInail = mod.RigheInail[riInail];
                // INAIL rows start at y 617; the office code uses the smallest character spacing
                // in the method.
                ypos = 617 + riInail * 12;
                WriteChar(98, ypos, rigaInail.CodiceSede, 6, bold: true);
                WriteText(141, ypos, rigaInail.PosizioneAssicurativa, bold: true);
                WriteText(206, ypos, rigaInail.CodiceControllo, bold: true);
                WriteText(235, ypos, rigaInail.NumeroRiferimento, bold: true);
                WriteText(287, ypos, rigaInail.Causale, bold: true);
                WriteText(401, ypos, $"{rigaInail.ImportoDebito:0.00}", PdfTextAlign.Right, rigaInail.ImportoDebito != 0);
                WriteText(488, ypos, $"{rigaInail.ImportoCredito:0.00}", PdfTextAlign.Right, rigaInail.ImportoCredito != 0);
            }
            // TOTALEA DEBITI E CREDTI SEZIONE 5
            WriteText(401, 653, $"{mod.RigheInail.Sum(x => x.ImportoDebito):0.00}", PdfTextAlign.Right, mod.RigheInail.Sum(x => x.ImportoDebito) != 0);
            WriteText(488, 653, $"{mod.RigheInail.Sum(x => x.ImportoCredito):0.00}", PdfTextAlign.Right, mod.RigheInail.Sum(x => x.ImportoCredito) != 0);
            WriteText(573, 653, $"{mod.RigheInail.Sum(x => x.ImportoDebito - x.ImportoCredito):0.00}", PdfTextAlign.Right, bold: true);

            for (int riAe = 0; riAe < mod.RigheAltriEnti.Count; riAe++) {
                var rigaAe = mod.RigheAltriEnti[riAe];
                // Other-entity rows start at y 678.
                ypos = 678 + riAe * 12;
                // The entity code is bold only on the first row; the codes on later rows are
                // written in normal weight.
                WriteChar(22, ypos, rigaAe.CodiceEnte, 10, bold: riAe == 0);
                WriteText(64, ypos, rigaAe.CodiceSede, bold: true);
                WriteText(106, ypos, rigaAe.CausaleTributo, bold: true);
                WriteText(143, ypos, rigaAe.CodicePosizione, bold: true);
                WriteText(220, ypos, rigaAe.MeseInizio, bold: true);
                WriteText(235, ypos, rigaAe.AnnoInizio, bold: true);
                WriteText(270, ypos, rigaAe.MeseFine, bold: true);
                WriteText(285, ypos, rigaAe.AnnoFine, bold: true);
                WriteText(401, ypos, $"{rigaAe.ImportoDebito:0.00}", PdfTextAlign.Right, rigaAe.ImportoDebito != 0);
                WriteText(488, ypos, $"{rigaAe.ImportoCredito:0.00}", PdfTextAlign.Right, rigaAe.ImportoCredito != 0);

            }
            // TOTALEA DEBITI E CREDTI SEZIONE 6
            WriteText(401, 703, $"{mod.RigheAltriEnti.Sum(x => x.ImportoDebito):0.00}", PdfTextAlign.Right, mod.RigheAltriEnti.Sum(x => x.ImportoDebito) != 0);
            WriteText(488, 703, $"{mod.RigheAltriEnti.Sum(x => x.ImportoCredito):0.00}", PdfTextAlign.Right, mod.RigheAltriEnti.Sum(x => x.ImportoCredito) != 0);
            // After this balance, the grand total at y 725 is read from mod.ImportoTotale instead
            // of being summed from the six section balances.
            WriteText(573, 703, $"{mod.RigheAltriEnti.Sum(x => x.ImportoDebito - x.ImportoCredito):0.00}", PdfTextAlign.Right, bold: true);
            // TOTALEA DEBITI E CREDTI SEZIONE PAGAMENTI
            WriteText(573, 725, $"{mod.ImportoTotale:0.00}", PdfTextAlign.Right, bold: true);

            // Any exception thrown while writing the date or the IBAN is caught and discarded, so
            // the page is still completed and later pages are still drawn.
            try {
                // The payment date is written as eight characters: a two-digit day, a two-digit
                // month and a four-digit year.
                WriteChar(30, 795, mod.DataVersamento.ToString("ddMMyyyy"), 14.5, bold: true);
                if (aggiungiBanca) {
                    // The current font size is saved and put back after the IBAN, so the text that
                    // follows, including later pages, keeps the previous size.
                    var sf = FontSize;
                    FontSize = 10;
                    // The IBAN is passed through SafeRight(25) and written at a 10-point size with
                    // 7.25 spacing between characters.
                    WriteChar(137, 819, mod.ContoCorrente.IbanCbi.SafeRight(25), 7.25, bold: true);
                    FontSize = sf;
                }
            }
            catch { }
        }
    }
}
