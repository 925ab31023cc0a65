// Stand-in for Excel interop's XlSortOrder (values as Excel defines them).
namespace Microsoft.Office.Interop.Excel
{
    public enum XlSortOrder
    {
        xlAscending = 1
    }
}
