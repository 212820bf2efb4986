/*
 * Cost-sharing criteria with display Descriptions; the implicit values run from Quote at 0 to
 * ProSoggetto at 6.
 */
using System.ComponentModel;


namespace TormeRa.Model.Gestioni
{
    public enum CriterioRiparto
    {
        /// <summary>
        /// At -1, Nessuno is not the default: a field left uninitialised reads as Quote.
        /// </summary>
        [Description("Nessuno")]
    	Nessuno = -1,
        [Description("Quote")]
    	Quote,
        [Description("Lettura Contatori")]
    	LetturaContatori,
        [Description("Pro Intestatario (1 x Intestatario)")]
    	ProIntestatario,
        [Description("Componenti Nucleo Familiare")]
    	ComponentiNucleoFamiliare,
        [Description("Componenti Nucleo Familiare per Piano")]
    	ComponentiNucleoFamiliarePerPiano,
        [Description("Ad Personam")]
        AdPersonam,
        [Description("Pro Soggetto (1 x Soggetto)")]
        ProSoggetto,
    }
}
