// Stand-in for Excel interop's XlBorderWeight (values as Excel defines them).
namespace Microsoft.Office.Interop.Excel
{
    public enum XlBorderWeight
    {
        xlThick = 4
    }
}
