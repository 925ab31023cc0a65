/*
 * Pushes live memory values from probe updates into Excel cells, and adds probe symbols to the
 * spreadsheet. On the update side, the bytes of one element are cut out of a larger update buffer
 * by address offset. GetUpdatedFormattedValue turns them into text from the cell symbol's type and
 * flags, and the Excel range is written only when its text differs. On the adding side, a whole
 * file symbol is walked through its compile units to each child. Each child goes, by its struct
 * and array flags, to the simple, array, array-of-structs or structure handler, and most of these
 * end in AddSymbolToSpreadsheet. AddCompileUnitsymbol stores the background worker and sets
 * _isWorkerInUse, so that later AddSymbolToSpreadsheet calls report progress.
 */
namespace Caltalix.Ucprobe.Controls.Spreadsheet.ViewModel {
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Reflection;
    using System.Text.RegularExpressions;
    using System.Windows;
    using Caltalix.Ucprobe.Controls.Spreadsheet.Model.Common;
    using Caltalix.Ucprobe.Infrastructure.Model;
    using Caltalix.Ucprobe.Infrastructure.Model.Common;
    using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools;
    using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
    using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.Spreadsheet;
    using Caltalix.Ucprobe.Symbols.Common.Definition;
    using Microsoft.Office.Interop.Excel;
    using Microsoft.Win32;

    public partial class SpreadsheetViewModel : IControlViewModel, ISpreadsheetProperties {

