/*
 * Holds a user-defined name for spreadsheet cells: its label, a highlight brush, the Excel ranges
 * it covers and an optional probe symbol. The symbol-derived strings return an empty string when
 * no symbol is set, so bound lists can show entries that are not yet linked. Only Name raises
 * PropertyChanged.
 */
#region References

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Caltalix.Ucprobe.Infrastructure.Resources;
using Caltalix.Ucprobe.Infrastructure.Resources.Language;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using Excel = Microsoft.Office.Interop.Excel;
#endregion

namespace Caltalix.Ucprobe.Controls.Spreadsheet.Model.Common
{
    public class SpreadsheetCustomName : INotifyPropertyChanged
    {
        #region Constructor)

        /// <summary>
        /// Starts as an empty name with no cells, a transparent brush and no symbol. This means
        /// every derived string reads empty until Symbol is set.
        /// </summary>
        public SpreadsheetCustomName()
        {
            name = string.Empty;
            AssociatedCells = new List<Excel.Range>();
            Color = Brushes.Transparent;
        }

        #endregion

        #region Properties to handle

        private string name;

        public SolidColorBrush Color { get; set; }

        public string SymbolName
        {
            get
            {
                if (Symbol == null)
                    return String.Empty;

                return Symbol.Name;
            }
        }

        /// <summary>
        /// Uses the invariant culture, so a size of 1024 reads "1024" whatever the user's locale.
        /// </summary>
        public string SymbolSize
        {
            get
            {
                if (Symbol == null)
                    return String.Empty;

                return Symbol.SizeInBytes.ToString(CultureInfo.InvariantCulture);
            }
        }

        public string SymbolMemoryAddress
        {
            get
            {
                if (Symbol == null)
                    return String.Empty;

                return Symbol.MemoryAddressInHex;
            }
        }

        /// <summary>
        /// The only property that notifies. Changing Symbol, Color or AssociatedCells does not
        /// refresh bindings of the derived strings.
        /// </summary>
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// Ranges are added to the list by callers; this class only holds them.
        /// </summary>
        public List<Excel.Range> AssociatedCells { get; set; }

        public ProbeSymbol Symbol { get; set; }
        #endregion

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Public properties

        /// <summary>
        /// Looked up from the resource locator on each get, not cached.
        /// </summary>
        public static BitmapSource ImageCheck
        {
            get { return ResourceLocator.GetBitmapSource(Caltalix.Ucprobe.Infrastructure.Resources.Language.Infrastructure.Menu_imgChecked); }
        }

        public static BitmapSource ImageClear
        {
            get { return ResourceLocator.GetBitmapSource(Caltalix.Ucprobe.Infrastructure.Resources.Language.Infrastructure.Spreadsheet_ClearSelection); }
        }

        #endregion

        #region INotifyPropertyChanged Members

        protected virtual void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        protected virtual bool ThrowOnInvalidPropertyName { get; set; }

        /// <summary>
        /// Compiled only in DEBUG builds. An unknown name throws only when a subclass sets
        /// ThrowOnInvalidPropertyName to true.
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
