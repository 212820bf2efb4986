/*
 * Turns the one-column rows of a PatrimonialeDS, built from a consuntivo and a print config, into
 * two-column report rows that have a Dare side and an Avere side. The constructor builds the
 * PatrimonialeDS first. It then fills, in order, the conto economico, the per-fund cash flows, the
 * summary and the balances of other gestioni. Each builder splits its source into a Dare-only
 * sequence and an Avere-only sequence, ordered by Ordinamento, with zero amounts dropped on each
 * side. The static PrepareData then pairs the two sequences, row by row or by Gestione.
 * TotaleRicavi and TotaleCosti read back the lists once they are filled.
 */
using TormeRa.ImportExport;
using TormeRa.StaticVar;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using MoreLinq;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using TormeRa.Model.Condomini;
using TormeRa.Model.Gestioni.PreventiviConsuntivi;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Consuntivi;

namespace TormeRa.Reporting.Stampe.PreventiviConsuntivi.Consuntivi.DataSources
{
    public class PatrimonialeDSTable
    {
        /// <summary>
        /// Built once in the constructor and the source of every list below; RiepilogoFinanziario
        /// passes its list straight through.
        /// </summary>
        private readonly PatrimonialeDS patrimonialeDS;

        public Model.Gestioni.PreventiviConsuntivi.Consuntivi.Consuntivo Consuntivo { get; set; }
        public PatrimonialePrintConfig Config { get; set; }
        public List<RigaPatrimonialeDSTable> RigheContoEconomico { get; set; }
        public List<RigaPatrimonialeDSTable> SaldiAltreGestioni { get; set; }
        public List<RigaPatrimonialeDSTable> Fondi { get; set; }
        public List<RigaPatrimonialeDSTable> GestioniDebito { get; set; }
        public List<RigaPatrimonialeDSTable> RigheRiepilogo { get; set; }
        public List<SezionePatrimonialeDS> RiepilogoFinanziario => patrimonialeDS.RiepilogoFinanziario;
        public List<RigaPatrimonialeDSTable> FlussiDiCassa { get; set; }
        /// <summary>
        /// Sums the Avere column of the conto economico rows and of the other-gestione balances,
        /// counting a null Avere as zero. It reads the lists the constructor fills.
        /// </summary>
        public decimal TotaleRicavi
        {
            get
            {
                decimal totaleRicavi = 0;
                if (RigheContoEconomico.Count > 0)
                {
                    totaleRicavi += RigheContoEconomico.Sum(x => x.Avere ?? 0);
                }

                // The null-conditional makes a missing SaldiAltreGestioni list add zero.
                totaleRicavi+= SaldiAltreGestioni?.Sum(x => x.Avere ?? 0)??0;
                
                return totaleRicavi;
            }
        }

        /// <summary>
        /// Mirror of TotaleRicavi on the Dare column, with both lists treated as zero when null.
        /// </summary>
        public decimal TotaleCosti
        {
            get
            {
                var totaleCosti = decimal.Zero;
                totaleCosti +=  RigheContoEconomico?.Sum(x => x.Dare ?? 0)??0;
                totaleCosti +=  SaldiAltreGestioni?.Sum(x => x.Dare ?? 0)??0;
                return totaleCosti;
            }
        }

