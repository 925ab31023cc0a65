// Stand-in for SciChart.Core.Utility.Mouse.MouseModifier.
using System;

namespace SciChart.Core.Utility.Mouse
{
    [Flags]
    public enum MouseModifier
    {
        None = 0,
        Shift = 1,
        Ctrl = 2,
        Alt = 4
    }
}
