/*
 * Gathers, for one subject, every payment reached by the given allocations. The allocations are
 * grouped by their payment, each group becomes a VersamentoGestione, and the list is ordered by
 * payment date. FillMergeFields mirrors that shape with a complex Soggetto field and a Versamenti
 * collection whose rows reuse VersamentoGestione's fields.
 */
using TormeRa.Common.Extensions;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.Condomini.Pratiche;
using TormeRa.Model.Gestioni.Versamenti;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using System.Collections.Generic;
using System.Linq;

namespace TormeRa.Reporting.ModelloDataSources.PreventiviConsuntivi.Consuntivi
{
    public class VersamentoSoggetto
    {
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            DestinatarioComunicazione.FillMergeFields(new MergeFieldDefinition(parent, "Soggetto", "Soggetto", MergeFieldType.Complex));
            VersamentoGestione.FillMergeFields(new MergeFieldDefinition(parent, "Versamenti", "Versamenti", MergeFieldType.Collection));
            new MergeFieldDefinition(parent, "Totale", "Totale Versamenti") { FormatExpression = "€ #,##0.00" };
            new MergeFieldDefinition(parent, "TotaleGestione", "Totale Gestione") { FormatExpression = "€ #,##0.00" };
        }

        public VersamentoSoggetto(int index)
        {
            Soggetto = new DestinatarioComunicazione(index);
            Versamenti = new List<VersamentoGestione>();
            for (var i = 0; i < 5; i++)
                Versamenti.Add(new VersamentoGestione(i));
            TotaleGestione = 100;
            Totale = 100;
        }

        public VersamentoSoggetto(Soggetto soggetto, List<RipartizioneVersamento> ripartizioni)
        {
            Soggetto = new DestinatarioComunicazione(soggetto);

            // Grouping by the Versamento object puts all allocations of the same payment into one
            // row, so that payment's full amount is counted once.
            var versamentiG = ripartizioni.GroupBy(v => v.Versamento)
                .Select(vG => new { Versamento = vG.Key, Ripartizioni = vG.ToList() })
                .ToList();

            Versamenti = versamentiG.OrderBy(x => x.Versamento.Data).Select(x => new VersamentoGestione(x.Versamento, x.Ripartizioni)).ToList();
            // TotaleGestione adds up every allocation, while Totale adds each payment's full
            // amount once. For example, one 100 payment with allocations of 30 and 20 gives 50 and
            // 100. An empty list gives zero for both and no rows.
            TotaleGestione = ripartizioni.Sum(x => x.Importo);
            Totale = Versamenti.Sum(x => x.Importo);
        }

        public DestinatarioComunicazione Soggetto { get; set; }

        public List<VersamentoGestione> Versamenti { get; set; }

        public decimal Totale { get; set; }

        public decimal TotaleGestione { get; set; }


    }
}
