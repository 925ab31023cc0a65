/*
 * One read or write job for the communication side, built by the symbol dispatcher. It holds the
 * symbol, the object to update with the result, the task type, a schedule count, the bytes to
 * write and two flags.
 */
using System;
using Caltalix.Ucprobe.Infrastructure.View.Screen;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using Caltalix.Ucprobe.Common.Definitions;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
namespace Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser
{
    [CLSCompliant(false)]
    public class CommunicationRequest
    {
        public ProbeSymbol Symbol { get; set; }
        public IUpdate ObjectToUpdate { get; set; }
        public TargetTaskType.TaskType Task { get; set; }
        public Int32 NumTimesToSchedule { get; set; }
        public Byte[] ValueToWrite { get; set; }
        public Boolean FlushCollections { get; set; }
        public Boolean IsScopeRequest { get; set; }    
    }
}
