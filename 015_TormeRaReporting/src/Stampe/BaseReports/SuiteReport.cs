/*
 * Defines an XtraReport base with empty top-margin, detail and bottom-margin bands, plus a
 * page-numbering suspend flag and an ordering value.
 */
using System.ComponentModel.DataAnnotations;
using DevExpress.XtraReports.UI;
using DevExpress.XtraRichEdit;
using System.Windows.Forms;
using TormeRa.Reporting.Stampe.BaseReports.DataSources;
using TormeRa.Model.Documenti;
using TormeRa.Model.Gestioni.Solleciti;

namespace TormeRa.Reporting.Stampe.BaseReports
{
	public class SuiteReport : DevExpress.XtraReports.UI.XtraReport
	{
		private TopMarginBand topMarginBand1;
		private DetailBand detailBand1;
		private BottomMarginBand bottomMarginBand1;

		public bool SospendiNumerazionePagine { get; set; }
		public int Ordinamento { get; set; }

		/// <summary>
		/// Creates and names the three bands, then adds them in top-margin, detail, bottom-margin
		/// order inside a BeginInit/EndInit pair.
		/// </summary>
		private void InitializeComponent()
		{
			this.topMarginBand1 = new TopMarginBand();
			this.detailBand1 = new DetailBand();
			this.bottomMarginBand1 = new BottomMarginBand();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			// 
			// topMarginBand1
			// 
			this.topMarginBand1.Name = "topMarginBand1";
			// 
			// detailBand1
			// 
			this.detailBand1.Name = "detailBand1";
			// 
			// bottomMarginBand1
			// 
			this.bottomMarginBand1.Name = "bottomMarginBand1";
			// 
			// SuiteReport
			// 
			this.Bands.AddRange(new Band[] {
			this.topMarginBand1,
			this.detailBand1,
			this.bottomMarginBand1});
			this.Version = "19.1";
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
		}
	}
}
