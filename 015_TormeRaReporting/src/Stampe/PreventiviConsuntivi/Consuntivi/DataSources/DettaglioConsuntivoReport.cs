/*
 * Two interfaces with identical members, one for the detailed statement report and one for its
 * grid variant. Each exposes the XtraReport together with the description and supplier labels and
 * their maximum sizes.
 */
using DevExpress.XtraReports.UI;

namespace TormeRa.Reporting.Stampe.PreventiviConsuntivi.Consuntivi.DataSources
{
    public interface IDettaglioConsuntivoReport
    {
        XtraReport TheReport { get; }
        int MaxSizeDescrizione { get; }
        int MaxSizeFornitore { get; }
        XRLabel LabelDescrizione { get; }
        XRLabel LabelFornitore { get; }
    }

    public interface IDettaglioConsuntivoGrigliaReport
    {
        XtraReport TheReport { get; }
        int MaxSizeDescrizione { get; }
        int MaxSizeFornitore { get; }
        XRLabel LabelDescrizione { get; }
        XRLabel LabelFornitore { get; }
    }
}
