using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using Microsoft.Office.Interop.Excel;
using Microsoft.Practices.Prism.Events;
using Caltalix.Ucprobe.Controls.Spreadsheet.Model;
using Caltalix.Ucprobe.Controls.Spreadsheet.Model.Common;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.Spreadsheet;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using Window = System.Windows.Window;

namespace Caltalix.Ucprobe.Controls.Spreadsheet.ViewModel
{
    ///----------------------------------------------------------------------------------------------------
    /// <summary>
    /// Contains all methods and operations related with SpreadsheetControl. 
    /// This will act as Morphology Engine (Transform the symbols received from our command list to Excel specific operations)
    /// </summary>
    ///----------------------------------------------------------------------------------------------------
    public partial class SpreadsheetViewModel : IControlViewModel, ISpreadsheetProperties
    {
        /************************************************************************
        *   PRIVATE METHODS
        ************************************************************************/

        #region PRIVATE METHODS

        /// <summary>
        /// Fills the specified row from left to right starting on the specified start cell
        /// </summary>
        /// <param name="symbol">Symbol that will be used to fill in the row</param>
        /// <param name="startCell">Starting Excel Range where we are going to put the first value</param>
        /// <param name="activeSheet">Active Worksheet where we this structure will be shown</param>
        /// <param name="activeWorkbook">Active workbook where we are going to put this structure</param>
        /// <param name="isLoadingWorkspace"> Determines if we the the call to this method is to load a workspace. </param>
        private void AddStructureFromStartCell(ProbeSymbol symbol, Range startCell, Worksheet activeSheet, Workbook activeWorkbook, out Range endRange, Boolean isLoadingWorkspace)
        {
            // Members start one row below the header row (name, "Value", "Offset"), so the row
            // count begins at 1 and not 0.
            var startRow = 1;

            var rowStartColumn = startCell.Column;
            var rowStartRow = startCell.Row;

            var rootSymbolRange = activeSheet.Cells[rowStartRow, rowStartColumn];
            var symbolValueRange = activeSheet.Cells[rowStartRow, rowStartColumn + 1] as Range;
            var symbolOffsetRange = activeSheet.Cells[rowStartRow, rowStartColumn + 2] as Range;
            if (!isLoadingWorkspace)
            {
                rootSymbolRange.Value = symbol.Name;
                rootSymbolRange.Font.Bold = true;
                symbolValueRange.Value = "Value";
                symbolValueRange.Font.Bold = true;
                // The whole value column is right-aligned first, and then only the header cell is
                // set back to left. Reversing these two lines would make the header right-aligned
                // as well.
                symbolValueRange.EntireColumn.HorizontalAlignment = XlHAlign.xlHAlignRight;
                symbolValueRange.HorizontalAlignment = XlHAlign.xlHAlignLeft;
                symbolOffsetRange.Value = "Offset";
                symbolOffsetRange.Font.Bold = true;
            }

            // rowCount is passed by ref and shared through the recursion, so nested members keep
            // counting rows from where their parent stopped. Offsets are always measured from the
            // root symbol's address.
            AddStructureMembers(startCell, activeSheet, activeWorkbook, symbol, ref startRow, 1, out endRange, symbol.MemoryAddress, isLoadingWorkspace);
            if (!isLoadingWorkspace)
            {
                // The table spans from the root name cell to the last offset cell returned above.
                // If the structure has no members, endRange is the root name cell itself.
                var tableRange = activeSheet.Range[rootSymbolRange, endRange];
                FormatStructureAsTable(symbol, rootSymbolRange, rowStartRow, rowStartColumn, tableRange, symbolOffsetRange);

            }
        }

