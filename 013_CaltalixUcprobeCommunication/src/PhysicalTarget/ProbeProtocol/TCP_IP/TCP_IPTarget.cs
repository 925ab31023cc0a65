/*
 * Talks to a probe target over UDP datagrams through one UdpClient. SetSettings stores the host,
 * port, endianness and time-out budget and builds the safe-mode timer. OpenTarget connects, then
 * asks the target for its receive size, transmit size and endianness; Read and Write then trade
 * requests and replies, and reads whose data plus protocol overhead exceed TX_BufferSize are split
 * into chunks and joined again. Outside safe mode, socket errors become a
 * ProbeCommunicationException with a text hint and are thrown; in safe mode the timer is started
 * and the call returns false, a timer tick ends safe mode, and any successful exchange stops the
 * timer. Calls must run InitTarget, then SetSettings, then OpenTarget: InitTarget clears safe
 * mode, the timer only exists after SetSettings, and Read depends on the sizes that OpenTarget
 * fetches.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Caltalix.Ucprobe.Common;
using Caltalix.Ucprobe.Common.Settings;
using static Caltalix.Ucprobe.Common.Settings.AppSettings;
using Caltalix.Ucprobe.Common.Settings.Application;
using Caltalix.Ucprobe.Common.Settings.Interfaces;
using Caltalix.Ucprobe.Common.Settings.Target;
using Caltalix.Ucprobe.Communication.Common;
using Caltalix.Ucprobe.Infrastructure.Exception.Communication;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using Caltalix.Ucprobe.Symbols.Common.Update;

namespace Caltalix.Ucprobe.Communication.PhysicalTarget.ProbeProtocol.TCP_IP
{
    /// <summary>
    /// TCP/IP communication interface for the UCProbe protocol.
    /// </summary>
    [CLSCompliant(false)]
    public class TCP_IPTarget : Target
    {
        #region Private Attributes

        private const int SafeModeExitTimeOutInMinutes = 1;
        /// <summary>
        /// Replaced by OpenTarget and by each reconnect in OnTimedOutOccured, so no method should
        /// keep a reference to an earlier client.
        /// </summary>
        private UdpClient _udpClient;
        /// <summary>
        /// Passed by ref to every Receive, which overwrites it with the sender of the last
        /// datagram; InitTarget starts it at any address and port zero.
        /// </summary>
        private IPEndPoint _remoteIpEndPoint;
        /// <summary>
        /// Set again after each connect or reconnect, so the first good read afterwards puts
        /// "Running" in the status bar once.
        /// </summary>
        private bool isFirstTime;
        /// <summary>
        /// Created only by InitTimer, so every method that touches it needs SetSettings to have
        /// received TCPIPSettings first.
        /// </summary>
        private DispatcherTimer timer;
        /// <summary>
        /// Held as text and converted with int.Parse at connect time, so a non-numeric port throws
        /// FormatException, which the SocketException handlers here do not catch.
        /// </summary>
        private string Address { get; set; }
        private string Port { get; set; }

        #endregion

        #region Public Attributes

        /// <summary>
        /// Time Out attribute. Number of consecutive time-outs tolerated before an exception is thrown.
        /// </summary>
        public int TimeOut { get; set; }

        /// <summary>
        /// While true, socket errors start the timer and make calls return false instead of
        /// throwing; Timer_Tick turns it off when the timer interval ends.
        /// </summary>
        public bool IsRunningInSafeMode { get; set; }

        /// <summary>
        /// OpenTarget reads its settings type, so it must be set by SetSettings before the target
        /// is opened.
        /// </summary>
        public TCPIPSettings Settings { get; set; }

        #endregion

        #region Target Implementations

        /// <summary>
        /// Initializes the target indicate that no communication is being made and sets all the globals to their blank values.
        /// </summary>
        public override void InitTarget()
        {
            // The base reset runs first, so the TCP/IP fields below win over anything the base
            // class sets for the same members.
            base.InitTarget();
            // Stays false until OpenTarget connects; Read returns false without touching the
            // socket while it is false.
            _allowCommunication = false;
            _timeOutOcurred = 0;
            _probeProtocol = new ProbeProtocol();
            // Both sizes stay zero until OpenTarget queries the target, and Read relies on
            // TX_BufferSize to size its requests.
            RX_BufferSize = 0;
            TX_BufferSize = 0;
            RX_Count = 0;
            TX_Count = 0;
            _remoteIpEndPoint = new IPEndPoint(IPAddress.Any, 0);
            isFirstTime = true;
            // Any safe-mode choice is lost here, which is why SetSettings, whose InitTimer sets it
            // again, has to come after InitTarget.
            IsRunningInSafeMode = false;
        }

        /// <summary>
        /// Sets the target settings. Check the ISettings defined by the IComInterface Settings.
        /// </summary>
        /// <param name="connectionSettings">Configuration Settings associated with the communication interface that it is going to be used.</param>
        /// <param name="endianMode">Application defined endianness mode.</param>
        /// <param name="statsMode">Application defined statistics mode.</param>
        public override void SetSettings(ISettings connectionSettings, EndiannessMode endianMode, StatisticsMode statsMode)
        {
            // Any settings object of another type leaves every field as it was, including the
            // timer, without reporting an error.
            var tcpIpSettings = connectionSettings as TCPIPSettings;
            if (tcpIpSettings != null)
            {
                Settings = tcpIpSettings;
                Address = tcpIpSettings.RemoteHost;
                Port = tcpIpSettings.RemotePort;
                EndianMode = endianMode;
                StatisticsMode = statsMode;
                // With time-outs enabled and TimeOutValue 3, Read reconnects after the first three
                // consecutive time-outs and throws on the fourth; when they are disabled,
                // int.MaxValue makes the limit practically unreachable.
                TimeOut = tcpIpSettings.IsTimeOutEnabled ? tcpIpSettings.TimeOutValue : int.MaxValue;
                // The selected error-time entry decides whether safe mode is on and how long the
                // timer runs before it ends.
                InitTimer(tcpIpSettings.ErrorTimeDefinitions[tcpIpSettings.ErrorTimeIndex]);
            }
        }

        /// <summary>
        /// Get symbol value from target.
        /// </summary>
        /// <param name="symbol">Symbol to read.</param>
        /// <param name="symbolUpdate">Symbol update constructed with data fetched from target.</param>
        /// <returns>True if no errors occured when reading, false otherwise. </returns>
        public override bool Read(ProbeSymbol symbol, out SymbolUpdate symbolUpdate)
        {
            // Check to see if communications is allowed by the interface
            if (_allowCommunication)
            {
                var address = symbol.MemoryAddress;
                var size = symbol.SizeInBytes2;
                try
                {
                    // The packet is built before the size check, but it is only sent on the
                    // single-exchange path; the chunked path builds its own packets.
                    var packet = _probeProtocol.CreateReadPacket(address, size, false);

                    // The overhead covers both the request framing and the extra bytes of a read
                    // reply, so it is the non-data part of one exchange.
                    var requestOverheadInBytes = _probeProtocol.CalcPacketOverheadInBytes() + _probeProtocol.CalcPacketOverheadInBytesInReadResponse();
                    var totalBytesThatWillTransferedInExchange = requestOverheadInBytes + size;
                    // For example, with TX_BufferSize 256 and an overhead of 16 bytes,
                    // spaceAvailable is 240, so a 200-byte symbol is read in one exchange and a
                    // 600-byte one is split.
                    var spaceAvailable = TX_BufferSize - requestOverheadInBytes;

                    //If the symbol is of a size that can be fetched with one transfer exchange of the TX buffer
                    if (spaceAvailable >= size)
                    {
                        // Statistics and TX_Count are counted before the send, so a send that
                        // throws still counts as transmitted.
                        NumBytesSent += packet.Length;
                        NumSymbolsSent++;
                        TX_Count++;
                        _udpClient.Send(packet, packet.Length);

                        // Blocks until a datagram arrives or the socket's ReceiveTimeout elapses,
                        // which raises a SocketException with the timed-out code.
                        var bytesReceivedFromTarget = _udpClient.Receive(ref _remoteIpEndPoint);

                        // Only a reply of exactly overhead plus size bytes is accepted; with the
                        // numbers above, a 200-byte read must return 216 bytes.
                        if (bytesReceivedFromTarget.Length == totalBytesThatWillTransferedInExchange)
                        {
                            NumBytesReceived += bytesReceivedFromTarget.Length;
                            RX_Count++;
                            var data = _probeProtocol.ExtractDataFromResponse(size, bytesReceivedFromTarget);
                            symbolUpdate = Common.Common.CreateSymbolUpdate(symbol, data, 0);
                            // A good reply resets the run of consecutive time-outs, so TimeOut
                            // limits consecutive failures rather than the total.
                            _timeOutOcurred = 0;

                            // A successful exchange stops a running safe-mode countdown, so safe
                            // mode only ends when the errors last for the whole timer interval.
                            if (timer.IsEnabled)
                            {
                                timer.Stop();
                            }

                            if (isFirstTime)
                            {
                                isFirstTime = false;
                                SetStatusBarMessage(MessagePosition.FourthStatus, "Running", false);
                            }
                            return true;
                        }
                        // A reply of the wrong length fails the read without changing the time-out
                        // count or the received-byte statistics.
                        symbolUpdate = null;
                        return false;
                    }
                    return ReadSymbolWhenIsTooLargeForTXBuffer(symbol, spaceAvailable, size, out symbolUpdate);
                }
                catch (ProbeCommunicationException probeCommunication)
                {
                    if (!IsRunningInSafeMode)
                    {
                        if (probeCommunication.ErrorCode == ProbeCommunicationException.SocketErrorCodes.TimedOut)
                        {
                            // Counts this time-out; while the count stays within TimeOut the
                            // client is rebuilt and the read falls through to return false.
                            _timeOutOcurred++;
                            if (_timeOutOcurred <= TimeOut)
                            {
                                SetStatusBarMessage(MessagePosition.FourthStatus, "Reconnecting", false);
                                OnTimedOutOccured(probeCommunication);
                            }
                            else
                            {
                                // Once the count passes TimeOut, the socket error is converted
                                // again and thrown to the caller.
                                throw HandleSocketException(probeCommunication.OriginalException as SocketException);
                            }
                        }
                        else
                        {
                            throw HandleSocketException(probeCommunication.OriginalException as SocketException);
                        }
                    }
                    else
                    {
                        // In safe mode the error is swallowed: the countdown starts if it is not
                        // already running, and the read returns false.
                        if (!timer.IsEnabled)
                        {
                            timer.Start();
                        }
                    }
                }
                catch (SocketException socketError)
                {
                    if (!IsRunningInSafeMode)
                    {
                        if (socketError.ErrorCode == (int)ProbeCommunicationException.SocketErrorCodes.TimedOut)
                        {
                            _timeOutOcurred++;
                            if (_timeOutOcurred <= TimeOut)
                            {
                                SetStatusBarMessage(MessagePosition.FourthStatus, "Reconnecting", false);
                                OnTimedOutOccured(socketError);
                            }
                            else
                            {
                                throw HandleSocketException(socketError);
                            }
                        }
                        else
                        {
                            throw HandleSocketException(socketError);
                        }
                    }
                    else
                    {
                        if (!timer.IsEnabled)
                        {
                            timer.Start();
                        }
                    }
                }
            }
            // Reached when communication is not allowed, or after an error was handled without
            // throwing.
            symbolUpdate = null;
            return false;
        }


        public override bool Read(System.Collections.Generic.IList<ProbeSymbol> symbols, out System.Collections.Generic.List<SymbolUpdate> symbolUpdates)
        {
            symbolUpdates = null;
            return false;
        }

        /// <summary>
        /// Writes data to the target.
        /// </summary>
        /// <param name="symbol">Symbol to be written.</param>
        /// <returns>True if write was successfull, false otherwise. </returns>
        public override bool Write(ProbeSymbol symbol)
        {
            // The value bytes come from the symbol, while the address and size go into the write
            // packet beside them.
            var buffer = symbol.WritableValue;
            var address = symbol.MemoryAddress;
            var size = symbol.SizeInBytes2;

            if (EndianMode == EndiannessMode.BigEndian)
            {
                // For a big-endian target the array from WritableValue is reversed in place before
                // packing, so the whole buffer changes byte order.
                Array.Reverse(buffer, 0, buffer.Length);
            }

            try
            {
                var packet = _probeProtocol.CreateWritePacket(address, size, buffer, false);
                TX_Count++;

                // Success depends on the datagram leaving in full; a partial send skips the
                // receive and returns false.
                if (_udpClient.Send(packet, packet.Length) == packet.Length)
                {
                    // The reply content is not inspected; its arrival is the acknowledgement, and
                    // a missing reply throws a timed-out SocketException.
                    _udpClient.Receive(ref _remoteIpEndPoint);
                    RX_Count++;
                    if (timer.IsEnabled)
                    {
                        timer.Stop();
                    }
                    return true;
                }
            }
            catch (SocketException socketError)
            {
                if (!IsRunningInSafeMode)
                {
                    throw HandleSocketException(socketError);
                }
                else
                {
                    if (!timer.IsEnabled)
                    {
                        timer.Start();
                    }
                }
            }

            // Also reached in safe mode after a socket error, once the countdown is running.
            return false;
        }

        /// <summary>
        /// Opens a target by indicating that communication is allowed and it will enable a
        /// communication port to start writing and/or reading from a target.
        /// </summary>
        /// <param name="capabilities">Target's communication capabilities.</param>    
        /// <returns>True if open target was successful, false otherwise.</returns>
        public override bool OpenTarget(out CommCapabilities capabilities)
        {
            // Capabilities are assigned before connecting, so the out value is set even when the
            // connect fails.
            capabilities = new CommCapabilities(Settings.GetSettingsType());
            // Only the receive time-out is set here, so Receive calls in every method give up
            // after ConnectionTimedOutInterval.
            _udpClient = new UdpClient { Client = { ReceiveTimeout = ConnectionTimedOutInterval } };

            try
            {
                // For UDP, Connect only fixes the default remote end point, so no packet is sent
                // and an unreachable target is found only on the first exchange.
                _udpClient.Connect(Address, int.Parse(Port));
                SetStatusBarMessage(MessagePosition.ThirdStatus, "TCP/IP Device", false);
                // Must be set before IsTargetOpened, which requires it.
                _allowCommunication = true;
                // The steps run left to right and stop at the first false; the endianness query
                // only happens after both buffer sizes are stored.
                return IsTargetOpened() && SetRXBufferSize() && SetTXBufferSize() && SetEndianness();
            }
            catch (SocketException socketError)
            {
                if (!IsRunningInSafeMode)
                {
                    throw HandleSocketException(socketError);
                }
                else
                {
                    if (!timer.IsEnabled)
                    {
                        timer.Start();
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns true if it is an already open target.
        /// </summary>
        /// <returns>True if the target is already open, false otherwise.</returns>
        public override bool IsTargetOpened()
        {
            // After a UDP Connect the socket reports Connected, so this mainly reflects the flag
            // and whether the client still has a socket.
            return _allowCommunication && _udpClient.Client != null && _udpClient.Client.Connected;
        }

        /// <summary>
        /// Closes the active target and it will indicate that no more communication is allowed.
        /// </summary>
        /// <returns>True if the target was successfully closed, false otherwise.</returns>
        public override bool CloseTarget()
        {
            try
            {
                // The flag is cleared first, so reads are blocked even if closing the client
                // throws.
                _allowCommunication = false;

                if (_udpClient != null)
                {
                    _udpClient.Close();
                }
                // Also true when no client was ever created.
                return true;
            }
            catch (SocketException socketError)
            {
                if (!IsRunningInSafeMode)
                {
                    throw HandleSocketException(socketError);
                }
                else
                {
                    if (!timer.IsEnabled)
                    {
                        timer.Start();
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Tries to reset the target.
        /// Not supported in this interface.
        /// </summary>
        public override void ResetTarget()
        {
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Disabled and the default case use a fixed one-minute interval, and Forever uses one day;
        /// for these, error.Value is ignored. Disabled is the only unit that turns safe mode off.
        /// </summary>
        private void InitTimer(ErrorTime error)
        {
            // Every branch creates a new timer and sets safe mode, so each SetSettings call
            // replaces the previous timer object.
            switch (error.Units)
            {
                case ErrorTime.ErrorTimeUnits.Disabled:
                    IsRunningInSafeMode = false;
                    timer = new DispatcherTimer() { Interval = new TimeSpan(0, 0, 1, 0, 0) };
                    break;
                case ErrorTime.ErrorTimeUnits.Seconds:
                    IsRunningInSafeMode = true;
                    // For example, Value 30 gives a 30-second window in which socket errors are
                    // swallowed before safe mode ends.
                    timer = new DispatcherTimer() { Interval = new TimeSpan(0, 0, 0, error.Value, 0) };
                    break;
                case ErrorTime.ErrorTimeUnits.Minutes:
                    IsRunningInSafeMode = true;
                    // For example, Value 5 gives a five-minute window.
                    timer = new DispatcherTimer() { Interval = new TimeSpan(0, 0, error.Value, 0, 0) };
                    break;
                case ErrorTime.ErrorTimeUnits.Forever:
                    IsRunningInSafeMode = true;
                    timer = new DispatcherTimer() { Interval = new TimeSpan(1, 0, 0, 0, 0) };
                    break;
                default:
                    IsRunningInSafeMode = true;
                    timer = new DispatcherTimer() { Interval = new TimeSpan(0, 0, 1, 0, 0) };
                    break;
            }
            // The tick is delivered through the dispatcher of the thread that created the timer,
            // so the thread calling SetSettings must run a dispatcher for safe mode to end.
            timer.Tick += Timer_Tick;
        }

        /// <summary>
        /// Safe mode ends for good once a full interval passes without a successful exchange; only
        /// a new SetSettings call turns it on again.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            IsRunningInSafeMode = false;
            timer.Stop();
        }

        #region Read Methods

        /// <summary>
        /// Reads a symbol larger than spaceAvailable in full-size chunks, then lets
        /// CheckForPendingBytesInSplittedSymbols fetch the remainder, and succeeds only when the
        /// joined bytes equal the symbol size.
        /// </summary>
        private bool ReadSymbolWhenIsTooLargeForTXBuffer(ProbeSymbol originalSymbol, double spaceAvailable, double spaceRequested, out SymbolUpdate symbolUpdate)
        {
            if (_allowCommunication)
            {
                try
                {
                    // Collects chunk data in address order; the remainder is appended last, so the
                    // result has the same byte layout as the symbol.
                    var originalSymbolPacketResult = new System.Collections.Generic.List<byte>();
                    // A temporary read symbol whose address is moved to each chunk start.
                    var readableSymbol = new ProbeSymbol(SymbolsDefinitions.SymbolType.Read)
                    {
                        MemoryAddressInHex = originalSymbol.MemoryAddressInHex
                    };
                    // This is the number of full-size chunks. For example, with 240 bytes of space
                    // and a 600-byte symbol it is Math.Floor(600 / 240) = 2. That reads 480 bytes
                    // here, and the remaining 120 are fetched by
                    // CheckForPendingBytesInSplittedSymbols.
                    var spaceAvailableThatWillBeConsumed = Math.Floor(spaceRequested / spaceAvailable);
                    // Counts only chunks whose reply had the right length; the remainder's start
                    // address is computed from this count.
                    var spaceRequestsUsed = 0;
                    // The whole split read counts as one symbol sent, however many packets it
                    // takes.
                    NumSymbolsSent++;
                    var requestOverheadInBytes = _probeProtocol.CalcPacketOverheadInBytes() + _probeProtocol.CalcPacketOverheadInBytesInReadResponse();
                    for (var splitIndex = 0; splitIndex < spaceAvailableThatWillBeConsumed; splitIndex++)
                    {
                        if ((splitIndex * spaceAvailable) <= spaceRequested)
                        {
                            // For a symbol at address 1000 with 240-byte chunks, the chunks start
                            // at 1000 and 1240.
                            readableSymbol.TempMemoryAddressAsInt = originalSymbol.MemoryAddress + ((uint)splitIndex * (uint)spaceAvailable);
                            var address = readableSymbol.TempMemoryAddressAsInt;
                            double size = spaceAvailable;
                            // Every chunk asks for exactly spaceAvailable bytes, so each fills the
                            // TX buffer limit checked in Read.
                            var packet = _probeProtocol.CreateReadPacket(address, (int)size, false);
                            double totalBytesThatWillTransferedInExchange = requestOverheadInBytes + size;
                            NumBytesSent += packet.Length;
                            TX_Count++;
                            _udpClient.Send(packet, packet.Length);

                            var bytesReceivedFromTarget = _udpClient.Receive(ref _remoteIpEndPoint);

                            // A reply of the wrong length is dropped without retrying, which
                            // leaves the collected data short.
                            if (bytesReceivedFromTarget.Length == totalBytesThatWillTransferedInExchange)
                            {
                                NumBytesReceived += bytesReceivedFromTarget.Length;
                                RX_Count++;
                                var data = _probeProtocol.ExtractDataFromResponse((int)size, bytesReceivedFromTarget);
                                originalSymbolPacketResult.AddRange(data);
                                spaceRequestsUsed++;
                            }
                        }
                    }

                    // With two good 240-byte chunks of a 600-byte symbol, the remainder read
                    // starts 480 bytes past the symbol address and adds the last 120 bytes.
                    CheckForPendingBytesInSplittedSymbols(originalSymbol, spaceAvailable, spaceRequested, originalSymbolPacketResult, spaceRequestsUsed);
                    // A dropped chunk fails the read, so no value shorter than the symbol is passed on.
                    if (originalSymbolPacketResult.Count != (int)spaceRequested)
                    {
                        symbolUpdate = null;
                        return false;
                    }

                    // The joined bytes are turned into one update for the original symbol, just as
                    // a single read would be.
                    symbolUpdate = Common.Common.CreateSymbolUpdate(originalSymbol, originalSymbolPacketResult.ToArray(), 0);
                    // A complete split read resets the time-out run, like a single successful
                    // read.
                    _timeOutOcurred = 0;
                    if (timer.IsEnabled)
                    {
                        timer.Stop();
                    }
                    return true;
                }
                catch (SocketException socketError)
                {
                    // Outside safe mode the converted exception is thrown, and the
                    // ProbeCommunicationException handler in Read counts it or passes it on.
                    if (!IsRunningInSafeMode)
                    {
                        throw HandleSocketException(socketError);
                    }
                    if (!timer.IsEnabled)
                    {
                        timer.Start();
                    }
                }
            }
            symbolUpdate = null;
            return false;
        }

        private void CheckForPendingBytesInSplittedSymbols(ProbeSymbol originalSymbol, double spaceAvailable,
            double spaceRequested, System.Collections.Generic.List<byte> originalSymbolPacketResult,
            int splitsCount)
        {
            // For 600 requested bytes and 240 available, the remainder is 120; for 480 it is 0 and
            // nothing is sent.
            var spaceReminder = spaceRequested % spaceAvailable;
            if ((int)spaceReminder != 0)
            {
                int requestOverheadInBytes = _probeProtocol.CalcPacketOverheadInBytes()
                                             + _probeProtocol.CalcPacketOverheadInBytesInReadResponse();
                // The remainder starts after the chunks counted as successful by the caller.
                uint address = originalSymbol.MemoryAddress + (uint)(spaceAvailable * splitsCount);
                double size = spaceReminder;
                var packet = _probeProtocol.CreateReadPacket(address, (int)size, false);
                var totalBytesThatWillTransferedInExchange = requestOverheadInBytes + size;
                NumBytesSent += packet.Length;
                TX_Count++;
                _udpClient.Send(packet, packet.Length);

                var bytesReceivedFromTarget = _udpClient.Receive(ref _remoteIpEndPoint);
                // A reply of the wrong length adds nothing, so the caller's length check then
                // fails the read.
                if (bytesReceivedFromTarget.Length == totalBytesThatWillTransferedInExchange)
                {
                    RX_Count++;
                    NumBytesReceived += bytesReceivedFromTarget.Length;
                    var data = _probeProtocol.ExtractDataFromResponse((int)size, bytesReceivedFromTarget);
                    originalSymbolPacketResult.AddRange(data);
                }
            }
        }

        #endregion

        #region Buffer Size And Endianness

        /// <summary>
        /// Asks the target for its maximum receive size and stores it as RX_BufferSize.
        /// </summary>
        private bool SetRXBufferSize()
        {
            try
            {
                var packet = _probeProtocol.CreateQuery(ProbeProtocol.QueryType.PROBE_COM_QUERY_MAX_RX_SIZE, false);
                TX_Count++;
                _udpClient.Send(packet, packet.Length);

                var bytesReceivedFromTarget = _udpClient.Receive(ref _remoteIpEndPoint);
                RX_Count++;

                // The extracted value is stored before it is applied to the socket, so the socket
                // buffer below matches it.
                RX_BufferSize = _probeProtocol.ExtractDataFromQueryResponse(ProbeProtocol.QueryType.PROBE_COM_QUERY_MAX_RX_SIZE, bytesReceivedFromTarget);
                // Sizes the socket's receive buffer to the reported value.
                _udpClient.Client.ReceiveBufferSize = RX_BufferSize;
                if (timer.IsEnabled)
                {
                    timer.Stop();
                }
                return true;
            }
            catch (SocketException socketError)
            {
                if (!IsRunningInSafeMode)
                {
                    throw HandleSocketException(socketError);
                }
                if (!timer.IsEnabled)
                {
                    timer.Start();
                }
            }
            return false;
        }
        /// <summary>
        /// Asks the target for its maximum transmit size; Read uses the result to bound how much
        /// data one request may ask for.
        /// </summary>
        private bool SetTXBufferSize()
        {
            try
            {
                var packet = _probeProtocol.CreateQuery(ProbeProtocol.QueryType.PROBE_COM_QUERY_MAX_TX_SIZE, false);

                TX_Count++;
                _udpClient.Send(packet, packet.Length);

                var bytesReceivedFromTarget = _udpClient.Receive(ref _remoteIpEndPoint);
                RX_Count++;

                TX_BufferSize = _probeProtocol.ExtractDataFromQueryResponse(ProbeProtocol.QueryType.PROBE_COM_QUERY_MAX_TX_SIZE, bytesReceivedFromTarget);
                // Sizes the socket's send buffer to the same value.
                _udpClient.Client.SendBufferSize = TX_BufferSize;
                if (timer.IsEnabled)
                {
                    timer.Stop();
                }
                return true;
            }
            catch (SocketException socketError)
            {
                if (!IsRunningInSafeMode)
                {
                    throw HandleSocketException(socketError);
                }
                if (!timer.IsEnabled)
                {
                    timer.Start();
                }
            }
            return false;
        }

        /// <summary>
        /// Last step of OpenTarget; it asks the target to report its byte order.
        /// </summary>
        private bool SetEndianness()
        {
            try
            {
                var packet = _probeProtocol.CreateQuery(ProbeProtocol.QueryType.PROBE_COM_QUERY_ENDIANNESS_TEST, false);

                TX_Count++;
                _udpClient.Send(packet, packet.Length);

                var bytesreceivedFromTarget = _udpClient.Receive(ref _remoteIpEndPoint);
                RX_Count++;

                var endianness = _probeProtocol.ExtractDataFromQueryResponse(ProbeProtocol.QueryType.PROBE_COM_QUERY_MAX_TX_SIZE, bytesreceivedFromTarget);
                if (timer.IsEnabled)
                {
                    timer.Stop();
                }
                // The result of ProcessEndianness decides OpenTarget's final result.
                return ProcessEndianness(endianness);
            }
            catch (SocketException socketError)
            {
                if (!IsRunningInSafeMode)
                {
                    throw HandleSocketException(socketError);
                }
                if (!timer.IsEnabled)
                {
                    timer.Start();
                }
            }
            return false;
        }

        #endregion

        /// <summary>
        /// Wraps a socket error in a ProbeCommunicationException that keeps the original error and
        /// adds a readable hint; callers throw what it returns.
        /// </summary>
        private ProbeCommunicationException HandleSocketException(SocketException socketError)
        {
            var probeCommunication = new ProbeCommunicationException { OriginalException = socketError, InterfaceType = InterfaceType.TcpIp };
            // The native socket error number is cast directly to the SocketErrorCodes enum, so the
            // cases below match on that number.
            ProbeCommunicationException.SocketErrorCodes errorCode = (ProbeCommunicationException.SocketErrorCodes)socketError.ErrorCode;
            probeCommunication.ErrorCode = errorCode;
            switch (errorCode)
            {
                case ProbeCommunicationException.SocketErrorCodes.Interrupted:
                    probeCommunication.ExceptionErrorHint = "Interrupted Function Call";
                    break;
                case ProbeCommunicationException.SocketErrorCodes.AccessDenied:
                    probeCommunication.ExceptionErrorHint = "Permission Denied";
                    break;
                case ProbeCommunicationException.SocketErrorCodes.BadAddress:
                    probeCommunication.ExceptionErrorHint = "Bad Address";
                    break;
                case ProbeCommunicationException.SocketErrorCodes.InvalidParameter:
                    probeCommunication.ExceptionErrorHint = "Invalid Argument";
                    break;
                case ProbeCommunicationException.SocketErrorCodes.TooManyOpenFiles:
                    probeCommunication.ExceptionErrorHint = "Too Many Open Files";
                    break;
                case ProbeCommunicationException.SocketErrorCodes.OperationWouldBlock:
                    probeCommunication.ExceptionErrorHint = "Resource Temporarily Unavailable";
                    break;
                case ProbeCommunicationException.SocketErrorCodes.OperationInProgress:
                    probeCommunication.ExceptionErrorHint = "Operation Now In Progress";
                    break;
                case ProbeCommunicationException.SocketErrorCodes.InprogressAlready:
                    probeCommunication.ExceptionErrorHint = "Operation Already In Progress";
                    break;
                case ProbeCommunicationException.SocketErrorCodes.NotSocket:
                    probeCommunication.ExceptionErrorHint = "Socket Operation On Non Socket";
                    break;
                case ProbeCommunicationException.SocketErrorCodes.DestinationAddressRequired:
                    probeCommunication.ExceptionErrorHint = "Destination Address Required";
                    break;
                case ProbeCommunicationException.SocketErrorCodes.MessageSize:
                    probeCommunication.ExceptionErrorHint = "Message Too Long";
                    break;
                case ProbeCommunicationException.SocketErrorCodes.ProtocolType:
                    probeCommunication.ExceptionErrorHint = "Wrong Protocol Type";
                    break;
                case ProbeCommunicationException.SocketErrorCodes.ProtocolOption:
                    probeCommunication.ExceptionErrorHint = "Bad Protocol Option";
                    break;
                case ProbeCommunicationException.SocketErrorCodes.ProtocolNotSupported:
                    probeCommunication.ExceptionErrorHint = "Protocol Not Supported";
                    break;
                case ProbeCommunicationException.SocketErrorCodes.SocketNotSupported:
                    probeCommunication.ExceptionErrorHint = "Socket Type Not Supported";
                    break;
                case ProbeCommunicationException.SocketErrorCodes.OperationNotSupported:
                    probeCommunication.ExceptionErrorHint = "Operation Not Supported";
                    break;
                case ProbeCommunicationException.SocketErrorCodes.ProtocolFamilyNotSupported:
                    probeCommunication.ExceptionErrorHint = "Protocol Family Not Supported";
                    break;
                case ProbeCommunicationException.SocketErrorCodes.AddressFamilyNotSupported:
                    probeCommunication.ExceptionErrorHint = "Address Family Not Supported";
                    break;
                case ProbeCommunicationException.SocketErrorCodes.AddressAlreadyInUse:
                    probeCommunication.ExceptionErrorHint = "Address In Use";
                    break;
                case ProbeCommunicationException.SocketErrorCodes.AddressNotAvailable:
                    probeCommunication.ExceptionErrorHint = "Address Not Available";
                    break;
                case ProbeCommunicationException.SocketErrorCodes.NetworkDown:
                    probeCommunication.ExceptionErrorHint = "Network Is Down";
                    break;
                case ProbeCommunicationException.SocketErrorCodes.NetworkUnreachable:
                    probeCommunication.ExceptionErrorHint = "Network Is Unreachable";
                    break;
                case ProbeCommunicationException.SocketErrorCodes.NetworkReset:
                    probeCommunication.ExceptionErrorHint = "Network Reset";
                    break;
                case ProbeCommunicationException.SocketErrorCodes.ConnectionAborted:
                    probeCommunication.ExceptionErrorHint = "Connection Aborted";
                    break;
                case ProbeCommunicationException.SocketErrorCodes.ConnectionReset:
                    probeCommunication.ExceptionErrorHint = "Connection Reset By Peer";
                    break;
                case ProbeCommunicationException.SocketErrorCodes.NoBufferSpace:
                    probeCommunication.ExceptionErrorHint = "No Buffer Space Available";
                    break;
                case ProbeCommunicationException.SocketErrorCodes.IsConnected:
                    probeCommunication.ExceptionErrorHint = "Already Connected";
                    break;
                case ProbeCommunicationException.SocketErrorCodes.Notconnected:
                    probeCommunication.ExceptionErrorHint = "Not Connected";
                    break;
                case ProbeCommunicationException.SocketErrorCodes.Shutdown:
                    probeCommunication.ExceptionErrorHint = "Cannot Send After Shutdown";
                    break;
                case ProbeCommunicationException.SocketErrorCodes.TimedOut:
                    probeCommunication.ExceptionErrorHint = "Connection Timed Out";
                    break;
                case ProbeCommunicationException.SocketErrorCodes.ConnectionRefused:
                    probeCommunication.ExceptionErrorHint = "Connection Refused";
                    break;
                case ProbeCommunicationException.SocketErrorCodes.HostDown:
                    probeCommunication.ExceptionErrorHint = "Host Is Down";
                    break;
                case ProbeCommunicationException.SocketErrorCodes.HostUnreachable:
                    probeCommunication.ExceptionErrorHint = "Host Unreachable";
                    break;
                case ProbeCommunicationException.SocketErrorCodes.ProcessLimit:
                    probeCommunication.ExceptionErrorHint = "Too Many Processes";
                    break;
                case ProbeCommunicationException.SocketErrorCodes.SystemNotReady:
                    probeCommunication.ExceptionErrorHint = "Network Subsystem Is Unavailable";
                    break;
                case ProbeCommunicationException.SocketErrorCodes.VersionNotSupported:
                    probeCommunication.ExceptionErrorHint = "Unsupported Version";
                    break;
                case ProbeCommunicationException.SocketErrorCodes.NotInitialized:
                    probeCommunication.ExceptionErrorHint = "Not Initialized";
                    break;
                case ProbeCommunicationException.SocketErrorCodes.Disconnecting:
                    probeCommunication.ExceptionErrorHint = "Shutdown In Progress";
                    break;
                case ProbeCommunicationException.SocketErrorCodes.TypeNotFound:
                    probeCommunication.ExceptionErrorHint = "Class Type Not Found";
                    break;
                case ProbeCommunicationException.SocketErrorCodes.HostNotFound:
                    probeCommunication.ExceptionErrorHint = "Host Not Found";
                    break;
                case ProbeCommunicationException.SocketErrorCodes.TryAgain:
                    probeCommunication.ExceptionErrorHint = "Host Not Found Try Again";
                    break;
                case ProbeCommunicationException.SocketErrorCodes.NoRecovery:
                    probeCommunication.ExceptionErrorHint = "Non Recoverable Error";
                    break;
                case ProbeCommunicationException.SocketErrorCodes.NoData:
                    probeCommunication.ExceptionErrorHint = "No Data Of Requested Type";
                    break;
                default:
                    // An error code not listed above makes this throw ArgumentOutOfRangeException
                    // instead of returning, and that exception then leaves the calling catch
                    // block.
                    throw new ArgumentOutOfRangeException();
            }
            return probeCommunication;
        }

        /// <summary>
        /// Rebuilds the client after a read time-out, keeping the address, port and the buffer
        /// sizes from OpenTarget; the caller's read still returns false.
        /// </summary>
        private void OnTimedOutOccured(Exception probeCommunication)
        {
            try
            {
                // Blocks reads while the client is replaced.
                _allowCommunication = false;
                // CloseTarget returns false only after a swallowed safe-mode error, and in that
                // case no new client is made and reads stay blocked.
                if (CloseTarget())
                {
                    // Unlike OpenTarget, the rebuilt client also gets a send time-out.
                    _udpClient = new UdpClient { Client = { ReceiveTimeout = ConnectionTimedOutInterval, SendTimeout = ConnectionTimedOutInterval } };
                    _udpClient.Connect(Address, int.Parse(Port));
                    _allowCommunication = true;
                    // The next good read shows "Running" again after the "Reconnecting" message.
                    isFirstTime = true;
                }
            }
            catch
            {
                // Read only calls this outside safe mode, so a failed reconnect normally rethrows
                // the exception passed in rather than the one raised here.
                if (!IsRunningInSafeMode)
                {
                    throw probeCommunication;
                }
                if (!timer.IsEnabled)
                {
                    timer.Start();
                }
            }
        }

        #endregion
    }
}
