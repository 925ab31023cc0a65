// Stand-in for Excel interop's parameterized Worksheet.Range property, which C# reads as
// sheet.Range[cell1, cell2]; C# cannot declare one, so the property returns this indexer.
namespace Microsoft.Office.Interop.Excel
{
    public interface RangeIndexer
    {
        Range this[object Cell1, object Cell2 = null] { get; }
    }
}
