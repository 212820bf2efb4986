/*
 * Pairs a Soggetto with two amounts, RateEmesse and ConguaglioRate, and holds no logic of its own.
 */
using TormeRa.Model.Anagrafiche;

namespace TormeRa.Reporting.ModelloDataSources.PreventiviConsuntivi.Consuntivi
{
    public class SituazioneSoggetto
    {
        public Soggetto Soggetto { get; set; }

        public decimal RateEmesse { get; set; }
        public decimal ConguaglioRate { get; set; }
    }
}
