/*
 * Prints a condominium final account (consuntivo) as a DevExpress report of balance-sheet and
 * cash-flow sections. The constructor stores the consuntivo and print settings, builds the
 * controls, loads the saved layout, applies titles, visibility and section captions, and binds a
 * PatrimonialeDSTable to the object data source. While the report renders, BeforePrint handlers
 * pick the studio header subreport, size or hide the signature, pass the condominium to its header
 * subreport, and hide bands. They also set per-row borders and fill the dare/avere total
 * parameters. Several handlers cast src.DataSource back to PatrimonialeDSTable, so the constructor
 * must bind it before printing starts.
 */
using TormeRa.Common.Enums;
using TormeRa.Model.Studi;
using TormeRa.Reporting.PrintConfig;
using TormeRa.Reporting.REPORTS;
using TormeRa.Reporting.Stampe.BaseReports;
using TormeRa.Reporting.Stampe.PreventiviConsuntivi.Consuntivi.DataSources;
using TormeRa.Reporting.Stampe.Subreports;
using TormeRa.Utils;
using DevExpress.DataAccess.ObjectBinding;
using DevExpress.XtraReports.Parameters;
using DevExpress.XtraReports.UI;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Linq;

namespace TormeRa.Reporting.Stampe.PreventiviConsuntivi.Consuntivi
{
    public partial class PatrimonialeTable : SuiteReport
    {
        /// <summary>
        /// Read at print time by the signature and condominium-header handlers, which walk
        /// Gestione.Condominio from it.
        /// </summary>
        public Model.Gestioni.PreventiviConsuntivi.Consuntivi.Consuntivo _consuntivo;

        /// <summary>
        /// Print settings read both in the constructor and in the header handlers during rendering,
        /// so it must stay set for the life of the report.
        /// </summary>
        public PatrimonialePrintConfig _config;

