/*
 * Holds one attendance-sheet row as the template merge sees it: title, name, millesimi, the
 * convocation code and its asterisk-wrapped barcode form, and the comma-joined unit strings
 * computed by FoglioPresenze. There are three constructors: one for sample data, one for a
 * convoked subject, and one for a bare external delegate code.
 */
using TormeRa.DocumentStorage;
using TormeRa.Model.Assemblee;
using MoreLinq;

namespace TormeRa.Reporting.ModelloDataSources.Assemblee
{
    public class RigaFoglioPresenze : BaseModelloDataSource
    {
        /// <summary>
        /// Nr is a property but has no merge field declared here.
        /// </summary>
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            new MergeFieldDefinition(parent, "Titolo");
            new MergeFieldDefinition(parent, "Denominazione");
            new MergeFieldDefinition(parent, "Millesimi");
            new MergeFieldDefinition(parent, "Codice", "Codice Convocazione");
            new MergeFieldDefinition(parent, "Barcode", "Codice Convocazione (barcode)");
            new MergeFieldDefinition(parent, "CodiciUnita", "Codici Unità");
            new MergeFieldDefinition(parent, "DescrizioniUnita", "Descrizioni Unità");
            new MergeFieldDefinition(parent, "CorpiUnita", "Corpi Unità");
            new MergeFieldDefinition(parent, "SubalterniUnita", "Subalterni Unità");
            new MergeFieldDefinition(parent, "Interni");
        }

        public int Nr { get; set; }
        public string Titolo { get; set; }
        public string Denominazione { get; set; }
        public decimal Millesimi { get; set; }
        public string Codice { get; set; }
        public string CodiciUnita { get; set; }
        public string Interni { get; set; }
        public string Barcode { get; set; }
        public string DescrizioniUnita { get;  set; }
        public string CorpiUnita { get;  set; }
        public string SubalterniUnita { get;  set; }

        /// <summary>
        /// Sample row: the index is padded to six digits, so 42 gives Codice "000042" and Barcode
        /// "*000042*".
        /// </summary>
        public RigaFoglioPresenze(int index)
        {
            Nr = index;
            Titolo = TestData("TITOLO", index);
            Denominazione = TestData("DENOMINAZIONE", index);
            Millesimi = 100;
            Barcode = "*" + string.Format("{0:000000}", index) + "*";
            Codice = string.Format("{0:000000}", index);
        }

        public RigaFoglioPresenze(ConvocazioneSoggetto item, int numeroRiga, string interni, string codiciUnita, string descrizioniUnita,string corpiUnita,string subalterni)
        {
            Nr =numeroRiga;
            Titolo = item.Soggetto.Titolo;
            Denominazione = item.Soggetto.Denominazione;
            Millesimi = item.Millesimi ;
            // Codice falls back to empty, but Barcode uses the raw value. A null code therefore
            // yields "**", since concatenation treats null as empty.
            Codice = item.CodiceConvocazione ?? "";
            Barcode = "*" + item.CodiceConvocazione + "*";
            Interni = interni;
            CodiciUnita = codiciUnita;
            DescrizioniUnita = descrizioniUnita;
            CorpiUnita = corpiUnita;
            SubalterniUnita = subalterni;
        }

        /// <summary>
        /// Delegate row: only the number, code and barcode are set. The name, title and unit
        /// strings stay null, and Millesimi stays 0.
        /// </summary>
        public RigaFoglioPresenze(string codiceConvocazione, int numeroRiga)
        {
            this.Nr = numeroRiga;
            this.Codice = codiceConvocazione;
            this.Barcode = "*"+codiceConvocazione+"*";
        }
    }
}
