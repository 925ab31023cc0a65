namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.Spreadsheet
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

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
