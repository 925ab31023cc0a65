/*
 * Reads and writes target memory through a CMSIS-DAP debug probe using the shared
 * CMSIS_DAP_Wrapper singleton, which moves one 4-byte word per call. SetSettings stores the
 * selected debugger's connection options, and OpenTarget opens the wrapper, connects with those
 * options and sets _allowCommunication, which the word loops check before each transfer. Unaligned
 * reads fetch every covering word and cut out the requested bytes. Writes read the covering words,
 * merge in the new bytes and write the words back. Wrapper errors are turned into a
 * ProbeCommunicationException by ManageCMSIS_DAP_Error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Caltalix.Ucprobe.Common;
using Caltalix.Ucprobe.Common.Settings.Application;
using Caltalix.Ucprobe.Common.Settings.Interfaces;
using Caltalix.Ucprobe.Common.Settings.Target;
using Caltalix.Ucprobe.Common.Settings.Target.CMSIS_DAP.API;
using Caltalix.Ucprobe.Common.Settings.Target.CMSIS_DAP;
using Caltalix.Ucprobe.Communication.Common;
using Caltalix.Ucprobe.Infrastructure.Exception.Communication;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using Caltalix.Ucprobe.Symbols.Common.Update;
using static Caltalix.Ucprobe.Common.Settings.Target.CMSIS_DAP.API.API_Definitions;

namespace Caltalix.Ucprobe.Communication.PhysicalTarget.CMSIS
{
    [CLSCompliant(false)]
    internal sealed class CMSIS_DAPTarget : Target
    {
        #region Constants

        /// <summary>
        /// Width of one wrapper transfer; addresses are rounded down to a multiple of this.
        /// </summary>
        private const int TRANSFER_SIZE = 4;  //IN BYTES

        #endregion

        #region Private Methods

        /// <summary>
        /// CMSIS-DAP Connection Options string
        /// </summary>
        private String ConnectionOptions
        { get; set; } 

        /// <summary>
        /// CMSIS-DAP Configuration Settings
        /// </summary>
        private CMSIS_DAPSettings Settings
        { get; set; }

        /// <summary>
        /// CMSIS-DAP Wrapper
        /// </summary>
        private CMSIS_DAP_Wrapper Wrapper => CMSIS_DAP_Wrapper.Instance;       

        #endregion

        #region Public Methods

        public override void InitTarget()
        {           
            //Initializes Target parameters
            base.InitTarget();            

            //Initializes internal parameters
            _allowCommunication = false;            
            RX_Count = 0;
            TX_Count = 0;
        }

        /// <summary>
        /// An unmatched settings type is ignored. With no selected debugger the options are empty,
        /// and OpenTarget then reports a configuration error.
        /// </summary>
        public override void SetSettings(ISettings connectionSettings, EndiannessMode endianMode, StatisticsMode statsMode)
        {
            if (connectionSettings is CMSIS_DAPSettings cmsisSettings)
            {
                Settings = cmsisSettings;

                if (!ReferenceEquals(cmsisSettings.SelectedDebugger, null))
                    ConnectionOptions = cmsisSettings.SelectedDebugger.GetConnectionOptions();
                else
                    ConnectionOptions = string.Empty;

                //Set Endiannes
                EndianMode = endianMode;

                //Set the statistics
                StatisticsMode = statsMode;

                RX_Count = 0;
                TX_Count = 0;
            }        
        }

        /// <summary>
        /// Returns false with a null update when communication is not allowed; a failed transfer
        /// raises an exception through ManageCMSIS_DAP_Error.
        /// </summary>
        public override bool Read(ProbeSymbol symbol, out SymbolUpdate symbolUpdate)
        {
            if (_allowCommunication)
            {                
                uint memoryAddress = symbol.MemoryAddress;
                int symbolSize = symbol.SizeInBytes2;

                // Statistics are counted before the transfer, so failed reads still add to the
                // sent totals.
                NumBytesSent += symbolSize;
                NumSymbolsSent++;
                TX_Count++;
                if (ReadFromTarget(memoryAddress, symbolSize, out List<byte> data, out RDDI_DAP_ERROR_CODE cmsisError))
                {
                    NumBytesReceived += symbolSize;
                    RX_Count++;
                    symbolUpdate = Common.Common.CreateSymbolUpdate(symbol, data.ToArray());
                    return true;
                }
                else
                {
                    ManageCMSIS_DAP_Error(cmsisError);
                    symbolUpdate = null;
                    return false;
                }
            }
            else
            {
                symbolUpdate = null;
                return false;
            }
        }

        public override bool Read(IList<ProbeSymbol> symbols, out List<SymbolUpdate> symbolUpdates)
        {
            symbolUpdates = null;
            return false;
        }

        /// <summary>
        /// Unlike Read, this does not check the flag itself; WriteIntoTarget checks it before each
        /// word it reads.
        /// </summary>
        public override bool Write(ProbeSymbol symbol)
        {
            byte[] bytesToWrite = symbol.WritableValue;
            uint memoryAddress = symbol.MemoryAddress;
            int symbolSize = symbol.SizeInBytes2;

            if (EndianMode == EndiannessMode.BigEndian)
                Array.Reverse(bytesToWrite, 0, bytesToWrite.Length);

            TX_Count++;
            if (WriteIntoTarget(memoryAddress, bytesToWrite, symbolSize, out RDDI_DAP_ERROR_CODE cmsisError))
            {
                RX_Count++;
                return true;
            }
            else
            {
                ManageCMSIS_DAP_Error(cmsisError);
                return false;
            }
        }

        /// <summary>
        /// Needs non-empty connection options. Opening the wrapper and then connecting both have to
        /// succeed; otherwise the last error code is raised and communication stays off.
        /// </summary>
        public override bool OpenTarget(out CommCapabilities capabilities)
        {
            capabilities = new CommCapabilities(Settings.GetSettingsType());
            RDDI_DAP_ERROR_CODE cmsisError;

            if (!string.IsNullOrEmpty(ConnectionOptions))
            {
                if (Wrapper.OpenTarget(out cmsisError))
                {
                    if (Wrapper.ConnectToTarget(Settings.SelectedDebugger.DeviceIndex,
                                                ConnectionOptions,
                                                out _,
                                                out string resultBuffer,
                                                out cmsisError))
                    {
                        SetStatusBarMessage(Caltalix.Ucprobe.Common.Settings.AppSettings.MessagePosition.Position_7, $"Connected to : {Settings.SelectedDebugger.DeviceProduct}", false);
                        _allowCommunication = true;
                        return true;
                    }
                }
            }
            else
            {
                // An empty connection-options string is reported as a configuration problem rather
                // than a probe error.
                cmsisError = RDDI_DAP_ERROR_CODE.RDDI_DAP_NOT_CONFIGURED;
            }
            ManageCMSIS_DAP_Error(cmsisError);
            _allowCommunication = false;
            return false;
        }

        /// <summary>
        /// Reflects the flag set by OpenTarget and cleared by CloseTarget or a failed open.
        /// </summary>
        public override bool IsTargetOpened()
        {
            return _allowCommunication;
        }

        /// <summary>
        /// Clears the flag only when the wrapper reports a successful disconnect; a failed
        /// disconnect leaves the target marked open.
        /// </summary>
        public override bool CloseTarget()
        {
            if (Wrapper.DisconnectFromTarget(out _))
            {
                SetStatusBarMessage(Caltalix.Ucprobe.Common.Settings.AppSettings.MessagePosition.Position_7, $"{Settings.SelectedDebugger.DeviceProduct} is disconnected.", false);
                _allowCommunication = false;
                return true;
            }else          
                return false;
        }

        public override void ResetTarget()
        { /* Nothing Implemented, Just Override */ }

        #region Helper Methods

        /// <summary>
        /// Fetches whole words covering the range and trims them to the requested bytes. It stops
        /// on the first failed word with the wrapper's error code, and fails if communication is
        /// switched off mid-loop.
        /// </summary>
        private bool ReadFromTarget(uint memoryAddress, int count, out List<byte> data, out RDDI_DAP_ERROR_CODE errorCode)
        {
            bool status = false;
            data = new List<byte>();

            uint memoryOffset = memoryAddress % TRANSFER_SIZE;
            uint alignmedMemoryAddress = memoryAddress - memoryOffset;
            // For address 0x1002 and count 5: offset 2, aligned address 0x1000, words = ceil((5 +
            // 2) / 4) = 2, so 8 bytes are read.
            decimal count4Alignment = Math.Ceiling((decimal)(count + memoryOffset) / TRANSFER_SIZE);
            for (int it = 0; it < count4Alignment; it++)
            {
                if (_allowCommunication)
                {
                    status = Wrapper.ReadFromTarget(alignmedMemoryAddress, out List<byte> data32, out errorCode);
                    if (status)
                        data.AddRange(data32);
                    else
                        return false;

                    alignmedMemoryAddress += TRANSFER_SIZE;
                }
                else
                {

                    errorCode = RDDI_DAP_ERROR_CODE.RDDI_FAILED;
                    return false;
                }
            }

            // In the example, bytes 2 through 6 of the 8 read are kept.
            data = PreparaResponseData(data, count, memoryOffset);

            errorCode = RDDI_DAP_ERROR_CODE.RDDI_SUCCESS;

            return status;
        }

        /// <summary>
        /// Read-modify-write: the covering words are read first so bytes outside the symbol keep
        /// their current values when whole words are written back.
        /// </summary>
        private bool WriteIntoTarget(uint memoryAddress, byte[] contents, int symbolSize, out RDDI_DAP_ERROR_CODE errorCode)
        {
            List<byte> readContents = new List<byte>();
            uint memoryOffset = memoryAddress % TRANSFER_SIZE;
            uint alignmedMemoryAddress = memoryAddress - memoryOffset;
            decimal count4Alignment = Math.Ceiling((decimal)(symbolSize + memoryOffset) / TRANSFER_SIZE);

            for (int it = 0; it < count4Alignment; it++)
            {
                if (_allowCommunication)
                {
                    if (Wrapper.ReadFromTarget(alignmedMemoryAddress, out List<byte> data32, out errorCode))
                        readContents.AddRange(data32);
                    else
                    {
                        errorCode = RDDI_DAP_ERROR_CODE.RDDI_FAILED;
                        return false;
                    }
                    alignmedMemoryAddress += TRANSFER_SIZE;
                }
                else
                {
                    errorCode = RDDI_DAP_ERROR_CODE.RDDI_FAILED;
                    return false;
                }
            }

            memoryOffset = memoryAddress % TRANSFER_SIZE;
            alignmedMemoryAddress = memoryAddress - memoryOffset;
            byte[] dataToWrite = readContents.ToArray();

            // Overlays the new bytes at the in-word offset; with offset 2 and size 5 they fill
            // positions 2 through 6 of the 8-byte buffer.
            Array.Copy(contents, 0L, dataToWrite, memoryOffset, symbolSize);

            // Each covering word is turned into a value and written back in turn.
            for (int it = 0; it < count4Alignment; it++)
            {
                // BitConverter assembles each word in the host's byte order, which keeps the bytes
                // in the order they were read.
                var uBytesToWrite = BitConverter.ToUInt32(dataToWrite, it * TRANSFER_SIZE);

                if (!Wrapper.WriteIntoTarget(alignmedMemoryAddress, uBytesToWrite, out errorCode))
                {
                    return false;
                }
                alignmedMemoryAddress += TRANSFER_SIZE;
            }

            errorCode = RDDI_DAP_ERROR_CODE.RDDI_SUCCESS;
            return true;
        }

        /// <summary>
        /// Prepare response data to fit with the original size
        /// </summary>
        /// <param name="data"></param>
        /// <param name="count"></param>
        /// <param name="alignmedMemoryAddressOffset"></param>
        /// <returns></returns>
        private List<byte> PreparaResponseData(List<byte> data, int count, uint alignmedMemoryAddressOffset)
        {
            // Copies count bytes starting at the in-word offset; the caller's word count ensures
            // data holds at least offset + count bytes.
            List<byte> filteredData = new List<byte>();
            int startPoint = (int)alignmedMemoryAddressOffset;

            while (filteredData.Count != count)
            {
                filteredData.Add(data[startPoint]);
                startPoint++;
            }
            return filteredData;
        }

        #region Error Handling

        /// <summary>
        /// Manages CMSIS-DAP API Errors
        /// </summary>
        /// <param name="errorCode"></param>
        private void ManageCMSIS_DAP_Error(RDDI_DAP_ERROR_CODE errorCode)
        {
            // Always throws. A not-configured code gets a settings hint, and any other code is
            // reported by its enum name.
            string message = errorCode.ToString();
            if (errorCode == RDDI_DAP_ERROR_CODE.RDDI_DAP_NOT_CONFIGURED)
            {
                message = "CMSIS-DAP Configuration Error : Please check the CMSIS-DAP in settings.";
            }
            else
            {
                message = "CMSIS-DAP Internal Error : " + message;
            }

            throw new ProbeCommunicationException()
            {
                InterfaceType = InterfaceType.CMSIS_DAP,
                ExceptionErrorHint = "CMSIS-DAP Interface Error",
                ExceptionMessage = message
            };
        }

        #endregion

        #endregion
        #endregion
    }
}
