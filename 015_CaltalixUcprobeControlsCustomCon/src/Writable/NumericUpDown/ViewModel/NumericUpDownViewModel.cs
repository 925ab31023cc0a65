using Caltalix.Ucprobe.Common.Definitions;
using Caltalix.Ucprobe.Common.Settings;
using Caltalix.Ucprobe.Controls.CustomControls.Writable.NumericUpDown.ViewModel;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Writable;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using Syncfusion.Windows.Shared;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Xml.Linq;

namespace Caltalix.Ucprobe.Controls.CustomControls.Writable.NumericUpDown.ViewModel
{
    /// <summary>
    /// View model for the numeric up/down box. It writes values to the target's first assigned
    /// symbol, but only while monitoring runs and only when the value lies inside [MinimumValue,
    /// MaximumValue].
    /// </summary>
    public class NumericUpDownViewModel : IControlViewModel, INumericUpDownProperties
    {
        #region Constants
        private const Boolean ISSCROLLINGONCIRCLE_DEFAULT_VALUE = false;
        private const MaxValidation MAXVALIDATION_DEFAULT_VALUE = MaxValidation.OnLostFocus;
        private const MinValidation MINVALIDATION_DEFAULT_VALUE = MinValidation.OnLostFocus;
        private const Boolean USENULLOPTION_DEFAULT_VALUE = false;
        private const Int32 VALUE_DEFAULT_VALUE = 0;
        private const Int32 MIN_DEFAULT_VALUE = 0;
        private const Int32 MAX_DEFAULT_VALUE = 10;
        private const Boolean ENABLEEXTENDEDSCROLL_DEFAULT_VALUE = false;
        private const Boolean ENABLERANGEADORNER_DEFAULT_VALUE = false;
        private const Int32 STEP_DEFAULT_VALUE = 1;
        private const Boolean READONLY_DEFAULT_VALUE = false;
        #endregion Constants

        #region Members
        private Boolean _isScrollingOnCircle;
        private MaxValidation _max_Validation;
        private MinValidation _min_Validation;
        private Boolean _useNullOption;
        private Double _value;
        private Double _minimumValue;
        private Double _maximumValue;
        private Boolean _enableExtendedScrolling;
        private Boolean _enableRangeAdorner;
        private Double _step;
        private Boolean _isReadOnly;
        private Boolean _isRunning;
        #endregion Members

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="NumericUpDownViewModel"/> class.
        /// </summary>
        public NumericUpDownViewModel()
        {
            InitProperties();
        }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// Gets or sets a value indicating whether scrolling wraps around.
        /// </summary>
        public Boolean IsScrollingOnCircle
        {
            get
            {
                return _isScrollingOnCircle;
            }
            set
            {
                _isScrollingOnCircle = value;
                OnPropertyChanged("IsScrollingOnCircle");
            }
        }

        /// <summary>
        /// Gets or sets the maximum validation mode.
        /// </summary>
        public MaxValidation Max_Validation
        {
            get
            {
                return _max_Validation;
            }
            set
            {
                _max_Validation = value;
                OnPropertyChanged("Max_Validation");
            }
        }

