/*
 * Print settings that add a list-ordering choice to the base settings, labelled and grouped under
 * "Opzioni" for display; changes go through SetProperty.
 */
using System.ComponentModel;
using TormeRa.Reporting.PrintConfig;

namespace TormeRa.Reporting.Stampe.Rate {
	public class FoglioRiscossioniPrintConfig : BasePrintConfig {
		
		private OrdinamentoFoglioRiscossioni _ordinamento;
		[Category("Opzioni")]
		[DisplayName("Ordinamento")]
		[Description("Ordinamento dell'elenco")]
		public OrdinamentoFoglioRiscossioni Ordinamento {
			get => _ordinamento;
			set => SetProperty(ref _ordinamento, value);
		}

	}

}
