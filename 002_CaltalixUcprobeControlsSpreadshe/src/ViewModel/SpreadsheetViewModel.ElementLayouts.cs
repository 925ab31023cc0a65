/*
 * Writes a probe symbol's array elements into the active Excel worksheet from a BackgroundWorker,
 * one element per comma-separated index in the elements string. Each layout method clones the
 * symbol per index, marks the clone as that array element, and hands it to
 * AddStructureFromStartCell or AddSymbolToSpreadsheet at a computed cell. Between elements the
 * worker's CancellationPending flag is checked, and progress is reported per element. The layouts
 * with headers merge, center and border the symbol name above the elements, using MergeAndCenter
 * and SetBorders. Each method adds the parent symbol to AddedSymbols when it reaches the end.
 */
namespace Caltalix.Ucprobe.Controls.Spreadsheet.ViewModel
{
    #region Using Directives

    using System;
    using System.ComponentModel;
    using System.Globalization;
    using System.Reflection;
    using System.Timers;

    using Common;
    using Infrastructure.View.Diagram.Tools.Interfaces;
    using Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.Spreadsheet;
    using Symbols.Common;
    using Symbols.Common.Definition;
    using Microsoft.Win32;
    using Microsoft.Practices.Prism.Commands;
    using Model.Common;
    using System.Windows.Controls;
    using System.Windows;
    using Microsoft.Office.Interop.Excel;

    #endregion

    public partial class SpreadsheetViewModel : IControlViewModel, ISpreadsheetProperties
    {
        #region Constructors

        #endregion // Constructors

        #region Events

        #endregion // Events

        #region Commands

        #endregion // Commands

        #region Loaded Command

        #endregion // Loaded Command

        #region Unloaded Command

        #endregion // Unloaded Command

        #region Double Click Command

        #endregion // Double Click Command

        #region SymbolToAddedToRibbon Command

        #endregion // SymbolToAddedToRibbon Command

        #region Internal and provate methods

        /// <summary>
        /// Lays structure elements side by side. The symbol name goes in the active cell as a bold
        /// 16-point header, and each element's structure starts one row below it, four columns
        /// right of the previous element.
        /// </summary>
        internal void AddElementsHorizontalArrayOfStructures(ProbeSymbol symbol, String elements, BackgroundWorker worker, DoWorkEventArgs doWorkEventArgs, Microsoft.Office.Interop.Excel.Range activeCell, Microsoft.Office.Interop.Excel.Worksheet activeSheet, Microsoft.Office.Interop.Excel.Workbook activeWorkbook)
        {
            // Excel stays locked while this worker writes cells. The Interactive flag is set back
            // to true whenever the method exits, including a cancellation return or an exception.
            ExcelWrapper.ExcelApplication.Interactive = false;
            try
            {
            // Each entry must be an integer. It is parsed at the top of the loop, so a non-numeric
            // entry throws a FormatException partway through; the finally block still restores
            // Interactive.
            String[] elementsList = elements.Split(',');
            activeCell.set_Value(System.Type.Missing, symbol.Name);
            activeCell.Font.Bold = true;
            activeCell.Font.Size = 16;
            int currentRow = activeCell.Row + 1;
            int currentColumn = activeCell.Column;
            Microsoft.Office.Interop.Excel.Range elementRange = null;

            foreach (string element in elementsList)
            {
                // A cancelled run returns before the header is merged and before AddedSymbols.Add.
                // Elements already written stay on the sheet, but the symbol is not recorded.
                if (worker.CancellationPending == true)
                {
                    doWorkEventArgs.Cancel = true;
                    return;
                }
                else
                {

                    int index = Int32.Parse(element);
                    dynamic actualCell = activeSheet.Cells[currentRow, currentColumn];
                    //add the symbol
                    ProbeSymbol arrayElementSymbol = symbol.Clone() as ProbeSymbol;
                    // The index text is formatted with the invariant culture, so the element
                    // subscript does not depend on the user's locale settings.
                    arrayElementSymbol.SetArrayProperties(true, index.ToString(CultureInfo.InvariantCulture));
                    arrayElementSymbol.IsStruct = symbol.IsStruct;
                    arrayElementSymbol.IsPointer = symbol.IsPointer;
                    // The clone is passed by ref and may be replaced here. For that reason the
                    // null check below tests the value after this call, not the clone itself.
                    Infrastructure.Model.Definitions.SetDataStructureSymbolInSubSymbolsCollection(ref arrayElementSymbol, symbol);

                    if (arrayElementSymbol != null)
                    {
                        AddStructureFromStartCell(arrayElementSymbol, actualCell, activeSheet, activeWorkbook, out elementRange, false);
                    }

                    //move pivot to next column
                    currentColumn += 4;
                    // The reported progress value is the element's own index, not a percentage. A
                    // worker that reads it as a percentage sees the index numbers.
                    worker.ReportProgress(index);
                }
            }
            // The header spans from the start column to two columns before the next unused pivot.
            // Example: start column 2 with three elements places them at columns 2, 6 and 10, and
            // leaves currentColumn at 14. The header then covers columns 2 through 12.
            dynamic firstCell = activeSheet.Cells[activeCell.Row, activeCell.Column];
            dynamic lastCell = activeSheet.Cells[activeCell.Row, (currentColumn - 2)];
            dynamic completeRange = activeSheet.Range[firstCell, lastCell];
            MergeAndCenter(completeRange);
            SetBorders(completeRange, XlBorderWeight.xlThick);
            // The symbol is recorded only after every element and the header are written.
            AddedSymbols.Add(symbol);
            }
            finally
            {
                ExcelWrapper.ExcelApplication.Interactive = true;
            }
        }



