/*
 * Runs the host side of the scope capture cycle and manages the list of user symbols that channels
 * can pick from. WriteChannelsConfiguration writes each configured channel to the target and
 * counts it in channelRequestCount, then AskForAll polls the DataRdyTO, trigger-flag and
 * SampleIxCur symbols. A DataRdyTO value of 1 leads to a TrigIx read, whose reply makes every
 * available channel with a valid symbol collect its buffer. Any other value polls again. Once as
 * many channel updates have arrived as were counted, measurements are updated, the ready flag on
 * the target is written back to 0 and polling restarts. The Symbols collection keeps a "NONE"
 * placeholder at index 0, which channels fall back to when their symbol is removed or nothing else
 * fits.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Caltalix.Ucprobe.Common;
using Caltalix.Ucprobe.Common.Definitions;
using Caltalix.Ucprobe.Controls.CustomControls.Graph.Oscilloscope.ViewModel.Related;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using SymbolBrowser = Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser;

namespace Caltalix.Ucprobe.Controls.CustomControls.Graph.Oscilloscope.ViewModel
{
    public sealed partial class OscilloscopeViewModel : IControlViewModel
    {
        private void SetCurrentTrigFlag(ControlUpdate update)
        {
            // The formatted text is stored on the update and then parsed as an unsigned integer.
            // If it does not parse (for example "-1" or "2.5"), TrigFlag keeps its previous value.
            update.FormattedValue = Definitions.GetFormattedValue(update.Symbol.DataType, update.Symbol.SizeInBytes, update.Value);
            uint value;
            if (uint.TryParse((update.FormattedValue).ToString(), out value))
            {
                TrigFlag = value;
            }
        }

        private void CheckTrigFlagStatus()
        {
            // The triggered indicator lights only when the flag is exactly 1 and the mode is
            // SINGLE or TRIGGERED. The mode check below overrides the flag, so a flag of 1 in any
            // other mode still shows the off colour.
            if (TrigFlag == 1)
            {
                TriggeredColor = TRIGGERED_STATUS_COLOR;
            }
            else
            {
                TriggeredColor = OFF_STATUS_COLOR;
            }
            if (Mode != Scope_Mode.SINGLE && Mode != Scope_Mode.TRIGGERED)
            {
                TriggeredColor = OFF_STATUS_COLOR;
            }
        }

        private void AskForDataRdyTO()
        {
            // This is one of the three reads issued by AskForAll. The reply is parsed by
            // SetCurrentDataRdyToFlag.
            SymbolBrowser.SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(ProbeScope_DataRdyTO_Symbol, this, ScreenId, TargetTaskType.TaskType.ReadWithCounter);
        }

        private void SetCurrentDataRdyToFlag(ControlUpdate update)
        {
            // The reply is parsed as an unsigned integer, and a value that does not parse leaves
            // DataRdyToFlag unchanged.
            update.FormattedValue = Definitions.GetFormattedValue(update.Symbol.DataType, update.Symbol.SizeInBytes, update.Value);
            uint value;
            if (uint.TryParse((update.FormattedValue).ToString(), out value))
            {
                DataRdyToFlag = value;
            }
        }

        private void CheckDataRdyToFlagStatus()
        {
            // A value of 1 means the target has a capture ready, so the cycle moves on to reading
            // the trigger index. Any other value, 0 included, starts another round of polling.
            if (DataRdyToFlag == 1)
            {
                ReadyColor = READY_STATUS_COLOR;
                // Sets the sampling index to the maximum sample count while buffers are collected.
                // OnNotifyChannelUpdateReceived sets it back to 0 once every channel has reported.
                _testSamplingIx = (uint)SampleIxCur_MaxSamples;
                AskForTrigIx();
                OnPropertyChanged("SampleIxCur");
            }
            else
            {
                ReadyColor = OFF_STATUS_COLOR;
                // Not ready yet, so all three status symbols are read again. This keeps polling
                // until the flag reads 1.
                AskForAll();
            }
        }

        #region OSCILLOSCOPE INTERACTION METHODS

        /// <summary>
        /// Channels that are unavailable or have no valid symbol are skipped, so they send no
        /// update for OnNotifyChannelUpdateReceived to count.
        /// </summary>
        private void AskChannelsBuffers()
        {
            foreach (var channel in Channels)
            {
                if (channel.IsAvailable && channel.IsValidSymbolSelected)
                {
                    channel.CollectData();
                }
            }
        }

        /// <summary>
        /// Issues the three status reads that begin or restart the capture cycle. It is called
        /// after configuration, after each completed capture and while the ready flag is not 1.
        /// </summary>
        private void AskForAll()
        {
            AskForDataRdyTO();
            AskForTrigFlag();
            AskForSampleIxCur();
        }

        private void OnNotifyChannelUpdateReceived()
        {
            // Counts channel replies against channelRequestCount, which WriteChannelsConfiguration
            // increments once per channel written to the target. With 3 configured channels, the
            // block below runs on the third reply.
            currentChannelRequestCount++;
            if (channelRequestCount == currentChannelRequestCount)
            {
                UpdateScopeMeasurements();
                CheckForPendingRequests();
                // Resetting before AskForAll clears currentChannelRequestCount and the flag on
                // both sides, so the next poll sees 0 until the target sets it again.
                ResetDataRdyToFlag();
                AskForAll();
                _testSamplingIx = 0;
            }

        }

        private void CheckForPendingRequests()
        {
            // Applies a stop request that was held back while a capture was in progress. It sets
            // the mode backing field directly and raises the Mode change notification by hand.
            if (pendingScopeModeRequest)
            {
                for (int i = 0; i < 200000; i++) { }

                mode = Scope_Mode.OFF;
                OnPropertyChanged("Mode");
                pendingScopeModeRequest = false;
            }
        }

        private void ResetDataRdyToFlag()
        {
            if (ProbeScope_DataRdyTO_Symbol != null)
            {
                // Encodes 0 in the symbol's own byte layout so the write matches the target
                // variable's size and type.
                var flagDefaultValueToSend = Definitions.GetByteInformation(ProbeScope_DataRdyTO_Symbol, 0);
                // The reply counter is cleared here and not in the caller, so it restarts only
                // when a DataRdyTO symbol exists.
                currentChannelRequestCount = 0;
                /* Set configuration flag on host side.*/
                DataRdyToFlag = 0;
                SendSymbolsToDataSupervisor(ProbeScope_DataRdyTO_Symbol, flagDefaultValueToSend, true, true);
            }
        }

        #region TRIG_IX

        private void AskForTrigIx()
        {
            // The reply goes to SetCurrentTrigIxValue, which starts buffer collection.
            SymbolBrowser.SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(ProbeScope_TrigIx_Symbol, this, ScreenId, TargetTaskType.TaskType.ReadWithCounter);
        }

        private void SetCurrentTrigIxValue(ControlUpdate update)
        {
            update.FormattedValue = Definitions.GetFormattedValue(update.Symbol.DataType, update.Symbol.SizeInBytes, update.Value);
            uint value;
            // Buffers are requested only when the trigger index parses. An unparsable reply
            // therefore stops the cycle at this point, and no channel updates follow.
            if (uint.TryParse((update.FormattedValue).ToString(), out value))
            {
                TrigIx = value;
                AskChannelsBuffers();
            }
        }

        private void AskForSampleIxCur()
        {
            SymbolBrowser.SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(ProbeScope_SampleIxCur_Symbol, this, ScreenId, TargetTaskType.TaskType.ReadWithCounter);
        }

        private void SetCurrentSampleIxCur(ControlUpdate update)
        {
            update.FormattedValue = Definitions.GetFormattedValue(update.Symbol.DataType, update.Symbol.SizeInBytes, update.Value);
            uint value;
            // A value that does not parse leaves SampleIxCur unchanged.
            if (uint.TryParse((update.FormattedValue).ToString(), out value))
            {
                SampleIxCur = value;
            }
        }

        #endregion TRIG_IX

        #region TRIG_POS

        private void AskForTrigDispPos()
        {
            SymbolBrowser.SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(ProbeScope_TrigDispPos_Symbol, this, ScreenId, TargetTaskType.TaskType.ReadWithCounter);
        }

        private void SetCurrentTrigDispPosValue(ControlUpdate update)
        {
            update.FormattedValue = Definitions.GetFormattedValue(update.Symbol.DataType, update.Symbol.SizeInBytes, update.Value);
            uint value;
            // TrigDispPos changes only on a successful parse, but the channels receive the current
            // value in either case.
            if (uint.TryParse((update.FormattedValue).ToString(), out value))
            {
                TrigDispPos = value;
            }
            SetTrigDispPosOnChannels();
        }

        /// <summary>
        /// Pushes the host's TrigDispPos to the target, then to the channels. If the target symbol
        /// is missing, only the channels are updated.
        /// </summary>
        private void OnTrigDispPosChanged()
        {
            if (ProbeScope_TrigDispPos_Symbol != null)
            {
                double val = TrigDispPos;
                byte[] bytes = Definitions.GetByteInformation(ProbeScope_TrigDispPos_Symbol, val);
                SendSymbolsToDataSupervisor(ProbeScope_TrigDispPos_Symbol, bytes, true);
            }
            SetTrigDispPosOnChannels();
        }

        /// <summary>
        /// Stores the new position, then reads it back from the target, and
        /// SetCurrentTrigDispPosValue passes the returned value to the channels.
        /// </summary>
        private void OnTrigDispPosChanged(uint value)
        {
            TrigDispPos = value;
            AskForTrigDispPos();
        }

        private void SetTrigDispPosOnChannels()
        {
            // Unlike buffer collection, this needs only an available channel, so channels without
            // a valid symbol still get the position.
            foreach (var channel in Channels)
            {
                if (channel.IsAvailable)
                {
                    channel.SetTrigDispPos(TrigDispPos);
                }
            }
        }

        #endregion TRIG_POS

        #endregion OSCILLOSCOPE INTERACTION METHODS

        #region USER_CHANNELS_HANDLER_METHODS

        private void InitUserSymbols()
        {
            // Replaces any existing list. Later code uses index 0 as the fallback selection, so
            // the dummy "NONE" entry must stay first.
            Symbols = new ObservableCollection<ProbeSymbol>();
            var symbol = new ProbeSymbol(SymbolsDefinitions.SymbolType.Scope) { Path = "NONE", Name = "NONE", IsDummy = true };
            Symbols.Add(symbol);
        }

        /// <summary>
        /// When alreadyAdded is true the list is left unchanged and only a channel is notified. The
        /// false flag passed below limits that notice to the first channel without a valid symbol.
        /// </summary>
        private void AddSymbol(ProbeSymbol symbol, bool alreadyAdded)
        {
            if (!alreadyAdded)
            {
                Symbols.Add(symbol);
                OnPropertyChanged("Symbols");
            }

            RaiseSymbolsChangedOnChannels(alreadyAdded, symbol, false);
        }

        private void ExecuteRemoveSymbolsCommand(object obj)
        {
            // The symbol passed in travels as the window's Tag. The Closed handler reads it back
            // as the path to remove.
            var confirmSymbolsDeleteWindow = new ConfirmWindow { Message = "Are you sure you want to remove the selected symbol?", Tag = obj };
            confirmSymbolsDeleteWindow.Closed += ConfirmDeleteAllSymbolsWindow;
            confirmSymbolsDeleteWindow.Owner = Definitions.MainWindow;
            confirmSymbolsDeleteWindow.ShowDialog();
        }

        private void ConfirmDeleteAllSymbolsWindow(object sender, EventArgs eventArgs)
        {
            // Deletion goes ahead only for a ConfirmWindow carrying a non-null Tag whose result is
            // Yes. Closing it any other way removes nothing.
            var confirmWindow = sender as ConfirmWindow;
            if (confirmWindow == null)
            {
                return;
            }
            var tag = confirmWindow.Tag;
            if (tag == null)
            {
                return;
            }
            var result = confirmWindow.Result;
            if (result != ConfirmWindow.WindowResult.Yes)
            {
                return;
            }
            if (tag != null)
            {
                var symbolPath = tag.ToString();
                RemoveSymbol(symbolPath);
            }
            return;
        }

        private void RemoveSymbol(string symbolPath)
        {
            // Only the first entry with this path is looked up here. The overload below then
            // removes every entry that shares the path.
            if (!string.IsNullOrEmpty(symbolPath))
            {
                var symbol = Symbols.FirstOrDefault(s => s.Path.Equals(symbolPath));
                if (symbol != null)
                {
                    RemoveSymbol(symbol);
                }
            }
        }

        private void RemoveSymbol(ProbeSymbol symbol)
        {
            var symbolsToRemove = new List<ProbeSymbol>();
            // Entries are matched by path alone, so variants of one path with different mask
            // settings are all removed together. They are collected first because the collection
            // cannot be changed while it is being enumerated.
            foreach (var s in Symbols)
            {
                if (s.Path.Equals(symbol.Path))
                {
                    symbolsToRemove.Add(s);
                }
            }
            if (symbolsToRemove.Any())
            {
                foreach (var s in symbolsToRemove)
                {
                    Symbols.Remove(s);
                }

                OnPropertyChanged("Symbols");
                // Available channels whose selection is null or points at the removed path fall
                // back to Symbols[0], the "NONE" placeholder.
                foreach (var channel in Channels)
                {
                    if (channel.IsAvailable)
                    {
                        if (channel.SelectedSymbol == null)
                        {
                            channel.SelectedSymbol = Symbols[0];
                        }
                        else if (channel.SelectedSymbol.Path.Equals(symbol.Path))
                        {
                            channel.SelectedSymbol = Symbols[0];
                        }
                    }
                }
                // Passing true makes every channel without a valid symbol receive the change, not
                // just the first one.
                RaiseSymbolsChangedOnChannels(true, symbol, true);
            }
        }

        private ObservableCollection<ProbeSymbol> GetAssignedSymbols()
        {
            return Symbols;
        }

        /// <summary>
        /// Picks the symbol for a channel to show. If alreadyAdded is true, it returns the entry
        /// matching pSymbol's path and mask settings. Otherwise it returns the first real entry
        /// that no channel has selected. For example, with [NONE, A, B] and A on channel 1, an
        /// unassigned request returns B.
        /// </summary>
        private ProbeSymbol GetAvailableSymbol(bool alreadyAdded, ProbeSymbol pSymbol)
        {
            // If only the placeholder exists or no symbol is given, there is nothing to match, so
            // the placeholder is returned.
            if (Symbols.Count == 1 || pSymbol == null)
            {
                return Symbols[0];
            }
            foreach (var s in Symbols)
            {
                if (!s.Path.Equals("NONE"))
                {
                    if (alreadyAdded && s.Path.Equals(pSymbol.Path) && CheckCustomSymbolProperties(s, pSymbol))
                    {
                        return s;
                    }
                    if (!alreadyAdded && !IsSymbolAssignedAtLeastOnce(s))
                    {
                        return s;
                    }
                }
            }
            // Nothing matched, so the placeholder is returned.
            return Symbols[0];
        }

        private bool IsSymbolAssignedAtLeastOnce(ProbeSymbol symbol)
        {
            // A channel counts as using the symbol only when both the path and the mask settings
            // match. The same path with a different bit range is treated as a different symbol.
            return Channels.Any(s => s.SelectedSymbol != null && s.SelectedSymbol.Path.Equals(symbol.Path) && CheckCustomSymbolProperties(s.SelectedSymbol, symbol));
        }

        private bool CheckCustomSymbolProperties(ProbeSymbol assignedSymbol, ProbeSymbol symbolToCheck)
        {
            // Compares only the mask enable flag and the start and end bits. IsCustomSymbol is not
            // part of this comparison.
            return assignedSymbol.Mask_Enabled == symbolToCheck.Mask_Enabled && assignedSymbol.Mask_Start_Bit == symbolToCheck.Mask_Start_Bit &&
                   assignedSymbol.Mask_End_Bit == symbolToCheck.Mask_End_Bit;
        }

        /// <summary>
        /// Matches a symbol against a channel element read from XML. A missing attribute places no
        /// constraint on the result. For example, Mask_Enabled="True", Mask_Start_Bit="2" and
        /// Mask_End_Bit="5" match a symbol with the same three values whatever its IsCustomSymbol.
        /// </summary>
        private bool CheckCustomSymbolProperties(ProbeSymbol s, System.Xml.Linq.XElement currentChannel)
        {
            bool res = true;
            System.Xml.Linq.XAttribute IsCustomSymbol = currentChannel.Attribute("IsCustomSymbol");
            System.Xml.Linq.XAttribute Mask_Enabled = currentChannel.Attribute("Mask_Enabled");
            System.Xml.Linq.XAttribute Mask_Start_Bit = currentChannel.Attribute("Mask_Start_Bit");
            System.Xml.Linq.XAttribute Mask_End_Bit = currentChannel.Attribute("Mask_End_Bit");

            bool isCustomSymbol = false;
            bool mask_Enabled = false;
            int mask_Start_Bit = 0;
            int mask_End_Bit = 0;
            if (IsCustomSymbol != null)
            {
                // This check runs first, so it assigns the result directly. The checks after it
                // AND their own result into it.
                if (!bool.TryParse(IsCustomSymbol.Value, out isCustomSymbol)) { res = false;} else { res = s.IsCustomSymbol == isCustomSymbol;}
            }
            if (Mask_Enabled != null)
            {
                if (!bool.TryParse(Mask_Enabled.Value, out mask_Enabled)) { res = false; }else {res = res && s.Mask_Enabled == mask_Enabled;}
            }
            if (Mask_Start_Bit != null)
            {
                // A start bit that does not parse leaves the result as it was. An unparsable
                // enable flag or end bit, by contrast, makes the result false.
                if (int.TryParse(Mask_Start_Bit.Value, out mask_Start_Bit)) {res = res && s.Mask_Start_Bit == mask_Start_Bit;}
            }
            if (Mask_End_Bit != null)
            {
                if (!int.TryParse(Mask_End_Bit.Value, out mask_End_Bit)) { res = false; } else { res = res && s.Mask_End_Bit == mask_End_Bit; }
            }

            return res;
        }

        private bool IsAvailableChannelToAssignSymbol()
        {
            // Unavailable channels are included, so any channel without a valid symbol counts.
            return Channels.Any(c => !c.IsValidSymbolSelected);
        }

        private bool IsSymbolAlreadyAdded(ProbeSymbol symbol)
        {
            // Uses the same path and mask equality as channel assignment, so a new bit range on an
            // existing path is treated as a new entry.
            return Symbols.Any(s => s.Path.Equals(symbol.Path) && CheckCustomSymbolProperties(s, symbol));
        }

        private void RaiseSymbolsChangedOnChannels(bool alreadyAdded, ProbeSymbol symbol, bool isStartupOrDeleteCall)
        {
            // When isStartupOrDeleteCall is false, only the first channel without a valid symbol
            // is notified before returning. When it is true, every such channel is notified.
            foreach (var channel in Channels)
            {
                if (!channel.IsValidSymbolSelected)
                {
                    channel.OnSymbolCollectionChanged(alreadyAdded, symbol);

                    if (!isStartupOrDeleteCall)
                    {
                        return;
                    }
                }
            }
        }

        #endregion USER_CHANNELS_HANDLER_METHODS

        private void WriteChannelsConfiguration()
        {
            // Available channels are started even without a valid symbol. Only channels with a
            // valid symbol are written to the target and counted.
            foreach (var channel in Channels)
            {
                if (channel.IsAvailable)
                {
                    if (channel.IsValidSymbolSelected)
                    {
                        // Binds channel indexes 1 to 8 to their target channel symbols. Any other
                        // index keeps its existing BaseSymbolOnTarget but is still written and
                        // counted.
                        switch (channel.Index)
                        {
                            case 1:
                                channel.BaseSymbolOnTarget = ProbeScope_Ch1_Symbol;
                                break;
                            case 2:
                                channel.BaseSymbolOnTarget = ProbeScope_Ch2_Symbol;
                                break;
                            case 3:
                                channel.BaseSymbolOnTarget = ProbeScope_Ch3_Symbol;
                                break;
                            case 4:
                                channel.BaseSymbolOnTarget = ProbeScope_Ch4_Symbol;
                                break;
                            case 5:
                                channel.BaseSymbolOnTarget = ProbeScope_Ch5_Symbol;
                                break;
                            case 6:
                                channel.BaseSymbolOnTarget = ProbeScope_Ch6_Symbol;
                                break;
                            case 7:
                                channel.BaseSymbolOnTarget = ProbeScope_Ch7_Symbol;
                                break;
                            case 8:
                                channel.BaseSymbolOnTarget = ProbeScope_Ch8_Symbol;
                                break;

                        }

                        WriteConfigurationOnTarget(channel);
                        // Each counted channel is expected to send one update, and
                        // OnNotifyChannelUpdateReceived waits for this total before finishing a
                        // capture.
                        channelRequestCount++;
                    }

                    channel.Start();
                }
            }
            // Polling starts only after every channel is configured and started, so the first
            // ready flag applies to the new setup.
            AskForAll();
        }
    }
}
