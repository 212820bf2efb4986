/*
 * Writes a CBI bank statement file line by line and reads it back with
 * TracciatoEstrattoconto.LeggiFile. It checks the container header, the statement's IBAN and
 * balances, and one transaction's payer and description, both assembled from its 63 lines. A
 * second test appends a stray transaction line after the end record, followed by a new header, and
 * also passes a path that does not exist. It checks that reading resumes at the next header and
 * that the read error shows up as one form.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TormeRa.Tests.UI;
using TormeRa.Tracciati.Estrattoconto;

namespace TormeRa.Tests.Tracciati
{
    /// <summary>
    /// Bank statement reader (TR6): a CBI statement file (RH, 61, 62, 63, 64, EF, 120 characters a line) written here and
    /// read by TracciatoEstrattoconto.LeggiFile into containers, statements and transactions.
    /// </summary>
    public class EstrattocontoTests
    {
        const string Iban = "IT60X0542811101000000123456";

        /// <summary>
        /// The fields are joined and padded to the fixed 120 characters; the assertion fails if a
        /// set of fields overflows the line.
        /// </summary>
        static string Riga(params string[] campi)
        {
            var riga = string.Concat(campi);
            Assert.True(riga.Length <= 120, riga);
            return riga.PadRight(120);
        }

        /// <summary>A statement of one account: opening balance, a credit of 1234,56 with two detail lines, closing balance.</summary>
        static string File(string righeExtra = null)
        {
            // The first line comes before the RH header, so the reader must skip text until it
            // finds one. The 61 line spreads the IBAN over separate fields: the character at index
            // 4, then groups of 5, 5 and 12 characters, and only near the end the first two and
            // the next two characters. The reader must reassemble these into the full IBAN checked
            // below.
            var righe = new[]
            {
                "riga prima della testata",
                Riga(" RH", "A1B2C", "05428", "100325", "ESTRATTO01".PadRight(20)),
                Riga(" 61", "0000001", new string(' ', 13), "05428", "     ", "CONTO CONDOMINIO", "CC", Iban.Substring(4, 1), Iban.Substring(5, 5), Iban.Substring(10, 5), Iban.Substring(15, 12), "EUR", "280225", "C", "000000001000,00", Iban.Substring(0, 2), Iban.Substring(2, 2)),
                Riga(" 62", "0000001", "001", "030325", "030325", "C", "000000001234,56", "48", "  ", new string(' ', 16), "RIFBANCA".PadRight(16), new string(' ', 9), "RIFCLIENTE"),
                Riga(" 63", "0000001", "001", "YYY", "RSSMRA60A01L219K", "ROSSI MARIO"),
                Riga(" 63", "0000001", "001", "ZZ3", "CONDOMINIO AURORA".PadRight(50), "RATA MARZO UNITA A1"),
                Riga(" 64", "0000001", "EUR", "100325", "C", "000000002234,56", "C", "000000002234,56"),
                Riga(" EF", "A1B2C", "05428", "100325", "ESTRATTO01".PadRight(20), new string(' ', 6), "0000001", new string(' ', 30), "0000007"),
                righeExtra ?? "",
            };
            var file = Path.GetTempFileName();
            // The empty righeExtra placeholder is filtered out so that no blank line is written.
            System.IO.File.WriteAllLines(file, righe.Where(r => r.Length > 0));
            return file;
        }

        [Fact]
        public void TR6_EstrattoContoLetto()
        {
            var contenitori = new TracciatoEstrattoconto().LeggiFile(File());

            var contenitore = Assert.Single(contenitori);
            // Six-digit dates are read as day, month and two-digit year.
            Assert.Equal(("RH", "A1B2C", "05428", new DateTime(2025, 3, 10)), (contenitore.Testa.TipoRecord, contenitore.Testa.Mittente, contenitore.Testa.Ricevente, contenitore.Testa.DataCreazione));
            var rendicontazione = Assert.Single(contenitore.Rendicontazioni);
            Assert.Equal(Iban, rendicontazione.Iban);
            // Amounts use a comma as the decimal separator, so "000000001000,00" is read as 1000.
            Assert.Equal((1000m, new DateTime(2025, 2, 28)), (rendicontazione.SaldoIniziale.SaldoInizialeQuadratura, rendicontazione.SaldoIniziale.DataContabile));
            // The closing balance is read from the 64 line as written, not computed from the
            // transactions.
            Assert.Equal(1000m + 1234.56m, rendicontazione.SaldoFinale.SaldoContabile);
            var movimento = Assert.Single(rendicontazione.Movimenti);
            Assert.Equal(("C", 1234.56m, "48", new DateTime(2025, 3, 3)), (movimento.Movimento.Segno, movimento.Movimento.Importo, movimento.Movimento.CausaleCBI, movimento.Movimento.DataValuta));
            // The payer is the text that follows the 16-character tax code on the YYY line; the
            // padding that fills the line to 120 characters is trimmed here.
            Assert.Equal("ROSSI MARIO", movimento.GetOrdinante().TrimEnd());
            // The description is the payer, a space, the 50-character first part of the ZZ3 line
            // with its padding kept, a space, and then the rest of that line.
            Assert.Equal("ROSSI MARIO " + "CONDOMINIO AURORA".PadRight(50) + " RATA MARZO UNITA A1", movimento.GetDescrizione());
        }

        /// <summary>Lines after EF are skipped until the next header; a second header opens a second container.</summary>
        [Fact]
        public void RigheDopoEFIgnorateFinoAllaTestata()
        {
            var file = File();
            // The 62 line after EF must be ignored, and the EC header that follows must start a
            // new container.
            System.IO.File.AppendAllLines(file, new[] { Riga(" 62", "0000009", "001"), Riga(" EC", "A1B2C", "05428", "110325", "ESTRATTO02") });

            List<ContenitoreRendicontazioni> contenitori = null;
            // The second path does not exist. The form raised while reading is closed by the
            // callback and its title is collected in visti.
            var visti = Finestre.Esegui(() => contenitori = new TracciatoEstrattoconto().LeggiFile(new[] { file, "/non/esiste.txt" }), f => f.Close());

            Assert.Equal(new[] { "Form: Errore Lettura Tracciato e/c" }, visti);

            // The first container keeps its single statement, while the second has a header but no
            // statements; the missing file adds no container.
            Assert.Equal(new[] { 1, 0 }, contenitori.Select(c => c.Rendicontazioni.Count));
            Assert.Equal("EC", contenitori[1].Testa.TipoRecord);
        }
    }
}
