using System;
using System.Diagnostics;
using System.IO.Ports;
using System.Threading;

namespace Caltalix.Ucprobe.Communication.PhysicalTarget.ProbeProtocol.RS232
{
    /// <summary>
    /// Watches a serial port's DataReceived event so a caller can block until enough bytes have
    /// arrived. Disposing it detaches it from the port.
    /// </summary>
    public sealed class SerialPortWatcher : IDisposable
    {
        private readonly SerialPort _port;
        private readonly AutoResetEvent _dataReceived = new AutoResetEvent(false);

        public SerialPortWatcher(SerialPort port)
        {
            if (port == null)
            {
                throw new ArgumentNullException("port");
            }
            _port = port;
            _port.DataReceived += Port_DataReceived;
        }

        /// <summary>
        /// Returns once the port holds at least count bytes; throws TimeoutException when
        /// millisecondsTimeout runs out first
        /// (SerialPort.InfiniteTimeout, -1, waits with no limit).
        /// </summary>
        public void WaitForBytes(Int32 count, Int32 millisecondsTimeout)
        {
            var clock = Stopwatch.StartNew();
            while (_port.BytesToRead < count)
            {
                var remaining = millisecondsTimeout == Timeout.Infinite ? Timeout.Infinite : Math.Max(0, millisecondsTimeout - (int)clock.ElapsedMilliseconds);
                if (!_dataReceived.WaitOne(remaining))
                {
                    if (_port.BytesToRead >= count)
                    {
                        return;
                    }
                    throw new TimeoutException("The serial port did not receive " + count + " bytes in " + millisecondsTimeout + " ms.");
                }
            }
        }

        public void Dispose()
        {
            _port.DataReceived -= Port_DataReceived;
            _dataReceived.Close();
        }

        private void Port_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            _dataReceived.Set();
        }
    }
}
