/*
 * Builds the data for a report that compares budgeted amounts with recorded expenses for one
 * gestione, per mastro and per conto. Each constructor reloads the gestione in a new UnitOfWork
 * and walks its mastri, skipping AdPersonam ones unless includiPersonali is set. For each conto it
 * pairs a ContoPreventivo amount with the summed RipartizioneSpesaGestione amounts, then removes
 * rows where both are zero. The constructors differ only in how the MastroPreventivo entries are
 * found: straight from a Preventivo, or from the voci preventivi reachable from a Consuntivo,
 * where the user may be asked to choose one.
 */
using TormeRa.CoreUI;
using TormeRa.CoreUI.Logging;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Condomini;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Consuntivi;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Preventivi;
using TormeRa.Model.Spese;
using TormeRa.Forms.Input;
using DevExpress.Xpo;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TormeRa.Reporting.Stampe.PreventiviConsuntivi.Consuntivi.DataSources
{
    public class ComparazionePreventivoConsuntivoDS
    {
        public Condominio Condominio { get; set; }

        public Gestione Gestione { get; set; }

        /// <summary>
        /// Filled by the constructors; after pruning it holds only mastri where the budget total or
        /// the expense total is not zero.
        /// </summary>
        public List<MastroComparazionePreventivoConsuntivoDS> Mastri { get; set; }

        public ComparazionePreventivoConsuntivoDS(Gestione g, Preventivo preventivo, bool includiPersonali)
        {
            try
            {
                // Set before anything can throw, so Mastri is never null even when the catch block
                // runs, though it may then be partly filled.
                Mastri = new List<MastroComparazionePreventivoConsuntivoDS>();
                // Entities are fetched again by Id so that they and the query below all belong to
                // this session.
                UnitOfWork uow = new UnitOfWork();
                Gestione = uow.GetObjectByKey<Gestione>(g.Id); 
                Condominio = Gestione.Condominio;
                // Not filtered here; each conto below narrows it by Conto.Id and sums Importo.
                var ds = new XPQuery<RipartizioneSpesaGestione>(uow);
                // If no Preventivo has this Id, pre is null and every ImportoPreventivo stays 0.
                Preventivo pre = uow.GetObjectByKey<Preventivo>(preventivo.Id);
                foreach (var m in Gestione.Mastri.Where(x => includiPersonali || x.CriterioRiparto != CriterioRiparto.AdPersonam).ToList())
                {
                    MastroPreventivo mp = null;
                    ContoPreventivo cp = null;
                    var mastroConto = new MastroComparazionePreventivoConsuntivoDS(m);
                    if (pre != null)
                        mp = pre.Mastri.FirstOrDefault(x => x.Mastro.Id == m.Id);
                    foreach (var c in m.Conti)
                    {
                        var contoConto = new ContoComparazionePreventivoConsuntivoDS(c);
                        if (mp != null)
                            cp = mp.ContiPreventivo.FirstOrDefault(x => x.Conto.Id == c.Id);
                        // Example: a conto with no ContoPreventivo and 150 in expenses gets 0
                        // against 150, and it survives pruning.
                        contoConto.ImportoPreventivo = cp != null ? cp.Importo : 0;
                        contoConto.ImportoSpese = ds.Where(s => s.Conto.Id == c.Id).Sum(x => x.Importo);
                        mastroConto.Conti.Add(contoConto);
                    }
                    Mastri.Add(mastroConto);
                }

                // Conti are pruned first: 0/0 is removed and 0/150 is kept. Mastri are pruned
                // next, using each mastro's own two totals.
                Mastri.ForEach(m => m.Conti.RemoveAll(x => x.ImportoPreventivo == 0 && x.ImportoSpese == 0));
                Mastri.RemoveAll(m=>m.ImportoSpese == 0 && m.ImportoPreventivo == 0);
            }
            catch (Exception ex)
            {
                // The error is reported and not rethrown, so the caller still receives the object.
                LogUI.ReportException(ex, "StampaComparazionePreventivoConsuntivo", true, true);
            }
        }

        public ComparazionePreventivoConsuntivoDS(Gestione g, Consuntivo consuntivo, bool includiPersonali)
        {
            try
            {
                Mastri = new List<MastroComparazionePreventivoConsuntivoDS>();
                UnitOfWork uow = new UnitOfWork();
                Gestione = uow.GetObjectByKey<Gestione>(g.Id);
                Condominio = Gestione.Condominio;
                var ds = new XPQuery<RipartizioneSpesaGestione>(uow);
                Consuntivo cons = uow.GetObjectByKey<Consuntivo>(consuntivo.Id);
                List<MastroPreventivo> mastrisPreventivi = new List<MastroPreventivo>();
                if (cons != null)
                {
                    // Finds the distinct Preventivi referenced by any voce preventivo of any conto
                    // in the consuntivo's mastri.
                    var preventivi = cons.Mastri.SelectMany(x => x.Mastro.Conti.SelectMany(y => y.VociPreventivi)).Select(x => x.MastroPreventivo.Preventivo).Distinct().ToList();  
                    if (preventivi.Count() > 1)
                    {
                        // With more than one candidate, the user picks one; the first is
                        // preselected and there is no empty option.
                        LookupItemPickerDialog<Preventivo> ld = new LookupItemPickerDialog<Preventivo>("Seleziona il preventivo", preventivi, includeNullItem: false, selectedElement: preventivi.FirstOrDefault(), nullItemCaption: "nessuna selezione");
                        // Cancelling returns early, leaving Gestione and Condominio set but Mastri
                        // empty.
                        if (ld.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            var preventivoSelezionato = ld.GetElementoSelezionato();
                            // Keeps only the MastroPreventivo entries of the chosen preventivo,
                            // one for each matching voce.
                            mastrisPreventivi= cons.Mastri.SelectMany(x => x.Mastro.Conti.SelectMany(y => y.VociPreventivi.Where(yvp => yvp.MastroPreventivo.Preventivo.Id == preventivoSelezionato.Id))).Select(x => x.MastroPreventivo).ToList();
                        }
                        else
                            return;
                    }
                    else
                        mastrisPreventivi = cons.Mastri.SelectMany(x => x.Mastro.Conti.SelectMany(yvp => yvp.VociPreventivi)).Select(x => x.MastroPreventivo).ToList();
                }
                foreach (var m in Gestione.Mastri.Where(x=>includiPersonali||x.CriterioRiparto != CriterioRiparto.AdPersonam).ToList())
                {
                    MastroPreventivo mp = null;
                    ContoPreventivo cp = null;
                    var mastroConto = new MastroComparazionePreventivoConsuntivoDS(m);
                    // The list can hold the same mastro more than once; FirstOrDefault takes the
                    // first entry whose Mastro.Id matches.
                    if (mastrisPreventivi.Any())
                        mp = mastrisPreventivi.FirstOrDefault(x => x.Mastro.Id == m.Id);
                    foreach (var c in m.Conti)
                    {
                        var contoConto = new ContoComparazionePreventivoConsuntivoDS(c);
                        if (mp != null)
                            cp = mp.ContiPreventivo.FirstOrDefault(x => x.Conto.Id == c.Id);
                        contoConto.ImportoPreventivo = cp != null ? cp.Importo : 0;
                        contoConto.ImportoSpese = ds.Where(s => s.Conto.Id == c.Id).Sum(x => x.Importo);
                        mastroConto.Conti.Add(contoConto);
                    }
                    Mastri.Add(mastroConto);
                }

                // Same pruning as in the Preventivo constructor: first empty conti, then mastri
                // with both totals zero.
                Mastri.ForEach(m => m.Conti.RemoveAll(x => x.ImportoPreventivo == 0 && x.ImportoSpese == 0));
                Mastri.RemoveAll(m => m.ImportoSpese == 0 && m.ImportoPreventivo == 0);
            }
            catch (Exception ex)
            {
                LogUI.ReportException(ex, "StampaComparazionePreventivoConsuntivo", true, true);
            }
        }
    }
}
