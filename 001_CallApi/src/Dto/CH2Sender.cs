/*
 * Sender categories with explicit values 1 to 4, so the enum's default value of zero matches no
 * named member.
 */
namespace CallApi.Dto
{
    public enum CH2Sender
    {
        Utente = 1,
        Soggetto = 2, 
        Fornitore = 3, 
        Operatore = 4
    }
}
