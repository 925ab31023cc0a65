/*
 * Carries one control value update: the raw bytes, the formatted value, a timestamp and the source
 * symbol, with IsValidUpdate starting true.
 */
using System;
using Caltalix.Ucprobe.Symbols.Common.Definition;
namespace Caltalix.Ucprobe.Infrastructure.Model.Common
{
    [CLSCompliant(false)]
    public class ControlUpdate
    {
        public ControlUpdate()
        {
            IsValidUpdate = true;
        }
        public object FormattedValue { get; set; }

        public Byte[] Value { get; set; }

        public long Timestamp { get; set; }

        public ProbeSymbol Symbol { get; set; }

        public Boolean IsValidUpdate { get; set; }
    }
}
