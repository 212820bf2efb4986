using System.Linq;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Preventivi;
using TormeRa.Reporting.Stampe.BaseReports;
using TormeRa.Reporting.Stampe.PreventiviConsuntivi.Preventivi.DataSources;

namespace TormeRa.Reporting.Stampe.PreventiviConsuntivi.Preventivi
{
    /// <summary>Budget by allocation table: the shared ledgers under their table, then the per-person ledgers, then the grand total.</summary>
    public class PreventivoContixTabella : SuiteReport
    {
        public PreventivoContixTabella(Preventivo preventivo, PreventivoContiPrintConfig config)
        {
            var ds = new ReportContixTabellaDS(preventivo, config.MastriAZero, config.ContiAZero, PreventivoConti.Intestatari(preventivo, config.AccorpamentoPerRuolo));
            DataSource = ds;
            PreventivoConti.Layout(this, config, ds.Mastri.Sum(m => m.Importo) + ds.Personali.Sum(p => p.Conti.Sum(c => c.Importo)), true);
        }
    }
}
