using System.ComponentModel;
using System.Globalization;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.Spreadsheet;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using Microsoft.Office.Interop.Excel;
using Excel = Microsoft.Office.Interop.Excel;

namespace Caltalix.Ucprobe.Controls.Spreadsheet.ViewModel
{
    /// <summary>   View model for spreadsheet. </summary>
    ///
    /// <seealso cref="IControlViewModel"/>
    /// <seealso cref="ISpreadsheetProperties"/>
    public partial class SpreadsheetViewModel : IControlViewModel, ISpreadsheetProperties
    {
        /// <summary> Adds a range horizontal array of structures. </summary>
        /// <param name="symbol">             The symbol. </param>
        /// <param name="rangeMin">           The range minimum. </param>
        /// <param name="rangeMax">           The range maximum. </param>
        /// <param name="worker">             The worker. </param>
        /// <param name="doWorkEventArgs">    The do work event arguments. </param>
        /// <param name="activeCell">         The active cell. </param>
        /// <param name="activeSheet">        The active sheet. </param>
        /// <param name="activeWorkbook">     The active workbook. </param>
        internal void AddRangeHorizontalArrayOfStructures(ProbeSymbol             symbol,
                                                          int                     rangeMin, 
                                                          int                     rangeMax, 
                                                          BackgroundWorker        worker,
                                                          DoWorkEventArgs         doWorkEventArgs,
                                                          Excel.Range             activeCell,
                                                          Excel.Worksheet         activeSheet,
                                                          Excel.Workbook          activeWorkbook)
        {
            // Interactive is turned back on at the end of the method or on a cancel. An exception
            // leaves Excel blocking user input.
            ExcelWrapper.ExcelApplication.Interactive = false; // Disable Excel Application. This will make the worker faster.

            // The symbol name is written as a title in the start cell. The elements begin one row
            // below it.
            activeCell.Value                  = symbol.Name;
            activeCell.Font.Bold              = true;
            activeCell.Font.Size              = 16;

            // Elements start one row below the title and then move across the sheet.
            int activeCellRow       = activeCell.Row + 1;
            int activeCellColumn    = activeCell.Column;
            Excel.Range structureEndCell = null;

            for (int i = rangeMin; i <= rangeMax; i++)
            {
                if (worker.CancellationPending)
                {
                    doWorkEventArgs.Cancel = true;
                    // The title cell is already written, but it has no merge or borders, and the
                    // symbol is not added to AddedSymbols.
                    ExcelWrapper.ExcelApplication.Interactive = true;
                    return;
                }

                var range   = activeSheet.Cells[activeCellRow, activeCellColumn];
                var symb    = symbol.Clone() as ProbeSymbol;

                symb.SetArrayProperties(true, i.ToString(CultureInfo.InvariantCulture));
                symb.IsStruct   = symbol.IsStruct;
                symb.IsPointer  = symbol.IsPointer;

                // Set the data structure symbol in the sub-symbols collection, otherwise it wont show its sub-symbols
                Definitions.SetDataStructureSymbolInSubSymbolsCollection(ref symb, symbol);

                // The result of the as cast and the ref call is checked here. A null element is
                // skipped, but its 4 columns are still reserved.
                if (symb != null)
                    AddStructureFromStartCell(symb, range, activeSheet, activeWorkbook, out structureEndCell, false);

                // Each element gets a block 4 columns wide, whatever its actual width.
                activeCellColumn += 4;

                // Progress is reported per element index, so the reported values run from rangeMin
                // to rangeMax.
                worker.ReportProgress(i);
            }

            var startRange  = activeSheet.Cells[activeCell.Row, activeCell.Column];
            // The title spans from the start column to two columns before the next unused block.
            // Each structure block is 4 columns wide, so with 3 elements starting at column 1 the
            // loop leaves column 13 and the title covers columns 1 to 11. With an empty range it
            // covers columns 1 to -1.
            var lastRange   = activeSheet.Cells[activeCell.Row, (activeCellColumn - 2)];
            var mergeRange  = activeSheet.Range[startRange, lastRange];

            MergeAndCenter(mergeRange);
            SetBorders(mergeRange, XlBorderWeight.xlThick);
            // The original array symbol is recorded once, not each element clone.
            AddedSymbols.Add(symbol);

            ExcelWrapper.ExcelApplication.Interactive = true;
        }

