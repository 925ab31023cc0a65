using System;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Threading;
using Caltalix.Ucprobe.ApplicationSystem.SymbolsManagment;
using Caltalix.Ucprobe.Common;
using Caltalix.Ucprobe.Common.Definitions;
using Caltalix.Ucprobe.Common.Settings.Application;
using Caltalix.Ucprobe.Common.Settings.Interfaces;
using Caltalix.Ucprobe.Common.Settings.Target;
using Caltalix.Ucprobe.Communication.Common.Requests;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.Model.RequestDispatcher.EventAggregator;
using Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using Xunit;

namespace Caltalix.Ucprobe.Tests.App
{
    /// <summary>
    /// A control's write handed to the communication singleton, which the application routes to its
    /// symbols dispatcher, and on through the selected TCP/IP link to the stand-in board.
    /// </summary>
    public class SymbolsDispatcherTests : IDisposable
    {
        const uint Ram = 0x20000000;
        readonly ProbeTarget.ProbeTarget board = new ProbeTarget.ProbeTarget(Ram, 64);
        readonly SymbolsDispatcher dispatcher;

        static SymbolsDispatcherTests()
        {
            // Mono cannot load AppSystem (its fields are WPF windows). Start names it for a target
            // that does not open, so Start's first compile throws; after that the call throws only
            // if it runs.
            try { new SymbolsDispatcher().Start(); }
            catch (TypeLoadException) { }
        }

        public SymbolsDispatcherTests()
        {
            dispatcher = Started(new TCPIPSettings { RemoteHost = "127.0.0.1", RemotePort = board.Port.ToString(CultureInfo.InvariantCulture) });
        }

        /// <summary>
        /// A dispatcher joined and started as AppSystem.InitApplicationModules and
        /// StartCollectingData do it, for a workspace whose selected interface is the one given.
        /// </summary>
        internal static SymbolsDispatcher Started(ISettings selected)
        {
            Definitions.EventAggregator = new DispatcherEventAggregator(new Microsoft.Practices.Prism.Events.EventAggregator());
            var dispatcher = new SymbolsDispatcher();
            SendSymbolsToSymbolsDispatcher.Instance.AddSymbols_Command = dispatcher.OnCommunicationRequestCommand;
            dispatcher.SetCommunicationSettings(Selecting(selected));
            dispatcher.Start();
            return dispatcher;
        }

        /// <summary>
        /// Communication settings of a little-endian target whose selected interface is the one given.
        /// </summary>
        internal static CommunicationSettings Selecting(ISettings selected)
        {
            var settings = new CommunicationSettings(null)
            {
                Interfaces = new System.Collections.Generic.List<ISettings> { selected },
                EndianMode = EndiannessMode.LittleEndian,
                StatisticsMode = StatisticsMode.BytesPerSecond
            };
            settings.SelectedInterface = selected;
            return settings;
        }

        static ProbeSymbol Symbol(uint address, int size)
        {
            // A variable of the symbol file, as the ELF parser makes it.
            return new ProbeSymbol(size, address.ToString("X"), "unsigned int", SymbolsDefinitions.SymbolType.Variable);
        }

        internal static void WaitFor(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            while (!condition() && watch.ElapsedMilliseconds < 5000) Thread.Sleep(10);
        }

        [Fact]
        public void ABoardsValueIsShownAsThatNumber()
        {
            // The control's update goes through the WPF main window, which Mono lacks, so the value
            // is taken where the dispatcher's read hands it on.
            BitConverter.GetBytes(100u).CopyTo(board.Memory, 4);
            var request = new ReadRequest(Symbol(Ram + 4, 4));

            typeof(SymbolsDispatcher).GetMethod("PerformRead", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dispatcher, new object[] { request });

            Assert.Equal("100", Definitions.GetFormattedValue(request.Symbol.DataType, 4, request.ControlUpdate.Value));
        }

        [Fact]
        public void AControlsWriteReachesTheTarget()
        {
            // As a writable control encodes the number it sends.
            var symbol = Symbol(Ram + 4, 4);
            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(symbol, null, "AUX",
                TargetTaskType.TaskType.Write, 0, Definitions.GetByteInformation(symbol, 0x12345678));

            WaitFor(() => BitConverter.ToUInt32(board.Memory, 4) == 0x12345678);
            Assert.Equal(0x12345678u, BitConverter.ToUInt32(board.Memory, 4));
        }

        [Fact]
        public void AMaskedWriteChangesOnlyTheMaskedBits()
        {
            board.Memory[0] = 0x83;
            var field = Symbol(Ram, 1);
            field.Mask_Enabled = true;
            field.Mask_Start_Bit = 6;
            field.Mask_End_Bit = 4;

            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(field, null, "AUX",
                TargetTaskType.TaskType.Write, 0, new byte[] { 0x05 });

            // Bits 4..6 take 101; bits 0, 1 and 7 keep what the board held.
            WaitFor(() => board.Memory[0] != 0x83);
            Assert.Equal(0xD3, board.Memory[0]);
        }

        [Fact]
        public void TheOscilloscopesResetWriteGoesOutAtOnce()
        {
            // As the oscilloscope resets its trigger: a write with counters that flushes its queued reads.
            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(Symbol(Ram + 8, 2), null, "AUX",
                TargetTaskType.TaskType.WriteWithCounters, 0, new byte[] { 0x34, 0x12 }, true);

            Assert.Equal(0x1234, BitConverter.ToUInt16(board.Memory, 8));
        }

        public void Dispose()
        {
            dispatcher.Stop();
            SendSymbolsToSymbolsDispatcher.Instance.AddSymbols_Command = null;
            board.Dispose();
        }
    }
}
