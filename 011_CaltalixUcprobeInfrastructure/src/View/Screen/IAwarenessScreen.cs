namespace Caltalix.Ucprobe.Infrastructure.View.Screen
{
    using Caltalix.Ucprobe.Symbols.Common.Definition;

    /// <summary>
    /// A kernel, TCP/IP or library awareness screen the control dispatcher starts, stops and closes.
    /// </summary>
    public interface IAwarenessScreen
    {
        string ScreenId { get; }

        ProbeSymbol GetSymbolInformation(string name, bool hardCodedSymbol = true, bool searchByMemoryAddress = false);

        void DeleteScreen();

        void Close();
    }
}