        /// <summary>
        /// Adds recursively the members of the struture setting it in a good hierarchical way. Moving down the excel row and adding indentations.
        /// </summary>
        /// <param name="startCell">Starting cell from where to write the descriptions</param>
        /// <param name="activeSheet">Active Worksheet where we this structure will be shown</param>
        /// <param name="activeWorkbook">Active workbook where we are going to put this structure</param>
        /// <param name="root">Root symbol wich contains the members of the structure</param>
        /// <param name="rowCount">Row Count used by this structure. Used to return the value out of the recurrsive function</param>
        /// <param name="level">How deep into the symbol hierarchy we are!</param>
        /// <param name="endRange"> Gets the last cell that has been processed </param>
        /// <param name="baseMemoryAddress">Memory address used to calculate the offset</param>
        /// <param name="isLoadingWorkspace"> Determines if we the the call to this method is to load a workspace. </param>
        private void AddStructureMembers(Range startCell, Worksheet activeSheet, Workbook activeWorkbook, ProbeSymbol root, ref int rowCount, int level,
            out Range endRange, uint baseMemoryAddress, Boolean isLoadingWorkspace)
        {
            var rowStartColumn = startCell.Column;
            var rowStartRow = startCell.Row;
            // If the loop never runs, this starting cell is what endRange returns.
            Range lastCell = activeSheet.Cells[rowStartRow, rowStartColumn] as Range;
            foreach (var member in root.StructureMembers)
            {
                var currentRow = rowStartRow + rowCount;
                var currentColumn = rowStartColumn;
                var rootSymbolRange = activeSheet.Cells[currentRow, currentColumn];
                var symbolValueRange = activeSheet.Cells[currentRow, currentColumn + 1];
                var symbolOffsetRange = activeSheet.Cells[currentRow, currentColumn + 2];

                if (!isLoadingWorkspace)
                {
                    rootSymbolRange.Value = member.Name;
                    //Add the indentation
                    rootSymbolRange.InsertIndent(IndentLevelFactor * level);
                }

                AddSymbolToSpreadsheet(member, symbolValueRange, false, isLoadingWorkspace, activeSheet, activeWorkbook, false);
                //Offset
                if (!isLoadingWorkspace)
                {
                    // The offset is relative to the base address handed down from the top-level
                    // call, not to the nested structure's own address. For example, with a base of
                    // 0x20000000 and a member at 0x20000010, the cell shows "0x0010".
                    var memberOffset = member.MemoryAddress - baseMemoryAddress;
                    // X4 pads to at least four hex digits. Offsets of equal width then sort as
                    // text in the same order as their numeric values, and the table sort relies on
                    // that.
                    symbolOffsetRange.Value = "0x" + memberOffset.ToString("X4");
                }
                //Moving on! If there are still more symbols
                lastCell = symbolOffsetRange;
                // This must advance before recursing so that the first nested member lands on the
                // row after its parent.
                rowCount = rowCount + 1;
                // Only plain structures are expanded. Arrays of structures are written as a single
                // row.
                if (member.IsStruct && !member.IsArray)
                {
                    Range nestedEndRange;
                    AddStructureMembers(startCell, activeSheet, activeWorkbook, member, ref rowCount, level + 1, out nestedEndRange, baseMemoryAddress, isLoadingWorkspace);
                    lastCell = activeSheet.Cells[rowStartRow + rowCount - 1, rowStartColumn + 2] as Range;
                }
            }

            endRange = lastCell;
        }

        /// <summary>
        /// Formats the structure range as a table
        /// </summary>
        /// <param name="offsetColumn"> Column that contains the offset of symbols (may need to be removed if we just put names on spreadsheet)</param>
        void FormatStructureAsTable(ProbeSymbol symbol, Range currentCell, Int32 currentRow, Int32 originalColumnIndex, Range completeRange, Range offsetColumn)
        {
            currentCell.EntireColumn.AutoFit();

            // Row and column are part of the name, so the same symbol placed at two different
            // cells gets two distinct table names.
            var structTableName = "Tbl_" + symbol.Name + "_" + currentRow.ToString(CultureInfo.InvariantCulture) + "_" + originalColumnIndex.ToString(CultureInfo.InvariantCulture);
            this.FormatAsTable(completeRange, structTableName, "TableStyleLight1", offsetColumn);
        }

