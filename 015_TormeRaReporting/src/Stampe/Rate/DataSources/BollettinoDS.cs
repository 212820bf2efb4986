/*
 * Builds one payment-slip record per recipient from a list of instalments, ready to bind to a
 * report. GetReportDs picks the grouping key from two flags: accorpaPosizioni merges all of a
 * subject's positions, otherwise each intestatario gets its own slips, and scadenzeSingole adds
 * the due date so each due date is a separate slip. It drops groups with nothing left to pay,
 * copies the three copy titles onto every record, then sorts. The constructor picks the bank
 * account shown on the slip.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TormeRa.Common.Extensions;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Model.Gestioni.Rate;

namespace TormeRa.Reporting.Stampe.Rate.DataSources {
    public class BollettinoDS {
        public int Sort { get; set; }
        public Condominio Condominio { get; set; }
        public Soggetto Soggetto { get; set; }
        public List<Rata> Rate { get; set; }
        public ContoCorrenteCondominio ContoCorrente { get; set; }
        public string TitoloCopia1 { get; set; }
        public string TitoloCopia2 { get; set; }
        public string TitoloCopia3 { get; set; }
        /// <summary>
        /// Latest due date among the instalments; an empty list yields today, so the sort in
        /// GetReportDs never calls Max on an empty sequence.
        /// </summary>
        public DateTime DataUltimaRata { get { return this.Rate.Any() ? this.Rate.Max(x => x.DataScadenza) : DateTime.Today; } }
        /// <summary>
        /// Sums Residuo rather than the full amount, so a partly paid instalment counts only for
        /// what is still owed.
        /// </summary>
        public decimal Totale { get { return this.Rate.Sum(x => x.Residuo); } }
        public static List<BollettinoDS> GetReportDs(Condominio condominio, List<Rata> rate, bool accorpaPosizioni, bool scadenzeSingole, string titolo1, string titolo2, string titolo3, Common.Enums.ModalitaGenerica ordinamento) {
            List<BollettinoDS> lista = null;
            if (accorpaPosizioni) {
                if (scadenzeSingole) {
                    lista = rate.GroupBy(r => new { r.Intestatario.Soggetto, r.DataScadenza }).Select(rG => new BollettinoDS(condominio, rG.Key.Soggetto, rG.ToList())).ToList();
                } else {
                    lista = rate.GroupBy(r => new { r.Intestatario.Soggetto }).Select(rG => new BollettinoDS(condominio, rG.Key.Soggetto, rG.ToList())).ToList();
                }
            } else if (scadenzeSingole) {
                lista = rate.GroupBy(r => new { r.Intestatario, r.DataScadenza }).Select(rG => new BollettinoDS(condominio, rG.Key.Intestatario.Soggetto, rG.ToList())).ToList();
            } else {
                lista = rate.GroupBy(r => new { r.Intestatario }).Select(rG => new BollettinoDS(condominio, rG.Key.Intestatario.Soggetto, rG.ToList())).ToList();
            }

            // A group whose residuals net to zero or below, e.g. 50 and -50, gets no slip.
            lista.RemoveAll(x => x.Totale <= 0);

            lista.ForEach(x => {
                x.TitoloCopia1 = titolo1;
                x.TitoloCopia2 = titolo2;
                x.TitoloCopia3 = titolo3;
            });

            // Ordering by subject sorts by name then latest due date; ordering by unit sorts by the
            // lowest unit code first, with empty string when none.
            if (ordinamento == Common.Enums.ModalitaGenerica.Soggetto) {
                lista = lista.OrderBy(x => x.Soggetto.Denominazione).ThenBy(x => x.DataUltimaRata).ToList();
            } else {
                lista = lista.OrderBy(x => x.Rate.MinOrDefault(r => r.Intestatario.CodiceUnitaInGestione, "")).ThenBy(x => x.Soggetto.Denominazione).ThenBy(x => x.DataUltimaRata).ToList();
            }
            return lista;
        }

        /// <summary>
        /// The account starts as the condominium's default and is replaced only when every
        /// instalment belongs to the same gestione; instalments from two gestioni keep the
        /// condominium account.
        /// </summary>
        public BollettinoDS(Condominio condominio, Soggetto soggetto, List<Rata> rate) {
            Condominio = condominio;
            Soggetto = soggetto;
            Rate = rate;
            ContoCorrente = Condominio.ContoCorrentePredefinito;
            if (rate.Any()) {
                var gestioni = rate.Select(x => x.Intestatario.Gestione).Distinct().ToList();
                if (gestioni.Count == 1) {
                    ContoCorrente = gestioni[0].ContoCorrentePredefinito;
                }
            }
        }
    }    
}
