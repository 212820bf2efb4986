/*
 * Prints summaries of a manual installment group, in a short and a detailed form. Each method
 * builds settings with its own title and shows a settings dialog bound to them. It stops if the
 * dialog is not confirmed. Otherwise it builds the report from the group and the chosen
 * AccorpaPosizioni option. It then opens the report with merge data: the condominium of the group
 * plus the holder subject of each installment. Any exception during building or display is passed
 * to LogUI instead of being thrown.
 */
using System;
using System.Linq;


using System.Windows.Forms;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Gestioni.Rate;
using TormeRa.Reporting.MergeHandlers;
using TormeRa.Reporting.Stampe.Rate;
using TormeRa.Reporting.Stampe.Rate.DataSources;

using TormeRa.CoreUI.Logging;

namespace TormeRa.Reporting.Stampe.Rate {
	public class RatePrintUtils {

		public static void StampaRiepilogoRataManuale(GruppoRate gruppo) {
			var printConfig = new RiepilogoRataManualePrintConfig() {
				Titolo = "Riepilogo rata manuale"
			};
			var configForm = new ConfiguraStampaDialog<RiepilogoRataManualePrintConfig>(printConfig);
			// Settings are read from printConfig only after this point, so the report uses the
			// values as they stand when the dialog closes.
			if (configForm.ShowDialog() != DialogResult.OK) {
				return;
			}

			try {
				var report = new RiepilogoRataManuale(new RiepilogoRataManualeDS(gruppo, printConfig.AccorpaPosizioni), printConfig);
				report.DisplayName = "Riepilogo Emissione Rata";
				// First() throws on a group with no installments; the catch below reports it. The
				// first installment's condominium stands for the whole group.
				var condo = gruppo.Rate.First().Intestatario.Gestione.Condominio;
				// One subject per installment, in order; a subject holding several installments
				// appears more than once.
				var soggetti = gruppo.Rate.Select(x => x.Intestatario.Soggetto).ToList();
				GenericReportManager.ShowMergableReport(new SoggettoMergingInformation(condo, soggetti), report);
			} catch (Exception e) {
				LogUI.ReportException(e, "Stampa Riepilogo Rata Manuale", true, true);
			}
		}


		public static void StampaRiepilogoRataManualeDettagliata(GruppoRate gruppo) {
			var printConfig = new RiepilogoRataManualePrintConfig() {
				Titolo = "Riepilogo rata manuale dettagliato"
			};
			var configForm = new ConfiguraStampaDialog<RiepilogoRataManualePrintConfig>(printConfig);
			if (configForm.ShowDialog() != DialogResult.OK) {
				return;
			}

			try {
				// Same flow as the short summary; only the report class, titles and log label
				// differ.
				var report = new RiepilogoDettagliatoRataManuale(new RiepilogoRataManualeDS(gruppo, printConfig.AccorpaPosizioni), printConfig);
				report.DisplayName = "Riepilogo Dettagliato Emissione Rata";
				var condo = gruppo.Rate.First().Intestatario.Gestione.Condominio;
				var soggetti = gruppo.Rate.Select(x => x.Intestatario.Soggetto).ToList();
				GenericReportManager.ShowMergableReport(new SoggettoMergingInformation(condo, soggetti), report);
			} catch (Exception e) {
				LogUI.ReportException(e, "Stampa Riepilogo Dettagliato Rata Manuale", true, true);
			}
		}

	}

}
