// Stand-in for Excel interop's Worksheet interface.
namespace Microsoft.Office.Interop.Excel
{
    public interface Worksheet
    {
        Range Cells { get; }

        Range Rows { get; }

        RangeIndexer Range { get; }

        ListObjects ListObjects { get; }
    }
}
