/*
 * Builds the detailed consuntivo report as a DevExpress XtraReport and lays out its columns. The
 * constructor loads the saved layout model and applies settings from
 * DettaglioConsuntivoPrintConfig to the titles, footer and condominio sub-report.
 * ConfiguraDataPagamento then hides the payment-date and ritenuta columns the config leaves out,
 * and widens neighbouring labels into the freed space. The data set is built only after that,
 * receiving the report itself through IDettaglioConsuntivoReport. So any label width it reads
 * through MaxSizeFornitore or LabelFornitore already reflects the adjusted layout.
 */
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Consuntivi;
using TormeRa.Reporting.Stampe.PreventiviConsuntivi.Consuntivi.DataSources;
using TormeRa.Utils;
using DevExpress.XtraReports.UI;
using System.Drawing;

namespace TormeRa.Reporting.Stampe.PreventiviConsuntivi.Consuntivi {
	public partial class DettaglioConsuntivoTABELLA : BaseReports.SuiteReport, DataSources.IDettaglioConsuntivoReport {
		/// <summary>
		/// Public state filled by the constructor: the gestione and the data set _ds both come from
		/// the consuntivo.
		/// </summary>
		public Model.Gestioni.Gestione _gestione;
		/// <summary>
		/// Set first in the constructor, because ConfiguraDataPagamento and the data set both read
		/// it afterwards.
		/// </summary>
		public DettaglioConsuntivoPrintConfig _config;
		public DettaglioConsuntivoTABELLADS _ds;

		/// <summary>
		/// Designer controls created by InitializeComponent; ConfiguraDataPagamento reaches many of
		/// them through local aliases that name their role.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private DetailBand Detail;
		private TopMarginBand TopMargin;
		private BottomMarginBand BottomMargin;
		private XRSubreport subIntestazioneStudio;
		private XRLabel lblTitolo;
		private XRLine xrLine1;
		private XRLabel xrLabel3;
		private GroupHeaderBand headerCondominio;
		private GroupFooterBand footerConsuntivo;
		private PageFooterBand PageFooter;
		private XRLabel xrLabel4;
		private XRPictureBox pbFirma;
		private XRLabel xrLabel1;
		private XRSubreport subCondominio;
		private DetailReportBand mastriPC;
		private DetailBand detailMastriPC;
		private XRLabel xrLabel20;
		private XRLabel lblDPC;
		private XRLabel xrLabel22;
		private XRLabel xrLabel16;
		private XRLabel xrLabel17;
		private XRLabel lblFPC;
		private XRLabel lblDPCExtended;
		private XRLabel lblFPCExtended;
		private XRLabel lblCaptionFornitore;
		private XRLabel xrLabel6;
		private XRLabel xrLabel5;
		private XRLabel xrLabel2;
		private XRRichText xrRichText2;
		private XRLine xrLine2;
		private DetailReportBand gruppiPC;
		private DetailBand detailGruppiPC;
		private DetailReportBand contiPC;
		private DetailBand detailContiPC;
		private DetailReportBand righePC;
		private DetailBand detailRighePC;
		private ReportFooterBand ReportFooter;
		private XRLabel xrLabel12;
		private XRLabel xrLabel11;
		private XRLabel xrLabel10;
		private XRLabel xrLabel18;
		private XRLabel xrLabel15;
		private XRLabel xrLabel14;
		private GroupHeaderBand GroupHeader1;
		private GroupFooterBand GroupFooter1;
		private ReportHeaderBand ReportHeader;
		private DetailReportBand mastriI;
		private DetailBand detailMastriI;
		private DetailReportBand gruppiI;
		private DetailBand detailGruppiI;
		private DetailReportBand contiI;
		private DetailBand detailContiI;
		private XRRichText xrRichText4;
		private DetailReportBand righeI;
		private DetailBand detailRigheI;
		private ReportHeaderBand ReportHeader1;
		private XRLabel lblIntestazioneFornitore;
		private XRLabel xrLabel26;
		private XRLabel xrLabel24;
		private XRLine xrLine3;
		private XRLabel xrLabel23;
		private ReportFooterBand ReportFooter1;
		private XRLabel xrLabel33;
		private XRLabel xrLabel32;
		private XRLabel xrLabel31;
		private ReportFooterBand ReportFooter2;
		private XRLabel xrLabel35;
		private XRLabel xrLabel34;
		private XRLabel xrLabel25;
		private ReportFooterBand ReportFooter3;
		private XRLabel xrLabel38;
		private XRLabel xrLabel37;
		private XRLabel xrLabel36;
		private XRLabel xrLabel41;
		private XRLabel xrLabel40;
		private XRLabel xrLabel39;
		private ReportHeaderBand mainHeader;
		private XRLabel xrLabel45;
		private XRLabel xrLabel44;
		private XRLabel xrLabel46;
		private XRLabel xrLabel43;
		private XRLabel xrLabel48;
		private XRLabel xrLabel47;
		private XRLine lineFooter;
		private XRPageInfo piNumeriPagina;
		private XRLabel lblInfoPiePagina;
		private XRPageInfo piDataOra;
		private XRPanel pnlMastriI;
		private XRRichText xrRichText5;
		private XRLabel xrLabel19;
		private XRLabel xrLabel49;
		private DevExpress.DataAccess.ObjectBinding.ObjectDataSource src;
		private XRLabel xrLabel7;
		private XRLabel xrLabel8;
		private XRLabel xrLabel50;
		private XRPanel xrPanel1;
		private XRLabel lblIntI;
		private XRLabel xrLabel21;
		private XRLabel xrLabel27;
		private XRLabel lblDesI;
		private XRLabel xrLabel28;
		private XRLabel xrLabel29;
		private XRLabel lblForIFor;
		private XRLabel xrLabel30;
		private XRLabel xrLabel42;
		private XRLabel xrLabel51;
		private GroupHeaderBand GroupHeader2;
		private XRLabel xrLabel13;
		private XRLabel xrLabel9;
		private GroupFooterBand GroupFooter2;
		private XRLabel xrLabel52;
		private XRLabel xrLabel53;
		private XRLabel xrLabel54;

