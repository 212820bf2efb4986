using System;

namespace TormeRa.Model.Mav
{
    /// <summary>
    /// Maps bank MAV outcome codes to StatoMav.
    /// </summary>
    public static class StatoMavUtils
    {
        /// <summary>
        /// Surrounding whitespace is ignored. A null input throws NullReferenceException, and any
        /// code not listed below throws an Exception carrying the code.
        /// </summary>
        public static StatoMav Decodifica(string esitoMav)
        {
            esitoMav = esitoMav.Trim().ToLower();

            if (esitoMav.Equals("07006"))//MAV non caricato codice cabina errato
                return StatoMav.ResoAlCarico;

            if (esitoMav.Equals("07008"))//MAV richiamato
                return StatoMav.Richiamato;

            if (esitoMav.Equals("07000"))//MAV riconciliato con partita contabile
                return StatoMav.Pagato;

            if (esitoMav.Equals("07010"))//MAV radiato
                return StatoMav.Radiato;

            if (esitoMav.Equals("07011"))//MAV radiato ma pagato
                return StatoMav.PagatoDopoRadiazione;

            throw new Exception($"Esito mav non codificato {esitoMav}");
        }
    }
}
