/*
 * Plain in-memory ISaldo holding a balance type, its Gestione, an amount and a transfer flag, with
 * no persistence.
 */
namespace TormeRa.Model.Gestioni.PreventiviConsuntivi;

public class SaldoTemporaneo : ISaldo
{
    public Intestatari.TipoSaldo TipoSaldo { get; set; }
    public Gestione Gestione { get; set; } = default!;
    public Decimal Importo { get; set; }
    public Boolean IsTrasferimento { get; set; }
}
