/*
 * Merge field kinds by implicit numbering: Simple is 0, Complex 1, Collection 2.
 */
namespace TormeRa.Reporting.ModelloDataSources
{
    public enum MergeFieldType
    {
        Simple,
        Complex,
        Collection,
    }
}
