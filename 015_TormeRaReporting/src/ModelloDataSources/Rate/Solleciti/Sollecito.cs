/*
 * Builds the data for a payment-reminder report from a stored reminder, or fills the same shape
 * with sample values. The output has installment rows grouped per management period, a list of
 * payments, a unit legend, bank-account entries and totals. One constructor takes every
 * installment of the reminder; with showAccount it also folds advance payments into both the
 * installment rows and the payment list. Another keeps only the installments and payments linked
 * to a given owner. Each building constructor groups rows by period first, because the payment
 * notes, the account list and the totals all read those groups. FillMergeFields describes the same
 * properties as merge fields for template design.
 */
using TormeRa.Common;
using TormeRa.Common.Enums;
using TormeRa.Dto;
using TormeRa.Model.Common;
using TormeRa.Model.Condomini.Pratiche;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Model.Gestioni.Rate;
using TormeRa.Model.Gestioni.Solleciti;
using TormeRa.Model.Gestioni.Versamenti;
using MoreLinq;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using MergeFieldDefinition = TormeRa.Reporting.ModelloDataSources.MergeFieldDefinition;
using MergeFieldType = TormeRa.Reporting.ModelloDataSources.MergeFieldType;

namespace TormeRa.Reporting.ModelloDataSources.Rate.Solleciti
{
    /// <summary>
    /// Soggetto is not declared here but is set by every constructor, so it comes from the base
    /// class.
    /// </summary>
    public class Sollecito : CambiaDestinatarioDataSource, IModelloDataSource
    {
        public TipoSollecito TipoSollecito { get; set; }
        public Int32 NumeroSollecito { get; set; }
        public DateTime DataGenerazione { get; set; }

        public DateTime VersamentiAl { get; set; }
        public String Note { get; set; }

        public TipoFatturazione StatoFatturazione { get; set; }

        /// <summary>
        /// Totals over the rows in Gestioni. TotaleResiduo is importo minus versato in the
        /// showAccount constructor and a sum of row residues in the others.
        /// </summary>
        public Decimal TotaleImporto { get; set; }
        public Decimal TotaleVersato { get; set; }
        public Decimal TotaleResiduo { get; set; }
        public Decimal TotaleScaduto { get; set; }
        public Decimal TotaleNonScaduto { get; set; }
        /// <summary>
        /// Sum of the Versamenti amounts. With showAccount this list also holds advance payments,
        /// so it can differ from TotaleVersato.
        /// </summary>
        public Decimal TotaleVersamenti { get; set; }

        public Condominio Condominio { get; set; }

        public List<InfoGestione> Gestioni { get; set; }

        public List<LegendaUnita> Unita { get; set; }

        /// <summary>
        /// The building constructors set exactly one of the two flags: more than 10 units sets
        /// HideUnitaTop, otherwise HideUnitaPiePagina is set.
        /// </summary>
        public Boolean HideUnitaTop { get; set; }

        public Boolean HideUnitaPiePagina { get; set; }

        public List<InfoVersamento> Versamenti { get; set; }

        /// <summary>
        /// Only periods flagged with a personalised bank account, one entry per period, sorted by
        /// description.
        /// </summary>
        public List<ContoGestione> ContiGestioni { get; set; }

        #region ctor

