// Stand-in for Excel interop's Application interface.
namespace Microsoft.Office.Interop.Excel
{
    public interface Application
    {
        /// <summary>
        /// False blocks keyboard and mouse input to Excel while the program writes to it.
        /// </summary>
        bool Interactive { get; set; }

        bool DisplayAlerts { get; set; }

        bool Visible { get; set; }

        bool ShowWindowsInTaskbar { get; set; }

        bool ShowStartupDialog { get; set; }

        /// <summary>
        /// The handle of Excel's main window.
        /// </summary>
        int Hwnd { get; }

        Workbooks Workbooks { get; }

        Workbook ActiveWorkbook { get; }

        dynamic ActiveSheet { get; }

        Range ActiveCell { get; }

        void Quit();
    }
}
