/*
 * Shows a dialog for placing an array symbol onto an Excel sheet at the active cell, and runs the
 * chosen placement on a background worker. The constructor stores the Excel cell, sheet and
 * workbook, then fills the bound symbol details, sets up the range limits and shows the char-array
 * option when it applies. Apply copies the control values into private properties and starts the
 * worker. The worker then dispatches on SelectedOption to a view-model method, picking the
 * structure variant for arrays of structures. When the worker completes, the dialog closes; Cancel
 * asks the worker to stop and closes at once.
 */
#region References

using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using Caltalix.Ucprobe.Controls.Spreadsheet.ViewModel;
using Caltalix.Ucprobe.Infrastructure.View.CustomControls.Models;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using Application = System.Windows.Application;
using Excel = Microsoft.Office.Interop.Excel;
using MessageBox = System.Windows.MessageBox;

#endregion

namespace Caltalix.Ucprobe.Controls.Spreadsheet.Model.Common
{
    /// <summary>
    /// Interaction logic for ArrayPositionOnSpreadsheet.xaml
    /// </summary>
    public partial class ArrayPositionOnSpreadsheet : Window, INotifyPropertyChanged
    {
        #region Private Fields

        /// <summary>
        /// The seven placements the dialog offers. Apply sets one from the checked radio button,
        /// and PerformOperation dispatches on it; Concatenate is the first member, so it is also
        /// the default value.
        /// </summary>
        private enum OptionToAdd
        {
            Concatenate,
            FullHorizontal,
            FullVertical,
            RangeHorizontal,
            RangeVertical,
            ElementsHorizontal,
            ElementsVertical,
        }

        /// <summary>
        /// Created once in InitWorker and reused for every Apply. It is also handed to the
        /// view-model methods along with the DoWorkEventArgs.
        /// </summary>
        private BackgroundWorker worker;
        /// <summary>
        /// The cell, sheet and workbook given at construction; every placement writes relative to
        /// these Excel objects.
        /// </summary>
        private readonly Excel.Range _activeCell;
        private readonly Excel.Worksheet _activeSheet;
        private readonly Excel.Workbook _activeWorkbook;

		#endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="T:ArrayPositionOnSpreadsheet"/> class.
        /// </summary>
        /// <param name="symbol">The symbol.</param>
        /// <param name="viewModel">The view model.</param>
        /// <param name="activeCell">The active cell.</param>
        /// <param name="activeSheet">The active sheet.</param>
        /// <param name="activeWorkbook">The active workbook.</param>
        public ArrayPositionOnSpreadsheet(
            ProbeSymbol symbol,
            SpreadsheetViewModel viewModel,
            Excel.Range activeCell,
            Excel.Worksheet activeSheet,
            Excel.Workbook activeWorkbook)
        {
            InitializeComponent();
            _activeCell = activeCell;
            _activeSheet = activeSheet;
            _activeWorkbook = activeWorkbook;

            // Set before InitProperties so that the PropertyChanged events raised there reach
            // bindings that already point at this window.
            DataContext = this;

            InitProperties(symbol, viewModel);
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// RangeMin, RangeMax, Elements and SelectedOption are copies of control values taken on
        /// the UI thread in btnApply_Click. The worker thread reads these copies, because WPF
        /// controls may only be touched from the thread that created them.
        /// </summary>
        private int RangeMin { get; set; }

        private int RangeMax { get; set; }

        private string Elements { get; set; }

        private OptionToAdd SelectedOption { get; set; }

        #endregion

        #region Public Properties

        public string SymbolName { get; set; }

        public string SymbolType { get; set; }

        public int SymbolSize { get; set; }

        public int SymbolArraySize { get; set; }

        #endregion

        #region Properties to handle

        private ProbeSymbol Symbol { get; set; }
        private SpreadsheetViewModel ViewModel { get; set; }
        private string ActiveCellAddress { get; set; }

        #endregion

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

		#region Controls Methods

        private void txtMin_OnValueToLarge(object sender, ValueToLargeEventArgs e)
        {
        }

        private void txtMin_OnValueToSmall(object sender, ValueToSmallEventArgs e)
        {
        }

        private void txtMax_OnValueToLarge(object sender, ValueToLargeEventArgs e)
        {
        }

        private void txtMax_OnValueToSmall(object sender, ValueToSmallEventArgs e)
        {
        }

        private void txtElements_OnInvalidEntry(object sender, OnInvalidEntryArgs e)
        {
        }

        private void txtElements_OnNumberOfItemsExceedArraySize(object sender, EventArgs e)
        {
        }

        private void txtElements_OnValueToLarge(object sender, ValueToLargeEventArgs e)
        {
        }

        private void txtElements_OnValueToSmall(object sender, ValueToSmallEventArgs e)
        {
        }

		#endregion

		#region Events Methods

		/// <summary>
		/// CancelAsync only raises the worker's cancellation request; the window closes
		/// immediately, without waiting for the worker to stop.
		/// </summary>
		private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            if (worker != null)
            {
                worker.CancelAsync();
            }

            Close();
        }

