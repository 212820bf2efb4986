/*
 * Holds a reference code together with a Gestione and its list of DettaglioRipartizione entries,
 * with no behaviour of its own.
 */
using System.Collections.Generic;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.PreventiviConsuntivi;

namespace TormeRa.Tracciati.AgenziaEntrate.DetrazioniFiscali._2021
{
    internal class DTInfoSpesa
    {
        public string CodiceRiferimento { get; set; }
        public Gestione Gestione { get; set; }
        public List<DettaglioRipartizione> Ripartizioni { get; set; }
    }
}
