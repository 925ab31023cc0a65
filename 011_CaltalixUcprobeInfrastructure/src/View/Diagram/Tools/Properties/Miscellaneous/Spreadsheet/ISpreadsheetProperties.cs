namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.Spreadsheet
{

    /// <summary>
    /// The properties and actions a spreadsheet offers in its properties panel.
    /// </summary>
    public interface ISpreadsheetProperties
    {
        void Export();
        void HideExcelWindow();
        void Import();
        string SpreadsheetName { get; set; }
    }
}
