/*
 * Defines the request objects that describe one target task for a symbol. Each concrete
 * constructor fixes the Task kind and stores the symbol, and the read variants also create an
 * empty ControlUpdate and update-request container so callers can fill them in without null
 * checks.
 */
using static Caltalix.Ucprobe.Common.Definitions.TargetTaskType;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using System;
using System.Collections.Generic;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;

namespace Caltalix.Ucprobe.Communication.Common.Requests
{
    /// <summary>
    /// Base holding the symbol and task kind; subclasses set Task in their constructors, and
    /// nothing here checks that it matches the subclass.
    /// </summary>
    public abstract class ITargetRequest
    {
        public ProbeSymbol Symbol { get; set; }

        public TaskType Task { get; set; }
    }

    [System.Diagnostics.DebuggerDisplay("Symbol={Symbol.DisplayName}")]
    public class ReadRequest : ITargetRequest
    {
        public ReadRequest(ProbeSymbol symbol)
        {
            Task = TaskType.Read;
            Symbol = symbol;
            UpdatesRequest = new List<UpdateControlRequest>();
            ControlUpdate = new ControlUpdate();
        }
        public List<UpdateControlRequest> UpdatesRequest { get; set; }

        public ControlUpdate ControlUpdate { get; set; }
    }

    public class ReadWithCounterRequest : ITargetRequest
    {

        public ReadWithCounterRequest(ProbeSymbol symbol)
        {
            Task = TaskType.ReadWithCounter;
            Symbol = symbol;
            ControlUpdate = new ControlUpdate();
            UpdateRequest = new UpdateControlRequest();
        }

        public UpdateControlRequest UpdateRequest { get; set; }

        public int NumTimesToSchedule { get; set; }

        public ControlUpdate ControlUpdate { get; set; }

        public bool IsScopeRequest { get; set; }


    }
    /// <summary>
    /// Pairs a symbol with the IUpdate object to refresh and the active group name; a ReadRequest
    /// holds a list of these, while a ReadWithCounterRequest holds one.
    /// </summary>
    [CLSCompliant(false)]
    public class UpdateControlRequest
    {

        public IUpdate ObjectToUpdate { get; set; }

        public string ActiveGroup { get; set; }

        public ProbeSymbol Symbol { get; set; }
    }

    public class WriteRequest : ITargetRequest
    {
        public WriteRequest(ProbeSymbol symbol)
        {
            Task = TaskType.Write;
            Symbol = symbol;
        }
        /// <summary>
        /// Left null by the constructor, so callers must set it before the write is carried out.
        /// </summary>
        public byte[] ValueToWrite { get; set; }

    }
}
