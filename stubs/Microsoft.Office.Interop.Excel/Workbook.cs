// Stand-in for Excel interop's Workbook interface.
namespace Microsoft.Office.Interop.Excel
{
    public interface Workbook
    {
        Names Names { get; }

        Sheets Sheets { get; }
    }
}
