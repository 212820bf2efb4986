/*
 * Builds a 2015 form 770 with two ST rows out of calendar order, one supplier and an SS
 * withholding total. It saves the form on a database of its own, reloads it through a second unit
 * of work, has Tracciato770 compile it and write it to a temp file, and then checks the
 * fixed-width records by position. A second test checks that compiling refuses forms with
 * different intermediaries, leaving no communications behind, and refuses a form of another year.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using TormeRa.Common.Utils;
using TormeRa.Model.AgenziaEntrate.M770;
using TormeRa.Model.AgenziaEntrate.M770.A2015;
using TormeRa.Model.Condomini;
using TormeRa.Tracciati.AgenziaEntrate.M770.M770_2015;

namespace TormeRa.Tests.Tracciati
{
    /// <summary>
    /// The 770 (2015) file (TR3): a Modello770_2015 saved on the SQL Server stand-in and read back (amounts come back
    /// as money, with four decimals), compiled by Tracciato770 and written as A, B, E (ST rows), F (SX),
    /// H (one per supplier), J (SS), Z.
    /// </summary>
    public class Tracciato770Tests
    {
        /// <summary>
        /// The database name carries a fresh GUID, so each test instance writes to an empty
        /// database of its own.
        /// </summary>
        readonly UnitOfWork _uow = new UnitOfWork(XpoUtils.CreateDatabaseAndDataLayer(
            MSSqlConnectionProvider.GetConnectionString("127.0.0.1", "TR3_" + Guid.NewGuid().ToString("N")), typeof(Condominio).Assembly));

        /// <summary>
        /// The intermediary also becomes the administrator's fiscal code. Passing two different
        /// values lets the rejection test build forms that disagree.
        /// </summary>
        Modello770_2015 Modello(string intermediario = "BNCNNA70C45L219X")
        {
            var m = new Modello770_2015(_uow) { CodiceFiscaleIntermediario = intermediario };
            m.Condominio.CodiceFiscale = "97012345678";
            m.Condominio.Denominazione = "Condominio Aurora";
            m.Amministratore.CodiceFiscale = intermediario;
            m.Amministratore.Cognome = "Bianchi";
            // March is added before January, so the calendar order checked later comes from
            // compiling, not from insertion order.
            m.RigheST.Add(new Modello770_2015_RighaST(_uow) { Anno = 2014, Mese = 3, RitenuteOperate = 200m, ImportoVersato = 250.5m, CodiceTributo = "1040", DataVersamento = new DateTime(2014, 4, 16) });
            m.RigheST.Add(new Modello770_2015_RighaST(_uow) { Anno = 2014, Mese = 1, RitenuteOperate = 100m, ImportoVersato = 110m, Interessi = 10m, CodiceTributo = "1040" });
            m.Fornitori.Add(new Modello770_2015_Fornitore(_uow) { CodiceFiscale = "VRDLGU65B02L219P", Cognome = "Verdi", Causale = "A", AnnoRiferimento = 2014, AmmontareLordoCorrisposto = 1500m, RitenuteAcconto = 300m });
            m.ProspettoSS.RitenuteAcconto = 300m;
            // Recomputes the SX summary from the data set above, so it has to follow the ST rows
            // and the SS total.
            m.AggiornaSX();
            return m;
        }

        [Fact]
        public void TR3_File770Del2015()
        {
            var salvato = Modello();
            _uow.CommitChanges();
            // A second unit of work reads the form back from the database, so the amounts are the
            // stored money values rather than the in-memory ones.
            var modello = new UnitOfWork(_uow.DataLayer).GetObjectByKey<Modello770_2015>(salvato.Id);
            var tracciato = new Tracciato770();
            var file = Path.GetTempFileName();

            tracciato.Compila(modello);
            // A replacement of an earlier filing carries its 17-digit protocol identifier.
            tracciato.Comunicazioni[0].RecordB.NuovoInvioIdentificativo = 12345678901234567;
            tracciato.GeneraFile(file);

            var righe = File.ReadAllLines(file).Where(r => r.Length > 0).ToArray();
            // One record per letter: the single E record carries both ST rows, and the single
            // supplier gives one H.
            Assert.Equal("ABEFHJZ", string.Concat(righe.Select(r => r[0])));
            Assert.All(righe, r => Assert.Equal(1898, r.Length));
            Assert.Equal("BNCNNA70C45L219X", righe[0].Substring(22, 16));
            Assert.All(righe.Skip(1).Take(5), r => Assert.Equal("97012345678", r.Substring(1, 16).Trim()));
            // ST rows in calendar order: January 2014 in ST002, March in ST003.
            var e = righe[2].Substring(89);
            Assert.True(e.IndexOf("ST002001" + "012014".PadLeft(16)) < e.IndexOf("ST003001" + "032014".PadLeft(16)));
            Assert.Contains("ST003014" + "16042014".PadLeft(16), e);
            // 250.5m is expected as 250.50, with two decimals.
            Assert.Contains("ST003007" + string.Format("{0,16}", 250.50m), e);
            Assert.Contains("SX001004" + string.Format("{0,16}", Math.Round(modello.ProspettoSX.SX1_4, 2)), righe[3]);
            Assert.Contains("12345678901234567" + "000000", righe[1]);
            Assert.Equal("VRDLGU65B02L219P", righe[4].Substring(25, 16));
            Assert.Contains("AU001004" + string.Format("{0,16}", 1500.00m), righe[4]);
            Assert.Equal("000000001000000000000000001000000001000000000000000001000000001", righe[6].Substring(15, 63));
        }

        [Fact]
        public void Tracciato770RifiutaIntermediariDiversiEAltriAnni()
        {
            var tracciato = new Tracciato770();
            // The mismatch is reported through the exception message, and the failed compile
            // leaves Comunicazioni empty.
            var ex = Assert.Throws<Exception>(() => tracciato.Compila(new List<Modello770_2015> { Modello("AAA"), Modello("BBB") }));
            Assert.Contains("intermediario", ex.Message);
            Assert.Empty(tracciato.Comunicazioni);
            Assert.Throws<Exception>(() => tracciato.Compila(new TormeRa.Model.AgenziaEntrate.M770.A2024.Modello770_2024(_uow)));
        }
    }
}
