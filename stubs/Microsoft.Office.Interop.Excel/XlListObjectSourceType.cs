// Stand-in for Excel interop's XlListObjectSourceType (values as Excel defines them).
namespace Microsoft.Office.Interop.Excel
{
    public enum XlListObjectSourceType
    {
        xlSrcRange = 1
    }
}
