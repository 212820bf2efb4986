/*
 * Builds one report row per owner for an allocation grid. The grid has expense columns built by
 * ledger group, by account or by allocation table, plus balance columns. RipartizioneColonnaDS and
 * RipartizioneColonnaSaldoDS describe the columns. RipartizioneIntestatarioDS keeps only the
 * allocation details that belong to its owner, creates one ColonnaDS cell per column and adds the
 * cell amounts into Totale. It also splits the owner's payments between the previous balance and
 * other payments, and answers per-column lookups. AccorpaRipartizione and AssorbiInquilino add
 * other rows into this one, scaled by a coefficient.
 */
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Model.Gestioni.PianoDeiConti;
using TormeRa.Model.Gestioni.PreventiviConsuntivi;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TormeRa.Reporting.Stampe.PreventiviConsuntivi.DataSources
{
    /// <summary>
    /// Which of Mastro, Conto or Tabella/Conti/AdPersonam is read depends on the mode passed to the
    /// RipartizioneIntestatarioDS constructor. Numero is the key that ties the column to
    /// ColonnaDS.NumeroColonna in every lookup.
    /// </summary>
    public class RipartizioneColonnaDS
    {
        public RipartizioneColonnaDS()
        {
            // Conti starts as an empty list, so in table mode the loop over a column with no
            // accounts adds nothing instead of failing.
            Conti = new List<Conto>();
        }

        /// <summary>
        /// Indica il numero della colonna nella griglia
        /// </summary>
        public int Numero { get; set; }
        public int Codice { get; set; }
        /// <summary>
        /// Descrizione colonna
        /// </summary>
        public string Descrizione { get; set; }
        /// <summary>
        /// Mastro in caso la modalità del report sia a Mastri
        /// </summary>
        public IMastroElaborazione Mastro { get; set; }
        /// <summary>
        /// Conto in caso la modalità del report sia a Conti
        /// </summary>
        public IContoElaborazione Conto { get; set; }
        /// <summary>
        /// Tabella in caso la modalità del report sia a Tabelle
        /// </summary>
        public TabellaRiparto Tabella { get; set; }
        /// <summary>
        /// Conti assegnati alla colonna quando la modalità di report è a Tabelle
        /// </summary>
        public List<Conto> Conti { get; set; }
        public decimal Arrotondamento { get; set; }
        /// <summary>
        /// Totale della colonna (in caso di modalità a Mastri e a Conti)
        /// </summary>
        public decimal Totale { get; set; }
        /// <summary>
        /// Indica il tipo di colonna, se salvata o ricalcolata ad hoc
        /// </summary>
        public TipoColonnaReportRipartizione TipoColonna { get; set; }

        /// <summary>
        /// In table mode an ad personam column ignores Conti and Tabella and sums every detail
        /// whose ledger group uses the AdPersonam criterion. Its Millesimi are 0 and
        /// HasSuddivisionePersonalizzata reports false for it.
        /// </summary>
        public bool AdPersonam { get; set; }
    }

    /// <summary>
    /// GetSaldo reads ModalitaStampaSaldo to choose a filter. TipoSaldo, Gestione and
    /// IsTrasferimento are used only in the Estesa and Dettagliata modes.
    /// </summary>
    public class RipartizioneColonnaSaldoDS
    {
        /// <summary>
        /// Indica il numero della colonna nella griglia
        /// </summary>
        public int Numero { get; set; }
        public ModalitaStampaSaldo ModalitaStampaSaldo { get; set; }
        public TipoSaldo? TipoSaldo { get; set; }
        public Gestione Gestione { get; set; }
        public bool IsTrasferimento { get; set; }
    }

    /// <summary>
    /// Importo is rounded to two decimals when the cell is built, but amounts added later by
    /// AccorpaRipartizione with a coefficient are not rounded again.
    /// </summary>
    public class ColonnaDS
    {
        public int NumeroColonna { get; set; }
        public decimal Millesimi { get; set; }
        public decimal Importo { get; set; }
        public bool SuddivisionePersonalizzata { get; set; }
    }

    public class RipartizioneIntestatarioDS
    {
        public IntestatarioUnitaImmobiliare Intestatario { get; set; }
        public List<ColonnaDS> Colonne { get; set; }
        public List<ISaldo> Saldi { get; set; }

        #region Dati

        // Corpo e gruppo
        public int OrdinamentoGruppoCorpo { get; set; }
        public string GruppoCorpo { get; set; }
        public int OrdinamentoCorpo { get; set; }
        public string DescrizioneCorpo { get; set; }
        public string CodiceCorpo { get; set; }
        // Unita immobiliare
        public string CodiceUnita { get; set; }
        public int OrdinamentoRuolo { get; set; }
        public string CodiceRuolo { get; set; }
        public string Denominazione { get; set; }
        public string DescrizioneUnita { get; set; }
        public string Piano { get; set; }
        public DateTime Ingresso { get; set; }
        public DateTime Uscita { get; set; }
        // Totale delle ripartizioni di un intestatario (senza versamenti e saldi, anche se contabilizzati)
        public decimal Totale { get; set; }
        /// <summary>
        /// The constructor fills this from the statement and splits it into VersamentiSaldo and
        /// VersamentiAltri.
        /// </summary>
        public decimal TotaleVersamenti { get; set; }
        public decimal VersamentiSaldo { get; set; }
        public decimal VersamentiAltri { get; set; }

        public decimal GiorniProprieta { get; set; }

        /// <summary>
        /// Applies payments to a positive previous balance, capped at that balance. With payments
        /// 300 and balance 200 the result is 200. With payments 150 it is 150. A balance of 0 or
        /// less gives 0.
        /// </summary>
        private void CalcolaVersamentiSaldo()
        {
            if (TotaleVersamenti == 0)
            {
                VersamentiSaldo = 0;
                return;
            }
            var saldoPrec = SaldoGestionePrecedente;
            if (saldoPrec <= 0)
            {
                VersamentiSaldo = 0;
                return;
            }

            if (TotaleVersamenti > saldoPrec)
            {
                VersamentiSaldo = saldoPrec;
            }
            else
            {
                VersamentiSaldo = TotaleVersamenti;
            }
        }

        /// <summary>
        /// Counterpart of CalcolaVersamentiSaldo, so that for non-negative payments the two parts
        /// add up to TotaleVersamenti. With payments 300 and balance 200 this gives 100. A balance
        /// of 500 gives 0, and a balance of -50 gives all 300.
        /// </summary>
        private void CalcolaVersamentiAltri()
        {
            if (TotaleVersamenti == 0)
            {
                VersamentiAltri = 0;
                return;
            }
            var saldoPrec = SaldoGestionePrecedente;
            if (saldoPrec > TotaleVersamenti)
            {
                VersamentiAltri = 0;
                return;
            }
            if (saldoPrec <= 0)
            {
                VersamentiAltri = TotaleVersamenti;
                return;
            }
            VersamentiAltri = TotaleVersamenti - saldoPrec;
        }

        #endregion
        /// <summary>
        /// Saldi must be filled before the payment split, because both Calcola methods read
        /// SaldoGestionePrecedente, which sums Saldi. A VersamentiSuSaldo value from the statement
        /// takes precedence over the computed split.
        /// </summary>
        public RipartizioneIntestatarioDS(IntestatarioUnitaImmobiliare intestatario, List<RipartizioneColonnaDS> colonne, List<DettaglioRipartizione> ripartizioni, IProspettoIntestatario prospetto, TipoColonnaReportRipartizione modalitaTipoColonna)
        {
            Colonne = new List<ColonnaDS>();
            Saldi = new List<ISaldo>();
            if (intestatario != null)
            {
                Denominazione = intestatario.GetDescrizioneRiparto();
                CodiceRuolo = intestatario.CodiceRuolo;
            }


            if (prospetto != null)
            {
                Saldi.AddRange(prospetto.SaldiProspetto);
            }

            Intestatario = intestatario;
            Totale = 0;
            if (prospetto == null)
            {
                TotaleVersamenti = 0;
                VersamentiAltri = 0;
                VersamentiSaldo = 0;
            }
            else
            {
                TotaleVersamenti = prospetto.TotaleVersamenti;
                if (prospetto.VersamentiSuSaldo.HasValue)
                {
                    VersamentiSaldo = prospetto.VersamentiSuSaldo.Value;
                    VersamentiAltri = TotaleVersamenti - VersamentiSaldo;
                }
                else
                {
                    CalcolaVersamentiSaldo();
                    CalcolaVersamentiAltri();
                }
            }

            // With no owner the detail list is empty, so each column still gets a cell but with
            // zero amount and millesimi. Details are matched to the owner by Id, not by reference.
            var ripIntestatario = intestatario == null ? new List<DettaglioRipartizione>() : ripartizioni.Where(x => x.Intestatario.Id == intestatario.Id).ToList();


            // Any other mode leaves Colonne empty, so every Get lookup returns its default value.
            switch (modalitaTipoColonna)
            {
                case TipoColonnaReportRipartizione.Mastri:
                    CreaColonneMastri(colonne, ripIntestatario);
                    break;
                case TipoColonnaReportRipartizione.Conti:
                    CreaColonneConti(colonne, ripIntestatario);
                    break;
                case TipoColonnaReportRipartizione.Tabelle:
                    CreaColonneTabelle(colonne, ripIntestatario);
                    break;
            }
        }

        /// <summary>
        /// Groups the owner's details by the Id of the ledger group behind their account. Importo
        /// is the sum rounded to two decimals, and Millesimi is the largest value in the group, not
        /// a sum. For example, details of 10.004 and 5.003 with millesimi 12.5 and 40 give Importo
        /// 15.01 and Millesimi 40.
        /// </summary>
        private void CreaColonneMastri(List<RipartizioneColonnaDS> colonne, List<DettaglioRipartizione> ripIntestatario)
        {
            foreach (var colonna in colonne)
            {
                var c = new ColonnaDS();
                c.NumeroColonna = colonna.Numero;
                if (ripIntestatario != null)
                {
                    var ripColonna = ripIntestatario.Where(x => x.ContoElaborazione.Mastro.Id == colonna.Mastro.Id).ToList();
                    c.SuddivisionePersonalizzata = ripColonna.Any(x => x.SuddivisionePersonalizzata);
                    if (ripColonna.Any())
                    {
                        var max = ripColonna.Max(x => x.Millesimi);
                        c.Importo = Math.Round(ripIntestatario.Where(x => x.ContoElaborazione.Mastro.Id == colonna.Mastro.Id).Sum(x => x.Importo), 2);
                        c.Millesimi = max;
                        Totale += c.Importo;
                    }
                    else
                    {
                        c.Millesimi = 0;
                        c.Importo = 0;
                    }
                }
                this.Colonne.Add(c);
            }
        }

        /// <summary>
        /// Popola le colonne in base a ConTeElaborazione
        /// </summary>
        private void CreaColonneConti(List<RipartizioneColonnaDS> colonne, List<DettaglioRipartizione> ripIntestatario)
        {
            foreach (var colonna in colonne)
            {
                var c = new ColonnaDS();
                c.NumeroColonna = colonna.Numero;
                if (ripIntestatario != null)
                {
                    // Matches the account of each detail to the column's account by Id. Details of
                    // other accounts in the same ledger group are not included.
                    var ripColonna = ripIntestatario.Where(x => x.ContoElaborazione.Id == colonna.Conto.Id).ToList();
                    c.SuddivisionePersonalizzata = ripColonna.Any(x => x.SuddivisionePersonalizzata);
                    if (ripColonna.Any())
                    {
                        // max is computed here, but the next condition can leave Millesimi at 0.
                        var max = ripColonna.Max(x => x.Millesimi);
                        c.Importo = Math.Round(ripIntestatario.Where(x => x.ContoElaborazione.Id == colonna.Conto.Id).Sum(x => x.Importo), 2);
                        // Millesimi valorizzati se importo diverso da 0, oppure se personalizzabile a mano
                        if (c.Importo != 0 || c.SuddivisionePersonalizzata)
                            c.Millesimi = max;
                        Totale += c.Importo;
                    }
                    else
                    {
                        c.Millesimi = 0;
                        c.Importo = 0;
                    }
                }
                this.Colonne.Add(c);
            }
        }

        /// <summary>
        /// Amounts come from the details of each account listed in the column, matched by Conto.Id.
        /// An account listed twice is counted twice. Millesimi come from the column's table quotes,
        /// not from the details.
        /// </summary>
        private void CreaColonneTabelle(List<RipartizioneColonnaDS> colonne, List<DettaglioRipartizione> ripIntestatario)
        {
            foreach (var colonna in colonne)
            {
                var c = new ColonnaDS();
                c.NumeroColonna = colonna.Numero;
                if (ripIntestatario != null)
                {
                    if (colonna.AdPersonam)
                    {
                        // Se ad personam prendo le ripartizioni che hanno la colonna
                        c.Importo = ripIntestatario.Where(x => x.ContoElaborazione.Mastro.Mastro.CriterioRiparto == CriterioRiparto.AdPersonam).Sum(x => Math.Round(x.Importo, 2));
                        c.Millesimi = 0;
                    }
                    else
                    {
                        foreach (var conto in colonna.Conti)
                        {
                            c.Importo += ripIntestatario.Where(x => x.ContoElaborazione.Conto.Id == conto.Id).Sum(x => x.Importo);
                        }
                        c.Importo = Math.Round(c.Importo, 2);
                        // Utilizzo la tabella della colonna
                        var quote = colonna.Tabella.GetQuoteIntestatario(Intestatario);
                        if (quote != null)
                        {
                            // I millesimi vengono calcolati sommando proprietà e nuda proprietà se la proprietà non ha quote altrimenti prende direttamente quella di conduzione
                            if (quote.QuotaProprieta != 0)
                                c.Millesimi = quote.QuotaProprieta + quote.QuotaNudaProprieta + quote.QuotaUnica;
                            else
                                c.Millesimi = quote.QuotaConduzione;
                        }
                    }

                    // Ad personam amounts are added to Totale too, so Totale covers every column
                    // in table mode.
                    Totale += c.Importo;
                }
                else
                {
                    c.Millesimi = 0;
                    c.Importo = 0;
                }
                this.Colonne.Add(c);
            }
        }

        /// <summary>
        /// In base alla colonna in parametro ricava i millesimi di tale colonna
        /// </summary>
        public decimal GetMillesimiColonna(RipartizioneColonnaDS colonna)
        {
            // Returns 0 if no cell has the column's number.
            return Colonne.Where(x => x.NumeroColonna == colonna.Numero).Select(x => x.Millesimi).FirstOrDefault();
        }

        /// <summary>
        /// In base alla colonna in parametro ricava gli importi relativi a tale colonna
        /// </summary>
        public decimal GetImportoColonna(RipartizioneColonnaDS colonna)
        {
            // Returns 0 if no cell has the column's number.
            return Colonne.Where(x => x.NumeroColonna == colonna.Numero).Select(x => x.Importo).FirstOrDefault();
        }

        /// <summary>
        /// Se personalizzabile e colonna di mastro restituisce true/false in base all'esistenza o meno
        /// di ripartizioni con sudd personalizzabile
        /// </summary>
        public bool HasSuddivisionePersonalizzata(RipartizioneColonnaDS colonna)
        {
            if (colonna.AdPersonam)
                return false;
            // Returns false if no cell has the column's number.
            return Colonne.Where(x => x.NumeroColonna == colonna.Numero).Select(x => x.SuddivisionePersonalizzata).FirstOrDefault();
        }

        /// <summary>
        /// Accorpa la ripartizione in parametro a quella in cui si intende integrarla.
        /// </summary>
        public void AccorpaRipartizione(RipartizioneIntestatarioDS rip, decimal coefficiente = 1)
        {
            // Each total is scaled by the coefficient and added. For example, coefficient 0.5 and
            // Totale 100 add 50. The payment split is not recomputed: each part is added on its
            // own.
            Totale += rip.Totale * coefficiente;
            TotaleVersamenti += rip.TotaleVersamenti * coefficiente;
            VersamentiAltri += rip.VersamentiAltri * coefficiente;
            VersamentiSaldo += rip.VersamentiSaldo * coefficiente;

            foreach (var saldo in rip.Saldi)
            {
                // Each balance is copied into a new SaldoTemporaneo with its amount scaled, so
                // this row's SaldoGestionePrecedente grows by the scaled total.
                var saldoTemp = new SaldoTemporaneo();
                saldoTemp.Gestione = saldo.Gestione;
                saldoTemp.Importo = saldo.Importo * coefficiente;
                saldoTemp.IsTrasferimento = saldo.IsTrasferimento;
                saldoTemp.TipoSaldo = saldo.TipoSaldo;

                Saldi.Add(saldoTemp);
            }
            foreach (var colonna in rip.Colonne)
            {
                // Cells of the merged row whose column number is missing here are dropped.
                // Millesimi are added together like amounts, and the custom split flag stays true
                // once set.
                var colonnaCorrente = Colonne.FirstOrDefault(c => c.NumeroColonna == colonna.NumeroColonna);
                if (colonnaCorrente != null)
                {
                    colonnaCorrente.Millesimi += colonna.Millesimi * coefficiente;
                    colonnaCorrente.Importo += colonna.Importo * coefficiente;
                    colonnaCorrente.SuddivisionePersonalizzata |= colonna.SuddivisionePersonalizzata;
                }
            }
        }

        #region Saldi
        /// <summary>
        /// Sum of every balance in Saldi, or 0 when there are none.
        /// </summary>
        public decimal SaldoGestionePrecedente => Saldi.Sum(x => x.Importo);

        /// <summary>
        /// Compatta returns the sum of all balances and Estesa filters by TipoSaldo. Dettagliata
        /// checks transfers first, then the Gestione Id, then balances without a Gestione and with
        /// a matching TipoSaldo. Because of that order, a transfer column never filters by
        /// Gestione. A null column or an unknown mode gives 0.
        /// </summary>
        public decimal GetSaldo(RipartizioneColonnaSaldoDS col)
        {
            if (col == null) return 0;
            if (col.ModalitaStampaSaldo == ModalitaStampaSaldo.Compatta) return Saldi.Sum(x => x.Importo);
            if (col.ModalitaStampaSaldo == ModalitaStampaSaldo.Estesa) return Saldi.Where(x => x.TipoSaldo == col.TipoSaldo).Sum(x => x.Importo);
            if (col.ModalitaStampaSaldo == ModalitaStampaSaldo.Dettagliata)
            {
                if (col.IsTrasferimento) return Saldi.Where(x => x.IsTrasferimento).Sum(x => x.Importo);

                if (col.Gestione != null) return Saldi.Where(x => x.Gestione != null && x.Gestione.Id == col.Gestione.Id).Sum(x => x.Importo);

                return Saldi.Where(x => x.Gestione == null && x.TipoSaldo == col.TipoSaldo).Sum(x => x.Importo);
            }

            return 0;
        }

        #endregion

        /// <summary>
        /// Adds each listed row into this one, all with the same quota as coefficient. For example,
        /// quota 0.3 adds 30 of each 100.
        /// </summary>
        public void AssorbiInquilino(List<RipartizioneIntestatarioDS> prospetti, decimal quota)
        {
            foreach (var assorbito in prospetti)
            {
                AccorpaRipartizione(assorbito, quota);
            }
        }
    }
}
