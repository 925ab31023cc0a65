// Stand-in for Excel interop's XlReferenceStyle (values as Excel defines them).
namespace Microsoft.Office.Interop.Excel
{
    public enum XlReferenceStyle
    {
        xlA1 = 1
    }
}
