/*
 * Holds the trigger table's state: the trigger rows, plus table-wide symbol holders for the
 * trigger count, recorder data, probe and target status, and the size of one trigger entry.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;

namespace Caltalix.Ucprobe.Controls.CustomControls.Writable.uCTrace.Trigger.Models
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    internal class TraceTriggersTable
    {
        public ObservableCollection<TraceTrigger> Rows = new ObservableCollection<TraceTrigger>();
        public TriggerSymbol<int> TraceTrigs_Qty = new TriggerSymbol<int>();
        public TriggerSymbol<byte[]> RecorderData = new TriggerSymbol<byte[]>();
        public TriggerSymbol<EpStatus> TraceTrigs_Status_Probe = new TriggerSymbol<EpStatus>();
        public TriggerSymbol<EpStatus> TraceTrigs_Status_Target = new TriggerSymbol<EpStatus>();
        public TriggerSymbol<int> SizeOf_TraceTrigs_Trig = new TriggerSymbol<int>();
    }
}
