/*
 * Extension methods that block until a serial port holds a given number of unread bytes. The
 * two-argument form returns at once when enough bytes are buffered, and otherwise waits through a
 * SerialPortWatcher that is disposed afterwards.
 */
using System;
using System.IO.Ports;

namespace Caltalix.Ucprobe.Communication.PhysicalTarget.ProbeProtocol.RS232
{
    public static class SerialPortExtensions
    {
        public static void WaitForBytes(this SerialPort port, Int32 count, Int32 millisecondsTimeout)
        {
            if (port == null)
            {
                throw new ArgumentNullException("port");
            }

            if (port.BytesToRead >= count)
            {
                return;
            }

            using (var watcher = new SerialPortWatcher(port))
            {
                watcher.WaitForBytes(count, millisecondsTimeout);
            }
        }

        public static void WaitForBytes(this SerialPort port, Int32 count)
        {
            if (port == null)
            {
                throw new ArgumentNullException("port");
            }
            // Uses the port's ReadTimeout as the wait limit.
            port.WaitForBytes(count, port.ReadTimeout);
        }
    }
}
