/*
 * Prints the balances carried over by a final statement. The data source is built from the
 * Consuntivo and the print settings. It feeds a title and one flat list over its RegistroSaldi
 * member, where each row shows two descriptions, the balance type and the amount.
 */
using DevExpress.XtraReports.UI;
using TormeRa.Utils;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Consuntivi;
using TormeRa.Reporting.PrintConfig;
using TormeRa.Reporting.Stampe.BaseReports;
using TormeRa.Reporting.Stampe.PreventiviConsuntivi.Consuntivi.DataSources;

namespace TormeRa.Reporting.Stampe.PreventiviConsuntivi.Consuntivi
{
    /// <summary>Balances carried over by the final statement, one line per registered balance.</summary>
    public class RiepilogoTrasferimentoSaldi : SuiteReport
    {
        public RiepilogoTrasferimentoSaldi(Consuntivo consuntivo, GenericPrintConfig config)
        {
            DataSource = new RiepilogoTrasferimentoSaldiDS(consuntivo, config);
            ReportUtils.Titolo(this, config.Titolo);
            ReportUtils.Elenco(this, "RegistroSaldi", "[Descrizione]", "[Descrizione1]", "[TipoSaldo]", ReportUtils.Importo("Importo"));
        }
    }
}
