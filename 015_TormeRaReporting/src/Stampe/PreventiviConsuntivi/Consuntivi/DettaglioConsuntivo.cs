/*
 * Builds a DevExpress report that prints the detailed expense list of a consuntivo, with its look
 * driven by a DettaglioConsuntivoPrintConfig. The constructor creates the controls and loads the
 * stored layout model. It then applies the header and footer switches from the config and moves
 * and resizes columns through ConfiguraDataPagamento. Only after that does it build the
 * DettaglioConsuntivoDS, passing the report itself, and bind it to the object data source. Through
 * IDettaglioConsuntivoReport the report exposes itself and its description and supplier labels
 * with their current widths.
 */
using System.ComponentModel;
using System.Drawing;
using DevExpress.XtraReports.UI;
using TormeRa.Reporting.REPORTS;
using TormeRa.Reporting.Stampe.PreventiviConsuntivi.Consuntivi.DataSources;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Consuntivi;
using TormeRa.Utils;

namespace TormeRa.Reporting.Stampe.PreventiviConsuntivi.Consuntivi
{
    public partial class DettaglioConsuntivo : Stampe.BaseReports.SuiteReport, IDettaglioConsuntivoReport
    {
        /// <summary>
        /// Taken from the consuntivo passed to the constructor; nothing else in this file reads it.
        /// </summary>
        public Model.Gestioni.Gestione _gestione;
        /// <summary>
        /// Print options, read by the constructor and ConfiguraDataPagamento and handed on to the
        /// data source.
        /// </summary>
        public DettaglioConsuntivoPrintConfig _config;
        /// <summary>
        /// Built in the constructor only when Tabella is false, but src is bound to this field in
        /// both cases.
        /// </summary>
        public DettaglioConsuntivoDS _ds;

        /// <summary>
        /// Bands and controls that make up the layout, created by InitializeComponent;
        /// ConfiguraDataPagamento works on several of them through local aliases that name their
        /// role.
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
        private XRLabel xrLabel9;
        private XRRichText xrRichText1;
        private XRLabel lblCaptionFornitore;
        private XRLabel xrLabel6;
        private XRLabel xrLabel5;
        private XRLabel xrLabel2;
        private XRRichText xrRichText2;
        private XRLabel xrLabel13;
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
        private XRLine lineFooter;
        private XRPageInfo piNumeriPagina;
        private XRLabel lblInfoPiePagina;
        private XRPageInfo piDataOra;
        private XRPanel pnlMastriPC;
        private XRPanel pnlMastriI;
        private XRRichText xrRichText5;
        private XRLabel xrLabel19;
        private XRLabel xrLabel49;
        /// <summary>
        /// Object data source whose DataSource is set to _ds as the constructor's last step.
        /// </summary>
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
        private XRLine xrLine2;
        private ReportFooterBand ReportFooter4;
        private XRLabel xrLabel47;
        private XRLabel xrLabel1;
        private XRLabel xrLabel4;
        private XRPictureBox pbFirma;
        private XRLabel xrLabel48;

        /// <summary>
        /// Gives holders of the IDettaglioConsuntivoReport interface the report object itself.
        /// </summary>
        public XtraReport TheReport
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Width of lblDPC as set by the layout model; ConfiguraDataPagamento resizes
        /// lblDPCExtended but never lblDPC, so the payment options do not change this value.
        /// </summary>
        public int MaxSizeDescrizione
        {
            get { return lblDPC.Size.Width; }
        }

        /// <summary>
        /// Width of lblFPC including any widening by ConfiguraDataPagamento, which has already run
        /// by the time the data source or any outside caller can read it.
        /// </summary>
        public int MaxSizeFornitore
        {
            get { return lblFPC.Size.Width; }
        }

        public XRLabel LabelDescrizione
        {
            get { return lblDPC; }
        }

        public XRLabel LabelFornitore
        {
            get { return lblFPC; }
        }