        /// <summary>
        /// Sample instance with fixed counts: three periods, four units, four payments and two
        /// accounts. The totals are derived from the generated rows, so they stay consistent with
        /// them.
        /// </summary>
        public Sollecito(int index)
        {
            this.TipoSollecito = TipoSollecito.Successivi;
            this.NumeroSollecito = 1;
            this.DataGenerazione = DateTime.Today;
            this.VersamentiAl = DateTime.Today;
            this.Note = TestData("NOTE", index);
            this.Soggetto = new DestinatarioComunicazione(index);
            this.Condominio = new Condominio(index);
            this.Gestioni = new List<InfoGestione>();

            for (var i = 0; i < 3; i++)
            {
                this.Gestioni.Add(new InfoGestione(i));
            }

            this.Unita = new List<LegendaUnita>();
            for (var j = 0; j < 4; j++)
            {
                this.Unita.Add(new LegendaUnita(j));
            }

            this.Versamenti = new List<InfoVersamento>();
            for (var k = 0; k < 4; k++)
            {
                this.Versamenti.Add(new InfoVersamento(k));
            }

            this.ContiGestioni = new List<ContoGestione>();
            for (int i = 0; i < 2; i++)
            {
                this.ContiGestioni.Add(new ContoGestione(i));
            }

            this.TotaleImporto = this.Gestioni.Sum(x => x.Rate.Sum(y => y.Importo));
            this.TotaleVersato = this.Gestioni.Sum(x => x.Rate.Sum(y => y.Versato));
            this.TotaleResiduo = this.Gestioni.Sum(x => x.Rate.Sum(y => y.Residuo));
            this.TotaleScaduto = this.Gestioni.Sum(g => g.Rate.Sum(r => r.Scaduto));
            this.TotaleNonScaduto = this.Gestioni.Sum(g => g.Rate.Sum(r => r.NonScaduto));
            this.TotaleVersamenti = this.Versamenti.Sum(x => x.Importo);
        }