        /// <summary>
        /// Consuntivo and Config must be assigned before CreaRiepilogoFinanziario runs, because
        /// that method reads both. The other builders use only patrimonialeDS.
        /// </summary>
        public PatrimonialeDSTable(Model.Gestioni.PreventiviConsuntivi.Consuntivi.Consuntivo consuntivo, PatrimonialePrintConfig config)
        {
            patrimonialeDS = new PatrimonialeDS(consuntivo, config, true);
            Consuntivo = consuntivo;
            Config = config;
            PrepareContoEconomico();
            CreaRiepilogoFinanziario();
            PrepareRiepilogo();
            PrepareSaldiDiGestione();
        }
        /// <summary>
        /// Builds SaldiAltreGestioni from the PatrimonialeDS balances, leaving out the
        /// "Arrotondamento" rows, which PrepareContoEconomico places in the conto economico
        /// instead.
        /// </summary>
        private void PrepareSaldiDiGestione()
        {            
            // The Dare label depends on the kind of gestione: the current one gives "SALDO
            // ESERCIZIO " with a trailing space, an extraordinary one appends its Descrizione2,
            // and any other gives "SALDO ESERCIZIO PRECEDENTE".
            var saldiAltreGestioniDare = patrimonialeDS.SaldiAltreGestioni.Where(ag => ag.Dare != decimal.Zero && ag.Descrizione != "Arrotondamento").OrderBy(ag => ag.Ordinamento).Select(k => new RigaPatrimonialeDSTable()
            {
                DescrizioneAvere = null,
                DescrizioneDare = $"SALDO ESERCIZIO {(k.GestioneCorrente ? "" : (k.GestioneStraordinaria ? $"{k.Descrizione2}" : "PRECEDENTE"))}",
                Avere = null,
                Dare = k.Dare,
                EvidenziaAvere = null,
                EvidenziaDare = k.Evidenzia,
                IndentaAvere = null,
                IndentaDare = k.Indenta,
                Ordinamento = k.Ordinamento,
                Totale = true,
                GestioneCorrente = k.GestioneCorrente
            });

            // The Avere label yields "SALDO ESERCIZIO" for the current gestione, "SALDO GESTIONE "
            // plus Descrizione2 for an extraordinary one, and "SALDO ESERCIZIO PRECEDENTE"
            // otherwise.
            var saldiAltreGestioniAvere = patrimonialeDS.SaldiAltreGestioni.Where(ag => ag.Avere != decimal.Zero && ag.Descrizione != "Arrotondamento").OrderBy(ag => ag.Ordinamento).Select(k => new RigaPatrimonialeDSTable()
            {
                DescrizioneAvere = $"SALDO {(k.GestioneCorrente ? $"ESERCIZIO" : (k.GestioneStraordinaria ? $"GESTIONE {k.Descrizione2}" : "ESERCIZIO PRECEDENTE"))}",
                DescrizioneDare = null,
                Avere = k.Avere,
                Dare = null,
                EvidenziaAvere = null,
                EvidenziaDare = k.Evidenzia,
                IndentaAvere = null,
                IndentaDare = k.Indenta,
                Ordinamento = k.Ordinamento,
                Totale = true,
                GestioneCorrente = k.GestioneCorrente
            });

            // These rows set no Gestione, so PrepareData pairs them by position. Its split on
            // lowercase "gestione" is case-sensitive, so the uppercase "GESTIONE" in these labels
            // survives.
            SaldiAltreGestioni = PrepareData(left: saldiAltreGestioniDare, right: saldiAltreGestioniAvere);
        }
        /// <summary>
        /// Builds RigheContoEconomico from the conto economico rows and appends the
        /// "Arrotondamento" balances to each side as closing rows.
        /// </summary>
        private void PrepareContoEconomico()
        {
            var contoEconomicoDare = patrimonialeDS.RigheContoEconomico.Where(ce => ce.Dare != decimal.Zero).OrderBy(ce => ce.Ordinamento).Select(k => new RigaPatrimonialeDSTable()
            {
                DescrizioneAvere = null,
                DescrizioneDare = k.Descrizione,
                Avere = null,
                Dare = k.Dare,
                EvidenziaAvere = null,
                EvidenziaDare = k.Evidenzia,
                IndentaAvere = null,
                IndentaDare = k.Indenta,
                Ordinamento = k.Ordinamento,
            });

            var contoEconomicoAvere = patrimonialeDS.RigheContoEconomico.Where(ce => ce.Avere != decimal.Zero).OrderBy(ce => ce.Ordinamento).Select(k => new RigaPatrimonialeDSTable()
            {
                DescrizioneAvere = k.Descrizione,
                DescrizioneDare = null,
                Avere = k.Avere,
                Dare = null,
                EvidenziaAvere = k.Evidenzia,
                EvidenziaDare = null,
                IndentaAvere = k.Indenta,
                IndentaDare = null,
                Ordinamento = k.Ordinamento,
                Totale = true
            });

            // Max over the nullable Ordinamento gives null on an empty side, so the rounding row
            // gets 1. If the largest Dare Ordinamento is 7, it gets 8 and sorts after every cost
            // row.
            var dareOrdinamentoMassimo = contoEconomicoDare.Max(x => x.Ordinamento).GetValueOrDefault() + 1;
            // Union discards duplicates under the row type's own equality. Every rounding row on
            // one side shares the same Ordinamento.
            contoEconomicoDare = contoEconomicoDare.Union(patrimonialeDS.SaldiAltreGestioni
                .Where(ag => ag.Dare != decimal.Zero && ag.Descrizione == "Arrotondamento").OrderBy(ag => ag.Ordinamento)
                .Select(k => new RigaPatrimonialeDSTable
                {
                    DescrizioneAvere = null,
                    DescrizioneDare = k.Descrizione,
                    Avere = null,
                    Dare = k.Dare,
                    EvidenziaAvere = null,
                    EvidenziaDare = k.Evidenzia,
                    IndentaAvere = null,
                    IndentaDare = k.Indenta,
                    Ordinamento = dareOrdinamentoMassimo,
                    Totale = true,
                    GestioneCorrente = k.GestioneCorrente
                }));

            var avereOrdinamentoMassimo = contoEconomicoAvere.Max(x => x.Ordinamento).GetValueOrDefault() + 1;
            contoEconomicoAvere = contoEconomicoAvere.Union(patrimonialeDS.SaldiAltreGestioni.Where(ag => ag.Avere != decimal.Zero && ag.Descrizione == "Arrotondamento").OrderBy(ag => ag.Ordinamento).Select(k => new RigaPatrimonialeDSTable()
            {
                DescrizioneAvere = k.Descrizione,
                DescrizioneDare = null,
                Avere = k.Avere,
                Dare = 0,
                EvidenziaAvere = null,
                EvidenziaDare = k.Evidenzia,
                IndentaAvere = null,
                IndentaDare = k.Indenta,
                Ordinamento = avereOrdinamentoMassimo,
                Totale = true,
                GestioneCorrente = k.GestioneCorrente
            }));

            // None of these rows set Gestione, so the Dare and Avere columns are paired in their
            // own Ordinamento order: the first cost row sits beside the first revenue row, and so
            // on.
            RigheContoEconomico = PrepareData(left: contoEconomicoDare, right: contoEconomicoAvere);
        }

