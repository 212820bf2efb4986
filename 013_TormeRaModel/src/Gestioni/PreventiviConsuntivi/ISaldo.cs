using TormeRa.Model.Gestioni.Intestatari;
namespace TormeRa.Model.Gestioni.PreventiviConsuntivi {
    /// <summary>
    /// One balance of an owner's summary, per balance type and management period. IsTrasferimento
    /// marks a carry-over into the previous balance.
    /// </summary>
    public interface ISaldo {
        TipoSaldo TipoSaldo { get; set; }
        Gestione Gestione { get; set; }
        decimal Importo { get; set; }
        bool IsTrasferimento { get; set; }//mov mett a neg su saldo precedente
    }
}
