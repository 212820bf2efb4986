/*
 * Generic contract with two parameterless methods, GetSuccessivo and GetPrecedente, each returning
 * a T.
 */
namespace TormeRa.Interfaces
{
    public interface IBrowser<T>
    {
        T GetSuccessivo();

        T GetPrecedente();
    }
}
