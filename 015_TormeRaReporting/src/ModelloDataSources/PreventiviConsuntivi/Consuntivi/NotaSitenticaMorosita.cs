/*
 * Lists the owners in arrears for a consuntivo and totals their figures. The Consuntivo
 * constructor groups per-owner prospetti by subject, keeps only subjects whose final balance is
 * positive and whose payments fall short of their instalments, and builds one
 * NotasinteticaCondominoMoroso per kept subject. The grand totals are then summed from that
 * filtered list, so they cover only the owners shown.
 */
using System.Collections.Generic;
using System.Linq;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Consuntivi;

namespace TormeRa.Reporting.ModelloDataSources.PreventiviConsuntivi.Consuntivi
{
    public class NotaSitenticaMorosita : BaseModelloDataSource
    {
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            NotasinteticaCondominoMoroso.FillMergeFields(new MergeFieldDefinition(parent, "Condomini", "Condomini", MergeFieldType.Collection));
            new MergeFieldDefinition(parent, "TotaleRate", "Tot. Rate") { FormatExpression = "€ #,##0.00" };
            new MergeFieldDefinition(parent, "TotaleVersamenti", "Tot. Versamenti") { FormatExpression = "€ #,##0.00" };
            new MergeFieldDefinition(parent, "SaldoGestione", "Saldo Gestione") { FormatExpression = "€ #,##0.00" };
            new MergeFieldDefinition(parent, "ResiduoRate", "Residuo Rate") { FormatExpression = "€ #,##0.00" };
            new MergeFieldDefinition(parent, "DifferenzaRateVersamenti", "Diff. Rate/Vers.") { FormatExpression = "€ #,##0.00" };
        }

        public NotaSitenticaMorosita()
        {
            this.Condomini = GetTestData<NotasinteticaCondominoMoroso>(5);
            // Totals are summed from the sample rows, so a preview's footer matches its lines.
            this.TotaleVersamenti = this.Condomini.Sum(c => c.TotaleVersamenti);
            this.TotaleRate = this.Condomini.Sum(c => c.TotaleRate);
            this.SaldoGestione = this.Condomini.Sum(c => c.SaldoGestione);
            this.ResiduoRate = this.Condomini.Sum(c => c.ResiduoRate);
            this.DifferenzaRateVersamenti = this.Condomini.Sum(c => c.DifferenzaRateVersamenti);
        }

        public NotaSitenticaMorosita(Consuntivo item)
        {
            this.Condomini = new List<NotasinteticaCondominoMoroso>();

            // A subject may hold several intestatari, so prospetti are grouped by Soggetto and
            // their amounts summed per person; groups are ordered by Denominazione for display.
            foreach (var condomino in item
            .ProspettiIntestatari.GroupBy(p => p.Intestatario.Soggetto).Select(pG => new
            {
                Soggetto = pG.Key,
                Prospetti = pG.ToList()
            }).ToList().OrderBy(x => x.Soggetto.Denominazione))
            {
                var saldoGestione = condomino.Prospetti.Sum(p => p.SaldoFinaleConsuntivo);

                // Only a positive final balance counts as a debt; zero or negative balances are
                // skipped before the instalments are summed.
                if (saldoGestione > 0)
                {
                    var totaleRate = condomino.Prospetti.Sum(p => p.Intestatario.Rate.Sum(r => r.TotaleRata));

                    var totaleVersamenti = condomino.Prospetti.Sum(p => p.Intestatario.Versamenti.Sum(r => r.Importo));

                    // Second filter: e.g. rates of 1000 and payments of 800 keep the subject with
                    // a difference of 200, while payments of 1000 or more drop it despite a
                    // positive balance.
                    if (totaleVersamenti < totaleRate)
                    {
                        // The residual comes from each rate's own Residuo, not from rates minus
                        // payments, so the two columns can differ.
                        var residuo = condomino.Prospetti.Sum(p => p.Intestatario.Rate.Sum(r => r.Residuo));

                        var nsm = new NotasinteticaCondominoMoroso(condomino.Soggetto);
                        nsm.TotaleRate = totaleRate;
                        nsm.TotaleVersamenti = totaleVersamenti;
                        nsm.ResiduoRate = residuo;
                        nsm.SaldoGestione = saldoGestione;
                        nsm.DifferenzaRateVersamenti = nsm.TotaleRate - nsm.TotaleVersamenti;

                        this.Condomini.Add(nsm);
                    }
                }

            }

            // If no owner is kept, each Sum over the empty list yields 0.
            this.TotaleVersamenti = this.Condomini.Sum(c => c.TotaleVersamenti);
            this.TotaleRate = this.Condomini.Sum(c => c.TotaleRate);
            this.SaldoGestione = this.Condomini.Sum(c => c.SaldoGestione);
            this.ResiduoRate = this.Condomini.Sum(c => c.ResiduoRate);
            this.DifferenzaRateVersamenti = this.Condomini.Sum(c => c.DifferenzaRateVersamenti);
        }

        public List<NotasinteticaCondominoMoroso> Condomini { get; set; }
        public decimal TotaleRate { get; set; }
        public decimal TotaleVersamenti { get; set; }
        public decimal SaldoGestione { get; set; }
        public decimal ResiduoRate { get; set; }
        public decimal DifferenzaRateVersamenti { get; set; }
    }
}
