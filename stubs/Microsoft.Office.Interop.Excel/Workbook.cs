// Stand-in for Excel interop's Workbook interface.
namespace Microsoft.Office.Interop.Excel
{
    public interface Workbook
    {
        string FullName { get; }

        Names Names { get; }

        Sheets Sheets { get; }

        Sheets Worksheets { get; }

        void Save();

        /// <summary>
        /// Only Filename here; Excel's SaveAs also takes further optional parameters.
        /// </summary>
        void SaveAs(object Filename);

        void SaveCopyAs(object Filename);

        void Close(object SaveChanges);
    }
}