		/// <summary>
		/// Lets callers that hold only the IDettaglioConsuntivoReport interface reach the report
		/// object itself.
		/// </summary>
		public XtraReport TheReport => this;

		/// <summary>
		/// Reads lblDPC's current width; ConfiguraDataPagamento never resizes lblDPC, so this is
		/// the designer or model width.
		/// </summary>
		public int MaxSizeDescrizione => lblDPC.Size.Width;

		/// <summary>
		/// Unlike the description width, this one grows when ConfiguraDataPagamento widens lblFPC
		/// into hidden columns.
		/// </summary>
		public int MaxSizeFornitore => lblFPC.Size.Width;

		public XRLabel LabelDescrizione => lblDPC;
		public XRLabel LabelFornitore => lblFPC;

		/// <summary>
		/// Tabella defaults to false and is used only when the data set is built.
		/// </summary>
		public DettaglioConsuntivoTABELLA(Consuntivo item, DettaglioConsuntivoPrintConfig config, bool Tabella = false) {
			_config = config;
			_gestione = item.Gestione;

			// The controls must exist before the layout model is loaded and before any property
			// below is set.
			InitializeComponent();

			//Carica il modello
			REPORTS.ReportLayoutUtils.LoadModello(this, REPORTS.DefinizioneReport.CONSUNTIVO_DETTAGLIO_SPESE);

			//Intestazioni
			lblCaptionFornitore.Visible = !config.OmettiFornitore;
			lblTitolo.Text = _config.Titolo;

			//Pié di pagina
			piDataOra.Visible = _config.DataOra;
			// The footer's date/time and page-number controls are shown or hidden independently
			// from the config flags.
			piNumeriPagina.Visible = _config.NumerazionePagine;
			lblInfoPiePagina.Text = ReportUtils.GetInfoPiePagina(item.Gestione.Condominio);

			// The condominio sub-report is hidden only for the No value; every other heading type
			// leaves it visible.
			subCondominio.Visible = _config.IntestazioneCondominio != PrintConfig.TipoIntestazioneCondominio.No;

			// Runs before the data set is built, so label widths are final when the data set
			// receives this report.
			ConfiguraDataPagamento();

			// The data set is built for either value of Tabella, then bound to src.
			_ds = new DettaglioConsuntivoTABELLADS(item, _config, this, Tabella);
			src.DataSource = _ds;
		}