        /// <summary>
        /// Gets or sets the minimum validation mode.
        /// </summary>
        public MinValidation Min_Validation
        {
            get
            {
                return _min_Validation;
            }
            set
            {
                _min_Validation = value;
                OnPropertyChanged("Min_Validation");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the null option is used.
        /// </summary>
        public Boolean UseNullOption
        {
            get
            {
                return _useNullOption;
            }
            set
            {
                _useNullOption = value;
                OnPropertyChanged("UseNullOption");
            }
        }

        /// <summary>
        /// Gets or sets the value. Values outside the range are ignored.
        /// </summary>
        public Double Value
        {
            get
            {
                return _value;
            }
            set
            {
                // The range check uses the current bounds, so the bounds must be set before Value.
                // With the defaults 0..10, setting 15 is dropped silently. Setting the same value
                // raises no change notification.
                if (_value != value && value >= MinimumValue && value <= MaximumValue)
                {
                    _value = value;
                    OnPropertyChanged("Value");
                }
            }
        }

        /// <summary>
        /// Gets or sets the minimum value.
        /// </summary>
        public Double MinimumValue
        {
            get
            {
                return _minimumValue;
            }
            set
            {
                _minimumValue = value;
                OnPropertyChanged("MinimumValue");
            }
        }

        /// <summary>
        /// Gets or sets the maximum value.
        /// </summary>
        public Double MaximumValue
        {
            get
            {
                return _maximumValue;
            }
            set
            {
                _maximumValue = value;
                OnPropertyChanged("MaximumValue");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether extended scrolling is enabled.
        /// </summary>
        public Boolean EnableExtendedScrolling
        {
            get
            {
                return _enableExtendedScrolling;
            }
            set
            {
                _enableExtendedScrolling = value;
                OnPropertyChanged("EnableExtendedScrolling");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the range adorner is enabled.
        /// </summary>
        public Boolean EnableRangeAdorner
        {
            get
            {
                return _enableRangeAdorner;
            }
            set
            {
                _enableRangeAdorner = value;
                OnPropertyChanged("EnableRangeAdorner");
            }
        }

        /// <summary>
        /// Gets or sets the step.
        /// </summary>
        public Double Step
        {
            get
            {
                return _step;
            }
            set
            {
                _step = value;
                OnPropertyChanged("Step");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the control is read only.
        /// </summary>
        public Boolean IsReadOnly
        {
            get
            {
                return _isReadOnly;
            }
            set
            {
                _isReadOnly = value;
                OnPropertyChanged("IsReadOnly");
                // AllowEdit is derived from IsReadOnly, so it has to be notified here as well.
                OnPropertyChanged("AllowEdit");
            }
        }

        /// <summary>
        /// Gets a value indicating whether editing is allowed.
        /// </summary>
        public Boolean AllowEdit
        {
            get
            {
                return !IsReadOnly;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether updates are applied.
        /// </summary>
        internal Boolean AllowUpdate
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the increase value command.
        /// </summary>
        public Microsoft.Practices.Prism.Commands.DelegateCommand<Object> IncreaseValueCommand
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the decrease value command.
        /// </summary>
        public Microsoft.Practices.Prism.Commands.DelegateCommand<Object> DecreaseValueCommand
        {
            get;
            set;
        }
        #endregion Properties

        #region Functions

        #region Public Functions
        /// <summary>
        /// Starts the control.
        /// </summary>
        /// <param name="settingsType">The settings type.</param>
        public override void Start(SettingsType settingsType)
        {
            _isRunning = true;
            // The commands can run only while _isRunning is true, so the buttons have to re-check
            // it on each start and stop.
            IncreaseValueCommand.RaiseCanExecuteChanged();
            DecreaseValueCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Stops the control.
        /// </summary>
        public override void Stop()
        {
            _isRunning = false;
            IncreaseValueCommand.RaiseCanExecuteChanged();
            DecreaseValueCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Called when viewmodel needs to be updated like a changing of symbol reference.
        /// </summary>
        /// <param name="update">An instance of ControlUpdate.</param>
        public override void Update(ControlUpdate update)
        {
            // Incoming target values replace Value only while AllowUpdate is set. They go through
            // the Value setter, so a reading outside the range is ignored.
            if (AllowUpdate && update != null && update.FormattedValue != null)
            {
                String result = update.FormattedValue.ToString();
                Double valueConverted;
                // This parse uses the current culture, unlike the invariant parse used when
                // loading from XML.
                if (!String.IsNullOrEmpty(result) && Double.TryParse(result, out valueConverted))
                {
                    Value = valueConverted;
                }
            }
        }

        /// <summary>
        /// Gets the XML structure includes the differents information 
        /// </summary>
        /// <param name="fileName">The name of file</param>
        /// <returns> <code> XElement result = ViewModel.GetXMLStructure(fileName); </code> </returns>
        public override XElement GetXMLStructure(String fileName, Boolean isSaveAsCall)
        {
            XElement content = new XElement("content");
            XElement definitions = new XElement("definitions");
            content.SetAttributeValue("ControlType", base.ControlModel.ControlType);
            content.SetAttributeValue("Type", base.ControlModel.SpecifigControlType);

            //Project values

            //Is Scrolling on circle
            definitions.SetAttributeValue("IsScrollingOnCircle", IsScrollingOnCircle);

            //Max_Validation
            definitions.SetAttributeValue("Max_Validation", Max_Validation);

            //Min_Validation
            definitions.SetAttributeValue("Min_Validation", Min_Validation);

            //Use Null Option
            definitions.SetAttributeValue("UseNullOption", UseNullOption);

            //Value
            definitions.SetAttributeValue("Value", Value);

            //Minimum Value
            definitions.SetAttributeValue("MinimumValue", MinimumValue);

            //Maximum Value
            definitions.SetAttributeValue("MaximumValue", MaximumValue);

            //Enable Extended Scrolling
            definitions.SetAttributeValue("EnableExtendedScrolling", EnableExtendedScrolling);

            //Enable Range Adorner
            definitions.SetAttributeValue("EnableRangeAdorner", EnableRangeAdorner);

            //Step
            definitions.SetAttributeValue("Step", Step);

            //Is Read Only
            definitions.SetAttributeValue("IsReadOnly", IsReadOnly);

            content.Add(definitions);

            return content;
        }
        #endregion Public Functions

        #region Private Functions

        /// <summary>
        /// Inits the properties.
        /// </summary>
        private void InitProperties()
        {
            this.IsScrollingOnCircle = ISSCROLLINGONCIRCLE_DEFAULT_VALUE;
            this.Max_Validation = MAXVALIDATION_DEFAULT_VALUE;
            this.Min_Validation = MINVALIDATION_DEFAULT_VALUE;
            this.UseNullOption = USENULLOPTION_DEFAULT_VALUE;
            // Value is set before the bounds, while both are still 0, so the setter sees 0 == 0
            // and does nothing; Value stays 0 only because the field starts at 0.
            this.Value = VALUE_DEFAULT_VALUE;
            this.MinimumValue = MIN_DEFAULT_VALUE;
            this.MaximumValue = MAX_DEFAULT_VALUE;
            this.EnableExtendedScrolling = ENABLEEXTENDEDSCROLL_DEFAULT_VALUE;
            this.EnableRangeAdorner = ENABLERANGEADORNER_DEFAULT_VALUE;
            this.Step = STEP_DEFAULT_VALUE;
            this.IsReadOnly = READONLY_DEFAULT_VALUE;
            _isRunning = false;
            this.AllowUpdate = true;
            // Both commands are enabled only while monitoring runs.
            this.IncreaseValueCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand<Object>(Execute_IncreaseValueCommand, (args) => { return _isRunning; });
            this.DecreaseValueCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand<Object>(Execute_DecreaseValueCommand, (args) => { return _isRunning; });
        }

        /// <summary>
        /// Handles a value change coming from the text box.
        /// </summary>
        /// <param name="e">The <see cref="Syncfusion.Windows.Shared.ValueChangingEventArgs"/> instance containing the event data.</param>
        internal void ValueChangingFromTextbox(Syncfusion.Windows.Shared.ValueChangingEventArgs e)
        {
            Double valueConverted;
            // When the typed value is out of range, the current value is sent again in its place,
            // so the target gets a write either way.
            if (Double.TryParse(e.NewValue.ToString(), out valueConverted))
            {
                if (!Execute_ValueChangedCommand(valueConverted))
                {
                    // Sends _value again; when that value is also out of range, nothing is sent.
                    Execute_ValueChangedCommand(this._value);
                }
            }
        }

        private void Execute_DecreaseValueCommand(Object obj)
        {
            // Example: with _value 3 and Step 1, this writes 2. At 0 with Min 0 it writes -1,
            // which is out of range, so nothing is sent. Nothing wraps around.
            Double valueToWrite = _value - Step;
            Execute_ValueChangedCommand(valueToWrite);
        }

        private void Execute_IncreaseValueCommand(Object obj)
        {
            Double valueToWrite = _value + Step;
            Execute_ValueChangedCommand(valueToWrite);
        }

        /// <summary>
        /// Executes the on value changed command.
        /// </summary>
        /// <param name="valueToWrite">The value to write.</param>
        private Boolean Execute_ValueChangedCommand(Double valueToWrite)
        {
            // This check only decides whether the value goes to the target. _value itself is not
            // set here, so Value changes only when a target update comes back through Update.
            if (valueToWrite >= MinimumValue && valueToWrite <= MaximumValue)
            {
                SendSymbolsToDataSupervisor(valueToWrite);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sends the symbols to data supervisor.
        /// </summary>
        /// <param name="valueToWrite">The value to write.</param>
        private void SendSymbolsToDataSupervisor(double valueToWrite)
        {
            ObservableCollection<ProbeSymbol> assignedSymbols = base.ControlModel.GetAssignedSymbols();

            // Only the first assigned symbol is written; with no symbols, nothing happens.
            if (assignedSymbols.Any())
            {
                ProbeSymbol assignedSymbol = assignedSymbols.First();
                if (assignedSymbol != null)
                {
                    // The value is converted to bytes according to the assigned symbol.
                    byte[] value = Definitions.GetByteInformation(assignedSymbol, valueToWrite);
                    SendSymbolsToDataSupervisor(assignedSymbol, value);
                }
            }
        }

        /// <summary>
        /// Sends the symbols to data supervisor.
        /// </summary>
        /// <param name="assignedSymbol">The assigned symbol.</param>
        /// <param name="value">The bytes to write.</param>
        private void SendSymbolsToDataSupervisor(ProbeSymbol assignedSymbol, Byte[] value)
        {
            // Sends a read/write task for this screen to the communications dispatcher.
            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(assignedSymbol, this, base.ControlModel.GetNode().ScreenId, TargetTaskType.TaskType.Write, 0, value, false, false, true);
        }

        #endregion Private Functions

        #endregion Functions

    }
}
