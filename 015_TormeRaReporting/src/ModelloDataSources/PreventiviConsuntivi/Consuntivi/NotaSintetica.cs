/*
 * Builds the data source for a condominium's summary note on a closed accounting period
 * (Consuntivo). It gives a merge template totals, comparisons, arrears, supplier debts, legal
 * cases, contracts, policies and reserve funds. The static FillMergeFields methods describe the
 * field tree the template can use, and the constructors fill the matching properties: one from
 * fixed sample values keyed by an index, one from a real Consuntivo. Both constructors set the
 * spending and instalment totals first and only then call CalcolaCampi, which derives differences,
 * signs and percentages. NotaSinteticaDebitiPerGestione turns a signed per-period total into a
 * debit or credit label and an absolute amount.
 */
using TormeRa.Model.Condomini;
using TormeRa.Model.Condomini.Pratiche;
using System;
using System.Collections.Generic;
using System.Linq;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Consuntivi;
using TormeRa.Model.Condomini.Fondi;

namespace TormeRa.Reporting.ModelloDataSources.PreventiviConsuntivi.Consuntivi
{
    public class NotaSintetica: BaseModelloDataSource
    {
        /// <summary>
        /// Declares the field tree under parent. Condominio, Gestione, Spese, RateVersamenti and
        /// Morosita are complex nodes, and Contratti, DebitiCrediti, PraticheLegali and
        /// FondiRiserva are collections. Each node is filled by the FillMergeFields of the type its
        /// matching property holds.
        /// </summary>
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            Condominio.FillMergeFields(new MergeFieldDefinition(parent, "Condominio", "Condominio", MergeFieldType.Complex));
            Gestione.FillMergeFields(new MergeFieldDefinition(parent, "Gestione", "Gestione", MergeFieldType.Complex));

            var notaSinteticaContratto =  new MergeFieldDefinition(parent, "Contratti", "Contratti", MergeFieldType.Collection);
            NotaSinteticaContratto.FillMergeFields(notaSinteticaContratto);

            var spese =  new MergeFieldDefinition(parent, "Spese", "Spese", MergeFieldType.Complex);
            NotaSinteticaSpese.FillMergeFields(spese);

            var rateVers =  new MergeFieldDefinition(parent, "RateVersamenti", "Rate / Versamenti", MergeFieldType.Complex);
            NotaSinteticaRateVersamenti.FillMergeFields(rateVers);

            var mor =  new MergeFieldDefinition(parent, "Morosita", "Morosità", MergeFieldType.Complex);
            NotaSitenticaMorosita.FillMergeFields(mor);

            var dc =  new MergeFieldDefinition(parent, "DebitiCrediti", "Debiti/Crediti", MergeFieldType.Collection);
            NotaSinteticaDebitiPerGestione.FillMergeFields(dc);

            var pl =  new MergeFieldDefinition(parent, "PraticheLegali", "Pratiche Legali", MergeFieldType.Collection);
            NotaSinteticaPraticaLegale.FillMergeFields(pl);

            var fo =  new MergeFieldDefinition(parent, "FondiRiserva", "Fondi di Riserca", MergeFieldType.Collection);
            NotaSinteticaFondo.FillMergeFields(fo);
        }


        public Condominio Condominio { get; set; }
        public Gestione Gestione { get; set; }
        public NotaSinteticaSpese Spese { get; set; }
        public NotaSinteticaRateVersamenti RateVersamenti { get; set; }
        public NotaSitenticaMorosita Morosita { get; set; }
        public List<NotaSinteticaDebitiPerGestione> DebitiCrediti { get; set; }
        public List<NotaSinteticaPraticaLegale> PraticheLegali { get; set; }
        public List<NotaSinteticaContratto> Contratti { get; set; }
        public List<NotaSinteticaPolizza> Polizze { get; set; }
        public List<NotaSinteticaFondo> FondiRiserva { get; set; }



