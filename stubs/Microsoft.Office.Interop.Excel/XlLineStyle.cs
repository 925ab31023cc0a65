// Stand-in for Excel interop's XlLineStyle (values as Excel defines them).
namespace Microsoft.Office.Interop.Excel
{
    public enum XlLineStyle
    {
        xlContinuous = 1
    }
}
