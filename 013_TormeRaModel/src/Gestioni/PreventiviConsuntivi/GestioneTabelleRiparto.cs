/*
 * Keeps the TabellaRiparto rows of an elaboration item in step with a Gestione, so that each
 * millesimal table, each period quota mastro and each meter reading used by a mastro has a
 * matching row, plus one row of each of four fixed kinds. The public AggiornaTabelle prunes stale
 * rows and keeps the rest with their quotas, working on the item's own Gestione. CopiaTabelle
 * instead empties the destination and rebuilds it from a source item, optionally against another
 * Gestione. Both then run the same sequence of private steps, ending with the description refresh,
 * so the order of those calls matters. Referenced objects are fetched by Id in the item's Session
 * before being assigned.
 */
using TormeRa.Common.Extensions;
using TormeRa.Model.Gestioni.CriteriRiparto;
using TormeRa.Model.Gestioni.Letture;
using TormeRa.Model.Gestioni.PianoDeiConti;
using DevExpress.Xpo;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TormeRa.Model.Gestioni.PreventiviConsuntivi
{
    public static class GestioneTabelleRiparto
    {
        /// <summary>
        /// Updates the row list in place: rows that survive the pruning keep their quotas, and only
        /// the missing rows are created later with original quotas.
        /// </summary>
        public static void AggiornaTabelle(IElaborazionePreventivoConsuntivo item)
        {
            // The check throws before anything is touched, so an unsaved Gestione leaves the item
            // unchanged.
            if (item.Gestione.IsNew)
            {
                throw new System.ApplicationException("GESTIONE deve essere un oggetto salvato per utilizzare la funzione AggiornaTabelle");
            }

            // The true argument makes XPO reload the Gestione from the data store, so the
            // following steps see its saved tables, mastri and readings rather than cached values.
            Gestione gestione = item.Session.GetObjectByKey<Gestione>(item.Gestione.Id, true);

            // elimino tabelle non riferite a gestione o periodi
            List<TabellaRiparto> tabelle = item.TabelleRiparto.Where(x => (x.TipoRiparto == TipoTabellaRiparto.TabellaMillesimale || x.TipoRiparto == TipoTabellaRiparto.TabellaMillesimalePeriodo) && x.TabellaMillesimale == null).ToList();

            // A period row survives only while some mastro of the item's Gestione pairs the same
            // millesimal table with the same period; for example, a row for table A in period P2
            // is dropped once no mastro has Tabella A and Periodo P2.
            tabelle.AddRange(item.TabelleRiparto.Where(x => x.TipoRiparto == TipoTabellaRiparto.TabellaMillesimalePeriodo && item.Gestione.Mastri.Count(m => m.Tabella == x.TabellaMillesimale && m.Periodo == x.Periodo) == 0).ToList());

            // The removals run over the list built above, because removing from TabelleRiparto
            // while its LINQ query is still being enumerated would break the enumeration.
            foreach (TabellaRiparto tabella in tabelle)
            {
                item.TabelleRiparto.Remove(tabella);
            }

            // The order matters: each step after the first numbers its new rows as the current
            // maximum Ordinamento plus one, so rows are ranked in the order these calls add them.
            // The description refresh runs last so that it also covers every row added by the
            // earlier steps.
            AggiornaTabelle(item, gestione);
            AggiornaLetture(item, gestione);
            CheckTabellePeriodo(item, gestione);
            CheckNucleiFamiliari(item);
            CheckNucleiFamiliariPerPiano(item);
            CheckProIntestatario(item);
            CheckProSoggetto(item);
            UpdateDescrizioneTabelle(item);
        }

        /// <summary>
        /// Null destination is a no-op; a null source clears the destination and leaves only rows
        /// regenerated from the Gestione. No IsNew check is made here.
        /// </summary>
        public static void CopiaTabelle(IElaborazionePreventivoConsuntivo destination, IElaborazionePreventivoConsuntivo source, Gestione altraGestione = null)
        {
            if (destination == null)
            {
                return;
            }

            // elimino tabelle non riferite a gestione o periodi
            List<TabellaRiparto> tabelle = destination.TabelleRiparto.Where(x => (x.TipoRiparto == TipoTabellaRiparto.TabellaMillesimale || x.TipoRiparto == TipoTabellaRiparto.TabellaMillesimalePeriodo) && x.TabellaMillesimale == null).ToList();

            tabelle.AddRange(destination.TabelleRiparto.Where(x => x.TipoRiparto == TipoTabellaRiparto.TabellaMillesimalePeriodo && destination.Gestione.Mastri.Count(m => m.Tabella == x.TabellaMillesimale && m.Periodo == x.Periodo) == 0).ToList());

            foreach (TabellaRiparto tabella in tabelle)
            {
                destination.TabelleRiparto.Remove(tabella);
            }

            // altraGestione chooses which Gestione the regeneration steps follow; without the
            // reload flag XPO may return the instance already cached in the Session.
            Gestione gestione = null;
            if (altraGestione != null)
            {
                gestione = destination.Session.GetObjectByKey<Gestione>(altraGestione.Id);
            }
            else
            {
                gestione = destination.Session.GetObjectByKey<Gestione>(destination.Gestione.Id);
            }

            // cancello le tabelle di destinazione
            while (destination.TabelleRiparto.Count > 0)
            {
                destination.TabelleRiparto.Remove(destination.TabelleRiparto[0]);
            }

            // se source non null copio le tabelle di source nella destinazione
            if (source != null)
            {
                TabellaRiparto tabella;
                foreach (TabellaRiparto t in source.TabelleRiparto)
                {
                    // Each copy is a new object in the destination Session, and its table, period
                    // and reading are fetched there by Id, so the copy never holds objects from
                    // the source's Session.
                    tabella = new TabellaRiparto(destination.Session);
                    tabella.Descrizione = t.Descrizione.SafeLeft(800);
                    tabella.TipoRiparto = t.TipoRiparto;
                    if (t.TabellaMillesimale != null)
                    {
                        tabella.TabellaMillesimale = destination.Session.GetObjectByKey<TabellaMillesimale>(t.TabellaMillesimale.Id);
                    }
                    if (t.Periodo != null)
                    {
                        tabella.Periodo = destination.Session.GetObjectByKey<PeriodoGestione>(t.Periodo.Id);
                    }
                    if (t.Lettura != null)
                    {
                        tabella.Lettura = destination.Session.GetObjectByKey<Lettura>(t.Lettura.Id);
                    }
                    tabella.LetturaCodiceVoce = t.LetturaCodiceVoce;
                    tabella.CopiaQuote(t);
                    destination.AssociaTabellaRiparto(tabella);
                    // Holders missing from the source get a zero row in the copy, which reaches
                    // its Gestione once it is associated with the destination.
                    tabella.AggiungiIntestatariMancanti();
                    destination.TabelleRiparto.Add(tabella);
                }
            }

            // The regeneration now adds rows for tables, readings and periods of gestione that the
            // source lacked; copied rows that already match by Id keep their copied quotas.
            AggiornaTabelle(destination, gestione);

            AggiornaLetture(destination, gestione);

            CheckTabellePeriodo(destination, gestione);

            CheckNucleiFamiliari(destination);

            CheckNucleiFamiliariPerPiano(destination);

            CheckProIntestatario(destination);

            CheckProSoggetto(destination);

            UpdateDescrizioneTabelle(destination);
        }

        /// <summary>
        /// For each reading of gestione there may be one header row, with a blank voce code, and
        /// one row per voce. Each kind of row exists only while some LetturaContatori mastro
        /// references it. Rows for readings outside gestione.Letture are left alone unless their
        /// Lettura is null.
        /// </summary>
        private static void AggiornaLetture(IElaborazionePreventivoConsuntivo item, Gestione gestione)
        {
            // elimino tabelle Lettura non riferite alla gestione
            foreach (var tabella in item.TabelleRiparto.Where(x => x.TipoRiparto == TipoTabellaRiparto.Lettura && x.Lettura == null).ToList())
            {
                item.TabelleRiparto.Remove(tabella);
            }

            // creo eventuali mancanti
            foreach (Lettura lettura in gestione.Letture)
            {
                // The header is needed when a mastro uses the reading without a voce code; a
                // whitespace-only code counts as no code.
                var testataPresente = gestione.Mastri.Any(x => x.CriterioRiparto == CriterioRiparto.LetturaContatori && x.Lettura != null && x.Lettura.Id == lettura.Id && string.IsNullOrWhiteSpace(x.LetturaCodiceVoce));
                var tabellaTestata = item.TabelleRiparto.FirstOrDefault(x => x.TipoRiparto == TipoTabellaRiparto.Lettura && x.Lettura != null && x.Lettura.Id == lettura.Id && (string.IsNullOrWhiteSpace(x.LetturaCodiceVoce)));
                
                // CREO TABELLA TESTATA
                if (testataPresente && tabellaTestata == null)
                {
                    TabellaRiparto tr = new TabellaRiparto(item.Session);
                    item.AssociaTabellaRiparto(tr);
                    // The header row goes after the current highest Ordinamento; with rows ranked
                    // 1 to 5 it gets 6. Voce rows below get no Ordinamento here.
                    tr.Ordinamento = item.TabelleRiparto.MaxOrDefault(x => x.Ordinamento, 0) + 1;
                    tr.Descrizione = lettura.Descrizione.SafeLeft(800);
                    tr.TipoRiparto = TipoTabellaRiparto.Lettura;
                    tr.Lettura = item.Session.GetObjectByKey<Lettura>(lettura.Id);
                    tr.LetturaCodiceVoce = null;
                    tr.RipristinaQuoteOriginali();
                    item.TabelleRiparto.Add(tr);
                }
                // DELETE TABELLA TESTATA
                else if (!testataPresente && tabellaTestata != null)
                {
                    item.TabelleRiparto.Remove(tabellaTestata);
                }

                // CREO TABELLE VOCI
                foreach (LetturaVoce voce in lettura.Voci)
                {
                    // Voce codes match ignoring case under the invariant culture, so a mastro
                    // coded "ab" keeps a row for voce "AB".
                    var presente = gestione.Mastri.Any(x => x.CriterioRiparto == CriterioRiparto.LetturaContatori && x.Lettura != null && x.Lettura.Id == lettura.Id && !string.IsNullOrWhiteSpace(x.LetturaCodiceVoce) && x.LetturaCodiceVoce.Equals(voce.Codice, StringComparison.InvariantCultureIgnoreCase));
                    var tabellaVoce = item.TabelleRiparto.FirstOrDefault(x => x.TipoRiparto == TipoTabellaRiparto.Lettura && x.Lettura != null && x.Lettura.Id == lettura.Id && !string.IsNullOrWhiteSpace(x.LetturaCodiceVoce) && x.LetturaCodiceVoce.Equals(voce.Codice, StringComparison.InvariantCultureIgnoreCase));
                    // CREO
                    if (presente && tabellaVoce == null)
                    {
                        TabellaRiparto tr = new TabellaRiparto(item.Session);
                        item.AssociaTabellaRiparto(tr);
                        tr.Descrizione = string.Format("{0} - {1}", lettura.Descrizione, voce.Descrizione).SafeLeft(800);
                        tr.TipoRiparto = TipoTabellaRiparto.Lettura;
                        tr.Lettura = item.Session.GetObjectByKey<Lettura>(lettura.Id);
                        tr.LetturaCodiceVoce = voce.Codice;
                        tr.RipristinaQuoteOriginali();
                        item.TabelleRiparto.Add(tr);
                    }
                    // DELETE
                    else if (!presente && tabellaVoce != null)
                    {
                        item.TabelleRiparto.Remove(tabellaVoce);
                    }
                }
            }
        }

        /// <summary>
        /// Only adds rows. A table counts as present if any row references its Id, whatever the
        /// row's Periodo, so a period row alone prevents a plain row for that table. The new row
        /// takes its Ordinamento from the millesimal table.
        /// </summary>
        private static void AggiornaTabelle(IElaborazionePreventivoConsuntivo item, Gestione gestione)
        {
            // creo tabelle mancanti
            foreach (TabellaMillesimale tabellaMillesimale in gestione.TabelleMillesimali.Where(x => !item.TabelleRiparto.Any(y => y.TabellaMillesimale != null && y.TabellaMillesimale.Id == x.Id)).ToList())
            {
                TabellaRiparto tabella = new TabellaRiparto(item.Session);
                tabella.TabellaMillesimale = item.Session.GetObjectByKey<TabellaMillesimale>(tabellaMillesimale.Id);
                tabella.Descrizione = tabellaMillesimale.Descrizione.SafeLeft(800);
                tabella.Ordinamento = tabellaMillesimale.Ordinamento;
                tabella.TipoRiparto = TipoTabellaRiparto.TabellaMillesimale;
                tabella.RipristinaQuoteOriginali();
                item.AssociaTabellaRiparto(tabella);
                item.TabelleRiparto.Add(tabella);
            }
        }

        /// <summary>
        /// Only Quote mastri having both a period and a table count here. The Any check reads the
        /// live collection, so two mastri sharing the same table and period produce a single row.
        /// </summary>
        private static void CheckTabellePeriodo(IElaborazionePreventivoConsuntivo item, Gestione gestione)
        {
            // creo tabelle periodo mancanti
            foreach (Mastro mastro in gestione.Mastri.Where(m => m.CriterioRiparto == CriterioRiparto.Quote && m.Periodo != null && m.Tabella != null))
            {
                if (!item.TabelleRiparto.Any(x => x.Periodo != null && x.TabellaMillesimale != null && x.Periodo.Id == mastro.Periodo.Id && x.TabellaMillesimale.Id == mastro.Tabella.Id))
                {
                    TabellaRiparto tabella = new TabellaRiparto(item.Session);
                    tabella.Ordinamento = item.TabelleRiparto.MaxOrDefault(x => x.Ordinamento, 0) + 1;
                    tabella.TabellaMillesimale = item.Session.GetObjectByKey<TabellaMillesimale>(mastro.Tabella.Id);
                    tabella.Periodo = item.Session.GetObjectByKey<PeriodoGestione>(mastro.Periodo.Id);
                    tabella.Descrizione = string.Format("{0} ({1})", mastro.Tabella.Descrizione, mastro.Periodo.Descrizione).SafeLeft(800);
                    tabella.TipoRiparto = TipoTabellaRiparto.TabellaMillesimalePeriodo;
                    item.AssociaTabellaRiparto(tabella);
                    tabella.RipristinaQuoteOriginali();
                    item.TabelleRiparto.Add(tabella);
                }
            }
        }

        /// <summary>
        /// Rewrites descriptions from the current names, cut to 800 characters: a table with a
        /// period reads "A (P1)", without one just "A".
        /// </summary>
        private static void UpdateDescrizioneTabelle(IElaborazionePreventivoConsuntivo item)
        {
            foreach (TabellaRiparto tr in item.TabelleRiparto.Where(x => x.TabellaMillesimale != null))
            {
                if (tr.Periodo != null)
                {
                    tr.Descrizione = string.Format("{0} ({1})", tr.TabellaMillesimale.Descrizione, tr.Periodo.Descrizione).SafeLeft(800);
                }
                else
                {
                    tr.Descrizione = tr.TabellaMillesimale.Descrizione.SafeLeft(800);
                }
            }

            foreach (TabellaRiparto tr in item.TabelleRiparto.Where(x => x.Lettura != null))
            {
                if (!string.IsNullOrWhiteSpace(tr.LetturaCodiceVoce))
                {
                    // Here the voce code is matched case-sensitively, so a row coded "ab" for voce
                    // "AB" gets the VOCEMANCANTE suffix, for example "L - VOCEMANCANTE".
                    var voce = tr.Lettura.Voci.FirstOrDefault(x => x.Codice == tr.LetturaCodiceVoce);
                    if (voce != null)
                    {
                        tr.Descrizione = string.Format("{0} - {1}", tr.Lettura.Descrizione, voce.Descrizione).SafeLeft(800);
                    }
                    else
                    {
                        tr.Descrizione = string.Format("{0} - VOCEMANCANTE", tr.Lettura.Descrizione).SafeLeft(800);
                    }
                }
                else
                {
                    tr.Descrizione = tr.Lettura.Descrizione.SafeLeft(800);
                }
            }
        }

        /// <summary>
        /// Adds a Nuclei Familiari row only when none exists; All is true on an empty list, so an
        /// item with no rows gets one. Its position is the current maximum Ordinamento plus one.
        /// </summary>
        private static void CheckNucleiFamiliari(IElaborazionePreventivoConsuntivo item)
        {
            if (item.TabelleRiparto.All(x => x.TipoRiparto != TipoTabellaRiparto.NucleiFamilairi))
            {
                TabellaRiparto tabella = new TabellaRiparto(item.Session);
                tabella.Ordinamento = item.TabelleRiparto.MaxOrDefault(x => x.Ordinamento, 0) + 1;
                tabella.Descrizione = "Nuclei Familiari";
                tabella.TipoRiparto = TipoTabellaRiparto.NucleiFamilairi;
                item.AssociaTabellaRiparto(tabella);
                tabella.RipristinaQuoteOriginali();
                item.TabelleRiparto.Add(tabella);
            }
        }

        /// <summary>
        /// Same pattern for the per-floor family unit kind: at most one row is added, placed after
        /// the current highest Ordinamento.
        /// </summary>
        private static void CheckNucleiFamiliariPerPiano(IElaborazionePreventivoConsuntivo item)
        {
            if (item.TabelleRiparto.All(x => x.TipoRiparto != TipoTabellaRiparto.NucleiFamiliariPerPiano))
            {
                TabellaRiparto tabella = new TabellaRiparto(item.Session);
                tabella.Ordinamento = item.TabelleRiparto.MaxOrDefault(x => x.Ordinamento, 0) + 1;
                tabella.Descrizione = "Nuclei Familiari x Piano";
                tabella.TipoRiparto = TipoTabellaRiparto.NucleiFamiliariPerPiano;
                item.AssociaTabellaRiparto(tabella);
                tabella.RipristinaQuoteOriginali();
                item.TabelleRiparto.Add(tabella);
            }
        }

        /// <summary>
        /// Same pattern for the Pro Intestatario kind: a row is added only when the list has none,
        /// with original quotas restored after association.
        /// </summary>
        private static void CheckProIntestatario(IElaborazionePreventivoConsuntivo item)
        {
            if (item.TabelleRiparto.All(x => x.TipoRiparto != TipoTabellaRiparto.ProIntestatario))
            {
                TabellaRiparto tabella = new TabellaRiparto(item.Session);
                tabella.Ordinamento = item.TabelleRiparto.MaxOrDefault(x => x.Ordinamento, 0) + 1;
                tabella.Descrizione = "Pro Intestatario";
                tabella.TipoRiparto = TipoTabellaRiparto.ProIntestatario;
                item.AssociaTabellaRiparto(tabella);
                tabella.RipristinaQuoteOriginali();
                item.TabelleRiparto.Add(tabella);
            }
        }

        /// <summary>
        /// Same pattern for the Pro Soggetto kind. Being the last of the four fixed kinds added, it
        /// normally takes the highest Ordinamento among them.
        /// </summary>
        private static void CheckProSoggetto(IElaborazionePreventivoConsuntivo item)
        {
            if (item.TabelleRiparto.All(x => x.TipoRiparto != TipoTabellaRiparto.ProSoggetto))
            {
                TabellaRiparto tabella = new TabellaRiparto(item.Session);
                tabella.Ordinamento = item.TabelleRiparto.MaxOrDefault(x => x.Ordinamento, 0) + 1;
                tabella.Descrizione = "Pro Soggetto";
                tabella.TipoRiparto = TipoTabellaRiparto.ProSoggetto;
                item.AssociaTabellaRiparto(tabella);
                tabella.RipristinaQuoteOriginali();
                item.TabelleRiparto.Add(tabella);
            }
        }
    }
}
