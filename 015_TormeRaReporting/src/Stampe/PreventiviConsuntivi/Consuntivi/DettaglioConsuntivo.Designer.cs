using System.Drawing;
using DevExpress.XtraReports.UI;
using TormeRa.Utils;

namespace TormeRa.Reporting.Stampe.PreventiviConsuntivi.Consuntivi
{
    partial class DettaglioConsuntivo
    {
        /// <summary>
        /// Plain layout: title and column captions, the shared ledgers (PartiComuni) and the
        /// individually charged ones (Personali) down to their expense rows, the grand total and
        /// the page footer.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.src = new DevExpress.DataAccess.ObjectBinding.ObjectDataSource(this.components);
            this.TopMargin = new TopMarginBand { HeightF = 50 };
            this.BottomMargin = new BottomMarginBand { HeightF = 50 };
            this.Detail = new DetailBand { HeightF = 0 };

            this.mainHeader = new ReportHeaderBand { HeightF = 0 };
            this.lblTitolo = ReportUtils.Etichetta(this.mainHeader, 0, 0, 650);
            this.lblTitolo.Font = new Font("Arial", 12F, FontStyle.Bold);
            this.subCondominio = new XRSubreport { LocationF = new PointF(0, 25), SizeF = new SizeF(650, 40) };
            this.mainHeader.Controls.Add(this.subCondominio);
            this.xrLabel19 = ReportUtils.Etichetta(this.mainHeader, 0, 70, 180, testo: "Descrizione");
            this.xrLabel5 = ReportUtils.Etichetta(this.mainHeader, 180, 70, 60, testo: "Pagato il");
            this.xrLabel6 = ReportUtils.Etichetta(this.mainHeader, 240, 70, 60, testo: "Documento");
            this.xrLabel8 = ReportUtils.Etichetta(this.mainHeader, 300, 70, 60, testo: "Ritenuta");
            this.xrLabel50 = ReportUtils.Etichetta(this.mainHeader, 300, 90, 60, testo: "pagata il");
            this.lblCaptionFornitore = ReportUtils.Etichetta(this.mainHeader, 360, 70, 190, testo: "Fornitore");
            this.xrLabel2 = ReportUtils.Etichetta(this.mainHeader, 550, 70, 100, testo: "Importo");

