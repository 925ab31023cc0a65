/*
 * Request message asking the control dispatcher to act on a screen or control. Action names the
 * operation, and the other properties carry whatever input that operation uses. Every property has
 * an open setter and none is filled by the constructor, so a receiver sees null, false or default
 * values for anything the sender left out.
 */
using System;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Caltalix.Ucprobe.Infrastructure.Model.RequestDispatcher.Commands.General;
using Caltalix.Ucprobe.Infrastructure.View.Screen;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using System.Windows;
using System.Xml.Linq;

namespace Caltalix.Ucprobe.Infrastructure.Model.RequestDispatcher.Commands.Controls
{
    /// <summary>
    /// Command should be use to request the deletion of a control
    /// </summary>
    public class ControlDispatcherRequestCommand : DispatcherCommand
    {
        #region CommandAction
        /// <summary>
        /// Numeric values are explicit and run from 0 to 15. The last six names are aliases that
        /// share a value with an earlier member, so a switch cannot list both an alias and its
        /// original, and ToString on such a value may return either name.
        /// </summary>
        public enum CommandAction
        {
            DeleteControlRequest = 0,
            AddSymbolsRequest = 1,
            AddAwarenessScreen = 2,
            RemoveAwarenessScreen = 3,
            Add_OS2_KAcreen = 4,
            Remove_OS2_KAcreen = 5,
            Add_TCP_IP_Screen = 6,
            Remove_TCP_IP_Screen = 7,
            Add_MemoryDump_Screen = 8,
            Remove_MemoryDump_Screen = 9,
            Add_USB_Screen = 10,
            Remove_USB_Screen = 11,
            Add_Lib_Screen = 12,
            Remove_Lib_Screen = 13,
            Add_Oscilloscope_Screen = 14,
            Remove_Oscilloscope_Screen = 15,
            // The names the control dispatcher adds and removes the TCP/IP, USB and Lib awareness
            // screens under, with the kernel awareness screen.
            AddAwarenessScreenFromDnpc_OS_TaskTrace = Add_TCP_IP_Screen,
            RemoveAwarenessScreenFromDnpc_OS_TaskTrace = Remove_TCP_IP_Screen,
            AddAwarenessScreenFromDnpc_OS_Stats = Add_USB_Screen,
            RemoveAwarenessScreenFromDnpc_OS_Stats = Remove_USB_Screen,
            AddAwarenessScreenFromDnpc_OS_ContextSwitching = Add_Lib_Screen,
            RemoveAwarenessScreenFromDnpc_OS_ContextSwitching = Remove_Lib_Screen
        }
        #endregion

        #region Constructor
        public ControlDispatcherRequestCommand(String invokerId)
            : base(invokerId)
        { }
        #endregion

        #region Properties
        public Boolean IsCopy { get; set; }
        public String ScreenId { get; set; }
        public String ControlType { get; set; }
        public Point DroppedPoint { get; set; }
        /// <summary>
        /// Left unset, Action is 0, which is DeleteControlRequest, so a command built without
        /// setting it reads as a delete request.
        /// </summary>
        public CommandAction Action { get; set; }
        public CustomDiagramNode Node { get; set; }
        public System.Collections.Generic.IEnumerable<ProbeSymbol> Symbols { get; set; }

        public IAwarenessScreen AwarenessScreen { get; set; }
        public IMemoryDumpScreen MemoryDumpScreen { get; set; }
        public IOscilloscope_Screen Oscilloscope_Screen { get; set; }

        public XElement Properties { get; set; }
        public String WorkspacePath { get; set; }
        public Definitions.ScreenType ScreenType { get; set; }
        #endregion
    }
}
