/*
 * Writes configured values to a target symbol from a push button. A press copies ToggleOnValue
 * into ValueToWrite, and the click command copies ToggleOffValue into it. Each then sends the
 * first assigned symbol with those bytes as a Write task through the shared dispatcher. Update
 * mirrors incoming values into ButtonValue, because InitProperties turns isUpdateAllowed on.
 * GetXMLStructure saves every setting as attributes of a content/definitions element. The
 * constructor must run InitProperties so that ButtonClickCommand exists before the view binds to
 * it.
 */
using System;
using System.Linq;
using System.Windows.Media;
using System.Xml.Linq;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Writable;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using Microsoft.Practices.Prism.Commands;

namespace Caltalix.Ucprobe.Controls.CustomControls.Writable.PushButton.ViewModel
{
    /// <summary>
    /// Update and GetXMLStructure use override, so IControlViewModel acts as a base class here.
    /// ControlModel, ControlView and OnPropertyChanged are inherited, not declared in this class.
    /// </summary>
    public sealed class PushButtonViewModel : IControlViewModel, IPushButtonProperties
    {
        #region VARIABLES

        /// <summary>
        /// Holds the value read back from the target and shown on the button. Only InitProperties
        /// and Update assign it.
        /// </summary>
        double buttonValue;

        /// <summary>
        /// Gates Update. InitProperties is the only place that assigns it, and it sets it to true,
        /// so parsed incoming values always reach ButtonValue here.
        /// </summary>
        private bool isUpdateAllowed;

        /// <summary>
        /// Staging slot for the next write. PreviewMouseDown and the click command each copy one
        /// toggle value into it just before sending, so it ends up holding whichever value was sent
        /// last.
        /// </summary>
        private double valueToWrite;
        private double toggleOnValue;
        private double toggleOffValue;
        private string buttonLabel;

        private string labelOnValue;

        private string labelOffValue;

        private double fontSize;

        private FontFamily fontFamily;

        private Brush fontColor;

        private bool showButtonTypeLabel;

        private Brush onColor;

        private Brush offColor;

        #endregion
        #region CONSTRUCTORs

        public PushButtonViewModel()
        {
            InitProperties();
        }

        #endregion

        #region PROPERTIES

        public double ButtonValue
        {
            get { return buttonValue; }
            set
            {
                // Exact double comparison: assigning the same value again raises no
                // PropertyChanged, and the other guarded setters behave the same way.
                if (buttonValue != value)
                {
                    buttonValue = value;
                    OnPropertyChanged("ButtonValue");
                }
            }
        }

        #region TOGGLE VALUES

        public double ToggleOnValue
        {
            get { return toggleOnValue; }
            set
            {
                if (toggleOnValue != value)
                {
                    toggleOnValue = value;
                    OnPropertyChanged("ToggleOnValue");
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
                    toggleOffValue = value;
                    OnPropertyChanged("ToggleOffValue");
                }
            }
        }

        public double ValueToWrite
        {
            get { return valueToWrite; }
            set
            {
                if (valueToWrite != value)
                {
                    valueToWrite = value;
                    OnPropertyChanged("ValueToWrite");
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
                    buttonLabel = value;
                    OnPropertyChanged("ButtonLabel");
                }
            }
        }
        #endregion

        /// <summary>
        /// Created in InitProperties. Prism's DelegateCommand re-reads CanExecute only when
        /// RaiseCanExecuteChanged is called, so a mode change alone does not update the bound
        /// button.
        /// </summary>
        public DelegateCommand<object> ButtonClickCommand { get; private set; }

        #region TOOLS VIEW PROPERTIES

        public string LabelOnValue
        {
            get { return labelOnValue; }
            set
            {
                if (labelOnValue != value)
                {
                    labelOnValue = value;
                    OnPropertyChanged("LabelOnValue");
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
                    labelOffValue = value;
                    OnPropertyChanged("LabelOffValue");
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
                    fontSize = value;
                    OnPropertyChanged("FontSize");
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
                    fontFamily = value;
                    OnPropertyChanged("FontFamily");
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
                    fontColor = value;
                    OnPropertyChanged("FontColor");
                }
            }
        }

        public bool ShowButtonTypeLabel
        {
            get { return showButtonTypeLabel; }
            set
            {
                // Unlike the guarded setters above, this one and the two colour setters raise
                // PropertyChanged even when the value is unchanged.
                showButtonTypeLabel = value;
                OnPropertyChanged("ShowButtonTypeLabel");
            }
        }

        public Brush OnColor
        {
            get { return onColor; }
            set
            {
                onColor = value;
                OnPropertyChanged("OnColor");
            }
        }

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
        #endregion

        #region METHODS

