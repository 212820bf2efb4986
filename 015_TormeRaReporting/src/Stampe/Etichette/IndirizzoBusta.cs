using DevExpress.XtraReports.UI;
using TormeRa.Utils;
using System.Collections.Generic;

namespace TormeRa.Reporting.Stampe.Etichette
{
    /// <summary>Address labels: one label per item (blank items leave an empty label), with the two note lines.</summary>
    public class IndirizzoBusta : XtraReport
    {
        public IndirizzoBusta(List<EtichettaDS> etichette)
        {
            DataSource = etichette;
            var etichetta = ReportUtils.Riga(this, new DetailBand(), "[Soggetto.Titolo]");
            ReportUtils.Riga(this, etichetta, "[Soggetto.DenominazionePostale]");
            ReportUtils.Riga(this, etichetta, "[Soggetto.IndirizzoPerCorrispondenza.CompletoSingolaLinea]");
            ReportUtils.Riga(this, etichetta, "[NoteRiga1]", "[NoteRiga2]");
        }
    }
}
