/*
 * Types ordinary, extraordinary and heating, with values 0 to 2.
 */
namespace TormeRa.Model.Gestioni
{
    public enum TipoGestione
    {
        Ordinaria = 0,
        Straordinaria = 1,
        Riscaldamento = 2,
    }
}