        /// <summary>
        /// BackgroundWorker raises this on the thread that started it, here the UI thread, so the
        /// status overlay can be hidden and the window closed directly.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            gridStatus.Visibility = Visibility.Collapsed;
            Close();
        }

        /// <summary>
        /// Runs on a thread-pool thread, so everything below it must avoid the dialog's controls.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            PerformOperation(e);
        }

        /// <summary>
        /// Has no default branch, so a value outside the seven members does nothing and the worker
        /// simply completes.
        /// </summary>
        private void PerformOperation(DoWorkEventArgs doWorkEventArgs)
        {
            switch (SelectedOption)
            {
                    case OptionToAdd.FullHorizontal:
                    AddFullHorizontalArray(doWorkEventArgs);
                    break;

                    case OptionToAdd.FullVertical:
                    AddFullVerticalArray(doWorkEventArgs);
                    break;

                    case OptionToAdd.RangeHorizontal:
                    AddRangeHorizontal(doWorkEventArgs);
                    break;

                    case OptionToAdd.RangeVertical:
                    AddRangeVertical(doWorkEventArgs);
                    break;

                    case OptionToAdd.ElementsHorizontal:
                    AddElementsHorizontal(doWorkEventArgs);
                    break;

                    case OptionToAdd.ElementsVertical:
                    AddElementsVertical(doWorkEventArgs);
                    break;

                case OptionToAdd.Concatenate:
                    ConcatenateArray(doWorkEventArgs);
                    break;

            }
        }

        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            // Empty or non-numeric text in the From or To box stops a range placement here, before
            // the overlay is shown; the boxes are seeded in InitRangeProperties so that they start
            // valid. The other placements do not use the boxes.
            int rangeMin;
            int rangeMax;
            // The non-short-circuit & runs both TryParse calls, so both out variables are always
            // assigned. A failed parse leaves its variable at 0.
            bool rangeValid = int.TryParse(txtMin.Text, out rangeMin) & int.TryParse(txtMax.Text, out rangeMax);
            if (!rangeValid && (rbtnRangeHorizontal.IsChecked == true || rbtnRangeVertical.IsChecked == true))
            {
                MessageBox.Show("Please enter valid numbers in the From and To boxes.");
                return;
            }

            // The status overlay stays visible until worker_RunWorkerCompleted collapses it.
            gridStatus.Visibility = Visibility.Visible;

            // Taken before the worker starts, because the worker thread must not read txtMin,
            // txtMax or txtElements.
            RangeMin = rangeMin;
            RangeMax = rangeMax;
            Elements = txtElements.Text;

            // If no button is checked, SelectedOption keeps its previous value. On the first Apply
            // that value is the enum default, Concatenate.
            if (rbtnFullHorizontal.IsChecked == true)
            {
                SelectedOption = OptionToAdd.FullHorizontal;
            }
            else if (rbtnFullVertical.IsChecked == true)
            {
                SelectedOption = OptionToAdd.FullVertical;
            }
            else if (rbtnRangeHorizontal.IsChecked == true)
            {
                SelectedOption = OptionToAdd.RangeHorizontal;
            }
            else if (rbtnRangeVertical.IsChecked == true)
            {
                SelectedOption = OptionToAdd.RangeVertical;
            }
            else if (rbtnElementsHorizontal.IsChecked == true)
            {
                SelectedOption = OptionToAdd.ElementsHorizontal;
            }
            else if (rbtnElementsVertical.IsChecked == true)
            {
                SelectedOption = OptionToAdd.ElementsVertical;
            }
            else if (rbtnConcatenate.IsChecked == true)
            {
                SelectedOption = OptionToAdd.Concatenate;
            }

            // Queues worker_DoWork on a background thread and returns; the dialog closes from
            // worker_RunWorkerCompleted.
            worker.RunWorkerAsync();
        }

		#endregion

		#region Private methods

        /// <summary>
        /// Arrays of structures go to the structure variant and every other symbol goes to the
        /// plain one. A symbol that is itself an array element is skipped in both branches, so the
        /// worker completes without writing anything. The four range and elements methods below
        /// follow the same pattern.
        /// </summary>
        private void AddFullHorizontalArray(DoWorkEventArgs doWorkEventArgs)
        {
            if (Symbol.IsStruct && Symbol.IsArray)
            {
                if (!Symbol.IsAnArrayElement)
                {
                    ViewModel.AddFullHorizontalArrayOfStructures(Symbol, worker, doWorkEventArgs, _activeCell, _activeSheet, _activeWorkbook);
                }
            }
            else
            {
                if (!Symbol.IsAnArrayElement)
                {
                    ViewModel.AddFullHorizontalArray(Symbol, worker, doWorkEventArgs, _activeCell, _activeSheet, _activeWorkbook);
                }
            }

        }

        /// <summary>
        /// Vertical counterpart of AddFullHorizontalArray, with the same structure and
        /// array-element checks.
        /// </summary>
        private void AddFullVerticalArray(DoWorkEventArgs doWorkEventArgs)
        {
            if (Symbol.IsStruct && Symbol.IsArray)
            {
                if (!Symbol.IsAnArrayElement)
                {
                    ViewModel.AddFullVerticalArrayOfStructures(Symbol, worker, doWorkEventArgs, _activeCell, _activeSheet, _activeWorkbook);
                }
            }
            else
            {
                if (!Symbol.IsAnArrayElement)
                {
                    ViewModel.AddFullVerticalArray(Symbol, worker, doWorkEventArgs, _activeCell, _activeSheet, _activeWorkbook);
                }
            }
        }

        /// <summary>
        /// Passes the From and To indices taken at Apply, for example 2 and 5 for elements 2 to 5.
        /// </summary>
        private void AddRangeHorizontal(DoWorkEventArgs doWorkEventArgs)
        {
            if (Symbol.IsStruct && Symbol.IsArray)
            {
                if (!Symbol.IsAnArrayElement)
                {
                    ViewModel.AddRangeHorizontalArrayOfStructures(Symbol, RangeMin, RangeMax, worker, doWorkEventArgs, _activeCell, _activeSheet, _activeWorkbook);
                }
            }
            else
            {
                if (!Symbol.IsAnArrayElement)
                {
                    ViewModel.AddRangeHorizontal(Symbol, RangeMin, RangeMax, worker, doWorkEventArgs, _activeCell, _activeSheet, _activeWorkbook);
                }
            }
        }

        private void AddRangeVertical(DoWorkEventArgs doWorkEventArgs)
        {
            if (Symbol.IsStruct && Symbol.IsArray)
            {
                if (!Symbol.IsAnArrayElement)
                {
                    ViewModel.AddRangeVerticalArrayOfStructures(Symbol, RangeMin, RangeMax, worker, doWorkEventArgs, _activeCell, _activeSheet, _activeWorkbook);
                }
            }
            else
            {
                if (!Symbol.IsAnArrayElement)
                {
                    ViewModel.AddRangeVertical(Symbol, RangeMin, RangeMax, worker, doWorkEventArgs, _activeCell, _activeSheet, _activeWorkbook);
                }
            }
        }

        /// <summary>
        /// Passes the Elements text unparsed; the view model interprets it.
        /// </summary>
        private void AddElementsHorizontal(DoWorkEventArgs doWorkEventArgs)
        {
            if (Symbol.IsStruct && Symbol.IsArray)
            {
                if (!Symbol.IsAnArrayElement)
                {
                    ViewModel.AddElementsHorizontalArrayOfStructures(Symbol, Elements, worker, doWorkEventArgs, _activeCell, _activeSheet, _activeWorkbook);
                }
            }
            else
            {
                if (!Symbol.IsAnArrayElement)
                {
                    ViewModel.AddElementsHorizontal(Symbol, Elements, worker, doWorkEventArgs, _activeCell, _activeSheet, _activeWorkbook);
                }
            }
        }

        private void AddElementsVertical(DoWorkEventArgs doWorkEventArgs)
        {
            if (Symbol.IsStruct && Symbol.IsArray)
            {
                if (!Symbol.IsAnArrayElement)
                {
                    ViewModel.AddElementsVerticalArrayOfStructures(Symbol, Elements, worker, doWorkEventArgs, _activeCell, _activeSheet, _activeWorkbook);
                }
            }
            else
            {
                if (!Symbol.IsAnArrayElement)
                {
                    ViewModel.AddElementsVertical(Symbol, Elements, worker, doWorkEventArgs, _activeCell, _activeSheet, _activeWorkbook);
                }
            }
        }

        /// <summary>
        /// Has no structure branch: it is reached only when the Concatenate option is checked,
        /// which InitConcatenateSection offers only for char arrays.
        /// </summary>
        private void ConcatenateArray(DoWorkEventArgs doWorkEventArgs)
        {
            if (!Symbol.IsAnArrayElement)
            {
                ViewModel.ConcatenateArray(Symbol, worker, doWorkEventArgs, _activeCell, _activeSheet, _activeWorkbook);
            }
        }

        /// <summary>
        /// The order matters. InitSymbolInformation must run before InitRangeProperties, which uses
        /// SymbolArraySize, and before InitConcatenateSection, which uses SymbolType. The
        /// concatenate default is applied last, after FullHorizontal is checked.
        /// </summary>
        private void InitProperties(ProbeSymbol symbol, SpreadsheetViewModel viewModel)
        {
            Symbol = symbol;
            ViewModel = viewModel;

            rbtnFullHorizontal.IsChecked = true;

            InitSymbolInformation(symbol);
            InitActiveCellAddress();
            InitRangeProperties();
            InitWorker();
            InitConcatenateSection();
        }

        private void InitConcatenateSection()
        {
            bool showConcatenateOption = CheckForSymbolTypeForConcatenate();
            // Hides the whole concatenate section for non-char-array symbols and sets its radio
            // button to match.
            dashboardToConcatenate.Visibility = showConcatenateOption ? Visibility.Visible : Visibility.Collapsed;
            rbtnConcatenate.IsChecked = showConcatenateOption;
        }

        /// <summary>
        /// SymbolType must be non-null here, or Contains throws. "char[16]" and "unsigned char[8]"
        /// return true; "char" (no bracket) and "int[4]" return false.
        /// </summary>
        private bool CheckForSymbolTypeForConcatenate()
        {
            //verify if is a char array elements
            var dataType = SymbolType;

            if (dataType.Contains("char") && dataType.Contains("["))
            {
               return true;
            }
            
            return false;
        }

        private void InitWorker()
        {
            worker = new BackgroundWorker();
            worker.DoWork += worker_DoWork;
            worker.RunWorkerCompleted += worker_RunWorkerCompleted;
            // The worker supports cancellation, so btnCancel_Click can call CancelAsync.
            worker.WorkerReportsProgress = true;
            worker.WorkerSupportsCancellation = true;
        }

        private void InitSymbolInformation(ProbeSymbol symbol)
        {
            SymbolName = symbol.Name;
            // SymbolSize is taken from SizeInBytes2, and SymbolArraySize from GetArrayTotalLength,
            // which also sizes the From and To limits.
            SymbolSize = symbol.SizeInBytes2;
            SymbolType = symbol.DataType;
            SymbolArraySize = symbol.GetArrayTotalLength();

            
            // Raised by hand because the auto-properties do not notify; this updates the bound
            // labels already attached through DataContext.
            OnPropertyChanged("SymbolName");
            OnPropertyChanged("SymbolSize");
            OnPropertyChanged("SymbolType");
            OnPropertyChanged("SymbolArraySize");

        }

        private void InitActiveCellAddress()
        {
            // An A1-style address such as "$B$3" becomes "B3" once the dollar signs are removed.
            ActiveCellAddress = _activeCell.get_Address(Type.Missing, Type.Missing, Excel.XlReferenceStyle.xlA1, Type.Missing, Type.Missing).Replace("$", String.Empty).Trim();


            // Content is an object, so += concatenates strings: each option's label gets the
            // address appended, for example "... B3".
            rbtnFullHorizontal.Content += ActiveCellAddress;
            rbtnFullVertical.Content += ActiveCellAddress;
            rbtnRangeHorizontal.Content += ActiveCellAddress;
            rbtnRangeVertical.Content += ActiveCellAddress;
            rbtnElementsHorizontal.Content += ActiveCellAddress;
            rbtnElementsVertical.Content += ActiveCellAddress;
            rbtnConcatenate.Content += ActiveCellAddress;
        }

        private void InitRangeProperties()
        {
            // For a 10-element array, From starts at 0, To starts at 9, and every box is limited
            // to 0..9. For a 0-element array the maximum becomes -1, below the minimum of 0.
            var maximumRange = SymbolArraySize - 1;
            txtMin.Text = (0).ToString();
            txtMin.Value = 0;
            txtMin.MinValue = 0;
            txtMin.MaxValue = maximumRange;

            txtMax.Text = (maximumRange).ToString(CultureInfo.InvariantCulture);
            txtMax.Value = maximumRange;
            txtMax.MinValue = 0;
            txtMax.MaxValue = maximumRange;

            txtElements.MinValue = 0;
            txtElements.MaxValue = maximumRange;
            // The full array length is passed so that the elements box can check how many items
            // are entered.
            txtElements.ArrayLength = SymbolArraySize;
        }

		#endregion

		#region INotifyPropertyChanged Members

        /// <summary>
        /// Copies the delegate to a local first, so that an unsubscribe between the null check and
        /// the call cannot leave it null.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        /// <summary>
        /// False unless set, so VerifyPropertyName never throws by default.
        /// </summary>
        private bool ThrowOnInvalidPropertyName { get; set; }

        /// <summary>
        /// Because of the Conditional attribute, calls to this method compile only in DEBUG builds.
        /// An unknown name throws only when ThrowOnInvalidPropertyName is true.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG"), System.Diagnostics.DebuggerStepThrough]
        private void VerifyPropertyName(string propertyName)
        {
            // Verify that the property name matches a real, public, instance property on this object.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;

                if (ThrowOnInvalidPropertyName)
                    throw new Exception(msg);
            }
        }

#endregion
	}
}
