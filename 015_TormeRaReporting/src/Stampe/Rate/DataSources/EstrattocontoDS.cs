/*
 * Builds the account-statement data for a Condominio, one EstrattocontoDS per Soggetto, plus
 * ECVersamentoDS, which copies a Versamento into flat fields for the report. CreaEstratticonto
 * reads everything through one UnitOfWork. For each Soggetto it loads the units, the Versamento
 * records and, for each Gestione, the Rata and RipartizioneVersamento rows up to the configured
 * dates. It then merges and balances each Gestione and totals what remains. Statements left with
 * no payments and no rows are dropped before returning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpo;
using TormeRa.Model.Gestioni.Rate;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.Gestioni.Versamenti;
using TormeRa.Model.Gestioni;
using TormeRa.Reporting.Stampe.Subreports;
using TormeRa.Model.Gestioni.Intestatari;

namespace TormeRa.Reporting.Stampe.Rate.DataSources
{
    public class EstrattocontoDS
    {
        public Soggetto Soggetto { get; set; }
        public List<ECVersamentoDS> Versamenti { get; set; }
        public List<ECGestioneDS> Gestioni { get; set; }
        public Condominio Condominio { get; set; }
        /// <summary>
        /// Derived rather than stored: TotaleDare 500 and TotaleAvere 350 give 150, so a positive
        /// value means Dare exceeds Avere.
        /// </summary>
        public decimal Sbilancio { get { return TotaleDare - TotaleAvere; } }
        public decimal TotaleDare { get; set; }
        public decimal TotaleAvere { get; set; }
        public DateTime DataGenerazione { get; set; }
        public List<UnitaImmobiliareLegenda> Unita { get; set; }

        /// <summary>
        /// The lists start empty so the builder can add to them without null checks, and
        /// DataGenerazione is today's date with no time part.
        /// </summary>
        public EstrattocontoDS()
        {
            this.Versamenti = new List<ECVersamentoDS>();
            this.Gestioni = new List<ECGestioneDS>();
            this.Unita = new List<UnitaImmobiliareLegenda>();
            this.DataGenerazione = DateTime.Today;
        }

        public static IList<EstrattocontoDS> CreaEstratticonto(IList<Soggetto> soggetti, Condominio condominio, IList<Gestione> gestioni, EstrattocontoDSConfig config)
        {
            DateTime? dataRate = config.DataRate;
            DateTime? dataVersamenti = config.DataVersamenti;
            bool accorpaUnita = config.AccorpaUnita;
            bool escludiVersamentiAltreGestioni = config.EscludiVersamentiAltreGestioni;
            bool visualizzaLegendaUnitaAPiePagina = config.VisualizzaLegendaUnitaAPiePagina;

            // One session serves every query and every GetObjectByKey, so the Soggetto, Condominio
            // and Gestione objects attached to the results come from the same session as the
            // queried rows.
            UnitOfWork uow = new UnitOfWork();
            XPQuery<Rata> queryRate = new XPQuery<Rata>(uow);
            XPQuery<RipartizioneVersamento> queryRipVersamenti = new XPQuery<RipartizioneVersamento>(uow);
            XPQuery<Versamento> queryVersamenti = new XPQuery<Versamento>(uow);
            XPQuery<IntestatarioUnitaImmobiliare> queryIntestatari = new XPQuery<IntestatarioUnitaImmobiliare>(uow);

            List<EstrattocontoDS> estratticonto = new List<EstrattocontoDS>();
            List<Guid> idsGestione = gestioni.Select(x => x.Id).ToList();
            // The earliest Inizio among the given Gestione objects is the lower bound for the
            // direct payment query below, so a Versamento dated before every selected Gestione is
            // not read there.
            DateTime minDataVersamenti = gestioni.Min(x => x.Inizio);

            Condominio condominiocache = uow.GetObjectByKey<Condominio>(condominio.Id);

            //Per ogni soggetto prendo i versamenti, le gestioni e la gestioni fino al giorno di scadenza delle rate
            foreach (Soggetto soggetto in soggetti)
            {
                //creo un nuovo EstrattocontoDS
                EstrattocontoDS ec = new EstrattocontoDS();

                // The Soggetto is reloaded by key into this session instead of using the caller's
                // instance.
                ec.Soggetto = uow.GetObjectByKey<Soggetto>(soggetto.Id);
                ec.Condominio = condominiocache;

                // Units come only from the holders of the selected Gestione objects.
                // AddUnitaToElenco receives each holder together with the shared list.
                queryIntestatari.Where(i => idsGestione.Contains(i.Gestione.Id) && i.Soggetto.Id == soggetto.Id).ToList().ForEach(x => UnitaImmobiliareLegenda.AddUnitaToElenco(x, ec.Unita));

                foreach (Versamento versamento in queryVersamenti.Where(v => v.Soggetto.Id == soggetto.Id && v.Data >= minDataVersamenti && v.Data <= dataVersamenti && v.Condominio.Id == condominio.Id))
                {
                    // A payment can also reach this statement through an installment's allocations
                    // further down, so AggiungiVersamento ignores repeated Ids.
                    ec.AggiungiVersamento(versamento, idsGestione, escludiVersamentiAltreGestioni);
                }


                //Ciclo tutte le gestioni richiamando le rate
                foreach (Gestione gestione in gestioni)
                {
                    ECGestioneDS gds = new ECGestioneDS(uow.GetObjectByKey<Gestione>(gestione.Id));

                    // Only Rata rows whose DataScadenza is on or before dataRate are listed.
                    foreach (Rata rata in queryRate.Where(r => r.Intestatario.Soggetto.Id == soggetto.Id && r.Intestatario.Gestione.Id == gestione.Id && r.DataScadenza <= dataRate))
                    {
                        gds.AggiungiRata(rata);
                    }

                    foreach (RipartizioneVersamento versamento in queryRipVersamenti.Where(v => v.Intestatario.Gestione.Id == gestione.Id && v.Intestatario.Soggetto.Id == soggetto.Id && v.Versamento.Data <= dataVersamenti))
                    {
                        gds.AggiungiVersamento(versamento);
                    }

                    // This collects the Versamento behind every allocation of the listed Rata
                    // rows. GroupBy keeps each Versamento once even when it paid several of them,
                    // and the date check below still applies.
                    foreach (Versamento versamento in gds.RigheEstrattoconto.Where(x => x.Rata != null).SelectMany(x => x.Rata.Versamenti).GroupBy(x => x.Versamento).Select(x => x.Key))
                    {
                        if (versamento.Data <= dataVersamenti)
                            ec.AggiungiVersamento(versamento, idsGestione, escludiVersamentiAltreGestioni);
                    }


                    // AccorpaUnita and Accorpa are alternatives. Only one merge runs, chosen by
                    // the configuration, and it runs before the balance is computed.
                    if (accorpaUnita)
                        gds.AccorpaUnita();
                    else
                        gds.Accorpa();

                    gds.CalcolaSbilancio();

                    // A Gestione with no rows after merging is left out of the statement.
                    if (gds.RigheEstrattoconto.Count > 0)
                        ec.Gestioni.Add(gds);
                }
                // Closed Gestione objects stay in the list but add nothing to TotaleDare or
                // TotaleAvere, and so nothing to Sbilancio.
                ec.TotaleDare = ec.Gestioni.Where(x => !x.Chiusa).SelectMany(x => x.RigheEstrattoconto).Sum(x => x.Dare);
                ec.TotaleAvere = ec.Gestioni.Where(x => !x.Chiusa).SelectMany(x => x.RigheEstrattoconto).Sum(x => x.Avere);
                estratticonto.Add(ec);
            }

            // ToList copies the matches first, because removing items from the list while
            // enumerating it would throw.
            foreach (EstrattocontoDS ec in estratticonto.Where(x => x.Versamenti.Count == 0 && x.Gestioni.All(g => g.RigheEstrattoconto.Count == 0)).ToList())
            {
                estratticonto.Remove(ec);
            }

            return estratticonto;
        }


        /// <summary>
        /// Aggiunge il versamento alla collezione di versamenti dell'EstrattocontoDS, se non esiste già
        /// </summary>
        /// <param name="versamento"></param>
        private void AggiungiVersamento(Versamento versamento, List<Guid> idsGestione, bool escludiVersamentiAltreGestioni)
        {
            // A Versamento whose Id is already present is skipped, because the same payment can
            // arrive from both the direct query and the installment allocations.
            if (this.Versamenti.Any(x => x.Id == versamento.Id))
                return;

            var v = new ECVersamentoDS(versamento);
            // This sums the allocations going to a Gestione outside the selection. For example, an
            // Importo of 300 split 200 to a selected Gestione and 100 elsewhere gives 100.
            v.ImportoAltreGestioni = versamento.Ripartizioni.Where(x => !idsGestione.Contains(x.Intestatario.Gestione.Id)).Sum(x => x.Importo);

            // When the option is on and the whole amount went elsewhere (for example 100 of 100),
            // the payment is not listed.
            if (escludiVersamentiAltreGestioni && v.Importo == v.ImportoAltreGestioni)
                return;

            this.Versamenti.Add(v);
        }
    }


    public class ECVersamentoDS
    {
        public Guid Id { get; set; }
        public DateTime Data { get; set; }
        public string Descrizione { get; set; }
        public decimal Importo { get; set; }
        public decimal ImportoAltreGestioni { get; set; }
        public string Note { get; set; }
        public string InformazioniPagamento { get; set; }
        public int? NrIncasso { get; set; }
        public int? AnnoIncasso { get; set; }

        public ECVersamentoDS(Versamento versamento)
        {
            this.Id = versamento.Id;
            this.Data = versamento.Data;
            // The text names EffettuatoDa and gains the " - da dilazione" suffix whenever
            // Dilazione is set. Importo takes the full ImportoComplessivo, including any part
            // allocated to other Gestione objects.
            this.Descrizione = string.Format("Versamento effettuato da {0}", versamento.EffettuatoDa) + (versamento.Dilazione != null ? " - da dilazione" : "");
            this.Importo = versamento.ImportoComplessivo;
            this.Note = versamento.Note;
            this.InformazioniPagamento = versamento.InformazioniPagamento;
            this.NrIncasso = versamento.IncassoNumero;
            this.AnnoIncasso = versamento.IncassoAnno;
        }
    }
}
