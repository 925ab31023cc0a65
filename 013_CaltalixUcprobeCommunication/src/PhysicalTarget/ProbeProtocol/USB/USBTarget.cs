using Caltalix.Ucprobe.Common;
using Caltalix.Ucprobe.Common.Settings;
using Caltalix.Ucprobe.Common.Settings.Application;
using static Caltalix.Ucprobe.Common.Settings.AppSettings;
using Caltalix.Ucprobe.Common.Settings.Interfaces;
using Caltalix.Ucprobe.Common.Settings.Target;
using Caltalix.Ucprobe.Common.Target.USB.Library;
using Caltalix.Ucprobe.Communication.Common;
using Caltalix.Ucprobe.Infrastructure.Exception.Communication;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using Caltalix.Ucprobe.Symbols.Common.Update;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Caltalix.Ucprobe.Communication.PhysicalTarget.ProbeProtocol.USB
{
    /// <summary>
    /// Handles the USB Communication
    /// </summary>
    [CLSCompliant(false)]
    public sealed class USBTarget : Target
    {
        private const int DEFAULT_BUFFER_SIZE = 64;
        private const int DEFAULT_USB_TIMEOUT = 1000; // 1 Sec

        private bool isFirstTime = false;
        private WinUsbCommunications ProbeDevice
        {
            get
            {
                return CommonUSBProperties.ProbeDevice;
            }
        }

        private DeviceManagement ProbeDeviceMgmt
        {
            get
            {
                return (CommonUSBProperties.ProbeDeviceMgmt);
            }
        }
        public String DevicePath
        {
            get;
            set;
        }
        private uint TimeOut
        {
            get;
            set;
        }

        private USBSettings Settings
        {
            get;
            set;
        }

        public override void InitTarget()
        {
            base.InitTarget();

            this._allowCommunication = false;
            this._timeOutOcurred = 0;
            this._probeProtocol = new ProbeProtocol();
            this.RX_BufferSize = 0;
            this.TX_BufferSize = 0;
            this.RX_Count = 0;
            this.TX_Count = 0;
            this.isFirstTime = true;
        }

        /// <summary>
        /// Set the USB Settings
        /// </summary>
        /// <param name="connectionSettings">UCPROBE Settings</param>
        /// <param name="endianMode">Endian Mode Setting</param>
        /// <param name="statsMode">Statistic Mode Setting</param>
        public override void SetSettings(ISettings connectionSettings, EndiannessMode endianMode, StatisticsMode statsMode)
        {
            var settings = connectionSettings as USBSettings;

            if (settings != null)
            {
                this.Settings = settings;
                this.DevicePath = settings.DevicePath;
                this.EndianMode = endianMode;
                this.StatisticsMode = statsMode;
                // When timeouts are disabled, -1 cast to uint becomes uint.MaxValue, so the
                // timeout counter check in Read never exceeds it and every timeout leads to a
                // reconnect instead of an error. When enabled, TimeOutValue seconds become
                // milliseconds, e.g. 3 becomes 3000.
                this.TimeOut = (uint)(settings.IsTimeOutEnabled ? ((int)settings.TimeOutValue * 1000) : -1);
            }
        }

        public override bool Read(ProbeSymbol symbol, out SymbolUpdate symbolUpdate)
        {
            if (this._allowCommunication) // Verify if the Target is available to communicate
            {
                var symAddress = symbol.MemoryAddress;
                var symSizeInBytes = symbol.SizeInBytes2;

                try
                {
                    // --------------------------------------------------------
                    //      CAN RECEIVE THE ENTIRE SYMBOL IN ONE CALL WITHOUT SPLIT 
                    //      THE PACKET INTO SMALL PIECES
                    // --------------------------------------------------------

                    var packet = this._probeProtocol.CreateReadPacket(symAddress, symSizeInBytes, false);
                    // The response size adds both the request overhead and the read response
                    // overhead to the symbol size, so the read buffer passed to RequestForPacket
                    // is exactly as long as a complete reply.
                    var headersSize = this._probeProtocol.CalcPacketOverheadInBytes() + this._probeProtocol.CalcPacketOverheadInBytesInReadResponse();                    
                    var responsePacketSize = headersSize + symSizeInBytes;
                    // TX_BufferSize is the value the device reported in OpenTarget. Before
                    // OpenTarget succeeds it is 0, which makes spaceAvailable negative and sends
                    // every read to the split path.
                    var spaceAvailable = this.TX_BufferSize - headersSize;

                    // --
                    // CASE 1: If the remaining space in TX buffer is equals or grater than the symbol size, then read the symbol
                    // ---
                    if (spaceAvailable >= symSizeInBytes)
                    {
                        // Update Statistic View
                        NumBytesSent += packet.Length;
                        NumSymbolsSent++;
                        TX_Count++;

                        // Send and receive packet thru USB
                        byte[] consumedPackage;
                        var usbErrorResult = RequestForPacket(packet, out consumedPackage, responsePacketSize);

                        if (usbErrorResult == 0) // If not error, continue
                        {
                            // Check if the bytes returned are enough to update the symbol
                            if (consumedPackage.Length == responsePacketSize)
                            {
                                // Update Statistic View
                                NumBytesReceived += consumedPackage.Length;
                                RX_Count++;

                                // Extract the target response
                                var targetResponse = this._probeProtocol.ExtractDataFromResponse(symSizeInBytes, consumedPackage);

                                // Update Symbol's Value
                                var symbolToBeUpdate = Common.Common.CreateSymbolUpdate(symbol, targetResponse);
                                symbolUpdate = symbolToBeUpdate;
                                // A successful read resets the consecutive timeout counter, so
                                // only uninterrupted runs of timeouts count toward the limit.
                                this._timeOutOcurred = 0;    // Remove timeouts occurred

                                // isFirstTime is set again by InitTarget and after every
                                // reconnect, so "Running" reappears on the status bar after the
                                // first good read following a reconnect.
                                if (isFirstTime)
                                {
                                    isFirstTime = false;
                                    SetStatusBarMessage(MessagePosition.ThirdLeft, "Running");
                                }

                                // Return True if everything is OK
                                return true;
                            }
                            else // If the bytes returned are not enough, dont update the symbol value
                            {
                                symbolUpdate = null;
                                return false;
                            }
                        }
                        else
                        {
                            throw new USBDeviceException(usbErrorResult);
                        }

                    }
                    // --
                    // CASE 2: Since the size of symbol is greater than TX Buffer, we need to split the symbol in small chunks.
                    // ---
                    else
                    {
                        return ReadSymbolWhenIsTooLargeForTXBuffer(symbol, spaceAvailable, symSizeInBytes, out symbolUpdate);
                    }
                }
                catch (ProbeCommunicationException probUsbException)
                {
                    // Timeouts wrapped in a ProbeCommunicationException arrive here; other error
                    // codes are converted back through their original USBDeviceException.
                    if (probUsbException.ErrorCodeForUsbInterface == ProbeCommunicationException.USB_ErrorCodes.ERROR_SEM_TIMEOUT) // Verify if the exception its by TIMEOUT
                    {
                        this._timeOutOcurred += 1;

                        // Verify if the max number of timeouts occurred was reached before disconnect from the target
                        if (this._timeOutOcurred <= this.TimeOut / DEFAULT_USB_TIMEOUT)
                        {
                            SetStatusBarMessage(MessagePosition.ThirdLeft, "Reconnecting");
                            // Reconnecting swallows the exception, so the method falls through and
                            // returns false with a null update for this poll.
                            OnTimedOutOccured(probUsbException);
                        }
                        else
                        {
                            // Error code 0 means no USB error, so nothing is thrown and the method
                            // returns false.
                            if (probUsbException.ErrorCodeForUsbInterface != 0) // Error 0 = USB working normal
                            {
                                throw this.HandleUsbDeviceException(probUsbException.OriginalException as USBDeviceException);
                            }
                        }

                    }
                    else
                    {
                        if (probUsbException.ErrorCodeForUsbInterface != 0)
                        {
                            throw this.HandleUsbDeviceException(probUsbException.OriginalException as USBDeviceException);
                        }
                    }
                }
                catch (USBDeviceException usbException)
                {
                    // Timeouts raised directly by the reads in this class follow the same counting
                    // and reconnect rules as the wrapped ones above.
                    if (usbException.ErrorCode == ProbeCommunicationException.USB_ErrorCodes.ERROR_SEM_TIMEOUT)
                    {
                        this._timeOutOcurred += 1;

                        // Verify if the max number of timeouts occurred was reached before disconnect from the target
                        if (this._timeOutOcurred <= this.TimeOut / DEFAULT_USB_TIMEOUT)
                        {
                            SetStatusBarMessage(MessagePosition.ThirdLeft, "Reconnecting");
                            OnTimedOutOccured(usbException);
                        }
                        else
                        {
                            if (usbException.ErrorCode != 0)
                            {
                                throw this.HandleUsbDeviceException(usbException);
                            }
                        }
                    }
                    else
                    {
                        if (usbException.ErrorCode != 0)
                        {
                            throw this.HandleUsbDeviceException(usbException);
                        }
                    }
                }
            }

            symbolUpdate = null;
            return false;
        }

        public override bool Read(IList<ProbeSymbol> symbols, out List<SymbolUpdate> symbolUpdates)
        {
            symbolUpdates = null;
            return false;
        }

        public override bool Write(ProbeSymbol symbol)
        {
            var value = symbol.WritableValue;
            var address = symbol.MemoryAddress;
            var size = symbol.SizeInBytes2;

            // The reversal happens in place on the symbol's WritableValue array, so the symbol
            // keeps the reversed byte order after the call.
            if (EndianMode == EndiannessMode.BigEndian)
            {
                Array.Reverse(value, 0, value.Length);
            }

            try
            {
                var packet = this._probeProtocol.CreateWritePacket(address, size, value, false);

                // Update Statistic View
                TX_Count++;

                byte[] consumedPackage;
                // The write reply is read into a buffer of TX_BufferSize bytes. Only the error
                // code is checked; the reply content is ignored.
                var errorResult = RequestForPacket(packet, out consumedPackage, this.TX_BufferSize);

                if (errorResult == ProbeCommunicationException.USB_ErrorCodes.NO_ERROR)
                {
                    // Update Statistic View
                    RX_Count++;

                    // Return True if everything is OK
                    return true;
                }
            }
            catch (USBDeviceException usbException)
            {
                if (usbException.ErrorCode != 0)
                {
                    throw this.HandleUsbDeviceException(usbException);
                }
            }

            return false;
        }

        public override bool OpenTarget(out CommCapabilities capabilities)
        {
            // Settings must have been assigned through SetSettings before this call, because
            // Settings is used here without a null check.
            capabilities = new CommCapabilities(this.Settings.GetSettingsType());

            // Open the Target
            try
            {
                
                var result = OpenDevice();
                if (result)
                {
                    SetStatusBarMessage(MessagePosition.SecondRight, "Connected to " + this.ProbeDevice.GetDeviceDescription());
                            
                    // Communication has to be allowed before the queries run, and each query
                    // throws on failure instead of returning false.
                    this._allowCommunication = true;

                    // The RX and TX sizes and the byte order must be known before any Read or
                    // Write, because Read splits its requests using TX_BufferSize.
                    var sizeRec = this.SetRXBufferSize();
                    var sizeTx = this.SetTXBufferSize();
                    var endianResult = this.SetEndianness();

                    return (sizeRec && sizeTx && endianResult);
                }

                // OpenDevice reports failure only as false, so the Win32 last error is used as the
                // error code for the exception.
                throw new USBDeviceException(GetLastError());
            }
            catch (USBDeviceException usbDeviceException)
            {
                if (usbDeviceException.ErrorCode != 0)
                {
                    throw this.HandleUsbDeviceException(usbDeviceException);
                }
            }

            return false;
        }

        public override bool IsTargetOpened()
        {
            return this.ProbeDevice.IsDeviceOpened;
        }

        public override bool CloseTarget()
        {
            // Communication is blocked before the handles are closed so that Read returns false
            // instead of using a closed handle.
            this._allowCommunication = false;

            // Shutdown the connection
            this.ProbeDeviceShutdown();

            SetStatusBarMessage(MessagePosition.SecondRight, "Disconnected from " + this.ProbeDevice.GetDeviceDescription());

            return true;
        }

        public override void ResetTarget() { }

        private bool SetRXBufferSize()
        {
            var packet = this._probeProtocol.CreateQuery(ProbeProtocol.QueryType.PROBE_COM_QUERY_MAX_RX_SIZE);
            TX_Count++;

            byte[] consumedPackage;
            // DEFAULT_BUFFER_SIZE (64 bytes) is the reply buffer for the queries, since the
            // device's sizes are not yet known.
            var result = this.RequestForPacket(packet, out consumedPackage, DEFAULT_BUFFER_SIZE);

            if (result == ProbeCommunicationException.USB_ErrorCodes.NO_ERROR)
            {
                RX_Count++;
                RX_BufferSize = this._probeProtocol.ExtractDataFromQueryResponse(ProbeProtocol.QueryType.PROBE_COM_QUERY_MAX_RX_SIZE, consumedPackage);
                return true;
            }
            throw new USBDeviceException(result);
        }

        private bool SetTXBufferSize()
        {
            var packet = this._probeProtocol.CreateQuery(ProbeProtocol.QueryType.PROBE_COM_QUERY_MAX_TX_SIZE);
            TX_Count++;

            byte[] consumedPackage;
            var result = this.RequestForPacket(packet, out consumedPackage, DEFAULT_BUFFER_SIZE);

            if (result == ProbeCommunicationException.USB_ErrorCodes.NO_ERROR)
            {
                RX_Count++;
                TX_BufferSize = this._probeProtocol.ExtractDataFromQueryResponse(ProbeProtocol.QueryType.PROBE_COM_QUERY_MAX_TX_SIZE, consumedPackage);
                return true;
            }

            throw new USBDeviceException(result);
        }

        private bool SetEndianness()
        {
            var packet = this._probeProtocol.CreateQuery(ProbeProtocol.QueryType.PROBE_COM_QUERY_ENDIANNESS_TEST);
            TX_Count++;

            byte[] consumedPackage;
            var result = this.RequestForPacket(packet, out consumedPackage, DEFAULT_BUFFER_SIZE);

            if (result == ProbeCommunicationException.USB_ErrorCodes.NO_ERROR)
            {
                RX_Count++;
                var receivedEndianTest = this._probeProtocol.ExtractDataFromQueryResponse(ProbeProtocol.QueryType.PROBE_COM_QUERY_ENDIANNESS_TEST, consumedPackage);
                return this.ProcessEndianness(receivedEndianTest);
            }

            throw new USBDeviceException(result);
        }

        private void OnTimedOutOccured(Exception probeCommunication)
        {
            try
            {
                // Read and split reads are blocked while the link is being torn down and opened
                // again.
                this._allowCommunication = false;

                // Try to close the symbol
                if (this.CloseTarget())
                {
                    // Try to open the symbol again
                    if (this.OpenDevice())
                    {
                        this._allowCommunication = true;
                        this.isFirstTime = true;
                    }
                    else
                    {
                        this._allowCommunication = false;
                        this.isFirstTime = true; // Return back to new status.
                    }
                }
            }
            catch (Exception)
            {
                // Throws the last communication exception.
                throw probeCommunication;
            }
         
        }
        
        /// <summary>
        /// Splits a symbol into smaller symbols and reads them in order to gather the entire original symbol
        /// in case of its size being much larger than the TX buffer size
        /// </summary>
        /// <param name="originalSymbol">Symbol that its size its larger than tx buffer</param>
        /// <param name="spaceAvailable">How many bytes the current symbol will read</param>
        /// <param name="spaceRequested">Original symbol size in bytes</param>
        /// <param name="symbolUpdate">Symbol to Update</param>
        private bool ReadSymbolWhenIsTooLargeForTXBuffer(ProbeSymbol originalSymbol, double spaceAvailable, double spaceRequested, out SymbolUpdate symbolUpdate)
        {
            if (_allowCommunication) // Verify if the Target is available to communicate
            {
                try
                {
                    // --------------------------------------------------------
                    //      SPLIT INTO SMALLER SYMBOLS IN ORDER TO RECEIVE IT ALL
                    //  
                    //      How: the total symbol can be divided by smaller symbols having
                    //         the size of the tx buffer, and at the end we can add the 
                    //         reminder of the division since the values maybe is not a exacly
                    //         division (ex, 32-  bite will have 2 read operations of 8bit and 
                    //         it a module of 2 - reminder).
                    //  
                    // --------------------------------------------------------

                    var originalSymbolPacketResult = new List<byte>();
                    // A one-byte placeholder symbol is reused only to hold each chunk's address;
                    // its type does not limit the chunk size.
                    var virtualSymbol = new ProbeSymbol(SymbolsDefinitions.SymbolType.CommonInt8) { MemoryAddressInHex = originalSymbol.MemoryAddressInHex };
                    // The number of full chunks is rounded down. For example, 100 bytes with 24
                    // bytes of space gives 4 chunks of 24 bytes, and the remaining 4 bytes are
                    // read afterwards.
                    var symbolsCount = Math.Floor(spaceRequested / spaceAvailable);
                    var splitedSymbolsCount = 0;

                    // The whole split symbol counts as a single symbol sent, while every chunk
                    // adds its own bytes and packet counts.
                    NumSymbolsSent++; // update statistic view

                    var headersSize = this._probeProtocol.CalcPacketOverheadInBytes() + this._probeProtocol.CalcPacketOverheadInBytesInReadResponse();

                    for (int i = 0; i < symbolsCount; i++)
                    {
                        // Each chunk starts i * spaceAvailable bytes after the symbol's address:
                        // 0, 24, 48 and 72 in the example above.
                        var totalMemorySize = i * spaceAvailable;

                        if (totalMemorySize <= spaceRequested)
                        {
                            virtualSymbol.TempMemoryAddressAsInt = originalSymbol.MemoryAddress + (uint)totalMemorySize;

                            var symAddress = virtualSymbol.TempMemoryAddressAsInt;
                            var symSize = spaceAvailable; // Symbol Size = space available
                            var packet = this._probeProtocol.CreateReadPacket(symAddress, (int)symSize, false);
                            var responseSymbolSize = headersSize + symSize;

                            // Update Statistic View
                            NumBytesSent += packet.Length;
                            TX_Count++;

                            // Send and receive packet thru USB
                            byte[] consumedPackage;
                            var usbErrorResult = RequestForPacket(packet, out consumedPackage, (int)responseSymbolSize);

                            // Ensure that number of bytes, resulted from the read operation, are the correct required.
                            if (usbErrorResult == ProbeCommunicationException.USB_ErrorCodes.NO_ERROR && consumedPackage.Length == responseSymbolSize)
                            {
                                NumBytesReceived += consumedPackage.Length;
                                RX_Count++;

                                // Extract the target response
                                var targetResponse = this._probeProtocol.ExtractDataFromResponse((int)symSize, consumedPackage);

                                // Add the new values to the original Symbol Packet Result
                                originalSymbolPacketResult.AddRange(targetResponse);
                                splitedSymbolsCount++;
                                continue;
                            }

                            // Any chunk that fails or comes back short aborts the whole symbol,
                            // and none of the bytes already collected are used.
                            throw new USBDeviceException(usbErrorResult);
                        }
                    }

                    // If bytes are already enough, no need to go through this.
                    CheckForPendingBytesInSplittedSymbols(originalSymbol, spaceAvailable, spaceRequested, originalSymbolPacketResult, splitedSymbolsCount);

                    // Update value
                    symbolUpdate = Common.Common.CreateSymbolUpdate(originalSymbol, originalSymbolPacketResult.ToArray());
                    this._timeOutOcurred = 0;    // Remove timeouts occurred
                    return true;
                }
                catch (USBDeviceException usbException)
                {
                    if (usbException.ErrorCode != 0)
                    {
                        throw this.HandleUsbDeviceException(usbException);
                    }
                }
            }
            symbolUpdate = null;
            return false;
        }

       
        /// <summary>
        /// Retries to get the remaining bytes not read by the original method 
        /// ReadSymbolWhenIsTooLargeForTXBuffer, this happens when in the split
        /// process not all bytes where readen.
        /// </summary>
        /// <param name="originalSymbol">Symbol that its size its larger than tx buffer</param>
        /// <param name="spaceAvailable">Space available in the tx buffer</param>
        /// <param name="spaceRequested">Space requested by the symbol</param>
        /// <param name="originalSymbolPacketResult">Original Symbol Packet Result list created by the method ReadSymbolWhenIsTooLargeForTXBuffer</param>
        /// <param name="splitsCount">Number of splits occurred</param>
        private void CheckForPendingBytesInSplittedSymbols(ProbeSymbol originalSymbol,
            double spaceAvailable, double spaceRequested,
            List<byte> originalSymbolPacketResult, int splitsCount)
        {
            // The remainder is the part of the symbol the full chunks did not cover, e.g. 100 % 24
            // = 4 bytes starting at offset 4 * 24 = 96.
            var remainingBytesToBeRead = spaceRequested % spaceAvailable;

            if ((int)remainingBytesToBeRead != 0)
            {
                var headersSize = this._probeProtocol.CalcPacketOverheadInBytes() + this._probeProtocol.CalcPacketOverheadInBytesInReadResponse();
                // The offset comes from the number of chunks that were actually read, which equals
                // the full chunk count because any failed chunk throws.
                var symAddress = originalSymbol.MemoryAddress + (uint)(spaceAvailable * splitsCount);
                var symSize = remainingBytesToBeRead;
                var packet = this._probeProtocol.CreateReadPacket(symAddress, (int)symSize, false);
                var responseSymbolSize = headersSize + symSize;

                // Update Statistic View
                NumBytesSent += packet.Length;
                TX_Count++;

                // Send and receive packet thru USB
                byte[] consumedPackage;
                var usbErrorResult = RequestForPacket(packet, out consumedPackage, (int)responseSymbolSize);

                // Ensure that number of bytes, resulted from the read operation, are the correct required.
                if (usbErrorResult == ProbeCommunicationException.USB_ErrorCodes.NO_ERROR && consumedPackage.Length == responseSymbolSize)
                {
                    RX_Count++;
                    NumBytesReceived += consumedPackage.Length;

                    // Extract the target response
                    var targetResponse = this._probeProtocol.ExtractDataFromResponse((int)symSize, consumedPackage);

                    // Add the new values to the original Symbol Packet Result
                    originalSymbolPacketResult.AddRange(targetResponse);
                    return;
                }

                // On a failure, this uses the Win32 last error rather than the result returned by
                // RequestForPacket.
                throw new USBDeviceException(GetLastError());
            }
        }

        /// <summary>
        /// Enable the USB communications and settings some of
        /// the main parameters
        /// </summary>
        private bool OpenDevice()
        {
            // Obtain a device handle.
            CommonUSBProperties.DeviceHandle = ProbeDevice.GetDeviceHandle(DevicePath);

            // If the handle is valid, then get the USB device interfaces
            if (!CommonUSBProperties.DeviceHandle.IsInvalid)
            {
                // The same TimeOut value is handed to WinUSB as the pipe timeout, so it also acts
                // as a millisecond limit per transfer here.
                var result = ProbeDevice.InitializeDevice(CommonUSBProperties.DeviceHandle, ref CommonUSBProperties.WinUsbHandle, ref CommonUSBProperties.MyDeviceInfo, this.TimeOut);
                if (result)
                {
                    // The connected path is recorded only after WinUSB initialization succeeds.
                    this.Settings.ProbeDeviceConnectedPathName = this.DevicePath;
                }

                return result;
            }
            return false;
        }

        /// <summary>
        /// Close the USB communications
        /// </summary>
        private void ProbeDeviceShutdown()
        {
            // Close the open handles and reset the WinUSB handle.
            ProbeDevice.CloseDeviceHandle(CommonUSBProperties.DeviceHandle, CommonUSBProperties.WinUsbHandle);
            // The WinUSB handle is replaced with a new empty handle after closing, so a later
            // OpenDevice starts from a fresh handle.
            CommonUSBProperties.WinUsbHandle = new WinUsbCommunications.SafeWinUsbHandle();
        }

        /// <summary>
        /// Handle a usb device exception
        /// </summary>
        /// <param name="usbDeviceException">The usb exception to convert</param>
        /// <returns>Returns a new probe communication exception instance</returns>
        private ProbeCommunicationException HandleUsbDeviceException(USBDeviceException usbDeviceException)
        {
            var newException = new ProbeCommunicationException
            {
                OriginalException = usbDeviceException,
                InterfaceType = Infrastructure.Model.Definitions.InterfaceType.USB
            };

            var errorCode = usbDeviceException.ErrorCode;
            newException.ErrorCodeForUsbInterface = errorCode;

            // Win32Exception turns the numeric code into the system message text used as the user
            // hint.
            var errorHint = new Win32Exception((int)errorCode).Message;
            newException.ExceptionErrorHint = errorHint;

            return newException;
        }

        #region USB Implementations

        /// <summary>
        /// Response to a given packet given
        /// </summary>
        /// <param name="packet">Packet to send</param>
        /// <param name="result">Result of the operation</param>
        /// <param name="expectedResultSize">Expected Result size of the operation</param>
        /// <returns>USB Error Result</returns>
        private ProbeCommunicationException.USB_ErrorCodes RequestForPacket(byte[] packet, out byte[] result, int expectedResultSize)
        {
            // The packet goes out as three separate bulk writes in this order: 4 delimiter bytes,
            // 2 length bytes, then the payload. Each write must succeed before the next one is
            // attempted.
            var packetStartDelimiters = this.GetStartDelimiters(packet);
            var packetLength = this.GetDataLength(packet);
            var restOfPacket = this.GetRestData(packet);

            // Send start delimiters
            int transferredOut;
            var writeResult = this.WriteToUSBDevice(packetStartDelimiters, out transferredOut);

            if (writeResult == ProbeCommunicationException.USB_ErrorCodes.NO_ERROR)
            {
                // Send packet length
                var packetLengthResult = this.WriteToUSBDevice(packetLength, out transferredOut);
                if (packetLengthResult == ProbeCommunicationException.USB_ErrorCodes.NO_ERROR)
                {
                    // Send PROBE_COM Packet data
                    var restOfPacketResult = this.WriteToUSBDevice(restOfPacket, out transferredOut);
                    if (restOfPacketResult == ProbeCommunicationException.USB_ErrorCodes.NO_ERROR)
                    {
                        // A single bulk read is made into a buffer of expectedResultSize bytes.
                        // Callers compare the trimmed length with the size they expect to detect
                        // short replies.
                        var readBuffer = new byte[expectedResultSize];
                        var readResult = this.ReadFromUSBDevice(readBuffer, out transferredOut);

                        if (readResult == ProbeCommunicationException.USB_ErrorCodes.NO_ERROR)
                        {
                            result = this.PrepareResponsePackage(readBuffer, transferredOut);
                            return readResult;
                        }
                        
                        // On any failure the result is an empty array rather than null, so callers
                        // can read its Length safely.
                        result = new byte[0];
                        return readResult;
                    }

                    result = new byte[0];
                    return restOfPacketResult;
                }

                result = new byte[0];
                return packetLengthResult;
            }

            result = new byte[0];
            return writeResult;
        }

        private byte[] PrepareResponsePackage(byte[] readBuffer, int uiTransmitted)
        {
            // Put the correct number of bytes received in the buffer
            var response = new byte[uiTransmitted];
            // Only the bytes actually transferred are kept, so a short reply yields a shorter
            // array.
            Array.Copy(readBuffer, response, uiTransmitted);

            return response;
        }

        /// <summary>
        /// Gets the start delimiters, the first 4 bytes of a packet.
        /// </summary>
        /// <param name="packet">The target packet.</param>
        /// <returns>An array of bytes containing the start delimiters</returns>
        private byte[] GetStartDelimiters(byte[] packet)
        {
            // The packet must be at least 6 bytes long, or these indexes and the ones in
            // GetDataLength throw.
            var startDelimiters = new byte[4];

            startDelimiters[0] = packet[0];
            startDelimiters[1] = packet[1];
            startDelimiters[2] = packet[2];
            startDelimiters[3] = packet[3];

            return startDelimiters;
        }

        /// <summary>
        /// Gets the length of data defined in the packet header, the 2 bytes after the 4 first bytes.
        /// </summary>
        /// <param name="packet">The target packet.</param>
        /// <returns>An array of bytes containing the length data</returns>
        private byte[] GetDataLength(byte[] packet)
        {
            var dataLength = new byte[2];
            
            dataLength[0] = packet[4];
            dataLength[1] = packet[5];

            return dataLength;
        }

        /// <summary>
        /// Gets the rest of the packet, everything that is not the 4 delimiters and the length of the data
        /// </summary>
        /// <param name="packet">The target packet.</param>
        /// <returns>An array of bytes containing the rest of the package</returns>
        private byte[] GetRestData(byte[] packet)
        {
            var restOfPackageIndex = 6;
            // For a packet of exactly 6 bytes this yields an empty payload array.
            var restOfPackageLength = packet.Length - restOfPackageIndex;
            var restOfPackageData = new byte[restOfPackageLength];

            for (var i = 0; i < restOfPackageLength; i++)
            {
                restOfPackageData[i] = packet[restOfPackageIndex];
                restOfPackageIndex++;
            }

            return restOfPackageData;
        }

        /// <summary>
        /// Receives the specified amount of data from an endpoint via a bulk transfer
        /// </summary>
        /// <param name="readBuffer">A buffer that receives the data read via bulk transfer.</param>
        /// <param name="bytesTransferred">Total number of bytes actually read.</param>
        /// <returns>Usb Error Codes</returns>
        private ProbeCommunicationException.USB_ErrorCodes ReadFromUSBDevice(byte[] readBuffer, out int bytesTransferred)
        {
            bytesTransferred = 0;
            uint xfred = 0;
            var bytesToRead = (uint)readBuffer.Length;
            var result = false;

            this.ProbeDevice.ReceiveDataViaBulkTransfer(CommonUSBProperties.WinUsbHandle, CommonUSBProperties.MyDeviceInfo, bytesToRead, ref readBuffer, ref xfred, ref result);

            if (result)
            {
                bytesTransferred = (int)xfred;
                return ProbeCommunicationException.USB_ErrorCodes.NO_ERROR;
            }

            // On failure, the error code is the last Win32 error left by the WinUSB call.
            return this.GetLastError();
        }

        /// <summary>
        /// Sends the specified amount of data to an endpoint via a bulk transfer
        /// </summary>
        /// <param name="packet">The Packet to be transferred to the specified endpoint.</param>
        /// <param name="bytesTransferred">Number of bytes transferred</param>
        /// <returns>Usb Error Codes</returns>
        private ProbeCommunicationException.USB_ErrorCodes WriteToUSBDevice(byte[] packet, out int bytesTransferred)
        {
            bytesTransferred = 0;
            var writeSize = (uint)packet.Length;
            var result = false;
            uint actualBytesWritten = 0;

            this.ProbeDevice.SendDataViaBulkTransfer(CommonUSBProperties.WinUsbHandle, CommonUSBProperties.MyDeviceInfo, writeSize, packet, ref actualBytesWritten, ref result);

            if (result)
            {
                bytesTransferred = (int)actualBytesWritten;
                return ProbeCommunicationException.USB_ErrorCodes.NO_ERROR;
            }

            return this.GetLastError();
        }

        /// <summary>
        /// Gets the last error.
        /// </summary>
        /// <returns>USB Error Codes</returns>
        private ProbeCommunicationException.USB_ErrorCodes GetLastError()
        {
            // GetLastWin32Error only holds a meaningful value if the preceding P/Invoke set it and
            // no other call has run since.
            return (ProbeCommunicationException.USB_ErrorCodes)Marshal.GetLastWin32Error();
        } 
        #endregion

    }
}
