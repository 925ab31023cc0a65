// Stand-in for Excel interop's SortField interface.
namespace Microsoft.Office.Interop.Excel
{
    public interface SortField
    {
    }
}
