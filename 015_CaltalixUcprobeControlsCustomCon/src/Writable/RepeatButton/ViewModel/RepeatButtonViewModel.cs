/*
 * Repeat-button view model that writes one fixed value to a target symbol. Each execution of
 * ButtonClickCommand sends the current ValueToWrite for the first assigned symbol, with no on/off
 * switching. isUpdateAllowed is set false, so Update never changes ButtonValue. RepeatButtonModel
 * restores these properties from saved XML, GetXMLStructure saves them, and SetLayout there
 * re-evaluates the command's CanExecute.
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

namespace Caltalix.Ucprobe.Controls.CustomControls.Writable.RepeatButton.ViewModel
{
    /// <summary>
    /// Uses IControlViewModel as its base class, since Update and GetXMLStructure override it.
    /// ControlModel, ControlView and OnPropertyChanged come from that base.
    /// </summary>
    public sealed class RepeatButtonViewModel : IControlViewModel, IRepeatButtonProperties
    {
        #region VARIABLES

        private double buttonValue;

        /// <summary>
        /// InitProperties is the only place that assigns this, and it sets it to false, so Update
        /// has no effect for this control.
        /// </summary>
        private bool isUpdateAllowed;

        /// <summary>
        /// Nothing here changes this at click time. It comes from InitProperties, the property
        /// setter or the restored ValueToWrite attribute, so every execution sends the same value
        /// until one of those changes it.
        /// </summary>
        private double valueToWrite;

        private string buttonLabel;
        /// <summary>
        /// Saved and restored as the Interval attribute. Nothing in this class reads it when
        /// sending.
        /// </summary>
        private double interval;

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

        public RepeatButtonViewModel()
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
                // Exact double comparison: assigning an equal value raises no PropertyChanged, and
                // the other guarded setters behave the same way.
                if (buttonValue != value)
                {
                    buttonValue = value;
                    OnPropertyChanged("ButtonValue");
                }
            }
        }

        #region TOGGLE VALUES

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

        public double Interval
        {
            get { return interval; }
            set
            {
                if (interval != value)
                {
                    interval = value;
                    OnPropertyChanged("Interval");
                }
            }
        }


        #endregion

        /// <summary>
        /// Created in InitProperties. Its enabled state follows IsInRuntimeMode only after
        /// something calls RaiseCanExecuteChanged, as RepeatButtonModel.SetLayout does.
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
                // This setter and the two colour setters raise PropertyChanged even when the value
                // is unchanged.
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
        /// Resets all settings to defaults. ButtonValue and ValueToWrite both start at
        /// PushButtonDefaultValue, and Interval starts at PushButtonDefaultIntervalValue.
        /// </summary>
        public void InitProperties()
        {
            isUpdateAllowed = false;

            ButtonValue = CustomControl.PushButtonDefaultValue;
            ValueToWrite = CustomControl.PushButtonDefaultValue;
            ButtonLabel = String.Empty;
            Interval = CustomControl.PushButtonDefaultIntervalValue;
            LabelOffValue = CustomControl.ButtonLabelOffDefaultValue;
            LabelOnValue = CustomControl.ButtonLabelOnDefaultValue;
            FontColor = Brushes.Black;

            // Chooses the registered font whose Source equals the default button font name. If
            // none matches, FontFamily becomes null.
            FontFamily =
                Definitions.GetRegisteredFonts().Where(
                    x => x.Source.Equals(CustomControl.DefaultFontFamilyButtons)).FirstOrDefault();

            FontSize = CustomControl.DefaultFontSizeButtons;
            ShowButtonTypeLabel = true;
            OnColor = Brushes.LightGreen;
            OffColor = Brushes.LightCoral;

            ButtonClickCommand = new DelegateCommand<object>(ExecuteButtonClickCommand, CanExecuteButtonClickCommand);
        }

        /// <summary>
        /// isUpdateAllowed is false, so the &amp;&amp; short-circuits before update is touched.
        /// Even an update whose FormattedValue cannot be read therefore changes nothing.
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
        /// Same attribute layout as the push button, with Interval in place of the two toggle
        /// values. Brushes are saved through ToString, and a null FontFamily drops its attribute.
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
            definitions.SetAttributeValue("Interval", Interval);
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
        /// CanExecute already blocks this outside runtime mode. The count check also skips sending
        /// when no symbol is assigned.
        /// </summary>
        private void ExecuteButtonClickCommand(object arg)
        {
            if (ControlModel.GetAssignedSymbols().Count > 0)
            {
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
        /// Only the first assigned symbol receives the write, and a null first entry sends nothing.
        /// </summary>
        private void SendSymbolsToDataSupervisor()
        {
            var assignedSymbols = ControlModel.GetAssignedSymbols();
            if (assignedSymbols.Any())
            {
                var assignedSymbol = assignedSymbols.First();
                if (assignedSymbol != null)
                {
                    // The bytes are rebuilt on every send from the symbol and ValueToWrite, so a
                    // changed ValueToWrite applies from the next execution.
                    var value = Definitions.GetByteInformation(assignedSymbol, ValueToWrite);
                    SendSymbolsToDataSupervisor(assignedSymbol, value);
                }
            }
        }

        /// <summary>
        /// Hands the bytes to the dispatcher singleton as a Write task for this node's screen id,
        /// with this view model as the source and isWriteControlUpdateCall set to true.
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