        /// <summary>
        /// Formats a given range as a table to be displayed on the sheet.
        /// </summary>
        /// <param name="SourceRange"> Source range to be changed to a table type </param>
        /// <param name="TableName"> Name of the table that will be used in the table naming process in Excel </param>
        /// <param name="TableStyleName"> Name of the predefined style that will be applied to the table </param>
        public void FormatAsTable(Range SourceRange, string TableName, string TableStyleName, Range offsetColumn)
        {
            try
            {
                // xlYes makes Excel treat the first row of the range as the header row. That is
                // the row written with the symbol name, "Value" and "Offset".
                ListObject newTable = SourceRange.Worksheet.ListObjects.Add(XlListObjectSourceType.xlSrcRange, SourceRange, System.Type.Missing, XlYesNoGuess.xlYes, System.Type.Missing);
                newTable.Name = TableName;
                // Sorting on the offset column orders members by their position in memory, not by
                // the order they were written.
                newTable.Sort.SortFields.Add(offsetColumn, XlSortOn.xlSortOnValues, XlSortOrder.xlAscending, System.Type.Missing, System.Type.Missing);
                newTable.Sort.Apply();
                // The style is applied after the sort, and the table is looked up again by the
                // name assigned above.
                SourceRange.Worksheet.ListObjects[TableName].TableStyle = TableStyleName;
            }
            catch(Exception e)
            {
                // Any failure, such as a duplicate table name, is shown to the user and not
                // rethrown. The cells already written stay on the sheet unformatted.
                MessageBox.Show(e.Message);
            }
        }

        private void AddArraySymbolJustCustomName(ProbeSymbol symbol, Range activeCell, Worksheet activeSheet,
            Workbook activeWorkbook)
        {
            // User input to Excel is blocked while the elements are written. It is turned back on
            // only after the loop finishes.
            ExcelWrapper.ExcelApplication.Interactive = false;
            var arrayLength = symbol.GetArrayTotalLength();

            for (var i = 0; i < arrayLength; i++)
            {
                // Each element works on its own clone, so setting the index never changes the
                // original array symbol.
                var symbolFromArray = symbol.Clone() as ProbeSymbol;
                symbolFromArray.SetArrayProperties(true, i.ToString(CultureInfo.InvariantCulture));
                // Every element is passed the same cell, with the last argument set to true.
                AddSymbolToSpreadsheet(symbolFromArray, activeCell, false, false, activeSheet, activeWorkbook, true);
            }

            ExcelWrapper.ExcelApplication.Interactive = true;
        }

        internal void AddFullHorizontalArray(ProbeSymbol symbol, BackgroundWorker worker, DoWorkEventArgs doWorkEventArgs, Range activeCell,
            Worksheet activeSheet, Workbook activeWorkbook)
        {

            // Input to Excel stays disabled during the load. Every exit path, including
            // cancellation, must turn it back on.
            ExcelWrapper.ExcelApplication.Interactive = false;

            var arrayLength = symbol.GetArrayTotalLength();
            var columnIndex = activeCell.Column;
            var rowIndex = activeCell.Row;

            for (var i = 0; i < arrayLength; i++)
            {

                // Cancellation is checked before each element, so a cancelled load leaves the
                // elements written so far in their cells.
                if (worker.CancellationPending)
                {
                    doWorkEventArgs.Cancel = true;
                    // This re-enables Excel before the early return, because the line at the end
                    // of the method is skipped on cancel.
                    ExcelWrapper.ExcelApplication.Interactive = true;
                    return;
                }

                var currentRow = rowIndex;
                // The row stays fixed and each element moves one column to the right. Element 0
                // goes in the active cell, and element 5 goes five columns to its right.
                var currentColumn = columnIndex + i; //moving on horizontal

                var nextCell = activeSheet.Cells[currentRow, currentColumn] as Range;
                var symbolFromArray = symbol.Clone() as ProbeSymbol;
                symbolFromArray.SetArrayProperties(true, i.ToString(CultureInfo.InvariantCulture));
                AddSymbolToSpreadsheet(symbolFromArray, nextCell, false, false, activeSheet, activeWorkbook, false);
                // Progress is reported as the element index, not as a percentage.
                worker.ReportProgress(i);
            }

            // The array is recorded only after every element has been written. A cancelled load is
            // never added here.
            AddedSymbols.Add(symbol);
            ExcelWrapper.ExcelApplication.Interactive = true;

        }

