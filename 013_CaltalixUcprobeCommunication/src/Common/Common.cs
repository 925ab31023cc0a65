/*
 * Holds a shared closing timeout and a helper that packs a symbol, its raw value bytes and a time
 * stamp into a new SymbolUpdate.
 */
using Caltalix.Ucprobe.Symbols.Common.Definition;
using Caltalix.Ucprobe.Symbols.Common.Update;

namespace Caltalix.Ucprobe.Communication.Common
{
    public static class Common
    {
        public const int ClosingTimeoutValue = 50;

        public static SymbolUpdate CreateSymbolUpdate(ProbeSymbol symbol, byte[] value, int timeStamp = 0)
        {
            var newSymbolUpdate = new SymbolUpdate();
            newSymbolUpdate.SetOutput(value);
            newSymbolUpdate.Symbol = symbol;
            // The time stamp defaults to 0 when the caller has none to give.
            newSymbolUpdate.TimeStamp = timeStamp;
            return newSymbolUpdate;
        }
    }
}
