// Stand-in for SciChart.Core.Utility.Mouse.ModifierMouseArgs.
using System;
using System.Windows;

namespace SciChart.Core.Utility.Mouse
{
    /// <summary>
    /// A mouse event as chart modifiers receive it.
    /// </summary>
    public class ModifierMouseArgs : EventArgs
    {
        public Point MousePoint { get; set; }

        public MouseModifier Modifier { get; set; }

        public int Delta { get; set; }

        public bool IsMaster { get; set; }

        public bool Handled { get; set; }
    }
}
