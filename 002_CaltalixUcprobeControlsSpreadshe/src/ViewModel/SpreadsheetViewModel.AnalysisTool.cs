/*
 * Fills an Excel worksheet with one entry per element of an array probe symbol, running on a
 * BackgroundWorker. Each method clones the symbol and marks the clone as an array element, using
 * the index as an invariant-culture string. It then hands the clone to AddStructureFromStartCell
 * or AddSymbolToSpreadsheet at a computed cell. Excel interactivity is switched off for the loop
 * and switched back on at the end or on cancellation, which is checked before every element. The
 * original symbol goes into AddedSymbols only when its loop finishes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using Microsoft.Office.Interop.Excel;
using Caltalix.Ucprobe.Controls.Spreadsheet.Model.Common;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using ExcelApplication = Microsoft.Office.Interop.Excel.Application;

namespace Caltalix.Ucprobe.Controls.Spreadsheet.ViewModel
{
    public partial class SpreadsheetViewModel
    {
        #region Methods
        /// <summary>
        /// Writes the symbol name as a bold title in the active cell. Each element's structure is
        /// then laid out one row below, starting at the active column and moving four columns right
        /// per element. The title is finally merged and bordered across the columns used.
        /// </summary>
        internal void AddFullHorizontalArrayOfStructures(ProbeSymbol symbol, BackgroundWorker worker, DoWorkEventArgs doWorkEventArgs, Range activeCell, Worksheet activeSheet, Workbook activeWorkbook)
        {
            // Excel input is blocked while cells are written and is turned back on when the loop
            // runs to the end or the work is cancelled.
            ExcelWrapper.ExcelApplication.Interactive = false;
            // The element count drives the loop; with a count of zero the title is still written
            // and merged.
            int iLengthOfArray = symbol.GetArrayTotalLength();

            //Add name of structure
            activeCell.Value = symbol.Name;
            activeCell.Font.Bold = true;
            activeCell.Font.Size = 16;

            int iRow = activeCell.Row + 1;
            int iColumn = activeCell.Column;
            for (int i = 0; i < iLengthOfArray; i++)
            {
                // A cancelled run returns before AddedSymbols is updated, so elements already
                // written stay on the sheet but the symbol is not recorded.
                if (worker.CancellationPending)
                {
                    doWorkEventArgs.Cancel = true;
                    ExcelWrapper.ExcelApplication.Interactive = true;
                    return;
                }

                var cell = activeSheet.Cells[iRow, iColumn];
                // If the clone is not a ProbeSymbol it is skipped, but the column still advances
                // and progress is still reported, which leaves a gap.
                var clonedSymbol = symbol.Clone() as ProbeSymbol;
                if (clonedSymbol != null)
                {
                    // Invariant culture keeps the index digits the same under every locale.
                    clonedSymbol.SetArrayProperties(true, i.ToString(CultureInfo.InvariantCulture));

                    //Set Data Structure info so a decision can be made to add Data Local or Address field
                    clonedSymbol.IsStruct = symbol.IsStruct;
                    clonedSymbol.IsPointer = symbol.IsPointer;
                    // Passed by ref, so the clone variable may be replaced with a different
                    // instance before it is placed.
                    Infrastructure.Model.Definitions.SetDataStructureSymbolInSubSymbolsCollection(ref clonedSymbol, symbol);
                }

                if (clonedSymbol != null)
                {
                    Range cellGeneratedLocation;
                    AddStructureFromStartCell(clonedSymbol, cell, activeSheet, activeWorkbook, out cellGeneratedLocation, false);
                }
                // Fixed four-column stride per element structure.
                iColumn += 4;

                // Progress is reported as the element index, not as a percentage.
                worker.ReportProgress(i);
            }

            //merge and center name of structure
            var startCell = activeSheet.Cells[activeCell.Row, activeCell.Column];
            // After n elements iColumn is start + 4n, so the title spans start to start + 4n - 2.
            // For 3 elements from column 2, elements sit at columns 2, 6 and 10, and the title
            // spans columns 2 to 12.
            var endCell = activeSheet.Cells[activeCell.Row, iColumn - 2];
            dynamic merge = activeSheet.Range[startCell, endCell];
            MergeAndCenter(merge);

            //Set borders
            SetBorders(merge, XlBorderWeight.xlThick);

            AddedSymbols.Add(symbol);
            ExcelWrapper.ExcelApplication.Interactive = true;
        }

        /// <summary>
        /// Places element i directly at row activeRow + i in the active column, with no title row.
        /// </summary>
        internal void AddFullVerticalArray(ProbeSymbol symbol, BackgroundWorker worker, DoWorkEventArgs doWorkEventArgs, Range activeCell, Worksheet activeSheet, Workbook activeWorkbook)
        {
            ExcelWrapper.ExcelApplication.Interactive = false;
            int iLengthOfArray = symbol.GetArrayTotalLength();
            int iRow = activeCell.Row;
            int iColumn = activeCell.Column;

            for (int i = 0; i < iLengthOfArray; i++)
            {
                if (worker.CancellationPending)
                {
                    doWorkEventArgs.Cancel = true;
                    ExcelWrapper.ExcelApplication.Interactive = true;
                    return;
                }

                int currentRow = iRow + i;
                int currentColumn = iColumn;

                Range cell = activeSheet.Cells[currentRow, currentColumn];
                var clonedSymbol = symbol.Clone() as ProbeSymbol;
                if (clonedSymbol != null)
                {
                    clonedSymbol.SetArrayProperties(true, i.ToString(CultureInfo.InvariantCulture));
                    // The clone is placed only when the cast succeeds; the row for a failed clone
                    // is left empty.
                    AddSymbolToSpreadsheet(clonedSymbol, cell, false, false, activeSheet, activeWorkbook, false);
                }


                worker.ReportProgress(i);
            }

            AddedSymbols.Add(symbol);
            ExcelWrapper.ExcelApplication.Interactive = true;
        }

        /// <summary>
        /// Same as the horizontal form, but elements are stacked downward. Each element takes
        /// StructureMembers.Count + 2 rows, so with 3 members element 0 starts at row r + 1 and
        /// element 1 at row r + 6.
        /// </summary>
        internal void AddFullVerticalArrayOfStructures(ProbeSymbol symbol, BackgroundWorker worker, DoWorkEventArgs doWorkEventArgs, Range activeCell, Worksheet activeSheet, Workbook activeWorkbook)
        {
            ExcelWrapper.ExcelApplication.Interactive = false;
            int iLengthOfArray = symbol.GetArrayTotalLength();

            //Add name of structure
            activeCell.Value = symbol.Name;
            activeCell.Font.Bold = true;
            activeCell.Font.Size = 16;

            int iRow = activeCell.Row + 1;
            int iColumn = activeCell.Column;
            for (int i = 0; i < iLengthOfArray; i++)
            {
                if (worker.CancellationPending)
                {
                    doWorkEventArgs.Cancel = true;
                    ExcelWrapper.ExcelApplication.Interactive = true;
                    return;
                }

                var cell = activeSheet.Cells[iRow, iColumn];
                var clonedSymbol = symbol.Clone() as ProbeSymbol;
                if (clonedSymbol != null)
                {
                    clonedSymbol.SetArrayProperties(true, i.ToString(CultureInfo.InvariantCulture));

                    //Set Data Structure info so a decision can be made to add Data Local or Address field
                    clonedSymbol.IsStruct = symbol.IsStruct;
                    clonedSymbol.IsPointer = symbol.IsPointer;
                    Infrastructure.Model.Definitions.SetDataStructureSymbolInSubSymbolsCollection(ref clonedSymbol, symbol);
                }

                if (clonedSymbol != null)
                {
                    Range cellGeneratedLocation;
                    AddStructureFromStartCell(clonedSymbol, cell, activeSheet, activeWorkbook, out cellGeneratedLocation, false);
                }
                // The stride comes from the original symbol's member count, so every element is
                // assumed to have the same height.
                iRow += symbol.StructureMembers.Count + 2;

                worker.ReportProgress(i);
            }

            //merge and center name of structure
            var startCell = activeSheet.Cells[activeCell.Row, activeCell.Column];
            // The title merge always covers the active column and the two to its right, whatever
            // the array length.
            var endCell = activeSheet.Cells[activeCell.Row, iColumn + 2];
            dynamic merge = activeSheet.Range[startCell, endCell];
            MergeAndCenter(merge);

            //Set borders
            SetBorders(merge, XlBorderWeight.xlThick);

            AddedSymbols.Add(symbol);
            ExcelWrapper.ExcelApplication.Interactive = true;
        }

        /// <summary>
        /// Writes indices rangeMin to rangeMax inclusive into consecutive columns, starting at the
        /// active cell's column. For 5..7 they land in columns c, c+1 and c+2. If rangeMin exceeds
        /// rangeMax, nothing is written but the symbol is still recorded.
        /// </summary>
        internal void AddRangeHorizontal(ProbeSymbol symbol, int rangeMin, int rangeMax, BackgroundWorker worker, DoWorkEventArgs doWorkEventArgs, 
            Range activeCell, Worksheet activeSheet, Workbook activeWorkbook)
        {
            ExcelWrapper.ExcelApplication.Interactive = false;
            int iColumn = activeCell.Column;
            int iRange = 0;
            int iRow = activeCell.Row;

            for (int i = rangeMin; i <= rangeMax; i++)
            {
                if (worker.CancellationPending)
                {
                    doWorkEventArgs.Cancel = true;
                    ExcelWrapper.ExcelApplication.Interactive = true;
                    return;
                }

                int currentRow = iRow;
                // iRange, not i, gives the column offset, so the first written index always lands
                // in the active column.
                int currentColumn = iColumn + iRange;

                Range cell = activeSheet.Cells[currentRow, currentColumn];
                var clonedSymbol = symbol.Clone() as ProbeSymbol;
                if (clonedSymbol != null)
                {
                    clonedSymbol.SetArrayProperties(true, i.ToString(CultureInfo.InvariantCulture));
                    AddSymbolToSpreadsheet(clonedSymbol, cell, false, false, activeSheet, activeWorkbook, false);
                }
                iRange++;
                // The reported value is the array index, so it starts at rangeMin rather than
                // zero.
                worker.ReportProgress(i);
            }

            AddedSymbols.Add(symbol);
            ExcelWrapper.ExcelApplication.Interactive = true;
        }
        #endregion
    }
}