        private IContainer components;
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
        private DetailReportBand rContoEconomico;
        private ReportHeaderBand ReportHeader;
        private ReportFooterBand ReportFooter;
        private DetailReportBand fCashFlow;
        private DetailBand DettaglioFlussi;
        private ReportHeaderBand ReportHeader1;
        private XRLabel GF_Right;
        private XRLabel GF_Left;
        private DetailReportBand rDebitiGestioni;
        private DetailBand detailDebitiGestioni;
        private XRLabel xrLabel38;
        private ReportHeaderBand ReportHeader2;
        private XRLabel CDF_Right;
        private XRLabel CDF_Left;
        private XRLabel CDF_Title;
        private DetailReportBand rDebitiRighe;
        private DetailBand detailDebitiRighe;
        private XRLabel xrLabel46;
        private XRLabel xrLabel44;
        private XRLabel xrLabel42;
        private ReportFooterBand ReportFooter1;
        private XRLabel xrLabel50;
        private XRLabel xrLabel51;
        private XRLabel xrLabel48;
        private XRLabel xrLabel49;
        private XRLabel xrLabel47;
        private DetailReportBand rRiepilogo;
        private DetailBand detailRiepilogo;
        private ReportHeaderBand ReportHeader3;
        private XRLabel SP_Right;
        private XRLabel SP_Left;
        private ReportFooterBand ReportFooter2;
        private XRLine xrLine2;
        private ReportHeaderBand mainHeader;
        private XRPageInfo piDataOra;
        private XRLabel lblInfoPiePagina;
        private XRPageInfo piNumeriPagina;
        private XRLine lineFooter;
        /// <summary>
        /// Object data source bound in the constructor to a PatrimonialeDSTable; the Conto
        /// Economico and grouping handlers cast its DataSource back to that type, and the cast
        /// throws if anything else is assigned.
        /// </summary>
        private ObjectDataSource src;
        private DetailReportBand rVersamentiOltreGestione;
        private DetailBand Detail1;
        private ReportHeaderBand ReportHeader4;
        private XRLabel VOG_Left;
        private XRLabel VOG_Right;
        private ReportFooterBand ReportFooter3;
        private DetailBand Detail;
        private DetailBand detailContoEconomico;
        internal XRLabel CE_Costi;
        protected XRLabel CE_Ricavi;
        private GroupFooterBand GroupFooter1;
        private XRTable xrTable3;
        private XRTableRow xrTableRow3;
        private XRTableCell xrTableCell6;
        private XRTable xrTable2;
        private XRTableRow xrTableRow2;
        private XRTableCell xrTableCell3;
        private XRTableCell xrTableCell4;
        private XRTable xrTable4;
        private XRTableRow xrTableRow6;
        private XRTableCell xrTableCell11;
        private XRTableCell xrTableCell1;
        private XRTableCell xrTableCell2;
        private XRTableCell xrTableCell7;
        private XRTable xrTable1;
        private XRTableRow xrTableRow1;
        private XRTableCell xrTableCell8;
        private XRTableCell xrTableCell10;
        private XRTable xrtStatoPatrimoniale;
        private XRTableRow xrTableRow4;
        private XRTableCell xrTableCell13;
        private XRTableCell xrTableCell14;
        private XRTableCell xrTableCell15;
        private XRTableCell xrTableCell16;
        private XRTable xrTable8;
        private XRTableRow xrTableRow8;
        private XRTableCell xrTableCell21;
        private XRTableCell xrTableCell23;
        private XRLabel SP_Title;
        private DetailReportBand RiepilogoFinanziario;
        private DetailBand Detail2;
        /// <summary>
        /// A single table control reused for every row of the financial summary band, so
        /// Detail2_BeforePrint changes its bottom border row by row.
        /// </summary>
        private XRTable xrtRiepilogoFinanziario;
        private XRTableRow xrTableRow10;
        private XRTableCell xrTableCell9;
        private XRTableCell xrTableCell12;
        private XRTableCell xrTableCell22;
        private XRTableCell xrTableCell24;
        private XRTableCell xrTableCell25;
        private ReportHeaderBand ReportHeader5;
        private XRTable xrTable9;
        private XRTableRow xrTableRow9;
        private XRTableCell RF_Risorsa;
        private XRTableCell RF_SaldoIni;
        private XRTableCell RF_Entrate;
        private XRTableCell RF_Uscite;
        private XRTableCell RF_Saldo;
        private XRLabel RF_Title;
        private ReportFooterBand ReportFooter4;
        private XRTable xrTable11;
        private XRTableRow xrTableRow11;
        private XRTableCell xrTableCell26;
        private XRTableCell xrTableCell27;
        private XRTableCell xrTableCell28;
        private XRTableCell xrTableCell29;
        private XRTableCell xrTableCell30;
        private XRTableCell xrTableCell5;
        private XRTable xrTable13;
        private XRTableRow xrTableRow13;
        private XRTableCell xrTableCell33;
        private XRTableCell xrTableCell34;
        private XRTableCell xrTableCell35;
        private XRTableCell xrTableCell36;
        private XRLabel GF_Title;
        private XRTable xrTable12;
        private XRTableRow xrTableRow12;
        private XRTableCell xrTableCell31;
        private XRTableCell xrTableCell32;
        private ReportFooterBand ReportFooter5;
        private XRTable xrTable15;
        private XRTableRow xrTableRow15;
        private XRTableCell xrTableCell39;
        private XRTableCell xrTableCell40;
        private XRTable xrTable14;
        private XRTableRow xrTableRow14;
        private XRTableCell xrTableCell37;
        private XRTableCell xrTableCell38;
        private XRTable xrFooterSP;
        private XRTableRow xrTableRow5;
        private XRTableCell xrTableCell17;
        private XRTableCell xrTableCell18;
        private XRTableCell xrTableCell41;
        private XRTableCell xrTableCell42;
        private DetailReportBand DetailReport;
        private DetailBand Detail3;
        private XRTable xrTable7;
        private XRTableRow xrTableRow16;
        private XRTableCell xrTableCell46;
        private XRTableCell xrTableCell47;
        private XRTableCell xrTableCell48;
        private XRTableCell xrTableCell49;
        private XRTableCell xrTableCell50;
        private ReportHeaderBand ReportHeader6;
        private XRTable xrTable6;
        private XRTableRow xrTableRow7;
        private XRTableCell xrTableCell19;
        private XRTableCell xrTableCell20;
        private XRTableCell xrTableCell43;
        private XRTableCell xrTableCell44;
        private XRTableCell xrTableCell45;
        private XRLabel xrLabel5;
        private XRLabel CE_Title;
        private ReportFooterBand ReportFooter6;
        private XRTable xrTable5;
        private XRTableRow xrTableRow17;
        private XRTableCell xrTableCell51;
        private XRTableCell xrTableCell52;
        private XRTableCell xrTableCell53;
        private XRTableCell xrTableCell54;
        private XRTableCell xrTableCell55;
        private XRTable xrTable18;
        private XRTableRow xrTableRow21;
        private XRTableCell xrTableCell62;
        private XRTableCell xrTableCell63;
        private XRTableCell xrTableCell65;
        private XRLabel VOG_Title;
        private XRTable xrTable10;
        private XRTableRow xrTableRow18;
        private XRTableCell xrTableCell56;
        private XRTableCell xrTableCell57;
        private XRTable xrTable17;
        private XRTableRow xrTableRow20;
        private XRTableCell xrTableCell60;
        private XRTableCell xrTableCell61;
        private XRTable xrTable16;
        private XRTableRow xrTableRow19;
        private XRTableCell xrTableCell58;
        private XRTableCell xrTableCell59;
        private XRTableCell xrTableCell64;
        private DetailReportBand SaldoAltreGestioni;
        private DetailBand Detail4;
        private ReportFooterBand ReportFooter7;
        private XRTable xrTable25;
        private XRTableRow xrTableRow28;
        private XRTableCell xrTableCell78;
        private XRTableCell xrTableCell79;
        private XRTableCell xrTableCell80;
        private XRTableCell xrTableCell81;
        /// <summary>
        /// Filled by rContoEconomico_BeforePrint with the dare total of other-gestione balances
        /// plus Conto Economico rows.
        /// </summary>
        private Parameter RunningTotalDare;
        /// <summary>
        /// Filled alongside RunningTotalDare with the matching avere total.
        /// </summary>
        private Parameter RunningTotalAvere;
        private XRTable xrTable24;
        private XRTableRow xrTableRow27;
        private XRTableCell xrTableCell76;
        private XRTableCell xrTableCell77;
        private XRTable xrTable23;
        private XRTableRow xrTableRow26;
        private XRTableCell xrTableCell74;
        private XRTableCell xrTableCell75;
        private XRTable xrTable19;
        private XRTableRow xrTableRow22;
        private XRTableCell xrTableCell66;
        private XRTableCell xrTableCell67;
        private XRTable xrTable20;
        private XRTableRow xrTableRow23;
        private XRTableCell xrTableCell68;
        private XRTableCell xrTableCell69;
        private GroupHeaderBand groupHeaderBand1;
        private GroupHeaderBand groupHeaderBandFondoIncassiOltreGestione;
        private XRLabel xrLabel6;
        private XRLabel xrLabelGroupingGestioneFlussiCassa;
        private XRLabel xrLabelTitleFondoIncassiOltreGestione;
        private XRTableRow xrTableRow24;
        private XRTableCell xrTableCell70;
        private XRTableCell RF_xrTableCellSIDare;
        private XRTableCell RF_xrTableCellSIAvere;
        private XRTableCell xrTableCell72;
        private XRTableCell xrTableCell73;
        private XRTableCell RF_xrTableCellSFDare;
        private XRTableCell RF_xrTableCellSFAvere;
        private XRTableCell xrTableCell71;
        private XRTableRow xrTableRow25;
        private XRTableCell xrTableCell82;
        private XRTableCell RFI_xrTableCellSIDare;
        private XRTableCell RFI_xrTableCellSIAvere;
        private XRTableCell xrTableCell84;
        private XRTableCell xrTableCell85;
        private XRTableCell RFI_xrTableCellSFDare;
        private XRTableCell xrTableCell83;
        private XRTableCell RFI_xrTableCellSFAvere;
        private XRTableCell xrTableCell87;
        private XRTableCell xrTableCell86;
        private GroupHeaderBand groupHeaderBandFlussiCassa;

