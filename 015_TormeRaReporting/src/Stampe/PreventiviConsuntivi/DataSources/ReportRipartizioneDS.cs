/*
 * Builds the data behind an allocation report for a budget or final statement: the amount columns,
 * the previous-balance columns and one row per holder, plus the sums the layout reads per
 * building, per building group and overall. The constructor does all the work in a fixed order. It
 * creates and numbers the amount columns, then numbers the balance columns after them. It then
 * builds the holder rows, filters them, folds tenants into owners if asked, fills them through
 * CompilaDati, sorts them, merges them per subject if asked, and finally drops zero rows. Every
 * summing method reads the final Intestatari list, so its results reflect each of those filters
 * and merges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TormeRa.Common.Utils;
using TormeRa.Model.Condomini;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Model.Gestioni.PianoDeiConti;
using TormeRa.Model.Gestioni.PreventiviConsuntivi;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Consuntivi;
using TormeRa.Reporting.PrintConfig;

namespace TormeRa.Reporting.Stampe.PreventiviConsuntivi.DataSources
{
    /// <summary>
    /// Nothing is recomputed after construction, so replacing Intestatari or Colonne later changes
    /// what every total method returns.
    /// </summary>
    public class ReportRipartizioneDS
    {
        public Gestione Gestione { get; set; }

        public IElaborazionePreventivoConsuntivo Source { get; set; }

        public List<RipartizioneColonnaDS> Colonne { get; set; }

        public List<RipartizioneColonnaSaldoDS> ColonneSaldo { get; set; }

        /// <summary>
        /// Final rows after filtering, folding, merging and sorting; every total method below sums
        /// over this list.
        /// </summary>
        public List<RipartizioneIntestatarioDS> Intestatari { get; set; }

        /// <summary>
        /// Transfers of the final statement; an empty list when the source is not a Consuntivo.
        /// </summary>
        public List<TrasferimentoSaldoConsuntivo> TrasferimentoSaldo { get; set; }

        /// <summary>
        /// Builds the allocation grid of a budget or final statement: one column per ledger, account
        /// or allocation table (zero columns only on request), the previous-balance columns in the
        /// chosen mode, and one row per holder, filtered by building and role, then merged per
        /// subject when asked.
        /// </summary>
        public ReportRipartizioneDS(IElaborazionePreventivoConsuntivo source, bool accorpaPosizioni, bool stampaPosizioniZero, ModalitaStampaSaldo modalitaStampaSaldo, bool stampaColonneZero, TipoColonnaReportRipartizione tipoColonna, AccorpamentoPerRuolo accorpamentoPerRuolo, List<Corpo> filtroCorpi)
        {
            Source = source;
            Gestione = source.Gestione;
            // The cast gives null for a budget, and the null-conditional with ?? turns that into
            // an empty list rather than a null property.
            TrasferimentoSaldo = (source as Consuntivo)?.TrasferimentiSaldo.ToList() ?? new List<TrasferimentoSaldoConsuntivo>();
            Colonne = new List<RipartizioneColonnaDS>();
            // Ledgers are sorted by code once here, so every column mode inherits this order; in
            // Conti mode accounts are further sorted by code within their ledger.
            var mastri = source.MastriElaborazione.OrderBy(m => m.Mastro.Codice).ToList();
            switch (tipoColonna)
            {
                case TipoColonnaReportRipartizione.Mastri:
                    // A ledger is kept when at least one allocation of one of its accounts is
                    // nonzero, so amounts that cancel out, say +50 and -50, still keep it even
                    // though its Totale is 0.
                    foreach (var m in mastri.Where(m => stampaColonneZero || m.ContiElaborazione.Any(c => c.Ripartizioni.Any(x => x.Importo != 0))))
                        Colonne.Add(new RipartizioneColonnaDS { Mastro = m, Codice = m.Mastro.Codice, Descrizione = m.Mastro.Descrizione, Arrotondamento = source.GetArrotondamentoMastro(m), Totale = m.ContiElaborazione.Sum(c => c.Ripartizioni.Sum(x => x.Importo)) });
                    break;
                case TipoColonnaReportRipartizione.Conti:
                    foreach (var c in mastri.SelectMany(m => m.ContiElaborazione.OrderBy(c => c.Conto.Codice)).Where(c => stampaColonneZero || c.Ripartizioni.Any(x => x.Importo != 0)))
                        Colonne.Add(new RipartizioneColonnaDS { Conto = c, Mastro = c.Mastro, Codice = c.Conto.Codice, Descrizione = c.Conto.Descrizione, Arrotondamento = source.GetArrotondamentoConto(c), Totale = c.Ripartizioni.Sum(x => x.Importo) });
                    break;
                case TipoColonnaReportRipartizione.Tabelle:
                    // One column per allocation table, holding the accounts of the ledgers it allocates;
                    // per-person ledgers share one last column with no table.
                    var perTabella = mastri.Where(m => m.Mastro.CriterioRiparto != CriterioRiparto.AdPersonam)
                        .Select(m => new { Mastro = m, Tabella = UtilitaPreventivoConsuntivo.GetTabellaMastro(source, m) })
                        .Where(x => x.Tabella != null).GroupBy(x => x.Tabella).OrderBy(g => g.Key.Ordinamento);
                    foreach (var g in perTabella)
                        AggiungiColonnaTabella(source, g.Key, g.Select(x => x.Mastro), stampaColonneZero);
                    // The ad personam column is added after every table column, and
                    // AggiungiColonnaTabella adds nothing when there are no such ledgers.
                    AggiungiColonnaTabella(source, null, mastri.Where(m => m.Mastro.CriterioRiparto == CriterioRiparto.AdPersonam), stampaColonneZero);
                    break;
            }
            // Numbers start at 1 and follow list order; Colonne must be complete here because
            // CreaColonneSaldo numbers the balance columns from Colonne.Count.
            for (int i = 0; i < Colonne.Count; i++)
            {
                Colonne[i].Numero = i + 1;
                Colonne[i].TipoColonna = tipoColonna;
            }

            var prospetti = source.Prospetti.ToList();
            // Balance columns come from all statements before the building and role filters below,
            // so a filtered report still shows every balance kind or period of the whole
            // elaboration.
            ColonneSaldo = CreaColonneSaldo(prospetti.SelectMany(p => p.SaldiProspetto).ToList(), modalitaStampaSaldo);

            // With a filter, holders whose unit has no building are excluded along with those in
            // other buildings; a null filter keeps everyone.
            if (filtroCorpi != null)
                prospetti = prospetti.Where(p => p.Intestatario.UnitaImmobiliare.Corpo != null && filtroCorpi.Any(c => c.Id == p.Intestatario.UnitaImmobiliare.Corpo.Id)).ToList();
            // A combined owner-tenant role counts as both, so it passes SoloProprietari and
            // SoloInquilini alike.
            bool Proprietario(IProspettoIntestatario p) => p.Intestatario.UltimoTipoRuoloValorizzato == RuoloIntestatario.Proprietario || p.Intestatario.UltimoTipoRuoloValorizzato == RuoloIntestatario.ProprietarioInquilino;
            bool Inquilino(IProspettoIntestatario p) => p.Intestatario.UltimoTipoRuoloValorizzato == RuoloIntestatario.Inquilino || p.Intestatario.UltimoTipoRuoloValorizzato == RuoloIntestatario.ProprietarioInquilino;
            if (accorpamentoPerRuolo == AccorpamentoPerRuolo.SoloProprietari)
                prospetti = prospetti.Where(Proprietario).ToList();
            else if (accorpamentoPerRuolo == AccorpamentoPerRuolo.SoloInquilini)
                prospetti = prospetti.Where(Inquilino).ToList();

            // Flat list of every allocation of every account, handed to each row so the row can
            // pick out its own amounts.
            var ripartizioni = mastri.SelectMany(m => m.ContiElaborazione).SelectMany(c => c.Ripartizioni).ToList();
            // Rows are keyed by statement so the folding below can find and remove them;
            // ToDictionary throws if the same statement appears twice.
            var righe = prospetti.ToDictionary(p => p, p => new RipartizioneIntestatarioDS(p.Intestatario, Colonne, ripartizioni, p, tipoColonna));
            if (accorpamentoPerRuolo == AccorpamentoPerRuolo.SoloProprietariConQuotaInquilino)
            {
                // Each tenant's share goes to the owners of the same unit, split in equal parts; a
                // tenant whose unit has no owner keeps its own row.
                foreach (var unita in prospetti.GroupBy(p => p.Intestatario.UnitaImmobiliare.Id))
                {
                    // Owners include combined owner-tenants; every other role in the unit is
                    // treated as a tenant here.
                    var proprietari = unita.Where(Proprietario).ToList();
                    var inquilini = unita.Where(p => !Proprietario(p)).ToList();
                    // A unit with only owners or only tenants is left unchanged.
                    if (proprietari.Count == 0 || inquilini.Count == 0) continue;
                    foreach (var p in proprietari)
                        righe[p].AssorbiInquilino(inquilini.Select(i => righe[i]).ToList(), 1m / proprietari.Count);
                    // Tenant rows are removed only after every owner has absorbed them, since the
                    // Select above reads them from the dictionary.
                    inquilini.ForEach(i => righe.Remove(i));
                }
            }

            Intestatari = righe.Values.ToList();
            // CompilaDati must run before the sort below, because it sets every sort key and the
            // Denominazione used by the merge.
            CompilaDati();
            Intestatari = Intestatari.OrderBy(i => i.OrdinamentoGruppoCorpo).ThenBy(i => i.GruppoCorpo).ThenBy(i => i.OrdinamentoCorpo)
                .ThenBy(i => i.CodiceUnita).ThenBy(i => i.OrdinamentoRuolo).ToList();
            if (accorpaPosizioni)
            {
                // The column mode is passed on so the merged rows are built with the same columns.
                AccorpaPosizioni(tipoColonna);
                // Merging discards the building order, so merged rows are sorted by name alone.
                Intestatari = Intestatari.OrderBy(i => i.Denominazione).ToList();
            }
            // Runs after merging, so a subject whose merged positions add up to zero in all three
            // figures is dropped as a whole.
            if (!stampaPosizioniZero)
                Intestatari = Intestatari.Where(i => i.Totale != 0 || i.SaldoGestionePrecedente != 0 || i.TotaleVersamenti != 0).ToList();
        }

        /// <summary>
        /// Adds one column covering the accounts of the given ledgers; a null table marks the ad
        /// personam column.
        /// </summary>
        private void AggiungiColonnaTabella(IElaborazionePreventivoConsuntivo source, TabellaRiparto tabella, IEnumerable<IMastroElaborazione> mastri, bool stampaColonneZero)
        {
            var conti = mastri.SelectMany(m => m.ContiElaborazione).ToList();
            // No column is added when the ledgers have no accounts, even if zero columns are
            // requested.
            if (conti.Count == 0 || (!stampaColonneZero && !conti.Any(c => c.Ripartizioni.Any(x => x.Importo != 0)))) return;
            // Rounding and total are sums over all the accounts, e.g. two accounts with rounding
            // 0.01 and 0.02 give 0.03; without a table, Codice falls back to 999 and Descrizione
            // to "Ad Personam".
            Colonne.Add(new RipartizioneColonnaDS
            {
                Tabella = tabella,
                AdPersonam = tabella == null,
                Codice = tabella?.Ordinamento ?? 999,
                Descrizione = tabella?.Descrizione ?? "Ad Personam",
                Conti = conti.Select(c => c.Conto).ToList(),
                Arrotondamento = conti.Sum(c => source.GetArrotondamentoConto(c)),
                Totale = conti.Sum(c => c.Ripartizioni.Sum(x => x.Importo))
            });
        }

        /// <summary>
        /// Balance columns, numbered after the allocation columns: one in compact mode, one per balance
        /// kind in extended mode, and in detailed mode one for transfers, one per management period
        /// and one per kind of the balances with no period.
        /// </summary>
        private List<RipartizioneColonnaSaldoDS> CreaColonneSaldo(List<ISaldo> saldi, ModalitaStampaSaldo modalita)
        {
            var colonne = new List<RipartizioneColonnaSaldoDS>();
            // Compact mode adds its single column even when there are no balances at all; extended
            // mode adds none in that case.
            if (modalita == ModalitaStampaSaldo.Compatta)
                colonne.Add(new RipartizioneColonnaSaldoDS { ModalitaStampaSaldo = modalita });
            else if (modalita == ModalitaStampaSaldo.Estesa)
                colonne.AddRange(saldi.Select(s => s.TipoSaldo).Distinct().OrderBy(t => t).Select(t => new RipartizioneColonnaSaldoDS { ModalitaStampaSaldo = modalita, TipoSaldo = t }));
            else
            {
                // The transfer column comes first and appears only if at least one balance is a
                // transfer.
                if (saldi.Any(s => s.IsTrasferimento))
                    colonne.Add(new RipartizioneColonnaSaldoDS { ModalitaStampaSaldo = modalita, IsTrasferimento = true });
                var altri = saldi.Where(s => !s.IsTrasferimento).ToList();
                // Balances are grouped by period Id and the first balance's period stands for the
                // group, so two instances of the same period make one column; columns are ordered
                // by period start.
                colonne.AddRange(altri.Where(s => s.Gestione != null).GroupBy(s => s.Gestione.Id).Select(g => g.First().Gestione).OrderBy(g => g.Inizio)
                    .Select(g => new RipartizioneColonnaSaldoDS { ModalitaStampaSaldo = modalita, Gestione = g }));
                // Non-transfer balances without a period get one column per balance kind, after
                // the period columns.
                colonne.AddRange(altri.Where(s => s.Gestione == null).Select(s => s.TipoSaldo).Distinct().OrderBy(t => t)
                    .Select(t => new RipartizioneColonnaSaldoDS { ModalitaStampaSaldo = modalita, TipoSaldo = t }));
            }
            // Numbering continues from the amount columns: with 4 amount columns and 2 balance
            // columns, these get 5 and 6.
            for (int i = 0; i < colonne.Count; i++) colonne[i].Numero = Colonne.Count + i + 1;
            return colonne;
        }

        /// <summary>
        /// Counts ledgers with at least one nonzero allocation, the same test Mastri mode uses, so
        /// it matches that mode's column count without zero columns, whatever mode is later chosen.
        /// </summary>
        public static int CalcolaNumerocolonne(IElaborazionePreventivoConsuntivo source)
        {
            var numeroColonne = source.MastriElaborazione.Count(m =>
                m.ContiElaborazione.Any(c => c.Ripartizioni.Any(x => x.Importo != 0)));
            return numeroColonne;
        }

        private void AccorpaPosizioni(TipoColonnaReportRipartizione modalitaTipoColonna)
        {
            // Rows are grouped by subject and displayed name together, so one subject shown under
            // two different names stays in two rows.
            var gruppi = Intestatari
                .GroupBy(i => new { i.Intestatario.Soggetto, i.Denominazione }).ToList();
            var intestatari = new List<RipartizioneIntestatarioDS>();
            foreach (var gruppo in gruppi)
            {
                // The merged row gets no holder, statement or allocation list, and its building
                // and unit fields are blank; the Corpo sums therefore count it under a null
                // building, because the ?. chain yields null.
                var intestatario = new RipartizioneIntestatarioDS(null, Colonne, null, null, modalitaTipoColonna)
                {
                    GruppoCorpo = string.Empty,
                    OrdinamentoGruppoCorpo = 0,
                    OrdinamentoCorpo = 0,
                    DescrizioneCorpo = string.Empty,
                    CodiceCorpo = string.Empty,
                    CodiceUnita = string.Empty,
                    OrdinamentoRuolo = 0,
                    Denominazione = gruppo.Key.Denominazione,
                    DescrizioneUnita = string.Empty,
                    Piano = string.Empty
                };
                var ripartizioniGruppo = gruppo.ToList();
                // A GroupBy group holds at least one row, so this check always passes; each row is
                // merged with factor 1.
                if (ripartizioniGruppo.Any())
                {
                    foreach (var ri in ripartizioniGruppo)
                    {
                        intestatario.AccorpaRipartizione(ri, 1);
                    }

                    intestatari.Add(intestatario);
                }
            }

            // The merged list replaces the original rows, which are no longer reachable through
            // Intestatari.
            Intestatari = intestatari;
        }

        private void CompilaDati()
        {
            foreach (var ri in Intestatari)
            {
                // Building fields are filled only when the unit has a building, otherwise they
                // keep their initial values; a null group, description or code becomes an empty
                // string.
                if (ri.Intestatario.UnitaImmobiliare.Corpo != null)
                {
                    ri.OrdinamentoGruppoCorpo = ri.Intestatario.UnitaImmobiliare.Corpo.OrdinamentoGruppo;
                    ri.GruppoCorpo = ri.Intestatario.UnitaImmobiliare.Corpo.Gruppo ?? string.Empty;
                    ri.OrdinamentoCorpo = ri.Intestatario.UnitaImmobiliare.Corpo.Ordinamento;
                    ri.DescrizioneCorpo = ri.Intestatario.UnitaImmobiliare.Corpo.Descrizione ?? string.Empty;
                    ri.CodiceCorpo = ri.Intestatario.UnitaImmobiliare.Corpo.Codice ?? string.Empty;
                }

                ri.CodiceUnita = ri.Intestatario.CodiceUnitaInGestione;
                ri.OrdinamentoRuolo = ri.Intestatario.OrdinamentoRuolo;
                ri.CodiceRuolo = ri.Intestatario.CodiceRuolo;
                // When the alternative description is active it is used unless it is null or
                // empty, in which case the subject's name is used.
                ri.Denominazione = ri.Intestatario.DescrizioneAlternativaRipartoAttiva
                    ? StringUtils.FirstNotNullNotEmpty(ri.Intestatario.DescrizioneAlternativaRiparto,
                        ri.Intestatario.Soggetto.Denominazione)
                    : ri.Intestatario.Soggetto.Denominazione;
                ri.DescrizioneUnita = ri.Intestatario.DescrizioneUnitaInGestione;
                // Entry and exit default to the period start and end when the holder has no
                // takeover date.
                ri.Ingresso = ri.Intestatario.SubentroIngresso ?? ri.Intestatario.Gestione.Inizio;
                ri.Uscita = ri.Intestatario.SubentroUscita ?? ri.Intestatario.Gestione.Fine;
                // With any takeover date, the unit description becomes the date range " dal
                // dd/MM/yy al dd/MM/yy" with a leading space; a holder with only an exit date gets
                // just the " al" part.
                if (ri.Intestatario.SubentroIngresso != null || ri.Intestatario.SubentroUscita != null)
                {
                    ri.DescrizioneUnita = "";
                    if (ri.Intestatario.SubentroIngresso != null)
                    {
                        ri.DescrizioneUnita += $" dal {ri.Intestatario.SubentroIngresso:dd/MM/yy}";
                    }

                    if (ri.Intestatario.SubentroUscita != null)
                    {
                        ri.DescrizioneUnita += $" al {ri.Intestatario.SubentroUscita:dd/MM/yy}";
                    }
                }

                // The "0.#" format prints a whole floor without decimals and otherwise at most one
                // decimal digit, e.g. floor 2 gives "P.2"; the decimal separator follows the
                // current culture.
                ri.Piano = $"P.{ri.Intestatario.UnitaImmobiliare.Piano:0.#}";
            }
        }

        /// <summary>
        /// A null building selects rows whose unit has no building, and also merged rows, whose
        /// missing holder makes the ?. chain null.
        /// </summary>
        public decimal CorpoImporto(Corpo corpo, RipartizioneColonnaDS colonna)
        {
            if (corpo != null)
            {
                return Intestatari
                    .Where(i => i.Intestatario?.UnitaImmobiliare.Corpo != null &&
                                i.Intestatario.UnitaImmobiliare.Corpo.Id == corpo.Id).Sum(x => x.GetImportoColonna(colonna));
            }
            else
            {
                return Intestatari
                    .Where(i => i.Intestatario?.UnitaImmobiliare.Corpo == null).Sum(x => x.GetImportoColonna(colonna));
            }
        }

        /// <summary>
        /// Same row selection as CorpoImporto, summing each row's thousandths for the column
        /// instead of its amount.
        /// </summary>
        public decimal CorpoMillesimi(Corpo corpo, RipartizioneColonnaDS colonna)
        {
            if (corpo != null)
            {
                return Intestatari
                    .Where(i => i.Intestatario?.UnitaImmobiliare.Corpo != null &&
                                i.Intestatario.UnitaImmobiliare.Corpo.Id == corpo.Id).Sum(x => x.GetMillesimiColonna(colonna));
            }
            else
            {
                return Intestatari
                    .Where(i => i.Intestatario?.UnitaImmobiliare.Corpo == null).Sum(x => x.GetMillesimiColonna(colonna));
            }
        }

        /// <summary>
        /// Same selection, summing row totals; the Corpo methods below differ only in the value
        /// they sum.
        /// </summary>
        public decimal CorpoTotale(Corpo corpo)
        {
            if (corpo != null)
            {
                return Intestatari
                    .Where(i => i.Intestatario?.UnitaImmobiliare.Corpo != null &&
                                i.Intestatario.UnitaImmobiliare.Corpo.Id == corpo.Id).Sum(x => x.Totale);
            }
            else
            {
                return Intestatari
                    .Where(i => i.Intestatario?.UnitaImmobiliare.Corpo == null).Sum(x => x.Totale);
            }
        }

        public decimal CorpoSaldo(Corpo corpo, RipartizioneColonnaSaldoDS col)
        {
            if (corpo != null)
            {
                return Intestatari
                    .Where(i => i.Intestatario?.UnitaImmobiliare.Corpo != null &&
                                i.Intestatario.UnitaImmobiliare.Corpo.Id == corpo.Id).Sum(x => x.GetSaldo(col));
            }
            else
            {
                return Intestatari
                    .Where(i => i.Intestatario?.UnitaImmobiliare.Corpo == null).Sum(x => x.GetSaldo(col));
            }
        }

        public decimal CorpoTotaleVersamentiAltri(Corpo corpo)
        {
            if (corpo != null)
            {
                return Intestatari
                    .Where(i => i.Intestatario?.UnitaImmobiliare.Corpo != null &&
                                i.Intestatario.UnitaImmobiliare.Corpo.Id == corpo.Id).Sum(x => x.VersamentiAltri);
            }
            else
            {
                return Intestatari
                    .Where(i => i.Intestatario?.UnitaImmobiliare.Corpo == null).Sum(x => x.VersamentiAltri);
            }
        }

        public decimal CorpoTotaleVersamentiSaldo(Corpo corpo)
        {
            if (corpo != null)
            {
                return Intestatari
                    .Where(i => i.Intestatario?.UnitaImmobiliare.Corpo != null &&
                                i.Intestatario.UnitaImmobiliare.Corpo.Id == corpo.Id).Sum(x => x.VersamentiSaldo);
            }
            else
            {
                return Intestatari
                    .Where(i => i.Intestatario?.UnitaImmobiliare.Corpo == null).Sum(x => x.VersamentiSaldo);
            }
        }

        public decimal CorpoTotaleVersamenti(Corpo corpo)
        {
            if (corpo != null)
            {
                return Intestatari
                    .Where(i => i.Intestatario?.UnitaImmobiliare.Corpo != null &&
                                i.Intestatario.UnitaImmobiliare.Corpo.Id == corpo.Id).Sum(x => x.TotaleVersamenti);
            }
            else
            {
                return Intestatari
                    .Where(i => i.Intestatario?.UnitaImmobiliare.Corpo == null).Sum(x => x.TotaleVersamenti);
            }
        }

        /// <summary>
        /// The grand total per row is previous balance plus current total, without payments.
        /// </summary>
        public decimal CorpoTotaleGenerale(Corpo corpo)
        {
            if (corpo != null)
            {
                return Intestatari
                    .Where(i => i.Intestatario?.UnitaImmobiliare.Corpo != null &&
                                i.Intestatario.UnitaImmobiliare.Corpo.Id == corpo.Id).Sum(x => x.SaldoGestionePrecedente + x.Totale);
            }
            else
            {
                return Intestatari
                    .Where(i => i.Intestatario?.UnitaImmobiliare.Corpo == null).Sum(x => x.SaldoGestionePrecedente + x.Totale);
            }
        }

        /// <summary>
        /// Unlike the building and group sums, the column total adds the column's rounding on top
        /// of the row amounts; a null column adds nothing.
        /// </summary>
        public decimal ImportoTotaleColonna(RipartizioneColonnaDS colonna)
        {
            var somma = Intestatari.Sum(x => x.GetImportoColonna(colonna));
            if (colonna != null)
            {
                somma += colonna.Arrotondamento;
            }

            return somma;
        }

        /// <summary>
        /// Thousandths are summed without any rounding adjustment.
        /// </summary>
        public decimal MillesimiTotaleColonna(RipartizioneColonnaDS colonna)
        {
            return Intestatari.Sum(x => x.GetMillesimiColonna(colonna));
        }

        public decimal Totale()
        {
            return Intestatari.Sum(x => x.Totale);
        }

        /// <summary>
        /// Sums one balance column across all rows.
        /// </summary>
        public decimal TotaleSaldo(RipartizioneColonnaSaldoDS col)
        {
            return Intestatari.Sum(x => x.GetSaldo(col));
        }

        public decimal TotaleVersamenti()
        {
            return Intestatari.Sum(x => x.TotaleVersamenti);
        }

        public decimal TotaleVersamentiAltri()
        {
            return Intestatari.Sum(x => x.VersamentiAltri);
        }

        public decimal TotaleVersamentiSaldo()
        {
            return Intestatari.Sum(x => x.VersamentiSaldo);
        }

        /// <summary>
        /// Previous balance plus total for every row; payments are not included.
        /// </summary>
        public decimal TotaleGenerale()
        {
            return Intestatari.Sum(x => x.SaldoGestionePrecedente + x.Totale);
        }

        /// <summary>
        /// Groups match by exact string; merged rows and buildings with no group name both have an
        /// empty GruppoCorpo, so they fall into the "" group.
        /// </summary>
        public decimal GruppoImporto(string gruppoCorpo, RipartizioneColonnaDS colonna)
        {
            return Intestatari.Where(i => i.GruppoCorpo == gruppoCorpo).Sum(x => x.GetImportoColonna(colonna));
        }

        public decimal GruppoMillesimi(string gruppoCorpo, RipartizioneColonnaDS colonna)
        {
            return Intestatari.Where(i => i.GruppoCorpo == gruppoCorpo).Sum(x => x.GetMillesimiColonna(colonna));
        }

        public decimal GruppoTotale(string gruppoCorpo)
        {
            return Intestatari.Where(i => i.GruppoCorpo == gruppoCorpo).Sum(x => x.Totale);
        }

        public decimal GruppoSaldo(string gruppoCorpo, RipartizioneColonnaSaldoDS col)
        {
            return Intestatari.Where(i => i.GruppoCorpo == gruppoCorpo).Sum(x => x.GetSaldo(col));
        }

        public decimal GruppoTotaleVersamenti(string gruppoCorpo)
        {
            return Intestatari.Where(i => i.GruppoCorpo == gruppoCorpo).Sum(x => x.TotaleVersamenti);
        }
        public decimal GruppoTotaleVersamentiAltri(string gruppoCorpo)
        {
            return Intestatari.Where(i => i.GruppoCorpo == gruppoCorpo).Sum(x => x.VersamentiAltri);
        }
        public decimal GruppoTotaleVersamentiSaldo(string gruppoCorpo)
        {
            return Intestatari.Where(i => i.GruppoCorpo == gruppoCorpo).Sum(x => x.VersamentiSaldo);
        }

        public decimal GruppoTotaleGenerale(string gruppoCorpo)
        {
            return Intestatari.Where(i => i.GruppoCorpo == gruppoCorpo).Sum(x => x.SaldoGestionePrecedente + x.Totale);
        }
    }
}
