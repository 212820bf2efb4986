/*
 * Builds a detailed final-statement report in code and binds it to a DettaglioConsuntivoTABELLADS.
 * For the shared and the individually charged ledgers it nests lists from ledger down to account
 * and expense rows, then adds a grand-total footer. The description and supplier cells of the
 * first expense list are kept and exposed, both directly and through the nested Misure adapter, so
 * the data source can measure texts against their widths.
 */
using DevExpress.XtraReports.UI;
using TormeRa.Utils;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Consuntivi;
using TormeRa.Reporting.PrintConfig;
using TormeRa.Reporting.Stampe.BaseReports;
using TormeRa.Reporting.Stampe.PreventiviConsuntivi.Consuntivi.DataSources;
using Omu.ValueInjecter;

namespace TormeRa.Reporting.Stampe.PreventiviConsuntivi.Consuntivi
{
    /// <summary>Detailed final statement as a grid: one line per expense under its ledger and account.</summary>
    public class DettaglioConsuntivoGriglia : SuiteReport, IDettaglioConsuntivoGrigliaReport
    {
        private readonly XRLabel _descrizione, _fornitore;

        public DettaglioConsuntivoGriglia(Consuntivo consuntivo, DettaglioConsuntivoGrigliaPrintConfig config, bool tabella)
        {
            ReportUtils.Titolo(this, config.Titolo);
            // Each pass builds the ledger, group, account and row levels for one data member, so
            // both lists get the same layout.
            foreach (string mastri in new[] { "PartiComuni", "Personali" })
            {
                var conti = ReportUtils.Elenco(ReportUtils.Elenco(ReportUtils.Elenco(this, mastri, "[Codice]", "[Descrizione]", ReportUtils.Importo("Totale")), "Gruppi", "[Raggruppamento]"),
                    "Conti", "[Codice]", "[Descrizione]", ReportUtils.Importo("Totale"));
                var righe = ReportUtils.Elenco(conti, "Righe", "FormatString('{0:dd/MM/yyyy}', [DataDocumento])", "[Descrizione]", "[Fornitore]", "[Intestatario]", ReportUtils.Importo("Importo"));
                var celle = righe.Bands[BandKind.Detail].Controls;
                // Indexes 1 and 2 follow the order of the expressions passed for the rows. The ??
                // keeps the PartiComuni cells, so the Personali pass never replaces them.
                _descrizione = _descrizione ?? (XRLabel)celle[1];
                _fornitore = _fornitore ?? (XRLabel)celle[2];
            }
            ReportUtils.Riga(this, new ReportFooterBand(), "'Totale consuntivo'", ReportUtils.Importo("TotaleConsuntivo"));
            // InjectFrom copies the same-named properties of config into a fresh
            // DettaglioConsuntivoPrintConfig; the cast is needed because it returns object.
            var dettaglio = (DettaglioConsuntivoPrintConfig)new DettaglioConsuntivoPrintConfig().InjectFrom(config);
            // The data source is created last, once the loop has set the labels whose widths
            // MaxSizeDescrizione and MaxSizeFornitore read.
            DataSource = new DettaglioConsuntivoTABELLADS(consuntivo, dettaglio, new Misure(this), tabella);
        }

        public XtraReport TheReport => this;
        public int MaxSizeDescrizione => _descrizione.Width;
        public int MaxSizeFornitore => _fornitore.Width;
        public XRLabel LabelDescrizione => _descrizione;
        public XRLabel LabelFornitore => _fornitore;

        /// <summary>The grid's own labels, offered to the data source that measures the texts.</summary>
        private class Misure : IDettaglioConsuntivoReport
        {
            private readonly DettaglioConsuntivoGriglia _r;
            public Misure(DettaglioConsuntivoGriglia r) { _r = r; }
            public XtraReport TheReport => _r;
            public int MaxSizeDescrizione => _r.MaxSizeDescrizione;
            public int MaxSizeFornitore => _r.MaxSizeFornitore;
            public XRLabel LabelDescrizione => _r.LabelDescrizione;
            public XRLabel LabelFornitore => _r.LabelFornitore;
        }
    }
}
