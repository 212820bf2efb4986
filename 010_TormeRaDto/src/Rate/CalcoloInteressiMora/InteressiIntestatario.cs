/*
 * Collects, for one IntestatarioUnitaImmobiliare, an amount, whether interest calculation is
 * active, the calculation rows and any warnings; both lists start empty.
 */
using TormeRa.Model.Gestioni.Intestatari;
using System.Collections.Generic;

namespace TormeRa.Dto.Rate.CalcoloInteressiMora
{
    public class InteressiIntestatario
    {
        public IntestatarioUnitaImmobiliare Intestatario { get; set; }
        public decimal Importo { get; set; }
        public bool CalcoloInteressiAttivi { get; set; }

        public List<RigaCalcoloInteressi> RigheCalcolo { get; set; }
        public List<SegnalazioneCalcoloInteressi> Segnalazioni { get; set; }

        public InteressiIntestatario()
        {
            RigheCalcolo = new List<RigaCalcoloInteressi>();
            Segnalazioni = new List<SegnalazioneCalcoloInteressi>();
        }

        /// <summary>
        /// Both read Segnalazioni live, so they track added warnings, and they throw if the list is
        /// replaced with null.
        /// </summary>
        public bool SegnalazioniPresenti => Segnalazioni.Count > 0;
        public int NumeroSegnalazioni => Segnalazioni.Count;
    }
}
