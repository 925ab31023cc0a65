/*
 * View model for a writable checkbox: it holds the value and display settings, maps incoming
 * symbol updates to the checked state, saves the settings as XML, and writes a value to the target
 * when clicked. A click in runtime mode runs ExecuteButtonClickCommand, which picks ToggleOnValue
 * or ToggleOffValue from IsButtonChecked, encodes it as bytes for the first assigned symbol, and
 * hands a write task with the node's screen id to the symbol dispatcher. GetXMLStructure produces
 * the "definitions" element that CheckboxModel reads back on load.
 */
using System;
using System.CodeDom;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Linq;
using static Caltalix.Ucprobe.Common.Definitions.TargetTaskType;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using SymbolBrowser = Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Writable;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using Microsoft.Practices.Prism.Commands;

namespace Caltalix.Ucprobe.Controls.CustomControls.Writable.Checkbox.ViewModel
{
    public class CheckboxViewModel : IControlViewModel, IToggleButtonProperties, IWritableButtonProperties
    {
        #region Fields
        private double buttonValue;
        /// <summary>
        /// Gates Update; InitProperties sets it to true.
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

        #region Properties
        /// <summary>
        /// Like most setters here, it raises a change notification only when the value actually
        /// differs.
        /// </summary>
        public double ButtonValue
        {
            get { return buttonValue; }
            set
            {
                if (buttonValue != value)
                {
                    this.buttonValue = value;
                    this.OnPropertyChanged("ButtonValue");
                }
            }
        }

        public double ToggleOnValue
        {
            get { return toggleOnValue; }
            set
            {
                if (toggleOnValue != value)
                {
                    this.toggleOnValue = value;
                    this.OnPropertyChanged("ToggleOnValue");
                }
            }
        }

        public double ToggleOffValue
        {
            get { return toggleOffValue; }
            set
            {
                if (toggleOffValue != value)
                {
                    this.toggleOffValue = value;
                    this.OnPropertyChanged("ToggleOffValue");
                }
            }
        }

        public string ButtonLabel
        {
            get { return buttonLabel; }
            set
            {
                if (buttonLabel != value)
                {
                    this.buttonLabel = value;
                    this.OnPropertyChanged("ButtonLabel");
                }
            }
        }

        /// <summary>
        /// Unlike the equality-guarded setters, this one raises a notification on every assignment,
        /// including each repeated result from Update.
        /// </summary>
        public bool IsButtonChecked
        {
            get { return isButtonChecked; }
            set
            {
                isButtonChecked = value;
                this.OnPropertyChanged("IsButtonChecked");
            }
        }

        /// <summary>
        /// Created in InitProperties; CheckboxModel.SetLayout calls RaiseCanExecuteChanged on it.
        /// </summary>
        public DelegateCommand<Object> ButtonClickCommand { get; private set; }



        public string LabelOnValue
        {
            get { return labelOnValue; }
            set
            {
                if (labelOnValue != value)
                {
                    this.labelOnValue = value;
                    this.OnPropertyChanged("LabelOnValue");
                }
            }
        }

        public string LabelOffValue
        {
            get { return labelOffValue; }
            set
            {
                if (labelOffValue != value)
                {
                    this.labelOffValue = value;
                    this.OnPropertyChanged("LabelOffValue");
                }
            }
        }

        public double FontSize
        {
            get { return fontSize; }
            set
            {
                if (fontSize != value)
                {
                    this.fontSize = value;
                    this.OnPropertyChanged("FontSize");
                }
            }
        }

        public FontFamily FontFamily
        {
            get { return fontFamily; }
            set
            {
                if (fontFamily != value)
                {
                    this.fontFamily = value;
                    this.OnPropertyChanged("FontFamily");
                }
            }
        }

        public Brush FontColor
        {
            get { return fontColor; }
            set
            {
                if (fontColor != value)
                {
                    this.fontColor = value;
                    this.OnPropertyChanged("FontColor");
                }
            }
        }
        public bool ShowButtonTypeLabel
        {
            get { return showButtonTypeLabel; }
            set
            {
                showButtonTypeLabel = value;
                this.OnPropertyChanged("ShowButtonTypeLabel");
            }
        }

        public Brush OnColor
        {
            get { return onColor; }
            set
            {
                this.onColor = value;
                this.OnPropertyChanged("OnColor");
            }
        }

        public Brush OffColor
        {
            get { return offColor; }
            set
            {
                this.offColor = value;
                this.OnPropertyChanged("OffColor");
            }
        }


