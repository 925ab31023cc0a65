using System;
using System.Runtime.InteropServices;

namespace Caltalix.Ucprobe.Infrastructure.Model.Common
{
    /// <summary>
    /// Custom timer that avoids drifts in the timing period. 
    /// </summary>
    /// <example>
    /// <code>
    /// CustomTimer t = new CustomTimer();
    ///  t.Start(0, 100, delegate(IntPtr a, bool b){ 
    ///    Debug.WriteLine(DateTime.Now.Millisecond); }
    /// </code> 
    ///</example>
    public class CustomTimer
    {
        /// <summary>
        /// Handle of the native timer. Start overwrites it, so calling Start twice loses the first
        /// timer.
        /// </summary>
        private IntPtr phNewTimer;

        /// <summary>
        /// Keeps the callback delegate alive while the native timer may call it.
        /// </summary>
        private WaitOrTimerDelegate timerCallback;

		/// <summary>
		/// This command enables the Timer by setting it's parameters and the Callbakc to be issue with its expiration
		/// </summary>
		public void Start(UInt32 dueTime, UInt32 period, WaitOrTimerDelegate callbackDelegate)
		{
			IntPtr Parameter = IntPtr.Zero;
			timerCallback = callbackDelegate;

            // Uses the default timer queue. Flags are 0.
            if (!NativeMethods.CreateTimerQueueTimer(out phNewTimer, IntPtr.Zero,
                                       callbackDelegate, Parameter, dueTime, period, 0))
            {
                throw new QueueTimerException("Error creating QueueTimer");
            }

		}


		/// <summary>
		/// This command stops the timer
		/// </summary>
		public void Stop()
		{
			IntPtr completeEvent = IntPtr.Zero;


			// With a null completion event, the call returns without waiting for callbacks already
			// running, so one may still run after Stop.
			NativeMethods.DeleteTimerQueueTimer(System.IntPtr.Zero, phNewTimer, completeEvent);
			Marshal.GetLastWin32Error();
		} /* Stop */
	}


    public class QueueTimerException : System.Exception
    {
        public QueueTimerException(String message)
            : base(message)
        { }

        public QueueTimerException(String message, System.Exception innerException)
            : base(message, innerException)
        { }
    }

	/// <summary>
	/// Inside there are the definitions for the TimerCaps
	/// </summary>
	public sealed class TimerDefinitions
	{
		#region Structures
		/// <summary>
		/// Information obtained by TimeCaps
		/// </summary>
		public struct TimerCaps
		{
			public int periodMin;
			public int periodMax;
		}
		#endregion Structures
	} /* class TimerDefinitions */

}
