/*
 * Two kinds of tax deduction subject, with implicit values 0 and 1.
 */
namespace TormeRa.Model.DetrazioniFiscali
{
    public enum TipologiaSoggettoDetrazioneFiscale
    {
        Amministratore,
        Condomino
    }
}
