// Stand-in for DevExpress.Data's grid-related enums (sort order, summary kind, unbound column type), used by the
// DevExpress WinForms stand-in. Written from how this code uses them.
namespace DevExpress.Data
{
    public enum ColumnSortOrder { None, Ascending, Descending }
    public enum SummaryItemType { Sum, Min, Max, Count, Average, Custom, None }
    public enum UnboundColumnType { Bound, Integer, Decimal, DateTime, String, Boolean, Object }
}