        /// <summary>
        /// Sample instance for template design: the index is passed on to Condominio and Gestione,
        /// and GetTestData is called with a count of 2 for each list.
        /// </summary>
        public NotaSintetica(int index)
        {
            Condominio = new Condominio(index);
            Gestione = new Gestione(index);
            Spese = new NotaSinteticaSpese();
            RateVersamenti = new NotaSinteticaRateVersamenti();
            // With these values CalcolaCampi gives a spending difference of 5000 "in più" at
            // 100.00 percent, and an instalment difference of 1000 "in meno" at -11.11 percent.
            Spese.TotaleSpese = 10000;
            Spese.TotalePreventivo = 5000;
            RateVersamenti.TotaleRate = 9000;
            RateVersamenti.TotaleVersamenti = 8000;
            CalcolaCampi();


            Morosita = new NotaSitenticaMorosita();
            DebitiCrediti = GetTestData<NotaSinteticaDebitiPerGestione>(2);
            PraticheLegali = GetTestData<NotaSinteticaPraticaLegale>(2);
            Polizze = GetTestData<NotaSinteticaPolizza>(2);
            Contratti = GetTestData<NotaSinteticaContratto>(2);
            FondiRiserva = GetTestData<NotaSinteticaFondo>(2);
        }

        /// <summary>
        /// Fills every property from the given closed period, reading item.Gestione, its Condominio
        /// and item.StatoPatrimoniale along the way.
        /// </summary>
        public NotaSintetica(Consuntivo item)
        {
            Condominio = new Condominio(item.Gestione.Condominio);
            Gestione = new Gestione(item.Gestione);

            Spese = new NotaSinteticaSpese();
            RateVersamenti = new NotaSinteticaRateVersamenti();
            
            // Actual spending is the sum of Importo over the period's Mastri; an empty set gives
            // 0.
            Spese.TotaleSpese = item.Mastri.Sum(x => x.Importo);

            // Only the first confirmed budget is used. With none, the budget total is 0, and
            // CalcolaCampi then sets the percentage difference to 0.
            if (item.Gestione.Preventivi.Any(x => x.Confermato))
            {
                var prev = item.Gestione.Preventivi.First(x => x.Confermato);
                Spese.TotalePreventivo = prev.Mastri
                    .Sum(x => x.ContiPreventivo.Sum(
                        c =>
                        {
                            // For ledgers split per person (AdPersonam), the budgeted amount is
                            // the sum of the personal expense entries rather than the account's
                            // own Importo.
                            if (c.MastroPreventivo.Mastro.CriterioRiparto ==
                                CriterioRiparto.AdPersonam)
                            {
                                return c.SpeseAdPersonam.Sum(sp => sp.Importo);
                            }
                            return c.Importo;
                        }));
            }
            else
            {
                Spese.TotalePreventivo = 0;
            }

            // Instalments due are summed per holder, and a holder with no instalments adds 0.
            RateVersamenti.TotaleRate = item.Gestione.Intestatari.Sum(i => !i.Rate.Any() ? 0 : i.Rate.Sum(r => r.TotaleRata));
            RateVersamenti.TotaleVersamenti = item.Prospetti.Sum(x => x.TotaleVersamenti);
            
  
            // Must follow the four totals above, because the derived fields are computed from them
            // once and are not refreshed if the totals change later.
            CalcolaCampi();


            CompilaMorosita(item);
            CompilaDebitiCrediti(item);

            PraticheLegali = new List<NotaSinteticaPraticaLegale>();
            // Keeps legal cases still open, or closed on or after the period's end date, so cases
            // running at the close are reported, ordered by case date.
            var listaPratiche = item.Gestione.Condominio.Pratiche.Where(p => p.DataChiusuraPratica == null || p.DataChiusuraPratica >= item.Gestione.Fine).OrderBy(p => p.DataPratica).ToList();
            if (listaPratiche.Any())
            {
                PraticheLegali = listaPratiche.Select(x => new NotaSinteticaPraticaLegale(x)).ToList();
            }

            Contratti = new List<NotaSinteticaContratto>();
            // Only contracts in progress are kept, oldest contract date first.
            var listaContratti = item.Gestione.Condominio.Contratti.Where(p => p.StatoContratto == StatoContratto.InCorso).OrderBy(p => p.DataContratto).ToList();
            if (listaContratti.Any())
            {
                Contratti = listaContratti.Select(x => new NotaSinteticaContratto(x)).ToList();
            }

            Polizze = new List<NotaSinteticaPolizza>();
            // Only policies in progress are kept, ordered by expiry so the next to expire comes
            // first.
            var listaPolizza = item.Gestione.Condominio.Polizze.Where(p => p.StatoPolizzaAssicurativa == StatoPolizzaAssicurativa.InCorso).OrderBy(p => p.Scadenza).ToList();
            if (listaPolizza.Any())
            {
                Polizze = listaPolizza.Select(x => new NotaSinteticaPolizza(x)).ToList();
            }

            // Reserve funds that are not suspended, in their configured display order.
            var fondi = item.Gestione.Condominio.Fondi.Where(f => f.FondoDiRiserva && !f.Sospeso).OrderBy(f => f.Ordinamento).ToList();
            FondiRiserva = new List<NotaSinteticaFondo>();

            foreach (var fondo in fondi)
            {
                var saldo = fondo.CalcolaSaldo(item.StatoPatrimoniale.Fine);
                // The balance is taken at the balance sheet's end date and reported as credit
                // minus debit; for example, SaldoAvere 1500 and SaldoDare 400 give 1100.
                FondiRiserva.Add(new NotaSinteticaFondo(fondo.Tipologia, fondo.Descrizione, saldo.SaldoAvere - saldo.SaldoDare));
            }
        }
        
