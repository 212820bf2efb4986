/*
 * Turns per-holder statement data into flat report rows and builds a table of budget ledgers for
 * printing. ProspettoIntestatarioDS copies one ProspettoIntestatario into a row, collapsing every
 * takeover instalment into a single entry with number -1. Its list constructor and
 * AccorpaPosizioni merge several rows by summing totals and matching instalments, optionally
 * scaled by a coefficient. GetImportoRata then reads one instalment amount per report column.
 * ReportContixTabellaDS splits the budget's ledgers into shared and per-person lists, then drops
 * zero accounts, zero ledgers and empty ledgers according to its two flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TormeRa.Common.Utils;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Preventivi;

namespace TormeRa.Reporting.Stampe.PreventiviConsuntivi.Preventivi.DataSources {
    public class ProspettoIntestatarioDS {
        public IntestatarioUnitaImmobiliare Intestatario { get; set; }

        public string Denominazione { get; set; }

        public int OrdinamentoGruppoCorpo { get; set; }

        public string GruppoCorpo { get; set; }

        public int OrdinamentoCorpo { get; set; }

        public string DescrizioneCorpo { get; set; }

        public string CodiceCorpo { get; set; }


        public decimal TotalePreventivo { get; set; }

        public decimal SaldoGestionePrecedente { get; set; }

        public decimal Versamenti { get; set; }

        public decimal ResiduoAcconti { get; set; }

        public decimal Credito { get; set; }

        public List<ProspettoIntestatarioRataDS> Rate { get; set; }

        public decimal GiorniProprieta { get; set; }


        /// <summary>
        /// Fills the row from one statement item; Intestatario, its Soggetto and its
        /// UnitaImmobiliare are dereferenced without checks, so all must be set. When the
        /// alternative description flag is on, the name comes from StringUtils.FirstNotNullNotEmpty
        /// over the alternative description and the subject's name.
        /// </summary>
        public ProspettoIntestatarioDS(ProspettoIntestatario item) {
            this.Intestatario = item.Intestatario;

            this.Denominazione = this.Intestatario.DescrizioneAlternativaRipartoAttiva
                ? StringUtils.FirstNotNullNotEmpty(this.Intestatario.DescrizioneAlternativaRiparto, this.Intestatario.Soggetto.Denominazione)
                : this.Intestatario.Soggetto.Denominazione;

            this.Rate = new List<ProspettoIntestatarioRataDS>();


            // Without a Corpo the two orderings stay 0 and the three strings stay null.
            if (this.Intestatario.UnitaImmobiliare.Corpo != null) {
                this.OrdinamentoGruppoCorpo = this.Intestatario.UnitaImmobiliare.Corpo.OrdinamentoGruppo;
                this.GruppoCorpo = this.Intestatario.UnitaImmobiliare.Corpo.Gruppo;
                this.OrdinamentoCorpo = this.Intestatario.UnitaImmobiliare.Corpo.Ordinamento;
                this.DescrizioneCorpo = this.Intestatario.UnitaImmobiliare.Corpo.Descrizione;
                this.CodiceCorpo = this.Intestatario.UnitaImmobiliare.Corpo.Codice;
            }

            this.TotalePreventivo = item.TotalePreventivo;

            this.SaldoGestionePrecedente = item.SaldoGestionePrecedente;

            this.Versamenti = item.TotaleVersamenti;

            this.ResiduoAcconti = item.ResiduoAcconti;

            this.Credito = item.Credito;

            // Ordinary and advance instalments are copied one to one, keeping their due date.
            foreach (ProspettoRata item2 in item.Rate.Where(x => !x.Ratasubentro)) {
                this.Rate.Add(new ProspettoIntestatarioRataDS {
                    TipoRata = item2.TipoRata,
                    NumeroRata = item2.NumeroRata,
                    Importo = item2.TotaleRata,
                    RataSubentro = item2.Ratasubentro,
                    DataRata = item2.DataScadenza
                });
            }
            // All takeover instalments become one entry with type Ordinaria, number -1 and no
            // date; for example, takeovers of 50 and 30 give one entry of 80.
            if (item.Rate.Any(x => x.Ratasubentro)) {
                this.Rate.Add(new ProspettoIntestatarioRataDS {
                    TipoRata = TipoRata.Ordinaria,
                    NumeroRata = -1,
                    Importo = item.Rate.Where(x => x.Ratasubentro).Sum(x => x.TotaleRata),
                    RataSubentro = true
                });

            }
        }

        /// <summary>
        /// Merges rows of the same holder into one; First throws on an empty list. The holder comes
        /// from the item with the lowest CodiceUnitaInGestione, while the name comes from the first
        /// item in list order. Totals start at zero and are filled by AccorpaPosizioni.
        /// </summary>
        public ProspettoIntestatarioDS(List<ProspettoIntestatarioDS> items) {
            this.OrdinamentoGruppoCorpo = 0;
            this.GruppoCorpo = "";
            this.OrdinamentoCorpo = 0;
            this.DescrizioneCorpo = "";
            this.CodiceCorpo = "";
            this.Intestatario = items.OrderBy(i => i.Intestatario.CodiceUnitaInGestione).First().Intestatario;
            this.Denominazione = items.First().Denominazione;
            AccorpaPosizioni(items);
        }


        /// <summary>
        /// Adds each item's totals and instalments, times coefficiente, onto this row, so repeated
        /// calls accumulate. With coefficiente 0.5, two items each holding instalment 1 of 100
        /// yield one instalment 1 of 100.
        /// </summary>
        public void AccorpaPosizioni(List<ProspettoIntestatarioDS> items, decimal coefficiente = 1) {
            if (this.Rate == null || this.Rate.Count == 0) {
                this.Rate = new List<ProspettoIntestatarioRataDS>();
            }

            TotalePreventivo += (items.Sum(i => i.TotalePreventivo * coefficiente));
            SaldoGestionePrecedente += (items.Sum(i => i.SaldoGestionePrecedente * coefficiente));
            Versamenti += (items.Sum(i => i.Versamenti * coefficiente));
            ResiduoAcconti += (items.Sum(i => i.ResiduoAcconti * coefficiente));
            Credito += (items.Sum(i => i.Credito * coefficiente));

            foreach (ProspettoIntestatarioDS itemSource in items) {
                foreach (ProspettoIntestatarioRataDS rata in itemSource.Rate.Where(x => !x.RataSubentro)) {
                    // Instalments are matched on due date, type and number together, so the same
                    // number with different dates stays separate.
                    ProspettoIntestatarioRataDS itemTarget = this.Rate.FirstOrDefault(r => (r.DataRata == rata.DataRata
                        && r.TipoRata == rata.TipoRata
                        && r.NumeroRata == rata.NumeroRata && !rata.RataSubentro));

                    if (itemTarget == null) {
                        itemTarget = new ProspettoIntestatarioRataDS();
                        itemTarget.Importo = rata.Importo * coefficiente;
                        itemTarget.TipoRata = rata.TipoRata;
                        itemTarget.NumeroRata = rata.NumeroRata;
                        itemTarget.DataRata = rata.DataRata;
                        this.Rate.Add(itemTarget);
                    } else {
                        itemTarget.Importo += (rata.Importo * coefficiente);
                    }
                }

                // Each source's takeover amounts are added into the single -1 entry, which is
                // created on first need.
                if (itemSource.Rate.Any(x => x.RataSubentro)) {
                    ProspettoIntestatarioRataDS itemTarget = this.Rate.FirstOrDefault(r => r.NumeroRata == -1 && r.TipoRata == TipoRata.Ordinaria && r.RataSubentro);
                    if (itemTarget == null) {
                        itemTarget = new ProspettoIntestatarioRataDS();
                        itemTarget.Importo = itemSource.Rate.Where(x => x.RataSubentro).Sum(x => x.Importo * coefficiente);
                        itemTarget.TipoRata = TipoRata.Ordinaria;
                        itemTarget.NumeroRata = -1;
                        itemTarget.RataSubentro = true;
                        this.Rate.Add(itemTarget);
                    } else {
                        itemTarget.Importo += itemSource.Rate.Where(x => x.RataSubentro).Sum(x => x.Importo * coefficiente);
                    }
                }
            }
        }



        /// <summary>
        /// Advance columns are matched on due date alone and every other column on ordinary
        /// instalment number. The first match wins, and a missing instalment gives 0. Asking for
        /// number -1 returns the merged takeover entry.
        /// </summary>
        public decimal GetImportoRata(TipoColonnaProspetto tipoColonna, int numeroRata, DateTime? dataRata) {
            ProspettoIntestatarioRataDS ds = null;

            if (tipoColonna == TipoColonnaProspetto.RataAcconto) {
                ds = Rate.FirstOrDefault(r => r.TipoRata == TipoRata.Acconto && r.DataRata == dataRata);
            } else {
                ds = Rate.FirstOrDefault(r => r.TipoRata == TipoRata.Ordinaria && r.NumeroRata == numeroRata);
            }

            if (ds == null) {
                return 0;
            }

            return ds.Importo;
        }


        /// <summary>
        /// Fornisce un totale degli eventuali importi di subentro per le singole rate
        /// </summary>
        public decimal TotaleSubentro { get => this.Rate.Where(x => x.RataSubentro).Sum(x => x.Importo); }

    }

    /// <summary>
    /// One instalment of a row; NumeroRata -1 with RataSubentro set marks the merged takeover
    /// entry.
    /// </summary>
    public class ProspettoIntestatarioRataDS {
        public TipoRata TipoRata { get; set; }

        public int NumeroRata { get; set; }

        public decimal Importo { get; set; }

        public bool RataSubentro { get; set; }

        public DateTime? DataRata { get; set; }

    }

    public class TrasferimentoSaldoPreventivoDS {
        public string StatoPosizione { get; set; }

        public string Origine { get; set; }

        public string Destinazione { get; set; }

        public string TipoSaldo { get; set; }

        public decimal Importo { get; set; }

        public string Note { get; set; }
    }

    /// <summary>
    /// Holds a budget's ledger table for printing; it is filtered once in the constructor.
    /// </summary>
    public class ReportContixTabellaDS {
        public Preventivo Preventivo { get; set; }

        public List<MastroPreventivoDS> Mastri { get; set; }

        public List<SpesePersonaliPreventivoDS> Personali { get; set; }

        readonly bool _mastriAZero;
        readonly bool _contiAZero;

        /// <summary>
        /// Shared ledgers ordered by their allocation table (reading ledgers get one progressive code
        /// each), then by code, and the per-person ledgers; zero ledgers and accounts are dropped unless
        /// asked for, and so are ledgers left with no account.
        /// </summary>
        public ReportContixTabellaDS(Preventivo preventivo, bool mastriAZero, bool contiAZero, List<Guid> intestatariId = null) {
            _mastriAZero = mastriAZero;
            _contiAZero = contiAZero;
            Preventivo = preventivo;
            // Reading ledgers get 0, 1, 2… in ledger-code order, and all others get 0. For
            // example, codes A (reading), B and C (reading) give A 0, B 0 and C 1. The ToList
            // before Select fixes that order before prog++ runs.
            int prog = 0;
            Mastri = preventivo.Mastri.Where(m => m.Mastro.CriterioRiparto != Model.Gestioni.CriterioRiparto.AdPersonam).OrderBy(m => m.Mastro.Codice).ToList()
                .Select(m => new MastroPreventivoDS(m, intestatariId, m.Mastro.Lettura != null ? prog++ : 0)).OrderBy(m => m.CodiceTabella).ThenBy(m => m.Codice).ToList();
            Personali = preventivo.Mastri.Where(m => m.Mastro.CriterioRiparto == Model.Gestioni.CriterioRiparto.AdPersonam).OrderBy(m => m.Mastro.Codice)
                .Select(m => new SpesePersonaliPreventivoDS(m, intestatariId)).ToList();
            // With contiAZero false, zero-amount accounts are removed first, then groups left
            // without accounts. This runs before the ledger checks below, which depend on it.
            if (!_contiAZero) {
                foreach (var m in Mastri) {
                    m.Gruppi.ForEach(g => g.Conti.RemoveAll(c => c.Importo == 0));
                    m.Gruppi.RemoveAll(g => g.Conti.Count == 0);
                }
                Personali.ForEach(x => x.Conti.RemoveAll(c => c.Importo == 0));
            }
            if (!_mastriAZero) {
                // ToList takes a copy first, so removing from Mastri does not alter the sequence
                // being enumerated, which would throw.
                Mastri.Where(m => m.Importo == 0).ToList().ForEach(RimuoviMastro);
                Personali.Where(x => x.Conti.Sum(c => c.Importo) == 0).ToList().ForEach(RimuoviSpesePersonali);
                // Ledgers whose accounts were all dropped as zero go too.
                Mastri.Where(m => m.Gruppi.Count == 0).ToList().ForEach(RimuoviMastroVuoto);
                Personali.Where(x => x.Conti.Count == 0).ToList().ForEach(RimuoviSpesePersonaliVuote);
            }
        }

        /// <summary>
        /// These four removers only take the item out of its list; they exist as method groups for
        /// ForEach.
        /// </summary>
        private void RimuoviMastro(MastroPreventivoDS m) {
            this.Mastri.Remove(m);
        }



        private void RimuoviSpesePersonali(SpesePersonaliPreventivoDS m) {
            this.Personali.Remove(m);
        }



        private void RimuoviMastroVuoto(MastroPreventivoDS m) {
            this.Mastri.Remove(m);
        }



        private void RimuoviSpesePersonaliVuote(SpesePersonaliPreventivoDS m) {
            this.Personali.Remove(m);
        }

    }



}