		private void ConfiguraDataPagamento() {
			// Date shown with ritenuta shown needs no change; the other three combinations fall
			// through to the blocks below.
			if (!_config.OmettiDataPagamento && _config.MostraPagamentoRitenuta) return;
			#region identificazione campi
			// Root captions are the payment-date header columns; their widths are the amounts
			// other labels move left by.
			XRLabel lblRootCaptionPreventivo = xrLabel5; //root dei campi Preventivo
			XRLabel lblRootCaptionConsuntivo = xrLabel17; //root dei campi Consuntivo
			XRLabel lblPrevCaptionPreventivo = xrLabel6;
			XRLabel lblPrevCaptionConsuntivo = xrLabel16;
			XRLabel lblFornitoreCaption = lblCaptionFornitore; //testa Fornitore

			XRLabel lblDatePValue = xrLabel23;
			XRLabel lblDateCValue = xrLabel28;
			XRLabel lblVocePFor = xrLabel24;
			XRLabel lblVocePDate = xrLabel29;
			XRLabel lblFornitorePFor = lblIntestazioneFornitore;
			XRLabel lblImportoPConLabel = xrLabel42;
			XRLabel lblImportoPCon = lblIntI;

			XRLabel lblImportoC = xrLabel8;
			XRLabel lblImportoPValue = xrLabel7;
			XRLabel lblImportoCLabel = xrLabel50;
			XRLabel lblImportoCValue = xrLabel21;
			#endregion
			#region puliziaCampi
			// Without ritenuta, the four amount labels are hidden; a later block lets neighbouring
			// labels absorb their widths.
			if (!_config.MostraPagamentoRitenuta) {
				lblImportoC.Visible = false; ;
				lblImportoPValue.Visible = false;
				lblImportoCLabel.Visible = false;
				lblImportoCValue.Visible = false;
			}

			// Omitting the date hides both date captions and both date values; the repositioning
			// happens in the blocks that follow.
			if (_config.OmettiDataPagamento) {
				//caption 
				lblRootCaptionPreventivo.Visible = false;
				lblRootCaptionConsuntivo.Visible = false;
				//testa fornitore
				lblDatePValue.Visible = false;
				lblDateCValue.Visible = false;

				if (_config.MostraPagamentoRitenuta) {
					//*****head**** Caption *************
					lblImportoC.Location = new Point(lblImportoC.Location.X - lblRootCaptionPreventivo.Width, lblFornitoreCaption.Location.Y);
					lblImportoPValue.Location = new Point(lblImportoPValue.Location.X - lblRootCaptionConsuntivo.Width, lblFornitoreCaption.Location.Y);

					lblImportoCLabel.Location = new Point(lblImportoCLabel.Location.X - lblRootCaptionPreventivo.Width, lblFornitoreCaption.Location.Y);
					lblImportoCValue.Location = new Point(lblImportoCValue.Location.X - lblRootCaptionConsuntivo.Width, lblFornitoreCaption.Location.Y);
				}
			}
			
			// Date hidden, ritenuta shown: labels slide into the freed date columns only. Each
			// label that moves left by a width also grows by it, so its right edge stays put.
			// Example: fornitore caption at X=300, width 100, root caption width 60 becomes X=240,
			// width 160, right edge still 400.
			if(_config.OmettiDataPagamento && _config.MostraPagamentoRitenuta) {
				//*****head**** Caption *************
				//Resposiziono Caption sinistro, lbl centrale
				lblPrevCaptionPreventivo.Location = lblRootCaptionPreventivo.Location;
				lblPrevCaptionConsuntivo.Location = lblRootCaptionConsuntivo.Location;
				//Resposiziono Fornitore sposto a sx con il calcolo
				lblFornitoreCaption.Location = new Point(lblFornitoreCaption.Location.X - lblRootCaptionPreventivo.Width, lblFornitoreCaption.Location.Y);
				lblFornitoreCaption.Width += lblRootCaptionPreventivo.Width;

				lblFPC.Location = new Point(lblFPC.Location.X - lblRootCaptionConsuntivo.Width, lblFPC.Location.Y);
				lblFPC.Width += lblRootCaptionConsuntivo.Width;

				lblFPCExtended.Location = new Point(lblFPCExtended.Location.X - lblRootCaptionConsuntivo.Width, lblFPCExtended.Location.Y);
				lblFPCExtended.Width += lblRootCaptionConsuntivo.Width;
				lblDPCExtended.Location = new Point(lblDPCExtended.Location.X - lblRootCaptionConsuntivo.Width, lblDPCExtended.Location.Y);
				lblDPCExtended.Width += lblRootCaptionConsuntivo.Width;

				//*****body**** Values Riga *************
				lblVocePFor.Location = lblDatePValue.Location;
				lblVocePDate.Location = lblDateCValue.Location;

				// The fornitore value moves left by the width of one date value and grows by the
				// width of the other.
				lblFornitorePFor.Location = new Point(lblFornitorePFor.Location.X - lblDateCValue.Width, lblFornitorePFor.Location.Y);
				lblFornitorePFor.Width += lblDatePValue.Width;

				// This label is only moved, not resized, so it keeps its width next to the shifted
				// amount.
				lblImportoPConLabel.Location = new Point(lblImportoPConLabel.Location.X - lblDateCValue.Width, lblImportoPConLabel.Location.Y);

				lblImportoPCon.Location = new Point(lblImportoPCon.Location.X - lblDateCValue.Width, lblImportoPCon.Location.Y);
				lblImportoPCon.Width += lblDateCValue.Width;
			}

			// Both date and ritenuta are removed, so each shift adds the date width and the amount
			// width together. Example: X=400, root caption width 60, lblImportoC width 50 gives
			// X=290 and a width 110 larger.
			if (_config.OmettiDataPagamento && !_config.MostraPagamentoRitenuta) {
				//*****head**** Caption *************
				//Resposiziono Caption sinistro, lbl centrale
				lblPrevCaptionPreventivo.Location = lblRootCaptionPreventivo.Location;
				lblPrevCaptionConsuntivo.Location = lblRootCaptionConsuntivo.Location;
				//Resposiziono Fornitore sposto a sx con il calcolo
				lblFornitoreCaption.Location = new Point(lblFornitoreCaption.Location.X - lblRootCaptionPreventivo.Width - lblImportoC.Width, lblFornitoreCaption.Location.Y);
				lblFornitoreCaption.Width += lblRootCaptionPreventivo.Width + lblImportoC.Width;

				lblFPC.Location = new Point(lblFPC.Location.X - lblRootCaptionConsuntivo.Width - lblImportoPValue.Width, lblFPC.Location.Y);
				lblFPC.Width += lblRootCaptionConsuntivo.Width + lblImportoPValue.Width;

				lblFPCExtended.Location = new Point(lblFPCExtended.Location.X - lblRootCaptionConsuntivo.Width - lblImportoPValue.Width, lblFPCExtended.Location.Y);
				lblFPCExtended.Width += lblRootCaptionConsuntivo.Width + lblImportoPValue.Width;
				lblDPCExtended.Location = new Point(lblDPCExtended.Location.X - lblRootCaptionConsuntivo.Width - lblImportoPValue.Width, lblDPCExtended.Location.Y);
				lblDPCExtended.Width += lblRootCaptionConsuntivo.Width + lblImportoPValue.Width;

				//*****body**** Values Riga *************
				lblVocePFor.Location = lblDatePValue.Location;
				lblVocePDate.Location = lblDateCValue.Location;

				lblFornitorePFor.Location = new Point(lblFornitorePFor.Location.X - lblDateCValue.Width - lblImportoCValue.Width, lblFornitorePFor.Location.Y);
				lblFornitorePFor.Width += lblDatePValue.Width + lblImportoCValue.Width;

				// Only the amount width is subtracted here, unlike the fornitore value above,
				// which also absorbs the date width.
				lblImportoPConLabel.Location = new Point(lblImportoPConLabel.Location.X - lblImportoCValue.Width, lblImportoPConLabel.Location.Y);

				lblImportoPCon.Location = new Point(lblImportoPCon.Location.X - lblImportoCValue.Width, lblImportoPCon.Location.Y);
				lblImportoPCon.Width += lblImportoCValue.Width;
			}
			// Date shown, ritenuta hidden: the labels absorb only the width of the hidden amount
			// columns, and the date labels keep their places.
			if (!_config.OmettiDataPagamento && !_config.MostraPagamentoRitenuta) {
				lblCaptionFornitore.Location = new Point(lblCaptionFornitore.Location.X - lblImportoC.Width, lblCaptionFornitore.Location.Y);
				lblCaptionFornitore.Width += lblImportoC.Width;

				lblFPC.Location = new Point(lblFPC.Location.X - lblImportoPValue.Width, lblFPC.Location.Y);
				lblFPC.Width += lblImportoPValue.Width;

				lblFPCExtended.Location = new Point(lblFPCExtended.Location.X - lblImportoPValue.Width, lblFPCExtended.Location.Y);
				lblFPCExtended.Width += lblImportoPValue.Width;
				lblDPCExtended.Location = new Point(lblDPCExtended.Location.X - lblImportoPValue.Width, lblDPCExtended.Location.Y);
				lblDPCExtended.Width += lblImportoPValue.Width;

				// In this case the fornitore value label is referenced by its field name rather
				// than its alias; the shift and widening are the same kind as for the captions.
				lblIntestazioneFornitore.Location = new Point(lblIntestazioneFornitore.Location.X - lblImportoCValue.Width, lblIntestazioneFornitore.Location.Y);
				lblIntestazioneFornitore.Width += lblImportoCValue.Width;

				// The amount caption and value move left together by the hidden amount width, and
				// only the value widens.
				lblImportoPConLabel.Location = new Point(lblImportoPConLabel.Location.X - lblImportoCValue.Width, lblImportoPConLabel.Location.Y);

				lblImportoPCon.Location = new Point(lblImportoPCon.Location.X - lblImportoCValue.Width, lblImportoPCon.Location.Y);
				lblImportoPCon.Width += lblImportoCValue.Width;

			}
			#endregion
		}
	}
}
