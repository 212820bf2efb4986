/*
 * Maps a result code for an 896 slip to a Stato896 value; any code not listed raises an exception
 * rather than yielding a default.
 */
using System;

namespace TormeRa.Model.TD896 {
    public static class Stato896Utils {
        public static Stato896 Decodifica(string esito896) {
            // Trimming first lets ' 07000 ' match '07000' and give Pagato; a null argument fails
            // here with NullReferenceException.
            esito896 = esito896.Trim().ToLower();

            // Plain string equality, checked in this order, against the five known codes.
            if (esito896.Equals("07006")) {
                return Model.TD896.Stato896.ResoAlCarico;
            } else if (esito896.Equals("07008")) {
                return Model.TD896.Stato896.Richiamato;
            } else if (esito896.Equals("07000")) {
                return Model.TD896.Stato896.Pagato;
            } else if (esito896.Equals("07010")) {
                return Model.TD896.Stato896.Radiato;
            } else if (esito896.Equals("07011")) {
                return Model.TD896.Stato896.PagatoDopoRadiazione;
            }

            // Thrown as a plain Exception whose message holds the trimmed, lowercased code.
            throw new Exception(string.Format("Esito 896 non codificato {0}", esito896));
        }
    }
}
