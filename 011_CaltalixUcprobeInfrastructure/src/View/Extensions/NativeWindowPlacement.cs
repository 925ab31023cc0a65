namespace Caltalix.Ucprobe.Infrastructure.View.Extensions
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The Win32 WINDOWPLACEMENT structure: show state and the minimized, maximized and restored
    /// positions of a window.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public struct WINDOWPLACEMENT
    {
        public int length;

        public int flags;

        public int showCmd;

        public POINT minPosition;

        public POINT maxPosition;

        public RECT normalPosition;
    }
}
