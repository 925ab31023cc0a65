/*
 * Saves and restores the spreadsheet side of a screen or node and runs its Excel toolbar commands.
 * On save, the caller's XML root receives a symbols list from Cells and an excel element. That
 * element holds the workbook's path relative to the project file and the Excel window properties.
 * The workbook itself is saved in place or saved under a derived name. InitProperties puts the
 * view model into a stopped state and wires the commands and the two background workers that add
 * symbol trees. It must run after ScreenId is set, because ScreenId names the Excel wrapper. The
 * Start, Stop and Snapshot commands are enabled from IsRunning and _isApplicationStarted. The
 * shared Cells and AddedSymbols collections also drive which formula-referenced symbols are sent
 * as read requests.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Xml.Linq;
using Microsoft.Office.Interop.Excel;
using Caltalix.Ucprobe.Common;
using Caltalix.Ucprobe.Common.Definitions;
using Caltalix.Ucprobe.Controls.Spreadsheet.Model.Common;
using Caltalix.Ucprobe.Controls.Spreadsheet.View;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.Spreadsheet;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Win32;
using Caltalix.Ucprobe.Symbols.Common.Definition;

namespace Caltalix.Ucprobe.Controls.Spreadsheet.ViewModel
{
    public partial class SpreadsheetViewModel : IControlViewModel, ISpreadsheetProperties
    {
        #region Methods

        /// <summary>
        /// Writes one child per entry of Cells, in list order, using each cell symbol's own XML
        /// form; an empty Cells still adds an empty symbols element to rootElement.
        /// </summary>
        private void SetSpreadsheetSymbols(XElement rootElement)
        {
            var symbols = new XElement("symbols");

            foreach (var cell in Cells)
            {
                var symbolToAdd = cell.Symbol.GetSymbol_ToXML();
                symbols.Add(symbolToAdd);
            }

            rootElement.Add(symbols);
        }

        /// <summary>
        /// Builds the excel element and saves the workbook as a side effect. isSaveAsCall always
        /// takes the Save As route, and a plain save falls back to it. When the file has no parent
        /// directory, nothing is saved and no path attribute is written, but window properties are
        /// still added.
        /// </summary>
        private void SetSpreadsheetProperties(XElement root, string fileName, bool isSaveAsCall, Workbook activeWorkbook)
        {

            var xElement = new XElement("excel");
            var file = new FileInfo(fileName);

            if (file.Directory != null)
            {
                if (!isSaveAsCall)
                {
                    if (!string.IsNullOrEmpty(CurrentWorkspacePath))
                    {
                        // A plain save only writes the path attribute when the known workbook file
                        // still exists and the save succeeds. Otherwise the workbook goes through
                        // Save As, which resets the path and CurrentWorkspacePath.
                        if (File.Exists(CurrentWorkspacePath) && Save_ExcelFile(CurrentWorkspacePath, activeWorkbook))
                        {
                            string relPath = Definitions.ToRelativePath(fileName, CurrentWorkspacePath);
                            xElement.SetAttributeValue("path", relPath);
                        }
                        else
                        {
                            // The known workbook file is missing or Save failed, so the workbook
                            // gets a new derived name next to the project file.
                            SaveAs_Spreadsheet(fileName, activeWorkbook, file, xElement);
                        }
                    }
                    else
                    {
                        // No workbook has been saved yet for this spreadsheet.
                        SaveAs_Spreadsheet(fileName, activeWorkbook, file, xElement);
                    }
                }
                else
                {
                    SaveAs_Spreadsheet(fileName, activeWorkbook, file, xElement);
                }
            }
            // Runs whether or not the workbook save worked, so the element can carry window
            // properties with an empty path.
            SetExcelProperties(ref xElement);
            root.Add(xElement);
        }

        /// <summary>
        /// The properties element is added only when the wrapper returns a non-empty string. Any
        /// failure, such as text that is not one well-formed XML element, is swallowed and leaves
        /// excelContent without properties.
        /// </summary>
        private void SetExcelProperties(ref XElement excelContent)
        {
            try
            {
                var properties = new XElement("properties");

                string windowsSizeStates = ExcelWrapper.GetExcelWindowProperties();

                if (!string.IsNullOrEmpty(windowsSizeStates))
                {
                    XElement windowProperties = XElement.Parse(windowsSizeStates);
                    properties.Add(windowProperties);
                    excelContent.Add(properties);
                }
            }
            catch
            { }

        }

        /// <summary>
        /// Derives the workbook name from the project file name and ScreenId, then saves there. For
        /// example, fileName C:\proj\demo.xml with ScreenId 3 gives
        /// C:\proj\demo_3_Spreadsheet.xlsx.
        /// </summary>
        private void SaveAs_Spreadsheet(string fileName, Workbook activeWorkbook, FileInfo file, XElement excelContent)
        {
            string justFileName = Path.GetFileNameWithoutExtension(fileName);
            // The only caller shown reaches this after checking that file.Directory is not null.
            string dir = file.Directory.FullName;
            string excelFullName = justFileName + "_" + ScreenId + "_Spreadsheet.xlsx";
            string savePath = dir + Path.DirectorySeparatorChar + excelFullName;

            if (SaveAs_ExcelFile(savePath, activeWorkbook))
            {
                string relPath = Definitions.ToRelativePath(fileName, savePath);
                excelContent.SetAttributeValue("path", relPath);
                CurrentWorkspacePath = savePath;
            }
            else
            {
                // Clearing CurrentWorkspacePath makes the next plain save take the Save As route
                // again, because of the empty check in SetSpreadsheetProperties.
                excelContent.SetAttributeValue("path", string.Empty);
                CurrentWorkspacePath = string.Empty;
            }
        }

        /// <summary>
        /// Turns any exception from the wrapper into false, so the caller can fall back to Save As
        /// instead of failing the whole project save.
        /// </summary>
        private bool Save_ExcelFile(string path, Workbook activeWorkbook)
        {
            try
            {
                return ExcelWrapper.Save(path);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Same as Save_ExcelFile: an exception becomes false, which SaveAs_Spreadsheet records as
        /// an empty path.
        /// </summary>
        private bool SaveAs_ExcelFile(string path, Workbook activeWorkbook)
        {
            try
            {
                return ExcelWrapper.SaveAs(path);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Used only by the snapshot command. An exception becomes false, so no confirmation is
        /// shown.
        /// </summary>
        private bool SaveCopyAs_ExcelFile(string path, Workbook activeWorkbook)
        {
            try
            {
                return ExcelWrapper.SaveCopyAs(path);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Starts in the stopped state: not started, not running, and buttons set for Start.
        /// </summary>
        private void InitProperties(bool isScreen)
        {
            _isApplicationStarted = false;
            Cells = new List<SpreadsheetCell>();
            AddedSymbols = new ObservableCollection<ProbeSymbol>();
            SheetType = isScreen ? SpreadsheetType.Screen : SpreadsheetType.Node;
            UpdateWhenVisible = true;
            IsRunning = false;
            // Built from ScreenId, which therefore has to hold its final value before this method
            // runs.
            ExcelWrapper = new MS_Excel_Wrapper(ScreenId);
            SetUpdateStatusImage();
            SpreadsheetName = SPREADSHEET_DEFAULT_NAME;
            InitCommands();
            // Called with false at this point, so Start is shown enabled and Stop and Snapshot are
            // shown disabled.
            SetStatusButtons(_isApplicationStarted);
            LastSelectedRunningOption = RunningOption.Start;
            IsAlwaysOnTopConfigured = true;
            InitWorkers();
        }

        /// <summary>
        /// One worker adds compile-unit symbols and the other adds complete-file symbols. Progress
        /// reporting must be enabled, or ReportProgress on these workers throws
        /// InvalidOperationException. Cancellation is not enabled.
        /// </summary>
        private void InitWorkers()
        {
            _workerCompleteFile = new BackgroundWorker();
            _workerCompileUnit = new BackgroundWorker();

            _workerCompleteFile.DoWork += _workerCompleteFile_DoWork;
            _workerCompileUnit.DoWork += _workerCompileUnit_DoWork;

            _workerCompileUnit.ProgressChanged += _workerCompileUnit_ProgressChanged;
            _workerCompleteFile.ProgressChanged += _workerCompleteFile_ProgressChanged;

            _workerCompileUnit.RunWorkerCompleted += _workerCompileUnit_RunWorkerCompleted;
            _workerCompleteFile.RunWorkerCompleted += _workerCompleteFile_RunWorkerCompleted;

            _workerCompileUnit.WorkerReportsProgress = true;
            _workerCompleteFile.WorkerReportsProgress = true;
        }

        /// <summary>
        /// Runs after DoWork ends, including when it threw, so the busy indicator and
        /// _isWorkerInUse are cleared either way.
        /// </summary>
        void _workerCompileUnit_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            SetBusyIndicator(false);
            _isWorkerInUse = false;
        }

        void _workerCompleteFile_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            SetBusyIndicator(false);
            _isWorkerInUse = false;
        }

        /// <summary>
        /// Ignores the percentage in e and reads the counters that DoWork updates. For example, 5
        /// of 12 configured gives "5 of 12 Symbols". The counter properties are re-announced here
        /// because DoWork changes them off the UI thread.
        /// </summary>
        void _workerCompileUnit_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            LoadingMessage = SymbolsConfiguredCount.ToString(CultureInfo.InvariantCulture) + " of " + SymbolsToConfigure.ToString(CultureInfo.InvariantCulture) + " Symbols";
            OnPropertyChanged("LoadingMessage");
            OnPropertyChanged("SymbolsConfiguredCount");
            OnPropertyChanged("SymbolsToConfigure");
        }

        void _workerCompleteFile_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            LoadingMessage = SymbolsConfiguredCount.ToString(CultureInfo.InvariantCulture) + " of " + SymbolsToConfigure.ToString(CultureInfo.InvariantCulture) + " Symbols";
            OnPropertyChanged("LoadingMessage");
            OnPropertyChanged("SymbolsConfiguredCount");
            OnPropertyChanged("SymbolsToConfigure");
        }

        /// <summary>
        /// Runs on a thread-pool thread. The argument must be a WorkerAsyncProperties or null; null
        /// does nothing. The counter is reset and the total is computed before the add starts, so
        /// progress messages show the right denominator.
        /// </summary>
        void _workerCompileUnit_DoWork(object sender, DoWorkEventArgs e)
        {
            var args = (WorkerAsyncProperties)e.Argument;
            if (args != null)
            {
                SymbolsConfiguredCount = 0;
                SymbolsToConfigure = GetTotalNodes(args.Symbol);
                // The worker is passed along so the adding code can report progress through it.
                AddCompileUnitsymbol(args.Symbol, args.IsLoadingProcess, args.ActiveWorkbook, args.ActiveSheet, args.ActiveCell, _workerCompileUnit);
            }
        }

        void _workerCompleteFile_DoWork(object sender, DoWorkEventArgs e)
        {
            var args = (WorkerAsyncProperties)e.Argument;
            if (args != null)
            {
                SymbolsConfiguredCount = 0;
                SymbolsToConfigure = GetTotalNodes(args.Symbol);
                AddCompleteFileSymbol(args.Symbol, args.IsLoadingProcess, args.ActiveWorkbook, args.ActiveSheet, args.ActiveCell, _workerCompleteFile);
            }
        }


        /// <summary>
        /// The list is built as a List so each command can be appended. RaiseCanExecuteChanged then
        /// refreshes the enabled state from IsRunning and _isApplicationStarted.
        /// </summary>
        private void InitCommands()
        {
            Commands = new List<DelegateCommand<object>>();

            StartCommand = new DelegateCommand<object>(ExecuteStartCommand, CanExecuteStartCommand);
            ((List<DelegateCommand<object>>)Commands).Add(StartCommand);
            StopCommand = new DelegateCommand<object>(ExecuteStopCommand, CanExecuteStopCommand);
            ((List<DelegateCommand<object>>)Commands).Add(StopCommand);
            SnapshotCommand = new DelegateCommand<object>(ExecuteSnapshotCommand, CanExecuteSnapshotCommand);
            ((List<DelegateCommand<object>>)Commands).Add(SnapshotCommand);

            RaiseCanExecuteChanged();
        }

        private void ExecuteStartCommand(object obj)
        {
            StartExcel();
        }

        /// <summary>
        /// Start and Stop are kept mutually exclusive, and Snapshot follows Stop. Every changed
        /// property is announced by name afterwards, so the view refreshes after both branches.
        /// </summary>
        private void SetStatusButtons(bool isApplicationStarted)
        {

            if (isApplicationStarted)
            {
                #region Start (Stop visible)

                StartButtonEnabled = false;
                StartButtonOpacity = OPACITY_DISABLED;
                StopButtonEnabled = true;
                StopButtonOpacity = OPACITY_ENABLED;
                SnapshotButtonEnabled = true;
                SnapshotButtonOpacity = OPACITY_ENABLED;
                if (MainSpreadsheetView != null) MainSpreadsheetView.InitAnimation();
                StatusMessage = STARTED_STATUS;

                #endregion
            }
            else
            {
                #region Stop (Start visible)

                StartButtonEnabled = true;
                StartButtonOpacity = OPACITY_ENABLED;
                StopButtonEnabled = false;
                StopButtonOpacity = OPACITY_DISABLED;
                SnapshotButtonEnabled = false;
                SnapshotButtonOpacity = OPACITY_DISABLED;
                if (MainSpreadsheetView != null) MainSpreadsheetView.StopAnimation();
                StatusMessage = STOPPED_STATUS;

                #endregion
            }

            OnPropertyChanged("StartButtonEnabled");
            OnPropertyChanged("StartButtonOpacity");
            OnPropertyChanged("StopButtonEnabled");
            OnPropertyChanged("StopButtonOpacity");
            OnPropertyChanged("SnapshotButtonEnabled");
            OnPropertyChanged("SnapshotButtonOpacity");
            OnPropertyChanged("StatusMessage");
        }

        /// <summary>
        /// Start needs the spreadsheet to be running and Excel not yet started. IsRunning is false
        /// after InitProperties, so all three commands start disabled.
        /// </summary>
        private bool CanExecuteStartCommand(object arg)
        {
            return IsRunning && !_isApplicationStarted;
        }

        private void ExecuteStopCommand(object obj)
        {
            StopExcel();
        }

        private bool CanExecuteStopCommand(object arg)
        {
            // Stop and Snapshot share this rule: running and Excel already started.
            return IsRunning && _isApplicationStarted;
        }


        /// <summary>
        /// The dialog opens in the folder of the executing assembly. Cancelling or a failed copy
        /// shows nothing; only a successful copy shows the alert.
        /// </summary>
        private void ExecuteSnapshotCommand(object obj)
        {
            var saveFileDialog = new SaveFileDialog
            {
                Filter = SupportedFileFormats,
                InitialDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                Title = FileDialogTitle_Snapshot
            };

            bool? result = saveFileDialog.ShowDialog(Definitions.MainWindow);

            if (result.HasValue && result.Value)
            {
                string path = saveFileDialog.FileName;
                if (SaveCopyAs_ExcelFile(path, ExcelWrapper.ActiveWorkbook))
                {
                    var alertWindow = new AlertWindow
                    {
                        Message = "Snapshot created correctly.",
                        Owner = Definitions.MainWindow,
                        Topmost = true,
                    };

                    alertWindow.ShowDialog();
                }
            }
        }

        private bool CanExecuteSnapshotCommand(object arg)
        {
            return IsRunning && _isApplicationStarted;
        }

        /// <summary>
        /// Sends one read request per distinct symbol found in any formula of the active workbook.
        /// </summary>
        private void AddExpressionsToDataSupervisor()
        {
            IEnumerable<ProbeSymbol> symbolsToRequest = GetSymbolsToRequestBasedOnFormulaUsing();

            foreach (ProbeSymbol symbol in symbolsToRequest)
            {
                SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(symbol, this, ScreenId, TargetTaskType.TaskType.Read, 0, null, false, false, true);
            }
        }

        /// <summary>
        /// SpecialCells throws when a sheet has no formula cells. The catch skips that sheet, and
        /// the sheets after it are still scanned. Results are unique by Path.
        /// </summary>
        private IEnumerable<ProbeSymbol> GetSymbolsToRequestBasedOnFormulaUsing()
        {
            var result = new List<ProbeSymbol>();

            foreach (Worksheet sheet in ExcelWrapper.ActiveWorkbook.Worksheets)
            {
                try
                {

                    Range range = sheet.Cells.SpecialCells(XlCellType.xlCellTypeFormulas);

                    if (range != null)
                    {
                        foreach (Range cell in range)
                        {
                            // Formula is read dynamically and bound to the string parameter of
                            // CheckForMatches at run time.
                            dynamic formula = cell.Formula;
                            CheckForMatches(formula, ref result);
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            return result;
        }

        /// <summary>
        /// Matching is by substring, so a symbol with path a.b also matches a formula that contains
        /// a.bc. A symbol is added only once, checked by Path against what is already in result.
        /// </summary>
        private void CheckForMatches(string currentFormula, ref List<ProbeSymbol> result)
        {
            foreach (var symbol in AddedSymbols)
            {
                if (currentFormula.Contains(symbol.Path) && (!result.Any(s => s.Path.Equals(symbol.Path))))
                {
                    result.Add(symbol);
                }
            }
        }

        /// <summary>
        /// Returns true when no cell already holds a symbol with the same Path; an empty Cells
        /// returns true.
        /// </summary>
        private bool VerifySymbolInCurrentSet(ProbeSymbol symbol)
        {
            bool result = true;
            foreach (var cell in Cells)
            {
                if (cell.Symbol.Path.Equals(symbol.Path))
                {
                    result = false;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Rows and columns are 1-based, so with 3 cells this returns cell A4 of the definitions
        /// sheet. Returns null when the sheet is unset or the lookup throws.
        /// </summary>
        private Range GetNextAvailableRow()
        {
            try
            {
                if (SymbolsDefinitionsSheet != null)
                {
                    return SymbolsDefinitionsSheet.Rows[Cells.Count + 1].Columns[1];
                }
            }
            catch
            { }

            return null;
        }
        #endregion Methods


    }
}
