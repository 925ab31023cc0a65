// Stand-in for Excel interop's XlCellType (values as Excel defines them).
namespace Microsoft.Office.Interop.Excel
{
    public enum XlCellType
    {
        xlCellTypeFormulas = -4123
    }
}
