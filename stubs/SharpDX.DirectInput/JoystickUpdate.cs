// Stand-in for SharpDX.DirectInput.JoystickUpdate.
namespace SharpDX.DirectInput
{
    /// <summary>
    /// One buffered change of a joystick axis, slider, point-of-view control or button.
    /// </summary>
    public struct JoystickUpdate
    {
        public JoystickOffset Offset { get; set; }

        public int Value { get; set; }
    }
}
