/*
 * Keeps a set of radio options bound to one target symbol. When the target sends a value, the
 * option whose Value equals it becomes checked and the others are unchecked. When an option is
 * checked while the control is running, its Value is converted to bytes for the symbol and sent as
 * a write request. InitColorStopsCollection builds the three default options, and Start and Stop
 * attach and detach the check handlers. AddSymbolsToControl chooses the symbol to write to, and
 * GetXMLStructure saves the size, options, column width and title in a content element.
 */
using System;
using System.Windows;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using System.Collections.Generic;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using System.Linq;
using Caltalix.Ucprobe.Infrastructure.ViewModel.Diagram;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.RadioButtonsControl;
using System.Collections.ObjectModel;
using System.Xml.Linq;
using Caltalix.Ucprobe.Common.Settings;
using static Caltalix.Ucprobe.Common.Definitions.TargetTaskType;
using Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Common.Definitions;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.RadioButtonsControl.ViewModel
{
    /// <summary>
    /// Common and starting setting for this view-model
    /// </summary>
    public class RadioButtonsControlViewModel : IControlViewModel, IRadioButtonsControlProperties
    {
        /// <summary>
        /// The width of columns in Radio Buttons.
        /// </summary>
        private const int RADIO_BTN_DEFAULT_COLUMNWIDTH = 200;

        /// <summary>
        /// Holds the default title name for the radio buttons
        /// </summary>
        private const string RADIO_BTN_DEFAULT_TITLE = "Radio Buttons";

        /// <summary>
        /// Backing field for ColumnWidth; it is set through the property so that bindings receive
        /// the change notice.
        /// </summary>
        private int columnWidth;

        /// <summary>
        /// Only the first symbol passed to AddSymbolsToControl is kept; while it is null, checks
        /// are not written anywhere.
        /// </summary>
        private ProbeSymbol _controlSymbol;

        /// <summary>
        /// Backing field for Title; it is set through the property so that the change notice is
        /// raised.
        /// </summary>
        private string title;

        /// <summary>
        /// Save last received value so not to perform unnecessary checks in the foreach below
        /// </summary>
        private double? _lastValueReceived = null;

        /// <summary>
        /// Initializes a new instance of the RadioButtonsControlViewModel class.
        /// </summary>
        public RadioButtonsControlViewModel()
        {
            // Setting the properties rather than the fields raises change notices for the
            // defaults, 200 and "Radio Buttons".
            this.ColumnWidth = RADIO_BTN_DEFAULT_COLUMNWIDTH;
            this.Title = RADIO_BTN_DEFAULT_TITLE;
        }

        /// <summary>
        /// Gets or sets the grouping name of the control
        /// </summary>
        public String RadioButtonGroup
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the radio button options of the control
        /// </summary>
        public ObservableCollection<RadioOption> RadioButtons
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets font size
        /// </summary>
        public double FontSize
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the width of columns in radio button control.
        /// </summary>
        /// <value>The width of columns in radio button control.</value>
        public int ColumnWidth
        {
            get
            {
                return this.columnWidth;
            }
            set
            {
                this.columnWidth = value;
                OnPropertyChanged("ColumnWidth");
            }
        }


        /// <summary>
        /// Gets or sets the title of the Radio button control.
        /// </summary>
        /// <value>The title of the Radio button control.</value>
        public String Title
        {
            get
            {
                return this.title;
            }
            set
            {
                this.title = value;
                OnPropertyChanged("Title");
            }
        }

        /// <summary>
        /// Creates the three default radio button options
        /// </summary>
        public override void InitColorStopsCollection()
        {
            this.RadioButtons = new ObservableCollection<RadioOption>();
            // Every option is given the control's registered name as its group.
            this.RadioButtonGroup = this.ControlModel.RegisteredName;
            var btn1 = new RadioOption(RadioButtonGroup)
                           {
                               IsChecked = false,
                               Label = "Option 0",
                               Value = 0
                           };
            var btn2 = new RadioOption(RadioButtonGroup)
                           {
                               IsChecked = false,
                               Label = "Option 1",
                               Value = 1
                           };
            var btn3 = new RadioOption(RadioButtonGroup)
                           {
                               IsChecked = false,
                               Label = "Option 2",
                               Value = 2
                           };

            this.RadioButtons.Add(btn1);
            this.RadioButtons.Add(btn2);
            this.RadioButtons.Add(btn3);
            // The collection is replaced rather than cleared, so this notice lets bindings pick up
            // the new instance.
            OnPropertyChanged("RadioButtons");
        }

        /// <summary>
        /// Clears the last value so the first update after a start is always applied, then
        /// subscribes to each option's OnChecked. RadioButtons must already be filled, and options
        /// added later are not subscribed until the next Start.
        /// </summary>
        public override void Start(SettingsType settingsType)
        {
            this._lastValueReceived = null;

            foreach (var item in this.RadioButtons)
            {
                item.OnChecked += this.Item_OnChecked;
            }
        }

        /// <summary>
        /// Mirrors Start: it clears the last value and unsubscribes from the same options, so
        /// checks made while stopped are not written.
        /// </summary>
        public override void Stop()
        {
            this._lastValueReceived = null;

            foreach (var item in this.RadioButtons)
            {
                item.OnChecked -= this.Item_OnChecked;
            }
        }

        public override void Update(ControlUpdate update)
        {
            double formattedValue;
            // Only values whose text parses as a double are used; null or non-numeric values leave
            // the selection as it is.
            if (update.FormattedValue != null &&
                double.TryParse(update.FormattedValue.ToString(), out formattedValue))
            {
                // A repeated value skips the loop. A null last value compares unequal to any
                // number, so the first value after Start or Stop always runs the loop.
                if (this._lastValueReceived != formattedValue)
                {
                    this._lastValueReceived = formattedValue;

                    foreach (var item in this.RadioButtons)
                    {
                        // Example: "1" parses to 1.0, which checks the option with Value 1 and
                        // unchecks the rest. A value such as 1.5 matches no option, so all options
                        // end up unchecked.
                        item.IsChecked = item.Value == formattedValue;
                    }
                }
            }
        }

        public override void AddSymbolsToControl(IEnumerable<ProbeSymbol> symbols)
        {
            // An empty sequence keeps the previous symbol instead of clearing it.
            if (symbols.Any())
            {
                this._controlSymbol = symbols.FirstOrDefault();
            }
        }

        public override XElement GetXMLStructure(string fileName, bool isSaveAsCall)
        {
            var node = new XElement("content");
            var definitions = new XElement("definitions");

            node.SetAttributeValue("ControlType", this.ControlModel.ControlType);
            node.SetAttributeValue("Type", this.ControlModel.SpecifigControlType);

            definitions.SetAttributeValue("Width", this.ControlView.Width);
            definitions.SetAttributeValue("Height", this.ControlView.Height);

            // Options are reduced to simple objects before binary serialization, and the bytes are
            // stored as a Base64 string so they fit in an XML attribute.
            var dummyRadioButtons = this.RadioButtons.Select(x => x.ToSimpleObject()).ToArray();
            using (var memoryStream = new MemoryStream())
            {
                var binaryFormatter = new BinaryFormatter();
                binaryFormatter.Serialize(memoryStream, dummyRadioButtons);
                memoryStream.Seek(0, SeekOrigin.Begin);
                var buffer = Convert.ToBase64String(memoryStream.ToArray());
                definitions.SetAttributeValue("RadioButtons", buffer);
            }

            definitions.SetAttributeValue("ColumnWidth", this.ColumnWidth);
            definitions.SetAttributeValue("Title", this.Title);

            node.Add(definitions);

            return node;
        }

        /// <summary>
        /// Runs for each option that raises OnChecked while the control is started; with no
        /// assigned symbol, a check only changes the view.
        /// </summary>
        private void Item_OnChecked(object sender, EventArgs e)
        {
            RadioOption radioOption;
            if ((radioOption = sender as RadioOption) != null)
            {
                if (this._controlSymbol != null)
                {
                    // Converts the option's numeric Value into bytes that match the symbol; for
                    // example, the default "Option 2" carries Value 2.
                    var valueToWrite = Definitions.GetByteInformation(
                        this._controlSymbol,
                        radioOption.Value);

                    this.SendSymbolsToDataSupervisor(this._controlSymbol, valueToWrite);
                }
            }
        }

        /// <summary>
        /// Send symbol and value to the symbols dispatcher for writing
        /// </summary>
        /// <param name="assignedSymbol">symbol to write</param>
        /// <param name="value">symbol value</param>
        private void SendSymbolsToDataSupervisor(ProbeSymbol assignedSymbol, byte[] value)
        {
            // Queues a write of the bytes to the symbol, passing this view model as the update
            // target and the screen id of the node that holds the control.
            SendSymbolsToSymbolsDispatcher.Instance.
                SendSymbolsToCommunications(
                assignedSymbol,
                this as IUpdate,
                this.ControlModel.GetNode().ScreenId,
                TargetTaskType.TaskType.Write,
                0,
                value,
                false,
                false,
                true);
        }
    }
}
