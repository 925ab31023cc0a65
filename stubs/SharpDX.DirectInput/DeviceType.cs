// Stand-in for SharpDX.DirectInput.DeviceType (DirectInput's DI8DEVTYPE values).
namespace SharpDX.DirectInput
{
    public enum DeviceType
    {
        Device = 17,
        Mouse = 18,
        Keyboard = 19,
        Joystick = 20,
        Gamepad = 21,
        Driving = 22,
        Flight = 23,
        FirstPerson = 24,
        ControlDevice = 25,
        ScreenPointer = 26,
        Remote = 27,
        Supplemental = 28
    }
}
