using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using Caltalix.Ucprobe.Common;
using Caltalix.Ucprobe.Common.Settings;
using Caltalix.Ucprobe.Controls.Spreadsheet.Model;
using Caltalix.Ucprobe.Controls.Spreadsheet.Model.Common;
using Caltalix.Ucprobe.Controls.Spreadsheet.View;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Infrastructure.Resources;
using Caltalix.Ucprobe.Infrastructure.Resources.Language;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.Spreadsheet;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using Microsoft.Office.Interop.Excel;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Win32;
using InfrastructureStrings = Caltalix.Ucprobe.Infrastructure.Resources.Language.Infrastructure;
using Point = System.Windows.Point;
using Window = System.Windows.Window;
using Range = Microsoft.Office.Interop.Excel.Range;

namespace Caltalix.Ucprobe.Controls.Spreadsheet.ViewModel
{
    public partial class SpreadsheetViewModel : IControlViewModel, ISpreadsheetProperties
    {
        #region Private Members

        #region Constants

        private const string SupportedFileFormats = "Excel Files (*.xlsx; *.xls)|*.xlsx;*.xls";
        private const string FileDialogTitle_Export = "Caltalix µC/Probe - Excel Export";
        private const string FileDialogTitle_Import = "Caltalix µC/Probe - Excel Import";
        private const string FileDialogTitle_Snapshot = "Caltalix µC/Probe - Take Snapshot";
        private const string STARTED_STATUS = "Started";
        private const string STOPPED_STATUS = "Stopped";
        private const string UPDATE_WHEN_VISIBLE = "The spreadsheet will be updated when the screen is active.";
        private const string UPDATE_ALWAYS
            =
            "The spreadsheet will be updated regardless if the screen is active or not.";

        private const string SPREADSHEET_DEFAULT_NAME = "SPREADSHEET";
        private const double OPACITY_ENABLED = 1.0;
        private const double OPACITY_DISABLED = 0.5;
        /// <summary>
        /// 1-based column positions of the name, value and path fields.
        /// </summary>
        private const int CustomNameColumnIx = 1;
        private const int SymbolValueColumnIx = 2;
        private const int SymbolPathColumnIx = 3;
        /// <summary>
        /// Multiplier applied per nesting level when indenting member rows.
        /// </summary>
        private const int IndentLevelFactor = 2;
        /// <summary>
        /// Character count used for a string value when no length is otherwise given.
        /// </summary>
        private const int StringLengthDefaultNumChars = 32;

        #endregion

        #region Members

        private BitmapSource imageStatus;
        private bool _updateWhenVisible;
        private bool _isApplicationStarted;
        private string _spreadsheetName;
        private bool _isAlwaysOnTopConfigured;
        private BackgroundWorker _workerCompleteFile;
        private BackgroundWorker _workerCompileUnit;
        private bool _isWorkerInUse;
        private BackgroundWorker workerInUse;

        #endregion

        #endregion

        #region Constructor/Destructor

        public SpreadsheetViewModel(bool isScreen, string screenId)
        {
            ScreenId = screenId;

            InitProperties(isScreen);
        }

        #endregion

        #region UpdateStatusImage

        /// <summary>
        /// Gets or sets the image status.
        /// </summary>
        /// <value>The image status.</value>
        public BitmapSource UpdateStatusImage
        {
            get { return imageStatus; }
            set
            {
                // Both properties are raised because the status message changes together with the
                // image. UpdateStatusMessage has no notification of its own.
                if (Equals(imageStatus, value))
                {
                    return;
                }

                imageStatus = value;

                OnPropertyChanged("UpdateStatusImage");
                OnPropertyChanged("UpdateStatusMessage");
            }
        }

        /// <summary>
        /// Gets or sets the tooltip component.
        /// </summary>
        /// <value>The tooltip component.</value>
        public string UpdateStatusMessage { get; set; }

