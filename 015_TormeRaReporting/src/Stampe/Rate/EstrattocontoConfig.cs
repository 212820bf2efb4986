/*
 * Plain holder of two settable print options, with no validation or logic.
 */
using TormeRa.Reporting.PrintConfig;

namespace TormeRa.Reporting.Stampe.Rate
{
    public class EstrattocontoConfig
    {
        public TipoIntestazioneStudio IntestazioneStudio { get; set; }
        public bool VisualizzaLegendaUnitaAPiePagina { get; set; }

        /// <summary>
        /// Sets nothing, so VisualizzaLegendaUnitaAPiePagina starts false and IntestazioneStudio at
        /// its type's default value.
        /// </summary>
        public EstrattocontoConfig()
        {
            
        }
    }
}
