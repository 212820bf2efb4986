/*
 * Turns a Consuntivo and its StatoPatrimoniale into lists of report rows and sections, filtered by
 * the PatrimonialePrintConfig flags. The constructor runs every builder once, in a fixed order,
 * and each builder fills one list. RigheContoEconomico and SaldiAltreGestioni are shared state:
 * CreaContoEconomico fills the first, then CreaRigheSaldiAltreGestioni appends to it, renumbers it
 * and derives a balancing row from both lists. The studio option OptSaldiInTesta, which applies
 * only when not tabular, changes the Dare/Avere side of amounts, titles and where balance rows are
 * placed. TotaleRicavi and TotaleCosti are computed on read from the finished lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TormeRa.Common.Extensions;
using TormeRa.Model.Condomini.Fondi;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.PreventiviConsuntivi;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Consuntivi;
using TormeRa.Model.Pagamenti;

namespace TormeRa.Reporting.Stampe.PreventiviConsuntivi.Consuntivi.DataSources
{
    /// <summary>
    /// Every list except RiepilogoFinanziario is created in the constructor before any builder
    /// runs, so those lists are non-null even if a builder throws.
    /// </summary>
    public class PatrimonialeDS
    {
        public Consuntivo Consuntivo { get; set; }
        public PatrimonialePrintConfig Config { get; set; }

        /// <summary>
        /// Mastro rows and versamenti; with OptSaldiInTesta (not tabular) it also holds the saldi
        /// rows and a Totale row. Builders replace it with a re-sorted list.
        /// </summary>
        public List<RigaPatrimonialeDS> RigheContoEconomico { get; set; }
        /// <summary>
        /// Balance rows for other gestioni, the current gestione's balance and the rounding row;
        /// with OptSaldiInTesta (not tabular) only the current-gestione and rounding rows end up
        /// here.
        /// </summary>
        public List<RigaPatrimonialeDS> SaldiAltreGestioni { get; set; }
        public List<SezionePatrimonialeDS> Fondi { get; set; }
        public List<SezionePatrimonialeDS> GestioniDebito { get; set; }
        public List<RigaPatrimonialeDS> RigheRiepilogo { get; set; }
        /// <summary>
        /// Assigned only inside CreaRiepilogoFinanziario, so it stays null if an earlier builder
        /// throws.
        /// </summary>
        public List<SezionePatrimonialeDS> RiepilogoFinanziario { get; set; }
        /// <summary>
        /// When true, OptSaldiInTesta is ignored everywhere: mastri go in Dare, versamenti in Avere
        /// and saldi stay in SaldiAltreGestioni.
        /// </summary>
        public bool IsTabellare { get; set; }

        public LayoutConfigurations LayoutConfigs { get; set; }

        /// <summary>
        /// Sums Avere over conto economico rows not flagged Totale plus all SaldiAltreGestioni
        /// rows; skipping Totale rows keeps the OptSaldiInTesta totals row from counting the mastri
        /// twice. Example: mastri Avere 100 and 50, totals row Avere 150, one saldo row Avere 20
        /// gives 170. The Count checks only cover the empty case, where Sum already gives 0.
        /// </summary>
        public decimal TotaleRicavi
        {
            get
            {
                decimal res = 0;
                if (RigheContoEconomico.Count(r => !r.Totale) > 0)
                {
                    res = res + RigheContoEconomico.Where(r => !r.Totale).Sum(x => x.Avere);
                }
                if (SaldiAltreGestioni.Count > 0)
                {
                    res = res + SaldiAltreGestioni.Sum(x => x.Avere);
                }
                return res;
            }
        }

        /// <summary>
        /// Mirror of TotaleRicavi over Dare, with the same exclusion of Totale rows.
        /// </summary>
        public decimal TotaleCosti
        {
            get
            {
                decimal res = 0;
                if (RigheContoEconomico.Count(r => !r.Totale) > 0)
                {
                    res = res + RigheContoEconomico.Where(r => !r.Totale).Sum(x => x.Dare);
                }
                if (SaldiAltreGestioni.Count > 0)
                {
                    res = res + SaldiAltreGestioni.Sum(x => x.Dare);
                }
                return res;
            }
        }

        /// <summary>
        /// CreaRigheSaldiAltreGestioni must follow CreaContoEconomico because it appends to,
        /// renumbers and sums that list; LayoutSetupPreOp must come first because its title is
        /// copied into the totals row. Any exception is logged and swallowed, so the object can
        /// come back with lists only partly built.
        /// </summary>
        public PatrimonialeDS(Consuntivo consuntivo, PatrimonialePrintConfig config, bool isTabellare = false)
        {
            Consuntivo = consuntivo;
            Config = config;
            IsTabellare = isTabellare;
            SaldiAltreGestioni = new List<RigaPatrimonialeDS>();
            RigheContoEconomico = new List<RigaPatrimonialeDS>();
            Fondi = new List<SezionePatrimonialeDS>();
            GestioniDebito = new List<SezionePatrimonialeDS>();
            RigheRiepilogo = new List<RigaPatrimonialeDS>();
            LayoutConfigs = new LayoutConfigurations();
            
            try
            {
                LayoutSetupPreOp();
                CreaContoEconomico();
                CreaRigheSaldiAltreGestioni();
                CreaFondi();
                DebitiVersoFornitori();
                CreaRiepilogoFinanziario();
                CreaRiepilogo();
            }
            catch (Exception ex)
            {
                CoreUI.Logging.LogUI.ReportException(ex, "Patrimoniale", true, true);
            }
        }

        /// <summary>
        /// Changes CE_TitleTotali only in the non-tabular OptSaldiInTesta case; otherwise the
        /// LayoutConfigurations default stays and is used for the title.
        /// </summary>
        void LayoutSetupPreOp()
        {
            if (IsTabellare == false)
            {
                if (Consuntivo.Gestione.Condominio.Studio.Titoli.ContoEconomico.OptSaldiInTesta)
                {
                    LayoutConfigs.CE_TitleTotali = "Costi gestione";
                }
            }
        }

        /// <summary>
        /// One row per mastro in Codice order, skipped when Importo is zero unless
        /// Config.MastriAZero is set; a local counter gives each row its Ordinamento.
        /// </summary>
        void CreaContoEconomico()
        {
            int counter = 0;
            foreach (MastroConsuntivo mastroConsuntivo in Consuntivo.Mastri.OrderBy(m => m.Mastro.Codice))
            {
                if (Config.MastriAZero || mastroConsuntivo.Importo != 0)
                {
                    decimal importo = mastroConsuntivo.Importo;
                    RigaPatrimonialeDS riga = new RigaPatrimonialeDS();
                    riga.Ordinamento = counter++;
                    riga.Descrizione = string.Format("{0:00} {1}", mastroConsuntivo.Mastro.Codice, mastroConsuntivo.Mastro.Descrizione);

                    // Only the non-tabular OptSaldiInTesta layout puts mastro amounts in Avere;
                    // the standard and tabular layouts put them in Dare.
                    if (IsTabellare == false)
                    {
                        if (Consuntivo.Gestione.Condominio.Studio.Titoli.ContoEconomico.OptSaldiInTesta)
                        {
                            riga.Avere = importo;
                        }
                        else
                        {
                            riga.Dare = importo;
                        }
                    }
                    else
                    {
                        riga.Dare = importo;
                    }
                    RigheContoEconomico.Add(riga);
                }
            }
            if (IsTabellare == false)
            {
                if (Consuntivo.Gestione.Condominio.Studio.Titoli.ContoEconomico.OptSaldiInTesta)
                {
                    LayoutConfigs.CE_FooterVisible = false;
                    // Reserves the next Ordinamento for the totals row before the versamenti row
                    // takes one, so after sorting the totals sit right after the mastri. Example:
                    // three mastri use 0–2, totals get 3, versamenti 4.
                    int indiceTotali = counter++;
                    
                    // Taken before versamenti and totals are added, so the totals cover mastri
                    // only; since every mastro here is in Avere, sumDare is 0 at this point.
                    decimal sumDare = RigheContoEconomico.Sum(r => r.Dare);
                    decimal sumAvere = RigheContoEconomico.Sum(r => r.Avere);

                    // In this layout versamenti of all ProspettiIntestatari go in Dare, opposite
                    // to the mastri; the row is omitted when the sum is zero.
                    if (Consuntivo.ProspettiIntestatari.Sum(p => p.TotaleVersamenti) != 0)
                    {
                        decimal versamenti = Consuntivo.ProspettiIntestatari.Sum(p => p.TotaleVersamenti);
                        RigaPatrimonialeDS versamentiRiga = new RigaPatrimonialeDS();
                        versamentiRiga.Ordinamento = counter++;
                        versamentiRiga.Evidenzia = true;
                        versamentiRiga.Descrizione = "VERSAMENTI ESEGUITI DA CONDOMINI";
                        versamentiRiga.Dare = versamenti;
                        RigheContoEconomico.Add(versamentiRiga);
                    }

                    // Flagged Totale so TotaleRicavi, TotaleCosti and the rounding computation
                    // skip it; the footer is hidden because this row replaces it.
                    RigaPatrimonialeDS totaliRiga = new RigaPatrimonialeDS();
                    totaliRiga.Totale = true;
                    totaliRiga.Evidenzia = true;
                    totaliRiga.Ordinamento = indiceTotali;
                    totaliRiga.Descrizione = LayoutConfigs.CE_TitleTotali;
                    totaliRiga.Dare = sumDare;
                    totaliRiga.Avere = sumAvere;
                    RigheContoEconomico.Add(totaliRiga);
                }
                else
                {
                    // Standard layout: versamenti go in Avere, against mastri in Dare.
                    if (Consuntivo.ProspettiIntestatari.Sum(p => p.TotaleVersamenti) != 0)
                    {
                        decimal versamenti = Consuntivo.ProspettiIntestatari.Sum(p => p.TotaleVersamenti);
                        RigaPatrimonialeDS versamentiRiga = new RigaPatrimonialeDS();
                        versamentiRiga.Ordinamento = counter++;
                        versamentiRiga.Descrizione = "VERSAMENTI ESEGUITI DA CONDOMINI";
                        versamentiRiga.Avere = versamenti;
                        RigheContoEconomico.Add(versamentiRiga);
                    }
                }
            }
            else
            {
                if (Consuntivo.ProspettiIntestatari.Sum(p => p.TotaleVersamenti) != 0)
                {
                    decimal versamenti = Consuntivo.ProspettiIntestatari.Sum(p => p.TotaleVersamenti);
                    RigaPatrimonialeDS versamentiRiga = new RigaPatrimonialeDS();
                    versamentiRiga.Ordinamento = counter++;
                    versamentiRiga.Descrizione = "VERSAMENTI ESEGUITI DA CONDOMINI";
                    versamentiRiga.Avere = versamenti;
                    RigheContoEconomico.Add(versamentiRiga);
                }
            }

            // Needed because the totals row was added last while holding an earlier Ordinamento.
            RigheContoEconomico = RigheContoEconomico.OrderBy(r => r.Ordinamento).ToList();
        }

        /// <summary>
        /// Collects every SaldoConsuntivo of all intestatari and emits balance rows in two groups:
        /// without a Gestione grouped by TipoSaldo, then with a Gestione grouped by it. Next it
        /// moves saldi to the head of the conto economico in OptSaldiInTesta mode, adds the current
        /// gestione's final balance and last a rounding row that evens out Avere and Dare.
        /// </summary>
        void CreaRigheSaldiAltreGestioni()
        {
            // Starts again from 0, so saldi rows moved into RigheContoEconomico can share
            // Ordinamento values with mastro rows until the renumbering below.
            int counter = 0;

            List<SaldoConsuntivo> ss = Consuntivo.ProspettiIntestatari.SelectMany(p => p.Saldi).ToList();

            // Groups netting to zero are dropped; the rest are ordered by TipoSaldo.
            foreach (var s in ss.Where(s => s.Gestione == null).GroupBy(s => s.TipoSaldo)
                .Select(sG => new
                {
                    TipoSaldo = sG.Key,
                    Importo = sG.Sum(x => x.Importo)
                })
                .Where(sg => sg.Importo != 0).OrderBy(s => s.TipoSaldo))
            {
                RigaPatrimonialeDS riga = new RigaPatrimonialeDS();
                riga.Ordinamento = counter++;
                riga.Descrizione = $"Debiti/crediti v/condomini gest. precedente ({Gestione.GetTipoGestione(s.TipoSaldo).GetDescrizione().ToLower()})";
                riga.IsSaldo = true;
                // A negative Importo goes to Avere and a positive one to Dare, as absolute values:
                // −120 gives Avere 120, +80 gives Dare 80.
                riga.Avere = s.Importo < 0 ? Math.Abs(s.Importo) : 0;
                riga.Dare = s.Importo > 0 ? Math.Abs(s.Importo) : 0;

                if (IsTabellare == false)
                {
                    // In this mode the row is renamed, its sides swapped, highlighted and placed
                    // in the conto economico instead of SaldiAltreGestioni.
                    if (Consuntivo.Gestione.Condominio.Studio.Titoli.ContoEconomico.OptSaldiInTesta)
                    {
                        riga.Descrizione = $"Saldi Condomini Gestione Precedente ({Gestione.GetTipoGestione(s.TipoSaldo).GetDescrizione().ToLower()})";
                        var tempAvere = riga.Avere;
                        riga.Avere = riga.Dare;
                        riga.Dare = tempAvere;
                        riga.Evidenzia = true;
                        RigheContoEconomico.Add(riga);
                    }
                    else
                    {
                        SaldiAltreGestioni.Add(riga);
                    }
                }
                else
                {
                    SaldiAltreGestioni.Add(riga);
                }
            }

            // Unlike the first loop, groups netting to zero are kept (with both sides 0); order is
            // by the gestione's Inizio, then Tipo.
            foreach (var s in ss.Where(s => s.Gestione != null).GroupBy(s => s.Gestione)
                .Select(sG => new
                {
                    Gestione = sG.Key,
                    Importo = sG.Sum(x => x.Importo)
                }).OrderBy(s => s.Gestione.Inizio).ThenBy(s => s.Gestione.Tipo))
            {
                RigaPatrimonialeDS riga = new RigaPatrimonialeDS();
                riga.Ordinamento = counter++;
                riga.Descrizione = $"Debiti/crediti v/condomini gestione {s.Gestione.GetDescrizioneBreve()}";
                riga.Descrizione2 = s.Gestione.GetDescrizioneOrdinamento(Consuntivo.Gestione);
                riga.GestioneStraordinaria = s.Gestione.Tipo == TipoGestione.Straordinaria;
                riga.IsSaldo = true;
                riga.Avere = s.Importo < 0 ? Math.Abs(s.Importo) : 0;
                riga.Dare = s.Importo > 0 ? Math.Abs(s.Importo) : 0;

                if (IsTabellare == false)
                {
                    if (Consuntivo.Gestione.Condominio.Studio.Titoli.ContoEconomico.OptSaldiInTesta)
                    {
                        riga.Descrizione = $"Saldi Condomini Gestione {s.Gestione.GetDescrizioneBreve()}";
                        var tempAvere = riga.Avere;
                        riga.Avere = riga.Dare;
                        riga.Dare = tempAvere;
                        riga.Evidenzia = true;
                        RigheContoEconomico.Add(riga);
                    }
                    else
                    {
                        SaldiAltreGestioni.Add(riga);
                    }
                }
                else
                {
                    SaldiAltreGestioni.Add(riga);
                }
            }

            if (IsTabellare == false)
            {
                if (Consuntivo.Gestione.Condominio.Studio.Titoli.ContoEconomico.OptSaldiInTesta)
                {
                    // Renumbers from the smallest Ordinamento so all saldi rows come first, then
                    // every other row, each group in its current list order. Example: mastri 0–2,
                    // totals 3, versamenti 4, two saldi appended as 0 and 1: saldi become 0–1, the
                    // rest 2–6.
                    if (RigheContoEconomico.Any(r => r.IsSaldo))
                    {
                        var saldiGestioni = RigheContoEconomico.Where(r => r.IsSaldo);
                        var righeMovimento = RigheContoEconomico.Where(r => !r.IsSaldo);

                        int orderBase = RigheContoEconomico.Min(r => r.Ordinamento);
                        foreach (var cfg in saldiGestioni)
                        {
                            cfg.Ordinamento = orderBase++;
                        }
                        foreach (var cur in righeMovimento)
                        {
                            cur.Ordinamento = orderBase++;
                        }

                        RigheContoEconomico = RigheContoEconomico.OrderBy(r => r.Ordinamento).ToList();
                    }
                }
            }


            // The sign rule here is the reverse of the loops above: a positive final balance goes
            // to Avere, a negative one to Dare.
            decimal saldoGestioneCorrenteSolo = Consuntivo.ProspettiIntestatari.Sum(x => x.SaldoFinaleConsuntivo);

            if (saldoGestioneCorrenteSolo != 0)
            {
                RigaPatrimonialeDS riga = new RigaPatrimonialeDS();
                riga.Ordinamento = counter++;
                riga.Descrizione = $"Debiti/crediti v/condomini gestione {Consuntivo.Gestione.GetDescrizioneBreve()}";
                riga.Descrizione2 = Consuntivo.Gestione.GetDescrizioneOrdinamento(Consuntivo.Gestione);
                riga.IsSaldo = true;
                riga.Avere = saldoGestioneCorrenteSolo > 0 ? Math.Abs(saldoGestioneCorrenteSolo) : 0;
                riga.Dare = saldoGestioneCorrenteSolo < 0 ? Math.Abs(saldoGestioneCorrenteSolo) : 0;

                if (IsTabellare == false)
                {
                    if (Consuntivo.Gestione.Condominio.Studio.Titoli.ContoEconomico.OptSaldiInTesta)
                    {
                        riga.Descrizione = $"Saldi Condomini Gestione {Consuntivo.Gestione.GetDescrizioneBreve()}";
                        var tempAvere = riga.Avere;
                        riga.Avere = riga.Dare;
                        riga.Dare = tempAvere;
                        riga.Evidenzia = true;
                    }
                }

                // This row always goes to SaldiAltreGestioni, even in the OptSaldiInTesta layout,
                // and is marked as the current gestione.
                riga.GestioneCorrente = true;
                SaldiAltreGestioni.Add(riga);
            }

            // Net Avere minus Dare over both lists. The Totale filter matters only in the
            // OptSaldiInTesta layout, the only case where RigheContoEconomico holds a Totale row.
            decimal saldo = 0;

            if (IsTabellare == false)
            {
                if (Consuntivo.Gestione.Condominio.Studio.Titoli.ContoEconomico.OptSaldiInTesta)
                {
                    saldo = RigheContoEconomico.Where(r => r.Totale == false).Sum(x => x.Avere - x.Dare) +
    SaldiAltreGestioni.Sum(x => x.Avere - x.Dare);
                }
                else
                {
                    saldo = RigheContoEconomico.Sum(x => x.Avere - x.Dare) +
                            SaldiAltreGestioni.Sum(x => x.Avere - x.Dare);
                }
            }
            else
            {
                saldo = RigheContoEconomico.Sum(x => x.Avere - x.Dare) +
                        SaldiAltreGestioni.Sum(x => x.Avere - x.Dare);
            }

            // A rounding row offsets any non-zero net: if Avere totals 1000.00 and Dare 999.99,
            // saldo is 0.01 and 0.01 goes in Dare, so both sides match.
            if (saldo != 0)
            {
                RigaPatrimonialeDS riga = new RigaPatrimonialeDS();
                riga.Ordinamento = counter++;
                riga.Descrizione = "Arrotondamento";
                riga.Avere = saldo < 0 ? Math.Abs(saldo) : 0;
                riga.Dare = saldo > 0 ? Math.Abs(saldo) : 0;
                riga.Descrizione2 = Consuntivo.Gestione.GetDescrizioneOrdinamento(Consuntivo.Gestione);
                SaldiAltreGestioni.Add(riga);
            }
        }

        /// <summary>
        /// One section per printable fund in Ordinamento order, holding opening balance, indented
        /// normal entries, indented entries to the fund, a Totali row and the closing balance. The
        /// counter runs across all funds, so Ordinamento values are unique over every section.
        /// </summary>
        void CreaFondi()
        {
            int counter = 0;

            foreach (FondoStatoPatrimoniale fondo in Consuntivo.StatoPatrimoniale.Fondi.Where(f => f.Stampa).OrderBy(f => f.Ordinamento))
            {
                if (Config.FondiNonMovimentati == false && fondo.Registrazioni.All(x => x.Tipo != TipoRegistrazioneStatoPatrimoniale.Registrazione)) // se fondi non movimentati o ci sono i totali
                { continue; }

                SezionePatrimonialeDS addRigheDs = new SezionePatrimonialeDS();

                addRigheDs.Descrizione = fondo.Descrizione;

                if (fondo.SaldoIniziale != null)
                {
                    RigaPatrimonialeDS riga = new RigaPatrimonialeDS();
                    riga.Ordinamento = counter++;
                    riga.Descrizione = fondo.SaldoIniziale.Descrizione;
                    riga.Avere = fondo.SaldoIniziale.Avere;
                    riga.Dare = fondo.SaldoIniziale.Dare;
                    addRigheDs.Righe.Add(riga);
                }

                foreach (RegistrazioneStatoPatrimoniale registrazioneStatoPatrimoniale in fondo.RegistrazioniNormali.OrderBy(r => r.Ordinamento))
                {
                    RigaPatrimonialeDS riga = new RigaPatrimonialeDS();
                    riga.Ordinamento = counter++;
                    riga.Descrizione = registrazioneStatoPatrimoniale.Descrizione;
                    riga.Avere = registrazioneStatoPatrimoniale.Avere;
                    riga.Dare = registrazioneStatoPatrimoniale.Dare;
                    riga.Indenta = true;
                    addRigheDs.Righe.Add(riga);
                }

                foreach (RegistrazioneStatoPatrimoniale registrazioneStatoPatrimoniale in fondo.RegistrazioniAFondo.OrderBy(r => r.Ordinamento))
                {
                    RigaPatrimonialeDS riga = new RigaPatrimonialeDS();
                    riga.Ordinamento = counter++;
                    riga.Descrizione = registrazioneStatoPatrimoniale.Descrizione;
                    riga.Avere = registrazioneStatoPatrimoniale.Avere;
                    riga.Dare = registrazioneStatoPatrimoniale.Dare;
                    riga.Indenta = true;
                    addRigheDs.Righe.Add(riga);
                }

                // Totali sums every row added so far, the opening balance included, and appears
                // only when the fund has Registrazione entries.
                if (fondo.Registrazioni.Any(x => x.Tipo == TipoRegistrazioneStatoPatrimoniale.Registrazione))
                {
                    RigaPatrimonialeDS riga = new RigaPatrimonialeDS();
                    riga.Ordinamento = counter++;
                    riga.Descrizione = "Totali";
                    riga.Avere = addRigheDs.Righe.Sum(r => r.Avere);
                    riga.Dare = addRigheDs.Righe.Sum(r => r.Dare);
                    riga.Evidenzia = true;
                    riga.Totale = true;
                    addRigheDs.Righe.Add(riga);
                }

                if (fondo.SaldoFinale != null)
                {
                    RigaPatrimonialeDS riga = new RigaPatrimonialeDS();
                    riga.Ordinamento = counter++;
                    riga.Descrizione = fondo.SaldoFinale.Descrizione;
                    riga.Avere = fondo.SaldoFinale.Avere;
                    riga.Dare = fondo.SaldoFinale.Dare;
                    // Marked Totale only when no Totali row was added, so each section has at most
                    // one Totale row.
                    riga.Totale = !addRigheDs.Righe.Any(r => r.Totale);
                    riga.Evidenzia = true;
                    addRigheDs.Righe.Add(riga);
                }

                Fondi.Add(addRigheDs);
            }
        }

        /// <summary>
        /// Groups printable supplier debts by Gestione (by Inizio, then Tipo), one section each,
        /// with rows sorted by Fornitore then DataRiferimento. Each debt yields up to two rows,
        /// Importo and Ritenute, each skipped when zero; positive values go in Dare and negative in
        /// Avere. Sections and rows draw from one shared counter.
        /// </summary>
        void DebitiVersoFornitori()
        {
            

            int counter = 0;

            foreach (var dG in Consuntivo.StatoPatrimoniale.DebitiVersoFornitori.Where(d => d.Stampa).GroupBy(d=>d.Gestione).
                Select(dG=>new {Gestione = dG.Key, Righe = dG.ToList()}).
                OrderBy(x=>x.Gestione.Inizio).
                ThenBy(x=>x.Gestione.Tipo))
            {
                SezionePatrimonialeDS sDs = new SezionePatrimonialeDS();
                sDs.Descrizione = $"CREDITI/DEBITI V/FORNITORI {dG.Gestione.Descrizione}";
                sDs.Ordinamento = counter++;

                foreach (DebitoVersoFornitore d  in dG.Righe.OrderBy(x=>x.Fornitore).ThenBy(x=>x.DataRiferimento))
                {
                    if (d.Importo != 0)
                    {
                        RigaPatrimonialeDS riga = new RigaPatrimonialeDS();
                        riga.Avere = d.Importo < 0 ? Math.Abs(d.Importo) : 0;
                        riga.Dare = d.Importo > 0 ? Math.Abs(d.Importo) : 0;
                        riga.Ordinamento = counter++;
                        if (!string.IsNullOrWhiteSpace(d.Riferimento))
                        {
                            riga.Descrizione = $"{d.Fornitore} - {d.Riferimento}";
                        }
                        else
                        {
                            riga.Descrizione = d.Fornitore;
                        }
                        sDs.Righe.Add(riga);
                    }
                    if (d.Ritenute != 0)
                    {
                        RigaPatrimonialeDS riga = new RigaPatrimonialeDS();
                        riga.Avere = d.Ritenute < 0 ? Math.Abs(d.Ritenute) : 0;
                        riga.Dare = d.Ritenute > 0 ? Math.Abs(d.Ritenute) : 0;
                        riga.Ordinamento = counter++;
                        riga.Descrizione = $"{d.Fornitore} - {d.Riferimento} - RITENUTA";
                        sDs.Righe.Add(riga);
                    }
                }
                GestioniDebito.Add(sDs);
            }
        }

        /// <summary>
        /// Queries XPO payments dated within the StatoPatrimoniale period, both ends inclusive, and
        /// keeps those for one fund: matched by Id when given, by description when the Id is null
        /// or Guid.Empty. The ImportoGiratoAFondo filter runs in memory after the first ToList.
        /// </summary>
        List<Pagamento> GetPagamentoFondoOltreGestione(string descrizioneFondo, Guid? idFondo)
        {
            var queryPagamenti = new DevExpress.Xpo.XPQuery<Pagamento>(Consuntivo.Session).Where(p =>
                p.DataPagamento >= Consuntivo.StatoPatrimoniale.Inizio &&
                p.DataPagamento <= Consuntivo.StatoPatrimoniale.Fine);

            List<Pagamento> pagamentiFondo;
            if (idFondo == null || idFondo == Guid.Empty)
            {
                pagamentiFondo = queryPagamenti.Where(p => p.Fondo.Descrizione == descrizioneFondo).ToList()
                    .Where(p => p.ImportoGiratoAFondo != 0).ToList();
            }
            else
            {
                var id = idFondo.Value;
                pagamentiFondo = queryPagamenti.Where(p => p.Fondo.Id == id).ToList()
                    .Where(p => p.ImportoGiratoAFondo != 0).ToList();
            }

            return pagamentiFondo;
        }

        /// <summary>
        /// Builds one summary section per printable fund with opening balance, incomes, outgoings
        /// and closing balance. A fund is skipped only when FondiNonMovimentati is off, it has no
        /// Registrazione entries and its opening balance is null or nets to zero, a narrower skip
        /// than in CreaFondi.
        /// </summary>
        private void CreaRiepilogoFinanziario()
        {
            RiepilogoFinanziario = new List<SezionePatrimonialeDS>();

            int counter = 0;

            foreach (var fondo in Consuntivo.StatoPatrimoniale.Fondi.Where(f => f.Stampa).OrderBy(f => f.Ordinamento))
            {
                if (Config.FondiNonMovimentati == false && fondo.Registrazioni.All(x => x.Tipo != TipoRegistrazioneStatoPatrimoniale.Registrazione) && (fondo.SaldoIniziale == null || fondo.SaldoIniziale.Avere - fondo.SaldoIniziale.Dare == 0))
                { continue; }
                var isFondoRiserva = fondo.FondoDiRiserva;

                // Reserve funds get a " - " prefix and flipped signs throughout this method.
                var addRigheDs = new SezionePatrimonialeDS(){ Descrizione = (isFondoRiserva ? " - " : string.Empty) +  fondo.Descrizione};

                if (fondo.SaldoIniziale != null)
                {
                    // For a reserve fund the opening balance is Dare minus Avere: Avere 200 and
                    // Dare 500 gives 300 rather than −300.
                    addRigheDs.SaldoIniziale = (fondo.SaldoIniziale.Avere - fondo.SaldoIniziale.Dare) * (isFondoRiserva ? -1: 1);
                }

                // Grouping by a constant folds all Registrazione entries into one pair of sums;
                // FirstOrDefault is null when there are none, so Entrate and Uscite fall back to
                // 0.
                var totaleEntrate = fondo.Registrazioni.Where(r => r.Tipo == TipoRegistrazioneStatoPatrimoniale.Registrazione)
                    .GroupBy(r => 1).Select(cr => new
                    {
                        importoAvere = cr.Sum(r => r.Avere),
                        importoDare = cr.Sum(r => r.Dare)
                    }).FirstOrDefault();

                // Reserve funds read incomes from Dare and outgoings from Avere, matching their
                // flipped opening balance.
                if (isFondoRiserva)
                {
                    addRigheDs.Entrate = totaleEntrate?.importoDare ?? 0;
                    addRigheDs.Uscite = totaleEntrate?.importoAvere ?? 0;
                }
                else
                {
                    addRigheDs.Entrate = totaleEntrate?.importoAvere ?? 0;
                    addRigheDs.Uscite = totaleEntrate?.importoDare ?? 0;
                }

                // Example: opening 1000, Entrate 300, Uscite 450 gives SaldoFinale 850.
                addRigheDs.SaldoFinale = addRigheDs.SaldoIniziale + addRigheDs.Entrate - addRigheDs.Uscite;
                addRigheDs.IsRiserva = isFondoRiserva;
                addRigheDs.Ordinamento = counter++;

                // Detail rows are listed unless Tipologia equals "FONDI DIVERSI" ignoring case; a
                // blank Tipologia still gets rows.
                if (string.IsNullOrWhiteSpace(fondo.Tipologia) ||
                    !fondo.Tipologia.Equals("FONDI DIVERSI", StringComparison.InvariantCultureIgnoreCase))
                {
                    foreach (RegistrazioneStatoPatrimoniale registrazioneStatoPatrimoniale in fondo
                        .RegistrazioniNormali
                        .OrderBy(r => r.Ordinamento))
                    {
                        RigaPatrimonialeDS riga = new RigaPatrimonialeDS();
                        riga.Ordinamento = counter++;
                        riga.Descrizione = registrazioneStatoPatrimoniale.Descrizione;
                        riga.Avere = registrazioneStatoPatrimoniale.Avere;
                        riga.Dare = registrazioneStatoPatrimoniale.Dare;
                        riga.Descrizione2 = registrazioneStatoPatrimoniale.Gestione;
                        riga.Indenta = true;
                        addRigheDs.Righe.Add(riga);
                    }
                }

                // Counts as moved if it has detail rows or its balance changed by more than 0.001
                // either way, so smaller differences are ignored.
                if (addRigheDs.Righe.Any() ||
                    addRigheDs.SaldoIniziale - addRigheDs.SaldoFinale < -0.001m ||
                    addRigheDs.SaldoIniziale - addRigheDs.SaldoFinale > 0.001m)
                {
                    addRigheDs.IsMovimentato = true;
                }

                RiepilogoFinanziario.Add(addRigheDs);
            }
        }

        /// <summary>
        /// Copies printable summary lines in Ordinamento order; with Config.EscludiRigheZero, lines
        /// with both Avere and Dare zero fall into the empty branch and are left out. The counter
        /// advances only for kept rows, so Ordinamento stays contiguous.
        /// </summary>
        void CreaRiepilogo()
        {
            int counter = 0;

            foreach (RiepilogoStatoPatrimoniale r in Consuntivo.StatoPatrimoniale.Riepiloghi.Where(x => x.Stampa).OrderBy(x => x.Ordinamento))
            {
                if (Config.EscludiRigheZero && r.Avere == 0 && r.Dare == 0)
                {
                }
                else
                {
                    RigaPatrimonialeDS riga = new RigaPatrimonialeDS();
                    riga.Ordinamento = counter++;
                    riga.Descrizione = r.Descrizione;
                    riga.Avere = r.Avere;
                    riga.Dare = r.Dare;
                    riga.Evidenzia = false;
                    riga.Descrizione2 = r.Gestione;
                    RigheRiepilogo.Add(riga);
                }
            }
        }
    }
}
