/*
 * Options for a memory dump view: the value source, a one-shot or continuous mode, and hex or
 * decimal display.
 */
namespace Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.MemoryDumpScreen.Common
{
    public enum MemDump_Source
    {
        MemoryAddress,
        SymbolBrowser
    }

    public enum MemDump_Mode
    {
        OneShot,
        Continuous
    }

    public enum MemDump_DataRepresentation
    {
        Hex,
        Dec, 
    }
}