        /// <summary>
        /// Builds the report for one consuntivo; the step order matters, since controls must exist
        /// before the layout model is loaded and before any caption or visibility is written.
        /// </summary>
        public PatrimonialeTable(Model.Gestioni.PreventiviConsuntivi.Consuntivi.Consuntivo item, PatrimonialePrintConfig config)
        {
#pragma warning disable S1699 // Constructors should only call non-overridable methods
            _consuntivo = item;
            _config = config;
            // Creates every control field; until it runs those fields are null and every later
            // assignment would throw.
            InitializeComponent();
            // Loads the stored layout for the stato patrimoniale definition; the title, page-info
            // and caption values below are written after it, so they are the last values this
            // constructor gives those controls.
            ReportLayoutUtils.LoadModello(this, DefinizioneReport.CONSUNTIVO_STATO_PATRIMONIALE);
            lblTitolo.Text = _config.Titolo;
            piDataOra.Visible = _config.DataOra;
            piNumeriPagina.Visible = _config.NumerazionePagine;
            // Footer text comes from the condominium of the consuntivo's gestione, so
            // item.Gestione.Condominio must be non-null here.
            lblInfoPiePagina.Text = ReportUtils.GetInfoPiePagina(item.Gestione.Condominio);

            // Without Titoli the section captions keep whatever the designer or loaded layout gave
            // them.
            if (item.Gestione.Condominio.Studio.Titoli != null)
            {
                // In the Conto Economico section, costs take the debit caption and revenues the
                // credit caption.
                CE_section ce = item.Gestione.Condominio.Studio.Titoli.ContoEconomico;
                CE_Title.Text = ce.Titolo;
                CE_Costi.Text = ce.VoceaDebito;
                CE_Ricavi.Text = ce.VoceaCredito;

                // In this section and the three below, the left column carries the credit caption
                // and the right column the debit caption.
                CDF_section cdf = item.Gestione.Condominio.Studio.Titoli.CreditiDebitiVsFornitori;
                CDF_Title.Text = cdf.Titolo;
                CDF_Left.Text = cdf.VoceaCredito;
                CDF_Right.Text = cdf.VoceaDebito;

                GF_section gf = item.Gestione.Condominio.Studio.Titoli.GestioneFinanziaria;
                GF_Title.Text = gf.Titolo;
                GF_Left.Text = gf.VoceaCredito;
                GF_Right.Text = gf.VoceaDebito;

                SP_section sp = item.Gestione.Condominio.Studio.Titoli.StatoPatrimoniale;
                SP_Title.Text = sp.Titolo;
                SP_Left.Text = sp.VoceaCredito;
                SP_Right.Text = sp.VoceaDebito;

                VOG_section vog = item.Gestione.Condominio.Studio.Titoli.VersamentiOltreGestione;
                VOG_Title.Text = vog.Titolo;
                VOG_Left.Text = vog.VoceaCredito;
                VOG_Right.Text = vog.VoceaDebito;
            }

            // The condominium header is shown for every IntestazioneCondominio value except No;
            // its data is supplied later in subCondominio_BeforePrint.
            subCondominio.Visible = _config.IntestazioneCondominio != PrintConfig.TipoIntestazioneCondominio.No;

            // The data source is built once from the same consuntivo and config and shared by all
            // detail bands and handlers.
            PatrimonialeDSTable dataSource = new PatrimonialeDSTable(_consuntivo, _config);
            src.DataSource = dataSource;
#pragma warning restore S1699 // Constructors should only call non-overridable methods
        }

