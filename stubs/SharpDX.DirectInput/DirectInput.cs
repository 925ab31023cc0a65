// Stand-in for SharpDX.DirectInput.DirectInput.
using System;
using System.Collections.Generic;

namespace SharpDX.DirectInput
{
    /// <summary>
    /// Entry point to the input devices. The stand-in has no DirectInput behind it, so every
    /// enumeration is empty.
    /// </summary>
    public class DirectInput : IDisposable
    {
        public IList<DeviceInstance> GetDevices(DeviceType deviceType, DeviceEnumerationFlags flags)
        {
            return new List<DeviceInstance>();
        }

        public void Dispose()
        {
        }
    }
}
