/*
 * Declares the kernel32 calls that create and delete a timer-queue timer; a timer made by the
 * first stays live until its handle is passed to the second.
 */
using System;
using System.Runtime.InteropServices;

namespace Caltalix.Ucprobe.Infrastructure.Model.Common
{
    /// <summary>
    /// The kernel32 timer-queue functions the custom timer runs on.
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// When this returns false, Marshal.GetLastWin32Error gives the reason; the callback
        /// delegate must stay referenced while the timer runs.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern bool CreateTimerQueueTimer(out IntPtr phNewTimer, IntPtr timerQueue,
            WaitOrTimerDelegate callback, IntPtr parameter, uint dueTime, uint period, uint flags);

        /// <summary>
        /// Takes the handle CreateTimerQueueTimer gave out.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern bool DeleteTimerQueueTimer(IntPtr timerQueue, IntPtr timer, IntPtr completionEvent);
    }
}
