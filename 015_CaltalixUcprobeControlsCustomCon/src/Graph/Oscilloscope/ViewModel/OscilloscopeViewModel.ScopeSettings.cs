/*
 * Resolves the target's scope control variables, reads them back into view-model properties and
 * writes the user's changes to them. InitProbeScopeSymbols looks up every symbol and then runs the
 * flag checks. These checks fill _missingSymbols and set the per-channel on-target flags, which
 * CheckRuntimeRequirements turns into the error panel state and IsAvailable. Each AskFor method
 * queues a read with this view model as receiver, and the matching Set method formats a
 * ControlUpdate, parses it and stores the property. Changes go back through
 * SendSymbolsToDataSupervisor, and CheckInitFlagStatus runs a start/stop handshake on the init
 * flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Caltalix.Ucprobe.Controls.CustomControls.Graph.Oscilloscope.View;
using Caltalix.Ucprobe.Controls.CustomControls.Graph.Oscilloscope.ViewModel.Related;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using System.Timers;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Common.Definitions;

namespace Caltalix.Ucprobe.Controls.CustomControls.Graph.Oscilloscope.ViewModel
{
    public sealed partial class OscilloscopeViewModel : IControlViewModel
    {
        /// <summary>
        /// Must run before CheckRuntimeRequirements, because it starts _missingSymbols as a new
        /// empty list and reassigns every symbol property. Calling it again discards the results of
        /// any earlier call.
        /// </summary>
        private void InitProbeScopeSymbols()
        {
            _missingSymbols = new List<string>();

            // All lookups finish before any check runs, so the checks below can read every
            // symbol's address in one pass.
            ProbeScope_Mode_Symbol = GetSymbolInformation(ProbeScope_Mode_Name, true, false);
            ProbeScope_SamplingRateHz_Symbol = GetSymbolInformation(ProbeScope_SamplingRateHz_Name, true, false);
            ProbeScope_State_Symbol = GetSymbolInformation(ProbeScope_State_Name, true, false);
            ProbeScope_TrigChSel_Symbol = GetSymbolInformation(ProbeScope_TrigChSel_Name, true, false);
            ProbeScope_TrigSlope_Symbol = GetSymbolInformation(ProbeScope_TrigSlope_Name, true, false);
            ProbeScope_Ch1_Symbol = GetSymbolInformation(ProbeScope_Ch1_Name, true, false);
            ProbeScope_Ch2_Symbol = GetSymbolInformation(ProbeScope_Ch2_Name, true, false);
            ProbeScope_Ch3_Symbol = GetSymbolInformation(ProbeScope_Ch3_Name, true, false);
            ProbeScope_Ch4_Symbol = GetSymbolInformation(ProbeScope_Ch4_Name, true, false);
            ProbeScopeDbg_MaxSamples_Symbol = GetSymbolInformation(ProbeScopeDbg_MaxSamples_Name, true, false);
            ProbeScopeDbg_16BitEn_Symbol = GetSymbolInformation(ProbeScopeDbg_16BitEn_Name, true, false);
            ProbeScopeDbg_32BitEn_Symbol = GetSymbolInformation(ProbeScopeDbg_32BitEn_Name, true, false);
            ProbeScope_Ch5_Symbol = GetSymbolInformation(ProbeScope_Ch5_Name, true, false);
            ProbeScope_Ch6_Symbol = GetSymbolInformation(ProbeScope_Ch6_Name, true, false);
            ProbeScope_Ch7_Symbol = GetSymbolInformation(ProbeScope_Ch7_Name, true, false);
            ProbeScope_Ch8_Symbol = GetSymbolInformation(ProbeScope_Ch8_Name, true, false);
            ProbeScope_ClkDiv_Symbol = GetSymbolInformation(ProbeScope_ClkDiv_Name, true, false);
            ProbeScope_DataRdyTO_Symbol = GetSymbolInformation(ProbeScope_DataRdyTO_Name, true, false);
            ProbeScope_TrigDispPos_Symbol = GetSymbolInformation(ProbeScope_TrigDispPos_Name, true, false);
            ProbeScope_TrigFlag_Symbol = GetSymbolInformation(ProbeScope_TrigFlag_Name, true, false);
            ProbeScope_TrigHoldOff_Symbol = GetSymbolInformation(ProbeScope_TrigHoldOff_Name, true, false);
            ProbeScope_TrigIx_Symbol = GetSymbolInformation(ProbeScope_TrigIx_Name, true, false);
            ProbeScope_InitFlag_Symbol = GetSymbolInformation(ProbeScope_InitFlag_Name, true, false);
            ProbeScope_SampleIxCur_Symbol = GetSymbolInformation(ProbeScope_SampleIxCur_Name, true, false);

            // The checks read MemoryAddressInHex from each symbol assigned above, so they must
            // come after the lookups.
            CheckForFlags();
        }

        /// <summary>
        /// A symbol whose address equals MemoryAddressZero counts as absent from the target. Absent
        /// control variables go into _missingSymbols and make the scope unavailable. Absent channel
        /// symbols only clear their _channelNOnTarget flag, so a target with fewer channels still
        /// passes.
        /// </summary>
        private void CheckForFlags()
        {
            if (ProbeScope_Mode_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                _missingSymbols.Add(ProbeScope_Mode_Name);
            }

            if (ProbeScope_SamplingRateHz_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                _missingSymbols.Add(ProbeScope_SamplingRateHz_Name);
            }

            if (ProbeScope_State_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                _missingSymbols.Add(ProbeScope_State_Name);
            }

            if (ProbeScope_TrigChSel_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                _missingSymbols.Add(ProbeScope_TrigChSel_Name);
            }

            if (ProbeScope_TrigSlope_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                _missingSymbols.Add(ProbeScope_TrigSlope_Name);
            }

            if (ProbeScopeDbg_MaxSamples_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                _missingSymbols.Add(ProbeScopeDbg_MaxSamples_Name);
            }

            if (ProbeScopeDbg_16BitEn_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                _missingSymbols.Add(ProbeScopeDbg_16BitEn_Name);
            }

            if (ProbeScopeDbg_32BitEn_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                _missingSymbols.Add(ProbeScopeDbg_32BitEn_Name);
            }

            // Each channel flag is set in both directions on every call, so a rerun replaces a
            // stale true with false.
            if (ProbeScope_Ch1_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                _channel1OnTarget = false;
            }
            else
            {
                _channel1OnTarget = true;
            }

            if (ProbeScope_Ch2_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                _channel2OnTarget = false;
            }
            else
            {
                _channel2OnTarget = true;
            }

            if (ProbeScope_Ch3_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                _channel3OnTarget = false;
            }
            else
            {
                _channel3OnTarget = true;
            }

            if (ProbeScope_Ch4_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                _channel4OnTarget = false;
            }
            else
            {
                _channel4OnTarget = true;
            }

            // Continues with the remaining control variables and channels 5 to 8, adding to the
            // same list.
            CheckForFlagsOnNewVariables();
        }

        /// <summary>
        /// Uses the same rule as CheckForFlags. The eight variables checked here are required,
        /// while channels 5 to 8 only set their on-target flags.
        /// </summary>
        private void CheckForFlagsOnNewVariables()
        {
            if (ProbeScope_ClkDiv_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                _missingSymbols.Add(ProbeScope_ClkDiv_Name);
            }

            if (ProbeScope_DataRdyTO_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                _missingSymbols.Add(ProbeScope_DataRdyTO_Name);
            }

            if (ProbeScope_TrigDispPos_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                _missingSymbols.Add(ProbeScope_TrigDispPos_Name);
            }

            if (ProbeScope_TrigFlag_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                _missingSymbols.Add(ProbeScope_TrigFlag_Name);
            }

            if (ProbeScope_TrigHoldOff_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                _missingSymbols.Add(ProbeScope_TrigHoldOff_Name);
            }

            if (ProbeScope_TrigIx_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                _missingSymbols.Add(ProbeScope_TrigIx_Name);
            }

            if (ProbeScope_InitFlag_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                _missingSymbols.Add(ProbeScope_InitFlag_Name);
            }

            if (ProbeScope_SampleIxCur_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                _missingSymbols.Add(ProbeScope_SampleIxCur_Name);
            }

            if (ProbeScope_Ch5_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                _channel5OnTarget = false;
            }
            else
            {
                _channel5OnTarget = true;
            }

            if (ProbeScope_Ch6_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                _channel6OnTarget = false;
            }
            else
            {
                _channel6OnTarget = true;
            }

            if (ProbeScope_Ch7_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                _channel7OnTarget = false;
            }
            else
            {
                _channel7OnTarget = true;
            }

            if (ProbeScope_Ch8_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                _channel8OnTarget = false;
            }
            else
            {
                _channel8OnTarget = true;
            }
        }

        /// <summary>
        /// Reads the list built by InitProbeScopeSymbols. One missing name is enough to show the
        /// error panel and clear IsAvailable, and only an empty list collapses the panel and sets
        /// IsAvailable again.
        /// </summary>
        private void CheckRuntimeRequirements()
        {
            if (_missingSymbols.Any())
            {
                ErrorPanelVisibility = System.Windows.Visibility.Visible;
                IsAvailable = false;
                return;
            }

            ErrorPanelVisibility = System.Windows.Visibility.Collapsed;
            IsAvailable = true;
        }

        /// <summary>
        /// Copies the current frequency, time scale and clock divider to the label provider, then
        /// invalidates the X axis so its labels are recomputed with those values. With no provider
        /// nothing happens, including no redraw.
        /// </summary>
        private void SetPropertiesOnTimeLabelProvider()
        {
            if (ScopeLabelProvider != null)
            {
                ScopeLabelProvider.SelectedFrequency = CurrentSamplingFrequency;
                ScopeLabelProvider.TimeScale = TimeScale;
                ScopeLabelProvider.ClkDiv = ClkDiv;

                ChartMainObject.XAxis.InvalidateElement();
            }
        }

        /// <summary>
        /// Only queues a counter read of the sampling rate with this view model as receiver; no
        /// value is returned here.
        /// </summary>
        private void AskForSamplingRate()
        {
            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(ProbeScope_SamplingRateHz_Symbol, this, ScreenId, TargetTaskType.TaskType.ReadWithCounter);
        }

        /// <summary>
        /// Formats the raw value by the symbol's data type and size and stores the text back on the
        /// update, then parses it as an int. A value that does not parse, such as "1.5", leaves
        /// CurrentSamplingFrequency unchanged.
        /// </summary>
        private void SetCurrentSamplingRate(ControlUpdate update)
        {
            update.FormattedValue = Definitions.GetFormattedValue(update.Symbol.DataType, update.Symbol.SizeInBytes, update.Value, false);

            int fs;
            if (Int32.TryParse(update.FormattedValue.ToString(), out fs))
            {
                CurrentSamplingFrequency = fs;
            }
        }

        private void AskForScopeSlope()
        {
            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(ProbeScope_TrigSlope_Symbol, this, ScreenId, TargetTaskType.TaskType.ReadWithCounter);
        }

        /// <summary>
        /// Any parsed byte other than 0 maps to POS, so 0 gives NEG while 1 or 255 give POS. Text
        /// that is not a byte leaves Slope as it was.
        /// </summary>
        private void SetCurrentSlope(ControlUpdate update)
        {
            update.FormattedValue = Definitions.GetFormattedValue(update.Symbol.DataType, update.Symbol.SizeInBytes, update.Value, false);

            byte slope;
            if (Byte.TryParse(update.FormattedValue.ToString(), out slope))
            {
                if (slope == 0)
                {
                    Slope = Scope_Slope.NEG;
                }
                else
                {
                    Slope = Scope_Slope.POS;
                }
            }
        }

        /// <summary>
        /// Writes the integer value of the Slope enum to the target. It is skipped while the symbol
        /// has not been looked up.
        /// </summary>
        private void OnSelectedSlopeChanged()
        {
            if (ProbeScope_TrigSlope_Symbol == null) return;

            double value = (int)Slope;

            var valueAddressToWriteInformation = Definitions.GetByteInformation(ProbeScope_TrigSlope_Symbol, value);

            SendSymbolsToDataSupervisor(ProbeScope_TrigSlope_Symbol, valueAddressToWriteInformation);
        }

        private void AskForTrigHoldOff()
        {
            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(ProbeScope_TrigHoldOff_Symbol, this, ScreenId, TargetTaskType.TaskType.ReadWithCounter);
        }

        /// <summary>
        /// Parses the value as a uint, so a negative or fractional formatted value is ignored and
        /// TrigHoldOff keeps its last value.
        /// </summary>
        private void SetCurrentTrigHoldOffValue(ControlUpdate update)
        {
            update.FormattedValue = Definitions.GetFormattedValue(update.Symbol.DataType, update.Symbol.SizeInBytes, update.Value, false);

            uint trigHoldOff;
            if (UInt32.TryParse(update.FormattedValue.ToString(), out trigHoldOff))
            {
                TrigHoldOff = trigHoldOff;
            }
        }

        /// <summary>
        /// Sends TrigHoldOff with a plain write; the write is dropped if the application has not
        /// started.
        /// </summary>
        private void OnSelectedTrigHoldOffChanged()
        {
            if (ProbeScope_TrigHoldOff_Symbol == null) return;

            double value = TrigHoldOff;

            var valueAddressToWriteInformation = Definitions.GetByteInformation(ProbeScope_TrigHoldOff_Symbol, value);

            SendSymbolsToDataSupervisor(ProbeScope_TrigHoldOff_Symbol, valueAddressToWriteInformation);
        }

        private void AskForClkDiv()
        {
            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(ProbeScope_ClkDiv_Symbol, this, ScreenId, TargetTaskType.TaskType.ReadWithCounter);
        }

        /// <summary>
        /// Parses the value as a ushort, so a divider outside 0 to 65535 is dropped rather than
        /// clamped.
        /// </summary>
        private void SetCurrentClkDivValue(ControlUpdate update)
        {
            update.FormattedValue = Definitions.GetFormattedValue(update.Symbol.DataType, update.Symbol.SizeInBytes, update.Value, false);

            ushort clkDiv;
            if (UInt16.TryParse(update.FormattedValue.ToString(), out clkDiv))
            {
                ClkDiv = clkDiv;
            }
        }

        /// <summary>
        /// ClkDiv also feeds GetDisplayTime and the label provider, and this method does not
        /// refresh either of them.
        /// </summary>
        private void OnSelectedClkDivChanged()
        {
            if (ProbeScope_ClkDiv_Symbol == null) return;

            double value = ClkDiv;

            var valueAddressToWriteInformation = Definitions.GetByteInformation(ProbeScope_ClkDiv_Symbol, value);

            SendSymbolsToDataSupervisor(ProbeScope_ClkDiv_Symbol, valueAddressToWriteInformation);
        }

        private void AskForScopeMode()
        {
            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(ProbeScope_Mode_Symbol, this, ScreenId, TargetTaskType.TaskType.ReadWithCounter);
        }

        /// <summary>
        /// The byte is cast to Scope_Mode without a range check, so every byte value becomes a
        /// Mode, including values with no named member.
        /// </summary>
        private void SetCurrentMode(ControlUpdate update)
        {
            update.FormattedValue = Definitions.GetFormattedValue(update.Symbol.DataType, update.Symbol.SizeInBytes, update.Value, false);

            byte scopeMode;
            if (Byte.TryParse(update.FormattedValue.ToString(), out scopeMode))
            {
                Mode = (Scope_Mode)scopeMode;
            }
        }

        /// <summary>
        /// Writes 0 to the mode variable with a plain write rather than the counter write
        /// OnSelectedModeChanged uses. Mode and the cursor state are left untouched.
        /// </summary>
        private void SetStopOnScope()
        {
            if (ProbeScope_Mode_Symbol == null) return;

            double value = (int)0;

            var valueAddressToWriteInformation = Definitions.GetByteInformation(ProbeScope_Mode_Symbol, value);
            SendSymbolsToDataSupervisor(ProbeScope_Mode_Symbol, valueAddressToWriteInformation);
        }

        /// <summary>
        /// Writes the mode as a counter write (isResetCall true) and then sets up the UI for the
        /// new mode. SINGLE and TRIGGERED call SetTriggerIndicatorsVisibility with (false, true),
        /// the reverse of the other branches.
        /// </summary>
        private void OnSelectedModeChanged()
        {
            if (ProbeScope_Mode_Symbol == null) return;

            double value = (int)Mode;

            var valueAddressToWriteInformation = Definitions.GetByteInformation(ProbeScope_Mode_Symbol, value);
            SendSymbolsToDataSupervisor(ProbeScope_Mode_Symbol, valueAddressToWriteInformation, true);

            if (Mode == Scope_Mode.SINGLE)
            {
                // Only SINGLE raises pendingScopeModeRequest, and nothing in this method clears
                // it.
                pendingScopeModeRequest = true;
            }

            // The SINGLE/TRIGGERED branch also turns on series tracking. The CONTINUOUS branch
            // leaves tracking as it was, and every other Mode value, including unnamed ones,
            // switches the trigger color, tracking and cursors off.
            if (Mode == Scope_Mode.SINGLE || Mode == Scope_Mode.TRIGGERED)
            {
                IsTrackOverSeriesEnabled = true;
                SetCursorPosition();
                SetTriggerIndicatorsVisibility(false, true);
                Cursors_Control_Enabled = true;
            }
            else if (Mode == Scope_Mode.CONTINUOUS)
            {
                SetCursorPosition();
                Cursors_Control_Enabled = true;
                SetTriggerIndicatorsVisibility(true, false);
            }
            else
            {
                TriggeredColor = OFF_STATUS_COLOR;
                IsTrackOverSeriesEnabled = false;
                SetTriggerIndicatorsVisibility(true, false);
                Cursors_Control_Enabled = false;
            }
        }

        /// <summary>
        /// Returns quietly when Channels is null; otherwise every channel restarts its min/max
        /// tracking.
        /// </summary>
        private void ResetMinMaxCalculationsOnChannels()
        {
            if (Channels == null) return;

            foreach (var channel in Channels)
            {
                channel.ResetMinMaxCalculations();
            }
        }

        /// <summary>
        /// Returns the trigger index, the trigger display position and the mode together in one
        /// call.
        /// </summary>
        private void GetTriggeringProcessInfo(out uint trigIx, out uint trigPos, out Scope_Mode currentMode)
        {
            trigIx = TrigIx;
            trigPos = TrigDispPos;
            currentMode = Mode;
        }

        private void AskForTrigChSelected()
        {
            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(ProbeScope_TrigChSel_Symbol, this, ScreenId, TargetTaskType.TaskType.ReadWithCounter);
        }

        /// <summary>
        /// Marks only the channel whose Index equals the parsed byte as trigger source and clears
        /// all the others. For example, reading 3 sets the channel with Index 3 and clears the
        /// rest. If no Index matches, no channel is left as trigger source.
        /// </summary>
        private void SetCurrentTrigChSel(ControlUpdate update)
        {
            update.FormattedValue = Definitions.GetFormattedValue(update.Symbol.DataType, update.Symbol.SizeInBytes, update.Value, false);

            byte trigIx;
            if (Byte.TryParse(update.FormattedValue.ToString(), out trigIx))
            {
                foreach (var channel in Channels)
                {
                    channel.IsTriggerSource = (channel.Index == trigIx);
                }
            }
        }

        /// <summary>
        /// Keeps a trigger source when a channel's status changes. If status is false and some
        /// other channel is already the trigger, that channel is simply reasserted. Otherwise the
        /// walk below promotes the first channel that is enabled, available and not already
        /// trigger, and clears every channel it passes, including the old trigger. Example: channel
        /// 1 is trigger and is switched off, and channel 2 is enabled and available; channel 1 is
        /// cleared and channel 2 becomes trigger.
        /// </summary>
        private void OnChannelStatusChanged(byte index, bool status)
        {
            var isAnyChannelSelected = false;
            var selectedChannel = GetTriggeredChannel();

            if (!status)
            {
                if (selectedChannel != null && selectedChannel.Index != index)
                {
                    selectedChannel.IsTriggerSource = true;
                }
                else
                {
                    foreach (var channel in Channels)
                    {
                        if (channel.IsTriggerSource == false && channel.IsEnabled && channel.IsAvailable)
                        {
                            channel.IsTriggerSource = true;
                            isAnyChannelSelected = true;

                            break;
                        }

                        channel.IsTriggerSource = false;
                    }

                    // If no candidate was found, every channel was cleared during the walk. The
                    // first available channel, enabled or not, then becomes trigger, and its
                    // indicator visibility is set with true.
                    if (!isAnyChannelSelected)
                    {
                        var defaultChannel = Channels.FirstOrDefault(c => c.IsAvailable);

                        if (defaultChannel != null)
                        {
                            defaultChannel.IsTriggerSource = true;
                            defaultChannel.SetTriggerIndicatorsVisibility(true);
                        }
                    }
                }
            }
            else if (selectedChannel != null)
            {
                // This branch runs when status is true and a trigger already exists. If that
                // trigger is disabled but available, the trigger moves to Channels[index - 1],
                // which treats index as one-based. Otherwise the trigger stays and its indicators
                // are set with false. With status true and no trigger, nothing changes.
                if (!selectedChannel.IsEnabled && selectedChannel.IsAvailable)
                {
                    selectedChannel.IsTriggerSource = false;
                    Channels[index - 1].IsTriggerSource = true;
                }
                else
                {
                    selectedChannel.IsTriggerSource = true;
                    selectedChannel.SetTriggerIndicatorsVisibility(false);
                }
            }
        }

        /// <summary>
        /// Returns the first channel flagged as trigger source, or null if none is. If several
        /// channels are flagged, the earliest one in Channels wins.
        /// </summary>
        public ScopeChannel GetTriggeredChannel()
        {
            return Channels.FirstOrDefault(c => c.IsTriggerSource);
        }

        /// <summary>
        /// Does nothing before IsTheApplicationStarted is true or when the symbol is null, so early
        /// writes are dropped, not queued. A reset call uses WriteWithCounters and passes
        /// flushCollections on. Any other call uses Write and ignores flushCollections.
        /// </summary>
        private void SendSymbolsToDataSupervisor(ProbeSymbol assignedSymbol, byte[] valueToWrite, bool isResetCall = false, bool flushCollections = false)
        {
            if (IsTheApplicationStarted && assignedSymbol != null)
            {
                if (isResetCall)
                {
                    SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(assignedSymbol, this, ScreenId, TargetTaskType.TaskType.WriteWithCounters, 0, valueToWrite, flushCollections);
                }
                else
                {
                    SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(assignedSymbol, this, ScreenId, TargetTaskType.TaskType.Write, 0, valueToWrite);
                }
            }
        }

        internal void StartTrigDlyDragging()
        {
        }

        internal void StopTrigDlyDragging()
        {
        }

        private void AskForMaxSamples()
        {
            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(ProbeScopeDbg_MaxSamples_Symbol, this, ScreenId, TargetTaskType.TaskType.ReadWithCounter);
        }

        /// <summary>
        /// SetMaxSamplesOnChannels runs even when parsing fails, in which case the channels receive
        /// the previous MaxSamples.
        /// </summary>
        private void SetCurrentMaxSamples(ControlUpdate update)
        {
            update.FormattedValue = Definitions.GetFormattedValue(update.Symbol.DataType, update.Symbol.SizeInBytes, update.Value, false);

            ushort valueRead;
            if (UInt16.TryParse(update.FormattedValue.ToString(), out valueRead))
            {
                MaxSamples = valueRead;
            }

            SetMaxSamplesOnChannels();
        }

        /// <summary>
        /// Computes the capture span as MaxSamples × ClkDiv / sampling rate, scaled to the selected
        /// unit. Example: MaxSamples 1000, ClkDiv 2 and 10000 Hz give 200000 µs, 200 ms or 0.2 s.
        /// Returns an empty string when the frequency is zero or negative, so nothing is shown
        /// before a rate has been read.
        /// </summary>
        private string GetDisplayTime()
        {
            string resultString = "{1} {0}";
            int sampligFrequency = CurrentSamplingFrequency;

            if (sampligFrequency > 0)
            {
                // This µs value and unit are kept only when TimeScale matches none of the cases
                // below, because each case recomputes the value with its own multiplier.
                double totalTimeVal = (uint)(1000000 * MaxSamples * ClkDiv) / (long)sampligFrequency;

                string totalTimeUnit = "µs";
                string format = FORMAT_uS;

                switch (TimeScale)
                {
                    case TimeScale.us:
                        totalTimeVal = (double)1000000 * MaxSamples * ClkDiv / sampligFrequency;

                        totalTimeUnit = "µs";
                        format = FORMAT_uS;
                        break;

                    case TimeScale.ms:
                        totalTimeVal = (double)(uint)(1000 * MaxSamples) * ClkDiv / sampligFrequency;

                        totalTimeUnit = "ms";
                        format = FORMAT_mS;
                        break;

                    case TimeScale.s:
                        totalTimeVal = (double)MaxSamples * ClkDiv / sampligFrequency;

                        totalTimeUnit = "s";
                        format = FORMAT_S;
                        break;
                }

                // The pattern puts the formatted value first and the unit second.
                resultString = string.Format(resultString, totalTimeUnit, totalTimeVal.ToString(format));

                return resultString;
            }

            return string.Empty;
        }

        private void AskFor16Bit_AllowedSampling()
        {
            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(ProbeScopeDbg_16BitEn_Symbol, this, ScreenId, TargetTaskType.TaskType.ReadWithCounter);
        }

        /// <summary>
        /// Only channels that are available and have a valid symbol receive the flag; the others
        /// keep their earlier setting.
        /// </summary>
        private void Set16BitFlag(ControlUpdate update)
        {
            Bit_SamplingEnabled_16 = GetBoolValue(update);

            foreach (var channel in Channels)
            {
                if (channel.IsAvailable && channel.IsValidSymbolSelected)
                {
                    channel.Bit_SamplingEnabled_16 = Bit_SamplingEnabled_16;
                }
            }
        }

        private void AskFor32Bit_AllowedSampling()
        {
            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(ProbeScopeDbg_32BitEn_Symbol, this, ScreenId, TargetTaskType.TaskType.ReadWithCounter);
        }

        private void Set32BitFlag(ControlUpdate update)
        {
            Bit_SamplingEnabled_32 = GetBoolValue(update);

            foreach (var channel in Channels)
            {
                if (channel.IsAvailable && channel.IsValidSymbolSelected)
                {
                    channel.Bit_SamplingEnabled_32 = Bit_SamplingEnabled_32;
                }
            }
        }

        /// <summary>
        /// A failed parse leaves valor at 0, so only a formatted value of exactly 1 yields true.
        /// The values 0 and 2, and text that does not parse, all give false.
        /// </summary>
        private bool GetBoolValue(ControlUpdate update)
        {
            update.FormattedValue = Definitions.GetFormattedValue(update.Symbol.DataType, update.Symbol.SizeInBytes, update.Value, false);

            ushort valor;
            UInt16.TryParse(update.FormattedValue.ToString(), out valor);

            return (valor == 1);
        }

        /// <summary>
        /// Uses a plain Read, while the other requests here use ReadWithCounter.
        /// </summary>
        private void AskForInitFlag()
        {
            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(ProbeScope_InitFlag_Symbol, this, ScreenId, TargetTaskType.TaskType.Read);
        }

        private void SetCurrentInitFlag(ControlUpdate update)
        {
            update.FormattedValue = Definitions.GetFormattedValue(update.Symbol.DataType, update.Symbol.SizeInBytes, update.Value, false);

            uint initFlag;
            if (UInt32.TryParse(update.FormattedValue.ToString(), out initFlag))
            {
                InitFlag = initFlag;
            }
        }

        /// <summary>
        /// Runs a handshake on the init flag. A value of 1 while the scope is not initialized
        /// starts it, marks it initialized and writes 0 back. A value of 1 while initialized stops
        /// it, and the stop writes 1. A value of 0 before initialization writes 1, and a value of 0
        /// while initialized leaves it running. Any other value is ignored.
        /// </summary>
        private void CheckInitFlagStatus()
        {
            // Init = 1 and not initialized then start scope
            if (InitFlag == 1u)
            {
                if (_scopeInitialized)
                {
                    StopOscilloscopeControl(eraseTrace: true);
                }
                else
                {
                    OscilloscopeReadyColor = SCOPE_READY_STATUS_COLOR;

                    if (!_scopeInitialized)
                    {
                        StartOscilloscopeControl();
                        _scopeInitialized = true;

                        Set_InitFlag(0);
                    }
                }
            }

            // Init = 0 and not initialized then wait for initialization
            else if (InitFlag == 0u)
            {
                if (!_scopeInitialized)
                {
                    Set_InitFlag(1);
                }
                else
                {
                    _scopeInitialized = true;
                }
            }
        }

        /// <summary>
        /// Writes the given value to the init flag symbol through SendSymbolsToDataSupervisor, so
        /// the write is dropped before the application has started.
        /// </summary>
        private void Set_InitFlag(double value)
        {
            if (ProbeScope_DataRdyTO_Symbol == null) return;

            var valueAddressToWriteInformation = Definitions.GetByteInformation(ProbeScope_InitFlag_Symbol, value);
            SendSymbolsToDataSupervisor(ProbeScope_InitFlag_Symbol, valueAddressToWriteInformation);
        }

        /// <summary>
        /// Writes 1 to the init flag, then stops every channel. It clears _scopeInitialized so that
        /// a later CheckInitFlagStatus can start the scope again, and turns all three status colors
        /// off.
        /// </summary>
        private void StopOscilloscopeControl(bool eraseTrace)
        {
            Set_InitFlag(1);
            StopChannels(eraseTrace);
            _scopeInitialized = false;

            ReadyColor = OFF_STATUS_COLOR;
            TriggeredColor = OFF_STATUS_COLOR;
            OscilloscopeReadyColor = OFF_STATUS_COLOR;
        }

        /// <summary>
        /// Passes clearTrace unchanged to each channel's Stop.
        /// </summary>
        private void StopChannels(bool clearTrace)
        {
            foreach (var channel in Channels)
            {
                channel.Stop(clearTrace);
            }
        }

        /// <summary>
        /// Queues a counter read of the trigger flag with this view model as receiver.
        /// </summary>
        private void AskForTrigFlag()
        {
            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(ProbeScope_TrigFlag_Symbol, this, ScreenId, TargetTaskType.TaskType.ReadWithCounter);
        }
    }
}