        /// <summary>
        /// Groups the balance sheet's supplier debts by the period they belong to and adds one row
        /// for each period whose total is not zero.
        /// </summary>
        private void CompilaDebitiCrediti(Consuntivo item)
        {
            DebitiCrediti = new List<NotaSinteticaDebitiPerGestione>();
            // The grouped results are materialized with ToList and then sorted by period start,
            // then type, then description.
            foreach (var deb in item.StatoPatrimoniale.DebitiVersoFornitori.GroupBy(d => d.Gestione).Select(dG => new { Gestione = dG.Key, Totale = dG.Sum(x => (decimal?)x.Totale) ?? 0 })
                .ToList().OrderBy(x => x.Gestione.Inizio).ThenBy(x => x.Gestione.Tipo).ThenBy(x => x.Gestione.Descrizione))
            {
                // A period whose debts net to zero is skipped, so no row shows a zero amount.
                if (deb.Totale != 0)
                {
                   DebitiCrediti.Add(new NotaSinteticaDebitiPerGestione(deb.Gestione.Descrizione, deb.Totale));
                }
            }
        }
        
        private void CompilaMorosita(Consuntivo item)
        {
            Morosita = new NotaSitenticaMorosita(item);
            
        }

        private void CalcolaCampi()
        {
            Spese.CalcolaCampi();
            RateVersamenti.CalcolaCampi();
        }
    }



    public class NotaSinteticaSpese
    {
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            var df1 = new MergeFieldDefinition(parent, "TotaleSpese", "Totale");
            var df2 = new MergeFieldDefinition(parent, "TotalePreventivo", "Preventivo");
            var df3 = new MergeFieldDefinition(parent, "SpeseDifferenza", "Differenza");
            var df4 = new MergeFieldDefinition(parent, "SpeseDifferenzaPercentuale", "Differenza (%)");
            var df5 = new MergeFieldDefinition(parent, "SpeseSegnoDifferenza", "Segno (in più/in meno)");
        }

        public decimal TotaleSpese { get; set; }
        public decimal TotalePreventivo { get; set; }
        public decimal SpeseDifferenza { get; set; }
        public string SpeseSegnoDifferenza { get; set; }
        public decimal SpeseDifferenzaPercentuale { get; set; }

        /// <summary>
        /// Derives the absolute difference, a text sign and the percentage gap from TotaleSpese and
        /// TotalePreventivo.
        /// </summary>
        public void CalcolaCampi()
        {
            SpeseDifferenza = Math.Abs(TotaleSpese - TotalePreventivo);
            // Equal totals give "in meno" with a difference of 0.
            SpeseSegnoDifferenza = TotaleSpese > TotalePreventivo ? "in più" : "in meno";
            if (TotalePreventivo != 0 && TotaleSpese != 0)
            {
                // The larger total is divided by the smaller, so for positive totals the
                // percentage is never negative and the direction comes from SpeseSegnoDifferenza
                // alone. For example, spending 4000 against a budget of 5000 gives 5000/4000 - 1 =
                // 0.25, which is 25.00 "in meno". The guard above keeps a zero total from being
                // used as a divisor.
                SpeseDifferenzaPercentuale = Math.Round((((TotaleSpese > TotalePreventivo) ? TotaleSpese/ TotalePreventivo : TotalePreventivo/TotaleSpese) - 1)*100, 2);
            }
            else
            {
                SpeseDifferenzaPercentuale = 0;
            }
        }
    }

    public class NotaSinteticaRateVersamenti
    {
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            var df1 = new MergeFieldDefinition(parent, "TotaleRate", "Tot. Rate");
            var df2 = new MergeFieldDefinition(parent, "TotaleVersamenti", "Tot. Versamenti");
            var df3 = new MergeFieldDefinition(parent, "VersamentiDifferenza", "Differenza");
            var df4 = new MergeFieldDefinition(parent, "VersamentiDifferenzaPercentuale", "Differenza (%)");
            var df5 = new MergeFieldDefinition(parent, "VersamentiSegnoDifferenza", "Segno (in più/in meno)");
        }

        public decimal TotaleRate { get; set; }
        public decimal TotaleVersamenti { get; set; }
        public decimal VersamentiDifferenza { get; set; }
        public string VersamentiSegnoDifferenza { get; set; }
        public decimal VersamentiDifferenzaPercentuale { get; set; }

        public void CalcolaCampi()
        {
            VersamentiDifferenza = Math.Abs(TotaleRate - TotaleVersamenti);
            // The sign follows the payments: "in più" only when payments exceed the instalments
            // due.
            VersamentiSegnoDifferenza = TotaleVersamenti > TotaleRate ? "in più" : "in meno";

            if (TotaleRate != 0 && TotaleVersamenti != 0)
            {
                // Payments are always divided by instalments, so the percentage carries its own
                // sign: 8000 paid on 9000 due gives (0.8889 - 1) * 100 = -11.11.
                VersamentiDifferenzaPercentuale = Math.Round(((TotaleVersamenti/TotaleRate) - 1)*100, 2);
            }
            else
            {
                VersamentiDifferenzaPercentuale = 0;
            }
        }
    }

    public class NotaSinteticaDebitiPerGestione : BaseModelloDataSource
    {
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            var t = new MergeFieldDefinition(parent, "Tipo", "Debito/Credito");
            var g = new MergeFieldDefinition(parent, "Gestione", "Gestione");
            var i = new MergeFieldDefinition(parent, "Importo", "Importo");
            i.FormatExpression = "€ #,##0.00";
        }

        public string Tipo { get; set; }
        public string Gestione { get; set; }
        public decimal Importo { get; set; }

        public NotaSinteticaDebitiPerGestione(int index)
        {
            Tipo = "Crediti";
            Gestione = TestData("GESTIONE", index);
            Importo = 1000;
        }

        /// <summary>
        /// A positive amount is a debt, and zero or a negative amount a credit. The stored amount
        /// is the absolute value, so -250 gives "credito" and 250.
        /// </summary>
        public NotaSinteticaDebitiPerGestione(string gestione, decimal importo)
        {
            this.Gestione = gestione;
            this.Tipo = importo > 0 ? "debito" : "credito";
            this.Importo = Math.Abs(importo);
        }
    }
}
