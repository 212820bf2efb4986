/*
 * Kind of invoice due item: deposit (0) or balance (1).
 */
namespace TormeRa.Model.Fatture
{
    public enum TipoScadenzaFattura
    {
        Acconto = 0,
        Saldo = 1,
    }
}