        /// <summary>
        /// Lists plain array elements down one column, starting at the active cell itself with no
        /// header row. Each element goes through AddSymbolToSpreadsheet.
        /// </summary>
        internal void AddElementsVertical(ProbeSymbol symbol, String elements, BackgroundWorker worker, DoWorkEventArgs doWorkEventArgs, Microsoft.Office.Interop.Excel.Range activeCell, Microsoft.Office.Interop.Excel.Worksheet activeSheet, Microsoft.Office.Interop.Excel.Workbook activeWorkbook)
        {
            ExcelWrapper.ExcelApplication.Interactive = false;
            try
            {
            String[] elementsList = elements.Split(',');
            int i = 0;
            int currentRow = activeCell.Row;
            int currentColumn = activeCell.Column;
            foreach (string element in elementsList)
            {
                if (worker.CancellationPending == true)
                {
                    doWorkEventArgs.Cancel = true;
                    return;
                }
                else
                {
                    int index = Int32.Parse(element);

                    // The post-increment gives one row per element. Example: active row 5 with
                    // elements "0,1,2" writes to rows 5, 6 and 7, whatever the index values are.
                    int actualRow = currentRow + i ++;
                    int actualColumn = currentColumn;

                    Microsoft.Office.Interop.Excel.Range actualCell = activeSheet.Cells[actualRow, actualColumn];

                    ProbeSymbol arrayElementSymbol = symbol.Clone() as ProbeSymbol;
                    arrayElementSymbol.SetArrayProperties(true, index.ToString(CultureInfo.InvariantCulture));
                    AddSymbolToSpreadsheet(arrayElementSymbol, actualCell, false, false, activeSheet, activeWorkbook, false);
                    worker.ReportProgress(index);


                }
            }
            AddedSymbols.Add(symbol);
            }
            finally
            {
                ExcelWrapper.ExcelApplication.Interactive = true;
            }
        }

        /// <summary>
        /// Stacks structure elements vertically under a bold 16-point name header. Each element
        /// block starts below the previous one, separated by the structure's member count plus two
        /// rows.
        /// </summary>
        internal void AddElementsVerticalArrayOfStructures(ProbeSymbol symbol, String elements, BackgroundWorker worker, DoWorkEventArgs doWorkEventArgs, Microsoft.Office.Interop.Excel.Range activeCell, Microsoft.Office.Interop.Excel.Worksheet activeSheet, Microsoft.Office.Interop.Excel.Workbook activeWorkbook)
        {
            ExcelWrapper.ExcelApplication.Interactive = false;
            try
            {
            String[] elementsList = elements.Split(',');
            activeCell.set_Value(System.Type.Missing, symbol.Name);
            activeCell.Font.Bold = true;
            activeCell.Font.Size = 16;
            int currentRow = activeCell.Row + 1;
            int currentColumn = activeCell.Column;
            Microsoft.Office.Interop.Excel.Range elementRange = null;

            foreach (string element in elementsList)
            {
                if (worker.CancellationPending == true)
                {
                    doWorkEventArgs.Cancel = true;
                    return;
                }
                else
                {
                    int index = Int32.Parse(element);
                    dynamic actualCell = activeSheet.Cells[currentRow, currentColumn];
                    //add the symbol
                    ProbeSymbol arrayElementSymbol = symbol.Clone() as ProbeSymbol;
                    arrayElementSymbol.SetArrayProperties(true, index.ToString(CultureInfo.InvariantCulture));
                    arrayElementSymbol.IsStruct = symbol.IsStruct;
                    arrayElementSymbol.IsPointer = symbol.IsPointer;
                    Infrastructure.Model.Definitions.SetDataStructureSymbolInSubSymbolsCollection(ref arrayElementSymbol, symbol);

                    if (arrayElementSymbol != null)
                    {
                        // After this call the pivot moves down by StructureMembers.Count + 2.
                        // Example: with a header at row 4 and a three-member structure, the
                        // elements start at rows 5, 10 and 15.
                        AddStructureFromStartCell(arrayElementSymbol, actualCell, activeSheet, activeWorkbook, out elementRange, false);
                    }

                    //move pivot to next row
                    currentRow += symbol.StructureMembers.Count + 2;
                    worker.ReportProgress(index);


                }
            }
            dynamic firstCell = activeSheet.Cells[activeCell.Row, activeCell.Column];
            // Unlike the horizontal layout, the header here always spans exactly three columns,
            // starting at the active cell, whatever the number of elements.
            dynamic lastCell = activeSheet.Cells[activeCell.Row, (activeCell.Column + 2)];
            dynamic completeRange = activeSheet.Range[firstCell, lastCell];

            MergeAndCenter(completeRange);
            //Default border setting
            SetBorders(completeRange, XlBorderWeight.xlThick);
            AddedSymbols.Add(symbol);
            }
            finally
            {
                ExcelWrapper.ExcelApplication.Interactive = true;
            }
        }

