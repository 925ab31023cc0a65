/*
 * Links one probe symbol to one Excel cell in both directions. Incoming ControlUpdate objects
 * write their formatted value into CellToUpdate. A new numeric ValueToWrite is converted to the
 * symbol's bytes and sent as a write request through the SendSymbolsToDispatcher singleton,
 * identified by ObjectToUpdate and ScreenId. Symbol changes raise PropertyChanged for bound views.
 */
#region References

using System;
using System.ComponentModel;
using Caltalix.Ucprobe.Common.Definitions;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser;
using Caltalix.Ucprobe.Infrastructure.Resources;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using Microsoft.Practices.Prism.Commands;
using Excel = Microsoft.Office.Interop.Excel;
using Caltalix.Ucprobe.Infrastructure.Resources.Language;
using System.Windows.Controls;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using System.Windows.Media.Imaging;

#endregion

namespace Caltalix.Ucprobe.Controls.Spreadsheet.Model.Common
{
    public class SpreadsheetCell: INotifyPropertyChanged
    {
        #region Constructor

        public const int DefaultRowIndex = 0;
        public const int DefaultColumnIndex = 0;
        public const int DefaultSheetIndex = 0;
        private const string EventAggregatorRequesterId = "SpreadsheetCell";
        private ProbeSymbol symbol;
        private string valueToWrite;

        /// <summary>
        /// The cell must be an Excel.Range, or the cast in InitProperties throws
        /// InvalidCastException. The first InitProperties call clears Symbol before the symbol is
        /// stored; the second sets it again through the property and creates the command.
        /// </summary>
        [CLSCompliant(false)]
        public SpreadsheetCell(ProbeSymbol symbol, object cell, string screenId, IUpdate objectToUpdate)
        {
            InitProperties();
            this.symbol = symbol;
            ScreenId = screenId;
            ObjectToUpdate = objectToUpdate;
            InitProperties(Symbol, cell);
        }

        #endregion

        #region Events

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #endregion

        #region Public Properties

        public string ScreenId { get; set; }

        protected IUpdate ObjectToUpdate { get; set; }

        public static BitmapSource ImageDelete
        {
            get
            {
                return ResourceLocator.GetBitmapSource(Caltalix.Ucprobe.Infrastructure.Resources.Language.Infrastructure.WE_imgDelete);
            }
        }

        public static BitmapSource ImageView
        {
            get
            {
                return ResourceLocator.GetBitmapSource(Caltalix.Ucprobe.Infrastructure.Resources.Language.Infrastructure.Toolbar_SymbolManager_Image);
            }
        }

        public DelegateCommand<object> ViewCellCommand { get; set; }

        public ProbeSymbol Symbol
        {
            get { return symbol; }
            set
            {
                symbol = value;
                OnPropertyChanged("Symbol");
            }
        }

        /// <summary>
        /// A value equal to the current one does nothing: no write and no notification. Because the
        /// field starts as an empty string, the first set of "5" sends a write, and a second "5"
        /// sends nothing.
        /// </summary>
        public string ValueToWrite
        {
            get { return valueToWrite; }
            set
            {
                if (!valueToWrite.Equals(value))
                {
                    valueToWrite = value;
                    WriteValueToTarget(valueToWrite);
                    OnPropertyChanged("ValueToWrite");
                }
            }
        }

        /// <summary>
        /// SymbolName, SymbolType and SymbolPath read straight from Symbol, so they throw if Symbol
        /// is null. They are not announced when Symbol changes.
        /// </summary>
        public string SymbolName
        {
            get
            {
                return Symbol.Name;
            }
        }

        public string SymbolType
        {
            get
            {
                return Symbol.DataType;
            }
        }

        public string SymbolPath
        {
            get
            {
                return Symbol.Path;
            }
        }

        [CLSCompliant(false)]
        public Excel.Range CellToUpdate { get; set; }

        #endregion

        #region IMappingDiagramExternaWindownControl
          
         public UserControl ControlView { get; set; }

        #endregion

        #region Public Methods

        public void Start()
        {

        }

        public void Stop()
        {

        }

        /// <summary>
        /// The formatted value is written as text; the cell receives the result of
        /// FormattedValue.ToString().
        /// </summary>
        public void UpdateCell(ControlUpdate update)
        {
            CellToUpdate.Value = update.FormattedValue.ToString();
        }

        #endregion

        #region Protected Methods

        protected virtual void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Text that does not parse as a double under the current culture, such as "abc", is stored
        /// in ValueToWrite but never sent. "12.5" is converted into the symbol's byte form and
        /// sent.
        /// </summary>
        private void WriteValueToTarget(string value)
        {
            double vToWrite;

            if(double.TryParse(value, out vToWrite))
            {
                var valueToWrite = Caltalix.Ucprobe.Infrastructure.Model.Definitions.GetByteInformation(symbol, vToWrite);
                SendSymbolsToDataSupervisor(Symbol, valueToWrite);
            }
        }

        /// <summary>
        /// Sends a Write task carrying the byte array, tagged with ObjectToUpdate and ScreenId so
        /// the request can be traced back to this cell.
        /// </summary>
        private void SendSymbolsToDataSupervisor(ProbeSymbol assignedSymbol, byte[] vToWrite)
        {
            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(assignedSymbol, ObjectToUpdate, ScreenId,
             TargetTaskType.TaskType.Write, 0, vToWrite, false, false, true);
        }

        private void InitProperties()
        {
            Symbol = null;
        }

        private void InitProperties(ProbeSymbol sbVisualSymbol, object cell)
        {
            Symbol = sbVisualSymbol;
            CellToUpdate = (Excel.Range)cell;
            // Starts the field at an empty string, so ValueToWrite's Equals check has a non-null
            // receiver on the first set.
            valueToWrite = string.Empty;
            InitCommands();
        }

        #endregion

        #region Commands

        private void InitCommands()
        {
            ViewCellCommand = new DelegateCommand<object>(ExecuteViewCellCommand, CanExecuteViewCellCommand);
        }

        private void ExecuteViewCellCommand(object arg)
        {
        }

        private bool CanExecuteViewCellCommand(object arg)
        {
            return true;
        }

        #endregion

        #region IMappingHandler

        protected virtual bool ThrowOnInvalidPropertyName { get; set; }

        [System.Diagnostics.Conditional("DEBUG"), System.Diagnostics.DebuggerStepThrough]
        private void VerifyPropertyName(string propertyName)
        {
            // Verify that the property name matches a real, 
            // public, instance property on this object.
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
