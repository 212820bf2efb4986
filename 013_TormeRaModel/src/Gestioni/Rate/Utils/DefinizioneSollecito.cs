/*
 * Data holder grouping a Soggetto, a unit code, Rata items and IntestatarioUnitaImmobiliare
 * entries; no logic links them.
 */
using System.Collections.Generic;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Gestioni.Intestatari;

namespace TormeRa.Model.Gestioni.Rate.Utils
{
    public class DefinizioneSollecito
    {
        public Soggetto Soggetto { get; set; }

        public string CodiceUnita { get; set; }

        public List<Rata> Rate { get; set; }

        public List<IntestatarioUnitaImmobiliare> Intestatari { get; set; }
    }
}
