/*
 * Builds one page slice of a budget's instalment grid. The caller gives the slice bounds, the page
 * settings and whether this is the last slice. The constructor keeps only the columns in that
 * range and flattens each holder into a dictionary row keyed Corpo, Unita, Denominazione and C0,
 * C1 and so on. It then lays out the header, detail, optional building group and footer over those
 * keys, colouring amount cells through Colore. Notes, instalment settings and balance transfers
 * are appended to the last slice only.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using DevExpress.XtraReports.UI;
using TormeRa.Reporting.Stampe.BaseReports;
using TormeRa.Reporting.Stampe.PreventiviConsuntivi.Preventivi.DataSources;
using TormeRa.Utils;

namespace TormeRa.Reporting.Stampe.PreventiviConsuntivi.Preventivi
{
    /// <summary>
    /// Instalment grid of a budget, one slice of its columns over one row per holder (by building
    /// unless merged), with building subtotals and totals; the last slice also carries the note on
    /// the grand total, the instalment settings and the balance transfers.
    /// </summary>
    public class ProspettoRate : SuiteReport
    {
        public ProspettoRate(ReportProspettoRateDS dataSource, ProspettoRatePrintConfig config, int numeroColonne, int primaColonna, bool landscape, bool carta3, bool ultima, bool togliSaldoFinale)
        {
            Landscape = landscape;
            PaperKind = carta3 ? PaperKind.A3 : PaperKind.A4;
            // NumeroColonna is the grid-wide column number. For example, primaColonna 5 and
            // numeroColonne 4 keep columns 5 to 8, which become C0 to C3 in the rows and bands
            // below.
            var fetta = dataSource.Colonne.Where(c => c.NumeroColonna >= primaColonna && c.NumeroColonna < primaColonna + numeroColonne).OrderBy(c => c.NumeroColonna).ToList();

            DataSource = dataSource.Intestatari.Select(r =>
            {
                // With merged positions, Corpo and Unita are blank and no building group is added
                // further down. Trim drops the space left when a code or description is empty.
                var riga = new Dictionary<string, object>
                {
                    ["Corpo"] = config.AccorpaPosizioni ? "" : $"{r.CodiceCorpo} {r.DescrizioneCorpo}".Trim(),
                    ["Unita"] = config.AccorpaPosizioni ? "" : $"{r.Intestatario.CodiceUnitaInGestione} {r.Intestatario.CodiceRuolo}".Trim(),
                    ["Denominazione"] = r.Denominazione
                };
                // The key index is the position in the slice, not NumeroColonna, so the detail and
                // total expressions below must use the same index.
                for (int i = 0; i < fetta.Count; i++) riga["C" + i] = dataSource.GetImporto(r, fetta[i]);
                return riga;
            }).ToList();

            ReportUtils.Riga(this, ReportUtils.Titolo(this, config.Titolo), new[] { "'Unità'", "'Intestatario'" }.Concat(fetta.Select(c => ReportUtils.Testo(c.Intestazione))).ToArray());
            var dettaglio = ReportUtils.Riga(this, new DetailBand(), new[] { "[Unita]", "[Denominazione]" }.Concat(fetta.Select((c, i) => ReportUtils.Importo("C" + i))).ToArray());
            // The first two detail controls are the unit and holder cells, so the amount of slice
            // column i sits at control i + 2.
            for (int i = 0; i < fetta.Count; i++)
                dettaglio.Controls[i + 2].BackColor = Colore(config, fetta[i].TipoColonna);
            if (!config.AccorpaPosizioni)
            {
                // Zero-height unsorted header that groups consecutive rows with the same Corpo.
                // Its footer sums each slice column per building with sumSum and shows it with two
                // decimals.
                var gruppo = new GroupHeaderBand { HeightF = 0 };
                gruppo.GroupFields.Add(new GroupField("Corpo", XRColumnSortOrder.None));
                ReportUtils.Riga(this, gruppo, "[Corpo]");
                ReportUtils.Riga(this, new GroupFooterBand(), new[] { "''", "'Totale corpo'" }.Concat(fetta.Select((c, i) => $"FormatString('{{0:n2}}', sumSum([C{i}]))")).ToArray());
            }
            // The report footer sums every slice column over all rows. Its band is kept as piede
            // so the last-slice lines below are added to it.
            var piede = ReportUtils.Riga(this, new ReportFooterBand(), new[] { "''", "'Totale'" }.Concat(fetta.Select((c, i) => $"FormatString('{{0:n2}}', sumSum([C{i}]))")).ToArray());
            // Non-final slices stop here, so the note, the settings and the transfers print once,
            // after the final columns.
            if (!ultima) return;
            if (!togliSaldoFinale)
                ReportUtils.Riga(this, piede, "'Totale generale = totale preventivo + saldo gestione precedente'");
            // Skipped when Parametri is null, even if the setting asks for it.
            if (config.StampaConfigurazioneRate && dataSource.Preventivo.Parametri != null)
                ReportUtils.Riga(this, piede, ReportUtils.Testo(dataSource.Preventivo.Parametri.GetDescrizioneParametri()));
            // The transfer table prints only when it is not switched off and at least one transfer
            // exists. Each transfer becomes one footer line of six text cells.
            if (!config.TogliTabellaTrasferimentoSaldi && dataSource.TrasferimentoSaldoPreventivo.Count > 0)
            {
                ReportUtils.Riga(this, piede, "'Trasferimenti saldo'");
                foreach (var t in dataSource.TrasferimentoSaldoPreventivo)
                    ReportUtils.Riga(this, piede, ReportUtils.Testo(t.StatoPosizione), ReportUtils.Testo(t.Origine), ReportUtils.Testo(t.Destinazione), ReportUtils.Testo(t.TipoSaldo), ReportUtils.Testo(t.Importo.ToString("n2")), ReportUtils.Testo(t.Note));
            }
        }

        /// <summary>Background of a column: totals, credits/debts, advances and takeovers as the settings say.</summary>
        private static Color Colore(ProspettoRatePrintConfig config, TipoColonnaProspetto tipo)
        {
            // Any column type not listed gets Color.Empty, so the cell is left without a set
            // background colour.
            switch (tipo)
            {
                case TipoColonnaProspetto.TotalePreventivo:
                case TipoColonnaProspetto.SaldoGestionePrecendete:
                case TipoColonnaProspetto.TotaleGenerale: return config.ColoreTotale;
                case TipoColonnaProspetto.Versamenti:
                case TipoColonnaProspetto.ResiduoDare:
                case TipoColonnaProspetto.Credito: return config.ColoreCredito;
                case TipoColonnaProspetto.RataAcconto:
                case TipoColonnaProspetto.ResiduoAcconti:
                case TipoColonnaProspetto.RateSubentro: return config.ColoreRateSubentro;
                default: return Color.Empty;
            }
        }
    }
}
