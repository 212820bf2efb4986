/*
 * Pairs a Gestione with its TotaleSpese; unlike its neighbours, it registers no merge fields.
 */
using TormeRa.Model.Gestioni;

namespace TormeRa.Reporting.ModelloDataSources.DetrazioniFiscaliObsoleto
{
    public class SpeseGestione
    {
        public Gestione Gestione { get; set; }
        public decimal TotaleSpese { get; set; }
    }
}
