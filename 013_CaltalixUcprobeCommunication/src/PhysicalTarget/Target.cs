/*
 * Forms the abstract base for connections to a physical target. Derived classes supply settings,
 * open, close, reset and write, and override the read forms they support, while this class keeps
 * traffic counters and reports them. InitTarget creates a one-second System.Timers.Timer and
 * zeroes the counters; Start, Stop and ShutDown use that timer, so InitTarget has to run first. On
 * each tick the counters filled by derived classes are formatted into a status bar message, the
 * byte and symbol counters are reset, and the message is published through the event aggregator,
 * so the byte figures shown are amounts per tick. ProcessEndianness turns an endianness query
 * answer into EndianMode.
 */
using System;
using System.Globalization;
using System.Threading;
using Caltalix.Ucprobe.Communication.Common.Requests;
using Caltalix.Ucprobe.Common.Settings.Application;
using Caltalix.Ucprobe.Common.Settings.Interfaces;
using Caltalix.Ucprobe.Communication.Common;
using Caltalix.Ucprobe.Communication.Interfaces;
using Caltalix.Ucprobe.Infrastructure.Exception.Communication;
using Caltalix.Ucprobe.Infrastructure.Model.Common.Interfaces;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using Caltalix.Ucprobe.Infrastructure.Model.RequestDispatcher.Commands.StatusBar;
using Caltalix.Ucprobe.Common;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using Caltalix.Ucprobe.Symbols.Common.Update;
using System.Collections.Generic;
using static Caltalix.Ucprobe.Common.Settings.AppSettings;
using Timer = System.Timers.Timer;

namespace Caltalix.Ucprobe.Communication.PhysicalTarget
{
    [CLSCompliant(false)]
    abstract public class Target : ITargetConnection, IRunnable
    {
        #region Constants

        public const string KitProg_Err_Indicator = @"xxx-errr_KitProg";
        protected const double StatsIntervalInMilliseconds = 1000.0; // 1s
        protected const int ConnectionTimedOutInterval = 1000; // 1 second

        /// <summary>
        /// The number of bytes in a KB.
        /// </summary>
        private const int NumBytesInKb = 1024;

        private const string DispatcherInvokerId = "RDT-1";
        private const string TargetSendingSpeedUserMessage = "#Tx";
        private const string TargetReceivingSpeedUserMessage = "#Rx";
        private const string SpeedMeasureUnit_Bytes = "KB/s";
        private const string SpeedMeasureUnit_Symbols = "Symbols/s";

        #endregion

        #region Fields
        protected volatile bool _allowCommunication; // Used to permit or not the communication with the target
        protected int _timeOutOcurred;    // When != 0 indicates that a sequence of errors caused a time out
        /// <summary>
        /// Packet builder for derived classes; it keeps build offsets in its own fields, so it
        /// builds one packet at a time.
        /// </summary>
        protected ProbeProtocol.ProbeProtocol _probeProtocol;
        private Timer _statsTimer;
        #endregion

        #region Properties

        /// <summary>
        /// Selects which message StatsTimer_Elapsed builds; any mode other than the two handled
        /// there leaves the message empty.
        /// </summary>
        protected StatisticsMode StatisticsMode { get; set; }

        public EndiannessMode EndianMode { get; set; }

        /// <summary>
        /// Byte totals since the last tick; the timer divides them by 1024 for the KB figures and
        /// then sets them to zero.
        /// </summary>
        protected double NumBytesReceived { get; set; }

        protected double NumBytesSent { get; set; }

        protected int NumSymbolsSent { get; set; }

        protected string StatsMessage { get; set; }

        protected int TX_BufferSize { get; set; }

        protected int RX_BufferSize { get; set; }

        /// <summary>
        /// Packet counts are not cleared by InitAndResetStats, so they keep growing across ticks
        /// until a derived class resets them, as uVision_Target.SetSettings does.
        /// </summary>
        protected int TX_Count { get; set; }

        protected int RX_Count { get; set; }

        protected int Probe_Comm_Version { get; set; }

        #endregion

        #region Methods

        #region Target connection interface

        public abstract void SetSettings(ISettings connectionSettings, EndiannessMode endianMode, StatisticsMode statsMode);

        public abstract bool Write(ProbeSymbol symbol);

        /// <summary>
        /// The default read forms report failure with null outputs; derived classes override the
        /// forms their transport supports.
        /// </summary>
        public virtual bool Read(ProbeSymbol symbol, out SymbolUpdate symbolUpdate)
        {
            symbolUpdate = null;
            return false;
        }

        public virtual bool Read(ReadRequest request)
        {
            return false;
        }

        public virtual bool Read(IList<ProbeSymbol> symbols, out List<SymbolUpdate> symbolUpdates)
        {
            symbolUpdates = null;
            return false;
        }

        public abstract bool OpenTarget(out CommCapabilities capabilities);

        public abstract bool IsTargetOpened();

        public abstract bool CloseTarget();

        public abstract void ResetTarget();

        /// <summary>
        /// Must run before Start, Stop or ShutDown, which use the timer created here; overrides
        /// need to call it.
        /// </summary>
        public virtual void InitTarget()
        {
            InitStatsTimer();
            InitAndResetStats();
        }

