/*
 * Holds one vote's configuration: a TipoDelibera, a TabellaMillesimale, and two separate
 * TipoMaggioranza thresholds, one for Voti and one for Millesimi.
 */
using TormeRa.Model.Assemblee;
using TormeRa.Model.Gestioni.CriteriRiparto;

namespace TormeRa.Dto.Assemblee
{
    public class ConfigurazioneVotazione
    {
        public TipoDelibera TipoDelibera { get; set; }
        public TabellaMillesimale Tabella { get; set; }
        public TipoMaggioranza Voti { get; set; }
        public TipoMaggioranza Millesimi { get; set; }
    }
}