            // Parti comuni: ledger, group, account, expense rows.
            this.mastriPC = new DetailReportBand { DataMember = "PartiComuni", Level = 0 };
            this.detailMastriPC = new DetailBand { HeightF = 22 };
            this.pnlMastriPC = new XRPanel { SizeF = new SizeF(650, 22) };
            this.xrLabel9 = ReportUtils.Etichetta(this.pnlMastriPC, 0, 0, 60, "[Codice]");
            this.xrLabel10 = ReportUtils.Etichetta(this.pnlMastriPC, 60, 0, 490, "[Descrizione]");
            this.xrLabel11 = ReportUtils.Etichetta(this.pnlMastriPC, 550, 0, 100, ReportUtils.Importo("Totale"));
            this.detailMastriPC.Controls.Add(this.pnlMastriPC);
            this.gruppiPC = new DetailReportBand { DataMember = "Gruppi", Level = 0 };
            this.detailGruppiPC = new DetailBand { HeightF = 0 };
            this.xrLabel12 = ReportUtils.Etichetta(this.detailGruppiPC, 0, 0, 650, "[Raggruppamento]");
            this.contiPC = new DetailReportBand { DataMember = "Conti", Level = 0 };
            this.detailContiPC = new DetailBand { HeightF = 0 };
            this.xrLabel20 = ReportUtils.Etichetta(this.detailContiPC, 0, 0, 60, "[Codice]");
            this.xrLabel22 = ReportUtils.Etichetta(this.detailContiPC, 60, 0, 120, "[Descrizione]");
            this.xrLabel23 = ReportUtils.Etichetta(this.detailContiPC, 180, 0, 60);
            this.xrLabel24 = ReportUtils.Etichetta(this.detailContiPC, 240, 0, 60);
            this.xrLabel21 = ReportUtils.Etichetta(this.detailContiPC, 300, 0, 60);
            this.lblIntestazioneFornitore = ReportUtils.Etichetta(this.detailContiPC, 360, 0, 190);
            this.lblIntI = ReportUtils.Etichetta(this.detailContiPC, 550, 0, 100, ReportUtils.Importo("Totale"));
            this.xrLabel28 = ReportUtils.Etichetta(this.detailContiPC, 180, 20, 60);
            this.xrLabel29 = ReportUtils.Etichetta(this.detailContiPC, 240, 20, 60);
            this.xrLabel42 = ReportUtils.Etichetta(this.detailContiPC, 360, 20, 190);
            this.righePC = new DetailReportBand { DataMember = "Righe", Level = 0 };
            this.detailRighePC = new DetailBand { HeightF = 0 };
            this.lblDPC = ReportUtils.Etichetta(this.detailRighePC, 0, 0, 180, "[Descrizione]");
            this.xrLabel17 = ReportUtils.Etichetta(this.detailRighePC, 180, 0, 60, "FormatString('{0:dd/MM/yyyy}', [DataPagamento])");
            this.xrLabel16 = ReportUtils.Etichetta(this.detailRighePC, 240, 0, 60, "[Riferimento]");
            this.xrLabel7 = ReportUtils.Etichetta(this.detailRighePC, 300, 0, 60, "[DataPagamentoRitenuta]");
            this.lblFPC = ReportUtils.Etichetta(this.detailRighePC, 360, 0, 190, "[Fornitore]");
            this.xrLabel13 = ReportUtils.Etichetta(this.detailRighePC, 550, 0, 100, ReportUtils.Importo("Importo"));
            this.lblDPCExtended = ReportUtils.Etichetta(this.detailRighePC, 360, 0, 190, "[Descrizione]");
            this.lblFPCExtended = ReportUtils.Etichetta(this.detailRighePC, 360, 20, 190, "[Fornitore]");
            // The wide layout (ExtendedLayout rows) shows description and supplier one under the other.
            this.lblDPC.ExpressionBindings.Add(new ExpressionBinding("Visible", "Iif([ExtendedLayout], False, True)"));
            this.lblFPC.ExpressionBindings.Add(new ExpressionBinding("Visible", "Iif([ExtendedLayout], False, True)"));
            this.lblDPCExtended.ExpressionBindings.Add(new ExpressionBinding("Visible", "[ExtendedLayout]"));
            this.lblFPCExtended.ExpressionBindings.Add(new ExpressionBinding("Visible", "[ExtendedLayout]"));
            this.righePC.Bands.Add(this.detailRighePC);
            this.contiPC.Bands.AddRange(new Band[] { this.detailContiPC, this.righePC });
            this.gruppiPC.Bands.AddRange(new Band[] { this.detailGruppiPC, this.contiPC });
            this.mastriPC.Bands.AddRange(new Band[] { this.detailMastriPC, this.gruppiPC });