        /// <summary>
        /// Writes one array element from an update that carries the bytes of the enclosing symbol.
        /// The element's slice is found by address difference. For example, an update at 0x2000 and
        /// a 4-byte element at 0x2008 give startIndex 8, which needs at least 12 bytes in
        /// update.Value, and bytes 8 to 11 are copied.
        /// </summary>
        private void UpdateArrayElement(ControlUpdate update, ProbeSymbol currentSymbol, Range rangeToUpdate, SpreadsheetCell spreadsheetCell)
        {
            string currentIndex = currentSymbol.ElementIndex;
            int parsedIndex;
            bool success = int.TryParse(currentIndex, out parsedIndex);
            // Only an element index that parses as a non-negative integer goes on; a non-numeric
            // or negative index leaves the cell untouched.
            if (success && parsedIndex >= 0)
            {
                int sizeInBytes = currentSymbol.SizeInBytes2;

                uint initialAddress = update.Symbol.MemoryAddress;
                uint realAddress = currentSymbol.MemoryAddress;

                // The unsigned subtraction assumes the element lies at or after the update's base
                // address. The sum below is computed as a long, so an element that would run past
                // the buffer end is skipped rather than partly copied.
                uint startIndex = realAddress - initialAddress;
                if(startIndex + sizeInBytes <= update.Value.Length)
                {
                    var data = new byte[sizeInBytes];
                    Array.Copy(update.Value, startIndex, data, 0, sizeInBytes);
                    var formatedValue = GetUpdatedFormattedValue(data, spreadsheetCell);

                    // An empty cell reads as null and is written directly, because ToString cannot
                    // be called on it. Otherwise the old and new values are compared as strings,
                    // so Excel is written only when the shown text actually changes.
                    if (rangeToUpdate.Value == null)
                    {
                        rangeToUpdate.set_Value(Missing.Value, formatedValue);
                    }
                    else
                    {
                        if (rangeToUpdate.Value.ToString().Equals(formatedValue.ToString()) == false)
                        {
                            rangeToUpdate.set_Value(Missing.Value, formatedValue);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same slicing, bounds check and write-on-change as UpdateArrayElement, used for elements
        /// inside arrays of structs. Formatting still follows the type of spreadsheetCell's symbol,
        /// not of currentSymbol.
        /// </summary>
        private void UpdateArrayStructElement(ControlUpdate update, ProbeSymbol currentSymbol, Range rangeToUpdate, SpreadsheetCell spreadsheetCell)
        {
            string currentIndex = currentSymbol.ElementIndex;
            int parsedIndex;
            bool success = int.TryParse(currentIndex, out parsedIndex);
            if (success && parsedIndex >= 0)
            {
                int sizeInBytes = currentSymbol.SizeInBytes2;

                uint initialAddress = update.Symbol.MemoryAddress;
                uint realAddress = currentSymbol.MemoryAddress;

                uint startIndex = realAddress - initialAddress;
                if(startIndex + sizeInBytes <= update.Value.Length)
                {
                    var data = new byte[sizeInBytes];
                    Array.Copy(update.Value, startIndex, data, 0, sizeInBytes);
                    var formatedValue = GetUpdatedFormattedValue(data, spreadsheetCell);

                    if (rangeToUpdate.Value == null)
                    {
                        rangeToUpdate.set_Value(Missing.Value, formatedValue);
                    }
                    else
                    {
                        if (rangeToUpdate.Value.ToString().Equals(formatedValue.ToString()) == false)
                        {
                            rangeToUpdate.set_Value(Missing.Value, formatedValue);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the display text for raw bytes, chosen from the cell symbol's IsStruct, IsArray
        /// and DataType. The result is an empty string when DataValue is null or when no branch
        /// sets a value.
        /// </summary>
        private object GetUpdatedFormattedValue(byte[] DataValue, SpreadsheetCell spreadsheetCell)
        {
            var newValue = string.Empty;
            var currentDataType = spreadsheetCell.Symbol.DataType;
            var sizeInBytes = spreadsheetCell.Symbol.SizeInBytes;
            var cellSymbol = spreadsheetCell.Symbol;

            if (DataValue != null)
            {
                // For scalars the type name is trimmed of spaces and lowercased before matching,
                // so the branch order matters. "unsigned char" is caught before the general
                // "unsigned" test, and for example " Unsigned Int" becomes "unsigned int" and is
                // shown as unsigned hex before the "int" test is reached.
                if (spreadsheetCell.Symbol.IsStruct == false && spreadsheetCell.Symbol.IsArray == false)
                {
                    currentDataType = currentDataType.Trim(new char[] { ' ' }).ToLower();

                    // A signed char is formatted only when the symbol is exactly one byte, so byte
                    // 0xFF gives "-1". Any other size leaves the result empty.
                    if (currentDataType.Equals("signed char"))
                    {
                        if (sizeInBytes == 1)
                        {
                            newValue = unchecked((sbyte)DataValue[0]).ToString(CultureInfo.InvariantCulture);
                        }
                    }
                    else if (currentDataType.Equals("unsigned char") || currentDataType.Equals("char"))
                    {
                        if (currentDataType.Equals("unsigned char"))
                        {
                            var ucValue = CommonTools.ByteToUnsignedInt(DataValue, sizeInBytes);
                            newValue = Definitions.GetFormattedValue(Definitions.Format.HexadecimalUpperCase0X, ucValue) as string;
                        }
                        else
                        {
                            // A plain char decodes all bytes as ASCII, then CleanInput strips it
                            // and single quotes are added, so byte 0x41 gives "'A'".
                            newValue = System.Text.Encoding.ASCII.GetString(DataValue);

                            if (currentDataType.Equals("char"))
                            {
                                newValue = CleanInput(newValue);
                                newValue = "'" + newValue + "'";
                            }
                        }
                    }
                    else if (currentDataType.Contains("unsigned"))
                    {
                        // Unsigned types of any width are read as an unsigned integer of
                        // sizeInBytes bytes and shown in upper-case hex with a 0X prefix.
                        var uiValue = CommonTools.ByteToUnsignedInt(DataValue, sizeInBytes);
                        newValue = Definitions.GetFormattedValue(Definitions.Format.HexadecimalUpperCase0X, uiValue) as string;
                    }
                    else if (currentDataType.Contains("int"))
                    {
                        // Signed integer type names are read as a long of sizeInBytes bytes and
                        // shown in the same hex format as the unsigned ones.
                        var iValue = CommonTools.ByteToLongInt(DataValue, sizeInBytes);
                        newValue = Definitions.GetFormattedValue(Definitions.Format.HexadecimalUpperCase0X, iValue) as string;
                    }
                    else if (currentDataType.Contains("float"))
                    {
                        // Float and double both go through ByteToDouble with the symbol's byte
                        // size, which is expected to tell 4-byte from 8-byte values.
                        var fValue = CommonTools.ByteToDouble(DataValue, sizeInBytes);
                        newValue = Definitions.GetFormattedValue(Definitions.Format.FormattedFloat, fValue) as string;
                    }
                    else if (currentDataType.Contains("double"))
                    {
                        var dValue = CommonTools.ByteToDouble(DataValue, sizeInBytes);
                        newValue = Definitions.GetFormattedValue(Definitions.Format.FormattedFloat, dValue) as string;
                    }
                    else
                    {
                        // Any type name not matched above is read as a long integer but passed
                        // through the FormattedFloat format.
                        var lValue = CommonTools.ByteToLongInt(DataValue, sizeInBytes);
                        newValue = Definitions.GetFormattedValue(Definitions.Format.FormattedFloat, lValue) as string;
                    }
                }
                else
                {
                    if (cellSymbol.IsStruct == false && cellSymbol.IsArray == true)
                    {
                        // This test is not lowercased, so it is case-sensitive. Char arrays are
                        // shown as a double-quoted string up to the first zero byte: bytes 'H',
                        // 'i', 0, 'x' give "Hi" in quotes, and the 'x' is dropped.
                        if (cellSymbol.DataType.Contains("char"))
                        {
                            var newCharacter = new System.Text.StringBuilder();
                            foreach (var asciiValue in DataValue)
                            {
                                if (asciiValue == 0)
                                {
                                    break;
                                }

                                newCharacter.Append(Convert.ToChar(asciiValue));
                            }

                            newValue = "\"" + newCharacter + "\"";
                        }
                        else
                        {
                            // Non-char arrays, structs and arrays of structs get fixed placeholder
                            // text instead of their contents.
                            newValue = "<array>";
                        }
                    }
                    else if (cellSymbol.IsStruct == true && cellSymbol.IsArray == false)
                    {
                        newValue = "<struct>";
                    }
                    else if (cellSymbol.IsStruct == true && cellSymbol.IsArray == true)
                    {
                        newValue = "<array>";
                    }
                }
            }

            return newValue;
        }

        /// <summary>
        /// Removes every character that is not a word character, a dot, @ or a hyphen. A char
        /// holding a space or punctuation therefore ends up shown as two empty quotes.
        /// </summary>
        private string CleanInput(string strIn)
        {
            return Regex.Replace(strIn, @"[^\w\.@-]", "");
        }

        /// <summary>
        /// Finds the symbol's custom name in one of two ways. If VerifySymbolInCurrentSet accepts
        /// the symbol, it is registered in the symbols definition sheet and that name is used;
        /// otherwise the name comes from an existing spreadsheet cell for the symbol. Nothing is
        /// written or recorded when no name results.
        /// </summary>
        private void AddSymbolToSpreadsheet(ProbeSymbol symbol, Range cell, bool addSymbolToCurrentSet, bool isLoadingProcess, Worksheet activeSheet, Workbook activeWorkbook, bool justCustomNames)
        {
            var verifiedSymbol = VerifySymbolInCurrentSet(symbol);
            string customName = string.Empty;

            // Progress is counted only after AddCompileUnitsymbol has set the worker. The count is
            // kept in SymbolsConfiguredCount, and ReportProgress(0) only signals the worker that
            // it changed.
            if (_isWorkerInUse == true)
            {
                SymbolsConfiguredCount++;

                workerInUse.ReportProgress(0);
            }

            if (verifiedSymbol == true)
            {
                customName = SetSymbolInSymbolsDefinitionSheet(symbol, activeWorkbook);
            }
            else
            {
                var newCell = FindSpreadsheetCell(symbol);
                if (newCell != null)
                {
                    customName = GetCustomName(newCell);
                }
            }

            if (string.IsNullOrEmpty(customName) == false)
            {
                // The name goes into the target cell only for an interactive addition that is not
                // name-only. Bulk and loading passes just register the symbol.
                if (justCustomNames == false && isLoadingProcess == false)
                {
                    SetCustomNameOnSelectedCell(cell, customName);
                }

                if (addSymbolToCurrentSet == true)
                {
                    AddedSymbols.Add(symbol);
                }
            }
        }

        /// <summary>
        /// Adds every compile unit under a whole-file symbol in order; an empty SubSymbols list
        /// adds nothing.
        /// </summary>
        private void AddCompleteFileSymbol(ProbeSymbol completeElfFile, bool isLoadingProcess, Workbook activeWorkbook, Worksheet activeSheet, Range activeCell, BackgroundWorker worker)
        {
            var ss = completeElfFile.SubSymbols;
            if (ss.Any())
            {
                //loop through all elements
                foreach (var cu in ss)
                {
                    AddCompileUnitsymbol(cu, isLoadingProcess, activeWorkbook, activeSheet, activeCell, worker);
                }
            }
        }

        /// <summary>
        /// Sets the worker fields before the children are walked, so each AddSymbolToSpreadsheet
        /// call below counts progress. This method does not clear them afterwards.
        /// </summary>
        private void AddCompileUnitsymbol(ProbeSymbol compileUnit, bool isLoadingProcess, Workbook activeWorkbook, Worksheet activeSheet, Range activeCell, BackgroundWorker worker)
        {
            _isWorkerInUse = true;
            workerInUse = worker;

            var ss = compileUnit.SubSymbols;
            if (ss.Any())
            {
                //loop through all elements
                foreach (var child in ss)
                {
                    // Children are sent by their struct and array flags. A child marked
                    // IsAnArrayElement is treated as a single item, not expanded as a whole array,
                    // and every call here passes justCustomNames as true.
                    if (child.IsStruct == false && child.IsArray == false)
                    {
                        AddSimpleSymbol(child, isLoadingProcess, activeSheet, activeCell, activeWorkbook, true);
                    }
                    else if (child.IsStruct == false && child.IsArray == true)
                    {
                        if (child.IsAnArrayElement == true)
                        {
                            AddSimpleSymbol(child, isLoadingProcess, activeSheet, activeCell, activeWorkbook, true);
                        }
                        else
                        {
                            AddArraySymbol(child, isLoadingProcess, activeSheet, activeCell, activeWorkbook, true);
                        }
                    }
                    else if (child.IsStruct == true && child.IsArray == false)
                    {
                        AddStructureSymbol(child, isLoadingProcess, activeSheet, activeCell, activeWorkbook, true);
                    }
                    else if (child.IsStruct == true && child.IsArray == true)
                    {
                        if (child.IsAnArrayElement)
                        {
                            AddStructureSymbol(child, isLoadingProcess, activeSheet, activeCell, activeWorkbook, true);
                        }                 
                        else
                        {
                            AddArrayOfStructsSymbol(child, isLoadingProcess, activeSheet, activeCell, activeWorkbook, true);
                        }
                    }
                }
            }
        }

        private void AddSimpleSymbol(ProbeSymbol symbol, bool isLoadingProcess, Worksheet activeSheet, Range activeCell, Workbook activeWorkbook, bool justCustomNames)
        {
            // Excel user input is switched off while the symbol is added and switched back on
            // after the call returns.
            ExcelWrapper.ExcelApplication.Interactive = false;

            AddSymbolToSpreadsheet(symbol, activeCell, true, isLoadingProcess, activeSheet, activeWorkbook, justCustomNames);

            ExcelWrapper.ExcelApplication.Interactive = true;
        }

        /// <summary>
        /// In name-only mode an array is added like a simple symbol. An interactive addition opens
        /// a modal ArrayPositionOnSpreadsheet dialog centred on the main window, and the call
        /// blocks until that dialog closes.
        /// </summary>
        private void AddArraySymbol(ProbeSymbol symbol, bool isLoadingProcess, Worksheet activeSheet, Range activeCell, Workbook activeWorkbook, bool justCustomNames)
        {
            if (justCustomNames == true)
            {
                ExcelWrapper.ExcelApplication.Interactive = false;

                AddSymbolToSpreadsheet(symbol, activeCell, true, isLoadingProcess, activeSheet, activeWorkbook, justCustomNames);

                ExcelWrapper.ExcelApplication.Interactive = true;
            }
            else
            {
                if (isLoadingProcess == false)
                {
                    var cellPosition = new ArrayPositionOnSpreadsheet(symbol, this, activeCell, activeSheet, activeWorkbook)
                    {
                        Owner = Definitions.MainWindow,
                        WindowStartupLocation = WindowStartupLocation.CenterOwner
                    };

                    cellPosition.ShowDialog();
                }
                else
                {
                    // While loading, the array is registered directly with loading forced to true,
                    // so no name is written into a cell.
                    AddSymbolToSpreadsheet(symbol, activeCell, true, true, activeSheet, activeWorkbook, false);
                }
            }
        }

        /// <summary>
        /// Follows the same three paths as AddArraySymbol (name-only, dialog, loading) for an array
        /// whose elements are structs.
        /// </summary>
        private void AddArrayOfStructsSymbol(ProbeSymbol symbol, bool isLoadingProcess, Worksheet activeSheet, Range activeCell, Workbook activeWorkbook, bool justCustomNames)
        {
            if (justCustomNames == true)
            {
                ExcelWrapper.ExcelApplication.Interactive = false;

                AddSymbolToSpreadsheet(symbol, activeCell, true, isLoadingProcess, activeSheet, activeWorkbook, justCustomNames);

                ExcelWrapper.ExcelApplication.Interactive = true;
            }
            else
            {
                if (isLoadingProcess == false)
                {
                    var cellPosition = new ArrayPositionOnSpreadsheet(symbol, this, activeCell, activeSheet, activeWorkbook)
                    {
                        Owner = Definitions.MainWindow,
                        WindowStartupLocation = WindowStartupLocation.CenterOwner
                    };

                    cellPosition.ShowDialog();
                }
                else
                {
                    AddSymbolToSpreadsheet(symbol, activeCell, true, true, activeSheet, activeWorkbook, false);
                }
            }
        }

        /// <summary>
        /// A structure is added to AddedSymbols in both modes, even when no custom name was found,
        /// unlike the AddSymbolToSpreadsheet path. In the full mode the last cell that
        /// AddStructureFromStartCell reports through lastCell is not used here.
        /// </summary>
        private void AddStructureSymbol(ProbeSymbol symbol, bool isLoadingProcess, Worksheet activeSheet, Range activeCell, Workbook activeWorkbook, bool justCustomNames)
        {
            if (justCustomNames == true)
            {
                ExcelWrapper.ExcelApplication.Interactive = false;

                AddStructureFromStartCellJustNames(symbol, activeCell, activeSheet, activeWorkbook, isLoadingProcess);
                AddedSymbols.Add(symbol);

                ExcelWrapper.ExcelApplication.Interactive = true;
            }
            else
            {
                ExcelWrapper.ExcelApplication.Interactive = false;

                Range lastCell;
                AddStructureFromStartCell(symbol, activeCell, activeSheet, activeWorkbook, out lastCell, isLoadingProcess);
                AddedSymbols.Add(symbol);

                ExcelWrapper.ExcelApplication.Interactive = true;
            }                        
        }
    }
}
