/*
 * Shows how much of the ISR stack is in use, from values read off the target. Set_EnabledStatus
 * sets the control's look and, when it is enabled, looks up four symbols through a delegate and
 * records whether all of them have a memory address. Start then registers the size, free and used
 * symbols with the dispatcher singleton, passing this control as the receiver, and sets
 * is_Running. Update parses each value that arrives, stores it by symbol path and recomputes the
 * bar graph's percentage and color. Set_EnabledStatus(true, ...) must run before Start, or Start
 * does nothing.
 */
using Caltalix.Ucprobe.Common.Definitions;
using Caltalix.Ucprobe.Common.Settings.Application;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.View.KernelAwarenessScreen.Common
{
    [CLSCompliant(false)]
    public partial class ISR_UsageViewer : UserControl, IUpdate, INotifyPropertyChanged
    {
        #region VARIABLES

        // Symbols defaults address and alias
        private const string OS_CFG_ISR_STK = "OSCfg_ISRStk";

        /// <summary>
        /// Each symbol name here serves two purposes: it is passed to the lookup delegate in
        /// Init_Symbols, and it is matched against update.Symbol.Path in Update. OS_CFG_ISR_STK
        /// itself is never read; its symbol only supplies the displayed address.
        /// </summary>
        private const string OS_CFG_ISR_STK_SIZE = "OSCfg_ISRStkSize";

        private const string OS_CFG_ISR_STK_FREE = "OSISRStkFree";

        private const string OS_CFG_ISR_STK_USED = "OSISRStkUsed";

        // "Disable" User control (while no symbols defined for it)
        private const double DISABLED_OPACITY = 0.3;

        /// <summary>
        /// Applied in Set_EnabledStatus: full opacity and no tooltip when enabled, dimmed with
        /// DISABLED_TOOLTIP when disabled.
        /// </summary>
        private const double ENABLED_OPACITY = 1.0;

        private const string DISABLED_TOOLTIP = "The ISR viewer is unavailable.";

        // ISR variables properties management
        private const string ISR_STK_DEFAULT_NAME = "OSCfg_ISRStk[]";

        /// <summary>
        /// Bound from XAML through DataContext; set only by Init_Symbols.
        /// </summary>
        private string _ISR_Stack_Name;

        private string _ISR_Stack_Address;

        /// <summary>
        /// Used, free and size are written only from Update, and only while is_Running is true.
        /// </summary>
        private UInt32 _ISR_Stack_Used;

        private UInt32 _ISR_Stack_Free;

        private UInt32 _ISR_Stack_Size;

        // This value will determine if the control should be enabled and initialized
        private bool is_Running;

        // Symbols defined in Communication Browser
        private ProbeSymbol _oS_CFG_ISR_STK_Symbol;

        private ProbeSymbol _oS_CFG_ISR_STK_SIZE_Symbol;

        private ProbeSymbol _oS_CFG_ISR_STK_FREE_Symbol;

        private ProbeSymbol _oS_CFG_ISR_STK_USED_Symbol;

        // Symbols checks
        private bool _symbolsConfigured;

        // Bar Graph variables
        private double _percentage_Calculation;

        private Color _percentage_Color;

        #endregion VARIABLES

        #region PROPERTIES

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #region ISR_Stack_Name

        /// <summary>
        /// Sets and gets the ISR_Stack_Name property.
        /// Changes to that property's value raise the PropertyChanged event.
        /// </summary>
        public String ISR_Stack_Name
        {
            get
            {
                return _ISR_Stack_Name;
            }

            set
            {
                // Null or empty values are ignored. When Init_Symbols passes string.Empty because
                // the symbols are not configured, the previous name stays in place.
                if (!string.IsNullOrEmpty(value) && !(value.Equals(_ISR_Stack_Name)))
                {
                    _ISR_Stack_Name = value;
                    OnPropertyChanged("ISR_Stack_Name");
                }
            }
        }

        #endregion ISR_Stack_Name

        #region ISR_Stack_Address

        /// <summary>
        /// Sets and gets the ISR_Stack_Address property.
        /// Changes to that property's value raise the PropertyChanged event.
        /// </summary>
        public String ISR_Stack_Address
        {
            get
            {
                return _ISR_Stack_Address;
            }

            set
            {
                if (!string.IsNullOrEmpty(value) && !(value.Equals(_ISR_Stack_Address)))
                {
                    _ISR_Stack_Address = value;
                    OnPropertyChanged("ISR_Stack_Address");
                }
            }
        }

        #endregion ISR_Stack_Address

        #region ISR_Stack_Used

        /// <summary>
        /// Sets and gets the ISR_Stack_Used property.
        /// Changes to that property's value raise the PropertyChanged event.
        /// </summary>
        public UInt32 ISR_Stack_Used
        {
            get
            {
                return _ISR_Stack_Used;
            }

            set
            {
                // Equal values raise no PropertyChanged, so repeated identical reads do not
                // disturb the bindings.
                if (_ISR_Stack_Used != value)
                {
                    _ISR_Stack_Used = value;
                    OnPropertyChanged("ISR_Stack_Used");
                }
            }
        }

        #endregion ISR_Stack_Used

        #region ISR_Stack_Free

        /// <summary>
        /// Sets and gets the ISR_Stack_Free property.
        /// Changes to that property's value raise the PropertyChanged event.
        /// </summary>
        public UInt32 ISR_Stack_Free
        {
            get
            {
                return _ISR_Stack_Free;
            }

            set
            {
                if (_ISR_Stack_Free != value)
                {
                    _ISR_Stack_Free = value;
                    OnPropertyChanged("ISR_Stack_Free");
                }
            }
        }

        #endregion ISR_Stack_Free

        #region ISR_Stack_Size

        /// <summary>
        /// Sets and gets the ISR_Stack_Size property.
        /// Changes to that property's value raise the PropertyChanged event.
        /// </summary>
        public UInt32 ISR_Stack_Size
        {
            get
            {
                return _ISR_Stack_Size;
            }

            set
            {
                if (_ISR_Stack_Size != value)
                {
                    _ISR_Stack_Size = value;
                    OnPropertyChanged("ISR_Stack_Size");
                }
            }
        }

        #endregion ISR_Stack_Size

        #region Percentage Calculation

        /// <summary>
        /// Sets and gets the Percentage_Calculation property.
        /// Changes to that property's value raise the PropertyChanged event.
        /// </summary>
        public double Percentage_Calculation
        {
            get
            {
                return _percentage_Calculation;
            }

            set
            {
                // This is an exact double comparison, so any change in the computed ratio raises
                // PropertyChanged.
                if (_percentage_Calculation != value)
                {
                    _percentage_Calculation = value;
                    OnPropertyChanged("Percentage_Calculation");
                }
            }
        }

        #endregion Percentage Calculation

        #region Percentage Color

        /// <summary>
        /// Sets and gets the Percentage_Color property.
        /// Changes to that property's value raise the PropertyChanged event.
        /// </summary>
        public Color Percentage_Color
        {
            get
            {
                return _percentage_Color;
            }

            set
            {
                if (_percentage_Color != value)
                {
                    _percentage_Color = value;
                    OnPropertyChanged("Percentage_Color");
                }
            }
        }

        #endregion Percentage Color

        public bool UpdateWhenVisible { get; set; }

        private bool ThrowOnInvalidPropertyName { get; set; }

        #endregion PROPERTIES

        #region PUBLIC METHODS


        /// <summary>
        /// FormattedValue is always filled in when a symbol is present, even while stopped. The
        /// value is stored only while running and only if its text parses as a UInt32. For example,
        /// "512" arriving for OSCfg_ISRStkSize sets ISR_Stack_Size to 512. Text that does not parse
        /// as a plain decimal integer is dropped, and the graph is not recomputed.
        /// </summary>
        public void Update(ControlUpdate update)
        {
            if ((update.Symbol != null))
            {
                update.FormattedValue = Definitions.GetFormattedValue(update.Symbol.DataType, update.Symbol.SizeInBytes, update.Value, false);

                var symPath = update.Symbol.Path;

                // Check if the is_Running has being enable first
                if (is_Running)
                {
                    UInt32 var;
                    if (UInt32.TryParse(update.FormattedValue.ToString(), out var))
                    {
                        // A path matching none of the three cases changes no field, but the graph
                        // is still recomputed below.
                        switch (symPath)
                        {
                            case OS_CFG_ISR_STK_SIZE:
                                ISR_Stack_Size = var;
                                break;

                            case OS_CFG_ISR_STK_FREE:
                                ISR_Stack_Free = var;
                                break;

                            case OS_CFG_ISR_STK_USED:
                                ISR_Stack_Used = var;
                                break;
                        }

                        // The graph is recomputed after every accepted value, so between reads it
                        // can combine a new used value with an older size.
                        Set_ColoredBarGraph();
                    }
                }
            }
        }

        public ISR_UsageViewer()
        {
            this.InitializeComponent();

            // Set the Data Context to the current instance
            this.DataContext = this;

            // Set initial properties values
            this.is_Running = false;
            this._symbolsConfigured = false;
        }

        internal void Start(CommunicationSettings settings)
        {
            // If the control is disabled or any symbol lacked an address, this call silently does
            // nothing and is_Running stays false.
            if (this.IsEnabled == true && _symbolsConfigured)
            {
                // Only these three symbols are registered for reads; the base stack symbol
                // supplies only the address.
                AddExpressionsToDataSupervisor(this._oS_CFG_ISR_STK_SIZE_Symbol);
                AddExpressionsToDataSupervisor(this._oS_CFG_ISR_STK_FREE_Symbol);
                AddExpressionsToDataSupervisor(this._oS_CFG_ISR_STK_USED_Symbol);

                is_Running = true;
            }
        }

        internal void Stop()
        {
            // Only the flag changes. Updates can still arrive and are formatted in Update, but
            // they no longer change the stored values.
            is_Running = false;
        }

        #endregion PUBLIC METHODS

        #region PRIVATE METHODS

        /// <summary>
        /// Passing false only dims the control and disables it. Symbols and _symbolsConfigured from
        /// an earlier enable are kept, so a later Start still checks IsEnabled first.
        /// </summary>
        internal void Set_EnabledStatus(bool status, Definitions.GetSymbolInformationDelegate getSymbolInformation)
        {
            this.Opacity = status ? ENABLED_OPACITY : DISABLED_OPACITY;
            this.ToolTip = status ? null : DISABLED_TOOLTIP;
            this.IsEnabled = status;

            if (status)
            {
                Init_Symbols(getSymbolInformation);
            }
        }

        /// <summary>
        /// Notifies listeners that a property value has changed.
        /// </summary>
        /// <param name="propertyName">Name of the property used to notify listeners.</param>
        private void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                this.PropertyChanged(this, e);
            }
        }

        /// <summary>
        /// Because of Conditional("DEBUG"), calls to this method are removed in release builds.
        /// </summary>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        private void VerifyPropertyName(String propertyName)
        {
            // Verify that the property name matches a real,  
            // public, instance property on this object.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;

                // The message is thrown only when ThrowOnInvalidPropertyName is set. Otherwise a
                // bad name is noticed and then discarded.
                if (this.ThrowOnInvalidPropertyName)
                    throw new Exception(msg);
            }
        }

        /// <summary>
        /// A null delegate leaves every field unchanged. Each symbol is looked up with the same
        /// flags (true, false). _symbolsConfigured ends true only when none of the four addresses
        /// equals "N/A".
        /// </summary>
        private void Init_Symbols(Definitions.GetSymbolInformationDelegate getSymbolInformation)
        {
            if (getSymbolInformation != null)
            {
                _oS_CFG_ISR_STK_Symbol = getSymbolInformation(OS_CFG_ISR_STK, true, false);
                _oS_CFG_ISR_STK_SIZE_Symbol = getSymbolInformation(OS_CFG_ISR_STK_SIZE, true, false);
                _oS_CFG_ISR_STK_FREE_Symbol = getSymbolInformation(OS_CFG_ISR_STK_FREE, true, false);
                _oS_CFG_ISR_STK_USED_Symbol = getSymbolInformation(OS_CFG_ISR_STK_USED, true, false);

                // Check if symbol has been loaded/configured in Symbol Browser 
                this._symbolsConfigured =
                    !(
                        _oS_CFG_ISR_STK_Symbol.MemoryAddressInHex.Equals("N/A") ||
                        _oS_CFG_ISR_STK_SIZE_Symbol.MemoryAddressInHex.Equals("N/A") ||
                        _oS_CFG_ISR_STK_FREE_Symbol.MemoryAddressInHex.Equals("N/A") ||
                        _oS_CFG_ISR_STK_USED_Symbol.MemoryAddressInHex.Equals("N/A")
                    );

                // When the symbols are not configured, the empty string is rejected by the setter,
                // so an earlier name and address remain displayed.
                this.ISR_Stack_Name = this._symbolsConfigured ? ISR_STK_DEFAULT_NAME : string.Empty;
                // The shown address is the base stack symbol's hex address, formatted by
                // SymbolsDefinitions.
                this.ISR_Stack_Address = this._symbolsConfigured ? SymbolsDefinitions.GetCustom_MemAddress_Format(_oS_CFG_ISR_STK_Symbol.MemoryAddressInHex, false) : string.Empty;
            }
        }

        private void AddExpressionsToDataSupervisor(ProbeSymbol symbol)
        {
            // Registers the symbol as a read on the "AUX" channel, passing this control (an
            // IUpdate) as the receiver of read results.
            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(symbol, this, "AUX", TargetTaskType.TaskType.Read, 0, null, false, false, true);
        }

        private void Set_ColoredBarGraph()
        {
            // While the size is 0, for instance before its first read, the percentage and color
            // keep their previous values, which also avoids dividing by zero.
            if (ISR_Stack_Size > 0)
            {
                // For example, used 700 and size 1000 give 70.0. This is not below 70 and not at
                // or above 90, so it falls through to yellow.
                this.Percentage_Calculation = (double)(ISR_Stack_Used * 100) / ISR_Stack_Size;

                if (this.Percentage_Calculation < 70)
                {
                    // Bands: below 70 is green, 70 up to but not including 90 is yellow, and 90 or
                    // more (for example used 900 of 1000) is red.
                    this.Percentage_Color = Definitions.GreenSolidColor;
                }
                else if (this.Percentage_Calculation >= 90)
                {
                    this.Percentage_Color = Definitions.RedSolidColor;
                }
                else
                {
                    this.Percentage_Color = Definitions.YellowSolidColor;
                }
            }
        }

        #endregion PRIVATE METHODS
    }
}
