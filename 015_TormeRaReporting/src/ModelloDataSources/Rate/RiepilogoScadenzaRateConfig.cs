/*
 * Settings holder with no logic: two note strings, a unit filter string and a flag for units in
 * the footer.
 */
namespace TormeRa.Reporting.ModelloDataSources.Rate
{
    public class RiepilogoScadenzaRateConfig
    {
        public string Note { get; set; }
        public string NoteAggiuntive { get; set; }
        public string FilterUnita { get; set; }
        public bool ShowUnitaPiePagina { get; set; }

    }
}
