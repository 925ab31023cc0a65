/*
 * Talks to a probe target over a serial port. SetSettings stores the line settings and builds an
 * error-suppression timer. OpenTarget opens the port and queries the target's protocol version,
 * buffer sizes and endianness. Read and Write then exchange packets built by ProbeProtocol, each
 * through SendAndReceiveData, which clears the port buffers, writes a request and waits for a
 * reply of known length. Reads larger than the target's transmit buffer are split into chunks and
 * joined again. Port errors are either wrapped and thrown or, while safe mode is on, swallowed
 * until the timer ends safe mode; timeouts in Read, up to a configured count, close and reopen the
 * port instead.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using Caltalix.Ucprobe.Common;
using static Caltalix.Ucprobe.Common.Settings.AppSettings;
using Caltalix.Ucprobe.Common.Settings.Application;
using Caltalix.Ucprobe.Common.Settings.Interfaces;
using Caltalix.Ucprobe.Common.Settings.Target;
using Caltalix.Ucprobe.Communication.Common;
using Caltalix.Ucprobe.Infrastructure.Exception.Communication;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using Caltalix.Ucprobe.Symbols.Common.Update;
using System.Threading;
using System.Windows.Threading;
using System.Windows;

namespace Caltalix.Ucprobe.Communication.PhysicalTarget.ProbeProtocol.RS232
{
    [CLSCompliant(false)]
    public class RS232Target : Target
    {
        private const Int32 SafeModeExitTimeOutInMinutes = 1;
        /// <summary>
        /// Replaced by OpenTarget and on every reconnect; volatile makes each read of the field see
        /// the newest port object across threads.
        /// </summary>
        private volatile SerialPort _serialPort;

        private string Port
        {
            get; set;
        }

        private Int32 BaudRate
        {
            get; set;
        }

        /// <summary>
        /// Not a time span: the number of consecutive read timeouts that Read answers by
        /// reconnecting before it throws, compared with _timeOutOcurred.
        /// </summary>
        public Int32 TimeOut
        {
            get;
            set;
        }

        /// <summary>
        /// While true, the catch blocks in this class swallow port errors instead of throwing them.
        /// InitTimer sets it from the error-time setting and Timer_Tick clears it.
        /// </summary>
        public Boolean IsRunningInSafeMode
        {
            get;
            set;
        }

        private RS232Settings Settings
        {
            get; set;
        }

        public int CurrentDataBits
        {
            get;
            private set;
        }

        public StopBits CurrentStopBits
        {
            get;
            private set;
        }

        public Handshake CurrentHandShake
        {
            get;
            private set;
        }

        public Parity CurrentParity
        {
            get;
            private set;
        }

        public Boolean IsDtrEnabled
        {
            get;
            private set;
        }

        public Boolean IsRtsEnabled
        {
            get;
            private set;
        }

        /// <summary>
        /// Passed to every packet and query builder except the version query, which is always built
        /// with a checksum.
        /// </summary>
        Boolean IsCheckSumEnabled
        {
            get; set;
        }

        /// <summary>
        /// Resets per-connection state: a new ProbeProtocol, zeroed buffer sizes and counters, and
        /// communication blocked until OpenTarget succeeds. It also clears IsRunningInSafeMode, so
        /// it must run before SetSettings, whose InitTimer sets that flag; in the other order the
        /// safe-mode setting is lost.
        /// </summary>
        public override void InitTarget()
        {
            base.InitTarget();

            _allowCommunication = false;
            _timeOutOcurred = 0;

            _probeProtocol = new ProbeProtocol();

            // The buffer sizes stay zero until OpenTarget's queries fill them, and Read uses
            // TX_BufferSize to decide whether a symbol must be split.
            RX_BufferSize = 0;
            TX_BufferSize = 0;
            RX_Count = 0;
            TX_Count = 0;

            // Set by SerialPort_DataReceived and reset after each exchange in SendAndReceiveData.
            dataReceivedEvent = new AutoResetEvent(false);
            isFirstTime = true;
            IsRunningInSafeMode = false;
        }
        AutoResetEvent dataReceivedEvent;

        public override void SetSettings(ISettings connectionSettings, EndiannessMode endianMode, StatisticsMode statsMode)
        {

            // Only RS232Settings are taken; any other settings object leaves this target unchanged
            // and creates no timer.
            if(connectionSettings is RS232Settings)
            {
                var settings = connectionSettings as RS232Settings;
                this.Settings = settings;
                this.Port = settings.COMPort;
                // A custom baud rate replaces the listed one when Is_CustomBaudRate is set.
                this.BaudRate = (settings.Is_CustomBaudRate) ? settings.CustomBaudRate : settings.BaudRate;
                this.EndianMode = endianMode;
                this.StatisticsMode = statsMode;
                this.IsCheckSumEnabled = settings.IsCheckSum_Enabled;
                // With the timeout option off the limit becomes Int32.MaxValue, which the
                // consecutive-timeout count does not reach in practice, so every timeout leads to
                // a reconnect.
                this.TimeOut = (settings.IsTimeOutEnabled) ? settings.TimeOutValue : Int32.MaxValue;
                this.CurrentDataBits = settings.CurrentDataBits;
                this.CurrentStopBits = settings.CurrentStopBits;
                this.CurrentHandShake = settings.CurrentHandShake;
                this.CurrentParity = settings.CurrentParity;
                this.IsDtrEnabled = settings.IsDtrEnabled;
                this.IsRtsEnabled = settings.IsRtsEnabled;

                // SerialPort does not accept StopBits.None, so None is replaced by One here and
                // written back to the settings object too.
                if (this.CurrentStopBits.Equals(StopBits.None))
                {
                    this.CurrentStopBits = StopBits.One;
                    settings.CurrentStopBits = StopBits.One;
                }
                // Picks the error-time entry at ErrorTimeIndex. The catch blocks throughout this
                // class call timer.Start, so this must have run before OpenTarget, Read or Write
                // meets an error.
                InitTimer(settings.ErrorTimeDefinitions[settings.ErrorTimeIndex]);
            }
        }

        /// <summary>
        /// DispatcherTimer raises Tick on the dispatcher of the thread that created it, so safe
        /// mode ends only if that thread runs a dispatcher loop.
        /// </summary>
        private DispatcherTimer timer;

        /// <summary>
        /// Reads one symbol with a single request when it fits in the target's transmit buffer,
        /// otherwise in chunks. Returns false with a null update when communication is blocked,
        /// when the reply length differs, or when an error is swallowed in safe mode.
        /// </summary>
        public override Boolean Read(ProbeSymbol symbol, out SymbolUpdate symbolUpdate)
        {
            if (_allowCommunication)
            {
                var symAddr = symbol.MemoryAddress;
                var symSize = symbol.SizeInBytes2;

                try
                {
                    var readPacket = _probeProtocol.CreateReadPacket(symAddr, symSize, IsCheckSumEnabled);
                    // Request overhead plus read-response overhead; the expected reply adds the
                    // symbol's own bytes. Example: an overhead of 8 and a 4-byte symbol expect a
                    // 12-byte reply.
                    var minPacketSize2Receive = (_probeProtocol.CalcPacketOverheadInBytes() + _probeProtocol.CalcPacketOverheadInBytesInReadResponse());
                    var minPacketSize2Receive2 = minPacketSize2Receive + symSize;

                    // Data room per reply is the transmit buffer less the overhead. Example:
                    // TX_BufferSize 64 with overhead 8 gives 56, so a 20-byte symbol goes in one
                    // request and a 130-byte symbol is split.
                    var maxDataSize = TX_BufferSize - minPacketSize2Receive;
                    if (maxDataSize >= symSize)
                    {
                        // Sent counters move before the exchange, so a failed request still counts
                        // as sent, while the received counters move only on a full reply.
                        NumBytesSent += readPacket.Length;
                        NumSymbolsSent++;
                        TX_Count++;

                        var rawData = SendAndReceiveData(readPacket, minPacketSize2Receive2);
                        if (rawData.Length == minPacketSize2Receive2)
                        {
                            NumBytesReceived += rawData.Length;
                            RX_Count++;

                            var data = _probeProtocol.ExtractDataFromResponse(symSize, rawData);
                            var update = Common.Common.CreateSymbolUpdate(symbol, data, 0);
                            symbolUpdate = update;

                            // A full reply clears the consecutive-timeout count, so TimeOut limits
                            // timeouts in a row, not in total.
                            _timeOutOcurred = 0;

                            // The first good single-request read after InitTarget or a reconnect
                            // shows Running in the status bar.
                            if (isFirstTime)
                            {
                                isFirstTime = false;
                                SetStatusBarMessage(MessagePosition.StatusBarHardware, "Running", false);
                            }
                            return true;
                        }
                        else
                        {
                            symbolUpdate = null;
                            return false; //Perform this return here, because, all bytes are required to be read
                        }
                    }
                    else
                    {
                        // Timeouts inside the chunked read leave it already wrapped with the
                        // CONNECTION_TIMED_OUT code, so the ProbeCommunicationException handler
                        // below counts them like raw timeouts.
                        return ReadSymbolWhenIsTooLargeForTXBuffer(
                            symbol,
                            maxDataSize,
                            symSize,
                            out symbolUpdate);
                    }
                }
                catch (ProbeCommunicationException probeCommunication)
                {
                    // Outside safe mode a wrapped timeout follows the retry rule, and any other
                    // code is rebuilt from its OriginalException and thrown at once. In safe mode
                    // the timer is started and Read falls through to return false.
                    if (!IsRunningInSafeMode)
                    {
                        if (probeCommunication.ErrorCodeForRS232Interface == ProbeCommunicationException.RS232_ErrorCodes.CONNECTION_TIMED_OUT)
                        {
                            _timeOutOcurred++;
                            // Example: with TimeOut 3, the first three timeouts in a row reconnect
                            // and the fourth is thrown.
                            if (_timeOutOcurred <= TimeOut)
                            {
                                SetStatusBarMessage(MessagePosition.StatusBarHardware, "Reconnecting", false);
                                // If reopening fails outside safe mode, the exception passed here
                                // leaves Read as it is, without a new wrapper.
                                OnTimedOutOccured(probeCommunication);
                            }
                            else
                            {
                                var handledException = HandleSerialPortException(probeCommunication.OriginalException);
                                throw handledException;
                            }
                        }
                        else
                        {
                            var handledException = HandleSerialPortException(probeCommunication.OriginalException);
                            throw handledException;
                        }
                    }
                    else if (!timer.IsEnabled)
                    {
                        timer.Start();                        
                    }
                }
                catch(System.TimeoutException timeOut)
                {
                    // Raw timeouts from the port follow the same count-and-reconnect rule.
                    if (!IsRunningInSafeMode)
                    {
                        _timeOutOcurred++;
                        
                        if (_timeOutOcurred <= TimeOut)
                        {
                            SetStatusBarMessage(MessagePosition.StatusBarHardware, "Reconnecting", false);
                            OnTimedOutOccured(timeOut);
                        }
                        else
                        {
                            var handledException = HandleSerialPortException(timeOut);
                            throw handledException;
                        }
                    }
                    else if (!timer.IsEnabled)
                    {
                        timer.Start();
                    }
                }
                catch (UnauthorizedAccessException uaaEx)
                {
                    // The remaining port errors are never retried. Outside safe mode they are
                    // wrapped and thrown. In safe mode a running timer is left alone, so the
                    // suppression period counts from the first error, not the latest.
                    if (!IsRunningInSafeMode)
                    {
                        var handledException = HandleSerialPortException(uaaEx);
                        throw handledException;
                    }
                    else if (!timer.IsEnabled)
                    {
                        timer.Start();
                    }
                }
                catch (System.IO.IOException ioEx)
                {
                    if (!IsRunningInSafeMode)
                    {
                        var handledException = HandleSerialPortException(ioEx);
                        throw handledException;
                    }
                    else if (!timer.IsEnabled)
                    {
                        timer.Start();
                    }
                }
                catch (System.InvalidOperationException iOpEx)
                {
                    if (!IsRunningInSafeMode)
                    {
                        var handledException = HandleSerialPortException(iOpEx);
                        throw handledException;
                    }
                    else if (!timer.IsEnabled)
                    {
                        timer.Start();
                    }
                }
            }
            // Reached when communication is blocked or after a swallowed error.
            symbolUpdate = null;
            return false;
        }

        /// <summary>
        /// Chooses how long errors stay suppressed. The Disabled unit turns safe mode off at once,
        /// and every other unit turns it on.
        /// </summary>
        private void InitTimer(Caltalix.Ucprobe.Common.Settings.ErrorTime error)
        {
            // Each unit sets both the safe-mode flag and the interval; error.Value is used only
            // for Seconds and Minutes.
            switch (error.Units)
            {
                // With safe mode off, the catch blocks throw instead of starting this timer.
                case Caltalix.Ucprobe.Common.Settings.ErrorTime.ErrorTimeUnits.Disabled:
                    IsRunningInSafeMode = false;
                    // For Disabled the interval is always one minute, whatever error.Value holds.
                    timer = new DispatcherTimer
                    {                     
                        Interval = new TimeSpan(0,0, 1, 0, 0)
                    };
                break;
                case Caltalix.Ucprobe.Common.Settings.ErrorTime.ErrorTimeUnits.Seconds:
                    IsRunningInSafeMode = true;
                    // Example: Value 30 keeps errors suppressed for 30 seconds after the first
                    // one.
                    timer = new DispatcherTimer
                    {
                        Interval = new TimeSpan(0, 0, 0, error.Value, 0)
                    };
                break;
                case Caltalix.Ucprobe.Common.Settings.ErrorTime.ErrorTimeUnits.Minutes:
                    IsRunningInSafeMode = true;
                    // Value is read as minutes here, so Value 2 suppresses errors for two minutes.
                    timer = new DispatcherTimer
                    {
                        Interval = new TimeSpan(0, 0, error.Value, 0, 0)
                    };
                break;
                case Caltalix.Ucprobe.Common.Settings.ErrorTime.ErrorTimeUnits.Forever:
                    // Errors are swallowed for a day after the first one, then thrown.
                    IsRunningInSafeMode = true;
                    // For Forever the interval is always one day, whatever error.Value holds.
                    timer = new DispatcherTimer
                    {
                        Interval = new TimeSpan(1,0,0,0,0)
                    };
                break;
                // Any other unit gives a one-minute suppression with safe mode on.
                default:
                    IsRunningInSafeMode = true;
                        timer = new DispatcherTimer
                        {
                            Interval = new TimeSpan(0, 0, 1, 0, 0)
                        };
                    break;
            }
            
            // Each InitTimer call builds a new timer, so the handler is attached only to that
            // timer.
            timer.Tick += new EventHandler(Timer_Tick);
        }

        /// <summary>
        /// Ends safe mode and stops the timer, so the next error is thrown rather than swallowed.
        /// Within this class, only another InitTimer call turns safe mode back on.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            IsRunningInSafeMode = false;
            timer.Stop();
        }

        /// <summary>
        /// Every call returns false with a null list.
        /// </summary>
        public override Boolean Read(IList<ProbeSymbol> symbols, out List<SymbolUpdate> symbolUpdates)
        {
            symbolUpdates = null;
            return false;
        }

        /// <summary>
        /// Sends one write request and waits for a reply of protocol overhead only. The reply's
        /// content is not examined, so the arrival of that many bytes counts as success. Unlike
        /// Read, Write does not check _allowCommunication.
        /// </summary>
        public override Boolean Write(ProbeSymbol symbol)
        {
            var data = symbol.WritableValue;
            var symAddr = symbol.MemoryAddress;
            var symSize = symbol.SizeInBytes2;
            var minPacketSize2Receive = (_probeProtocol.CalcPacketOverheadInBytes() + _probeProtocol.CalcPacketOverheadInBytesInReadResponse());

            // For big-endian targets the bytes of the array taken from WritableValue are reversed
            // in place before packing.
            if (EndianMode == EndiannessMode.BigEndian) { Array.Reverse(data, 0, data.Length); }

            try
            {
                var writePacket = _probeProtocol.CreateWritePacket(symAddr, symSize, data, IsCheckSumEnabled);

                TX_Count++;

                SendAndReceiveData(writePacket, minPacketSize2Receive);

                RX_Count++;

                return true;
            }
            catch(System.TimeoutException timeOut)
            {
                if (!IsRunningInSafeMode)
                {
                    var handledException = HandleSerialPortException(timeOut);
                    throw handledException;
                }
                else if (!timer.IsEnabled)
                {
                    timer.Start();
                }
            }
            catch (UnauthorizedAccessException uaaEx)
            {
                if (!IsRunningInSafeMode)
                {
                    var handledException = HandleSerialPortException(uaaEx);
                    throw handledException;
                }
                else if (!timer.IsEnabled)
                {
                    timer.Start();
                }
            }
            catch (System.IO.IOException ioEx)
            {
                if (!IsRunningInSafeMode)
                {
                    var handledException = HandleSerialPortException(ioEx);
                    throw handledException;
                }
                else if (!timer.IsEnabled)
                {
                    timer.Start();
                }
            }
            catch (System.InvalidOperationException iOpEx)
            {
                if (!IsRunningInSafeMode)
                {
                    var handledException = HandleSerialPortException(iOpEx);
                    throw handledException;
                }
                else if (!timer.IsEnabled)
                {
                    timer.Start();
                }
            }
            catch (ProbeCommunicationException probeCommEx)
            {
                // Errors already wrapped pass through without a second wrapper.
                throw probeCommEx;
            }

            return false;
        }

        /// <summary>
        /// Creates and opens the port with the stored line settings, then runs the start-up queries
        /// in order: version, open check, receive size, transmit size and endianness. The
        /// &amp;&amp; chain stops at the first false, leaving later values as InitTarget set them.
        /// </summary>
        public override Boolean OpenTarget(out CommCapabilities capabilities)
        {
            capabilities = new CommCapabilities(Settings.GetSettingsType());
            try
            {
                _serialPort = new SerialPort
                {
                    PortName = Port,
                    BaudRate = BaudRate
                };

                // Removing before adding keeps each handler attached once to this port object.
                _serialPort.DataReceived -= SerialPort_DataReceived;
                _serialPort.DataReceived += SerialPort_DataReceived;

                _serialPort.ErrorReceived -= SerialPort_OnErrorReceived;
                _serialPort.ErrorReceived += SerialPort_OnErrorReceived;

                _serialPort.DataBits = CurrentDataBits;

                _serialPort.StopBits = CurrentStopBits;

                _serialPort.Handshake = CurrentHandShake;

                _serialPort.Parity = CurrentParity;

                _serialPort.DtrEnable = IsDtrEnabled;

                _serialPort.RtsEnable = IsRtsEnabled;

                // The same ConnectionTimedOutInterval also bounds the byte wait in
                // SendAndReceiveData.
                _serialPort.ReadTimeout = ConnectionTimedOutInterval;
                _serialPort.WriteTimeout = ConnectionTimedOutInterval;

                _serialPort.Open();

                // The watcher is bound to this port object and is rebuilt whenever the port is
                // replaced.
                _portWatcher = new SerialPortWatcher(_serialPort);         
                    
                SetStatusBarMessage(MessagePosition.StatusBarDebugInterface, "RS-232 Device", false);

                // Set before the queries and left true even when one of them returns false.
                _allowCommunication = true;
                if (SetCommVersion())
                    return IsTargetOpened() && SetRXBufferSize() && SetTXBufferSize() && SetEndianness();
                else
                    return false;
            }
            catch (System.TimeoutException timeOut)
            {
                // Construction and open errors follow the class-wide rule: wrapped and thrown
                // outside safe mode, otherwise the timer starts and false is returned.
                if (!IsRunningInSafeMode)
                {
                    var handledException = HandleSerialPortException(timeOut);
                    throw handledException;
                }
                else if (!timer.IsEnabled)
                {
                    timer.Start();
                }
            }
            catch (UnauthorizedAccessException uaaEx)
            {
                if (!IsRunningInSafeMode)
                {
                    var handledException = HandleSerialPortException(uaaEx);
                    throw handledException;
                }
                else if (!timer.IsEnabled)
                {
                    timer.Start();
                }
            }
            catch (System.IO.IOException ioEx)
            {
                if (!IsRunningInSafeMode)
                {
                    var handledException = HandleSerialPortException(ioEx);
                    throw handledException;
                }
                else if (!timer.IsEnabled)
                {
                    timer.Start();
                }
            }
            catch (System.InvalidOperationException iOpEx)
            {
                if (!IsRunningInSafeMode)
                {
                    var handledException = HandleSerialPortException(iOpEx);
                    throw handledException;
                }
                else if (!timer.IsEnabled)
                {
                    timer.Start();
                }
            }
            catch (ProbeCommunicationException probeCommEx)
            {
                throw probeCommEx;
            }

            return false;
        }

        public override Boolean IsTargetOpened()
        {
            return _serialPort.IsOpen;
        }

        /// <summary>
        /// Blocks Read first, then discards pending bytes in both directions, closes and disposes
        /// the port. A null or already closed port still gives true; false comes only from an error
        /// swallowed in safe mode.
        /// </summary>
        public override Boolean CloseTarget()
        {
            try
            {
                _allowCommunication = false;
                if (_serialPort != null && _serialPort.IsOpen)
                {
                    _serialPort.DiscardOutBuffer();
                    _serialPort.DiscardInBuffer();
                    _serialPort.Close();
                    _serialPort.Dispose();
                }

                return true;
            }
            catch (System.TimeoutException timeOut)
            {
                if (!IsRunningInSafeMode)
                {
                    var handledException = HandleSerialPortException(timeOut);
                    throw handledException;
                }
                else if (!timer.IsEnabled)
                {
                    timer.Start();
                }
            }
            catch (UnauthorizedAccessException uaaEx)
            {
                if (!IsRunningInSafeMode)
                {
                    var handledException = HandleSerialPortException(uaaEx);
                    throw handledException;
                }
                else if (!timer.IsEnabled)
                {
                    timer.Start();
                }
            }
            catch (System.IO.IOException ioEx)
            {
                if (!IsRunningInSafeMode)
                {
                    var handledException = HandleSerialPortException(ioEx);
                    throw handledException;
                }
                else if (!timer.IsEnabled)
                {
                    timer.Start();
                }
            }
            catch (System.InvalidOperationException iOpEx)
            {
                if (!IsRunningInSafeMode)
                {
                    var handledException = HandleSerialPortException(iOpEx);
                    throw handledException;
                }
                else if (!timer.IsEnabled)
                {
                    timer.Start();
                }
            }
            catch (ProbeCommunicationException probeCommEx)
            {
                throw probeCommEx;
            }

            return false;
        }

        public override void ResetTarget()
        {
        }

        /// <summary>
        /// Reads a symbol too large for one reply as full chunks of spaceAvailable bytes at rising
        /// addresses, then reads the remainder and joins the data. A scratch ProbeSymbol carries
        /// the moving chunk address. It counts as one symbol sent, however many requests it takes.
        /// </summary>
        private Boolean ReadSymbolWhenIsTooLargeForTXBuffer(ProbeSymbol originalSymbol, Double spaceAvailable, Double spaceRequested, out SymbolUpdate symbolUpdate)
        {
            if (_allowCommunication)
            {
                try
                {
                    var originalSymbolPacketResult = new List<Byte>();
                    var symbol = new ProbeSymbol(SymbolsDefinitions.SymbolType.PosFloat32Bits)
                    {
                        MemoryAddressInHex = originalSymbol.MemoryAddressInHex,
                    };
                    // Counts only the full chunks. The remainder is read separately by
                    // CheckForPendingBytesInSplittedSymbols.
                    var splitsCount = Math.Floor(spaceRequested / spaceAvailable);
                    var numSpittedSymbolsSent = 0;
                    NumSymbolsSent++;
                    var minPacketSize2Receive = (_probeProtocol.CalcPacketOverheadInBytes() + _probeProtocol.CalcPacketOverheadInBytesInReadResponse());
                    for (var i = 0; i < splitsCount; i++)
                    {
                        if ((i * spaceAvailable) <= spaceRequested)
                        {
                            // Chunk i starts i × spaceAvailable bytes past the symbol's address;
                            // with 56-byte chunks the addresses are base, then base + 56.
                            symbol.TempMemoryAddressAsInt = originalSymbol.MemoryAddress + (UInt32)(i * spaceAvailable);
                            var tempMemoryAddress = symbol.TempMemoryAddressAsInt;
                            var spaceTemp = spaceAvailable;
                            var readPacket = _probeProtocol.CreateReadPacket(tempMemoryAddress, (Int32)spaceTemp, IsCheckSumEnabled);
                            // The sizes arrive as Double and are cast to Int32 for the packet and
                            // the expected reply length.
                            var minPacketSize2Receiver = minPacketSize2Receive + spaceTemp;

                            NumBytesSent += readPacket.Length;
                            TX_Count++;                           

                            var rawData = SendAndReceiveData(readPacket, (Int32)minPacketSize2Receiver);
                            // A short chunk reply is skipped here; the size check below then fails
                            // the read.
                            if (rawData.Length == minPacketSize2Receiver)
                            {
                                NumBytesReceived += rawData.Length;
                                RX_Count++;

                                var data = _probeProtocol.ExtractDataFromResponse((Int32)spaceTemp, rawData);
                                originalSymbolPacketResult.AddRange(data);
                                numSpittedSymbolsSent++;
                            }
                        }
                    }
                    // With 130 bytes requested and 56 available, two chunks give 112 bytes and the
                    // remainder call adds 18, matching the 130 checked below.
                    CheckForPendingBytesInSplittedSymbols(originalSymbol, spaceAvailable, spaceRequested, originalSymbolPacketResult, numSpittedSymbolsSent);
                    // A dropped chunk fails the read, so no value shorter than the symbol is passed on.
                    if (originalSymbolPacketResult.Count != (Int32)spaceRequested)
                    {
                        symbolUpdate = null;
                        return false;
                    }

                    var update = Common.Common.CreateSymbolUpdate(originalSymbol, originalSymbolPacketResult.ToArray(), 0);
                    symbolUpdate = update;

                    // Clears the consecutive-timeout count, as a single-request read does.
                    _timeOutOcurred = 0;

                    return true;
                }
                catch (System.TimeoutException timeOut)
                {
                    // Errors here are wrapped before they leave, so Read's
                    // ProbeCommunicationException handler sees them; in safe mode this method
                    // returns false instead.
                    if (!IsRunningInSafeMode)
                    {
                        var handledException = HandleSerialPortException(timeOut);
                        throw handledException;
                    }
                    else if (!timer.IsEnabled)
                    {
                        timer.Start();
                    }
                }
                catch (UnauthorizedAccessException uaaEx)
                {
                    if (!IsRunningInSafeMode)
                    {
                        var handledException = HandleSerialPortException(uaaEx);
                        throw handledException;
                    }
                    else if (!timer.IsEnabled)
                    {
                        timer.Start();
                    }
                }
                catch (System.IO.IOException ioEx)
                {
                    if (!IsRunningInSafeMode)
                    {
                        var handledException = HandleSerialPortException(ioEx);
                        throw handledException;
                    }
                    else if (!timer.IsEnabled)
                    {
                        timer.Start();
                    }
                }
                catch (System.InvalidOperationException iOpEx)
                {
                    if (!IsRunningInSafeMode)
                    {
                        var handledException = HandleSerialPortException(iOpEx);
                        throw handledException;
                    }
                    else if (!timer.IsEnabled)
                    {
                        timer.Start();
                    }
                }
                catch (ProbeCommunicationException probeCommEx)
                {
                    throw probeCommEx;
                }
            }
            symbolUpdate = null;
            return false;
        }

        /// <summary>
        /// Reads the bytes left after the full chunks, if any, and appends them to the collected
        /// data. The remainder's address uses the number of chunks actually received, which equals
        /// the full-chunk count when none was dropped.
        /// </summary>
        private void CheckForPendingBytesInSplittedSymbols(ProbeSymbol originalSymbol, Double spaceAvailable, Double spaceRequested, List<Byte> originalSymbolPacketResult, Int32 splitsCount)
        {
            // Example: 130 % 56 gives 18, while an exact multiple such as 112 gives 0 and sends
            // nothing.
            var spacePending = spaceRequested % spaceAvailable;
            if ((Int32)spacePending != 0)
            {
                var minPacketSize2Receive = (_probeProtocol.CalcPacketOverheadInBytes() + _probeProtocol.CalcPacketOverheadInBytesInReadResponse());
                var tempMemoryAddress = originalSymbol.MemoryAddress + (UInt32)(spaceAvailable * splitsCount);
                var spaceTemp = spacePending;
                var readPacket = _probeProtocol.CreateReadPacket(tempMemoryAddress, (Int32)spaceTemp, IsCheckSumEnabled);
                var minPacketSize2Receiver = minPacketSize2Receive + spaceTemp;

                NumBytesSent += readPacket.Length;
                TX_Count++;              

                var rawData = SendAndReceiveData(readPacket, (Int32)minPacketSize2Receiver);
                // A reply of another length appends nothing, which leaves the total below the
                // requested size.
                if (rawData.Length == minPacketSize2Receiver)
                {
                    RX_Count++;
                    NumBytesReceived += rawData.Length;
                    var data = _probeProtocol.ExtractDataFromResponse((Int32)spaceTemp, rawData);
                    originalSymbolPacketResult.AddRange(data);
                }
            }
        }

        /// <summary>
        /// Asks for the protocol version and stores it in Probe_Comm_Version. Each start-up query
        /// expects a reply of the overhead plus the fixed QueryResponseSize.
        /// </summary>
        private Boolean SetCommVersion()
        {
            try
            {
                var packet = _probeProtocol.CreateQuery(ProbeProtocol.QueryType.PROBE_COM_QUERY_VERSION, true);
                var minPacketSize2Receiver = _probeProtocol.CalcPacketOverheadInBytes() + _probeProtocol.CalcPacketOverheadInBytesInReadResponse() + ProbeProtocol.QueryResponseSize;

                TX_Count++;

                var rawData = SendAndReceiveData(packet, minPacketSize2Receiver);
                RX_Count++;
                Probe_Comm_Version = _probeProtocol.ExtractDataFromQueryResponse(ProbeProtocol.QueryType.PROBE_COM_QUERY_VERSION, rawData);

                return true;
            }
            catch (System.TimeoutException timeOut)
            {
                if (!IsRunningInSafeMode)
                {
                    var handledException = HandleSerialPortException(timeOut);
                    throw handledException;
                }
                else if (!timer.IsEnabled)
                {
                    timer.Start();
                }
            }
            catch (UnauthorizedAccessException uaaEx)
            {
                if (!IsRunningInSafeMode)
                {
                    var handledException = HandleSerialPortException(uaaEx);
                    throw handledException;
                }
                else if (!timer.IsEnabled)
                {
                    timer.Start();
                }
            }
            catch (System.IO.IOException ioEx)
            {
                if (!IsRunningInSafeMode)
                {
                    var handledException = HandleSerialPortException(ioEx);
                    throw handledException;
                }
                else if (!timer.IsEnabled)
                {
                    timer.Start();
                }
            }
            catch (System.InvalidOperationException iOpEx)
            {
                if (!IsRunningInSafeMode)
                {
                    var handledException = HandleSerialPortException(iOpEx);
                    throw handledException;
                }
                else if (!timer.IsEnabled)
                {
                    timer.Start();
                }
            }
            catch (ProbeCommunicationException probeCommEx)
            {
                throw probeCommEx;
            }

            return false;
        }

        /// <summary>
        /// Stores the receive buffer size reported by the target in RX_BufferSize.
        /// </summary>
        private Boolean SetRXBufferSize()
        {
            try
            {
                var packet = _probeProtocol.CreateQuery(ProbeProtocol.QueryType.PROBE_COM_QUERY_MAX_RX_SIZE, IsCheckSumEnabled);
                var minPacketSize2Receiver = _probeProtocol.CalcPacketOverheadInBytes() + _probeProtocol.CalcPacketOverheadInBytesInReadResponse() + ProbeProtocol.QueryResponseSize;              

                TX_Count++;

                var rawData = SendAndReceiveData(packet, minPacketSize2Receiver);
                RX_Count++;
                RX_BufferSize = _probeProtocol.ExtractDataFromQueryResponse(ProbeProtocol.QueryType.PROBE_COM_QUERY_MAX_RX_SIZE, rawData);

                return true;
            }
            catch (System.TimeoutException timeOut)
            {
                if (!IsRunningInSafeMode)
                {
                    var handledException = HandleSerialPortException(timeOut);
                    throw handledException;
                }
                else if (!timer.IsEnabled)
                {
                    timer.Start();
                }
            }
            catch (UnauthorizedAccessException uaaEx)
            {
                if (!IsRunningInSafeMode)
                {
                    var handledException = HandleSerialPortException(uaaEx);
                    throw handledException;
                }
                else if (!timer.IsEnabled)
                {
                    timer.Start();
                }
            }
            catch (System.IO.IOException ioEx)
            {
                if (!IsRunningInSafeMode)
                {
                    var handledException = HandleSerialPortException(ioEx);
                    throw handledException;
                }
                else if (!timer.IsEnabled)
                {
                    timer.Start();
                }
            }
            catch (System.InvalidOperationException iOpEx)
            {
                if (!IsRunningInSafeMode)
                {
                    var handledException = HandleSerialPortException(iOpEx);
                    throw handledException;
                }
                else if (!timer.IsEnabled)
                {
                    timer.Start();
                }
            }
            catch (ProbeCommunicationException probeCommEx)
            {
                throw probeCommEx;
            }

            return false;
        }

        /// <summary>
        /// Stores the target's transmit buffer size, which sets the chunk size Read uses for large
        /// symbols.
        /// </summary>
        private Boolean SetTXBufferSize()
        {
            try
            {
                var packet = _probeProtocol.CreateQuery(ProbeProtocol.QueryType.PROBE_COM_QUERY_MAX_TX_SIZE, IsCheckSumEnabled);
                var minPacketSize2Receiver = _probeProtocol.CalcPacketOverheadInBytes() + _probeProtocol.CalcPacketOverheadInBytesInReadResponse() + ProbeProtocol.QueryResponseSize;

                TX_Count++;

                var rawData = SendAndReceiveData(packet, minPacketSize2Receiver);
                RX_Count++;
                TX_BufferSize = _probeProtocol.ExtractDataFromQueryResponse(ProbeProtocol.QueryType.PROBE_COM_QUERY_MAX_TX_SIZE, rawData);

                return true;
            }
            catch (System.TimeoutException timeOut)
            {
                if (!IsRunningInSafeMode)
                {
                    var handledException = HandleSerialPortException(timeOut);
                    throw handledException;
                }
                else if (!timer.IsEnabled)
                {
                    timer.Start();
                }
            }
            catch (UnauthorizedAccessException uaaEx)
            {
                if (!IsRunningInSafeMode)
                {
                    var handledException = HandleSerialPortException(uaaEx);
                    throw handledException;
                }
                else if (!timer.IsEnabled)
                {
                    timer.Start();
                }
            }
            catch (System.IO.IOException ioEx)
            {
                if (!IsRunningInSafeMode)
                {
                    var handledException = HandleSerialPortException(ioEx);
                    throw handledException;
                }
                else if (!timer.IsEnabled)
                {
                    timer.Start();
                }
            }
            catch (System.InvalidOperationException iOpEx)
            {
                if (!IsRunningInSafeMode)
                {
                    var handledException = HandleSerialPortException(iOpEx);
                    throw handledException;
                }
                else if (!timer.IsEnabled)
                {
                    timer.Start();
                }
            }
            catch (ProbeCommunicationException probeCommEx)
            {
                throw probeCommEx;
            }

            return false;

        }

        /// <summary>
        /// Queries the endianness test value and lets ProcessEndianness decide the result, which
        /// becomes OpenTarget's last condition.
        /// </summary>
        private Boolean SetEndianness()
        {
            try
            {
                var packet = _probeProtocol.CreateQuery(ProbeProtocol.QueryType.PROBE_COM_QUERY_ENDIANNESS_TEST, IsCheckSumEnabled);
                var minPacketSize2Receiver = _probeProtocol.CalcPacketOverheadInBytes() + _probeProtocol.CalcPacketOverheadInBytesInReadResponse() + ProbeProtocol.QueryResponseSize;

                TX_Count++;

                var rawData = SendAndReceiveData(packet, minPacketSize2Receiver);
                RX_Count++;
                var endianness = _probeProtocol.ExtractDataFromQueryResponse(ProbeProtocol.QueryType.PROBE_COM_QUERY_MAX_TX_SIZE, rawData);
                return ProcessEndianness(endianness);
            }
            catch (System.TimeoutException timeOut)
            {
                if (!IsRunningInSafeMode)
                {
                    var handledException = HandleSerialPortException(timeOut);
                    throw handledException;
                }
                else if (!timer.IsEnabled)
                {
                    timer.Start();
                }
            }
            catch (UnauthorizedAccessException uaaEx)
            {
                if (!IsRunningInSafeMode)
                {
                    var handledException = HandleSerialPortException(uaaEx);
                    throw handledException;
                }
                else if (!timer.IsEnabled)
                {
                    timer.Start();
                }
            }
            catch (System.IO.IOException ioEx)
            {
                if (!IsRunningInSafeMode)
                {
                    var handledException = HandleSerialPortException(ioEx);
                    throw handledException;
                }
                else if (!timer.IsEnabled)
                {
                    timer.Start();
                }
            }
            catch (System.InvalidOperationException iOpEx)
            {
                if (!IsRunningInSafeMode)
                {
                    var handledException = HandleSerialPortException(iOpEx);
                    throw handledException;
                }
                else if (!timer.IsEnabled)
                {
                    timer.Start();
                }
            }
            catch (ProbeCommunicationException probeCommEx)
            {
                throw probeCommEx;
            }

            return false;
        }

        /// <summary>
        /// Errors reported by the port are not acted on; this class reacts only to exceptions from
        /// its port calls.
        /// </summary>
        private void SerialPort_OnErrorReceived(object sender, SerialErrorReceivedEventArgs e)
        {

        }

        /// <summary>
        /// True until the first full single-request read after InitTarget or a reconnect.
        /// </summary>
        Boolean isFirstTime;
        /// <summary>
        /// SerialPort raises this on a secondary thread, not the caller's; the handler only signals
        /// dataReceivedEvent.
        /// </summary>
        private void SerialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            dataReceivedEvent.Set();
            
        }

        /// <summary>
        /// Writes the request, waits until expectedReceivedPacketSize bytes are waiting or
        /// ConnectionTimedOutInterval passes, then reads into a new array of exactly that length.
        /// Exceptions from the wait or the port calls are not caught here; each caller's catch
        /// blocks decide what happens.
        /// </summary>
        private Byte[] SendAndReceiveData(Byte[] packet, Int32 expectedReceivedPacketSize)
        {
            WriteDataToPort(packet);

            _portWatcher.WaitForBytes(expectedReceivedPacketSize, ConnectionTimedOutInterval);

            var dataRx = new Byte[expectedReceivedPacketSize];
            _serialPort.Read(dataRx, 0, expectedReceivedPacketSize);
            dataReceivedEvent.Reset();
            return dataRx;
        }
        /// <summary>
        /// Bound to the current _serialPort and recreated whenever the port is opened again.
        /// </summary>
        SerialPortWatcher _portWatcher;

        private void WriteDataToPort(Byte[] packet)
        {
            // Both buffers are cleared before writing, so leftover bytes from an earlier or
            // timed-out reply are not read as the answer to this request.
            _serialPort.DiscardInBuffer();
            _serialPort.DiscardOutBuffer();

            _serialPort.Write(packet, 0, packet.Length);
        }

        /// <summary>
        /// Wraps a port exception with a hint and a message for display. Only TimeoutException gets
        /// the CONNECTION_TIMED_OUT code that Read counts toward TimeOut. Each other listed type
        /// keeps NO_ERROR, and a type not listed gets no hint or message.
        /// </summary>
        private ProbeCommunicationException HandleSerialPortException(Exception exception)
        {
            ProbeCommunicationException probeCommunication = new ProbeCommunicationException()
            {
                OriginalException = exception,
                InterfaceType = InterfaceType.Serial
            };
            probeCommunication.ErrorCodeForRS232Interface = ProbeCommunicationException.RS232_ErrorCodes.NO_ERROR;
            if (exception is System.TimeoutException)
            {
                probeCommunication.ExceptionErrorHint = "Connection Timed Out";
                probeCommunication.ExceptionMessage = exception.Message;
                probeCommunication.ErrorCodeForRS232Interface = ProbeCommunicationException.RS232_ErrorCodes.CONNECTION_TIMED_OUT;
            }
            else if (exception is UnauthorizedAccessException)
            {
                probeCommunication.ExceptionErrorHint = "Acces is denied/ Port in use.";
                probeCommunication.ExceptionMessage = exception.Message;
            }
            else if (exception is System.IO.IOException)
            {
                probeCommunication.ExceptionErrorHint = "Port is in an invalid state.";
                probeCommunication.ExceptionMessage = exception.Message;
            }
            else if (exception is System.InvalidOperationException)
            {
                probeCommunication.ExceptionErrorHint = "Port already open.";
                probeCommunication.ExceptionMessage = exception.Message;
            }

            return probeCommunication;
        }

        /// <summary>
        /// Closes and reopens the port after a timeout, with the configured line settings.
        /// </summary>
        private void OnTimedOutOccured(Exception probeCommunication)
        {
            // CloseTarget blocks communication and disposes the old port, and only a true result
            // leads to a new port with the same settings and a new watcher. On false,
            // _allowCommunication stays false and Read returns false until the target is opened
            // again.
            try
            {
                _allowCommunication = false;

                if (CloseTarget())
                {
                    _serialPort = new SerialPort
                    {
                        PortName = Port,
                        BaudRate = BaudRate
                    };

                    _serialPort.DataReceived -= SerialPort_DataReceived;
                    _serialPort.DataReceived += SerialPort_DataReceived;

                    _serialPort.ErrorReceived -= SerialPort_OnErrorReceived;
                    _serialPort.ErrorReceived += SerialPort_OnErrorReceived;

                    _serialPort.DataBits = CurrentDataBits;
                    _serialPort.StopBits = CurrentStopBits;
                    _serialPort.Parity = CurrentParity;

                    _serialPort.DtrEnable = IsDtrEnabled;
                    _serialPort.RtsEnable = IsRtsEnabled;

                    _serialPort.ReadTimeout = ConnectionTimedOutInterval;
                    _serialPort.WriteTimeout = ConnectionTimedOutInterval;

                    _serialPort.Handshake = CurrentHandShake;
                    _serialPort.Open();

                    _portWatcher = new SerialPortWatcher(_serialPort);
                    
                    _allowCommunication = true;

                    // Makes the next successful read report Running again.
                    isFirstTime = true;
                }
            }
            catch
            {
                // A failure while reopening rethrows the exception that caused the reconnect, not
                // the reopen error, unless safe mode is on.
                if (!IsRunningInSafeMode)
                {
                    throw probeCommunication;
                }
                else if (!timer.IsEnabled)
                {
                    timer.Start();
                }
            }
        }
    }
}
