/*
 * Declares two enums nested in the partial SpreadsheetViewModel, plus two internal classes that
 * hold plain property bags for it.
 */
using System;
using Microsoft.Office.Interop.Excel;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.Spreadsheet;

namespace Caltalix.Ucprobe.Controls.Spreadsheet.ViewModel
{
    /// <summary>
    /// View model of Spreadsheet control
    /// </summary>
    public partial class SpreadsheetViewModel : IControlViewModel, ISpreadsheetProperties
    {     
        ///<summary>
        ///Type of spreadsheet operation
        ///</summary>
        public enum SpreadsheetType
        {
            Node,
            Screen,
        }
        ///<summary>
        ///Type of option of running 
        ///</summary>
        public enum RunningOption
        {
            Start,
            Stop
        }

    }

    /// <summary>
    /// Holds a single flag that says whether embedded names are used.
    /// </summary>
    class MissingWindowProperties
    {
        internal bool UseEmbeddedNames                          { get; set; }
    }

    /// <summary>
    /// Groups the open Excel workbook, sheet and cell with a probe symbol and a loading flag, so
    /// they can be handled as one object.
    /// </summary>
    class WorkerAsyncProperties
    {
        internal bool IsLoadingProcess { get; set; }
        internal Workbook ActiveWorkbook { get; set; }
        internal Worksheet ActiveSheet { get; set; }
        internal Range ActiveCell { get; set; }
        internal ProbeSymbol Symbol { get; set; }
    }
}
