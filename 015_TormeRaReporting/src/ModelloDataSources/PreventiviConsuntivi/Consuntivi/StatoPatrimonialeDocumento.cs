/*
 * Builds the report data source for a final statement (Consuntivo): a balance sheet (SP) made of
 * asset and liability sections, plus an income statement (CE). GetDs reloads the statement in its
 * own UnitOfWork and creates the sections in a fixed order. It fills them from fund balances at
 * the end of the management period, from each subject's balance worked out from instalments and
 * statements, and from expense shares that are unpaid or overpaid, with their withholdings. Rows
 * are then sorted, the CE is built from the ledgers and empty sections are dropped. The private
 * Elabora helpers build summary rows of deposits and payments for one fund over one management
 * period's date range.
 */
using TormeRa.Core;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.Versamenti;
using TormeRa.Model.Pagamenti;
using TormeRa.Model.Spese;
using DevExpress.Xpo;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TormeRa.Reporting.ModelloDataSources.PreventiviConsuntivi.Consuntivi
{
    public class StatoPatrimonialeDocumento : BaseModelloDataSource
    {

        #region fill merge fields
        public static void FillMergeFields(MergeFieldDefinition obj)
        {

        }
        #endregion

        public StatoPatrimonialeDocumento(int index)
        {
        }


        public StatoPatrimonialeDocumento()
        {
        }
        public Condominio Condominio { get; set; }
        public StatoPatrimonialeCategoria SP { get; set; }
        public ContoEconomico CE { get; set; }



        /// <summary>
        /// Returns asset rows for deposits into fund f dated from g.Inizio to g.Fine, both ends
        /// included. When the fund asks for deposit detail, it makes one row per Versamento using
        /// ImportoComplessivo. Otherwise it makes one row per management period of the splits, with
        /// the sum of their Importo.
        /// </summary>
        private static List<StatoPatrimonialeSezioneRiga> ElaboraVersamenti(Model.Condomini.Fondi.Fondo f, Model.Gestioni.Gestione g)
        {
            var xpq = new XPQuery<RipartizioneVersamento>(f.Session);
            var xpqVers = new XPQuery<Versamento>(f.Session);
            #region controllo se cieede il dettaglio versamenti
            if (f.DettaglioVersamentiPatrimoniale)
            {
                // The query is projected and materialised with ToList before the rows are built,
                // so the description string is composed in memory from the loaded Soggetto.
                return xpqVers
                    .Where(v => v.DataContabile >= g.Inizio && v.DataContabile <= g.Fine && v.Fondo.Id == f.Id)
                    .Select(v => new { Data = v.DataContabile, Soggetto = v.Soggetto, Avere = v.ImportoComplessivo })
                    .ToList()
                    .Select(x =>
                    {
                        return new StatoPatrimonialeSezioneRiga()
                        {
                            Descrizione = $"Versamento {x.Soggetto.Denominazione}",
                            Attivita = x.Avere,
                        };
                    })
                    .ToList();
            }
            #endregion
            // Splits are grouped by the management period of their holder. For example, deposits
            // into one fund split 700 to one period and 300 to another give two rows, "Versamenti"
            // plus each period's description, worth 700 and 300.
            var xpqRipVers = xpq
                .Where(rv=>rv.Versamento.DataContabile>=g.Inizio && rv.Versamento.DataContabile<=g.Fine && rv.Versamento.Fondo.Id==f.Id)
                .GroupBy(rv=>rv.Intestatario.Gestione);
            return xpqRipVers
                .Select(rvG=>new { Gestione = rvG.Key, Avere = rvG.Sum(x=>x.Importo) })
                .ToList()
                .Select(x =>
                {
                    return new StatoPatrimonialeSezioneRiga()
                    {
                        Descrizione = $"Versamenti {x.Gestione.Descrizione}",
                        Attivita = x.Avere,
                    };
                })
                .ToList();
        }
        /// <summary>
        /// Mirrors ElaboraVersamenti for outgoing money and fills Passivita. With payment detail
        /// on, it makes one row per Pagamento of the fund in the date range. Otherwise it makes one
        /// row per management period, summing the expense-payment splits.
        /// </summary>
        private static List<StatoPatrimonialeSezioneRiga> ElaboraPagamentiSpese(Model.Condomini.Fondi.Fondo f, Model.Gestioni.Gestione g)
        {
            var xpq = new XPQuery<RipartizionePagamentoSpesa>(f.Session);
            var xpqPag = new XPQuery<Pagamento>(f.Session);
            #region controllo se ci asono dettagli pagamenti
            if (f.DettaglioPagamentiPatrimoniale)
            {
                return xpqPag
                    .Where(p => p.DataPagamento >= g.Inizio && p.DataPagamento <= g.Fine && p.Fondo.Id == f.Id)
                    .ToList()
                    .Select(x =>
                    {
                        return new StatoPatrimonialeSezioneRiga()
                        {
                            Descrizione = x.DescrizioneFondoPatrimoniale,
                            Passivita = x.Importo,
                        };
                    })
                    .ToList();
            }
            #endregion
            // Date and fund are read through the split's PagamentoSpesa and then its Pagamento,
            // two navigation steps.
            var xpqRipPag = xpq
                .Where(rps => rps.Pagamento.Pagamento.DataPagamento >= g.Inizio && rps.Pagamento.Pagamento.DataPagamento <= g.Fine && rps.Pagamento.Pagamento.Fondo.Id == f.Id)
                .GroupBy(rps => rps.Gestione);
            return xpqRipPag
                .Select(rvG => new { Gestione = rvG.Key, Dare = rvG.Sum(x => x.Importo) })
                .ToList()
                .Select(x =>
                {
                    return new StatoPatrimonialeSezioneRiga()
                    {
                        Descrizione = $"Pagamenti fatture {x.Gestione.Descrizione}",
                        Passivita = x.Dare,
                    };
                })
                .ToList();
        }
        /// <summary>
        /// Returns one liability row for the part of the fund's payments in the period that is not
        /// allocated to expenses. It returns null when payment detail is on, and also when no
        /// payment qualifies.
        /// </summary>
        private static StatoPatrimonialeSezioneRiga ElaboraPagamenti(Model.Condomini.Fondi.Fondo f, Model.Gestioni.Gestione g)
        {
            if (f.DettaglioPagamentiPatrimoniale)
            {
                return null;
            }
            var xpqPag = new XPQuery<Pagamento>(f.Session);
            var xpqPS = new XPQuery<PagamentoSpesa>(f.Session);
            // Each Pagamento is paired with its PagamentoSpesa rows, and only payments larger than
            // their allocated total are kept. For example, a payment of 1000 with allocations of
            // 600 and 200 is kept, and it adds 200 to Passivita.
            var pags = xpqPag.GroupJoin(xpqPS, p => p, ps => ps.Pagamento, (p, psG) => new { p, psG })
                .Where(h => h.p.DataPagamento >= g.Inizio && h.p.DataPagamento <= g.Fine && h.p.Fondo != null && h.p.Fondo.Id == f.Id && h.p.Importo > h.psG.Sum(x => x.Importo))
                .Select(h=>h.p)
                .ToList();
            if (pags.Count > 0)
            {
                return new StatoPatrimonialeSezioneRiga()
                {
                    Descrizione = $"Pagamenti altre gestioni",
                    Passivita = pags.Sum(x=>x.Importo-x.PagamentiSpesa.Sum(y=>y.Importo)),
                };
            }
            return null;
        }
        /// <summary>
        /// Everything is read through a new UnitOfWork. The passed item only supplies the key and
        /// the Condominio for the header.
        /// </summary>
        public static StatoPatrimonialeDocumento GetDs(Model.Gestioni.PreventiviConsuntivi.Consuntivi.Consuntivo item)
        {
            var uow = new UnitOfWork();
            var cons = uow.GetObjectByKey<Model.Gestioni.PreventiviConsuntivi.Consuntivi.Consuntivo>(item.Id);
            var ds = new StatoPatrimonialeDocumento();

            ds.Condominio = new Condominio(item.Gestione.Condominio);
            var sezioni = new List<StatoPatrimonialeSezione>();
            // The heading carries the period's end date in dd/MM/yyyy form, for example "... AL
            // 31/12/2023".
            var SP = new StatoPatrimonialeCategoria()
            {
                Descrizione = $"SATO PATRIMONIALE AL {cons.Gestione.Fine:dd/MM/yyyy}",
                TitoloAttivita="ATTIVITA'",
                TitoloPassivita="PASSIVITA'",
            };
            #region disponibilità liquide (c/c - fondi)
            // Each section goes into SP.Sezioni, which fixes the printed order, and into sezioni,
            // which is the list whose rows get sorted at the end.
            var dispoLiquide = new StatoPatrimonialeSezione() { Descrizione = "DISPONIBILITA' LIQUIDE" };
            SP.Sezioni.Add(dispoLiquide);
            sezioni.Add(dispoLiquide);
            #endregion
            #region crediti versi fornitroi (pagamenti di spese emesse in altre gestioni)
            var crediti = new StatoPatrimonialeSezione() { Descrizione = "CREDITI VERSO FORNITORI" };
            SP.Sezioni.Add(crediti);
            sezioni.Add(crediti);
            #endregion
            #region crediti versi condomini (con saldo a credito <tabella per soggetto>)
            var credCondomini = new StatoPatrimonialeSezione() { Descrizione = "CREDITI VERSO CONDOMINI" };
            SP.Sezioni.Add(credCondomini);
            sezioni.Add(credCondomini);
            #endregion
            #region altri crediti
            var altriCrediti = new StatoPatrimonialeSezione() { Descrizione = "ALTRI CREDITI" };
            SP.Sezioni.Add(altriCrediti);
            sezioni.Add(altriCrediti);
            #endregion

            #region fondi accantonamento (es. ctr - s.s.)
            var fondiAcc = new StatoPatrimonialeSezione() { Descrizione = "FONDI DI ACCANTONAMENTO" };
            SP.Sezioni.Add(fondiAcc);
            sezioni.Add(fondiAcc);
            #endregion
            #region debiti verso fornitori
            var debiti = new StatoPatrimonialeSezione() { Descrizione = "DEBITI VERSO FORNITORI" };
            SP.Sezioni.Add(debiti);
            sezioni.Add(debiti);
            #endregion
            #region debiti verso condomini (con saldo a debito <tabella per soggetto>)
            var debiCondomini = new StatoPatrimonialeSezione() { Descrizione = "DEBITI VERSO CONDOMINI" };
            SP.Sezioni.Add(debiCondomini);
            sezioni.Add(debiCondomini);
            #endregion
            #region debiti tributari
            // This section is not added to sezioni, so OrdinaRighe is never called on it. It only
            // ever receives the single "Ritenute" row.
            var debitiTributari = new StatoPatrimonialeSezione() { Descrizione = "DEBITI TRIBUTARI" };
            SP.Sezioni.Add(debitiTributari);
            #endregion

            // Distinct is needed because one subject can be a holder more than once in the same
            // period.
            var soggetti = cons.Gestione.Intestatari.Select(i => i.Soggetto).Distinct().ToList();

            // The period's instalments are loaded once and filtered per subject in memory below.
            var ratePerSoggetto = uow.Query<Model.Gestioni.Rate.Rata>().Where(r => r.Intestatario.Gestione.Id == cons.Gestione.Id).ToList();
            var sitSoggetti = new List<SituazioneSoggetto>();

            // The total of all instalments issued becomes the revenue row of the CE.
            var TotalRateEmesse = ratePerSoggetto.Sum(r => r.TotaleRata);

            foreach (var soggetto in soggetti)
            {
                var rSog = ratePerSoggetto.Where(x => x.Intestatario.Soggetto.Id == soggetto.Id).ToList();

                var sSog = new SituazioneSoggetto()
                {
                    Soggetto = soggetto,
                    RateEmesse = rSog.Sum(x => x.TotaleRata),
                    ConguaglioRate = rSog.Sum(x => x.GetResiduoAl(cons.Gestione.Fine)),
                };
                sitSoggetti.Add(sSog);
            }

            #region Contenuto Mastri per SP  - ST/CTR
            // Each bank account shows the net balance of its fund at the period end. For example,
            // Avere 5000 and Dare 3200 give Attivita 1800 and Passivita 0. A balanced fund still
            // adds a row with both sides at 0.
            foreach (var conto in cons.Gestione.Condominio.ContiCorrenti)
            {
                var riga = new StatoPatrimonialeSezioneRiga()
                {
                    Descrizione = conto.Fondo.Descrizione,
                };
                var saldo = conto.Fondo.CalcolaSaldo(cons.Gestione.Fine);
                riga.Attivita = (saldo.SaldoAvere > saldo.SaldoDare) ? Math.Abs(saldo.SaldoAvere - saldo.SaldoDare) : 0;
                riga.Passivita = (saldo.SaldoDare > saldo.SaldoAvere) ? Math.Abs(saldo.SaldoAvere - saldo.SaldoDare) : 0;
                dispoLiquide.Righe.Add(riga);
            }
            // Only funds of this condominium that are not linked to a bank account are taken,
            // ordered by Ordinamento and then Descrizione.
            var fondi = uow.Query<Model.Condomini.Fondi.Fondo>()
                .Where(f=>f.ContoCorrente==null && f.Condominio.Id==cons.Gestione.Condominio.Id)
                .OrderBy(x=>x.Ordinamento)
                .ThenBy(x=>x.Descrizione);
            foreach (var fondo in fondi)
            {
                var riga = new StatoPatrimonialeSezioneRiga()
                {
                    Descrizione = fondo.Descrizione,
                };
                var saldo = fondo.CalcolaSaldo(cons.Gestione.Fine);
                riga.Passivita = (saldo.SaldoDare > saldo.SaldoAvere) ? Math.Abs(saldo.SaldoAvere - saldo.SaldoDare) : 0;
                riga.Attivita = (saldo.SaldoAvere > saldo.SaldoDare) ? Math.Abs(saldo.SaldoAvere - saldo.SaldoDare) : 0;

                // Funds in credit go to ALTRI CREDITI when they are a tax credit or an F24 excess,
                // and to liquid assets otherwise. Funds in debit or exactly balanced go to the
                // accrual funds section.
                if (saldo.SaldoAvere>saldo.SaldoDare)
                {
                    if (fondo.CreditoImposta || fondo.VersamentiEccessoF24)
                    {
                        altriCrediti.Righe.Add(riga);
                    }
                    else
                    {
                        dispoLiquide.Righe.Add(riga);
                    }
                }
                else
                {
                    fondiAcc.Righe.Add(riga);
                }
            }
            #endregion

            // Each subject's balance is its statement totals plus the carried-over balance, minus
            // instalments issued, plus instalment residuals. For example, 1200 + 100 - 1000 + 50 =
            // 350, which is a credit. A balance of 0 lands in DEBITI VERSO CONDOMINI with
            // Passivita 0.
            foreach (var ss in sitSoggetti)
            {
                var riga = new StatoPatrimonialeSezioneRiga() { Descrizione = ss.Soggetto.Denominazione };
                var prospSoggetti = cons.Prospetti.Where(x => x.Intestatario.Soggetto.Id == ss.Soggetto.Id).ToList();
                decimal totSogetto = 0;
                // A subject with no statement rows keeps a total of 0, so only the instalment
                // terms count.
                if (prospSoggetti.Any())
                {
                    totSogetto = prospSoggetti.Sum(x => x.Totale + x.SaldoGestionePrecedente);
                }
                var saldoSoggetto = totSogetto - ss.RateEmesse + ss.ConguaglioRate;
                if (saldoSoggetto > 0)
                {
                    riga.Attivita = saldoSoggetto;
                    credCondomini.Righe.Add(riga);
                }
                else
                {
                    riga.Passivita = Math.Abs(saldoSoggetto);
                    debiCondomini.Righe.Add(riga);
                }
            }

            // Withholdings and supplier positions are accumulated over every management period of
            // the condominium that ends on or before this one. Amounts paid are counted up to this
            // period's end date.
            decimal ritenute = 0;
            foreach (var g in cons.Gestione.Condominio.Gestioni.Where(x=>x.Fine<=cons.Gestione.Fine))
                foreach (var sg in g.SpeseGestione)
                {
                    var imp = sg.Importo;
                    var rit = sg.Ritenute;
                    var pagc = sg.Spesa.GetImportoPagatoPerTipo(g, TipoPagamento.Normale,cons.Gestione.Fine);
                    var pagr = sg.Spesa.GetImportoPagatoPerTipo(g, TipoPagamento.Ritenute,cons.Gestione.Fine);
                    ritenute += rit - pagr;
                    // The share's amount minus what was paid normally gives the position with the
                    // supplier. For example, 500 with 300 paid gives a debt of 200, and 500 with
                    // 550 paid gives a credit of 50. A zero result adds no row.
                    var pag = imp - pagc;
                    if (
                        pag != 0
                        )
                    {
                        var riga = new StatoPatrimonialeSezioneRiga()
                        {
                            Descrizione = sg.Spesa.InfoFornitore != null ? sg.Spesa.InfoFornitore.Denominazione : ">SCONTRINI<",
                        };
                        if (pag > 0)
                        {
                            riga.Passivita = pag;
                            debiti.Righe.Add(riga);
                        }
                        else
                        {
                            riga.Attivita = Math.Abs(pag);
                            crediti.Righe.Add(riga);
                        }
                    }
                }
            // The net withholding is reported once, across all periods. A positive amount is owed
            // as a tax debt, and a negative one is shown as another credit.
            if (ritenute != 0)
            {
                var riga = new StatoPatrimonialeSezioneRiga() { Descrizione = "Ritenute" };
                if (ritenute > 0)
                {
                    riga.Passivita = ritenute;
                    debitiTributari.Righe.Add(riga);
                }
                else
                {
                    riga.Attivita = Math.Abs(ritenute);
                    altriCrediti.Righe.Add(riga);
                }
            }


            // Rows are sorted only after every section has been filled, since the expense loop
            // adds rows across several sections.
            sezioni.ForEach(x => x.OrdinaRighe());

            var CE = new ContoEconomico(){ Descrizione = "CONTO ECONOMICO" };
            // Ledgers are listed by code and those with a zero amount are skipped. The code is
            // padded to two digits, so code 3 prints as "03".
            foreach (var m in cons.Mastri.OrderBy(x => x.Mastro.Codice))
            {
                if (m.Importo != 0)
                {
                    var rigaCE = new ContoEconomicoRiga()
                    {
                        Descrizione = $"{m.Mastro.Codice:00} {m.Mastro.Descrizione}",
                        Spese = m.Importo,
                    };
                    CE.Righe.Add(rigaCE);
                }
            }
            // The revenue row appears only when the statements record any deposits, yet its amount
            // is the total of instalments issued, not the deposits.
            if (cons.ProspettiIntestatari.Sum(p=>p.TotaleVersamenti)!=0)
            {
                var rigaCEV = new ContoEconomicoRiga()
                {
                    Descrizione = $"RATE EMESSE DELLA GESTIONE",
                    Ricavi=TotalRateEmesse,
                };
                CE.Righe.Add(rigaCEV);
            }
            // Empty sections are dropped only at the end, after all rows are in place. The
            // sections that remain keep their creation order.
            SP.Sezioni.RemoveAll(x=>x.Righe.Count==0);
            ds.SP = SP;
            ds.CE = CE;


            return ds;

        }
    }
}
