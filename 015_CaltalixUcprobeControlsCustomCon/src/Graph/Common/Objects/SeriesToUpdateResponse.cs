/*
 * Dispatcher command naming the symbol series to refresh, how to update them and whether to erase
 * the existing trace. Its fields match the arguments XyGraphBase.OnStartGraphUpdate takes.
 */
using Caltalix.Ucprobe.Controls.CustomControls.Graph.Common.Interfaces;
using Caltalix.Ucprobe.Infrastructure.Model;
using System.Collections.Generic;
using Caltalix.Ucprobe.Infrastructure.Model.RequestDispatcher.Commands.General;


namespace Caltalix.Ucprobe.Controls.CustomControls.Graph.Common.Objects {
    public sealed class SeriesToUpdateResponse:DispatcherCommand {
        public SeriesToUpdateResponse(string invokerId):base(invokerId) { }
        public IEnumerable<ISymbolSeries> SeriesToBeUpdated { get; set; }
        public UpdateStyle UpdateMode { get; set; }
        public bool EraseTrace { get; set; }
    }
}
