/*
 * Holds an error code and description, both fixed once the constructor assigns them because their
 * setters are private.
 */
namespace TormeRa.Mail
{
    public class ErroreInvioEmail
    {
        public ErroreInvioEmail(int codice, string descrizione)
        {
            this.Codice = codice;
            this.Descrizione = descrizione;  
        }

        public int Codice { get; private set; }
        public string Descrizione { get; private set; }
    }
}
