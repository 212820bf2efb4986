/*
 * Filter on unit use: all (the default 0), commercial or residential.
 */
namespace TormeRa.Model.Gestioni.Letture
{
    public enum FiltroUtilizzoUnita
    {
        Tutti = 0,
        Commerciale = 1,
        Abitativo = 2,
    }
}
