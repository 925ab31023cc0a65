/*
 * Holds a toggle button's settings and checked state and writes a value to the target.
 * InitProperties sets the defaults and creates ButtonClickCommand. Update turns an incoming
 * formatted value into the checked state. A click in runtime mode sends ToggleOnValue or
 * ToggleOffValue, chosen by the current checked state, to the first assigned symbol through
 * SendSymbolsToSymbolsDispatcher. GetXMLStructure saves the settings as the attributes
 * ToggleButtonModel reads back.
 */
using System;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Microsoft.Practices.Prism.Commands;
using System.Windows.Media;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Writable;
using Definitions = Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using TargetTaskType = Caltalix.Ucprobe.Common.Definitions.TargetTaskType;

namespace Caltalix.Ucprobe.Controls.CustomControls.Writable.ToggleButton.ViewModel
{
    public sealed class ToggleButtonViewModel : Infrastructure.View.Diagram.Tools.Interfaces.IControlViewModel, IToggleButtonProperties, IWritableButtonProperties
    {
        #region ctor

        public ToggleButtonViewModel()
        {
            InitProperties();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Setters guarded like this one raise change notification only when the value really
        /// changes, so re-applying a loaded value does not notify bindings again.
        /// </summary>
        private double buttonValue;
        public double ButtonValue
        {
            get
            {
                return buttonValue;
            }
            set
            {
                if (buttonValue != value)
                {
					buttonValue = value;
                    OnPropertyChanged("ButtonValue");
                }
            }
        }

        private double toggleOnValue;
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

        private double toggleOffValue;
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

        private string buttonLabel;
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
        /// Set to true in InitProperties and not changed anywhere else shown, so here it lets every
        /// Update through.
        /// </summary>
        private bool isUpdateAllowed;

        /// <summary>
        /// This setter has no equality guard, so every Update notifies even when the checked state
        /// is unchanged.
        /// </summary>
        private bool isButtonChecked;
        public bool IsButtonChecked
        {
            get
            {
                return isButtonChecked;
            }
            set
            {
                isButtonChecked = value;
                OnPropertyChanged("IsButtonChecked");
            }
        }
        /// <summary>
        /// Created in InitProperties, so each call to it replaces the command instance that
        /// bindings hold.
        /// </summary>
        public DelegateCommand<object> ButtonClickCommand { get; private set; }

        private string labelOnValue;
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
        private string labelOffValue;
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
        private double fontSize;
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
        private FontFamily fontFamily;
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

        private Brush fontColor;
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
        /// Like OnColor and OffColor below, this setter notifies on every assignment.
        /// </summary>
        private bool showButtonTypeLabel;

        public bool ShowButtonTypeLabel
        {
            get { return showButtonTypeLabel; }
            set
            {
                showButtonTypeLabel = value;
                OnPropertyChanged("ShowButtonTypeLabel");
            }
        }

	    private Brush onColor;
        public Brush OnColor
		{
			get { return onColor; }
			set
			{
				onColor = value;
                OnPropertyChanged("OnColor");
			}
		}

        private Brush offColor;
        public Brush OffColor
        {
            get { return offColor; }
            set
            {
                offColor = value;
                OnPropertyChanged("OffColor");
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// ButtonValue and ToggleOnValue start from the same default. FontFamily is null when the
        /// default button font is not among the registered fonts. The command is created last.
        /// </summary>
        public void InitProperties()
        {
            isUpdateAllowed = true;

            ButtonValue = CustomControl.PushButtonDefaultValue;
            ToggleOnValue = CustomControl.PushButtonDefaultValue;
            ToggleOffValue = CustomControl.PushButtonOffDefaultValue;
            ButtonLabel = String.Empty;
            IsButtonChecked = false;
            LabelOffValue = CustomControl.ButtonLabelOffDefaultValue;
            LabelOnValue = CustomControl.ButtonLabelOnDefaultValue;
            FontColor = Brushes.Black;
            FontFamily = Definitions.GetRegisteredFonts().Where(x => x.Source.Equals(CustomControl.DefaultFontFamilyButtons)).FirstOrDefault();
            FontSize = CustomControl.DefaultFontSizeButtons;
            ShowButtonTypeLabel = true;
            OnColor = Brushes.LightGreen;
            OffColor = Brushes.LightCoral;
            ButtonClickCommand = new DelegateCommand<object>(ExecuteButtonClickCommand, CanExecuteButtonClickCommand
                                                                                                );
        }

        /// <summary>
        /// The text is parsed with the current culture, and the result must equal ToggleOnValue
        /// exactly: with ToggleOnValue 1, "1" checks the button, while "0" or "1.0001" unchecks it.
        /// Text that does not parse leaves the state unchanged.
        /// </summary>
        public override void Update(ControlUpdate update)
        {
            double value;

            if (isUpdateAllowed && Double.TryParse(update.FormattedValue.ToString(), out value))
            {
                if (ToggleOnValue == value)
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
        /// Returns the content element with the control type and a definitions child;
        /// ToggleButtonModel looks for it under innercontent. Width and Height are written but not
        /// read back there. A null value, such as an unresolved FontFamily, makes SetAttributeValue
        /// leave that attribute out, so loading keeps the default.
        /// </summary>
        public override XElement GetXMLStructure(string fileName, bool isSaveAsCall)
        {
            XElement content = new XElement("content");
            XElement definitions = new XElement("definitions");

            content.SetAttributeValue("ControlType", ControlModel.ControlType);
            content.SetAttributeValue("Type", ControlModel.SpecifigControlType);

            definitions.SetAttributeValue("Width", ControlView.Width);
            definitions.SetAttributeValue("Height", ControlView.Height);
            definitions.SetAttributeValue("ButtonValue", ButtonValue);
            definitions.SetAttributeValue("ToggleOnValue", ToggleOnValue);
            definitions.SetAttributeValue("ToggleOffValue", ToggleOffValue);
            definitions.SetAttributeValue("ButtonLabel", ButtonLabel);
            definitions.SetAttributeValue("IsButtonChecked", IsButtonChecked);
            definitions.SetAttributeValue("LabelOffValue", LabelOffValue);
            definitions.SetAttributeValue("LabelOnValue", LabelOnValue);
            definitions.SetAttributeValue("FontColor", FontColor);
            definitions.SetAttributeValue("FontFamily", FontFamily);
            definitions.SetAttributeValue("FontSize", FontSize);
            definitions.SetAttributeValue("ShowButtonTypeLabel", ShowButtonTypeLabel);
            definitions.SetAttributeValue("OnColor", OnColor);
            definitions.SetAttributeValue("OffColor", OffColor);
            content.Add(definitions);
            return content;
        }

        /// <summary>
        /// Nothing is sent when no symbol is assigned.
        /// </summary>
        private void ExecuteButtonClickCommand(object arg)
        {
            if (ControlModel.GetAssignedSymbols().Count > 0)
            {
                SendSymbolsToDataSupervisor();
            }
        }

        /// <summary>
        /// Enabled only in runtime mode; ToggleButtonModel.SetLayout asks for this to be checked
        /// again.
        /// </summary>
        private bool CanExecuteButtonClickCommand(object arg)
        {
            return ControlModel.IsInRuntimeMode();
        }

        /// <summary>
        /// Only the first assigned symbol is written; any others are ignored, and a null first
        /// entry sends nothing.
        /// </summary>
        private void SendSymbolsToDataSupervisor()
        {
            var assignedSymbols = ControlModel.GetAssignedSymbols();
            if (assignedSymbols.Any())
            {
                var assignedSymbol = assignedSymbols.First();

                if (assignedSymbol != null)
                {
                    var valueToWrite = GetValueToWrite();

                    // The double is turned into the byte array written for that symbol.
                    var info = Definitions.GetByteInformation(assignedSymbol, valueToWrite);

                    SendSymbolsToDataSupervisor(assignedSymbol, info);
                }
            }
        }

        /// <summary>
        /// Queues a write task for the symbol on this control's screen; the literal arguments are
        /// passed as they stand.
        /// </summary>
        private void SendSymbolsToDataSupervisor(Symbols.Common.Definition.ProbeSymbol assignedSymbol, byte[] valueToWrite)
        {
            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(assignedSymbol, this, ControlModel.GetNode().ScreenId,
                                                                                TargetTaskType.TaskType.Write, 0, valueToWrite, false, false, true);
        }
        /// <summary>
        /// With ToggleOnValue 1 and ToggleOffValue 0, a checked button writes 1 and an unchecked
        /// one writes 0.
        /// </summary>
        private double GetValueToWrite()
        {
            if (IsButtonChecked)
            {
                return ToggleOnValue;
            }
            return ToggleOffValue;
        }

        #endregion
    }
}