        #endregion

        #region Constructor
        public CheckboxViewModel()
        {
            InitProperties();
        }

        #endregion

        #region Public methods
        /// <summary>
        /// FontFamily becomes null when no registered font has DefaultFontFamilyButtons as its
        /// source, because FirstOrDefault is used. The command is created last, after all the
        /// values it reads exist.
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
            ButtonClickCommand = new DelegateCommand<Object>(ExecuteButtonClickCommand, CanExecuteButtonClickCommand);
        }

        /// <summary>
        /// Update button value
        /// </summary>
        /// <param name="update">The ControlUpdate</param>
        public override void Update(ControlUpdate update)
        {
            double parsedValue;
            if (isUpdateAllowed && double.TryParse(update.FormattedValue.ToString(), out parsedValue))
            {
                if (ToggleOnValue == parsedValue)
                {
                    IsButtonChecked = true;
                    return;
                }
                IsButtonChecked = false;
            }
        }

        /// <summary>
        /// Get the generic part, common for all control's XML structure, possibly enhanced with specific
        /// information in the child class
        /// </summary>
        /// <returns>The XML part specific to a control</returns>
        public override XElement GetXMLStructure(string fileName, bool isSaveAsCall)
        {
            XElement xml = new XElement("content");
            XElement xCustom = new XElement("definitions");
            xml.SetAttributeValue("ControlType", ControlModel.ControlType);
            xml.SetAttributeValue("Type", ControlModel.SpecifigControlType);
            xCustom.SetAttributeValue("Width", ControlView.Width);
            xCustom.SetAttributeValue("Height", ControlView.Height);

            xCustom.SetAttributeValue("ButtonValue", this.ButtonValue);
            xCustom.SetAttributeValue("ToggleOnValue", this.ToggleOnValue);
            xCustom.SetAttributeValue("ToggleOffValue", this.ToggleOffValue);
            xCustom.SetAttributeValue("ButtonLabel", this.ButtonLabel);
            xCustom.SetAttributeValue("IsButtonChecked", this.IsButtonChecked);
            xCustom.SetAttributeValue("LabelOffValue", this.LabelOffValue);
            xCustom.SetAttributeValue("LabelOnValue", this.LabelOnValue);
            xCustom.SetAttributeValue("FontColor", this.FontColor);
            xCustom.SetAttributeValue("FontFamily", this.FontFamily);
            xCustom.SetAttributeValue("FontSize", this.FontSize);

            xml.Add(xCustom);

            return xml;
        }


        #endregion

        #region Private methods

        /// <summary>
        /// Nothing is written when no symbol is assigned.
        /// </summary>
        void ExecuteButtonClickCommand(object arg)
        {
            if (ControlModel.GetAssignedSymbols().Count > 0)
            {
                SendSymbolsToDataSupervisor();
            }
        }


        /// <summary>
        /// The command can run only in runtime mode.
        /// </summary>
        bool CanExecuteButtonClickCommand(object arg)
        {
            return ControlModel.IsInRuntimeMode();
        }


        /// <summary>
        /// Only the first assigned symbol receives the write; Definitions.GetByteInformation turns
        /// the double into bytes laid out for that symbol.
        /// </summary>
        private void SendSymbolsToDataSupervisor()
        {
            var symbols = ControlModel.GetAssignedSymbols();
            if (symbols.Any())
            {
                var symbol = symbols.First();
                if (symbol != null)
                {
                    double valueToWrite = GetValueToWrite();
                    byte[] vetValueToWrite = Definitions.GetByteInformation(symbol, valueToWrite);

                    SendSymbolsToDataSupervisor(symbol, vetValueToWrite);
                }
            }
        }

        /// <summary>
        /// Sends a write task to the shared dispatcher, tagged with this view model and with the
        /// screen id of the node that hosts the control.
        /// </summary>
        private void SendSymbolsToDataSupervisor(ProbeSymbol assignedSymbol, byte[] valueToWrite)
        {
            var screenId = ControlModel.GetNode().ScreenId;
            SymbolBrowser.SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(assignedSymbol, this, screenId, TaskType.Write, 0, valueToWrite, false, false, true);
        }

        /// <summary>
        /// For example, with ToggleOnValue 1 and ToggleOffValue 0, a checked box writes 1 and an
        /// unchecked box writes 0.
        /// </summary>
        private double GetValueToWrite()
        {

            return IsButtonChecked ? ToggleOnValue : ToggleOffValue;
        }

        #endregion
    }
}