        /// <summary>
        /// Builds RigheRiepilogo, keeping Descrizione2 as Gestione so that PrepareData pairs a Dare
        /// row with the Avere row of the same gestione.
        /// </summary>
        private void PrepareRiepilogo()
        {
            var riepilogoDare = patrimonialeDS.RigheRiepilogo.Where(r => r.Dare != decimal.Zero).OrderBy(r => r.Ordinamento).Select(k => new RigaPatrimonialeDSTable()
            {
                Gestione = k.Descrizione2,
                DescrizioneAvere = null,
                DescrizioneDare = k.Descrizione,
                Avere = null,
                Dare = k.Dare,
                EvidenziaAvere = null,
                EvidenziaDare = k.Evidenzia,
                IndentaAvere = null,
                IndentaDare = k.Indenta,
                Ordinamento = k.Ordinamento,
            });

            var riepilogoAvere = patrimonialeDS.RigheRiepilogo.Where(r => r.Avere != decimal.Zero).OrderBy(r => r.Ordinamento).Select(k => new RigaPatrimonialeDSTable()
            {
                Gestione = k.Descrizione2,
                DescrizioneAvere = k.Descrizione,
                DescrizioneDare = null,
                Avere = k.Avere,
                Dare = null,
                EvidenziaAvere = k.Evidenzia,
                EvidenziaDare = null,
                IndentaAvere = k.Indenta,
                IndentaDare = null,
                Ordinamento = k.Ordinamento,
            });

            // removeGestione is false, so descriptions are kept whole rather than cut at
            // "gestione".
            RigheRiepilogo = PrepareData(left: riepilogoDare, right: riepilogoAvere, false);
        }        

