// Stand-in for Excel interop's XlSortOn (values as Excel defines them).
namespace Microsoft.Office.Interop.Excel
{
    public enum XlSortOn
    {
        xlSortOnValues = 0
    }
}
