/*
 * Row kinds of the interest calculation; values start at 1, so default 0 matches no member.
 */
namespace TormeRa.Dto.Rate.CalcoloInteressiMora
{
    public enum TipoRigaCalcoloInteressi
    {
        Rata = 1,
        Versamento = 2,
        Interessi = 3
    }
}
