/*
 * Instalment types declared on one line, with explicit values 0 to 4.
 */
namespace TormeRa.Model.Gestioni
{
    public enum TipoRata
    {
        Ordinaria = 0,   Straordinaria = 1,  Acconto = 2, Dilazione = 3, Conguaglio = 4
    }
}