        /// <summary>
        /// Sets the state of the update status image.
        /// </summary>
        private void SetUpdateStatusImage()
        {
            // The yellow flag means the sheet is updated only when visible, and the green flag
            // means it is updated always.
            if (UpdateWhenVisible)
            {
                UpdateStatusImage = ResourceLocator.GetBitmapSource(InfrastructureStrings.YELLOW_FLAG_2);
                UpdateStatusMessage = UPDATE_WHEN_VISIBLE;
            }
            else
            {
                UpdateStatusImage = ResourceLocator.GetBitmapSource(InfrastructureStrings.GREEN_FLAG_2);
                UpdateStatusMessage = UPDATE_ALWAYS;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the screen identifier.
        /// </summary>
        /// <value>The screen identifier.</value>
        public string ScreenId { get; set; }

        /// <summary>
        /// Gets or sets the cells.
        /// </summary>
        /// <value>The cells.</value>
        public List<SpreadsheetCell> Cells { get; set; }

        /// <summary>
        /// Gets or sets the added symbols.
        /// </summary>
        /// <value>The added symbols.</value>
        public ObservableCollection<ProbeSymbol> AddedSymbols { get; set; }

        /// <summary>
        /// Gets or sets the type of the sheet.
        /// </summary>
        /// <value>The type of the sheet.</value>
        public SpreadsheetType SheetType { get; set; }

        /// <summary>
        /// Gets the symbols definitions sheet.
        /// </summary>
        /// <value>The symbols definitions sheet.</value>
        public Worksheet SymbolsDefinitionsSheet
        {
            get { return ExcelWrapper.SymbolsDefinitionsSheet; }
        }

        #endregion

        #region Buttons commands

        /// <summary>
        /// Gets or sets the start command.
        /// </summary>
        /// <value>The start command.</value>
        public DelegateCommand<object> StartCommand { get; set; }

        /// <summary>
        /// Gets or sets the stop command.
        /// </summary>
        /// <value>The stop command.</value>
        public DelegateCommand<object> StopCommand { get; set; }

        /// <summary>
        /// Gets or sets the snapshot command.
        /// </summary>
        /// <value>The snapshot command.</value>
        public DelegateCommand<object> SnapshotCommand { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [snapshot button enabled].
        /// </summary>
        /// <value><c>true</c> if [snapshot button enabled]; otherwise, <c>false</c>.</value>
        public bool SnapshotButtonEnabled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [start button enabled].
        /// </summary>
        /// <value><c>true</c> if [start button enabled]; otherwise, <c>false</c>.</value>
        public bool StartButtonEnabled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [stop button enabled].
        /// </summary>
        /// <value><c>true</c> if [stop button enabled]; otherwise, <c>false</c>.</value>
        public bool StopButtonEnabled { get; set; }

        /// <summary>
        /// Gets or sets the snapshot button opacity.
        /// </summary>
        /// <value>The snapshot button opacity.</value>
        public double SnapshotButtonOpacity { get; set; }

        /// <summary>
        /// Gets or sets the start button opacity.
        /// </summary>
        /// <value>The start button opacity.</value>
        public double StartButtonOpacity { get; set; }

        /// <summary>
        /// Gets or sets the stop button opacity.
        /// </summary>
        /// <value>The stop button opacity.</value>
        public double StopButtonOpacity { get; set; }

        /// <summary>
        /// Gets or sets the status message.
        /// </summary>
        /// <value>The status message.</value>
        public string StatusMessage { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [update when visible].
        /// </summary>
        /// <value><c>true</c> if [update when visible]; otherwise, <c>false</c>.</value>
        public override bool UpdateWhenVisible
        {
            get { return _updateWhenVisible; }
            set
            {
                // Every assignment refreshes the flag image, even if the value is unchanged.
                _updateWhenVisible = value;
                SetUpdateStatusImage();
            }
        }

        /// <summary>
        /// Gets or sets the name of the spreadsheet.
        /// </summary>
        /// <value>The name of the spreadsheet.</value>
        public string SpreadsheetName
        {
            get { return _spreadsheetName; }
            set
            {
                // Raises a change for the first assignment even if the value is null. After that
                // it raises only when the value differs. Setting null once a name is set reaches
                // Equals(null), which is false, so the change is raised.
                if (_spreadsheetName == null)
                {
                    _spreadsheetName = value;
                    OnPropertyChanged("SpreadsheetName");
                }
                else if (!_spreadsheetName.Equals(value))
                {
                    _spreadsheetName = value;
                    OnPropertyChanged("SpreadsheetName");
                }
            }
        }

        #region Snapshot properties

        /// <summary>
        /// This holds the total symbol nodes to configure during a snapshot action
        /// </summary>
        public int SymbolsToConfigure { get; set; }

        /// <summary>
        /// This holds the number of nodes configured until now during snapshot execution
        /// </summary>
        public int SymbolsConfiguredCount { get; set; }

        #endregion

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="SpreadsheetViewModel"/> is running.
        /// </summary>
        /// <value><c>true</c> if this instance is running; otherwise, <c>false</c>.</value>
        internal bool IsRunning { get; set; }

        /// <summary>
        /// Gets or sets the excel wrapper.
        /// </summary>
        /// <value>The excel wrapper.</value>
        private MS_Excel_Wrapper ExcelWrapper { get; set; }

        /// <summary>
        /// Gets or sets the last selected running option.
        /// </summary>
        /// <value>The last selected running option.</value>
        private RunningOption LastSelectedRunningOption { get; set; }

        /// <summary>
        /// Contains a value indicating whether the Excel window is configured as Always On Top
        /// </summary>
        public bool IsAlwaysOnTopConfigured
        {
            get { return _isAlwaysOnTopConfigured; }
            set
            {
                // The new value is applied to the Excel window at once, and again each time the
                // control is activated.
                _isAlwaysOnTopConfigured = value;

                SetExcelAlwaysOnTopProperty();

                OnPropertyChanged("IsAlwaysOnTopConfigured");
            }
        }

        /// <summary>
        /// This holds the message that will be displayed in the loading sign while configuring a workspace or a script.
        /// </summary>
        public string LoadingMessage { get; set; }

        /// <summary>
        /// Gets the main spreadsheet view.
        /// </summary>
        /// <value>The main spreadsheet view.</value>
        internal SpreadsheetView MainSpreadsheetView
        {
            get { return ControlView as SpreadsheetView; }
        }

        /// <summary>
        /// Gets or sets the current workspace path.
        /// </summary>
        /// <value>The current workspace path.</value>
        public string CurrentWorkspacePath { get; set; }
        #endregion

        #region Import

        /// <summary>
        /// Imports this instance.
        /// </summary>
        public void Import()
        {
            if (!ExcelWrapper.IsExcelInstalled())
            {
                return;
            }
            //  Create OpenFileDialog
            OpenFileDialog excelFileDialog = new OpenFileDialog
            {
                Filter = SupportedFileFormats,
                Title = FileDialogTitle_Import,
                Multiselect = false
            };

            // Display OpenFileDialog by calling ShowDialog method
            bool? result = excelFileDialog.ShowDialog(Definitions.MainWindow);

            // Get the selected file name
            if (result == true)
            {
                // Open document
                string filename = excelFileDialog.FileName;
                // The success alert is shown right after ImportExcelFile, with no check of its
                // result.
                ImportExcelFile(filename);

                Window alertWindow = new AlertWindow
                {
                    Message = "The MS Excel file was loaded correctly.",
                    Owner = Definitions.MainWindow,
                    Topmost = true
                };
                alertWindow.ShowDialog();
            }
        }

        #endregion

        #region Export

        /// <summary>
        /// Exports this instance.
        /// </summary>
        public void Export()
        {
            if (!ExcelWrapper.IsExcelInstalled())
            {
                return;
            }
            // Create SaveFileDialog
            SaveFileDialog excelFileDialog = new SaveFileDialog
            {
                Filter = SupportedFileFormats,
                Title = FileDialogTitle_Export,
            };

            // Display SaveFileDialog by calling ShowDialog method
            bool? result = excelFileDialog.ShowDialog(Definitions.MainWindow);

            // Get the selected file name
            if (result == true)
            {
                // Save document
                string filename = excelFileDialog.FileName;
                // The success message appears only when the copy is saved. Any failure is left to
                // SaveCopyAs_ExcelFile.
                if (SaveCopyAs_ExcelFile(filename, ExcelWrapper.ActiveWorkbook))
                {
                    Window alertWindow = new AlertWindow
                    {
                        Message = "The MS Excel file was exported correctly.",
                        Owner = Definitions.MainWindow,
                        Topmost = true
                    };
                    alertWindow.ShowDialog();
                }
            }
        }

        #endregion

        #region Show Excel Window

        /// <summary>
        /// Shows the excel window.
        /// </summary>
        public void ShowExcelWindow()
        {
            ExcelWrapper.ShowExcelWindow();
        }

        #endregion

        #region Set Excel Window visible

        /// <summary>
        /// Sets the excel window visible.
        /// </summary>
        public void SetExcelWindowVisible()
        {
            ExcelWrapper.SetExcelWindowVisible();
        }

        #endregion

        #region Hide Excel window

        /// <summary>
        /// Hides the excel window.
        /// </summary>
        public void HideExcelWindow()
        {
            ExcelWrapper.HideExcelWindow();
        }

        #endregion

        #region Set excel window always on top

        /// <summary>
        /// Sets the excel window always on top.
        /// </summary>
        /// <param name="status">if set to <c>true</c> [status].</param>
        private void SetExcelWindowAlwaysOnTop(bool status)
        {
            ExcelWrapper.SetExcelWindowAlwaysOnTop(status);
        }

        #endregion

        #region Activate control

        /// <summary>
        /// Activates the control.
        /// </summary>
        public void ActivateControl()
        {            
            // Activate Excel
            SetExcelWindowVisible();

            // Excel is a separate window, so its topmost setting is reapplied on each activation
            // after it is made visible.
            SetExcelAlwaysOnTopProperty();
        }

        #endregion

        #region Deactivate control

        /// <summary>
        /// Deactivates the control.
        /// </summary>
        public void DeactivateControl()
        {            
            // Hide Excel
            HideExcelWindow();
        }

        #endregion

        #region Close

        /// <summary>
        /// Closes this instance.
        /// </summary>
        public override void Close()
        {
            // The workspace path is passed so the wrapper can close the workbook belonging to it.
            // The path is cleared afterwards.
            ExcelWrapper.Close(CurrentWorkspacePath, false);
            CurrentWorkspacePath = String.Empty;
        }

        #endregion

        #region Set excel Always on Top

        /// <summary>
        /// Sets the excel Always on Top property.
        /// </summary>
        internal void SetExcelAlwaysOnTopProperty()
        {
            SetExcelWindowAlwaysOnTop(IsAlwaysOnTopConfigured);
        }

        #endregion

        #region Check for Excel installed

        /// <summary>
        /// Checks if Excel is installed.
        /// </summary>
        internal void CheckForExcelInstalled()
        {
            if (!ExcelWrapper.IsExcelInstalled())
            {
                var view = ControlView as SpreadsheetView;
                if (view != null)
                    view.DisableControl_ExcelNotInstalled();
            }
        }

        #endregion

        #region Start

        /// <summary>
        /// Starts this instance.
        /// </summary>
        public override void Start(SettingsType settingsType)
        {
            if (!ExcelWrapper.IsExcelInstalled())
            {
                return;
            }

            // The expressions are registered with the data supervisor before the layout and cells
            // switch into run mode.
            AddExpressionsToDataSupervisor();

            SetUpdateStatusImage();
            SetLayoutForStart();
            SetCellsForStart();
            IsRunning = true;
            // Starting the session does not start cell updates by itself. Updates resume only if
            // the last user choice was Start, restored by the switch below.
            _isApplicationStarted = false;

            switch (LastSelectedRunningOption)
            {
                case RunningOption.Start:
                    StartExcel();
                    break;
                case RunningOption.Stop:
                    StopExcel();
                    break;
            }
            RaiseCanExecuteChanged();
        }

        #endregion

        #region Stop

        /// <summary>
        /// Stops this instance.
        /// </summary>
        public override void Stop()
        {
            if (!ExcelWrapper.IsExcelInstalled())
            {
                return;
            }

            SetLayoutForStop();
            SetCellsForStop();
            // Both flags are cleared, but LastSelectedRunningOption is kept. The next session
            // start therefore returns to the user's last Start or Stop choice.
            _isApplicationStarted = false;
            IsRunning = false;

            RaiseCanExecuteChanged();
            SetStatusButtons(_isApplicationStarted);
        }

        #endregion

        #region Start Excel Application

        /// <summary>
        /// Starts the excel.
        /// </summary>
        private void StartExcel()
        {
            // The choice is remembered so Start(settingsType) can restore it on the next session.
            LastSelectedRunningOption = RunningOption.Start;
            _isApplicationStarted = true;
            SetStatusButtons(_isApplicationStarted);

            RaiseCanExecuteChanged();
        }

        #endregion

        #region Stop Excel Application

        /// <summary>
        /// Stops the excel.
        /// </summary>
        private void StopExcel()
        {
            LastSelectedRunningOption = RunningOption.Stop;
            _isApplicationStarted = false;
            SetStatusButtons(_isApplicationStarted);

            RaiseCanExecuteChanged();
        }

        #endregion

        #region Add symbols

        /// <summary>
        /// Adds the symbols.
        /// </summary>
        /// <param name="symbols">The symbols.</param>
        public override void AddSymbolsToControl(IEnumerable<ProbeSymbol> symbols)
        {
            if (!ExcelWrapper.IsExcelInstalled())
            {
                return;
            }

            // The workbook, sheet and target cell are captured before the window is shown, so the
            // symbols are placed at the cell active when the drop began.
            Microsoft.Office.Interop.Excel.Workbook activeWorkbook = ExcelWrapper.ActiveWorkbook;
            Microsoft.Office.Interop.Excel.Worksheet activeSheet = ExcelWrapper.ActiveSheet;

            Range activeCell = ExcelWrapper.ActiveCell;

            // Show spreadsheet
            SetExcelWindowVisible();

            AddSymbolsToSpreadsheet(symbols, false, activeWorkbook, activeSheet, activeCell);
        }

        #endregion

        #region Show symbol not support message

        /// <summary>
        /// Shows the symbol not supported message.
        /// </summary>
        private void ShowSymbolNotSupportedMessage()
        {
            Window alertWindow = new AlertWindow
            {
                Message = InfrastructureStrings.SB_DropImpossible,
                Owner = Definitions.MainWindow
            };
            alertWindow.ShowDialog();
        }

        #endregion

        #region Add Symbols to spreadsheet

        /// <summary>
        /// Adds the symbols to spreadsheet.
        /// </summary>
        /// <param name="symbols">The symbols.</param>
        /// <param name="isLoadingProcess">if set to <c>true</c> [is loading process].</param>
        /// <param name="activeWorkbook">The active workbook.</param>
        /// <param name="activeSheet">The active sheet.</param>
        /// <param name="activeCell">The active cell.</param>
        private void AddSymbolsToSpreadsheet(IEnumerable<ProbeSymbol> symbols, bool isLoadingProcess, Microsoft.Office.Interop.Excel.Workbook activeWorkbook,
                                             Microsoft.Office.Interop.Excel.Worksheet activeSheet, Range activeCell)
        {
            if (!ExcelWrapper.IsExcelInstalled())
            {
                return;
            }

            foreach (ProbeSymbol symbol in symbols)
            {
                if (symbol.IsSymbolFile)
                {
                    ShowSymbolNotSupportedMessage();
                    continue;
                }
                //Check if pure compile unit
                if (!symbol.IsSymbolFile && symbol.Path.Equals("N/A"))
                {
                    ConfirmWindow confirm = new ConfirmWindow
                    {
                        Owner = Definitions.MainWindow,
                        Message =
                            String.Format(
                                "Are you sure that you want to add all variables declared in {0} ?. It may take some time.", symbol.Name)
                    };
                    confirm.ShowDialog();

                    if (confirm.Result == ConfirmWindow.WindowResult.Yes)
                    {
                        WorkerAsyncProperties properties = new WorkerAsyncProperties
                        {
                            ActiveCell = activeCell,
                            ActiveSheet = activeSheet,
                            ActiveWorkbook = activeWorkbook,
                            IsLoadingProcess = isLoadingProcess,
                            Symbol = symbol
                        };

                        // RunWorkerAsync throws if this worker is already running, so a
                        // compile-unit drop made while one is still in progress is skipped.
                        if (_workerCompileUnit.IsBusy)
                        {
                            continue;
                        }

                        SetBusyIndicator(true);

                        _workerCompileUnit.RunWorkerAsync(properties);
                    }

                    // Compile units never fall through to the per-type branches below, whether or
                    // not the user confirmed.
                    continue;
                }
                // Dispatch is on the IsStruct/IsArray pair. A single element of an array is placed
                // as a scalar or as a struct, not as a whole array.
                if (!symbol.IsStruct && !symbol.IsArray)
                {
                    // Add simple variable symbol
                    AddSimpleSymbol(symbol, isLoadingProcess, activeSheet, activeCell, activeWorkbook, false);
                }
                else if (!symbol.IsStruct && symbol.IsArray)
                {
                    if (symbol.IsAnArrayElement)
                    {
                        // Add simple variable symbol
                        AddSimpleSymbol(symbol, isLoadingProcess, activeSheet, activeCell, activeWorkbook, false);
                    }
                    else
                    {
                        // Add a variable array symbol
                        AddArraySymbol(symbol, isLoadingProcess, activeSheet, activeCell, activeWorkbook, false);
                    }
                }
                else if (symbol.IsStruct && !symbol.IsArray)
                {
                    // Add a structure variable symbol
                    AddStructureSymbol(symbol, isLoadingProcess, activeSheet, activeCell, activeWorkbook, false);
                }
                else if (symbol.IsStruct && symbol.IsArray)
                {
                    if (symbol.IsAnArrayElement)
                    {
                        // Add a structure variable symbol
                        AddStructureSymbol(symbol, isLoadingProcess, activeSheet, activeCell, activeWorkbook, false);
                    }
                    else
                    {
                        // Add an array of structures variable symbol
                        AddArrayOfStructsSymbol(symbol, isLoadingProcess, activeSheet, activeCell, activeWorkbook, false);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the amount of nodes to configure for a specific symbol and its members.
        /// </summary>
        /// <param name="symbol">The symbol.</param>
        /// <returns>The number of symbol nodes</returns>
        public int GetTotalNodes(ProbeSymbol symbol)
        {
            int count = 0;
            // Only the members are counted, never the root symbol. A symbol with no members gives
            // 0.
            if (symbol.StructureMembers != null)
            {
                foreach (ProbeSymbol structureMember in symbol.StructureMembers)
                {
                    GetTotalNodes(structureMember, ref count, 1);
                }
            }

            return count;
        }

        /// <summary>
        /// Gets the total number of symbol's members nodes recursively.
        /// </summary>
        /// <param name="symbol">The symbol.</param>
        /// <param name="count">The count.</param>
        /// <param name="level">The node's level.</param>
        private void GetTotalNodes(ProbeSymbol symbol, ref int count, int level)
        {
            // Each node counts as one, except a plain (non-array) struct at the first member
            // level. A member of that struct at level 2 and below counts. For example, members
            // {int a, struct s{b, c}} count a=1 plus b and c, giving 3.
            if (!symbol.IsStruct || symbol.IsArray || level != 1)
            {
                count++;
            }

            if (symbol.StructureMembers != null && symbol.StructureMembers.Any())
            {
                foreach (ProbeSymbol structureMember in symbol.StructureMembers)
                {
                    int subLevel = level + 1;
                    GetTotalNodes(structureMember, ref count, subLevel);
                }
            }
        }

        #endregion

        #region Remove symbols

        /// <summary>
        /// Removes the symbols.
        /// </summary>
        /// <param name="symbols">The symbols.</param>
        public override void RemoveSymbolsToControl(IEnumerable<ProbeSymbol> symbols)
        {
            if (!ExcelWrapper.IsExcelInstalled())
            {
                return;
            }

            foreach (ProbeSymbol symbolToRemove in symbols)
            {
                string path = symbolToRemove.Path;
                // Names in the workbook cannot hold brackets, so an element path such as "arr[3]"
                // is matched against Excel names as "arr_3". The Cells list is still matched on
                // the raw symbol path.
                path = path.Replace("[", "_");
                path = path.Replace("]", string.Empty);
                AddedSymbols.Remove(symbolToRemove);
                // Cells are removed for the symbol itself and for every descendant path.
                // Descendants are matched after ".", "_" or "[", so struct members and array
                // elements go with their parent. The match is StartsWith, so only a path that
                // begins with the removed path followed by one of those separators also
                // matches.
                Cells.RemoveAll(s => { return s.Symbol.Path.Equals(symbolToRemove.Path); });
                Cells.RemoveAll(s => { return s.Symbol.Path.StartsWith(symbolToRemove.Path + ".", StringComparison.Ordinal); });
                Cells.RemoveAll(s => { return s.Symbol.Path.StartsWith(symbolToRemove.Path + "_", StringComparison.Ordinal); });
                Cells.RemoveAll(s => { return s.Symbol.Path.StartsWith(symbolToRemove.Path + "[", StringComparison.Ordinal); });
                // Deleting a Name here removes it from the workbook. The match uses the
                // bracket-free form built above, by exact name or by the same "." and "_"
                // separators.
                foreach (Name name in ExcelWrapper.ActiveWorkbook.Names)
                {
                    if (name.Name.Equals(path))
                    {
                        name.Delete();
                    }
                    else if (name.Name.StartsWith(path + ".", StringComparison.Ordinal))
                    {
                        name.Delete();
                    }
                    else if (name.Name.StartsWith(path + "_", StringComparison.Ordinal))
                    {
                        name.Delete();
                    }
                }
            }
        }

        #endregion

        #region Update symbols

        /// <summary>
        /// Updates the symbols.
        /// </summary>
        /// <param name="symbols">The symbols.</param>
        public override void UpdateSymbolsInControl(IEnumerable<ProbeSymbol> symbols)
        {
            // The input is materialised once because it is walked twice. A lazy sequence would
            // otherwise be evaluated again in the second loop.
            List<ProbeSymbol> probeSymbols = symbols as List<ProbeSymbol> ?? symbols.ToList();
            foreach (ProbeSymbol symbolToRemove in probeSymbols)
            {
                // Entries are replaced by path, not by reference. The old instance with the same
                // path is removed and the new one appended. If no match exists, FirstOrDefault
                // yields null and the Remove call finds nothing to remove.
                ProbeSymbol symbol = AddedSymbols.FirstOrDefault(s => s.Path.Equals(symbolToRemove.Path));
                AddedSymbols.Remove(symbol);
            }

            foreach (ProbeSymbol probeSymbol in probeSymbols)
            {
                AddedSymbols.Add(probeSymbol);
            }
        }

        #endregion

        #region Get XML structure

        /// <summary>
        /// Gets the XML structure.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="isSaveAsCall">if set to <c>true</c> [is save as call].</param>
        /// <returns></returns>
        public override XElement GetXMLStructure(string fileName, bool isSaveAsCall)
        {
            // Control content element
            XElement content = new XElement("content");
            XElement definitions = new XElement("definitions");

            // The control type is written under both attribute names "ControlType" and "Type";
            // "Type" holds the name the control was created by, which loading dispatches on.
            content.SetAttributeValue("ControlType", ControlModel.ControlType);
            content.SetAttributeValue("Type", ControlModel.SpecifigControlType);

            // Spreadsheet element
            XElement spreadsheetXml = new XElement("spreadsheet");

            // Without Excel the spreadsheet element is still written, only empty. This keeps the
            // saved document shape the same either way.
            if (ExcelWrapper.IsExcelInstalled())
            {
                var activeWorkbook = ExcelWrapper.ActiveWorkbook;
                SetSpreadsheetProperties(spreadsheetXml, fileName, isSaveAsCall, activeWorkbook);

                SetSpreadsheetSymbols(spreadsheetXml);
            }

            definitions.Add(spreadsheetXml);

            content.Add(definitions);

            return content;
        }

        #endregion

        #region Set XML structure

        /// <summary>
        /// Sets the XML structure.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="workspacePath">The workspace path.</param>
        /// <returns></returns>
        public override CustomControl SetXMLStructure(XElement node, string workspacePath)
        {
            if (!ExcelWrapper.IsExcelInstalled())
            {
                return ControlModel;
            }
            // Excel is set non-interactive while the workbook is opened and the symbols are
            // restored, and re-enabled before the method returns. An exception in between skips
            // the re-enable line.
            ExcelWrapper.ExcelApplication.Interactive = false;

            if (node != null)
            {
                var definitions = node.Element("definitions");
                if (definitions != null)
                {
                    var spreadsheet = definitions.Element("spreadsheet");
                    if (spreadsheet != null)
                    {
                        var excel = spreadsheet.Element("excel");
                        var symbols = spreadsheet.Element("symbols");

                        if (excel != null)
                        {
                            var path = excel.Attribute("path");
                            if (path != null)
                            {
                                string excelPath = path.Value;
                                if (!string.IsNullOrEmpty(excelPath))
                                {
                                    string fullPath = Definitions.ToAbsolutePath(workspacePath, excelPath);
                                    // The saved workbook path is relative to the workspace. The
                                    // second argument is true only when no symbols are stored,
                                    // telling the open call whether a symbol list follows.
                                    OpenExcelFileFromFile(fullPath, symbols == null, workspacePath);

                                    var properties = excel.Element("properties");
                                    if (properties != null)
                                    {
                                        var windowPlacementNode = properties.Element("WINDOWPLACEMENT");
                                        if (windowPlacementNode != null)
                                        {
                                            // The whole WINDOWPLACEMENT element, tags included, is
                                            // passed as XML text to restore the Excel window
                                            // position.
                                            string data = windowPlacementNode.ToString();
                                            ExcelWrapper.SetExcelWindowProperties(data);
                                        }
                                    }
                                }
                            }
                        }
                        

                        // Symbols are restored after the file opens, so the active workbook, sheet
                        // and cell come from the loaded file.
                        if (symbols != null)
                        {
                            // get properties from loaded Excel file
                            Workbook activeWorkbook = ExcelWrapper.ActiveWorkbook;
                            Worksheet activeSheet = ExcelWrapper.ActiveSheet;
                            Range activeCell = ExcelWrapper.ActiveCell;

                            AddSavedSymbols(symbols, activeWorkbook, activeSheet, activeCell);
                        }
                    }
                }
            }

            ExcelWrapper.ExcelApplication.Interactive = true;

            return ControlModel;
        }

        /// <summary>
        /// Adds the saved symbols.
        /// </summary>
        /// <param name="symbols">The symbols.</param>
        /// <param name="activeWorkbook">The active workbook.</param>
        /// <param name="activeSheet">The active sheet.</param>
        /// <param name="activeCell">The active cell.</param>
        private void AddSavedSymbols(XElement symbols, Workbook activeWorkbook, Worksheet activeSheet, Range activeCell)
        {
            IEnumerable<XElement> symbolNodes = symbols.Elements("symbol");
            List<ProbeSymbol> probeSymbols = new List<ProbeSymbol>();
            SpreadsheetModel model = ControlModel as SpreadsheetModel;

            List<string> addedSymbols = new List<string>();
            if (model != null)
            {
                foreach (XElement symbol in symbolNodes)
                {
                    var pathAttribute = symbol.Attribute("Path");
                    var isAnArrayElementAttribute = symbol.Attribute("IsAnArrayElement");
                    var elementIndexAttribute = symbol.Attribute("ElementIndex");
                    XAttribute isCustomSymbolAttr = symbol.Attribute("IsCustomSymbol");
                    XAttribute mask_EnabledAttr = symbol.Attribute("Mask_Enabled");
                    XAttribute mask_Start_BitAttr = symbol.Attribute("Mask_Start_Bit");
                    XAttribute mask_End_BitAttr = symbol.Attribute("Mask_End_Bit");

                    if (pathAttribute == null)
                        pathAttribute = symbol.Attribute("path");
                    if (pathAttribute != null)
                    {
                        if (pathAttribute.Value.Contains("["))
                        {
                            // contains an array element                                        
                            string parsedText = pathAttribute.Value;
                            // Splits a saved path such as "buf[12]" into the base symbol "buf" and
                            // the index text "12". index2 is the distance from '[' to ']', which
                            // is 3 in this example. Substring(index1 + 1, index2 - 1) then takes
                            // the 2 characters between the brackets. Only the first bracket pair
                            // is read.
                            string symbolPath = parsedText.Substring(0, parsedText.IndexOf('['));
                            int index1 = parsedText.IndexOf('[');
                            int index2 = parsedText.IndexOf(']') - index1;
                            string realVal = parsedText.Substring(index1 + 1, index2 - 1);

                            if (!String.IsNullOrEmpty(symbolPath) && !String.IsNullOrEmpty(realVal))
                            {
                                // The base symbol is looked up by name in the loaded symbols and
                                // cloned. The array element then gets its own properties without
                                // changing the shared symbol.
                                ProbeSymbol symbolFromMemory = model.GetSymbolInformationCommand(symbolPath, false, false);

                                ProbeSymbol arrayElementSymbol = symbolFromMemory != null ? symbolFromMemory.Clone() as ProbeSymbol : null;
                                
                                if (arrayElementSymbol != null && isAnArrayElementAttribute != null && elementIndexAttribute != null)
                                {
                                    // this is added for cases of saving a workspace with added array elements of a scalar
                                    bool isAnArrayElement = bool.Parse(isAnArrayElementAttribute.Value);
                                    string index = string.Empty;

                                    int arrayIndex;
                                    // A numeric index is written back with the invariant culture,
                                    // so the text stays culture independent. Text that does not
                                    // parse as an int is kept as written.
                                    if (int.TryParse(elementIndexAttribute.Value, out arrayIndex))
                                    {
                                        index = arrayIndex.ToString(CultureInfo.InvariantCulture);
                                    }
                                    else
                                    {
                                        index = elementIndexAttribute.Value;
                                    }

                                    arrayElementSymbol.SetArrayProperties(isAnArrayElement, index);
                                }
                                
                                // Clone and SetArrayProperties run only for a found symbol; this
                                // check guards the remaining steps.
                                if (symbolFromMemory != null && arrayElementSymbol != null)
                                {
                                    // The clone takes its struct and pointer flags from the
                                    // looked-up symbol, and the struct members are copied into its
                                    // sub-symbols, before it is added.
                                    arrayElementSymbol.IsStruct = symbolFromMemory.IsStruct;
                                    arrayElementSymbol.IsPointer = symbolFromMemory.IsPointer;
                                    Definitions.SetDataStructureSymbolInSubSymbolsCollection(ref arrayElementSymbol, symbolFromMemory);

                                    Set_CustomProperties(isCustomSymbolAttr, mask_EnabledAttr, mask_Start_BitAttr, mask_End_BitAttr, arrayElementSymbol);

                                    // Symbols without a resolved address ("N/A") are skipped. The
                                    // raw path text is tracked so the same element saved twice is
                                    // added only once.
                                    if (!arrayElementSymbol.MemoryAddressInHex.Equals("N/A") && !addedSymbols.Contains(parsedText))
                                    {
                                        addedSymbols.Add(parsedText);
                                        // Add array element symbol
                                        if (!probeSymbols.Any(s => s.Path.Equals(arrayElementSymbol.Path)))
                                            probeSymbols.Add(arrayElementSymbol);
                                    }
                                }
                            }
                        }
                        else if (pathAttribute.Value.Contains("."))
                        {
                            // contains a structure member element                                       
                            string parsedText = pathAttribute.Value;
                            // For a member path such as "st.a.b", only the top-level "st" is
                            // resolved and added. Its members come from the structure itself, so
                            // every saved member of one struct collapses into a single entry.
                            string symbolPath = parsedText.Substring(0, parsedText.IndexOf(".", StringComparison.Ordinal));

                            if (!string.IsNullOrEmpty(symbolPath))
                            {
                                ProbeSymbol probeSymbol = model.GetSymbolInformationCommand(symbolPath, false, false);
                                if (probeSymbol != null)
                                    Set_CustomProperties(isCustomSymbolAttr, mask_EnabledAttr, mask_Start_BitAttr, mask_End_BitAttr, probeSymbol);

                                // Address "N/A" means the symbol has no memory location to read,
                                // so it is left out. The dedupe by path lets several saved members
                                // of one struct add it once.
                                if (probeSymbol != null && !probeSymbol.MemoryAddressInHex.Equals("N/A"))
                                {
                                    // Add symbol
                                    if (!probeSymbols.Any(s => s.Path.Equals(probeSymbol.Path)))
                                        probeSymbols.Add(probeSymbol);
                                }
                            }
                        }
                        else
                        {
                            // contains a symbol of any type                                        
                            string pathName = pathAttribute.Value;
                            ProbeSymbol probeSymbol = model.GetSymbolInformationCommand(pathName, false, false);

                            // A plain path with IsAnArrayElement and ElementIndex attributes is an
                            // element of a scalar array. The saved index is applied to the
                            // looked-up symbol directly, without cloning it.
                            if (probeSymbol != null && isAnArrayElementAttribute != null && elementIndexAttribute != null)
                            {
                                // this is added for cases of saving a workspace with added array elements of a scalar
                                bool isAnArrayElement = bool.Parse(isAnArrayElementAttribute.Value);
                                string index = string.Empty;

                                int arrayIndex;
                                if (int.TryParse(elementIndexAttribute.Value, out arrayIndex))
                                {
                                    index = arrayIndex.ToString(CultureInfo.InvariantCulture);
                                }
                                else
                                {
                                    index = elementIndexAttribute.Value;
                                }

                                probeSymbol.SetArrayProperties(isAnArrayElement, index);
                            }
                            if (probeSymbol != null)
                                Set_CustomProperties(isCustomSymbolAttr, mask_EnabledAttr, mask_Start_BitAttr, mask_End_BitAttr, probeSymbol);

                            if (probeSymbol != null && !probeSymbol.MemoryAddressInHex.Equals("N/A"))
                            {
                                // Add symbol
                                if (!probeSymbols.Any(s => s.Path.Equals(probeSymbol.Path)))
                                    probeSymbols.Add(probeSymbol);
                            }
                        }
                    }
                }

                // Add all symbols
                AddSymbolsFromList(probeSymbols, true, activeWorkbook, activeSheet, activeCell);
            }
        }

        /// <summary>
        /// Copies the optional custom and bit-mask attributes onto a restored symbol. An attribute
        /// that is absent or does not parse leaves the symbol's current value unchanged.
        /// </summary>
        private void Set_CustomProperties(XAttribute isCustomSymbolAttr, XAttribute mask_EnabledAttr, XAttribute mask_Start_BitAttr, XAttribute mask_End_BitAttr, ProbeSymbol symbol)
        {
            //IsCustomSymbol
            bool isCustomSymbol;
            if (isCustomSymbolAttr != null && bool.TryParse(isCustomSymbolAttr.Value, out isCustomSymbol))
            {
                symbol.IsCustomSymbol = isCustomSymbol;
            }

            //Mask_Enabled
            bool mask_Enabled;
            if (mask_EnabledAttr != null && bool.TryParse(mask_EnabledAttr.Value, out mask_Enabled))
            {
                symbol.Mask_Enabled = mask_Enabled;
            }
            //Mask_Start_Bit
            int mask_Start_Bit;
            if (mask_Start_BitAttr != null && int.TryParse(mask_Start_BitAttr.Value, out mask_Start_Bit))
            {
                symbol.Mask_Start_Bit = mask_Start_Bit;
            }
            //Mask_End_Bit
            int mask_End_Bit;
            if (mask_End_BitAttr != null && int.TryParse(mask_End_BitAttr.Value, out mask_End_Bit))
            {
                symbol.Mask_End_Bit = mask_End_Bit;
            }
        }

        #endregion

        #region Update

        /// <summary>
        /// Updates the spreadsheet with the specified control update.
        /// </summary>
        /// <param name="update">The update.</param>
        public override void Update(ControlUpdate update)
        {
            // Values are written only while the user has the sheet in the started state. Between
            // Stop and Start, incoming updates are dropped.
            if (ExcelWrapper.IsExcelInstalled() == false || _isApplicationStarted == false)
            {
                return;
            }

            UpdateSpreadsheet(update);
        }

        #endregion
    }
}