        /// <summary>
        /// Builds FlussiDiCassa fund by fund. The movements of each fund become paired rows tagged
        /// with the fund description in FondoRisorsa. All positive opening balances are appended
        /// afterwards as Avere-only rows, then all negative ones as Dare-only rows. The shared
        /// counter ord numbers every row across all funds.
        /// </summary>
        private void CreaRiepilogoFinanziario()
        {
            List<RigaPatrimonialeDS> righe = new List<RigaPatrimonialeDS>();
            List<RigaPatrimonialeDSTable> diFondo = new List<RigaPatrimonialeDSTable>();
            List<RigaPatrimonialeDSTable> adiFondo = new List<RigaPatrimonialeDSTable>();

            int ord = 0;

            // Only printable funds that are not reserve funds are visited, in their Ordinamento
            // order.
            var fondi = Consuntivo.StatoPatrimoniale.Fondi.Where(f => f.Stampa && (!f.FondoDiRiserva)).OrderBy(f => f.Ordinamento); //fondi ordinari

            foreach (var fondo in fondi)
            {
                
                // When the config excludes unmoved funds, a fund is kept only if it has at least
                // one Registrazione-type entry or a net opening balance (Avere minus Dare) other
                // than zero.
                if (!Config.FondiNonMovimentati)
                {
                    //I fondi ordinari non vengono stampati se non hanno movimenti e saldo iniziale a zero
                    var isFondoMovimentato = fondo.Registrazioni.Any(x => x.Tipo == TipoRegistrazioneStatoPatrimoniale.Registrazione) || fondo.SaldoIniziale.Avere - fondo.SaldoIniziale.Dare != 0;
                    if (!isFondoMovimentato) continue;
                }

                var repository = fondo.Session.Query<Model.Condomini.Fondi.Fondo>();
                bool isFondoRiserva = fondo.FondoDiRiserva;

                var descrizione = (isFondoRiserva ? " - " : string.Empty) + fondo.Descrizione;
                // Takes the first matching non-reserve, moved section whose opening balance is
                // zero or more. Because of FirstOrDefault, ord++ runs only for the one row
                // projected, so the counter advances once at most. A zero balance lands on the
                // Avere side.
                var saldoIniziale = RiepilogoFinanziario.Where(rf => rf.SaldoIniziale >= decimal.Zero && rf.IsRiserva==false && rf.Descrizione == descrizione && rf.IsMovimentato).Select(k => new RigaPatrimonialeDSTable
                {
                    DescrizioneAvere = "Saldo iniziale",
                    DescrizioneDare = null,
                    Avere = k.SaldoIniziale,
                    Dare = null,
                    EvidenziaAvere = true,
                    EvidenziaDare = null,
                    IndentaAvere = null,
                    IndentaDare = null,
                    Ordinamento = ord++,
                    FondoRisorsa = descrizione
                }).FirstOrDefault();

                // A negative opening balance becomes a Dare row holding its absolute value: -150
                // becomes Dare 150.
                var saldoInizialeFUELFUA = RiepilogoFinanziario.Where(rf => rf.SaldoIniziale < decimal.Zero && rf.IsRiserva == false && rf.Descrizione == descrizione && rf.IsMovimentato).Select(k => new RigaPatrimonialeDSTable()
                {
                    DescrizioneAvere = null,
                    DescrizioneDare = "Saldo iniziale",
                    Avere = null,
                    Dare = Math.Abs(k.SaldoIniziale),
                    EvidenziaAvere = null,
                    EvidenziaDare = true,
                    IndentaAvere = null,
                    IndentaDare = null,
                    Ordinamento = ord++,
                    FondoRisorsa = descrizione
                }).FirstOrDefault();

                // Opening balances are collected across funds here and added to FlussiDiCassa only
                // after the loop.
                if (saldoIniziale != null)
                {
                    diFondo.Add(saldoIniziale);
                }

                if (saldoInizialeFUELFUA != null)
                {
                    adiFondo.Add(saldoInizialeFUELFUA);
                }

                // GroupBy on a constant puts every normal entry in one group, giving the fund's
                // total Avere and Dare. With no entries the result is null, and the later ?? 0
                // turns it into zero.
                var opFondo = fondo.RegistrazioniNormali.GroupBy(r => 1).Select(cr => new
                {
                    Avere = cr.Sum(r => r.Avere),
                    Dare = cr.Sum(r => r.Dare)
                }).FirstOrDefault();


                // For a "FONDI DIVERSI" fund (case-insensitive), the normal entries collapse into
                // two summary rows: total Avere as "Versamenti" and total Dare as "Giroconti su
                // c/c". Any other fund lists each entry.
                if (fondo.Tipologia != null && fondo.Tipologia.Equals("FONDI DIVERSI", StringComparison.InvariantCultureIgnoreCase))
                {
                    righe.Add(new RigaPatrimonialeDS { Ordinamento = ord++, Descrizione = "Versamenti", Avere = isFondoRiserva ? opFondo?.Dare ?? 0 : opFondo?.Avere ?? 0, Indenta = true });
                    righe.Add(new RigaPatrimonialeDS { Ordinamento = ord++, Descrizione = "Giroconti su c/c", Dare = isFondoRiserva ? opFondo?.Avere ?? 0 : opFondo?.Dare ?? 0, Indenta = true });
                }
                else
                {
                    foreach (var registrazione in fondo.RegistrazioniNormali.OrderBy(r => r.Ordinamento))
                    {
                        righe.Add(new RigaPatrimonialeDS { Ordinamento = ord++, Descrizione = registrazione.Descrizione, Avere = registrazione.Avere, Dare = registrazione.Dare, Indenta = true });
                    }
                }
                // Entries of the fund-transfer kind are always listed one by one after the normal
                // ones.
                foreach (var registrazioneAFondo in fondo.RegistrazioniAFondo.OrderBy(r => r.Ordinamento))
                {
                    righe.Add(new RigaPatrimonialeDS { Ordinamento = ord++, Descrizione = registrazioneAFondo.Descrizione, Avere = registrazioneAFondo.Avere, Dare = registrazioneAFondo.Dare, Indenta = true });
                }

                // A row with both amounts non-zero shows up in both the Avere and the Dare
                // sequence. The rows built here set no Descrizione2.
                var avereFondo = righe.Where(r => r.Avere != decimal.Zero).OrderBy(r => r.Ordinamento).Select(k => new RigaPatrimonialeDSTable()
                {
                    DescrizioneAvere = k.Descrizione,
                    DescrizioneDare = null,
                    Avere = k.Avere,
                    Dare = null,
                    EvidenziaAvere = k.Evidenzia,
                    EvidenziaDare = null,
                    IndentaAvere = k.Indenta,
                    IndentaDare = null,
                    Ordinamento = k.Ordinamento,
                    Gestione = k.Descrizione2,
                    FondoRisorsa = descrizione
                });

                var dareFondo = righe.Where(r => r.Dare != decimal.Zero).OrderBy(r => r.Ordinamento).Select(k => new RigaPatrimonialeDSTable()
                {
                    DescrizioneAvere = null,
                    DescrizioneDare = k.Descrizione,
                    Avere = null,
                    Dare = k.Dare,
                    EvidenziaAvere = null,
                    EvidenziaDare = k.Evidenzia,
                    IndentaAvere = null,
                    IndentaDare = k.Indenta,
                    Ordinamento = k.Ordinamento,
                    Gestione = k.Descrizione2,
                    FondoRisorsa = descrizione

                });

                foreach (var rigaPatrimonialeDsTable in avereFondo)
                {
                    rigaPatrimonialeDsTable.FondoRisorsa = descrizione;
                }

                foreach (var rigaPatrimonialeDsTable in dareFondo)
                {
                    rigaPatrimonialeDsTable.FondoRisorsa = descrizione;
                }


                // PrepareData places values by their Avere and Dare fields, not by argument
                // position, so passing the Avere sequence first only decides which side is walked
                // when the counts are equal.
                FlussiDiCassa = (FlussiDiCassa ?? new List<RigaPatrimonialeDSTable>()).Union(PrepareData(left: avereFondo, right: dareFondo)).ToList();
                // The Avere and Dare queries are deferred over righe. PrepareData has already
                // materialised them, so clearing here is what starts the next fund with an empty
                // list.
                righe.Clear();

            }            

            // With one side empty, PrepareData copies the rows as they are, setting Gestione to
            // "". "Saldo iniziale" contains no "gestione", so nothing is cut.
            FlussiDiCassa = (FlussiDiCassa ?? new List<RigaPatrimonialeDSTable>()).Union(PrepareData(left: diFondo, right: null)).ToList();

            FlussiDiCassa = FlussiDiCassa.Union(PrepareData(left: null, right: adiFondo)).ToList();


        }
        /// <summary>
        /// Returns the payments dated within the stato patrimoniale period, bounds included, that
        /// point to the given fund and have a non-zero ImportoGiratoAFondo.
        /// </summary>
        private List<Model.Pagamenti.Pagamento> GetPagamentoFondoOltreGestione(string descrizioneFondo, Guid? idFondo)
        {
            var pagamentiNellaGestioneCorrente =
                from p in new XPQuery<Model.Pagamenti.Pagamento>(Consuntivo.Session)
                where p.DataPagamento >= Consuntivo.StatoPatrimoniale.Inizio && p.DataPagamento <= Consuntivo.StatoPatrimoniale.Fine
                select p;

            // A missing or empty id falls back to matching the fund by description.
            if (idFondo == null || idFondo == Guid.Empty)
            {
                // The ImportoGiratoAFondo filter runs in memory, after ToList has loaded the
                // period's matching payments.
                return (from pm in pagamentiNellaGestioneCorrente
                        where pm.Fondo.Descrizione == descrizioneFondo
                        select pm).ToList().Where(p => p.ImportoGiratoAFondo != 0).ToList();
            }
            else
            {
                var id = idFondo.Value;
                return (from pm in pagamentiNellaGestioneCorrente
                        where pm.Fondo.Id == id
                        select pm).ToList().Where(p => p.ImportoGiratoAFondo != 0).ToList();
            }
        }