        /// <summary>
        /// showAccount prepares the data for printing the bank account. Advance payments become
        /// both installment rows and payment entries, and DeltaLiquidazione splits are left out of
        /// the payments.
        /// </summary>
        public Sollecito(TormeRa.Model.Gestioni.Solleciti.Sollecito item, Boolean showAccount)
        {
            this.TipoSollecito = item.TipoSollecito;
            this.NumeroSollecito = item.NumeroSollecito;
            this.DataGenerazione = item.DataGenerazione;
            this.VersamentiAl = item.VersamentiAl;
            this.Note = item.Note;
            this.StatoFatturazione = item.StatoFatturazione;
            this.Soggetto = new DestinatarioComunicazione(item.Soggetto);
            this.Condominio = new Condominio(item.Condominio);

            // Recupero rate
            var rate = item.Rate
                .GroupBy(r => new { r.Rata.Intestatario.Gestione, r.Rata.DataScadenza, r.Rata.Descrizione, r.Rata.TipoPraticaLegaleInCorso })
                .Select(rG => new { rG.Key.Gestione, rG.Key.DataScadenza, rG.Key.Descrizione, rG.Key.TipoPraticaLegaleInCorso, TotaleRata = rG.Sum(x => x.Rata.TotaleRata), TotaleVersato = item.Ripartizioni.Where(x => (x.Ripartizione.Rata != null) && rG.Any(r => r.Rata.Id == x.Ripartizione.Rata.Id)).Sum(x => x.Ripartizione.Importo) })
                .ToList();

            // Recupero acconti
            var acconti = item.Acconti
                .GroupBy(ripAcconto => new { ripAcconto.RipartizioneAcconto.Intestatario.Gestione, ripAcconto.RipartizioneAcconto.Versamento.Data, Descrizione = "Versamento acconto", TipoPraticaLegale = (TipoPratica?)null })
                .Select(rG => new { rG.Key.Gestione, DataScadenza = rG.Key.Data, rG.Key.Descrizione, TipoPraticaLegaleInCorso = rG.Key.TipoPraticaLegale, TotaleRata = 0m, TotaleVersato = rG.Sum(x => x.RipartizioneAcconto.Importo) })
                .ToList();

            //SE DEVE STAMPARE IL C/C DEVE METTERE ANCHE GLI ACCONTI GIUSTI ALTRIMENTI NO
            if (showAccount)
            {
                // AddRange compiles only because both projections build the same anonymous type:
                // same property names, same order and same types. That is why the acconti select
                // uses the TipoPratica? cast and the 0m literal. Installments are grouped by
                // period, due date, description and legal practice type. Advances are grouped by
                // period and payment date, with zero importo.
                rate.AddRange(acconti);
            }

            // Recupero gestioni
            this.Gestioni = new List<InfoGestione>();
            // Grouping by the Gestione object relies on its equality. With showAccount, a period
            // that only has advances still gets its own group.
            var gestioni = rate.GroupBy(r => r.Gestione).ToList();
            this.ContiGestioni = new List<ContoGestione>();
            // Built from the grouped periods, so a period appears here only if it has at least one
            // row in this reminder.
            if (gestioni.Any(x => x.Key.HasContoCorrentePersonalizzato))
            {
                gestioni
                    .Where(x => x.Key.HasContoCorrentePersonalizzato)
                    .Select(x => x.Key)
                    .Distinct()
                    .OrderBy(x => x.Descrizione)
                    .ToList()
                    .ForEach(x =>
                    {
                        this.ContiGestioni.Add(new ContoGestione(x));
                    });
            }
            // The unit legend uses the holder of every installment in the reminder, whatever
            // showAccount is.
            this.Unita = LegendaUnita.GetElenco(item.Rate.Select(x => x.Rata.Intestatario).ToList());

            // Recupero versamenti
            var versamenti = item.Ripartizioni
                    .Where(v => v.Ripartizione.TipoVersamento != TipoVersamento.DeltaLiquidazione || !showAccount)
                    .Select(v => v.Ripartizione.Versamento)
                    .GroupBy(v => v)
                    .Select(vG => vG.Key)
                    .ToList();

            this.Versamenti = new List<InfoVersamento>();
            // The GroupBy on the payment object yields each payment once, even when several of its
            // splits belong to the reminder. The filter above drops DeltaLiquidazione splits only
            // when showAccount is true.
            foreach (var versamento in versamenti.OrderBy(x => x.Data))
            {
                // otherGest sums the splits of this payment that pay an installment outside the
                // reminder but inside one of the periods shown, that is, later installments.
                // Splits with no installment are ignored here.
                var otherGest = versamento.Ripartizioni.Where(x => x.Rata != null && item.Rate.All(r => r.Rata.Id != x.Rata.Id) && gestioni.Any(g => g.Key.Id == x.Rata.Intestatario.Gestione.Id)).Sum(x => x.Importo);
                var info = string.Empty;
                // Splits whose period has no group are reported as paid on excluded periods.
                // Example: a payment of 500, with 100 on an excluded period and 50 on a later
                // installment of a shown period, gets two notes (100 on excluded periods, then 50
                // on later installments) separated by a newline.
                if (versamento.Ripartizioni.Any(x => gestioni.All(g => g.Key.Id != x.Intestatario.Gestione.Id)))
                {
                    info = string.Format("di cui {0:€ #,##0.00} su gestioni escluse da questo riepilogo", versamento.Ripartizioni.Where(x => gestioni.All(g => g.Key.Id != x.Intestatario.Gestione.Id)).Sum(x => x.Importo));
                }
                if (otherGest > 0)
                {
                    info += (info != string.Empty ? "\n" : "") + string.Format("di cui {0:€ #,##0.00} su rate successive", otherGest);
                }
                // With showAccount the amount leaves out DeltaLiquidazione splits, so it matches
                // the account view. Otherwise the payment's full total is shown.
                this.Versamenti.Add(showAccount ?
                    new InfoVersamento(versamento.Data,
                        versamento.Ripartizioni.Where(r => r.TipoVersamento != TipoVersamento.DeltaLiquidazione).Sum(r => r.Importo),
                        info,
                        versamento.InformazioniPagamento,
                        versamento.IncassoNumero,
                        versamento.IncassoAnno) :
                    new InfoVersamento(versamento.Data,
                        versamento.ImportoComplessivo,
                        info,
                        versamento.InformazioniPagamento,
                        versamento.IncassoNumero,
                        versamento.IncassoAnno));
            }

            //Se deve stampare il c/c allora deve aggiungere all'elenco dei versamenti anche gli acconti salvati dell'utente
            //altrimenti non appariranno mai sul c/c
            if (showAccount)
            {
                // Advance entries are appended after the date-sorted payments, not merged into
                // their date order. Their description also fills the payment-information slot, and
                // they carry no receipt number or year.
                foreach (var acconto in acconti.OrderBy(x => x.DataScadenza))
                {
                    this.Versamenti.Add(new InfoVersamento(acconto.DataScadenza, acconto.TotaleVersato, acconto.Descrizione, acconto.Descrizione, null, null) { Acconto = "--> Acconto" });
                }
            }

            // Periods are ordered by start and then by the Gestione itself, so Gestione must be
            // comparable whenever two periods share a start. Rows inside a period go by due date.
            foreach (var g in gestioni.OrderBy(x => x.Key.Inizio).ThenBy(x => x.Key))
            {
                var gest = new InfoGestione(g.Key.Descrizione);
                foreach (var x in g.OrderBy(x => x.DataScadenza))
                {
                    // Residuo is importo minus versato. For an advance row importo is 0, so an
                    // advance of 200 gives a row of 0, 200 and -200, which lowers the residual
                    // total.
                    gest.Rate.Add(new InfoRata(x.DataScadenza, x.Descrizione, x.TotaleRata, x.TotaleVersato, x.TotaleRata - x.TotaleVersato, x.TipoPraticaLegaleInCorso));
                }
                this.Gestioni.Add(gest);
            }

            this.TotaleImporto = this.Gestioni.Sum(x => x.Rate.Sum(y => y.Importo));
            this.TotaleVersato = this.Gestioni.Sum(x => x.Rate.Sum(y => y.Versato));
            // Taken as a difference here. It equals the sum of row residues because each row's
            // residue is built the same way.
            this.TotaleResiduo = this.TotaleImporto - this.TotaleVersato;
            this.TotaleScaduto = this.Gestioni.Sum(g => g.Rate.Sum(r => r.Scaduto));
            this.TotaleNonScaduto = this.Gestioni.Sum(g => g.Rate.Sum(r => r.NonScaduto));
            this.TotaleVersamenti = this.Versamenti.Sum(x => x.Importo);

            // Example: 11 units set HideUnitaTop; 10 or fewer set HideUnitaPiePagina.
            if (this.Unita.Count > 10)
            {
                this.HideUnitaTop = true;
            }
            else
            {
                this.HideUnitaPiePagina = true;
            }
        }

