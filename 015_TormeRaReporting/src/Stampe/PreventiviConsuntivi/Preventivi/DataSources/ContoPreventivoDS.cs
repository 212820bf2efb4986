/*
 * Wraps one budget account for the report. Code, description and comment come from the account,
 * and the amount is supplied by the caller. The constructor also loads the account's per-person
 * expenses and totals them by holder into SpeseAdPersonam.
 */
using System.Collections.Generic;
using System.Linq;
using TormeRa.Common;
using TormeRa.Extensions;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Preventivi;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using MoreLinq;

namespace TormeRa.Reporting.Stampe.PreventiviConsuntivi.Preventivi.DataSources
{
    public class ContoPreventivoDS
    {

        public int Codice { get; set; }
        public string Descrizione { get; set; }
        public string Commento { get; set; }
        public decimal Importo { get; set; }
        public Model.Gestioni.PreventiviConsuntivi.Preventivi.ContoPreventivo ContoPreventivo { get; set; }
        public List<SpesaAdPersonamPreventivoDS> SpeseAdPersonam { get; set; }
        public ContoPreventivoDS(Model.Gestioni.PreventiviConsuntivi.Preventivi.ContoPreventivo c, decimal importo)
        {
            SpeseAdPersonam = new List<SpesaAdPersonamPreventivoDS>();

            ContoPreventivo = c;
            Codice = c.Conto.Codice;
            Descrizione = c.Conto.Descrizione;
            Commento = c.Commento;

            // The amount is kept as passed in and is not recomputed from the per-person expenses
            // loaded below.
            Importo = importo;
            using (var session = new UnitOfWork())
            {
                //vogliamo una lista di Intestatari con le loro spese
                var spese = new XPQuery<SpesaAdPersonamPreventivo>(session).Where(x => x.Conto.Id == ContoPreventivo.Id).ToList();
                // Groups by the holder object but sums by matching holder Id over the full list;
                // for example, two expenses of 10 and 5 for one holder give one entry of 15.
                spese.GroupBy(x => x.Intestatario)
                    .Select(x => new { Key = x.Key, Value = spese.Where(s => s.Intestatario.Id == x.Key.Id).Sum(s => s.Importo) })
                    .ForEach(s => SpeseAdPersonam.Add(new SpesaAdPersonamPreventivoDS(s.Key, s.Value)));
            }

        }
    }
}
