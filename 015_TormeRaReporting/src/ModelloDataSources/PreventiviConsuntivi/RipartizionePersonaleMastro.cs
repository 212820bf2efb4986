/*
 * Holds one ledger row in a personal cost split, with its account rows in Conti, which
 * FillMergeFields declares as a nested collection. The Mastro constructor starts Conti empty and
 * adds no rows, so callers fill it afterwards. Importo is recomputed from Conti on every read.
 */
using System.Collections.Generic;
using System.Linq;
using TormeRa.Model.Gestioni.PianoDeiConti;

namespace TormeRa.Reporting.ModelloDataSources.PreventiviConsuntivi
{
    public class RipartizionePersonaleMastro : BaseModelloDataSource
    {
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            new MergeFieldDefinition(parent, "Codice");
            new MergeFieldDefinition(parent, "Descrizione");
            new MergeFieldDefinition(parent, "Tabella");
            var msPersonam = new MergeFieldDefinition(parent, "Millesimi");
            msPersonam.FormatExpression = "#,##0.0000";
            var msImporto = new MergeFieldDefinition(parent, "Importo");
            msImporto.FormatExpression = "€ #,##0.00";
            var rppc =  new MergeFieldDefinition(parent, "Conti", "Conti", MergeFieldType.Collection);
            RipartizionePersonaleConto.FillMergeFields(rppc);
        }


        /// <summary>
        /// Sample ledger with three sample accounts indexed 0, 1 and 2, whose amounts 0, 100 and
        /// 200 make Importo 300.
        /// </summary>
        public RipartizionePersonaleMastro(int index)
        {
            Codice = TestData("CODICE", index);
            Descrizione = TestData("DESCRIZIONE", index);
            Tabella = TestData("TABELLA", index);
            Millesimi = 10 * index;
            Conti = new List<RipartizionePersonaleConto>();
            for (int i = 0; i < 3; i++)
            {
                Conti.Add(new RipartizionePersonaleConto(i));
            }
        }

        public RipartizionePersonaleMastro(Mastro mastro)
        {
            Conti = new List<RipartizionePersonaleConto>();
            // Ledger code padded to two digits, so 7 becomes "07".
            Codice = $"{mastro.Codice:00}";
            Descrizione = mastro.Descrizione;
            Tabella = mastro.RiferimentoCriterioRipartoPerStampe;
        }

        public string Codice { get; set; }
        public string Descrizione { get; set; }
        public string Tabella { get; set; }
        public decimal Millesimi { get; set; }

        /// <summary>
        /// Sums the account amounts on each read, giving 0 while Conti is empty.
        /// </summary>
        public decimal Importo
        {
            get { return Conti.Sum(x => x.Importo); }
        }
        
        public List<RipartizionePersonaleConto> Conti { get; set; }
    }
}
