/*
 * Copies live values of array, structure and array-of-structure symbols from a controller update
 * into cells of the symbol-definitions Excel sheet. Each method looks up the spreadsheet cells
 * bound to the update's symbol and turns each one into a Range by row and column. A cell is
 * written only when it is empty or its text differs from the new value. Array elements and
 * array-of-structure elements go to per-element helpers, while structure members are cut out of
 * the update's byte buffer by address offset.
 */
using System;
using System.Linq;
using System.Text;
using Caltalix.Ucprobe.Controls.Spreadsheet.Model.Common;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.Spreadsheet;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using Microsoft.Office.Interop.Excel;
using Microsoft.Win32;
using Microsoft.Practices.Prism.Commands;


namespace Caltalix.Ucprobe.Controls.Spreadsheet.ViewModel
{
    public partial class SpreadsheetViewModel : IControlViewModel, ISpreadsheetProperties
    {
        /// <summary>
        ///     Update an arrray symbol
        /// </summary>
        /// <param name="update">Controller update</param>
        private void UpdateArraySymbol(ControlUpdate update)
        {
            // The cells are materialised into a list so they can be counted and then enumerated
            // again.
            var cellsToUpdate = FindSpreadsheetCells(update.Symbol).ToList();

            // A single bound cell shows the whole array as one value. With zero cells nothing
            // happens, and with several cells each one is handled as an element.
            if(cellsToUpdate.Count() == 1)
            {
                // Char arrays replace the update's formatted value with text built from the raw
                // bytes.
                if (update.Symbol.DataType.Contains("char"))
                {
                    StringBuilder stringBuilder = new StringBuilder();
                    int firstCar = 0;
                    // Example: bytes 65, 0, 66 give "A B", because a zero after the first byte
                    // becomes a space and reading continues.
                    foreach (byte valueByte in update.Value)
                    {
                        if (valueByte != 0)
                        {
                            stringBuilder.Append(Convert.ToChar(valueByte));
                        }
                        else
                        {
                            // A zero in the first byte means an empty string, so the builder is
                            // cleared and the loop stops.
                            if (firstCar == 0)
                            {
                                stringBuilder.Clear();
                                break;
                            }

                            stringBuilder.Append(' ');
                        }

                        firstCar++;
                    }

                    update.FormattedValue = stringBuilder.ToString();
                }

                foreach (SpreadsheetCell spreadsheetCell in cellsToUpdate)
                {
                    Range range = ExcelWrapper.SymbolsDefinitionsSheet.Cells[
                        spreadsheetCell.CellToUpdate.Row, spreadsheetCell.CellToUpdate.Column];

                    // An empty cell is always written, and a filled cell only when its text
                    // differs, so an unchanged value leaves the cell untouched.
                    if (range.Value == null)
                    {
                        range.Value = update.FormattedValue;
                    }
                    else
                    {
                        if ((range.Value.ToString()).Equals(update.FormattedValue.ToString()) == false)
                        {
                            range.Value = update.FormattedValue;
                        }
                    }
                }
            }
            else
            {
                foreach (SpreadsheetCell spreadsheetCell in cellsToUpdate)
                {
                    Range range = ExcelWrapper.SymbolsDefinitionsSheet.Cells[
                        spreadsheetCell.CellToUpdate.Row, spreadsheetCell.CellToUpdate.Column];

                    ProbeSymbol symbol = spreadsheetCell.Symbol;

                    // Cells whose symbol is not an array element are skipped.
                    if (symbol.IsAnArrayElement)
                    {
                        UpdateArrayElement(update, symbol, range, spreadsheetCell);
                    }
                }
            }
        }
        /// <summary>
        ///     Update a structure symbol
        /// </summary>
        /// <param name="update">Controller update</param>
        private void UpdateStructureSymbol(ControlUpdate update)
        {
            var cellsToUpdate = FindSpreadsheetCells(update.Symbol);

            if (cellsToUpdate != null)
            {
                foreach (var spreadsheetCell in cellsToUpdate)
                {
                    Range range = ExcelWrapper.SymbolsDefinitionsSheet.Cells[
                        spreadsheetCell.CellToUpdate.Row, spreadsheetCell.CellToUpdate.Column];

                    int symbolSize = spreadsheetCell.Symbol.SizeInBytes2;
                    // The member's offset into the structure's bytes. For example, a structure at
                    // 0x2000 with a 4-byte member at 0x2004 gives offset 4, so bytes 4 to 7 are
                    // copied.
                    uint offset = spreadsheetCell.Symbol.MemoryAddress - update.Symbol.MemoryAddress;

                    // The uint offset plus the int size is computed as a long, so it cannot wrap.
                    // A member whose bytes would run past the buffer, including one whose address
                    // lies below the structure's, is not updated.
                    if ((offset + symbolSize) <= update.Value.Length)
                    {
                        byte[] memberBytes = new byte[symbolSize];

                        Array.Copy(update.Value, offset, memberBytes, 0, symbolSize);

                        // The member's own bytes are formatted for its cell before the same
                        // write-if-changed comparison.
                        object newvalue = GetUpdatedFormattedValue(memberBytes, spreadsheetCell);

                        if (range.Value == null)
                        {
                            range.Value = newvalue;
                        }
                        else
                        {
                            if ((range.Value.ToString()).Equals(newvalue.ToString()) == false)
                            {
                                range.Value = newvalue;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Update a array of structures symbol
        /// </summary>
        /// <param name="update">controller update</param>
        private void UpdateArrayOfStructuresSymbol(ControlUpdate update)
        {
            var cellsToUpdate = FindSpreadsheetCells(update.Symbol).ToList();

            foreach (SpreadsheetCell spreadsheetCell in cellsToUpdate)
            {
                Range range = ExcelWrapper.SymbolsDefinitionsSheet.Cells[spreadsheetCell.CellToUpdate.Row, spreadsheetCell.CellToUpdate.Column];

                ProbeSymbol symbol = spreadsheetCell.Symbol;

                // Each array element of an array of structures is passed to the per-element
                // structure helper, and other cells are ignored.
                if (symbol.IsAnArrayElement)
                {
                    UpdateArrayStructElement(update, symbol, range, spreadsheetCell);
                }
            }
        }
    }
}
