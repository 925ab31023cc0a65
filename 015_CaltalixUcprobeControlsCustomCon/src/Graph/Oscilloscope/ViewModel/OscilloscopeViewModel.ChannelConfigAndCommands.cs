/*
 * Writes each oscilloscope channel's configuration to the target as encoded symbol values, and
 * turns chart commands into actions on the channels and the x-axis. It also reloads channel symbol
 * assignments when a symbol file changes, and updates trigger indicators and chart annotations.
 * All of these members share the view model's Channels, Symbols, Mode and MaxSamples. A
 * file-change response is applied straight away through the view's dispatcher while
 * IsTheApplicationStarted is false. Otherwise it is only recorded in changedSymbolFiles and
 * flagged through symbolFilesChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Threading;
using Caltalix.Ucprobe.Controls.CustomControls.Graph.Oscilloscope.ViewModel.Related;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using Microsoft.Practices.Prism.Commands;
using SciChart.Data.Model;

namespace Caltalix.Ucprobe.Controls.CustomControls.Graph.Oscilloscope.ViewModel
{
	public sealed partial class OscilloscopeViewModel
	{
		#region SYMBOLS_COMMUNICATION_METHODS

		/// <summary>
		/// Builds the channel's target configuration from its request data, then sends it through
		/// SendSymbolsToDataSupervisor. The bit-mode settings go first. After them come a trigger
		/// level written to the symbol that matches the data type, then the data type, the address
		/// and last the enable flag.
		/// </summary>
		private void WriteConfigurationOnTarget(ScopeChannel channel)
		{
			Channel_DataType dataType = channel.Symbol_DataType;
			ChannelRequestData objChannelData = channel.GetChannelRequestData();
			ChannelConfigurationSymbols symbol = channel.ConfigurationSymbols;

			uint dataAddr = objChannelData.DataAddr;
			byte ixDataType = objChannelData.DataType;
			bool isEnabled = objChannelData.IsEnabled;

			double trigLevel = objChannelData.TriggerLevel;
			bool isBitModeEnabled = channel.BitModeEnabled;
			byte sel = channel.BitNumber;

			// A scaled channel shows values as raw*Gain+Offset, so the trigger level is turned
			// back to raw units. Example: gain 2, offset 1, displayed level 5 gives (5-1)/2 = 2.
			// With a gain of 0, only the offset is removed, which avoids a division by zero. Bit
			// mode skips this step entirely.
			if (!channel.BitModeEnabled)
			{
				if (channel.ScaledModeEnabled)
				{
					if (channel.Gain != 0)
					{
						trigLevel = (trigLevel - channel.Offset)/channel.Gain;
					}
					else
					{
						trigLevel -= channel.Offset;
					}
				}
			}

			// Keeps the level inside the channel's trigger range. For example, with a range of 0
			// to 255, a level of 300 is sent as 255 and -4 is sent as 0.
			if (trigLevel < channel.Trigger_Level_MinValue)
			{
				trigLevel = channel.Trigger_Level_MinValue;
			}
			else if (trigLevel > channel.Trigger_Level_MaxValue)
			{
				trigLevel = channel.Trigger_Level_MaxValue;
			}

			// Bit enable and bit selection are sent for every data type, including the types that
			// are rejected below.
			SendSymbolsToDataSupervisor(symbol.BitEn_Symbol, Definitions.GetByteInformation(symbol.BitEn_Symbol, isBitModeEnabled ? 1 : 0), false, false);
			SendSymbolsToDataSupervisor(symbol.BitSel_Symbol, Definitions.GetByteInformation(symbol.BitSel_Symbol, sel), false, false);

			// A data type without a case here sends nothing beyond the two bit-mode symbols.
			switch (dataType)
			{

				// 8-bit types need no sampling option, so they are always written with the
				// channel's own type, address and enable state.
				case Channel_DataType.CPU_INT08U:

					SendSymbolsToDataSupervisor(symbol.TrigLevel_Val8U_Symbol, Definitions.GetByteInformation(symbol.TrigLevel_Val8U_Symbol, trigLevel), false, false);
					SendSymbolsToDataSupervisor(symbol.DataTypeSymbol, Definitions.GetByteInformation(symbol.DataTypeSymbol, ixDataType), false, false);
					SendSymbolsToDataSupervisor(symbol.DataAddrSymbol, Definitions.GetByteInformation(symbol.DataAddrSymbol, dataAddr), false, false);
					SendSymbolsToDataSupervisor(symbol.IsEnabledSymbol, Definitions.GetByteInformation(symbol.IsEnabledSymbol, isEnabled ? 1 : 0), false, false);
					break;

				case Channel_DataType.CPU_INT08S:

					SendSymbolsToDataSupervisor(symbol.TrigLevel_Val8S_Symbol, Definitions.GetByteInformation(symbol.TrigLevel_Val8S_Symbol, trigLevel), false, false);
					SendSymbolsToDataSupervisor(symbol.DataTypeSymbol, Definitions.GetByteInformation(symbol.DataTypeSymbol, ixDataType), false, false);
					SendSymbolsToDataSupervisor(symbol.DataAddrSymbol, Definitions.GetByteInformation(symbol.DataAddrSymbol, dataAddr), false, false);
					SendSymbolsToDataSupervisor(symbol.IsEnabledSymbol, Definitions.GetByteInformation(symbol.IsEnabledSymbol, isEnabled ? 1 : 0), false, false);
					break;

				case Channel_DataType.CPU_INT16U:

					// 16-bit types are accepted only when Bit_SamplingEnabled_16 is set.
					if (Bit_SamplingEnabled_16)
					{
						SendSymbolsToDataSupervisor(symbol.TrigLevel_Val16U_Symbol, Definitions.GetByteInformation(symbol.TrigLevel_Val16U_Symbol, trigLevel), false, false);
						SendSymbolsToDataSupervisor(symbol.DataTypeSymbol, Definitions.GetByteInformation(symbol.DataTypeSymbol, ixDataType), false, false);
						SendSymbolsToDataSupervisor(symbol.DataAddrSymbol, Definitions.GetByteInformation(symbol.DataAddrSymbol, dataAddr), false, false);
						SendSymbolsToDataSupervisor(symbol.IsEnabledSymbol, Definitions.GetByteInformation(symbol.IsEnabledSymbol, isEnabled ? 1 : 0), false, false);
					}
					else
					{
						// On rejection the target-side enable is cleared first, then the channel
						// is disabled locally. The type and address are then zeroed, and a modal
						// alert blocks until the user closes it.
						SendSymbolsToDataSupervisor(symbol.IsEnabledSymbol, Definitions.GetByteInformation(symbol.IsEnabledSymbol, 0), false, false);
						channel.SetChannelEnabledStatus(false);
						
						SendSymbolsToDataSupervisor(symbol.DataTypeSymbol, Definitions.GetByteInformation(symbol.DataTypeSymbol, 0), false, false);
						SendSymbolsToDataSupervisor(symbol.DataAddrSymbol, Definitions.GetByteInformation(symbol.DataAddrSymbol, 0), false, false);

						SetChannelErrorInvalidType(channel, 16);
					}

					break;

				case Channel_DataType.CPU_INT16S:

					if (Bit_SamplingEnabled_16)
					{
						SendSymbolsToDataSupervisor(symbol.TrigLevel_Val16S_Symbol, Definitions.GetByteInformation(symbol.TrigLevel_Val16S_Symbol, trigLevel), false, false);
						SendSymbolsToDataSupervisor(symbol.DataTypeSymbol, Definitions.GetByteInformation(symbol.DataTypeSymbol, ixDataType), false, false);
						SendSymbolsToDataSupervisor(symbol.DataAddrSymbol, Definitions.GetByteInformation(symbol.DataAddrSymbol, dataAddr), false, false);
						SendSymbolsToDataSupervisor(symbol.IsEnabledSymbol, Definitions.GetByteInformation(symbol.IsEnabledSymbol, isEnabled ? 1 : 0), false, false);
					}
					else
					{
						SendSymbolsToDataSupervisor(symbol.IsEnabledSymbol, Definitions.GetByteInformation(symbol.IsEnabledSymbol, 0), false, false);
						channel.SetChannelEnabledStatus(false);
						
						SendSymbolsToDataSupervisor(symbol.DataTypeSymbol, Definitions.GetByteInformation(symbol.DataTypeSymbol, 0), false, false);
						SendSymbolsToDataSupervisor(symbol.DataAddrSymbol, Definitions.GetByteInformation(symbol.DataAddrSymbol, 0), false, false);

						SetChannelErrorInvalidType(channel, 16);
					}

					break;

				// 32-bit integers and FP32 both depend on Bit_SamplingEnabled_32, and their
				// rejection path is the same as for the 16-bit types.
				case Channel_DataType.CPU_INT32U:

					if (Bit_SamplingEnabled_32)
					{
						SendSymbolsToDataSupervisor(symbol.TrigLevel_Val32U_Symbol, Definitions.GetByteInformation(symbol.TrigLevel_Val32U_Symbol, trigLevel), false, false);
						SendSymbolsToDataSupervisor(symbol.DataTypeSymbol, Definitions.GetByteInformation(symbol.DataTypeSymbol, ixDataType), false, false);
						SendSymbolsToDataSupervisor(symbol.DataAddrSymbol, Definitions.GetByteInformation(symbol.DataAddrSymbol, dataAddr), false, false);
						SendSymbolsToDataSupervisor(symbol.IsEnabledSymbol, Definitions.GetByteInformation(symbol.IsEnabledSymbol, isEnabled ? 1 : 0), false, false);
					}
					else
					{
						SendSymbolsToDataSupervisor(symbol.IsEnabledSymbol, Definitions.GetByteInformation(symbol.IsEnabledSymbol, 0), false, false);
						channel.SetChannelEnabledStatus(false);
						
						SendSymbolsToDataSupervisor(symbol.DataTypeSymbol, Definitions.GetByteInformation(symbol.DataTypeSymbol, 0), false, false);
						SendSymbolsToDataSupervisor(symbol.DataAddrSymbol, Definitions.GetByteInformation(symbol.DataAddrSymbol, 0), false, false);

						SetChannelErrorInvalidType(channel, 32);
					}

					break;

				case Channel_DataType.CPU_INT32S:

					if (Bit_SamplingEnabled_32)
					{
						SendSymbolsToDataSupervisor(symbol.TrigLevel_Val32S_Symbol, Definitions.GetByteInformation(symbol.TrigLevel_Val32S_Symbol, trigLevel), false, false);
						SendSymbolsToDataSupervisor(symbol.DataTypeSymbol, Definitions.GetByteInformation(symbol.DataTypeSymbol, ixDataType), false, false);
						SendSymbolsToDataSupervisor(symbol.DataAddrSymbol, Definitions.GetByteInformation(symbol.DataAddrSymbol, dataAddr), false, false);
						SendSymbolsToDataSupervisor(symbol.IsEnabledSymbol, Definitions.GetByteInformation(symbol.IsEnabledSymbol, isEnabled ? 1 : 0), false, false);
					}
					else
					{
						SendSymbolsToDataSupervisor(symbol.IsEnabledSymbol, Definitions.GetByteInformation(symbol.IsEnabledSymbol, 0), false, false);
						channel.SetChannelEnabledStatus(false);
						
						SendSymbolsToDataSupervisor(symbol.DataTypeSymbol, Definitions.GetByteInformation(symbol.DataTypeSymbol, 0), false, false);
						SendSymbolsToDataSupervisor(symbol.DataAddrSymbol, Definitions.GetByteInformation(symbol.DataAddrSymbol, 0), false, false);

						SetChannelErrorInvalidType(channel, 32);
					}

					break;

				case Channel_DataType.CPU_FP32:

					if (Bit_SamplingEnabled_32)
					{
						SendSymbolsToDataSupervisor(symbol.TrigLevel_ValFP32_Symbol, Definitions.GetByteInformation(symbol.TrigLevel_ValFP32_Symbol, trigLevel), false, false);
						SendSymbolsToDataSupervisor(symbol.DataTypeSymbol, Definitions.GetByteInformation(symbol.DataTypeSymbol, ixDataType), false, false);
						SendSymbolsToDataSupervisor(symbol.DataAddrSymbol, Definitions.GetByteInformation(symbol.DataAddrSymbol, dataAddr), false, false);
						SendSymbolsToDataSupervisor(symbol.IsEnabledSymbol, Definitions.GetByteInformation(symbol.IsEnabledSymbol, isEnabled ? 1 : 0), false, false);
					}
					else
					{
						SendSymbolsToDataSupervisor(symbol.IsEnabledSymbol, Definitions.GetByteInformation(symbol.IsEnabledSymbol, 0), false, false);
						channel.SetChannelEnabledStatus(false);
						
						SendSymbolsToDataSupervisor(symbol.DataTypeSymbol, Definitions.GetByteInformation(symbol.DataTypeSymbol, 0), false, false);
						SendSymbolsToDataSupervisor(symbol.DataAddrSymbol, Definitions.GetByteInformation(symbol.DataAddrSymbol, 0), false, false);

						SetChannelErrorInvalidType(channel, 32);
					}

					break;
			}
		}

		/// <summary>
		/// Any bitSamples value other than 16 selects the 32-bit macro name. The channel's Index is
		/// shown in the text, and the alert is owned by the main window and shown modally.
		/// </summary>
		private void SetChannelErrorInvalidType(ScopeChannel channel, byte bitSamples)
		{
			string strAlertMsg = "Invalid Symbol Assigned to Ch # {0}.\n\nYou need to set the following macro to 1 in your 'app_cfg.h' file:\n\n{1}\n\n";
			string strOption;
			if(bitSamples == 16)
			{
				strOption = PROBE_SCOPE_16_BIT_EN_NAME;
			}
			else
			{
				strOption = PROBE_SCOPE_32_BIT_EN_NAME;
			}
			strAlertMsg = string.Format(strAlertMsg, channel.Index, strOption);
			var message = new Caltalix.Ucprobe.Common.AlertWindow { Owner = Definitions.MainWindow, Message = strAlertMsg };
			message.ShowDialog();

		}
		#endregion


		#region COMMANDS_METHODS

		/// <summary>
		/// No can-execute predicate is passed to any DelegateCommand, so each command can always
		/// run.
		/// </summary>
		private void InitCommands()
		{
			AutoScaleCommand = new DelegateCommand<object>(ExecuteAutoScaleCommand);
			AutoScaleSelCommand = new DelegateCommand<object>(ExecuteAutoScaleSelCommand);
			ResetZoomCommand = new DelegateCommand<object>(ExecuteResetZoomCommands);
			ResetDlyTrigCommand = new DelegateCommand<object>(ExecuteResetDlyTrigCommand);
			SetTriggeredChannelLevelCommand = new DelegateCommand<object>(ExecuteSetTriggeredChannelLevel);
			ResetStatsCommand = new DelegateCommand<object>(ExecuteResetStatsCommand);
			AutoFitAllTracesCommand = new DelegateCommand<object>(ExecuteAutoFitAllTracesCommand);
			TakeSnapshotCommand = new DelegateCommand<object>(ExecuteTakeSnapshotCommand);
			RemoveSymbolsCommand = new DelegateCommand<object>(ExecuteRemoveSymbolsCommand);
		}

		/// <summary>
		/// Only channels marked IsAvailable have their min/max statistics reset.
		/// </summary>
		private void ExecuteResetStatsCommand(object obj)
		{
			foreach (ScopeChannel channel in Channels)
			{
				if(channel.IsAvailable)
				{
					channel.ResetMinMaxCalculations();
				}
			}
		}

		private void ExecuteAutoScaleSelCommand(object obj)
		{
			AutoScaleSelected();
		}

		private void ExecuteAutoScaleCommand(object obj)
		{
			AutoScaleAll();
		}

		private void ExecuteAutoFitAllTracesCommand(object obj)
		{
			FitAllTraces();
		}

		private void ExecuteTakeSnapshotCommand(object obj)
		{
			CreateCSVFile();
		}

		/// <summary>
		/// Runs inside SuspendUpdates so the chart is not redrawn between the many AutoScale calls.
		/// First each valid channel is fitted to its own data. Then every range is widened so that
		/// N channels fit together. Finally each range is shifted so the traces stack in separate
		/// bands.
		/// </summary>
		private void FitAllTraces()
		{
			using (ChartMainObject.SuspendUpdates())
			{
				AutoScaleSelected();
				// Held as a double so the divisions below stay floating point.
				double numberOfValidChannels = 0;
				foreach (var channel in Channels)
				{
					if (channel.IsEnabled && channel.IsValidSymbolSelected)
					{
						numberOfValidChannels++;
					}
				}

				if (numberOfValidChannels > 0)
				{
					foreach (var channel in this.Channels)
					{
						if(channel.IsEnabled && channel.IsValidSymbolSelected)
						{
							// Each side grows by (N-1) half-spans, so the total range becomes N
							// times the visible span. With a single channel pxSpace is 0 and the
							// range is unchanged.
							double pxSpace = (numberOfValidChannels - 1) * (channel.VisualScale.VisibleRange.AsDoubleRange().Diff / 2.0);
							double minValue = channel.Y_Min_Scale_Value - pxSpace;
							double maxValue = channel.Y_Max_Scale_Value + pxSpace;

							channel.AutoScale(minValue, maxValue);
						}
					}

					int pos = 1;
					foreach (var channel in this.Channels)
					{
						if (channel.IsEnabled && channel.IsValidSymbolSelected)
						{
							// pos takes the values 1, 3, 5 and so on. For N=3 and a span D, the
							// offsets are D/3, 0 and -D/3. The first channel's range moves down,
							// the middle one stays, and the last moves up.
							double pxSpace = (channel.VisualScale.VisibleRange.AsDoubleRange().Diff/(2.0*numberOfValidChannels))*(numberOfValidChannels - pos);
							pos += 2;
							double minValue = channel.Y_Min_Scale_Value - pxSpace;
							double maxValue = channel.Y_Max_Scale_Value - pxSpace;

							channel.AutoScale(minValue, maxValue);
						}
					}
				}
			}
		}

		/// <summary>
		/// Scales highest and lowest values of all the valid channels without modifying the zoom.
		/// </summary>
		private void AutoScaleAll()
		{
			// Collects each enabled, valid channel's min and max. Every such channel then gets the
			// same overall range; for example, ranges 0..10 and -5..3 both become -5..10.
			var listOfMinsOfChannels = new List<double>();
			var listOfMaxsOfChannels = new List<double>();

			foreach (var channel in Channels)
			{
				if(channel.IsEnabled && channel.IsValidSymbolSelected)
				{
					listOfMinsOfChannels.Add(channel.MinChannelValue);
					listOfMaxsOfChannels.Add(channel.MaxChannelValue);
				}
			}

			// When no channel qualifies, nothing is rescaled.
			if (listOfMinsOfChannels.Any() && listOfMaxsOfChannels.Any())
			{
				double minValue = listOfMinsOfChannels.Min();
				double maxValue = listOfMaxsOfChannels.Max();

				foreach (var channel in this.Channels)
				{
					if(channel.IsEnabled && channel.IsValidSymbolSelected)
					{
						channel.AutoScale(minValue, maxValue);
					}
				}
			}
		}

		/// <summary>
		/// Scales the only selected channel correctly.
		/// </summary>
		private void AutoScaleSelected()
		{
			// Fits every enabled channel that has a valid symbol to its own range, using the
			// parameterless AutoScale. The choice does not depend on any selection state.
			foreach (var channel in Channels)
			{
				if (channel.IsEnabled && channel.IsValidSymbolSelected)
				{
					channel.AutoScale();
				}
			}		
			
		}

		private void ExecuteResetZoomCommands(object obj)
		{
			// Shows the full sample buffer on the x-axis, from 0 to MaxSamples.
			ChartMainObject.XAxis.VisibleRange = new DoubleRange(0, MaxSamples);
		}

		private void ExecuteResetDlyTrigCommand(object obj)
		{
			//Calculate trigger position based on the max samples ....
			double trigPos = MaxSamples/2;
			//Set trigger position
			TrigDispPos = (uint) trigPos;
			// Called only after TrigDispPos holds the centred position.
			AskForTrigDispPos();
			// Mode is assigned only when it differs, so the triggered setting is not written again
			// needlessly.
			if (Mode != Scope_Mode.TRIGGERED)
			{
				Mode = Scope_Mode.TRIGGERED;
			}
		}

		private void ExecuteSetTriggeredChannelLevel(object obj)
		{
			SetTriggeredChannelLevel();
			if (Mode != Scope_Mode.TRIGGERED)
			{
				Mode = Scope_Mode.TRIGGERED;
			}
		}

		/// <summary>
		/// Unlike SetChannelErrorInvalidType, this alert gets no Owner window.
		/// </summary>
		private static void ShowWarningMessageAsDialog(string message)
		{
			var warningMsg = new Caltalix.Ucprobe.Common.AlertWindow { Message = message };
			warningMsg.ShowDialog();
		}

		#endregion


		#region SOURCE_FILES_COMMANDS_METHODS

		/// <summary>
		/// Unsubscribing first means repeated calls leave exactly one handler registered, rather
		/// than stacking duplicates.
		/// </summary>
		private void SubscribeToCommands()
		{
			Definitions.EventAggregator.Unsubscribe<SymbolBrowserGetChangedFilepathsCommandResponse>(OnChangedFilepaths);
			Definitions.EventAggregator.Subscribe<SymbolBrowserGetChangedFilepathsCommandResponse>(OnChangedFilepaths);
		}

		/// <summary>
		/// Before the application has started, the change is applied at once. After that it is only
		/// queued and flagged, and this handler applies nothing itself.
		/// </summary>
		private void OnChangedFilepaths(SymbolBrowserGetChangedFilepathsCommandResponse command)
		{
			if (!IsTheApplicationStarted)
			{
				UpdateChangedSymbolFile(command);
			}
			else
			{
				symbolFilesChanged = true;
				EnqueueChangedSymbolFile(command);
			}
		}

		/// <summary>
		/// Snapshots the channels that have a valid symbol, keyed by their one-based Index. A
		/// repeated Index would make Dictionary.Add throw.
		/// </summary>
		private void UpdateChangedSymbolFile(SymbolBrowserGetChangedFilepathsCommandResponse command)
		{
			var currentAssignedChannels = new Dictionary<byte, ScopeChannel>();

			foreach (ScopeChannel channel in Channels)
			{
				if (channel.IsValidSymbolSelected)
				{
					currentAssignedChannels.Add(channel.Index, channel);
				}
			}

			//Cache the current Scope configuration before cleaning the previously loaded symbols....
			Scope_Mode oldScopeMode = Mode;
			Scope_Slope oldTriggerMode = Slope;
			uint oldHoldOff = TrigHoldOff;
			ushort oldClkDiv = ClkDiv;
			TimeScale oldTimeUnits = TimeScale;

			// The reload is posted to the view's dispatcher, so this method returns before it
			// runs. The lambda uses the values captured above.
			ControlView.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new System.Action(() =>
			{
				// Reinitialising rebuilds Symbols. The loop below assumes Symbols[0] exists
				// afterwards and uses it as every channel's default.
				this.InitProperties();
				this.InitDefaultGraphicalLayout();
				Symbols.Clear();
				this.InitUserSymbols();

				foreach (ScopeChannel channel in Channels)
				{
					channel.SelectedSymbol = Symbols[0];
				}

				foreach (KeyValuePair<byte, ScopeChannel> keyValuePair in currentAssignedChannels)
				{
					ScopeChannel channel = keyValuePair.Value;
					// Index is one-based, so Index 1 maps to Channels[0].
					int channelIndex = keyValuePair.Key - 1;
					
					ProbeSymbol symbol = channel.SelectedSymbol;

					// Only symbols that come from the changed file are resolved again.
					if (symbol.FilePath.Equals(command.FilepathChanged))
					{
						symbol.Processor_Id = command.Processor_Id;
						symbol.SelectedInterface = command.Selected_Interface;
						symbol.Device_Id = command.Device_Id;
						// Processor selection is enabled only when the interface is
						// AnalogDevices_Settings.
						symbol.Is_Processor_Selection_Enabled = command.Selected_Interface == Caltalix.Ucprobe.Common.Settings.SettingsType.AnalogDevices_Settings ? true : false;
						symbol.OriginalPath = symbol.Path;

						string symbolPath = symbol.Path;
						// Resolves the same path against the reloaded file, then copies over the
						// old symbol's properties.
						var newSymbol = GetSymbolInformation(symbolPath, false, false);
						newSymbol.Set_SymbolProperties(symbol);

						// An address equal to MemoryAddressZero leaves the channel on the default
						// Symbols[0].
						if (newSymbol.MemoryAddressInHex.Equals(MemoryAddressZero))
						{
							Channels[channelIndex].SelectedSymbol = Symbols[0];
						}
						else if (Symbols.Any(s => s.Path.Equals(newSymbol.Path)))
						{
							// An existing entry with the same path is reused, so Symbols gets no
							// duplicate.
							ProbeSymbol currentSymbol = Symbols.FirstOrDefault(s => s.Path.Equals(newSymbol.Path));

							if (currentSymbol != null)
							{
								Channels[channelIndex].SelectedSymbol = currentSymbol;
							}
							else
							{
								Channels[channelIndex].SelectedSymbol = Symbols[0];
							}
						}
						else
						{
							// A newly resolved path is both assigned to the channel and added to
							// Symbols.
							Channels[channelIndex].SelectedSymbol = newSymbol;
							Symbols.Add(newSymbol);
						}
					}
				}

				// Restores the scope settings that were captured before the reinitialisation reset
				// them.
				Mode = oldScopeMode;
				Slope = oldTriggerMode;
				TrigHoldOff = oldHoldOff;
				ClkDiv = oldClkDiv;
				TimeScale = oldTimeUnits;

				// Must run after the symbols are reassigned, so the channels' previous settings
				// are copied onto the reloaded channels.
				UpdateLastUsedChannelSettings(currentAssignedChannels);

				// Tells bindings that the Symbols list was rebuilt.
				OnPropertyChanged("Symbols");
			}
			));
		}

		/// <summary>
		/// Copies each cached channel's settings to the channel at Index-1. Indexes beyond
		/// Channels.Count are skipped.
		/// </summary>
		private void UpdateLastUsedChannelSettings(Dictionary<byte, ScopeChannel> currentAssignedChannels)
		{
			foreach (KeyValuePair<byte, ScopeChannel> keyValuePair in currentAssignedChannels)
			{
				ScopeChannel channelToBeCopiedFrom = keyValuePair.Value;
				int channelIndex = keyValuePair.Key - 1;

				if (Channels.Count > channelIndex)
				{
					Channels[channelIndex].UpdateLastUsedSettings(channelToBeCopiedFrom);
				}
			}
		}

		private void EnqueueChangedSymbolFile(SymbolBrowserGetChangedFilepathsCommandResponse command)
		{
			changedSymbolFiles.Add(command);
		}

		#endregion


		#region VIEW_UPDATES

		/// <summary>
		/// Channels that are not IsAvailable keep their current sample count.
		/// </summary>
		private void SetMaxSamplesOnChannels()
		{
			foreach (ScopeChannel ch in Channels)
			{
				if (ch.IsAvailable)
				{
					ch.SetMaxSamples(MaxSamples);
				}
			}
		}

		/// <summary>
		/// Sends the chosen trigger channel index to the target. Nothing is sent while
		/// ProbeScope_TrigChSel_Symbol is null.
		/// </summary>
		private void OnTrigIxSelectedChanged(int chIx)
		{
			if (ProbeScope_TrigChSel_Symbol != null)
			{
				byte[] data = Definitions.GetByteInformation(ProbeScope_TrigChSel_Symbol, chIx);
				SendSymbolsToDataSupervisor(ProbeScope_TrigChSel_Symbol, data, false, false);
			}
		}

		/// <summary>
		/// Sets the trigger level to the midpoint of the triggered channel's data. For min -2 and
		/// max 6, the level is (6+2)/2 - 2 = 2. If min is greater than max, or no channel is
		/// triggered, the level stays unchanged.
		/// </summary>
		private void SetTriggeredChannelLevel()
		{
			ScopeChannel triggeredCh = GetTriggeredChannel();
			if (triggeredCh != null)
			{
				double minY = triggeredCh.MinChannelValue;
				double maxY = triggeredCh.MaxChannelValue;
				if (minY <= maxY)
				{
					double avg = (maxY - minY) / 2 + minY;
					triggeredCh.Trigger_Level = avg;
				}
			}
		}

		/// <summary>
		/// With checkTriggerSource false, every available channel gets the same isHidden value.
		/// With it true, isHidden is ignored and each channel gets the negation of IsTriggerSource,
		/// so the trigger source alone is passed false.
		/// </summary>
		private void SetTriggerIndicatorsVisibility(bool isHidden, bool checkTriggerSource)
		{
			if (Channels != null)
			{
				if (!checkTriggerSource)
				{
					foreach (ScopeChannel channel in Channels)
					{
						if (channel.IsAvailable)
						{
							channel.SetTriggerIndicatorsVisibility(isHidden);
						}
					}
				}
				else
				{
					foreach (ScopeChannel ch in Channels)
					{
						if (ch.IsAvailable)
						{
							bool isTrigSource = ch.IsTriggerSource;
							ch.SetTriggerIndicatorsVisibility(!isTrigSource);
						}
					}
				}
			}
		}

		private UserControl OnGetMainView()
		{
			return ControlView;
		}

		/// <summary>
		/// Replaces any previous annotation collection with a new one, adds the axis lines, and
		/// then notifies the binding.
		/// </summary>
		public void InitChartAnnotations()
		{
			CurrentChartAnnotations = new SciChart.Charting.Visuals.Annotations.AnnotationCollection();

			this.CreateHorizontalLine_Axis();
			this.CreateVerticalLine_Axis();

			OnPropertyChanged("CurrentChartAnnotations");
		}

		#endregion
	}
}
