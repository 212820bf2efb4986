/*
 * Gathers report data for a Gestione's versamenti: its Condominio and Gestione, the versamenti one
 * per entry, the same amounts grouped per Soggetto, and two totals. One constructor builds five
 * entries per list from indexes 0 to 4. The other regroups the split parts belonging to a model
 * Gestione's intestatari. FillMergeFields declares merge fields for these same properties under a
 * parent definition.
 */
using System.Collections.Generic;
using System.Linq;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.Versamenti;

namespace TormeRa.Reporting.ModelloDataSources.PreventiviConsuntivi.Consuntivi
{
    public class VersamentiGestione : BaseModelloDataSource
    {
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            // Condominio and Gestione are declared as Complex fields, Soggetti and Versamenti as
            // Collection fields; each name given matches a property of this class.
            Condominio.FillMergeFields(new MergeFieldDefinition(parent, "Condominio", "Condominio", MergeFieldType.Complex));
            Gestione.FillMergeFields(new MergeFieldDefinition(parent, "Gestione", "Gestione", MergeFieldType.Complex));
            VersamentoSoggetto.FillMergeFields(new MergeFieldDefinition(parent, "Soggetti", "Soggetti", MergeFieldType.Collection));
            VersamentoGestione.FillMergeFields(new MergeFieldDefinition(parent, "Versamenti", "Versamenti", MergeFieldType.Collection));
            // Both totals carry a currency format pattern with thousands separators and two
            // decimals.
            new MergeFieldDefinition(parent, "Totale", "Totale Versamenti") { FormatExpression = "€ #,##0.00" };
            new MergeFieldDefinition(parent, "TotaleGestione", "Totale Gestione") { FormatExpression = "€ #,##0.00" };
        }

        public VersamentiGestione(int index)
        {
            Condominio = new Condominio(index);
            Gestione = new Gestione(index);
            Versamenti = new List<VersamentoGestione>();
            Soggetti = new List<VersamentoSoggetto>();
            // Entries are built from the loop value i, not from the constructor's index.
            for (var i = 0; i < 5; i++)
            {
                Versamenti.Add(new VersamentoGestione(i));
                Soggetti.Add(new VersamentoSoggetto(i));
            }
            Totale = Versamenti.Sum(x => x.Importo);
            TotaleGestione = Versamenti.Sum(x => x.ImportoGestione);
        }

        public VersamentiGestione(TormeRa.Model.Gestioni.Gestione gestione)
        {
            Condominio = new Condominio(gestione.Condominio);
            Gestione = new Gestione(gestione);

            //Raggruppo i versamenti
            var ripartizioni = gestione.Intestatari.SelectMany(x => x.Versamenti).ToList();
            // Parts are grouped by their Versamento, so a versamento split across several
            // intestatari becomes one entry holding all its parts.
            var versamenti =
                (from r in ripartizioni
                 group r by r.Versamento into vG
                 select new { Versamento = vG.Key, Ripartizioni = vG.ToList() }
                ).ToList();
            // The same parts are grouped again by the Soggetto of their intestatario, collecting
            // each subject's parts across intestatari.
            var soggetti =
                (from r in ripartizioni
                 group r by r.Intestatario.Soggetto into vG
                 select new { Soggetto = vG.Key, Ripartizioni = vG.ToList() }
                ).ToList();

            Versamenti = versamenti.OrderBy(x => x.Versamento.Data).Select(x => new VersamentoGestione(x.Versamento, x.Ripartizioni)).ToList();
            Soggetti = soggetti.OrderBy(x => x.Soggetto.Denominazione).Select(x => new VersamentoSoggetto(x.Soggetto, x.Ripartizioni)).ToList();
            // Totals are summed from the built entries, so a Gestione with no versamenti yields
            // empty lists and zero totals.
            Totale = Versamenti.Sum(x => x.Importo);
            TotaleGestione = Versamenti.Sum(x => x.ImportoGestione);
        }

        public Condominio Condominio { get; set; }
        public Gestione Gestione { get; set; }
        public List<VersamentoSoggetto> Soggetti { get; set; }
        public List<VersamentoGestione> Versamenti { get; set; }
        public decimal Totale { get; set; }
        public decimal TotaleGestione { get; set; }
    }
}