        #endregion

        #region Runnable interface

        public virtual void Start()
        {
            StatisticsMode = StatisticsMode;
            _statsTimer.Start();
        }

        /// <summary>
        /// Stopping also zeroes the byte and symbol counters so that a later Start begins from
        /// nothing; the last posted message is left in place.
        /// </summary>
        public virtual void Stop()
        {
            _statsTimer.Stop();
            InitAndResetStats();
        }

        public virtual void ShutDown()
        {
            _statsTimer.Stop();

            InitAndResetStats();
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Compares the Int32 read from an endianness query answer with the two byte-reversed
        /// patterns; when neither matches, it returns false and leaves EndianMode unchanged.
        /// </summary>
        protected bool ProcessEndianness(int value)
        {
            if (value == ProbeProtocol.ProbeProtocol.BIG_ENDIAN)
            {
                EndianMode = EndiannessMode.BigEndian;
                return true;
            }
            if (value == ProbeProtocol.ProbeProtocol.LITTLE_ENDIAN)
            {
                EndianMode = EndiannessMode.LittleEndian;
                return true;
            }
            return false;
        }
        #endregion

        #region Private Methods

        private void UpdateStatsInStatusBar()
        {
            SetStatusBarMessage(MessagePosition.StatusBarRight, StatsMessage, true);
        }

        /// <summary>
        /// Inits the stats timer.
        /// </summary>
        private void InitStatsTimer()
        {
            // No need to customize the time out value is already 1 s.
            _statsTimer = new Timer(StatsIntervalInMilliseconds) { Enabled = false };

            // The timer is created disabled, so ticks begin only at Start; with no
            // SynchronizingObject set, Elapsed is raised on a thread pool thread.
            _statsTimer.Elapsed += StatsTimer_Elapsed;
        }

        /// <summary>
        /// Initializes and resets the stats.
        /// </summary>
        private void InitAndResetStats()
        {
            // Clears only the byte and symbol counters; TX_Count and RX_Count keep their values.
            NumBytesReceived = 0.0;
            NumBytesSent = 0.0;
            NumSymbolsSent = 0;
        }

        /// <summary>
        /// Wraps the message in a StatusBarRequestCommand tagged with DispatcherInvokerId and
        /// publishes it; status is passed through unchanged.
        /// </summary>
        protected void SetStatusBarMessage(MessagePosition position, string message, bool status = false)
        {
            var statusBarRequest = new StatusBarRequestCommand(DispatcherInvokerId) { Position = position, Message = message, Status = status };
            Ucprobe.Infrastructure.Model.Definitions.EventAggregator.SendMessage(statusBarRequest);
        }

        /// <summary>
        /// Handles the Elapsed event of the _statsTimer control: Triggered when the stats timer stats timer elapses the stats Interval in miliseconds
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Timers.ElapsedEventArgs"/> instance containing the event data.</param>
        private void StatsTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            var newStat = string.Empty;
            // 2560 bytes give 2.50; the digit grouping and decimal separator follow the current
            // culture.
            var numKbReceived = string.Format(CultureInfo.CurrentCulture, "{0:#,0.00}", NumBytesReceived / NumBytesInKb);
            var numKbSent = string.Format(CultureInfo.CurrentCulture, "{0:#,0.00}", NumBytesSent / NumBytesInKb);
            var numTxPackets = string.Format(CultureInfo.CurrentCulture, "{0:#,0}", TX_Count);
            var numRxPackets = string.Format(CultureInfo.CurrentCulture, "{0:#,0}", RX_Count);

            switch (StatisticsMode)
            {
                case StatisticsMode.BytesPerSecond:
                    // Example: 12 packets and 2560 bytes sent give "#Tx: 12 @2.50 KB/s".
                    var sendingSpeedMessage = TargetSendingSpeedUserMessage + @": " + numTxPackets + " @" + numKbSent + " " + SpeedMeasureUnit_Bytes;
                    var receivingSpeedMessage = TargetReceivingSpeedUserMessage + @": " + numRxPackets + " @" + numKbReceived + " " + SpeedMeasureUnit_Bytes;
                    newStat = sendingSpeedMessage + " - " + receivingSpeedMessage;
                    break;

                case StatisticsMode.SymbolsPerSecond:
                    // The send side reports the symbol count for the tick, while the receive side
                    // still reports KB.
                    var sendingSpeedMessagesPerSec = TargetSendingSpeedUserMessage + @": " + numTxPackets + " @" + NumSymbolsSent + " " + SpeedMeasureUnit_Symbols;
                    var receivingSpeedMessagesPerSec = TargetReceivingSpeedUserMessage + @": " + numRxPackets + " @" + numKbReceived + " " + SpeedMeasureUnit_Bytes;
                    newStat = sendingSpeedMessagesPerSec + " - " + receivingSpeedMessagesPerSec;
                    break;
            }

            // The message is stored before the reset, so the next tick's counting starts from zero
            // as soon as the text is built.
            StatsMessage = newStat;
            InitAndResetStats();
            UpdateStatsInStatusBar();
        }
        #endregion

        #endregion
    }
}