        /// <summary>
        /// Chooses the studio header subreport just before it prints; if the sender is not a
        /// subreport or the current row is not a PatrimonialeDSTable, it returns and leaves
        /// ReportSource unchanged.
        /// </summary>
        private void subIntestazioneStudio_BeforePrint(object sender, PrintEventArgs e)
        {
            XRSubreport subreport = sender as XRSubreport;
            PatrimonialeDSTable currentRow = GetCurrentRow() as PatrimonialeDSTable;

            if (subreport == null || currentRow == null)
                return;

            // Logo and Grafica are the only two options that install a subreport; both receive
            // this report's paper kind, orientation and margins so the header is laid out for the
            // same page.
            if (_config.IntestazioneStudio == TipoIntestazioneStudio.Logo)
            {
                StudioIntestazioneLogo studioIntestazioneLogo = new StudioIntestazioneLogo(currentRow.Consuntivo.Gestione.Condominio.Studio, PaperKind, Landscape, Margins, TipoReport.Normale);
                subIntestazioneStudio.ReportSource = studioIntestazioneLogo;
            }

            // With any other setting, ReportSource keeps its prior value; mainHeader_BeforePrint_1
            // cancels the main header band when the setting is No.
            if (_config.IntestazioneStudio == TipoIntestazioneStudio.Grafica)
            {
                StudioIntestazioneGrafica studioIntestazioneGrafica = new StudioIntestazioneGrafica(currentRow.Consuntivo.Gestione.Condominio.Studio, PaperKind, Landscape, Margins);
                subIntestazioneStudio.ReportSource = studioIntestazioneGrafica;
            }
        }

