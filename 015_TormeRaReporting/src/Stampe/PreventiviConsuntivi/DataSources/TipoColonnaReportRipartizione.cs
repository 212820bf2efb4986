/*
 * Three column kinds, numbered 0 to 2 by declaration order.
 */
namespace TormeRa.Reporting.Stampe.PreventiviConsuntivi.DataSources
{
    public enum TipoColonnaReportRipartizione
    {
        Tabelle,
        Mastri,
        Conti
    }
}
