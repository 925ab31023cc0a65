// Stand-in for Excel interop's XlVAlign (values as Excel defines them).
namespace Microsoft.Office.Interop.Excel
{
    public enum XlVAlign
    {
        xlVAlignBottom = -4107
    }
}
