/*
 * The flag values mirror the Win32 WT_ thread-pool constants, so they combine by bitwise OR; the
 * delegate has the shape of the Win32 wait-or-timer callback, taking a parameter pointer and a
 * fired flag.
 */
using System;

namespace Caltalix.Ucprobe.Infrastructure.Model.Common
{
    public enum ExecuteFlags
    {
        WT_EXECUTEDEFAULT = 0x00000000,
        WT_EXECUTEINIOTHREAD = 0x00000001,
        WT_EXECUTEINPERSISTENTTHREAD = 0x00000080,
        WT_EXECUTELONGFUNCTION = 0x00000010,
        WT_EXECUTEONLYONCE = 0x00000008,
        WT_EXECUTEINTIMERTHREAD = 0x00000020,
        WT_TRANSFER_IMPERSONATION = 0x00000100
    }

    public delegate void WaitOrTimerDelegate(IntPtr lpParameter, bool TimerOrWaitFired);
}
