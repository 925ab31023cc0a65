namespace Caltalix.Ucprobe.Infrastructure.View.Screen
{
    using System.Collections.Generic;
    using Caltalix.Ucprobe.Symbols.Common.Definition;

    /// <summary>
    /// A memory dump screen the control dispatcher hands symbols to, starts, stops and closes.
    /// </summary>
    public interface IMemoryDumpScreen
    {
        string ScreenId { get; }

        void AddSymbolsToControl(IEnumerable<ProbeSymbol> symbols);

        void DeleteScreen();

        void Close();
    }
}