        /// <summary>
        /// Reminder restricted to one owner. Installments, units and payment splits are kept only
        /// when proprietario is among the owners that GetAltriProprietari returns for the holder.
        /// The reference date is DataProprietario, or DataGenerazione when that is null.
        /// StatoFatturazione is left at its default.
        /// </summary>
        public Sollecito(TormeRa.Model.Gestioni.Solleciti.Sollecito item, TormeRa.Model.Anagrafiche.Soggetto proprietario)
        {
            this.TipoSollecito = item.TipoSollecito;
            this.NumeroSollecito = item.NumeroSollecito;
            this.DataGenerazione = item.DataGenerazione;
            this.VersamentiAl = item.VersamentiAl;
            this.Note = item.Note;
            this.Soggetto = new DestinatarioComunicazione(item.Soggetto);
            this.Condominio = new Condominio(item.Condominio);

            // Recupero rate
            var rate = item.Rate
                .Where(r => r.Rata.Intestatario.GetAltriProprietari(item.DataProprietario.GetValueOrDefault(item.DataGenerazione)).Select(i => i.Soggetto.Id).Contains(proprietario.Id))
                .GroupBy(r => new { r.Rata.Intestatario.Gestione, r.Rata.DataScadenza, r.Rata.Descrizione, r.Rata.TipoPraticaLegaleInCorso })
                .Select(rG => new { rG.Key.Gestione, rG.Key.DataScadenza, rG.Key.Descrizione, rG.Key.TipoPraticaLegaleInCorso, TotaleRata = rG.Sum(x => x.Rata.TotaleRata), TotaleVersato = item.Ripartizioni.Where(x => (x.Ripartizione.Rata != null) && rG.Any(r => r.Rata.Id == x.Ripartizione.Rata.Id)).Sum(x => x.Ripartizione.Importo) })
                .ToList();

            // Recupero acconti
            var acconti = item.Acconti
                .GroupBy(ripAcconto => new { ripAcconto.RipartizioneAcconto.Intestatario.Gestione, ripAcconto.RipartizioneAcconto.Versamento.Data, Descrizione = "Versamento acconto", TipoPraticaLegale = (TipoPratica?)null })
                .Select(rG => new { rG.Key.Gestione, DataScadenza = rG.Key.Data, rG.Key.Descrizione, TipoPraticaLegaleInCorso = rG.Key.TipoPraticaLegale, TotaleRata = 0m, TotaleVersato = rG.Sum(x => x.RipartizioneAcconto.Importo) })
                .ToList();

            // Advances are appended in every case and without the owner filter, so each advance of
            // the reminder appears as a zero-importo row.
            rate.AddRange(acconti);

            // Recupero gestioni
            this.Gestioni = new List<InfoGestione>();
            var gestioni = rate.GroupBy(r => r.Gestione).ToList();
            foreach (var g in gestioni.OrderBy(x => x.Key.Inizio).ThenBy(x => x.Key))
            {
                var gest = new InfoGestione(g.Key.Descrizione);
                foreach (var x in g.OrderBy(x => x.DataScadenza))
                {
                    gest.Rate.Add(new InfoRata(x.DataScadenza, x.Descrizione, x.TotaleRata, x.TotaleVersato, x.TotaleRata - x.TotaleVersato, x.TipoPraticaLegaleInCorso));
                }
                this.Gestioni.Add(gest);
            }

            this.ContiGestioni = new List<ContoGestione>();
            if (gestioni.Any(x => x.Key.HasContoCorrentePersonalizzato))
            {
                gestioni
                    .Where(x => x.Key.HasContoCorrentePersonalizzato)
                    .Select(x => x.Key)
                    .Distinct()
                    .OrderBy(x => x.Descrizione)
                    .ToList()
                    .ForEach(x =>
                    {
                        this.ContiGestioni.Add(new ContoGestione(x));
                    });
            }

            // Uses the same owner filter and reference date as the installment rows, so the legend
            // lists only that owner's units.
            this.Unita = LegendaUnita.GetElenco(item.Rate.Where(r => r.Rata.Intestatario.GetAltriProprietari(item.DataProprietario.GetValueOrDefault(item.DataGenerazione)).Select(i => i.Soggetto.Id).Contains(proprietario.Id)).Select(r => r.Rata.Intestatario).ToList());

            // Recupero versamenti
            var versamenti = item.Ripartizioni
                .Where(v => v.Ripartizione.Intestatario.GetAltriProprietari(item.DataProprietario.GetValueOrDefault(item.DataGenerazione)).Select(i => i.Soggetto.Id).Contains(proprietario.Id))
                .Select(v => v.Ripartizione.Versamento)
                .GroupBy(v => v)
                .Select(vG => vG.Key)
                .ToList();

            this.Versamenti = new List<InfoVersamento>();
            // Payment notes here report only amounts on excluded periods, not later installments.
            // The amount is always the full payment total, and advances are not added to this
            // list.
            foreach (var versamento in versamenti.OrderBy(x => x.Data))
            {
                var info = string.Empty;
                if (versamento.Ripartizioni.Any(x => gestioni.All(g => g.Key.Id != x.Intestatario.Gestione.Id)))
                {
                    info = string.Format("di cui {0:€ #,##0.00} su gestioni escluse da questo riepilogo", versamento.Ripartizioni.Where(x => gestioni.All(g => g.Key.Id != x.Intestatario.Gestione.Id)).Sum(x => x.Importo));
                }
                this.Versamenti.Add(new InfoVersamento(versamento.Data,
                    versamento.ImportoComplessivo,
                    info,
                    versamento.InformazioniPagamento,
                    versamento.IncassoNumero,
                    versamento.IncassoAnno));
            }

            this.TotaleImporto = this.Gestioni.Sum(x => x.Rate.Sum(y => y.Importo));
            this.TotaleVersato = this.Gestioni.Sum(x => x.Rate.Sum(y => y.Versato));
            this.TotaleResiduo = this.Gestioni.Sum(x => x.Rate.Sum(y => y.Residuo));
            this.TotaleScaduto = this.Gestioni.Sum(g => g.Rate.Sum(r => r.Scaduto));
            this.TotaleNonScaduto = this.Gestioni.Sum(g => g.Rate.Sum(r => r.NonScaduto));
            this.TotaleVersamenti = this.Versamenti.Sum(x => x.Importo);

            if (this.Unita.Count > 10)
            {
                this.HideUnitaTop = true;
            }
            else
            {
                this.HideUnitaPiePagina = true;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Registers this data source's merge fields under parent. Each MergeFieldDefinition is
        /// created against parent and not stored here. The scalar totals except TotaleVersamenti
        /// get a grouped two-decimal format. Nested objects and lists delegate to their own
        /// FillMergeFields, as Complex or Collection entries.
        /// </summary>
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            new MergeFieldDefinition(parent, "DataGenerazione", "Data Generazione");
            new MergeFieldDefinition(parent, "VersamentiAl", "Versamenti Al");
            new MergeFieldDefinition(parent, "Note");
            var totaleImporto = new MergeFieldDefinition(parent, "TotaleImporto", "Tot. Importo");
            totaleImporto.FormatExpression = "#,##.00";
            var totaleVersato = new MergeFieldDefinition(parent, "TotaleVersato", "Tot. Versato");
            totaleVersato.FormatExpression = "#,##.00";
            var totaleResiduo = new MergeFieldDefinition(parent, "TotaleResiduo", "Tot. Residuo");
            totaleResiduo.FormatExpression = "#,##.00";
            var totaleScaduto = new MergeFieldDefinition(parent, "TotaleScaduto", "Tot. Scaduto");
            totaleScaduto.FormatExpression = "#,##.00";
            var totaleNonScaduto = new MergeFieldDefinition(parent, "TotaleNonScaduto", "Tot. NON Scaduto");
            totaleNonScaduto.FormatExpression = "#,##.00";
            new MergeFieldDefinition(parent, "TotaleVersamenti", "Tot. Versamenti");
            // Soggetto and DestinatarioOriginale share the recipient field layout.
            DestinatarioComunicazione.FillMergeFields(new MergeFieldDefinition(parent, "Soggetto", "Soggetto", MergeFieldType.Complex));
            DestinatarioComunicazione.FillMergeFields(new MergeFieldDefinition(parent, "DestinatarioOriginale", "Destinatario Originale", MergeFieldType.Complex));
            Condominio.FillMergeFields(new MergeFieldDefinition(parent, "Condominio", "Condominio", MergeFieldType.Complex));
            LegendaUnita.FillMergeFields(new MergeFieldDefinition(parent, "Unita", "Unita", MergeFieldType.Collection));
            InfoGestione.FillMergeFields(new MergeFieldDefinition(parent, "Gestioni", "Gestioni", MergeFieldType.Collection));
            InfoVersamento.FillMergeFields(new MergeFieldDefinition(parent, "Versamenti", "Versamenti", MergeFieldType.Collection));
            ContoGestione.FillMergeFields(new MergeFieldDefinition(parent, "ContiGestioni", "C/C Gestioni", MergeFieldType.Collection));
        }

        #endregion
    }
}