        /// <summary>
        /// Controls the administrator's signature image pbFirma: it prints only when a digital
        /// signature exists, resized to the stored height and width.
        /// </summary>
        private void xrPictureBox1_BeforePrint(object sender, PrintEventArgs e)
        {
            // Any exception while reaching or resizing the signature, including a null link in the
            // Gestione.Condominio.Amministratore chain, only suppresses the image instead of
            // stopping the report.
            try
            {
                if (_consuntivo.Gestione.Condominio.Amministratore.FirmaDigitale == null)
                {
                    e.Cancel = true;
                }
                else
                {
                    // Height and width are passed in that order, taken from the administrator's
                    // stored signature dimensions.
                    PrintUtils.RidimensionaFirma(pbFirma, _consuntivo.Gestione.Condominio.Amministratore.FirmaDigialeAltezza, _consuntivo.Gestione.Condominio.Amministratore.FirmaDigitaleLarghezza);
                }
            }
            catch
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Passes the condominium to the header subreport at print time; if ReportSource is null or
        /// not an IntestazioneCondominio, nothing is set.
        /// </summary>
        private void subCondominio_BeforePrint(object sender, PrintEventArgs e)
        {
            Subreports.IntestazioneCondominio currentRow = subCondominio.ReportSource as Subreports.IntestazioneCondominio;

            if (currentRow != null)
            {
                currentRow.SetCondominio(_consuntivo.Gestione.Condominio);
            }
        }

        /// <summary>
        /// Hides the whole main header band when the studio header setting is No; the other
        /// settings let it print.
        /// </summary>
        private void mainHeader_BeforePrint_1(object sender, PrintEventArgs e)
        {
            if (_config.IntestazioneStudio == TipoIntestazioneStudio.No)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Draws a bottom border only under the last row of the financial summary, closing the
        /// table. With RowCount 3, rows 0 and 1 print without it and row 2 prints with it.
        /// </summary>
        private void Detail2_BeforePrint(object sender, PrintEventArgs e)
        {
            // The else branch is needed because the Borders change persists on the shared control;
            // without it every row after the last-row case would keep the line. The flag
            // operations leave the other sides untouched.
            if (this.RiepilogoFinanziario.CurrentRowIndex == this.RiepilogoFinanziario.RowCount - 1)
            { xrtRiepilogoFinanziario.Borders = xrtRiepilogoFinanziario.Borders | DevExpress.XtraPrinting.BorderSide.Bottom; }
            else { xrtRiepilogoFinanziario.Borders = xrtRiepilogoFinanziario.Borders & (~DevExpress.XtraPrinting.BorderSide.Bottom); }
        }

        /// <summary>
        /// Before the Conto Economico band prints, computes dare and avere totals over the whole
        /// data source and stores them in the two parameters for the band's controls.
        /// </summary>
        private void rContoEconomico_BeforePrint(object sender, PrintEventArgs e)
        {
            PatrimonialeDSTable currentRow = (PatrimonialeDSTable)src.DataSource;

            // A null Dare or Avere counts as zero. For example, other-gestione avere values of 100
            // and null, plus Conto Economico avere values of 50, give totAvere 150.
            decimal totAvere = currentRow.SaldiAltreGestioni.Sum(x => x.Avere.GetValueOrDefault());
            decimal totDare = currentRow.SaldiAltreGestioni.Sum(d => d.Dare.GetValueOrDefault());

            totAvere = totAvere + currentRow.RigheContoEconomico.Sum(x => x.Avere.GetValueOrDefault());
            totDare = totDare + currentRow.RigheContoEconomico.Sum(d => d.Dare.GetValueOrDefault());

            RunningTotalAvere.Value = totAvere;
            RunningTotalDare.Value = totDare;
        }

        /// <summary>
        /// Hides this group header for the current row of the riepilogo band when that row's
        /// Gestione is null, empty or whitespace.
        /// </summary>
        private void groupHeaderBand1_BeforePrint(object sender, PrintEventArgs e)
        {
            PatrimonialeDSTable currentRow = (PatrimonialeDSTable)src.DataSource;

            // Guards the index into RigheRiepilogo; with two rows and CurrentRowIndex 2, the
            // header is cancelled instead of reading past the end.
            if (currentRow.RigheRiepilogo.Count > rRiepilogo.CurrentRowIndex)
            {
                string gestione = currentRow.RigheRiepilogo[rRiepilogo.CurrentRowIndex].Gestione;
                e.Cancel = string.IsNullOrWhiteSpace(gestione);
            }
            else
            {
                //errore .
                e.Cancel = true;
            }
        }
    }
}
