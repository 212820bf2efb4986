/*
 * Builds the data objects for a printed payment reminder: one installment row per group of
 * installments with the same management, due date, description and legal case type, one payment
 * row per distinct payment, plus the reminder's totals. The first constructor keeps only
 * installments and payments whose holder's GetAltriProprietari list contains a given owner, so
 * that owner gets a filtered copy. The second keeps everything and builds the list of copy
 * recipients. In both, the totals are read from the Rate and Versamenti lists, so they must be
 * computed after those lists are filled.
 */
using TormeRa.Common.Extensions;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.Condomini.Pratiche;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.Solleciti;
using TormeRa.Reporting.Stampe.Subreports;
using MoreLinq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TormeRa.Reporting.Stampe.Rate.DataSources
{
    public class SollecitoSoggettoDS
    {
        /// <summary>
        /// The owner filter is written three times, twice on Rate and once on Ripartizioni, with
        /// the date DataProprietario, or DataGenerazione when that is null. A change to one must be
        /// made to all three, or the totals will mix different sets of items.
        /// </summary>
        public SollecitoSoggettoDS(Sollecito s, Soggetto proprietario)
        {
            Rate = new List<SollecitoRataDS>();
            Versamenti = new List<SollecitoVersamentoDS>();
            DescrizioneBanca = "{Istituto} - {Filiale} - IBAN: {Iban} ".FormatWith(s.Condominio.ContoCorrentePredefinito) + "intestato a {Dicitura} {Denominazione}".FormatWith(s.Condominio);
            DataGenerazione = s.DataGenerazione;
            Soggetto = s.Soggetto;
            SoggettoProprietario = proprietario;
            Condominio = s.Condominio;
            VersamentiAl = s.VersamentiAl;
            Note = s.Note;
            Unita = new List<UnitaImmobiliareLegenda>();
            s.Rate.Where(r => r.Rata.Intestatario.GetAltriProprietari(s.DataProprietario ?? s.DataGenerazione).Select(i => i.Soggetto.Id).ToList().Contains(proprietario.Id))
                    .Select(r => r.Rata.Intestatario).ToList()
                    .ForEach(i => UnitaImmobiliareLegenda.AddUnitaToElenco(i, Unita));
            // Worked example: two installments of 100 and 50 fall in one group and have
            // allocations of 30 and 20. The row then shows 150 due, 50 paid and 100 residual.
            // Allocations with a null Rata are never counted against any row.
            s.Rate.Where(r => r.Rata.Intestatario.GetAltriProprietari(s.DataProprietario ?? s.DataGenerazione).Select(i => i.Soggetto.Id).ToList().Contains(proprietario.Id))
                  .GroupBy(r => new { r.Rata.Intestatario.Gestione, r.Rata.DataScadenza, r.Rata.Descrizione, r.Rata.TipoPraticaLegaleInCorso })
                  .Select(rG => new
                  {
                      Gestione = rG.Key.Gestione,
                      DataScadenza = rG.Key.DataScadenza,
                      Descrizione = rG.Key.Descrizione,
                      TipoPraticaLegaleInCorso = rG.Key.TipoPraticaLegaleInCorso,
                      TotaleRata = rG.Sum(x => x.Rata.TotaleRata),
                      TotaleVersato = s.Ripartizioni.Where(x => x.Ripartizione.Rata != null && rG.Any(r => r.Rata.Id == x.Ripartizione.Rata.Id)).Sum(x => x.Ripartizione.Importo)
                  }).ToList().ForEach(x =>
                  {
                      Rate.Add(new SollecitoRataDS(x.Gestione, x.DataScadenza, x.Descrizione, x.TotaleRata, x.TotaleVersato, x.TotaleRata - x.TotaleVersato, x.TipoPraticaLegaleInCorso));
                  });
            // Grouping by Versamento lists a payment split over several allocations only once. Its
            // amount is the full ImportoComplessivo, not just the allocated share.
            s.Ripartizioni.Where(v => v.Ripartizione.Intestatario.GetAltriProprietari(s.DataProprietario ?? s.DataGenerazione).Select(i => i.Soggetto.Id).ToList().Contains(proprietario.Id))
                          .GroupBy(v => v.Ripartizione.Versamento)
                          .Select(vG => vG.Key)
                          .ToList()
                          .ForEach(v => { Versamenti.Add(new SollecitoVersamentoDS(v.Data, v.ImportoComplessivo)); });

            // This is the sum of the filtered rows' residuals, whereas the other constructor takes
            // the reminder's stored ImportoSollecito.
            ResiduoSollecito = Rate.Sum(r => r.Residuo);
            // This is the part of the listed payments not allocated to the listed installments.
            // For example, payments of 200 against rows with 150 paid give 50.
            VersatoAltrePosizioni = Versamenti.Sum(v => v.Importo) - Rate.Sum(r => r.TotaleVersato);
            TotaleVersato = Versamenti.Sum(v => v.Importo);
        }

        /// <summary>
        /// Takes every installment and allocation of the reminder without owner filtering, so
        /// SoggettoProprietario stays null.
        /// </summary>
        public SollecitoSoggettoDS(Sollecito s)
        {
            Rate = new List<SollecitoRataDS>();
            Versamenti = new List<SollecitoVersamentoDS>();
            if (s.InviaCopiaProprietario)
            {
                // Owners are read at DataGenerazione only, not DataProprietario. GroupBy on
                // Soggetto removes duplicates when one owner appears under several holders.
                var soggettiCopia = s.Intestatari.SelectMany(i => i.Intestatario.GetAltriProprietari(s.DataGenerazione))
                                             .GroupBy(i => i.Soggetto).Select(i => i.Key).ToList();
                // Aggregate without a seed throws on an empty sequence, so this check is needed.
                // CopiaConoscenza stays null when there are no owners or the copy flag is off.
                if (soggettiCopia.Count > 0)
                {
                    // Names are joined one per line, for example "A\nB" for two owners.
                    CopiaConoscenza = soggettiCopia.Select(x => x.Denominazione).Aggregate((current, next) => current + "\n" + next);
                }
            }
            DescrizioneBanca = "{Istituto} - {Filiale} - IBAN: {Iban} ".FormatWith(s.Condominio.ContoCorrentePredefinito) + "intestato a {Dicitura} {Denominazione}".FormatWith(s.Condominio);
            DataGenerazione = s.DataGenerazione;
            Soggetto = s.Soggetto;
            Condominio = s.Condominio;
            VersamentiAl = s.VersamentiAl;
            Note = s.Note;
            // The residual comes from the reminder itself, not from the rows, so it may differ
            // from the sum of Rate residuals.
            ResiduoSollecito = s.ImportoSollecito;
            Unita = new List<UnitaImmobiliareLegenda>();
            s.Rate.ForEach(r => UnitaImmobiliareLegenda.AddUnitaToElenco(r.Rata.Intestatario, Unita));
            s.Rate.GroupBy(r => new
            {
                r.Rata.Intestatario.Gestione,
                r.Rata.DataScadenza,
                r.Rata.Descrizione,
                r.Rata.TipoPraticaLegaleInCorso
            })
                  .Select(rG => new
                  {
                      Gestione = rG.Key.Gestione,
                      DataScadenza = rG.Key.DataScadenza,
                      Descrizione = rG.Key.Descrizione,
                      TipoPraticaLegaleInCorso = rG.Key.TipoPraticaLegaleInCorso,
                      TotaleRata = rG.Sum(x => x.Rata.TotaleRata),
                      TotaleVersato = s.Ripartizioni.Where(x => x.Ripartizione.Rata != null && rG.Any(r => r.Rata.Id == x.Ripartizione.Rata.Id)).Sum(x => x.Ripartizione.Importo)
                  }).ToList().ForEach(x =>
                  {
                      Rate.Add(new SollecitoRataDS(x.Gestione, x.DataScadenza, x.Descrizione, x.TotaleRata, x.TotaleVersato, x.TotaleRata - x.TotaleVersato, x.TipoPraticaLegaleInCorso));
                  });
            // Unfiltered: every payment with an allocation on this reminder is listed once, at its
            // full amount.
            s.Ripartizioni.GroupBy(v => v.Ripartizione.Versamento)
                          .Select(vG => vG.Key)
                          .ToList()
                          .ForEach(v => { Versamenti.Add(new SollecitoVersamentoDS(v.Data, v.ImportoComplessivo)); });
            VersatoAltrePosizioni = Versamenti.Sum(v => v.Importo) - Rate.Sum(r => r.TotaleVersato);
            TotaleVersato = Versamenti.Sum(v => v.Importo);
        }

        public DateTime DataGenerazione { get; set; }
        public Soggetto Soggetto { get; set; }
        public Soggetto SoggettoProprietario { get; set; }
        public Condominio Condominio { get; set; }
        public DateTime VersamentiAl { get; set; }
        public List<SollecitoRataDS> Rate { get; set; }
        public List<SollecitoVersamentoDS> Versamenti { get; set; }
        public List<UnitaImmobiliareLegenda> Unita { get; set; }
        public string Note { get; set; }
        public decimal ResiduoSollecito { get; set; }
        public string DescrizioneBanca { get; set; }
        public string CopiaConoscenza { get; set; }
        public decimal VersatoAltrePosizioni { get; set; }
        public decimal TotaleVersato { get; set; }
    }

    public class SollecitoRataDS
    {
        /// <summary>
        /// The residual is computed by the caller as total minus paid, and it is stored as given. g
        /// must not be null, because its description and start date are copied out. When there is
        /// no legal case type, PraticaLegale is an empty string rather than null, so the report
        /// shows a blank.
        /// </summary>
        public SollecitoRataDS(Gestione g, DateTime dataScadza, string descrizione, decimal totale, decimal versato, decimal residuo, TipoPratica? tipoPratica)
        {
            GestioneOggetto = g;
            Gestione = g.Descrizione;
            InizioGestione = g.Inizio;
            DataScadenza = dataScadza;
            DescrizioneRata = descrizione;
            TotaleRata = totale;
            TotaleVersato = versato;
            Residuo = residuo;
            if (tipoPratica.HasValue)
            {
                PraticaLegale = tipoPratica.Value.GetDescrizione();

            }
            else
            {
                PraticaLegale = string.Empty;
            }
        }
        public string Gestione { get; set; }
        public Gestione GestioneOggetto { get; set; }
        public DateTime InizioGestione { get; set; }
        public DateTime DataScadenza { get; set; }
        public string DescrizioneRata { get; set; }
        public decimal TotaleRata { get; set; }
        public decimal TotaleVersato { get; set; }
        public decimal Residuo { get; set; }
        public string PraticaLegale { get; set; }
    }

    public class SollecitoVersamentoDS
    {
        public SollecitoVersamentoDS(DateTime dataVersamento, decimal importo)
        {
            DataVersamento = dataVersamento;
            Importo = importo;
        }
        public DateTime DataVersamento { get; set; }
        public decimal Importo { get; set; }
    }
}
