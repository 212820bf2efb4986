/*
 * Builds one page slice of an allocation grid used for both budgets and final statements. The
 * constructor first lists every column of the whole grid as a caption, a per-holder value function
 * and a precomputed total. It then takes the requested slice and flattens each holder into a
 * dictionary row keyed Corpo, Unita, Denominazione and C0, C1 and so on. Header, detail, optional
 * building group and footer are laid out over those keys. Footer totals come from the data source,
 * and the balance transfer table is added only when both the caller and the settings allow it.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
using DevExpress.XtraReports.UI;
using TormeRa.Common.Extensions;
using TormeRa.Reporting.Stampe.BaseReports;
using TormeRa.Reporting.Stampe.PreventiviConsuntivi.DataSources;
using TormeRa.Utils;

namespace TormeRa.Reporting.Stampe.PreventiviConsuntivi
{
    /// <summary>
    /// Allocation grid of a budget or final statement, one slice of its columns: the allocation
    /// columns, the previous-balance columns, then the total, the payments and the grand total.
    /// Rows are the holders (by building unless merged), with building subtotals and grand totals.
    /// </summary>
    public class Ripartizione : SuiteReport
    {
        public Ripartizione(ReportRipartizioneDS dataSource, RipartizionePrintConfig config, int numeroColonne, int primaColonna, bool landscape, bool carta3, bool accorpaPosizioni, string tipo, bool togliSaldoFinale, bool stampaTabellaTrasferimentoSaldi)
        {
            Landscape = landscape;
            PaperKind = carta3 ? PaperKind.A3 : PaperKind.A4;
            // Every column of the whole grid in print order: caption, the row's value, the grand total.
            var colonne = new List<Tuple<string, Func<RipartizioneIntestatarioDS, decimal>, decimal>>();
            // The order of calls to this helper is the print order of the columns, which the
            // slicing below depends on.
            void Colonna(string titolo, Func<RipartizioneIntestatarioDS, decimal> valore, decimal totale) => colonne.Add(Tuple.Create(titolo, valore, totale));
            foreach (var c in dataSource.Colonne)
                Colonna(c.Descrizione, r => r.GetImportoColonna(c), dataSource.ImportoTotaleColonna(c));
            // Caption of a balance column, chosen in order: a transfer, then a named management
            // period, then a balance type, otherwise a generic previous balance.
            foreach (var c in dataSource.ColonneSaldo)
                Colonna(c.IsTrasferimento ? "Saldi trasferiti" : c.Gestione != null ? $"Saldo {c.Gestione.Descrizione}" : c.TipoSaldo != null ? $"Saldo {c.TipoSaldo.Value.GetDescrizione()}" : "Saldo precedente",
                    r => r.GetSaldo(c), dataSource.TotaleSaldo(c));
            // tipo is appended to the caption, so the caller chooses the wording of the total
            // column.
            Colonna("Totale " + tipo, r => r.Totale, dataSource.Totale());
            // Payments print as two columns when SeparaVersamentiSaldo is also on, as one column
            // when only StampaTotaleVersamenti is on, and not at all otherwise.
            if (config.StampaTotaleVersamenti && config.SeparaVersamentiSaldo)
            {
                Colonna("Versamenti su saldo", r => r.VersamentiSaldo, dataSource.TotaleVersamentiSaldo());
                Colonna("Altri versamenti", r => r.VersamentiAltri, dataSource.TotaleVersamentiAltri());
            }
            else if (config.StampaTotaleVersamenti)
                Colonna("Versamenti", r => r.TotaleVersamenti, dataSource.TotaleVersamenti());
            if (!togliSaldoFinale)
                Colonna("Totale generale", r => r.SaldoGestionePrecedente + r.Totale, dataSource.TotaleGenerale());
            // primaColonna counts from 1, and 0 or a negative value acts as 1. For example,
            // primaColonna 3 with numeroColonne 4 takes columns 3 to 6. A range past the end
            // yields a shorter slice.
            var fetta = colonne.Skip(Math.Max(primaColonna - 1, 0)).Take(numeroColonne).ToList();

            DataSource = dataSource.Intestatari.Select(r =>
            {
                var riga = new Dictionary<string, object>
                {
                    ["Corpo"] = accorpaPosizioni ? "" : $"{r.CodiceCorpo} {r.DescrizioneCorpo}".Trim(),
                    ["Unita"] = $"{r.CodiceUnita} {r.CodiceRuolo}".Trim(),
                    ["Denominazione"] = $"{r.Denominazione} {r.DescrizioneUnita}".Trim()
                };
                // Each column's function is called once per holder here, and the report reads the
                // stored values.
                for (int i = 0; i < fetta.Count; i++) riga["C" + i] = fetta[i].Item2(r);
                return riga;
            }).ToList();

            var titoli = new[] { "'Unità'", "'Intestatario'" }.Concat(fetta.Select(c => ReportUtils.Testo(c.Item1))).ToArray();
            ReportUtils.Riga(this, ReportUtils.Titolo(this, config.Titolo), titoli);
            ReportUtils.Riga(this, new DetailBand(), new[] { "[Unita]", "[Denominazione]" }.Concat(fetta.Select((c, i) => ReportUtils.Importo("C" + i))).ToArray());
            if (!accorpaPosizioni)
            {
                // Rows come sorted by building, so grouping on it only adds the heading and the subtotal.
                var gruppo = new GroupHeaderBand { HeightF = 0 };
                gruppo.GroupFields.Add(new GroupField("Corpo", XRColumnSortOrder.None));
                ReportUtils.Riga(this, gruppo, "[Corpo]");
                ReportUtils.Riga(this, new GroupFooterBand(), new[] { "''", "'Totale corpo'" }.Concat(fetta.Select((c, i) => $"FormatString('{{0:n2}}', sumSum([C{i}]))")).ToArray());
            }
            // The footer shows the precomputed totals of the slice columns as text. Unlike the
            // building subtotals, these are not sums of the printed rows.
            var piede = ReportUtils.Riga(this, new ReportFooterBand(), new[] { "''", "'Totale'" }.Concat(fetta.Select(c => ReportUtils.Testo(c.Item3.ToString("n2")))).ToArray());
            if (stampaTabellaTrasferimentoSaldi && !config.TogliTabellaTrasferimentoSaldi && dataSource.TrasferimentoSaldo.Count > 0)
            {
                ReportUtils.Riga(this, piede, "'Trasferimenti saldo'");
                foreach (var t in dataSource.TrasferimentoSaldo)
                    ReportUtils.Riga(this, piede, ReportUtils.Testo(t.IntestatarioOrigine?.DescrizioneConUnita), ReportUtils.Testo(t.IntestatarioDestinazione?.DescrizioneConUnita),
                        ReportUtils.Testo(t.TipoSaldo.GetDescrizione()), ReportUtils.Testo(t.Importo.ToString("n2")));
            }
        }
    }
}
