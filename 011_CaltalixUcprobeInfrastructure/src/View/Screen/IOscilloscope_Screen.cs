namespace Caltalix.Ucprobe.Infrastructure.View.Screen
{
    using System.Collections.Generic;
    using Caltalix.Ucprobe.Symbols.Common.Definition;

    /// <summary>
    /// An oscilloscope screen the control dispatcher hands symbols to, starts, stops and closes.
    /// </summary>
    public interface IOscilloscope_Screen
    {
        string ScreenId { get; }

        void AddSymbolsToControl(IEnumerable<ProbeSymbol> symbols);

        void DeleteScreen();

        void Close();
    }
}
