/*
 * Opens Excel workbooks in the spreadsheet control and writes live symbol values into their cells.
 * A file path is tried as given, then relative to the workspace file, and otherwise a missing-file
 * dialog lets the user pick a replacement. OpenSpreadsheetFromPath then either turns the
 * workbook's defined names back into probe symbols and passes them on to AddSymbolsToSpreadsheet,
 * or deletes every defined name. SetCustomName goes the other way: it builds a workbook name from
 * a symbol path and points it at the symbol's value cell. Incoming updates are routed by the
 * symbol's struct and array flags to a type-specific writer, and start and stop are passed on to
 * the Excel wrapper and to every cell.
 */
using Microsoft.Office.Interop.Excel;
using Caltalix.Ucprobe.Common;
using Caltalix.Ucprobe.Common.Dialogs;
using Caltalix.Ucprobe.Controls.Spreadsheet.Model;
using Caltalix.Ucprobe.Controls.Spreadsheet.Model.Common;
using Caltalix.Ucprobe.Controls.Spreadsheet.View;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.Spreadsheet;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Excel = Microsoft.Office.Interop.Excel;

namespace Caltalix.Ucprobe.Controls.Spreadsheet.ViewModel
{
    public partial class SpreadsheetViewModel : IControlViewModel,
                                                ISpreadsheetProperties
    {
        /// <summary>
        /// Builds the workbook name from the symbol path by turning '[' into '_' and dropping ']',
        /// so "buf[4]" becomes "buf_4". GetSymbolToAddFromCurrentSpreadsheet parses that form back
        /// into an array element. The name points at the cell in column SymbolValueColumnIx of the
        /// given range's row. A name with the same text is retargeted, and otherwise a new name is
        /// added. If SymbolsDefinitionsSheet is null, the workbook is left as it was, but the
        /// derived name is still returned.
        /// </summary>
        private string SetCustomName(ProbeSymbol symbol, Excel.Range rangeInSymbolsDefinitions, Excel.Workbook activeWorkbook)
        {
            string result = symbol.Path;

            var range = rangeInSymbolsDefinitions;
            // Only the local address text is kept here. It is resolved again on
            // SymbolsDefinitionsSheet below.
            string rangeAddressLocal = range.Worksheet.Rows[range.Row].Columns[SymbolValueColumnIx].AddressLocal;
            result = result.Replace("[", "_");
            result = result.Replace("]", string.Empty);

            Excel.Name customName = null;
            // Linear scan with an exact string comparison. The first match ends the search.
            foreach (Excel.Name name in activeWorkbook.Names)
            {
                if (name.Name.Equals(result))
                {
                    customName = name;
                    break;
                }
            }

            if (customName == null)
            {
                if (SymbolsDefinitionsSheet != null)
                {
                    activeWorkbook.Names.Add(result,
                                             SymbolsDefinitionsSheet.Range[rangeAddressLocal]);
                }
            }
            else
            {
                if (SymbolsDefinitionsSheet != null)
                {
                    customName.RefersTo = SymbolsDefinitionsSheet.Range[rangeAddressLocal];
                }
            }
            return result;
        }

        /// <summary>
        /// Links the cell to the named range through a formula such as "=buf_4", so the cell shows
        /// whatever value the name refers to. Any exception from Excel is discarded and the method
        /// returns normally.
        /// </summary>
        private void SetCustomNameOnSelectedCell(Excel.Range cell, string name)
        {
            try
            {
                cell.Formula = "=" + name;
            }
            catch (Exception)
            {
            }
        }

        private void SetLayoutForStart()
        {
            ExcelWrapper.SetLayoutForStart();
        }

        private void SetLayoutForStop()
        {
            ExcelWrapper.SetLayoutForStop();
        }

        /// <summary>
        /// Importing always reads the workbook's embedded names. No workspace path is passed, so a
        /// file that does not exist is skipped silently with no dialog.
        /// </summary>
        private void ImportExcelFile(string fileName)
        {
            OpenExcelFileFromFile(fileName, true, string.Empty);
        }

        /// <summary>
        /// Order of resolution: the path as given, then the path rebuilt relative to the workspace
        /// file, then the missing-file dialog. Without a workspace path, a missing file is ignored.
        /// </summary>
        private void OpenExcelFileFromFile(string path, bool useEmbeddedNames, string workspaceFilePath)
        {
            if (File.Exists(path) == true)
            {
                OpenSpreadsheetFromPath(path, useEmbeddedNames, true);
            }

            else
            {
                if (string.IsNullOrEmpty(workspaceFilePath) == false)
                {
                    string fileToLook;
                    if (Definitions.GetRelativePathToLookAt(path, workspaceFilePath, out fileToLook) == true)
                    {
                        if (File.Exists(fileToLook) == true)
                        {
                            OpenSpreadsheetFromPath(fileToLook, useEmbeddedNames, true);
                        }
                        else
                        {   //The file doesn't exist. Open Dialog
                            ShowMissingWindow(path, useEmbeddedNames, workspaceFilePath, fileToLook);
                        }
                    }
                    else
                    {
                        // The dialog is still shown when no relative path could be derived. It
                        // receives whatever GetRelativePathToLookAt left in fileToLook.
                        ShowMissingWindow(path, useEmbeddedNames, workspaceFilePath, fileToLook);
                    }
                }
            }
        }

        private void ShowMissingWindow(string path, bool useEmbeddedNames, string workspaceFilePath, string fileToLook)
        {
            // The tag carries useEmbeddedNames through the dialog, because the Closed handler only
            // receives the window.
            var tag = new MissingWindowProperties
                      {
                          UseEmbeddedNames = useEmbeddedNames,
                      };

            var missingWindow = new MissingFileWindow(path,
                                                      workspaceFilePath,
                                                      fileToLook,
                                                      false)
                                {
                                    Tag = tag,
                                    Owner = Definitions.MainWindow
                                };

            // The handler is attached before the modal ShowDialog call, so the close of this
            // dialog reaches it.
            missingWindow.Closed += MissingWindow_Closed;
            missingWindow.ShowDialog();
        }

        /// <summary>
        /// Reopens only on a Yes result with a non-empty selected file. The flag stored in the
        /// window tag is reused, and the file is treated as part of loading a workspace.
        /// </summary>
        private void MissingWindow_Closed(object sender, EventArgs e)
        {
            MissingFileWindow win = sender as MissingFileWindow;
            if (win != null)
            {
                ConfirmWindow.WindowResult result = win.Result;

                // Any result other than Yes, including closing the window, leaves the spreadsheet
                // unchanged.
                if (result != ConfirmWindow.WindowResult.Yes)
                {
                    return;
                }

                string spreadsheetPathToOpen = win.SelectedFileToOpen;

                if (string.IsNullOrEmpty(spreadsheetPathToOpen) == false)
                {
                    var tag = (MissingWindowProperties)win.Tag;
                    OpenSpreadsheetFromPath(spreadsheetPathToOpen, tag.UseEmbeddedNames, true);
                }
            }
        }

        /// <summary>
        /// The open only goes ahead if the file exists and the wrapper reports a successful open.
        /// The workspace path is then recorded and the default layout is reset. The active
        /// workbook, sheet and cell are captured before any symbols are added and are passed on
        /// with them.
        /// </summary>
        private void OpenSpreadsheetFromPath(string path, bool useEmbeddedNames, bool isLoadingWorkspace)
        {
            if (File.Exists(path) == true && ExcelWrapper.Open(path) == true)
            {
                CurrentWorkspacePath = path;
                InitDefaultGraphicalLayout();
                var activeWorkbook = ExcelWrapper.ActiveWorkbook;
                var activeSheet = ExcelWrapper.ActiveSheet;
                var activeCell = ExcelWrapper.ActiveCell;

                if (useEmbeddedNames)
                {
                    var symbolsToAdd = new List<ProbeSymbol>();
                    foreach (Excel.Name item in activeWorkbook.Names)
                    {
                        if (string.IsNullOrWhiteSpace(item.Name) == false)
                        {
                            var symbol = GetSymbolToAddFromCurrentSpreadsheet(item.Name);
                            // Names that do not resolve, or whose symbol reports the memory
                            // address "N/A", are left out.
                            if (symbol != null && symbol.MemoryAddressInHex.Equals("N/A") == false)
                            {
                                symbolsToAdd.Add(symbol);
                            }
                        }
                    }

                    // If no name yields a symbol, AddSymbolsFromList is not called.
                    if (symbolsToAdd.Any() == true)
                    {
                        AddSymbolsFromList(symbolsToAdd,
                                           isLoadingWorkspace,
                                           activeWorkbook,
                                           activeSheet,
                                           activeCell);
                    }
                }
                else
                {
                    // When embedded names are not wanted, every defined name is removed from the
                    // workbook.
                    foreach (Excel.Name item in activeWorkbook.Names)
                    {
                        item.Delete();
                    }
                }
            }
        }

        /// <summary>
        /// Resolves a workbook name through the spreadsheet model and returns null if the control
        /// model is not a SpreadsheetModel. Traced example: "buf_4" has its last '_' at index 3,
        /// which gives arrayName "buf" and index 4. "buf" is looked up, and a clone is marked as
        /// element "4". A name such as "my_var" fails the integer parse and is looked up whole.
        /// </summary>
        private ProbeSymbol GetSymbolToAddFromCurrentSpreadsheet(string name)
        {
            ProbeSymbol result = null;

            var model = ControlModel as SpreadsheetModel;
            if (model != null)
            {
                // A name whose part after the last '_' is an integer is read as an array
                // element, e.g. "buf_4" gives element 4 of "buf". If that does not resolve, or
                // the name has no such suffix, the name is looked up whole.
                int separatorIndex = name.LastIndexOf('_');

                // Requiring an index above 0 excludes a name that starts with '_' from the
                // array-element reading.
                if (separatorIndex > 0)
                {
                    string arrayName = name.Substring(0, separatorIndex);
                    string indexText = name.Substring(separatorIndex + 1);
                    int arrayElementIndex;

                    if (string.IsNullOrEmpty(arrayName) == false && int.TryParse(indexText, out arrayElementIndex) == true)
                    {
                        result = model.GetSymbolInformationCommand(arrayName, false, false);
                        if (result != null)
                        {
                            // Marking a clone leaves the symbol returned by the model as it was.
                            // The index is written with the invariant culture.
                            var symbol = result.Clone() as ProbeSymbol;
                            symbol.SetArrayProperties(true, arrayElementIndex.ToString(CultureInfo.InvariantCulture));
                            result = symbol;
                        }
                    }
                }

                // Also reached when the base array name did not resolve, so the full name, such as
                // "buf_4", gets a second lookup.
                if (result == null)
                {
                    result = model.GetSymbolInformationCommand(name, false, false);
                }
            }

            return result;
        }

        private void AddSymbolsFromList(IEnumerable<ProbeSymbol> symbolsToAdd,
                                        bool isLoadingWorkspace,
                                        Excel.Workbook activeWorkbook,
                                        Excel.Worksheet activeSheet,
                                        Excel.Range activeCell)
        {
            // The sequence is materialised once, so the emptiness check and the later call do not
            // enumerate it twice. An empty input does nothing.
            var symbolsToAddArray = symbolsToAdd as ProbeSymbol[] ?? symbolsToAdd.ToArray();
            if (symbolsToAddArray.Any() == true)
            {
                AddSymbolsToSpreadsheet(symbolsToAddArray, isLoadingWorkspace, activeWorkbook, activeSheet, activeCell);
            }
        }

        /// <summary>
        /// Calls Start on every cell tracked by the view model.
        /// </summary>
        private void SetCellsForStart()
        {
            foreach (var cell in Cells)
            {
                cell.Start();
            }
        }

        /// <summary>
        /// Calls Stop on every cell tracked by the view model.
        /// </summary>
        private void SetCellsForStop()
        {
            foreach (var cell in Cells)
            {
                cell.Stop();
            }
        }

        /// <summary>
        /// Queued asynchronously on the view's dispatcher, so it can be called from a non-UI thread
        /// and returns at once. It does nothing if the view is not a SpreadsheetView.
        /// </summary>
        private void SetBusyIndicator(bool isBusy)
        {
            ControlView.Dispatcher.BeginInvoke(new Action(() =>
                                                          {
                                                              var control = ControlView as SpreadsheetView;
                                                              if (control != null)
                                                              {
                                                                  control.SetBusyIndicator(isBusy);
                                                              }
                                                          }));
        }

        /// <summary>
        /// Routing: an array element is written like its element kind, either simple or structure.
        /// A whole array goes to the array writers. Any exception thrown during an update is
        /// swallowed, so that update is dropped and the caller is not told.
        /// </summary>
        private void UpdateSpreadsheet(ControlUpdate update)
        {
            try
            {
                var symbol = update.Symbol;

                if (symbol.IsStruct == false && symbol.IsArray == false)
                {
                    UpdateSimpleSymbol(update);
                }
                else if (symbol.IsStruct == false && symbol.IsArray == true)
                {
                    if (symbol.IsAnArrayElement == true)
                    {
                        UpdateSimpleSymbol(update);
                    }
                    else
                    {
                        UpdateArraySymbol(update);
                    }
                }
                else if (symbol.IsStruct == true && symbol.IsArray == false)
                {
                    UpdateStructureSymbol(update);
                }
                else if (symbol.IsStruct == true && symbol.IsArray == true)
                {
                    if (symbol.IsAnArrayElement == true)
                    {
                        UpdateStructureSymbol(update);
                    }
                    else
                    {
                        UpdateArrayOfStructuresSymbol(update);
                    }
                }
            }

            catch
            {
            }
        }

        /// <summary>
        /// Converts the raw bytes into update.FormattedValue and writes it to every cell mapped to
        /// the symbol. The char checks use SizeInBytes2, while the general formatter is given
        /// SizeInBytes.
        /// </summary>
        private void UpdateSimpleSymbol(ControlUpdate update)
        {
            var cells = FindSpreadsheetCells(update.Symbol);

            var spreadsheetCells = cells as List<SpreadsheetCell> ?? cells.ToList();

            string dataType = update.Symbol.DataType;
            int size = update.Symbol.SizeInBytes2;

            byte[] array = update.Value;

            // A one-byte signed char is reinterpreted, so 0xFF becomes -1. For any other size,
            // FormattedValue is not set here.
            if (dataType.Equals("signed char") == true)
            {
                if (size == 1)
                {
                    sbyte sByteValue = (sbyte)array[0];
                    update.FormattedValue = sByteValue;
                }
            }
            else if (dataType.Equals("unsigned char") == true || dataType.Equals("char") == true)
            {
                // A single byte becomes one character, so 0x41 becomes 'A'. Longer char data goes
                // to CommonTools.ByteToString as a string of the given size.
                if (size == 1)
                {
                    char charValue = Convert.ToChar(array[0]);
                    update.FormattedValue = charValue;
                }
                else
                {
                    string cString = CommonTools.ByteToString(array, size);
                    update.FormattedValue = cString;
                }
            }
            else
            {
                update.FormattedValue = Definitions.GetFormattedValue(update.Symbol.DataType,
                                                                      update.Symbol.SizeInBytes,
                                                                      update.Value);
            }

            // Cells are addressed on the symbol definitions sheet by each mapped cell's row and
            // column. An empty cell is always written. An occupied cell is rewritten only when its
            // text differs from the new value, which avoids redundant writes to Excel.
            foreach (var spreadsheetCell in spreadsheetCells)
            {
                Excel.Range cell = ExcelWrapper.SymbolsDefinitionsSheet.Cells[spreadsheetCell.CellToUpdate.Row,
                                                                              spreadsheetCell.CellToUpdate.Column];

                if (cell.Value == null)
                {
                    cell.Value = update.FormattedValue;
                }
                else if (cell.Value.ToString().Equals(update.FormattedValue.ToString()) == false)
                {
                    cell.Value = update.FormattedValue;
                }
            }
        }
    }
}
