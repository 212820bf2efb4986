using System.Drawing;
using DevExpress.XtraReports.Parameters;
using DevExpress.XtraReports.UI;
using TormeRa.Utils;

namespace TormeRa.Reporting.Stampe.PreventiviConsuntivi.Consuntivi
{
    partial class PatrimonialeTable
    {
        /// <summary>
        /// Plain layout: office and condominium headings, then one section per list of
        /// PatrimonialeDSTable (income statement, other periods' balances, supplier debts, cash
        /// flows, funds, summary by period, financial summary), the signature and the page footer.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.src = new DevExpress.DataAccess.ObjectBinding.ObjectDataSource(this.components);
            this.RunningTotalDare = new Parameter { Name = "RunningTotalDare", Type = typeof(decimal), Visible = false };
            this.RunningTotalAvere = new Parameter { Name = "RunningTotalAvere", Type = typeof(decimal), Visible = false };
            this.TopMargin = new TopMarginBand { HeightF = 50 };
            this.BottomMargin = new BottomMarginBand { HeightF = 50 };
            this.Detail = new DetailBand { HeightF = 0 };

            this.mainHeader = new ReportHeaderBand { HeightF = 60 };
            this.subIntestazioneStudio = new XRSubreport { SizeF = new SizeF(650, 60) };
            this.subIntestazioneStudio.BeforePrint += this.subIntestazioneStudio_BeforePrint;
            this.mainHeader.Controls.Add(this.subIntestazioneStudio);
            this.mainHeader.BeforePrint += this.mainHeader_BeforePrint_1;

            this.headerCondominio = new GroupHeaderBand { HeightF = 0 };
            this.lblTitolo = ReportUtils.Etichetta(this.headerCondominio, 0, 0, 650);
            this.lblTitolo.Font = new Font("Arial", 12F, FontStyle.Bold);
            this.subCondominio = new XRSubreport { LocationF = new PointF(0, 25), SizeF = new SizeF(650, 40), ReportSource = new Subreports.IntestazioneCondominio() };
            this.subCondominio.BeforePrint += this.subCondominio_BeforePrint;
            this.headerCondominio.Controls.Add(this.subCondominio);
            this.headerCondominio.HeightF = 70;

            this.rContoEconomico = Sezione("RigheContoEconomico", out this.CE_Title, out this.CE_Costi, out this.CE_Ricavi);
            this.rContoEconomico.BeforePrint += this.rContoEconomico_BeforePrint;
            ReportUtils.Riga(this.rContoEconomico, new ReportFooterBand(), "'Totale'", "FormatString('{0:n2}', ?RunningTotalDare)", "'Totale'", "FormatString('{0:n2}', ?RunningTotalAvere)");
            this.SaldoAltreGestioni = Sezione("SaldiAltreGestioni", out this.xrLabel5, out this.xrLabel1, out this.xrLabel4);
            this.rDebitiGestioni = Sezione("GestioniDebito", out this.CDF_Title, out this.CDF_Left, out this.CDF_Right);
            this.fCashFlow = Sezione("FlussiDiCassa", out this.GF_Title, out this.GF_Left, out this.GF_Right);
            this.rVersamentiOltreGestione = Sezione("Fondi", out this.VOG_Title, out this.VOG_Left, out this.VOG_Right);
            this.rRiepilogo = Sezione("RigheRiepilogo", out this.SP_Title, out this.SP_Left, out this.SP_Right);
            this.groupHeaderBand1 = new GroupHeaderBand { HeightF = 0 };
            this.groupHeaderBand1.GroupFields.Add(new GroupField("Gestione", XRColumnSortOrder.None));
            this.xrLabel6 = ReportUtils.Etichetta(this.groupHeaderBand1, 0, 0, 650, "[Gestione]");
            this.groupHeaderBand1.BeforePrint += this.groupHeaderBand1_BeforePrint;
            this.rRiepilogo.Bands.Add(this.groupHeaderBand1);

