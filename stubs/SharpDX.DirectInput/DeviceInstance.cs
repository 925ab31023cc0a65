// Stand-in for SharpDX.DirectInput.DeviceInstance.
using System;

namespace SharpDX.DirectInput
{
    /// <summary>
    /// One input device as enumeration reports it.
    /// </summary>
    public class DeviceInstance
    {
        public Guid InstanceGuid { get; set; }

        public string InstanceName { get; set; }

        public DeviceType Type { get; set; }
    }
}