        /// <summary>
        /// Writes the whole array symbol at the active cell in one AddSymbolToSpreadsheet call,
        /// with true as its third argument. The elements and worker arguments are not used, so no
        /// cancellation check or progress report happens.
        /// </summary>
        internal void ConcatenateArray(ProbeSymbol symbol, BackgroundWorker worker, DoWorkEventArgs doWorkEventArgs, Microsoft.Office.Interop.Excel.Range activeCell, Microsoft.Office.Interop.Excel.Worksheet activeSheet, Microsoft.Office.Interop.Excel.Workbook activeWorkbook)
        {
            ExcelWrapper.ExcelApplication.Interactive = false;
            AddSymbolToSpreadsheet(symbol, activeCell, true, false, activeSheet, activeWorkbook, false);
            ExcelWrapper.ExcelApplication.Interactive = true;
        }
        /// <summary>
        /// Draws a continuous line on the four outer edges of the range, then applies the given
        /// weight.
        /// </summary>
        private static void SetBorders(Microsoft.Office.Interop.Excel.Range completeRange, XlBorderWeight borderWeight)
        {
            completeRange.Borders[Microsoft.Office.Interop.Excel.XlBordersIndex.xlEdgeTop].LineStyle = (int)Microsoft.Office.Interop.Excel.XlLineStyle.xlContinuous;
            completeRange.Borders[Microsoft.Office.Interop.Excel.XlBordersIndex.xlEdgeBottom].LineStyle = (int)Microsoft.Office.Interop.Excel.XlLineStyle.xlContinuous;
            completeRange.Borders[Microsoft.Office.Interop.Excel.XlBordersIndex.xlEdgeLeft].LineStyle = (int)Microsoft.Office.Interop.Excel.XlLineStyle.xlContinuous;
            completeRange.Borders[Microsoft.Office.Interop.Excel.XlBordersIndex.xlEdgeRight].LineStyle = (int)Microsoft.Office.Interop.Excel.XlLineStyle.xlContinuous;
            // The weight is set through the whole Borders collection after the line styles, so it
            // takes effect on the edges drawn above.
            completeRange.Borders.Weight = (int)borderWeight;
        }

        /// <summary>
        /// Centers the given range and merges its cells.
        /// </summary>
        /// <param name="rangeToMerge">the range to merge</param>
        public void MergeAndCenter(Microsoft.Office.Interop.Excel.Range rangeToMerge)
        {
        
            // Any exception from the formatting or merge calls is caught and discarded. A failure
            // partway through leaves the range partly formatted, with no error reported to the
            // caller.
            try
            {
                     // Text is centered horizontally but aligned to the bottom vertically.
                     // Wrapping, rotation, indent and shrink-to-fit are reset so the header shows
                     // as a single plain line.
                     rangeToMerge.HorizontalAlignment = Microsoft.Office.Interop.Excel.XlHAlign.xlHAlignCenter;
              rangeToMerge.VerticalAlignment = Microsoft.Office.Interop.Excel.XlVAlign.xlVAlignBottom;
              rangeToMerge.WrapText = false;
              rangeToMerge.Orientation = 0;
              rangeToMerge.AddIndent = false;
              rangeToMerge.IndentLevel = 0;
              rangeToMerge.ShrinkToFit = false;
              rangeToMerge.ReadingOrder = (int)Microsoft.Office.Interop.Excel.Constants.xlContext;
              // Clearing MergeCells first drops any existing merge state before Merge joins the
              // whole range into one cell.
              rangeToMerge.MergeCells = false;
              rangeToMerge.Merge();
            }
            catch
            {
            }
        }


        #endregion // Internal and Private methods
    }
}
