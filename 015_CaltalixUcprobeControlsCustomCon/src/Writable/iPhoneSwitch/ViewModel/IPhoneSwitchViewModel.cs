/*
 * Holds the state and behavior of an iPhone-style on/off switch: the values it writes, its labels,
 * font, colors, checked state and click command. Property setters raise change notifications for
 * binding, and InitProperties sets the defaults and builds the command. When the command runs, it
 * writes ToggleOnValue or ToggleOffValue, chosen by IsButtonChecked, to the first assigned symbol
 * through the symbols dispatcher. Update takes incoming values and sets IsButtonChecked by
 * comparing each value to ToggleOnValue. GetXMLStructure produces the definitions attributes that
 * IPhoneSwitchModel reads back when the control loads.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;
using System.Xml.Linq;
using Caltalix.Ucprobe.Common.Definitions;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Writable;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using Microsoft.Practices.Prism.Commands;
using System.Linq;
using System;
using Telerik.Windows.Controls;
using Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser;

namespace Caltalix.Ucprobe.Controls.CustomControls.Writable.iPhoneSwitch.ViewModel
{
    /// <summary>
    /// View model for iPhone style switch.
    /// </summary>
    public class IPhoneSwitchViewModel : IControlViewModel, IToggleButtonProperties, IWritableButtonProperties
    {
        #region Constructor

        /// <summary>
        /// constructor.
        /// sets data context.
        /// </summary>
        public IPhoneSwitchViewModel()
        {
            // Setting defaults here creates ButtonClickCommand before any binding reads it, and
            // before the model's SetLayout calls RaiseCanExecuteChanged on it.
            InitProperties();
        }

        #endregion

        #region Private Fields

        private double buttonValue;
        /// <summary>
        /// Gates Update. InitProperties sets it to true, and while it is true, incoming values
        /// drive IsButtonChecked.
        /// </summary>
        private bool isUpdateAllowed;
        private double toggleOnValue;
        private double toggleOffValue;
        private string buttonLabel;
        private string labelOnValue;
        private string labelOffValue;
        private double fontSize;
        private FontFamily fontFamily;
        private Brush fontColor;
        private bool isButtonChecked;
        private bool showButtonTypeLabel;
        private Brush onColor;
        private Brush offColor;

        #endregion

        #region Public Properties

        /// <summary>
        /// Property - gets and sets value to button.
        /// </summary>
        public double ButtonValue
        {
            get
            {
                return buttonValue;
            }

            set
            {
                // PropertyChanged is raised only on a real change, so assigning the same value
                // again notifies nothing.
                if (buttonValue != value)
                {
                    buttonValue = value;
                    OnPropertyChanged("ButtonValue");
                }
            }
        }

        /// <summary>
        /// Value to write to server if user clicks on UP position.
        /// </summary>
        public double ToggleOnValue
        {
            get
            {
                return toggleOnValue;
            }

            set
            {
                if (toggleOnValue != value)
                {
                    toggleOnValue = value;
                    OnPropertyChanged("ToggleOnValue");
                }
            }
        }

        /// <summary>
        /// Value to write to server if user clicks on DOWN position.
        /// </summary>
        public double ToggleOffValue
        {
            get
            {
                return toggleOffValue;
            }

            set
            {
                if (toggleOffValue != value)
                {
                    toggleOffValue = value;
                    OnPropertyChanged("ToggleOffValue");
                }
            }
        }

        /// <summary>
        /// Button label.
        /// </summary>
        public string ButtonLabel
        {
            get
            {
                return buttonLabel;
            }

            set
            {
                if (buttonLabel != value)
                {
                    buttonLabel = value;
                    OnPropertyChanged("ButtonLabel");
                }
            }
        }

        /// <summary>
        /// Button checked/unchecked.
        /// </summary>
        public bool IsButtonChecked
        {
            get
            {
                return isButtonChecked;
            }

            set
            {
                // Unlike the value setters, this one notifies on every assignment, even when the
                // value is unchanged, so each Update raises IsButtonChecked again.
                isButtonChecked = value;
                OnPropertyChanged("IsButtonChecked");
            }
        }

        /// <summary>
        /// Click command to toggle button state.
        /// </summary>
        public DelegateCommand<object> ButtonClickCommand { get; private set; }

        /// <summary>
        /// Label for CheckedButtonType
        /// </summary>
        public string LabelOnValue
        {
            get
            {
                return labelOnValue;
            }

            set
            {
                if (labelOnValue != value)
                {
                    labelOnValue = value;
                    OnPropertyChanged("LabelOnValue");
                }
            }
        }

        /// <summary>
        /// Label for UncheckedButtonType
        /// </summary>
        public string LabelOffValue
        {
            get
            {
                return labelOffValue;
            }

            set
            {
                if (labelOffValue != value)
                {
                    labelOffValue = value;
                    OnPropertyChanged("LabelOffValue");
                }
            }
        }

        /// <summary>
        /// Gets or sets font size.
        /// </summary>
        public double FontSize
        {
            get
            {
                return fontSize;
            }

            set
            {
                if (fontSize != value)
                {
                    fontSize = value;
                    OnPropertyChanged("FontSize");
                }
            }
        }

        /// <summary>
        /// Gets or sets font family.
        /// </summary>
        public FontFamily FontFamily
        {
            get
            {
                return fontFamily;
            }

            set
            {
                if (fontFamily != value)
                {
                    fontFamily = value;
                    OnPropertyChanged("FontFamily");
                }
            }
        }

        /// <summary>
        /// Gets or sets font color.
        /// </summary>
        public Brush FontColor
        {
            get
            {
                return fontColor;
            }

            set
            {
                if (fontColor != value)
                {
                    fontColor = value;
                    OnPropertyChanged("FontColor");
                }
            }
        }

        /// <summary>
        /// Gets or sets whether to show button type in label text.
        /// </summary>
        public bool ShowButtonTypeLabel
        {
            get
            {
                return showButtonTypeLabel;
            }

            set
            {
                // Notifies on every assignment, as IsButtonChecked does.
                showButtonTypeLabel = value;
                OnPropertyChanged("ShowButtonTypeLabel");
            }
        }

        /// <summary>
        /// Gets or sets on color.
        /// </summary>
        public Brush OnColor
        {
            get
            {
                return onColor;
            }

            set
            {
                onColor = value;
                OnPropertyChanged("OnColor");
            }
        }

        /// <summary>
        /// Gets or sets off color.
        /// </summary>
        public Brush OffColor
        {
            get
            {
                return offColor;
            }

            set
            {
                offColor = value;
                OnPropertyChanged("OffColor");
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Inits properties to default state.
        /// </summary>
        public void InitProperties()
        {
            // Init fields
            isUpdateAllowed = true;

            ButtonValue = Infrastructure.View.Diagram.CustomControl.PushButtonDefaultValue;

            ToggleOnValue = Infrastructure.View.Diagram.CustomControl.PushButtonDefaultValue;

            ToggleOffValue = Infrastructure.View.Diagram.CustomControl.PushButtonOffDefaultValue;

            ButtonLabel = string.Empty;

            IsButtonChecked = false;

            LabelOffValue = Infrastructure.View.Diagram.CustomControl.ButtonLabelOffDefaultValue;

            LabelOnValue = Infrastructure.View.Diagram.CustomControl.ButtonLabelOnDefaultValue;

            FontColor = Brushes.Black;

            // FirstOrDefault leaves FontFamily null if no registered font has the default family
            // name as its Source.
            FontFamily = Definitions.GetRegisteredFonts().Where(x => x.Source.Equals(Infrastructure.View.Diagram.CustomControl.DefaultFontFamilyButtons)).FirstOrDefault();

            FontSize = Infrastructure.View.Diagram.CustomControl.DefaultFontSizeButtons;

            ShowButtonTypeLabel = true;

            OnColor = Brushes.LightGreen;

            OffColor = Brushes.LightCoral;

            // Init commands
            ButtonClickCommand = new DelegateCommand<object>(ExecuteButtonClickCommand, CanExecuteButtonClickCommand);
        }

        /// <summary>
        /// Update method.
        /// Specific cases can be handled with this method.
        /// </summary>
        /// <param name="update">Update object.</param>
        public override void Update(ControlUpdate update)
        {
            double doubleValue;

            // The value is parsed with the current culture, unlike the loader's invariant parsing.
            // Text that is not numeric leaves IsButtonChecked unchanged.
            if (isUpdateAllowed && Double.TryParse(update.FormattedValue.ToString(), out doubleValue))
            {
                // This is an exact floating-point comparison. For example, with ToggleOnValue 1, a
                // received "1" checks the switch, while "0", "2" or "1.0001" all uncheck it, even
                // when the value equals neither toggle value.
                if (ToggleOnValue == doubleValue) // So button type is On Type. On checked, Off unchecked.
                {
                    IsButtonChecked = true;
                }
                else
                {
                    IsButtonChecked = false;
                }
            }
        }

        /// <summary>
        /// Gets XML structure based on all control properties.
        /// </summary>
        /// <param name="fileName">Specific path and filename.</param>
        /// <param name="isSaveAsCall">Is Save As functionality called.</param>
        /// <returns>ProbeScreen XML structure.</returns>
        public override XElement GetXMLStructure(string fileName, bool isSaveAsCall)
        {
            XElement content = new XElement("content");

            XElement definitions = new XElement("definitions");

            // SpecifigControlType is written under the "Type" attribute, alongside ControlType, on
            // the content element rather than on definitions.
            content.SetAttributeValue("ControlType", ControlModel.ControlType);

            content.SetAttributeValue("Type", ControlModel.SpecifigControlType);

            definitions.SetAttributeValue("Width", ControlView.Width);

            definitions.SetAttributeValue("Height", ControlView.Height);

            // XAttribute writes doubles in culture-invariant form, which matches the loader's
            // InvariantCulture parsing.
            definitions.SetAttributeValue("ButtonValue", ButtonValue);

            definitions.SetAttributeValue("ToggleOnValue", ToggleOnValue);

            definitions.SetAttributeValue("ToggleOffValue", ToggleOffValue);

            definitions.SetAttributeValue("ButtonLabel", ButtonLabel);

            definitions.SetAttributeValue("IsButtonChecked", IsButtonChecked);

            definitions.SetAttributeValue("LabelOffValue", LabelOffValue);

            definitions.SetAttributeValue("LabelOnValue", LabelOnValue);

            // Brushes and font families are stored through their ToString text. If a value is
            // null, SetAttributeValue removes or omits the attribute, and the loader then keeps
            // that property's current value.
            definitions.SetAttributeValue("FontColor", FontColor);
            definitions.SetAttributeValue("FontFamily", FontFamily);
            definitions.SetAttributeValue("FontSize", FontSize);
            

            // The definitions element is nested under content, giving the content/definitions part
            // of the path that IPhoneSwitchModel reads beneath innercontent.
            content.Add(definitions);

            return content;
        }
        #endregion


        #region Private Methods



        /// <summary>
        /// Executes button click command.
        /// </summary>
        /// <param name="arg">Parameter object.</param>
        private void ExecuteButtonClickCommand(object arg)
        {
            // A click with no assigned symbols writes nothing.
            if (ControlModel.GetAssignedSymbols().Count > 0)
            {
                SendSymbolsToDataSupervisor();
            }
        }

        /// <summary>
        /// Defines if button can execute in current mode.
        /// </summary>
        /// <param name="arg">Parameter object.</param>
        /// <returns>Can it executes or not.</returns>
        private bool CanExecuteButtonClickCommand(object arg)
        {
            // The command is enabled only in runtime mode. The model's SetLayout raises
            // CanExecuteChanged so that bound buttons ask this again.
            return ControlModel.IsInRuntimeMode();
        }
        /// <summary>
        /// Sends data to data supervisor.
        /// </summary>
        private void SendSymbolsToDataSupervisor()
        {
            ObservableCollection<ProbeSymbol> symbols = ControlModel.GetAssignedSymbols();
            if (symbols.Any())
            {
                // Only the first assigned symbol is written. If that first entry is null, no write
                // happens at all.
                ProbeSymbol assignedSymbol = symbols.First();
                if (assignedSymbol != null)
                {
                    // The value is read from IsButtonChecked at the moment the command runs.
                    double valueToWrite = GetValueToWrite();
                    // The double is turned into a byte array for this particular symbol before it
                    // is sent.
                    byte[] byteArrayValue = Definitions.GetByteInformation(assignedSymbol, valueToWrite);
                    SendSymbolsToDataSupervisor(assignedSymbol, byteArrayValue);
                }
            }
        }

        /// <summary>
        /// Sends symbols to data supervisor.
        /// </summary>
        /// <param name="assignedSymbol">Assigned symbol.</param>
        /// <param name="valueToWrite">Value to be written.</param>
        private void SendSymbolsToDataSupervisor(ProbeSymbol assignedSymbol, byte[] valueToWrite)
        {
            // Hands the symbol and bytes to the dispatcher singleton as a Write task, passing this
            // view model and the screen id of the control's node.
            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(assignedSymbol, this, ControlModel.GetNode().ScreenId, TargetTaskType.TaskType.Write, 0, valueToWrite, false, false, true);
        }

        /// <summary>
        /// Returns value to write.
        /// </summary>
        /// <returns>Value to write.</returns>
        private double GetValueToWrite()
        {
            // For example, with ToggleOnValue 1 and ToggleOffValue 0, a checked switch writes 1
            // and an unchecked one writes 0.
            if (IsButtonChecked)
            {
                return ToggleOnValue;
            }
            else
            {
                return ToggleOffValue;
            }

        }

        #endregion
    }
}
