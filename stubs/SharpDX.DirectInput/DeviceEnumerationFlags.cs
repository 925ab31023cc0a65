// Stand-in for SharpDX.DirectInput.DeviceEnumerationFlags (DirectInput's DIEDFL values).
namespace SharpDX.DirectInput
{
    public enum DeviceEnumerationFlags
    {
        AllDevices = 0
    }
}
