/*
 * Result of an email send attempt. It starts as not sent, with a default message and an empty,
 * non-null error list.
 */
using System.Collections.Generic;

namespace TormeRa.Mail {
    public class RisultatoInvioEmail {
        public RisultatoInvioEmail() {
            Inviata = false;
            Messaggio = "Email non inviata";
            Errori = new List<ErroreInvioEmail>();
        }

        public bool Inviata { get; set; }
        public string Messaggio { get; set; }
        public List<ErroreInvioEmail> Errori { get; set; }
    }
}