        /// <summary> Adds a range vertical. </summary>
        /// <param name="symbol">             The symbol. </param>
        /// <param name="rangeMin">           The range minimum. </param>
        /// <param name="rangeMax">           The range maximum. </param>
        /// <param name="worker">             The worker. </param>
        /// <param name="doWorkEventArgs">    The do work event arguments. </param>
        /// <param name="activeCell">         The active cell. </param>
        /// <param name="activeSheet">        The active sheet. </param>
        /// <param name="activeWorkbook">     The active workbook. </param>
        internal void AddRangeVertical(ProbeSymbol          symbol,
                                       int                  rangeMin, 
                                       int                  rangeMax,
                                       BackgroundWorker     worker,
                                       DoWorkEventArgs      doWorkEventArgs,
                                       Excel.Range          activeCell,
                                       Excel.Worksheet      activeSheet,
                                       Excel.Workbook       activeWorkbook)
        {
            // Interactive is re-enabled when the loop finishes or is cancelled.
            ExcelWrapper.ExcelApplication.Interactive = false; // Disable Excel Application. This will make the worker faster.

            int activeCellRow     = activeCell.Row;
            int arrayMemberRowNum = 0;
            int activeCellColumn  = activeCell.Column;

            for (int i = rangeMin; i <= rangeMax; i++)
            {
                if (worker.CancellationPending)
                {
                    doWorkEventArgs.Cancel = true;
                    ExcelWrapper.ExcelApplication.Interactive = true;
                    return;
                }

                // Each element goes in the next row down in the same column, so element i lands at
                // the start row plus (i - rangeMin).
                int arrayRow            = (activeCellRow + arrayMemberRowNum);
                int arrayColumn         = activeCellColumn;
                var symbolStartRange    = activeSheet.Cells[arrayRow, arrayColumn] as Excel.Range;

                var symb = symbol.Clone() as ProbeSymbol;
                // The clone is indexed with invariant digits, so the index text does not depend on
                // the user's locale.
                symb.SetArrayProperties(true, i.ToString(CultureInfo.InvariantCulture));

                AddSymbolToSpreadsheet(symb, symbolStartRange, false, false, 
                                       activeSheet, activeWorkbook, false);

                arrayMemberRowNum++;

                worker.ReportProgress(i);
            }

            AddedSymbols.Add(symbol);

            ExcelWrapper.ExcelApplication.Interactive = true;
        }

        /// <summary> Adds a range vertical array of structures. </summary>
        /// <param name="symbol">             The symbol. </param>
        /// <param name="rangeMin">           The range minimum. </param>
        /// <param name="rangeMax">           The range maximum. </param>
        /// <param name="worker">             The worker. </param>
        /// <param name="doWorkEventArgs">    The do work event arguments. </param>
        /// <param name="activeCell">         The active cell. </param>
        /// <param name="activeSheet">        The active sheet. </param>
        /// <param name="activeWorkbook">     The active workbook. </param>
        internal void AddRangeVerticalArrayOfStructures(ProbeSymbol        symbol,
                                                        int                rangeMin, 
                                                        int                rangeMax,
                                                        BackgroundWorker   worker,
                                                        DoWorkEventArgs    doWorkEventArgs,
                                                        Excel.Range        activeCell,
                                                        Excel.Worksheet    activeSheet,
                                                        Excel.Workbook     activeWorkbook)
        {
            ExcelWrapper.ExcelApplication.Interactive = false; // Disable Excel Application. This will make the worker faster.

            // This title cell is merged across three columns once all elements are written.
            activeCell.Value                  = symbol.Name;
            activeCell.Font.Bold              = true;
            activeCell.Font.Size              = 16;

            // The first element starts on the row below the title.
            int activeCellRow    = activeCell.Row + 1;
            int activeCellColumn = activeCell.Column;
            Excel.Range structureEndCell = null;

            for (int i = rangeMin; i <= rangeMax; i++)
            {
                if (worker.CancellationPending)
                {
                    doWorkEventArgs.Cancel = true;
                    ExcelWrapper.ExcelApplication.Interactive = true;
                    return;
                }

                var range   = activeSheet.Cells[activeCellRow, activeCellColumn];
                var symb    = symbol.Clone() as ProbeSymbol;

                symb.SetArrayProperties(true, i.ToString(CultureInfo.InvariantCulture));
                symb.IsStruct   = symbol.IsStruct;
                symb.IsPointer  = symbol.IsPointer;

                // Set the data structure symbol in the sub-symbols collection, otherwise it wont show its sub-symbols
                Definitions.SetDataStructureSymbolInSubSymbolsCollection(ref symb, symbol);

                if (symb != null)
                    AddStructureFromStartCell(symb, range, activeSheet, activeWorkbook, out structureEndCell, false);

                // Each structure block takes its member rows plus two more, so the next element
                // starts below it. For a structure with 5 members starting at row 2, the elements
                // begin at rows 2, 9, 16. The step uses the source symbol's member count, so every
                // element is given the same height.
                activeCellRow += (symbol.StructureMembers.Count + 2);

                worker.ReportProgress(i);
            }

            var startRange  = activeSheet.Cells[activeCell.Row, activeCell.Column];
            // The vertical title always spans three columns from the start column, because the
            // elements are stacked and all share that column. activeCellColumn is never advanced
            // in this method.
            var lastRange   = activeSheet.Cells[activeCell.Row, (activeCellColumn + 2)];
            var mergeRange  = activeSheet.Range[startRange, lastRange];

            MergeAndCenter(mergeRange);
            SetBorders(mergeRange, XlBorderWeight.xlThick);
            AddedSymbols.Add(symbol);

            ExcelWrapper.ExcelApplication.Interactive = true;
        }

