// Stand-in for Excel interop's SortFields interface.
namespace Microsoft.Office.Interop.Excel
{
    public interface SortFields
    {
        SortField Add(Range Key, XlSortOn SortOn, XlSortOrder Order, object CustomOrder, object DataOption);
    }
}