            this.RiepilogoFinanziario = new DetailReportBand { DataMember = "RiepilogoFinanziario" };
            this.ReportHeader5 = new ReportHeaderBand { HeightF = 0 };
            this.RF_Title = ReportUtils.Etichetta(this.ReportHeader5, 0, 10, 650, testo: "Riepilogo finanziario");
            ReportUtils.Riga(this.RiepilogoFinanziario, this.ReportHeader5, "'Risorsa'", "'Saldo iniziale'", "'Entrate'", "'Uscite'", "'Saldo finale'");
            this.Detail2 = new DetailBand { HeightF = 20 };
            this.xrtRiepilogoFinanziario = new XRTable { SizeF = new SizeF(650, 20), Borders = DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Right };
            this.xrTableRow10 = new XRTableRow();
            this.xrTableCell9 = Cella("[Descrizione]");
            this.xrTableCell12 = Cella(ReportUtils.Importo("SaldoIniziale"));
            this.xrTableCell22 = Cella(ReportUtils.Importo("Entrate"));
            this.xrTableCell24 = Cella(ReportUtils.Importo("Uscite"));
            this.xrTableCell25 = Cella(ReportUtils.Importo("SaldoFinale"));
            this.xrTableRow10.Cells.AddRange(new XRTableCell[] { this.xrTableCell9, this.xrTableCell12, this.xrTableCell22, this.xrTableCell24, this.xrTableCell25 });
            this.xrtRiepilogoFinanziario.Rows.Add(this.xrTableRow10);
            this.Detail2.Controls.Add(this.xrtRiepilogoFinanziario);
            this.Detail2.BeforePrint += this.Detail2_BeforePrint;
            this.RiepilogoFinanziario.Bands.Add(this.Detail2);

            this.ReportFooter = new ReportFooterBand { HeightF = 80 };
            this.pbFirma = new XRPictureBox { LocationF = new PointF(450, 10), SizeF = new SizeF(200, 60), Sizing = DevExpress.XtraPrinting.ImageSizeMode.ZoomImage };
            this.pbFirma.BeforePrint += this.xrPictureBox1_BeforePrint;
            this.ReportFooter.Controls.Add(this.pbFirma);

            this.PageFooter = new PageFooterBand { HeightF = 40 };
            this.lineFooter = new XRLine { SizeF = new SizeF(650, 4) };
            this.lblInfoPiePagina = ReportUtils.Etichetta(this.PageFooter, 0, 5, 350);
            this.piDataOra = new XRPageInfo { PageInfo = DevExpress.XtraPrinting.PageInfo.DateTime, LocationF = new PointF(350, 5), SizeF = new SizeF(150, 20) };
            this.piNumeriPagina = new XRPageInfo { LocationF = new PointF(500, 5), SizeF = new SizeF(150, 20), TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight };
            this.PageFooter.Controls.AddRange(new XRControl[] { this.lineFooter, this.piDataOra, this.piNumeriPagina });

            int livello = 0;
            foreach (var sezione in new[] { this.rContoEconomico, this.SaldoAltreGestioni, this.rDebitiGestioni, this.fCashFlow, this.rVersamentiOltreGestione, this.rRiepilogo, this.RiepilogoFinanziario })
                sezione.Level = livello++;
            this.Bands.AddRange(new Band[] { this.TopMargin, this.mainHeader, this.headerCondominio, this.Detail, this.rContoEconomico, this.SaldoAltreGestioni, this.rDebitiGestioni,
                this.fCashFlow, this.rVersamentiOltreGestione, this.rRiepilogo, this.RiepilogoFinanziario, this.ReportFooter, this.PageFooter, this.BottomMargin });
            this.Parameters.AddRange(new Parameter[] { this.RunningTotalDare, this.RunningTotalAvere });
            this.DataSource = this.src;
        }

        /// <summary>A two-column section (debit left, credit right) over a list of RigaPatrimonialeDSTable.</summary>
        private static DetailReportBand Sezione(string dataMember, out XRLabel titolo, out XRLabel sinistra, out XRLabel destra)
        {
            var sezione = new DetailReportBand { DataMember = dataMember };
            ReportUtils.Riga(sezione, new DetailBand(), "[DescrizioneDare]", ReportUtils.Importo("Dare"), "[DescrizioneAvere]", ReportUtils.Importo("Avere"));
            var header = new ReportHeaderBand { HeightF = 0 };
            titolo = ReportUtils.Etichetta(header, 0, 10, 650);
            titolo.Font = new Font("Arial", 10F, FontStyle.Bold);
            sinistra = ReportUtils.Etichetta(header, 0, 30, 325);
            destra = ReportUtils.Etichetta(header, 325, 30, 325);
            sezione.Bands.Add(header);
            return sezione;
        }

        private static XRTableCell Cella(string espressione)
        {
            var cella = new XRTableCell();
            cella.ExpressionBindings.Add(new ExpressionBinding("Text", espressione));
            return cella;
        }
    }
}