        /// <summary> Adds an elements horizontal. </summary>
        /// <param name="symbol">             The symbol. </param>
        /// <param name="elements">           The elements. </param>
        /// <param name="worker">             The worker. </param>
        /// <param name="doWorkEventArgs">    The do work event arguments. </param>
        /// <param name="activeCell">         The active cell. </param>
        /// <param name="activeSheet">        The active sheet. </param>
        /// <param name="activeWorkbook">     The active workbook. </param>
        internal void AddElementsHorizontal(ProbeSymbol          symbol,
                                            string               elements, 
                                            BackgroundWorker     worker,
                                            DoWorkEventArgs      doWorkEventArgs,
                                            Excel.Range          activeCell,
                                            Excel.Worksheet      activeSheet,
                                            Excel.Workbook       activeWorkbook)
        {
            // Interactive is re-enabled whenever the method exits, also on a cancel or a bad entry.
            ExcelWrapper.ExcelApplication.Interactive = false; // Disable Excel Application. This will make the worker faster.
            try
            {
            // Elements are written in the order listed, one column each, duplicates included. So
            // "4,2,4" fills three adjacent columns with elements 4, 2 and 4.
            string[] rangeMembers = elements.Split(',');
            int startColumn     = activeCell.Column;
            int arrayMemberRowNum = 0;
            int startRow         = activeCell.Row;

            foreach (var rangeMember in rangeMembers)
            {
                if (worker.CancellationPending)
                {
                    doWorkEventArgs.Cancel = true;
                    return;
                }

                // int.Parse uses the current culture and throws on an empty or non-numeric entry.
                // For example, "1,,3" or a trailing comma fails partway through, with some
                // elements already written. Spaces around the numbers are accepted.
                int i = int.Parse(rangeMember);

                int arrayRow    = startRow;
                // Entries are laid out by their position in the list, not by their index value,
                // one column per entry to the right.
                int arrayColumn = (startColumn + arrayMemberRowNum);

                var arraySymbolStartRange = activeSheet.Cells[arrayRow, arrayColumn] as Excel.Range;

                var symb = symbol.Clone() as ProbeSymbol;
                symb.SetArrayProperties(true, i.ToString(CultureInfo.InvariantCulture));

                AddSymbolToSpreadsheet(symb, arraySymbolStartRange, false, false, 
                                       activeSheet, activeWorkbook, false);

                arrayMemberRowNum++;

                // The progress value is the element index, not a count or a percentage. It only
                // reads as a percentage when the indices fall between 0 and 100.
                worker.ReportProgress(i);
            }

            // The array symbol is added once, after all the listed elements have been placed.
            AddedSymbols.Add(symbol);
            }
            finally
            {
                ExcelWrapper.ExcelApplication.Interactive = true;
            }
        }
    }
}