        /// <summary>
        /// With Tabella false the data source is built here; with Tabella true no data source is
        /// built, though src is still bound to _ds.
        /// </summary>
        public DettaglioConsuntivo(Consuntivo item, DettaglioConsuntivoPrintConfig config, bool Tabella = false)
        {
            _config = config;
            _gestione = item.Gestione;

            // InitializeComponent must run before LoadModello, and both must run before the
            // changes below, because those changes read the sizes and locations the model sets.
            InitializeComponent();
            ReportLayoutUtils.LoadModello(this, DefinizioneReport.CONSUNTIVO_DETTAGLIO_SPESE);
            // config and _config are the same object at this point, so either can be read.
            this.lblCaptionFornitore.Visible = !config.OmettiFornitore;
            lblTitolo.Text = _config.Titolo;
            piDataOra.Visible = _config.DataOra;
            piNumeriPagina.Visible = _config.NumerazionePagine;
            this.lblInfoPiePagina.Text = TormeRa.Utils.ReportUtils.GetInfoPiePagina(item.Gestione.Condominio);
            if (config.EvidenziaMastri)
            {
                // Both master panels get the same grey fill, so the income and the expense
                // sections are highlighted alike.
                pnlMastriI.BackColor = pnlMastriPC.BackColor = Color.FromArgb(187, 187, 187);
            }

            // An IntestazioneCondominio of zero hides the condominio header subreport; any other
            // value shows it.
            subCondominio.Visible = _config.IntestazioneCondominio != 0;
            // This runs before the data source is created, so any width it reads through
            // MaxSizeFornitore or LabelFornitore already includes the widening done here.
            ConfiguraDataPagamento();

            if (!Tabella)
            {
                // The data source receives this report, so it can reach the labels and widths
                // exposed by the interface properties.
                _ds = new DettaglioConsuntivoDS(item, _config, this, Tabella);
            }

            
            src.DataSource = _ds;
        }