        /// <summary>
        /// Resets every setting to the CustomControl defaults through the setters, so bindings are
        /// notified wherever a value differs from the field's prior state.
        /// </summary>
        public void InitProperties()
        {
            isUpdateAllowed = true;

            ButtonValue = CustomControl.PushButtonDefaultValue;
            ValueToWrite = CustomControl.PushButtonDefaultValue;
            ButtonLabel = String.Empty;
            ToggleOnValue = CustomControl.PushButtonDefaultValue;
            ToggleOffValue = CustomControl.PushButtonOffDefaultValue;
            LabelOffValue = CustomControl.ButtonLabelOffDefaultValue;
            LabelOnValue = CustomControl.ButtonLabelOnDefaultValue;
            FontColor = Brushes.Black;

            // Chooses the registered font whose Source equals the default button font name. If
            // none matches, FirstOrDefault leaves FontFamily null.
            FontFamily =
                Definitions.GetRegisteredFonts().Where(
                    x => x.Source.Equals(CustomControl.DefaultFontFamilyButtons)).FirstOrDefault();

            FontSize = CustomControl.DefaultFontSizeButtons;
            ShowButtonTypeLabel = true;
            OnColor = Brushes.LightGreen;
            OffColor = Brushes.LightCoral;

            // Executing writes ToggleOffValue; the command is disabled whenever
            // ControlModel.IsInRuntimeMode() returns false.
            ButtonClickCommand = new DelegateCommand<object>(ExecuteButtonClickCommand, CanExecuteButtonClickCommand);
        }

        /// <summary>
        /// Converts the formatted value with ToString and parses it as a double using the current
        /// culture. Text that does not parse, such as a non-numeric string, is ignored, and
        /// ButtonValue keeps its previous value.
        /// </summary>
        public override void Update(ControlUpdate update)
        {
            double value;
            if (isUpdateAllowed && double.TryParse(update.FormattedValue.ToString(), out value))
            {
                ButtonValue = value;
            }
        }

        /// <summary>
        /// SetAttributeValue formats doubles and bools in XML form and other objects with ToString,
        /// so a solid brush is saved as colour text such as #FF000000. A null value removes the
        /// attribute, so a null FontFamily is simply omitted.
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
            definitions.SetAttributeValue("ValueToWrite", ValueToWrite);
            definitions.SetAttributeValue("ButtonLabel", ButtonLabel);
            definitions.SetAttributeValue("ToggleOnValue", ToggleOnValue);
            definitions.SetAttributeValue("ToggleOffValue", ToggleOffValue);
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

        #region COMMANDs

        /// <summary>
        /// With at least one assigned symbol, this writes ToggleOnValue. For example, with on set
        /// to 1 and off set to 0, a press sends 1 and the click command later sends 0.
        /// </summary>
        internal void PreviewMouseDown()
        {
            if (ControlModel.GetAssignedSymbols().Count > 0)
            {
                ValueToWrite = ToggleOnValue;
                SendSymbolsToDataSupervisor();
               
            }
        }

        /// <summary>
        /// The count check comes before ValueToWrite is changed, so the staged value is only
        /// altered when there is a symbol to write it to.
        /// </summary>
        private void ExecuteButtonClickCommand(object arg)
        {
            if (ControlModel.GetAssignedSymbols().Count > 0)
            {
                ValueToWrite = ToggleOffValue;
                SendSymbolsToDataSupervisor();
            }
        }

        private bool CanExecuteButtonClickCommand(object arg)
        {
            return ControlModel.IsInRuntimeMode();
        }

        #endregion COMMANDs

        #region SEND SYMBOLS METHODS

        /// <summary>
        /// Only the first assigned symbol is written, and any others are ignored. A null first
        /// entry sends nothing. GetByteInformation turns ValueToWrite into the byte array for that
        /// symbol.
        /// </summary>
        private void SendSymbolsToDataSupervisor()
        {
            var assignedSymbols = ControlModel.GetAssignedSymbols();
            if (assignedSymbols.Any())
            {
                var assignedSymbol = assignedSymbols.First();
                if (assignedSymbol != null)
                {
                    var value = Definitions.GetByteInformation(assignedSymbol, ValueToWrite);
                    SendSymbolsToDataSupervisor(assignedSymbol, value);
                }
            }
        }

        /// <summary>
        /// Hands the symbol and bytes to the dispatcher singleton as a Write task, tagged with this
        /// view model and the screen id of this control's node, with isWriteControlUpdateCall set
        /// to true.
        /// </summary>
        private void SendSymbolsToDataSupervisor(ProbeSymbol assignedSymbol, byte[] value)
        {
            Infrastructure.Model.SymbolBrowser.SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(assignedSymbol, this,
                ControlModel.GetNode().ScreenId, Caltalix.Ucprobe.Common.Definitions.TargetTaskType.TaskType.Write, 0, value,
                false, isWriteControlUpdateCall: true);
        }
        #endregion SEND SYMBOLS METHODS

        #endregion METHODS
    }
}
