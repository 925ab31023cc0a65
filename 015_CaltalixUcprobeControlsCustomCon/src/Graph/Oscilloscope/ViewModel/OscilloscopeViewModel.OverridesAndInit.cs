/*
 * Saves and restores the oscilloscope's workspace state as XML, routes target updates to handlers,
 * and sets up the scope's initial properties and its eight channels. GetXMLStructure builds a
 * "configuration" element with "properties", "symbols" and "channels" children. SetXMLStructure
 * reads that same layout from beneath the node it is given. It restores symbols before channels,
 * so each channel's saved symbol path can be matched against the rebuilt Symbols list. Update
 * dispatches each incoming value by its symbol path, and Close detaches the event handlers.
 * InitChannels builds every channel from the color map and ScreenId, so those must be set before
 * it runs.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml.Linq;
using Caltalix.Ucprobe.Common;
using Caltalix.Ucprobe.Common.Definitions;
using Caltalix.Ucprobe.Controls.CustomControls.Graph.Oscilloscope.View;
using Caltalix.Ucprobe.Controls.CustomControls.Graph.Oscilloscope.ViewModel.Related;
using Caltalix.Ucprobe.Infrastructure;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using SciChart.Charting.ChartModifiers;
using SciChart.Charting.Model;
using SciChart.Charting.Model.ChartSeries;
using SciChart.Charting.Model.DataSeries;
using SciChart.Charting.Visuals;
using SciChart.Charting.Visuals.Annotations;
using SciChart.Charting.Visuals.Axes;
using SciChart.Charting.Visuals.RenderableSeries;

namespace Caltalix.Ucprobe.Controls.CustomControls.Graph.Oscilloscope.ViewModel
{
    public sealed partial class OscilloscopeViewModel : IControlViewModel
    {
        #region Overriden Methods

        /// <summary>
        /// This information will be saved when the user saves the workspace
        /// </summary>
        /// <returns>XElement</returns>
        public override XElement GetXMLStructure(string fileName, bool isSaveAsCall)
        {
            // Root of the saved state. Its three children are appended at the end in a fixed
            // order, but SetXMLStructure looks them up by name, not by position.
            XElement completeData = new XElement("configuration");

            XElement properties = new XElement("properties");
            XElement symbolList = new XElement("symbols");
            XElement channels = new XElement("channels");

            // Values are stored through SetAttributeValue. Enum values become their names, which
            // SetXMLStructure turns back into enums with Definitions.StrToEnum; the integer values
            // are read back with uint.Parse and ushort.Parse.
            properties.SetAttributeValue("mode", Mode);
            properties.SetAttributeValue("slope", Slope);
            properties.SetAttributeValue("timeScale", TimeScale);
            properties.SetAttributeValue("trigHoldOff", TrigHoldOff);
            properties.SetAttributeValue("clkDiv", ClkDiv);
            properties.SetAttributeValue("trigDispPos", TrigDispPos);

            // Each non-null symbol writes its own XML node. Null entries are skipped, so the saved
            // list can be shorter than Symbols.
            if (Symbols != null)
            {
                foreach (var symbol in Symbols)
                {
                    if (symbol != null)
                    {
                        var symbolNode = symbol.GetSymbol_ToXML();
                        symbolList.Add(symbolNode);
                    }
                }
            }

            if (Channels != null)
            {
                // One "channel" element is written per non-null channel. "index" is the 1-based
                // channel number, which the loader turns back into a list position by subtracting
                // one.
                foreach (ScopeChannel currentChannel in Channels)
                {
                    if (currentChannel != null)
                    {
                        XElement currentChannelNode = new XElement("channel");

                        currentChannelNode.SetAttributeValue("index", currentChannel.Index);
                        currentChannelNode.SetAttributeValue("isEnabled", currentChannel.IsEnabled);

                        // The path and mask attributes are written only when a symbol is selected.
                        // On load, the path and these mask attributes together pick the matching
                        // entry from Symbols through CheckCustomSymbolProperties.
                        if (currentChannel.SelectedSymbol != null)
                        {
                            currentChannelNode.SetAttributeValue("selectedSymbol", currentChannel.SelectedSymbol.Path);
                            currentChannelNode.SetAttributeValue("IsCustomSymbol", currentChannel.SelectedSymbol.IsCustomSymbol);
                            currentChannelNode.SetAttributeValue("Mask_Enabled", currentChannel.SelectedSymbol.Mask_Enabled);
                            currentChannelNode.SetAttributeValue("Mask_Start_Bit", currentChannel.SelectedSymbol.Mask_Start_Bit);
                            currentChannelNode.SetAttributeValue("Mask_End_Bit", currentChannel.SelectedSymbol.Mask_End_Bit);
                        }
                        // LINQ to XML writes these doubles in culture-independent form, which
                        // matches the invariant-culture parsing in SetXMLStructure.
                        currentChannelNode.SetAttributeValue("triggerLevel", currentChannel.Trigger_Level);
                        currentChannelNode.SetAttributeValue("isTriggerSource", currentChannel.IsTriggerSource);
                        currentChannelNode.SetAttributeValue("bitEn", currentChannel.BitModeEnabled);
                        currentChannelNode.SetAttributeValue("bitIx", currentChannel.BitNumber);
                        currentChannelNode.SetAttributeValue("scaledMode", currentChannel.ScaledModeEnabled);
                        currentChannelNode.SetAttributeValue("gain", currentChannel.Gain);
                        currentChannelNode.SetAttributeValue("offset", currentChannel.Offset);
                        currentChannelNode.SetAttributeValue("label", currentChannel.Label);
                        currentChannelNode.SetAttributeValue("y_Min_Scale_Value", currentChannel.Y_Min_Scale_Value);
                        currentChannelNode.SetAttributeValue("y_Max_Scale_Value", currentChannel.Y_Max_Scale_Value);

                        channels.Add(currentChannelNode);
                    }
                }
            }

            completeData.Add(properties);
            completeData.Add(symbolList);
            completeData.Add(channels);

            return completeData;
        }

        /// <summary>
        /// This will load the information from a saved workspace
        /// </summary>
        /// <param name="node">XElement</param>
        /// <param name="workspacePath">string</param>
        /// <returns>CustomControl</returns>
        public override CustomControl SetXMLStructure(XElement node, string workspacePath)
        {
            // The whole restore runs inside one try block. A bad number, an out-of-range channel
            // index or an empty Symbols list stops the restore at that point. Whatever was already
            // applied stays, and everything else keeps its initialized value.
            try
            {
                if (node == null)
                {
                    return null;
                }

                // The node passed in is the wrapper that contains "configuration", one level above
                // the element that GetXMLStructure returns.
                XElement configurationNode = node.Element("configuration");
                if (configurationNode == null)
                {
                    return null;
                }

                XElement properties = configurationNode.Element("properties");
                XElement symbolList = configurationNode.Element("symbols");
                XElement channels = configurationNode.Element("channels");

                if (properties != null)
                {
                    XAttribute modeAttribute = properties.Attribute("mode");
                    XAttribute slopeAttribute = properties.Attribute("slope");
                    XAttribute timeScaleAttribute = properties.Attribute("timeScale");
                    properties.Attribute("y_Min_Value");
                    properties.Attribute("y_Max_Value");
                    properties.Attribute("clockSource");
                    XAttribute trigHoldOffAttribute = properties.Attribute("trigHoldOff");
                    XAttribute clkDivAttribute = properties.Attribute("clkDiv");
                    XAttribute trigDispPosAttribute = properties.Attribute("trigDispPos");

                    // Each property is assigned only when its attribute exists, so missing
                    // attributes leave the defaults from InitScopeProperties in place.
                    if (modeAttribute != null)
                    {
                        Mode = Definitions.StrToEnum<Scope_Mode>(modeAttribute.Value);
                    }

                    if (slopeAttribute != null)
                    {
                        Slope = Definitions.StrToEnum<Scope_Slope>(slopeAttribute.Value);
                    }

                    if (timeScaleAttribute != null)
                    {
                        TimeScale = Definitions.StrToEnum<TimeScale>(timeScaleAttribute.Value);
                    }

                    if (trigHoldOffAttribute != null)
                    {
                        // These parses use the current culture and throw on values outside the
                        // type's range. For example, a clkDiv of 70000 is above ushort's 65535, so
                        // the restore jumps to the catch.
                        TrigHoldOff = uint.Parse(trigHoldOffAttribute.Value);
                    }

                    if (clkDivAttribute != null)
                    {
                        ClkDiv = ushort.Parse(clkDivAttribute.Value);
                    }

                    if (trigDispPosAttribute != null)
                    {
                        TrigDispPos = uint.Parse(trigDispPosAttribute.Value);
                    }
                }

                // Symbols must be rebuilt before the channels section below, because channel
                // selection looks symbols up by path in this list.
                if (symbolList != null)
                {
                    var symbols = symbolList.Elements("symbol");
                    if (symbols != null && symbols.Any())
                    {
                        foreach (XElement symbolItem in symbols)
                        {
                            var path = symbolItem.Attribute("path");
                            if (path != null)
                            {
                                string pathValue = path.Value;
                                // A path of "NONE" marks an empty slot and is not looked up.
                                if (!pathValue.Equals("NONE"))
                                {
                                    // If the saved path cannot be resolved, the result is null and
                                    // that saved symbol is dropped.
                                    var oldSymbol = GetSymbolInformation(pathValue, false, false);
                                    if (oldSymbol != null)
                                    {
                                        // A nonzero address means the lookup found real symbol
                                        // data, so the saved XML is laid over it. A zero address
                                        // takes the custom-symbol branch, which applies the saved
                                        // defaults. In both cases the symbol is added only if its
                                        // address is still nonzero afterwards.
                                        if (!oldSymbol.MemoryAddressInHex.Equals(MemoryAddressZero))
                                        {
                                            //This is an old version symbol and we have the information from it on our list ElfsLoadedSymbols
                                            var newSymbol = oldSymbol.Set_XMLProperties(symbolItem);
                                            if (!newSymbol.MemoryAddressInHex.Equals(MemoryAddressZero))
                                            {
                                                Symbols.Add(newSymbol);
                                            }
                                        }
                                        else
                                        {
                                            //This is a custom symbol...
                                            var newSymbol = oldSymbol.Set_Default_SavedXML_Properties(symbolItem);
                                            if (!newSymbol.MemoryAddressInHex.Equals(MemoryAddressZero))
                                            {
                                                Symbols.Add(newSymbol);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Raised once after the loop, even when no symbol was added.
                        OnPropertyChanged("Symbols");
                    }
                }

                if (channels != null)
                {
                    var currentChannels = channels.Elements("channel");
                    if (currentChannels != null && currentChannels.Any())
                    {
                        foreach (XElement currentChannel in currentChannels)
                        {
                            XAttribute indexAttribute = currentChannel.Attribute("index");
                            XAttribute isEnabledAttribute = currentChannel.Attribute("isEnabled");
                            XAttribute selectedSymbolAttribute = currentChannel.Attribute("selectedSymbol");
                            XAttribute triggerLevelAttribute = currentChannel.Attribute("triggerLevel");
                            XAttribute isTriggerSourceAttribute = currentChannel.Attribute("isTriggerSource");
                            XAttribute bitEnAttribute = currentChannel.Attribute("bitEn");
                            XAttribute bitIxAttribute = currentChannel.Attribute("bitIx");
                            XAttribute scaledModeAttribute = currentChannel.Attribute("scaledMode");
                            XAttribute gainAttribute = currentChannel.Attribute("gain");
                            XAttribute offsetAttribute = currentChannel.Attribute("offset");
                            XAttribute labelAttribute = currentChannel.Attribute("label");
                            XAttribute y_Min_Scale_Value_Attribute = currentChannel.Attribute("y_Min_Scale_Value");
                            XAttribute y_Max_Scale_Value_Attribute = currentChannel.Attribute("y_Max_Scale_Value");
                            if (indexAttribute != null)
                            {
                                // The saved index is 1-based, so index 1 maps to Channels[0]. An
                                // index of 0, or one larger than the number of channels, throws
                                // and ends the restore.
                                int index = int.Parse(indexAttribute.Value);
                                ScopeChannel channel = Channels[index - 1];
                                if (isEnabledAttribute != null)
                                {
                                    channel.IsEnabled = bool.Parse(isEnabledAttribute.Value);
                                }
                                if (selectedSymbolAttribute != null)
                                {
                                    string path = selectedSymbolAttribute.Value;
                                    // A match needs both the same path and matching custom-symbol
                                    // properties, so two symbols with one path can be told apart
                                    // by their mask settings. Any and First use the same test, so
                                    // First finds an entry whenever Any succeeds. When nothing
                                    // matches, the channel falls back to Symbols[0], which throws
                                    // if Symbols is empty.
                                    if (Symbols.Any(s => s.Path.Equals(path) && CheckCustomSymbolProperties(s, currentChannel)))
                                    {
                                        channel.SelectedSymbol = Symbols.First(s => s.Path.Equals(path) && CheckCustomSymbolProperties(s, currentChannel));
                                    }
                                    else
                                    {
                                        channel.SelectedSymbol = Symbols[0];
                                    }
                                }
                                if (bitEnAttribute != null)
                                {
                                    channel.BitModeEnabled = bool.Parse(bitEnAttribute.Value);
                                }
                                if (bitIxAttribute != null)
                                {
                                    channel.BitNumber = byte.Parse(bitIxAttribute.Value);
                                }
                                if (scaledModeAttribute != null)
                                {
                                    channel.ScaledModeEnabled = bool.Parse(scaledModeAttribute.Value);
                                }
                                if (gainAttribute != null)
                                {
                                    // The invariant culture makes a value such as "0.5" parse the
                                    // same way whatever the machine's locale is.
                                    channel.Gain = double.Parse(gainAttribute.Value, CultureInfo.InvariantCulture);
                                }
                                if (offsetAttribute != null)
                                {
                                    channel.Offset = double.Parse(offsetAttribute.Value, CultureInfo.InvariantCulture);
                                }
                                if (triggerLevelAttribute != null)
                                {
                                    channel.Trigger_Level = double.Parse(triggerLevelAttribute.Value, CultureInfo.InvariantCulture);
                                }
                                if (isTriggerSourceAttribute != null)
                                {
                                    channel.IsTriggerSource = bool.Parse(isTriggerSourceAttribute.Value);
                                }
                                if (labelAttribute != null)
                                {
                                    channel.Label = labelAttribute.Value;
                                }
                                if (y_Min_Scale_Value_Attribute != null)
                                {
                                    channel.Y_Min_Scale_Value = double.Parse(y_Min_Scale_Value_Attribute.Value, CultureInfo.InvariantCulture);
                                }
                                if (y_Max_Scale_Value_Attribute != null)
                                {
                                    channel.Y_Max_Scale_Value = double.Parse(y_Max_Scale_Value_Attribute.Value, CultureInfo.InvariantCulture);
                                }
                                // Called after every attribute has been applied, so the channel's
                                // visuals reflect the final restored values.
                                channel.SetVisualProperties();
                            }
                        }
                    }
                }
            }
            catch
            {
                //if something goes wrong we will just let the default values apply
            }
            // Returns null on every path. The restored state lives in this instance rather than in
            // a returned control.
            return null;
        }

        public override void Close()
        {
            // Undoes the subscriptions in three steps: the event-aggregator handler, the
            // cursor-panel events, and then the view's own events. That last step runs only when
            // ControlView is an OscilloscopeView.
            Definitions.EventAggregator.Unsubscribe<SymbolBrowserGetChangedFilepathsCommandResponse>(OnChangedFilepaths);
            RemoveEventsOnCursorsPanel();

            var view = ControlView as OscilloscopeView;
            if (view != null)
            {
                view.UnsubscribeEvents();
            }
        }
        #endregion

        #region Caltalix.Ucprobe.Controls.CustomControls.Graph.Oscilloscope.View.OscilloscopeView Instance

        /// <summary>
        /// Method that is called when an update message has been received for Probe.Scope module. Will check for Probe.Scope message and
        /// for those of users...
        /// </summary>
        /// <param name="update">ControlUpdate</param>
        public override void Update(ControlUpdate update)
        {
            // The update is routed by its symbol's path. Paths not listed below are ignored.
            var name = update.Symbol.Path;
            switch (name)
            {
                case ProbeScopeDbg_16BitEn_Name:
                    Set16BitFlag(update);
                    break;
                // Unlike the 16-bit flag, a change to the 32-bit flag also writes the scope
                // configuration back to the target.
                case ProbeScopeDbg_32BitEn_Name:
                    Set32BitFlag(update);
                    WriteScopeConfiguration();
                    break;
                case ProbeScope_SamplingRateHz_Name:
                    SetCurrentSamplingRate(update);
                    break;
                case ProbeScope_Mode_Name:
                    SetCurrentMode(update);
                    break;
                case ProbeScope_TrigSlope_Name:
                    SetCurrentSlope(update);
                    break;
                case ProbeScope_TrigChSel_Name:
                    SetCurrentTrigChSel(update);
                    break;
                case ProbeScopeDbg_MaxSamples_Name:
                    SetCurrentMaxSamples(update);
                    break;
                case ProbeScope_DataRdyTO_Name:
                    SetCurrentDataRdyToFlag(update);
                    break;
                case ProbeScope_TrigIx_Name:
                    SetCurrentTrigIxValue(update);
                    break;
                case ProbeScope_TrigDispPos_Name:
                    SetCurrentTrigDispPosValue(update);
                    break;
                case ProbeScope_TrigHoldOff_Name:
                    SetCurrentTrigHoldOffValue(update);
                    break;
                case ProbeScope_ClkDiv_Name:
                    SetCurrentClkDivValue(update);
                    break;
                // After the trigger flag is stored, the trigger status is checked first and the
                // data-ready timeout status second. Both checks run on every trigger-flag update.
                case ProbeScope_TrigFlag_Name:
                    SetCurrentTrigFlag(update);
                    CheckTrigFlagStatus();
                    CheckDataRdyToFlagStatus();
                    break;
                // The init flag is stored before its status check runs, so the check sees the new
                // value.
                case ProbeScope_InitFlag_Name:
                    SetCurrentInitFlag(update);
                    CheckInitFlagStatus();
                    break;
                case ProbeScope_SampleIxCur_Name:
                    SetCurrentSampleIxCur(update);
                    break;
            }
        }

        internal void CheckTriggeredValidActionMessage()
        {
            // Shows the blocking alert only in continuous mode. In any other mode the call does
            // nothing.
            if (Mode == Scope_Mode.CONTINUOUS)
            {
                string message = "Switch the Scope to either Triggered Mode or Off Mode to enable Cursor capabilities.";
                AlertWindow alertWindow = new AlertWindow { Owner = Definitions.MainWindow, Message = message };
                alertWindow.ShowDialog();
            }
        }

        internal void SetScreenId(string registeredName)
        {
            // InitChannels passes ScreenId to each channel's constructor, so channels receive the
            // value it holds at that moment. Setting it again later does not change channels that
            // already exist.
            ScreenId = registeredName;
        }

        internal void On_Deactivate()
        {
            // Cleared when the scope window is deactivated and set again in On_Activate.
            ScopeHasTheFocus = false;
        }

        internal void On_Activate()
        {
            ScopeHasTheFocus = true;

            var view = ControlView as OscilloscopeView;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Runs the setup steps in a fixed order, starting with the color map. InitChannels reads
        /// _channelColors by index, so the map must exist before channels are built.
        /// </summary>
        private void InitProperties()
        {
            InitChannelDefaultColors();
            InitScopeProperties();
            InitGeneralScopeProperties();
            InitScopeSymbols();
            InitUserSymbols();
            InitCommands();
            InitProperties_Cursors();
        }

        /// <summary>
        /// Keys 0 to 7 match InitChannels' loop index, which is the channel number minus one.
        /// Channel 5 uses the stock LightGreen brush, while the others are parsed from color
        /// strings; ColorConverter.ConvertFromString throws on text it cannot read.
        /// </summary>
        private void InitChannelDefaultColors()
        {
            _channelColors = new Dictionary<int, SolidColorBrush>();
            var color0 = new SolidColorBrush((Color)ColorConverter.ConvertFromString(CHANNEL1_COLOR));
            var color1 = new SolidColorBrush((Color)ColorConverter.ConvertFromString(CHANNEL2_COLOR));
            var color2 = new SolidColorBrush((Color)ColorConverter.ConvertFromString(CHANNEL3_COLOR));
            var color3 = new SolidColorBrush((Color)ColorConverter.ConvertFromString(CHANNEL4_COLOR));
            var color4 = Brushes.LightGreen;
            var color5 = new SolidColorBrush((Color)ColorConverter.ConvertFromString(CHANNEL6_COLOR));
            var color6 = new SolidColorBrush((Color)ColorConverter.ConvertFromString(CHANNEL7_COLOR));
            var color7 = new SolidColorBrush((Color)ColorConverter.ConvertFromString(CHANNEL8_COLOR));

            _channelColors.Add(0, color0);
            _channelColors.Add(1, color1);
            _channelColors.Add(2, color2);
            _channelColors.Add(3, color3);
            _channelColors.Add(4, color4);
            _channelColors.Add(5, color5);
            _channelColors.Add(6, color6);
            _channelColors.Add(7, color7);
        }

        private void InitChannels()
        {
            // The collections are replaced with new instances rather than cleared, and the
            // notifications at the end tell bindings about the new objects.
            Channels = new ObservableCollection<ScopeChannel>();
            VisualSeriesCollectionObj = new ObservableCollection<IRenderableSeriesViewModel>();
            YAxisCollection = new AxisCollection();
            YAxisCollection_ChartOverview = new AxisCollection();
            // Builds exactly eight channels, numbered 1 to 8. Each gets its color and a set of
            // callbacks into this view model for symbol lookup, configuration writes, status
            // changes and trigger changes.
            for (int index = 0; index < 8; index++)
            {
                ScopeChannel channel = new ScopeChannel((byte)(index + 1), _channelColors[index],
                                                        GetAssignedSymbols,
                                                        WriteConfigurationOnTarget,
                                                        ChartMainObject,
                                                        ScreenId,
                                                        GetAvailableSymbol,
                                                        OnChannelStatusChanged,
                                                        OnNotifyChannelUpdateReceived,
                                                        GetTriggeringProcessInfo,
                                                        OnGetMainView,
                                                        OnTrigIxSelectedChanged,
                                                        OnNotifyVisualAxisChanged,
                                                        OnTrigDispPosChanged,
                                                        UpdateAvailableChannels);

                switch (channel.Index)
                {
                    // Channel 1 starts as the trigger source. Each channel's availability comes
                    // from its own _channelNOnTarget field.
                    case 1:
                        channel.IsTriggerSource = true;
                        channel.SetAvailability(_channel1OnTarget);
                        break;
                    case 2:
                        channel.SetAvailability(_channel2OnTarget);
                        break;
                    case 3:
                        channel.SetAvailability(_channel3OnTarget);
                        break;
                    case 4:
                        channel.SetAvailability(_channel4OnTarget);
                        break;
                    case 5:
                        channel.SetAvailability(_channel5OnTarget);
                        break;
                    case 6:
                        channel.SetAvailability(_channel6OnTarget);
                        break;
                    case 7:
                        channel.SetAvailability(_channel7OnTarget);
                        break;
                    case 8:
                        channel.SetAvailability(_channel8OnTarget);
                        break;
                }
                // Every channel goes into Channels, but only available channels get a series,
                // axes, annotations and a drag modifier on the chart. So the visual collections
                // can hold fewer than eight entries, and their positions need not match channel
                // numbers.
                Channels.Add(channel);

                if (channel.IsAvailable)
                {
                    VisualSeriesCollectionObj.Add(channel.VisualSeriesModel);
                    YAxisCollection.Add(channel.VisualScale);
                    YAxisCollection_ChartOverview.Add(channel.OverviewAxis);
                    // The trigger lines and the out-of-scale indicator are added hidden.
                    // SetTriggerIndicatorsVisibility below then sets how the trigger indicators
                    // are shown.
                    channel.Horizontal_Trigger_Line.IsHidden = true;
                    channel.Vertical_Trigger_Line.IsHidden = true;
                    channel.Out_of_Scale_Indicator.IsHidden = true;
                    CurrentChartAnnotations.Add(channel.Horizontal_Trigger_Line);
                    CurrentChartAnnotations.Add(channel.Vertical_Trigger_Line);
                    CurrentChartAnnotations.Add(channel.Out_of_Scale_Indicator);
                    CurrentChartModifierGroup.ChildModifiers.Add(channel.YAxis_DragModifier);
                }
            }
            // After eight additions this test always passes, so channel 1 becomes the selected
            // channel.
            if (Channels.Any())
            {
                SelectedChannel = Channels.First();
            }
            SetTriggerIndicatorsVisibility(true, false);
            OnPropertyChanged("Channels");
            OnPropertyChanged("VisualSeriesCollectionObj");
            OnPropertyChanged("YAxisCollection");
            OnPropertyChanged("CurrentChartModifierGroup");
            // Redraws the main chart so the new series, axes and annotations appear.
            ChartMainObject.InvalidateElement();
        }

        private void InitScopeProperties()
        {
            // Start-up defaults. SetXMLStructure later replaces any of these that are present in a
            // saved workspace.
            Slope = DEFAULT_SLOPE;
            Mode = DEFAULT_MODE;
            TimeScale = DEFAULT_TIMESCALE;
            MaxSamples = DEFAULT_MAX_SAMPLES;
            IsAvailable = DEFAULT_AVAILABILITY;
            IsTrackOverSeriesEnabled = false;
            pendingScopeModeRequest = false;
            ReadyColor = OFF_STATUS_COLOR;
            TriggeredColor = OFF_STATUS_COLOR;
            OscilloscopeReadyColor = OFF_STATUS_COLOR;
            _scopeInitialized = false;
            // A ClkDiv of 1 and a TrigHoldOff of 0 are also the values that remain when a saved
            // workspace lacks those attributes.
            ClkDiv = 1;
            TrigHoldOff = 0;
            channelRequestCount = 0;
            currentChannelRequestCount = 0;
            DataRdyToFlag = 0;
            fileIx = 0;
            lastUsedFileName = string.Empty;
            UpdateWhenVisible = false;
        }

        private void InitGeneralScopeProperties()
        {
            // The error panel starts collapsed.
            ErrorPanelVisibility = Visibility.Collapsed;
        }

        private void InitScopeSymbols()
        {
            // The Probe.Scope symbols are set up first, and the runtime requirements are checked
            // after them.
            InitProbeScopeSymbols();
            CheckRuntimeRequirements();
        }

        #endregion
    }
}
