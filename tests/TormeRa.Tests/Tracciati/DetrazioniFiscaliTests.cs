/*
 * Checks DetrazioniFiscaliUtils.GetGeneratore, which picks a file writer by income year, and the
 * files those writers produce. The caller assigns the record properties (RA, RB, the RC list, RY,
 * RZ) and then calls GeneraFile, which writes one 1898-character line per record in type order.
 * One test fills the newest layout field by field and checks offsets. A theory fills every layout
 * by reflection with default records, and a last test checks that years before the first supported
 * one get null.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TormeRa.Tracciati.AgenziaEntrate.DetrazioniFiscali;
using Tr2024 = TormeRa.Tracciati.AgenziaEntrate.DetrazioniFiscali._2024;

namespace TormeRa.Tests.Tracciati
{
    /// <summary>
    /// Tax-deduction files (TR1): the generator picked by income year, filled by the caller and written as
    /// 1898-character records A, B, C…, Y, Z.
    /// </summary>
    public class DetrazioniFiscaliTests
    {
        static string[] Righe(string file) => File.ReadAllLines(file).Where(r => r.Length > 0).ToArray();

        [Fact]
        public void TR1_FileDetrazioniFiscaliDelGeneratoreDellAnno()
        {
            // The newest layout class has no year suffix on its name.
            var generatore = DetrazioniFiscaliUtils.GetGeneratore(2024);
            var tracciato = Assert.IsType<Tr2024.TracciatoDetrazioneFiscale>(generatore);
            tracciato.RA = new Tr2024.RecordA { CodiceFiscaleFornitore = "BNCNNA70C45L219X" };
            tracciato.RB = new Tr2024.RecordB { AnnoRiferimento = 2024, CodiceFiscaleCondominio = "97012345678" };
            tracciato.RC = new List<Tr2024.RecordC>
            {
                new Tr2024.RecordC { ProgressivoEdificio = 1, TipologiaIntervento = "1", ImportoComplessivoBonifico = 15000, CodiceUnita = "A1", SoggettoCf = "RSSMRA60A01L219K", ImportoSpesaSoggetto = "9000" },
                new Tr2024.RecordC { ProgressivoEdificio = 1, TipologiaIntervento = "1", ImportoComplessivoBonifico = 15000, CodiceUnita = "A2", SoggettoCf = "VRDLGU65B02L219P", ImportoSpesaSoggetto = "6000" },
            };
            // The caller keeps RY's record count in step with the RC list; the Y record carries
            // that count at offset 1, which is checked further down.
            tracciato.RY = new Tr2024.RecordY { NumeroRecordC = tracciato.RC.Count };
            tracciato.RZ = new Tr2024.RecordZ();
            var file = Path.GetTempFileName();

            generatore.GeneraFile(file);

            var righe = Righe(file);
            Assert.Equal("ABCCYZ", string.Concat(righe.Select(r => r[0])));
            Assert.All(righe, r => Assert.Equal(1898, r.Length));
            // Every record has 'A' in its last position, index 1897.
            Assert.All(righe, r => Assert.Equal('A', r[1897]));
            Assert.Equal("BNCNNA70C45L219X", righe[0].Substring(22, 16));
            Assert.Equal("2024", righe[1].Substring(33, 4));
            Assert.Equal("97012345678", righe[1].Substring(244, 11));
            // Each C record carries the person's tax code at offset 103 and the spending amount at
            // offset 120, zero-padded to nine digits, so "9000" becomes "000009000".
            Assert.Equal(tracciato.RC.Select(c => c.SoggettoCf + "_" + c.ImportoSpesaSoggetto.PadLeft(9, '0')),
                righe.Skip(2).Take(2).Select(r => r.Substring(103, 16) + "_" + r.Substring(120, 9)));
            Assert.Equal("00100101", righe[2].Substring(1, 8));
            Assert.Equal(tracciato.RC.Count.ToString(), righe[4].Substring(1, 9).Trim());
            // A well-formed set of records produces no report items.
            Assert.Empty(generatore.GetReportItems());
        }

        /// <summary>Each income year gets the following year's layout; every layout writes its records type-first.</summary>
        [Theory]
        [InlineData(2020, "_2021.TracciatoDetrazioneFiscale2021")]
        [InlineData(2021, "_2022.TracciatoDetrazioneFiscale2022")]
        [InlineData(2022, "_2023.TracciatoDetrazioneFiscale2023")]
        [InlineData(2023, "_2024.TracciatoDetrazioneFiscale")]
        [InlineData(2030, "_2024.TracciatoDetrazioneFiscale")]
        public void GeneratorePerAnnoScriveRecordDi1898Caratteri(int anno, string tipo)
        {
            var generatore = DetrazioniFiscaliUtils.GetGeneratore(anno);
            // The full type name is compared, so a layout class moved to another namespace also
            // fails. A year past the newest layout, such as 2030, keeps using that layout.
            Assert.Equal(typeof(DetrazioniFiscaliUtils).Namespace + "." + tipo, generatore.GetType().FullName);
            // The caller fills the records; here each is the record type's own defaults.
            foreach (var p in generatore.GetType().GetProperties().Where(p => p.Name.StartsWith("R")))
            {
                // Each R property gets a new instance of its own type. For a list type such as RC,
                // the IList cast succeeds and one default element is added, so a C record is still
                // written.
                var record = Activator.CreateInstance(p.PropertyType);
                (record as System.Collections.IList)?.Add(Activator.CreateInstance(p.PropertyType.GetGenericArguments()[0]));
                p.SetValue(generatore, record);
            }
            var file = Path.GetTempFileName();

            generatore.GeneraFile(file);

            var righe = Righe(file);
            // With one default C record in every layout, each file must read exactly ABCYZ.
            Assert.Equal("ABCYZ", string.Concat(righe.Select(r => r[0])));
            Assert.All(righe, r => Assert.Equal(1898, r.Length));
        }

        /// <summary>
        /// Years before the first mapped one have no layout, and GetGeneratore returns null for
        /// them instead of throwing.
        /// </summary>
        [Fact]
        public void AnniPrecedentiAl2020SenzaGeneratore() => Assert.Null(DetrazioniFiscaliUtils.GetGeneratore(2019));
    }
}