        /// <summary>
        /// Rearranges the columns when the payment date is omitted, the withholding columns are
        /// hidden, or both. With the date shown and withholding shown nothing changes. Hidden
        /// labels keep their Width, and the moves below use those widths as the space they free up.
        /// Every move is relative to the current position, so a second call would shift the labels
        /// again.
        /// </summary>
        private void ConfiguraDataPagamento()
        {

            if (_config.OmettiDataPagamento || !_config.MostraPagamentoRitenuta)
            {
                // The aliases give the designer's numbered labels the role they play in the
                // payment and withholding columns.
                XRLabel lblNumDataPag = xrLabel5;
                XRLabel lblFornDataPag = xrLabel17;
                XRLabel lblNumDataPag1 = xrLabel6;
                XRLabel lblFornDataPag1 = xrLabel16;

                XRLabel lblImportoDescListino = lblCaptionFornitore;
                XRLabel lblDataPagConto = xrLabel23;
                XRLabel lblLineaContoDataPagConto = xrLabel28;

                XRLabel lblDescrContoIntestazioneFornitore = xrLabel24;
                XRLabel lblLineaContoDataPagConto2 = xrLabel29;

                XRLabel lblposizionePaginataFornitore3 = xrLabel42;

                XRLabel lblIntestazioneFornitoreValore = lblIntI;
                XRLabel lblNumRitenuta = xrLabel8;
                XRLabel lblDataRitenuta = xrLabel7;
                XRLabel lblLineatxtRitenuta = xrLabel50;
                XRLabel lblFornRitenu = xrLabel21;
                // Hides the four withholding labels, meaning the number and date cells and the two
                // header cells.
                if (!_config.MostraPagamentoRitenuta)
                {
                    lblNumRitenuta.Visible = false;
                    lblDataRitenuta.Visible = false;
                    lblLineatxtRitenuta.Visible = false;
                    lblFornRitenu.Visible = false;
                }



                // Hides the payment-date number cell, date cell and the two account header cells;
                // their widths are still used below.
                if (_config.OmettiDataPagamento)
                {
                    lblNumDataPag.Visible = false;
                    lblFornDataPag.Visible = false;
                    lblDataPagConto.Visible = false;
                    lblLineaContoDataPagConto.Visible = false;
                    // The withholding columns slide left by the width of the hidden payment-date
                    // cells, and their Y is aligned with the supplier caption row.
                    if (_config.MostraPagamentoRitenuta)
                    {
                        lblNumRitenuta.Location = new System.Drawing.Point(lblNumRitenuta.Location.X - lblNumDataPag.Width, lblImportoDescListino.Location.Y);
                        lblDataRitenuta.Location = new System.Drawing.Point(lblDataRitenuta.Location.X - lblFornDataPag.Width, lblImportoDescListino.Location.Y);
                        lblLineatxtRitenuta.Location = new System.Drawing.Point(lblLineatxtRitenuta.Location.X - lblNumDataPag.Width, lblImportoDescListino.Location.Y);
                        lblFornRitenu.Location = new System.Drawing.Point(lblFornRitenu.Location.X - lblFornDataPag.Width, lblImportoDescListino.Location.Y);
                    }
                }
                // In each branch a label moves left by the freed width and grows by the same
                // amount, so its right edge stays put. For example, X 400 and width 100 with 60
                // freed gives X 340 and width 160, and the right edge stays at 500.
                if (_config.OmettiDataPagamento && _config.MostraPagamentoRitenuta)
                {   
                    // xrLabel6 and xrLabel16 take over the exact slots of the hidden payment-date
                    // cells.
                    lblNumDataPag1.Location = lblNumDataPag.Location;
                    lblFornDataPag1.Location = lblFornDataPag.Location;
                    lblImportoDescListino.Location = new System.Drawing.Point(lblImportoDescListino.Location.X - lblNumDataPag.Width,
                                lblImportoDescListino.Location.Y);
                    lblImportoDescListino.Width = lblImportoDescListino.Width + lblNumDataPag.Width;

                    // lblFPC, lblFPCExtended and lblDPCExtended all use xrLabel17's width, so the
                    // supplier and extended description columns widen together.
                    lblFPC.Location = new System.Drawing.Point(lblFPC.Location.X - lblFornDataPag.Width,
                                lblFPC.Location.Y);
                    lblFPC.Width = lblFPC.Width + lblFornDataPag.Width;
                    this.lblFPCExtended.Location = new System.Drawing.Point(this.lblFPCExtended.Location.X - lblFornDataPag.Width,
                                this.lblFPCExtended.Location.Y);
                    this.lblFPCExtended.Width = this.lblFPCExtended.Width + lblFornDataPag.Width;

                    this.lblDPCExtended.Location = new System.Drawing.Point(this.lblDPCExtended.Location.X - lblFornDataPag.Width,
                                this.lblDPCExtended.Location.Y);
                    this.lblDPCExtended.Width = this.lblDPCExtended.Width + lblFornDataPag.Width;



                    // In the account header, xrLabel24 and xrLabel29 move into the slots of the
                    // hidden xrLabel23 and xrLabel28.
                    lblDescrContoIntestazioneFornitore.Location = lblDataPagConto.Location;
                    lblLineaContoDataPagConto2.Location = lblLineaContoDataPagConto.Location;

                    // lblIntestazioneFornitore moves left by xrLabel28's width but grows by
                    // xrLabel23's width, so its right edge stays fixed only when those two widths
                    // match.
                    lblIntestazioneFornitore.Location = new System.Drawing.Point(lblIntestazioneFornitore.Location.X - lblLineaContoDataPagConto.Width,
                        lblIntestazioneFornitore.Location.Y);

                    lblIntestazioneFornitore.Width = lblIntestazioneFornitore.Width + lblDataPagConto.Width;

                    lblposizionePaginataFornitore3.Location = new System.Drawing.Point(lblposizionePaginataFornitore3.Location.X - lblLineaContoDataPagConto.Width,
                        lblposizionePaginataFornitore3.Location.Y);

                    // lblIntI moves left and grows by xrLabel28's width, keeping its right edge.
                    lblIntestazioneFornitoreValore.Location = new System.Drawing.Point(lblIntestazioneFornitoreValore.Location.X - lblLineaContoDataPagConto.Width,
                        lblIntestazioneFornitoreValore.Location.Y);
                    lblIntestazioneFornitoreValore.Width = lblIntestazioneFornitoreValore.Width + lblLineaContoDataPagConto.Width;
                }
                else if (_config.OmettiDataPagamento && !_config.MostraPagamentoRitenuta)
                {
                    // Here both the payment-date and the withholding columns are freed, so each
                    // offset is the sum of both widths. For example, 60 plus 50 moves a label at X
                    // 400 to X 290 and adds 110 to its width.
                    lblNumDataPag1.Location = lblNumDataPag.Location;
                    lblFornDataPag1.Location = lblFornDataPag.Location;

                    // The caption row adds the number-cell widths (xrLabel5 and xrLabel8), while
                    // the supplier row below adds the date-cell widths (xrLabel17 and xrLabel7).
                    lblImportoDescListino.Location = new System.Drawing.Point(lblImportoDescListino.Location.X - lblNumDataPag.Width - lblNumRitenuta.Width,
                                lblImportoDescListino.Location.Y);
                    lblImportoDescListino.Width = lblImportoDescListino.Width + lblNumDataPag.Width + lblNumRitenuta.Width;

                    lblFPC.Location = new System.Drawing.Point(lblFPC.Location.X - lblFornDataPag.Width - lblDataRitenuta.Width,
                                lblFPC.Location.Y);
                    lblFPC.Width = lblFPC.Width + lblFornDataPag.Width + lblDataRitenuta.Width;
                    this.lblFPCExtended.Location = new System.Drawing.Point(this.lblFPCExtended.Location.X - lblFornDataPag.Width - lblDataRitenuta.Width,
                                this.lblFPCExtended.Location.Y);
                    this.lblFPCExtended.Width = this.lblFPCExtended.Width + lblFornDataPag.Width + lblDataRitenuta.Width;

                    this.lblDPCExtended.Location = new System.Drawing.Point(this.lblDPCExtended.Location.X - lblFornDataPag.Width - lblDataRitenuta.Width,
                                this.lblDPCExtended.Location.Y);
                    this.lblDPCExtended.Width = this.lblDPCExtended.Width + lblFornDataPag.Width + lblDataRitenuta.Width;


                    lblDescrContoIntestazioneFornitore.Location = lblDataPagConto.Location;
                    lblLineaContoDataPagConto2.Location = lblLineaContoDataPagConto.Location;

                    // lblIntestazioneFornitore moves left by xrLabel28's and xrLabel21's widths
                    // but grows by xrLabel23's and xrLabel21's widths.
                    lblIntestazioneFornitore.Location = new System.Drawing.Point(lblIntestazioneFornitore.Location.X - lblLineaContoDataPagConto.Width - lblFornRitenu.Width,
                        lblIntestazioneFornitore.Location.Y);

                    lblIntestazioneFornitore.Width = lblIntestazioneFornitore.Width + lblDataPagConto.Width + lblFornRitenu.Width;

                    // In this branch xrLabel42 and lblIntI shift only by xrLabel21's width, while
                    // the branch above also used xrLabel28's width.
                    lblposizionePaginataFornitore3.Location = new System.Drawing.Point(lblposizionePaginataFornitore3.Location.X - lblFornRitenu.Width,
                        lblposizionePaginataFornitore3.Location.Y);

                    lblIntestazioneFornitoreValore.Location = new System.Drawing.Point(lblIntestazioneFornitoreValore.Location.X - lblFornRitenu.Width,
                        lblIntestazioneFornitoreValore.Location.Y);
                    lblIntestazioneFornitoreValore.Width = lblIntestazioneFornitoreValore.Width + lblFornRitenu.Width;


                }
                else if (!_config.OmettiDataPagamento && !_config.MostraPagamentoRitenuta)
                {
                    // Only the withholding columns are freed; the payment-date columns stay where
                    // the model put them, and the labels to their left grow into the withholding
                    // space.
                    lblImportoDescListino.Location = new System.Drawing.Point(lblImportoDescListino.Location.X - lblNumRitenuta.Width,
                                lblImportoDescListino.Location.Y);
                    lblImportoDescListino.Width = lblImportoDescListino.Width + lblNumRitenuta.Width;

                    lblFPC.Location = new System.Drawing.Point(lblFPC.Location.X - lblDataRitenuta.Width,
                                lblFPC.Location.Y);
                    lblFPC.Width = lblFPC.Width + lblDataRitenuta.Width;
                    this.lblFPCExtended.Location = new System.Drawing.Point(this.lblFPCExtended.Location.X - lblDataRitenuta.Width,
                                this.lblFPCExtended.Location.Y);
                    this.lblFPCExtended.Width = this.lblFPCExtended.Width + lblDataRitenuta.Width;
                    

                    this.lblDPCExtended.Location = new System.Drawing.Point(this.lblDPCExtended.Location.X - lblDataRitenuta.Width,
                                this.lblDPCExtended.Location.Y);
                    this.lblDPCExtended.Width = this.lblDPCExtended.Width + lblDataRitenuta.Width;

                    // The account header widens by xrLabel21's width alone, since xrLabel23 and
                    // xrLabel28 stay visible in this case.
                    lblIntestazioneFornitore.Location = new System.Drawing.Point(lblIntestazioneFornitore.Location.X - lblFornRitenu.Width,
                        lblIntestazioneFornitore.Location.Y);

                    lblIntestazioneFornitore.Width = lblIntestazioneFornitore.Width + lblFornRitenu.Width;

                    lblposizionePaginataFornitore3.Location = new System.Drawing.Point(lblposizionePaginataFornitore3.Location.X - lblFornRitenu.Width,
                        lblposizionePaginataFornitore3.Location.Y);

                    lblIntestazioneFornitoreValore.Location = new System.Drawing.Point(lblIntestazioneFornitoreValore.Location.X - lblFornRitenu.Width,
                        lblIntestazioneFornitoreValore.Location.Y);
                    lblIntestazioneFornitoreValore.Width = lblIntestazioneFornitoreValore.Width + lblFornRitenu.Width;

                }
            }
        }
    }
}
