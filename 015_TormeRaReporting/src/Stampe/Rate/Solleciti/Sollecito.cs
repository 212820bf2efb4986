/*
 * Builds a payment reminder addressed to the subject, who is set as both parties of the letter. A
 * header gives condominium, subject and date. The Rate list shows each overdue instalment with
 * amount, paid and residual under its own heading row, and the Versamenti list shows the payments
 * received. The footer shows the reminder's residual with its notes.
 */
using DevExpress.XtraReports.UI;
using TormeRa.Utils;
using System.Collections.Generic;
using TormeRa.Reporting.Stampe.BaseReports;
using TormeRa.Reporting.Stampe.Rate.DataSources;

namespace TormeRa.Reporting.Stampe.Rate.Solleciti
{
    /// <summary>Reminder letter to the subject: overdue instalments, payments received and the residual due.</summary>
    public class Sollecito : SuiteReportDestinatarioSoggetto
    {
        public Sollecito(SollecitoSoggettoDS ds, Model.Gestioni.Solleciti.Sollecito sollecito, bool abilitaSolleciti)
        {
            SetSoggetti(ds.Soggetto, ds.Soggetto);
            DataSource = ds;
            ReportUtils.Riga(this, ReportUtils.Titolo(this, "Sollecito di pagamento"), "[Condominio.Denominazione]", "[Soggetto.Denominazione]", "FormatString('{0:dd/MM/yyyy}', [DataGenerazione])");
            var rate = ReportUtils.Elenco(this, "Rate", "[Gestione]", "FormatString('{0:dd/MM/yyyy}', [DataScadenza])", "[DescrizioneRata]", ReportUtils.Importo("TotaleRata"), ReportUtils.Importo("TotaleVersato"), ReportUtils.Importo("Residuo"));
            ReportUtils.Riga(rate, new ReportHeaderBand(), "'Gestione'", "'Scadenza'", "'Rata'", "'Importo'", "'Versato'", "'Residuo'");
            ReportUtils.Elenco(this, "Versamenti", "FormatString('Versamento del {0:dd/MM/yyyy}', [DataVersamento])", ReportUtils.Importo("Importo"));
            ReportUtils.Riga(this, new ReportFooterBand(), "'Residuo da versare'", ReportUtils.Importo("ResiduoSollecito"), "[Note]");
        }
    }
}
