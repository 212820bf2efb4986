/*
 * Invoice document types numbered 1 to 5; FATTURA is 5, not 1.
 */
namespace TormeRa.Model.Fatture
{
    public enum TipoFattura
    {
        PROFORMA = 1,
        SCONTRINO = 2,
        NOTA_SPESE = 3,
        ALTRO = 4,
        FATTURA = 5
    }
}
