/*
 * Connects to a target through the uVision socket interface, reading and writing one symbol at a
 * time through the UVSC_Wrapper singleton. SetSettings stores the uVision settings and clears the
 * packet counters and the permission flag. OpenTarget sets that flag from whether the uVision
 * project is running, and every read and write checks both the flag and the running state again.
 * Traffic is added to the base class counters for the per-second statistics, and any error text
 * returned by the wrapper is raised as a ProbeCommunicationException.
 */
using System;
using System.Collections.Generic;
using Caltalix.Ucprobe.Common.Settings.Target.uVision;
using Caltalix.Ucprobe.Common.Settings.Target.uVision.API;
using Caltalix.Ucprobe.Communication.Common;
using Caltalix.Ucprobe.Communication.Common.Requests;
using Caltalix.Ucprobe.Infrastructure.Exception.Communication;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using Caltalix.Ucprobe.Common;
using Caltalix.Ucprobe.Common.Settings.Interfaces;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using Caltalix.Ucprobe.Symbols.Common.Update;
using System.Collections.Generic;
using Caltalix.Ucprobe.Common.Settings.Application;

namespace Caltalix.Ucprobe.Communication.PhysicalTarget.uVision
{
    sealed internal class uVision_Target : Target
    {
        #region Variables

        /// <summary>
        /// Cleared by SetSettings and set only by OpenTarget; CloseTarget does not change it.
        /// </summary>
        private volatile bool _communicationAllowed;

        #endregion

        #region Properties

        private uVision_Settings Settings { get; set; }

        #endregion

        #region Overrides

        #region Target connection overrides

        public override void InitTarget()
        {
            base.InitTarget();
        }

        public override void SetSettings(ISettings connectionSettings, EndiannessMode endianMode, StatisticsMode statsMode)
        {
            // Settings of any other type are ignored, which leaves the previous settings and
            // counters untouched.
            var settings = connectionSettings as uVision_Settings;
            if (settings != null)
            {
                Settings = settings;
                EndianMode = endianMode;
                StatisticsMode = statsMode;
                RX_Count = 0;
                TX_Count = 0;
                // Communication stays off until OpenTarget is called again.
                _communicationAllowed = false;
            }
        }

        /// <summary>
        /// Returns true with an update built from the bytes read. It returns false with a null
        /// update when communication is not allowed, when the project is not running, or when the
        /// wrapper returns null without error text; non-empty error text is thrown as a
        /// ProbeCommunicationException instead.
        /// </summary>
        public override bool Read(ProbeSymbol symbol, out SymbolUpdate symbolUpdate)
        {
            if (_communicationAllowed && UVSC_Wrapper.Instance.UVision_Project_Execution_Running)
            {
                // Properly cache the ref variables:
                var symbol_loc_memory_address = symbol.MemoryAddress;
                var symbol_loc_size2 = symbol.SizeInBytes2;

                var endian_reversed_symbol_value = new byte[symbol_loc_size2];

                // The sent counters grow before the call, so they count attempts even when the
                // read then fails.
                NumBytesSent += symbol_loc_size2; // count the #bytes sent as of now
                NumSymbolsSent++;
                TX_Count++;
                string error_message;
                endian_reversed_symbol_value = UVSC_Wrapper.Instance.ReadMemory(symbol_loc_memory_address,
                                                                                   symbol_loc_size2, out error_message);

                if (string.IsNullOrEmpty(error_message))
                {
                    if (endian_reversed_symbol_value != null)
                    {
                        NumBytesReceived += symbol_loc_size2; // count the #bytes received as of now
                        RX_Count++;
                        symbolUpdate = Common.Common.CreateSymbolUpdate(symbol, endian_reversed_symbol_value);

                        return true;
                    }
                }
                else
                {
                    // This call always throws, so this path never reaches the false return below.
                    Handle_uVisionError(error_message);
                }

            }

            symbolUpdate = null;
            return false;
        }

        /// <summary>
        /// Multi-symbol reads are not offered for uVision; callers get false and a null list.
        /// </summary>
        public override bool Read(IList<ProbeSymbol> symbols, out List<SymbolUpdate> symbolUpdates)
        {
            symbolUpdates = null;
            return false;
        }


        public override bool Write(ProbeSymbol symbol)
        {
            if (_communicationAllowed && UVSC_Wrapper.Instance.UVision_Project_Execution_Running)
            {
                byte[] writableValue = symbol.WritableValue;

                // Properly cache the address
                var symbol_loc_memory_address = symbol.MemoryAddress;

                // For a big-endian target the writable bytes are reversed in place before writing;
                // for example, 01 02 03 04 becomes 04 03 02 01.
                if (EndianMode == EndiannessMode.BigEndian)
                {
                    Array.Reverse(writableValue, 0, writableValue.Length);
                }

                TX_Count++;
                // Null or empty error text means the write succeeded.
                string error_message = UVSC_Wrapper.Instance.WriteMemory(symbol_loc_memory_address, writableValue);
                if (string.IsNullOrEmpty(error_message))
                {
                    RX_Count++;
                    return true;
                }
                Handle_uVisionError(error_message);
            }

            return false;
        }

        /// <summary>
        /// SetSettings must have run first, since Settings is dereferenced here; the result
        /// reflects only whether the project is running at this moment.
        /// </summary>
        public override bool OpenTarget(out CommCapabilities capabilities)
        {
            capabilities = new CommCapabilities(Settings.GetSettingsType());
            _communicationAllowed = UVSC_Wrapper.Instance.UVision_Project_Execution_Running;

            return _communicationAllowed;
        }

        /// <summary>
        /// Reports only the uVision run state, not whether OpenTarget allowed communication.
        /// </summary>
        public override bool IsTargetOpened()
        {
            return UVSC_Wrapper.Instance.UVision_Project_Execution_Running;
        }

        public override bool CloseTarget()
        {
            return true;
        }

        public override void ResetTarget()
        {
            // nothing for uVision
        }
        #endregion

        #endregion

        #region Private methods

        private void Handle_uVisionError(string err)
        {
            ThrowErrorMessage("uVision Socket Interface", err);
        }

        /// <summary>
        /// Puts the title in ExceptionErrorHint and the text in ExceptionMessage, tagged with the
        /// uVision interface type.
        /// </summary>
        private void ThrowErrorMessage(string title, string message)
        {
            throw new ProbeCommunicationException { InterfaceType = InterfaceType.uVision, ExceptionErrorHint = title, ExceptionMessage = message };
        }

        #endregion
    }
}