            // Parti personali: same levels, rows with holder and unit.
            this.mastriI = new DetailReportBand { DataMember = "Personali", Level = 1 };
            this.detailMastriI = new DetailBand { HeightF = 22 };
            this.pnlMastriI = new XRPanel { SizeF = new SizeF(650, 22) };
            this.xrLabel14 = ReportUtils.Etichetta(this.pnlMastriI, 0, 0, 60, "[Codice]");
            this.xrLabel15 = ReportUtils.Etichetta(this.pnlMastriI, 60, 0, 490, "[Descrizione]");
            this.xrLabel18 = ReportUtils.Etichetta(this.pnlMastriI, 550, 0, 100, ReportUtils.Importo("Totale"));
            this.detailMastriI.Controls.Add(this.pnlMastriI);
            this.gruppiI = new DetailReportBand { DataMember = "Gruppi", Level = 0 };
            this.detailGruppiI = new DetailBand { HeightF = 0 };
            this.xrLabel25 = ReportUtils.Etichetta(this.detailGruppiI, 0, 0, 650, "[Raggruppamento]");
            this.contiI = new DetailReportBand { DataMember = "Conti", Level = 0 };
            this.detailContiI = new DetailBand { HeightF = 0 };
            this.xrLabel26 = ReportUtils.Etichetta(this.detailContiI, 0, 0, 60, "[Codice]");
            this.xrLabel27 = ReportUtils.Etichetta(this.detailContiI, 60, 0, 490, "[Descrizione]");
            this.xrLabel30 = ReportUtils.Etichetta(this.detailContiI, 550, 0, 100, ReportUtils.Importo("Totale"));
            this.righeI = new DetailReportBand { DataMember = "Righe", Level = 0 };
            this.detailRigheI = new DetailBand { HeightF = 0 };
            this.xrLabel32 = ReportUtils.Etichetta(this.detailRigheI, 0, 0, 60, "[CodiceUnita]");
            this.xrLabel31 = ReportUtils.Etichetta(this.detailRigheI, 60, 0, 120, "[Intestatario]");
            this.lblDesI = ReportUtils.Etichetta(this.detailRigheI, 180, 0, 180, "[Descrizione]");
            this.lblForIFor = ReportUtils.Etichetta(this.detailRigheI, 360, 0, 190, "[Fornitore]");
            this.xrLabel33 = ReportUtils.Etichetta(this.detailRigheI, 550, 0, 100, ReportUtils.Importo("Importo"));
            this.righeI.Bands.Add(this.detailRigheI);
            this.contiI.Bands.AddRange(new Band[] { this.detailContiI, this.righeI });
            this.gruppiI.Bands.AddRange(new Band[] { this.detailGruppiI, this.contiI });
            this.mastriI.Bands.AddRange(new Band[] { this.detailMastriI, this.gruppiI });
            foreach (var elenco in new XtraReportBase[] { this.mastriPC, this.gruppiPC, this.contiPC, this.righePC, this.mastriI, this.gruppiI, this.contiI, this.righeI })
                ReportUtils.Ordina(elenco, "Ordinamento");

            this.ReportFooter = new ReportFooterBand { HeightF = 0 };
            this.xrLabel34 = ReportUtils.Etichetta(this.ReportFooter, 0, 10, 550, testo: "Totale consuntivo");
            this.xrLabel35 = ReportUtils.Etichetta(this.ReportFooter, 550, 10, 100, ReportUtils.Importo("TotaleConsuntivo"));
            this.xrLabel36 = ReportUtils.Etichetta(this.ReportFooter, 0, 35, 650, "[Note]");

            this.PageFooter = new PageFooterBand { HeightF = 40 };
            this.lineFooter = new XRLine { SizeF = new SizeF(650, 4) };
            this.lblInfoPiePagina = ReportUtils.Etichetta(this.PageFooter, 0, 5, 350);
            this.piDataOra = new XRPageInfo { PageInfo = DevExpress.XtraPrinting.PageInfo.DateTime, LocationF = new PointF(350, 5), SizeF = new SizeF(150, 20) };
            this.piNumeriPagina = new XRPageInfo { LocationF = new PointF(500, 5), SizeF = new SizeF(150, 20), TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight };
            this.PageFooter.Controls.AddRange(new XRControl[] { this.lineFooter, this.piDataOra, this.piNumeriPagina });

            this.Bands.AddRange(new Band[] { this.TopMargin, this.mainHeader, this.Detail, this.mastriPC, this.mastriI, this.ReportFooter, this.PageFooter, this.BottomMargin });
            this.DataSource = this.src;
        }
    }
}