        private void AddArrayOfStructuresSymbolJustName(ProbeSymbol symbol, Range activeCell, Worksheet activeSheet,
            Workbook activeWorkbook)
        {
            ExcelWrapper.ExcelApplication.Interactive = false;

            var arrayLength = symbol.GetArrayTotalLength();

            for (var i = 0; i < arrayLength; i++)
            {

                var symbolFromArray = symbol.Clone() as ProbeSymbol;
                symbolFromArray.SetArrayProperties(true, i.ToString(CultureInfo.InvariantCulture));
                // The structure and pointer flags are copied from the parent onto each clone
                // before its sub-symbols are set up from the parent symbol.
                symbolFromArray.IsStruct = symbol.IsStruct;
                symbolFromArray.IsPointer = symbol.IsPointer;
                Definitions.SetDataStructureSymbolInSubSymbolsCollection(ref symbolFromArray, symbol);
                // The call above takes the clone by ref, so the clone is checked for null again
                // before it is used.
                if (symbolFromArray != null)
                {
                    AddStructureFromStartCellJustNames(symbolFromArray, activeCell, activeSheet, activeWorkbook);
                }
            }

            ExcelWrapper.ExcelApplication.Interactive = true;
        }

        /// <summary>
        /// Fills the specified row from left to right starting on the specified start cell (Only Symbol names) 
        /// </summary>
        /// <param name="symbol">Symbol that will be used to fill in the row</param>
        /// <param name="startCell">Starting Excel Range where we are going to put the first value</param>
        /// <param name="activeSheet">Active Worksheet where we this structure will be shown</param>
        /// <param name="activeWorkbook">Active workbook where we are going to put this structure</param>
        /// <param name="isLoadingWorkspace"> Determines if we the the call to this method is to load a workspace. </param>
        private void AddStructureFromStartCellJustNames(ProbeSymbol symbol, Range startCell, Worksheet activeSheet, Workbook activeWorkbook, Boolean isLoadingWorkspace = false)
        {
            // This version writes names only, with no header row, offsets or table formatting.
            AddStructureMembersJustName(startCell, activeSheet, activeWorkbook, symbol, isLoadingWorkspace);
        }

        /// <summary>
        /// Adds recursively the members of the structure setting it in a good hierarchical way. Moving down the excel row and adding indentations. (Only Symbol names) 
        /// </summary>
        /// <param name="startCell">Starting Excel Range where we are going to put the first value</param>
        /// <param name="activeSheet">Active Worksheet where we this structure will be shown</param>
        /// <param name="activeWorkbook">Active workbook where we are going to put this structure</param>
        /// <param name="root">Root symbol wich contains the members of the structure</param>
        /// <param name="isLoadingWorkspace"> Determines if we the the call to this method is to load a workspace. </param>
        private void AddStructureMembersJustName(Range startCell, Worksheet activeSheet, Workbook activeWorkbook,
            ProbeSymbol root, bool isLoadingWorkspace)
        {
            foreach (var member in root.StructureMembers)
            {
                // Every member is passed the same start cell, with the last argument set to true.
                // Nested plain structures are expanded depth-first below.
                AddSymbolToSpreadsheet(member, startCell, false, isLoadingWorkspace, activeSheet, activeWorkbook, true);
                if (member.IsStruct && !member.IsArray)
                {
                    AddStructureMembersJustName(startCell, activeSheet, activeWorkbook, member, isLoadingWorkspace);
                }
            }
        }
        #endregion
    }
}
