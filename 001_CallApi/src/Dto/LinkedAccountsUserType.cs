/*
 * Kinds of linked-account user, with None as 0 and therefore the default value.
 */
namespace CallApi.Dto
{
    public enum LinkedAccountsUserType
    {
        None = 0,
        Operatore = 1,
        Fornitore = 2,
        Condomino = 3
    }
}