        /// <summary>
        /// Merges two one-sided row sequences into two-column rows. Values are taken from the row
        /// of the longer sequence, and each null gap is filled from the first unused row of the
        /// other sequence with the same Gestione. Unmatched leftovers are appended at the end. When
        /// removeGestione is true, each description is cut before the first lowercase "gestione".
        /// </summary>
        public static List<RigaPatrimonialeDSTable> PrepareData(IEnumerable<RigaPatrimonialeDSTable> left, IEnumerable<RigaPatrimonialeDSTable> right, bool removeGestione = true)
        {
            left ??= new List<RigaPatrimonialeDSTable>();
            right ??= new List<RigaPatrimonialeDSTable>();

            List<RigaPatrimonialeDSTable> result = new List<RigaPatrimonialeDSTable>();
            // The longer sequence drives the loop, and on a tie the left one does. Given 3 Dare
            // rows and 2 Avere rows, the Dare rows are walked and 2 of them get an Avere partner.
            var leftToUse = (left.Count() >= right.Count() ? left.ToList() : right.ToList());
            var toAdd = (left.Count() < right.Count() ? left.ToList() : right.ToList());

            foreach (var item in leftToUse)
            {
                // Gestione is compared with string equality, so two nulls match. Where no side
                // sets Gestione, the rows pair up strictly in list order.
                var additional = toAdd.FirstOrDefault(s => s.Gestione == item.Gestione);
                var leftDescrizioneAvere = item.DescrizioneAvere ?? additional?.DescrizioneAvere;
                var leftDescrizioneDare = item.DescrizioneDare ?? additional?.DescrizioneDare;
                // Ordinamento becomes the smaller of the two rows' values, with null counted as
                // Int32.MaxValue. Dare 4 beside Avere 2 gives 2, and 5 beside a partner without
                // one gives 5.
                result.Add(new RigaPatrimonialeDSTable()
                {
                    Avere = item.Avere != null ? item.Avere : additional?.Avere,
                    DescrizioneAvere = !removeGestione ? leftDescrizioneAvere : leftDescrizioneAvere?.Split(new[] { "gestione" }, StringSplitOptions.None)[0],
                    Dare = item.Dare != null ? item.Dare : additional?.Dare,
                    DescrizioneDare = !removeGestione ? leftDescrizioneDare : leftDescrizioneDare?.Split(new[] { "gestione" }, StringSplitOptions.None)[0],
                    EvidenziaAvere = item.EvidenziaAvere != null ? item.EvidenziaAvere : additional?.EvidenziaAvere,
                    EvidenziaDare = item.EvidenziaDare != null ? item.EvidenziaDare : additional?.EvidenziaDare,
                    IndentaAvere = item.IndentaAvere != null ? item.IndentaAvere : additional?.IndentaAvere,
                    IndentaDare = item.IndentaDare != null ? item.IndentaDare : additional?.IndentaDare,
                    Ordinamento = Math.Min((item.Ordinamento ?? additional?.Ordinamento) ?? Int32.MaxValue, (additional?.Ordinamento ?? item.Ordinamento) ?? Int32.MaxValue),
                    Gestione = item.Gestione ?? "",
                    FondoRisorsa = item.FondoRisorsa ?? additional?.FondoRisorsa
                });

                // Removing the matched row keeps it from being paired a second time and from being
                // appended again below.
                if (toAdd.Any() && additional != null) toAdd.Remove(additional);
            }

            // Rows of the shorter side that found no partner are added as one-sided rows in their
            // remaining order. Unlike merged rows, they keep their own Gestione, null included.
            while (toAdd.Any())
            {
                var forcedRow = toAdd.FirstOrDefault();
                toAdd.RemoveAt(0);

                result.Add(new RigaPatrimonialeDSTable()
                {
                    Avere = forcedRow.Avere,
                    DescrizioneAvere = removeGestione ? forcedRow.DescrizioneAvere?.Split(new[] { "gestione" }, StringSplitOptions.None)[0] : forcedRow.DescrizioneAvere,
                    Dare = forcedRow.Dare,
                    DescrizioneDare = removeGestione ? forcedRow.DescrizioneDare?.Split(new[] { "gestione" }, StringSplitOptions.None)[0] : forcedRow.DescrizioneDare,
                    EvidenziaAvere = forcedRow.EvidenziaAvere,
                    EvidenziaDare = forcedRow.EvidenziaDare,
                    IndentaAvere = forcedRow.IndentaAvere,
                    IndentaDare = forcedRow.IndentaDare,
                    Ordinamento = forcedRow.Ordinamento,
                    Gestione = forcedRow.Gestione,
                    FondoRisorsa = forcedRow.FondoRisorsa,
                });
            }

            return result;
        }
    }
}
