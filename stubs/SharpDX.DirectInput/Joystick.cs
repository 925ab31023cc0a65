// Stand-in for SharpDX.DirectInput.Joystick.
using System;
using System.Runtime.InteropServices;

namespace SharpDX.DirectInput
{
    /// <summary>
    /// A game controller opened by its instance GUID. The stand-in enumerates no devices, so
    /// opening one fails as DirectInput does for a device that is not registered.
    /// </summary>
    public class Joystick : IDisposable
    {
        private const int DIERR_DEVICENOTREG = unchecked((int)0x80040154);

        public Joystick(DirectInput directInput, Guid deviceGuid)
        {
            throw new COMException("The input device " + deviceGuid + " is not registered with DirectInput.", DIERR_DEVICENOTREG);
        }

        public DeviceProperties Properties { get; private set; }

        public void Acquire()
        {
        }

        public void Unacquire()
        {
        }

        public void Poll()
        {
        }

        public JoystickUpdate[] GetBufferedData()
        {
            return new JoystickUpdate[0];
        }

        public void Dispose()
        {
        }
    }
}
