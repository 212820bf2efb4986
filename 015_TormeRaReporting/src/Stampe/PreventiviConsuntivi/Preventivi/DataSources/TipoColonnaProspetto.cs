
/*
 * Column kinds for the budget statement: ten members numbered 0 to 9 in declaration order.
 */
namespace TormeRa.Reporting.Stampe.PreventiviConsuntivi.Preventivi.DataSources
{
    public enum TipoColonnaProspetto
    {
        TotalePreventivo,
        SaldoGestionePrecendete,
        TotaleGenerale,
        Versamenti,
        ResiduoDare,
        RataAcconto,
        ResiduoAcconti,
        Credito,
        RataOrdinaria,
        RateSubentro
    }
}
