namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.TargetConfig.Models
{
    /// <summary>
    /// Where a configuration file line stands. The status image of a value n is the resource
    /// Controls_TargetConfig_ParsedSymbolStatus_n; None shows none.
    /// </summary>
    public enum ParsedSymbolStatus
    {
        None = 0,
        Undefined = None,
        WaitingForSymbol = 1,
        Write = 2,
        Sucessful = 3,
        Symbol_NF = 4,
        NotFound = Symbol_NF,
        UnknownSymbol = 5,
        NotSupportedPointerX = 6,
        ValueOutOfBoundX = 7,
        NotSupportedVoid = 8,
        MemoryAddressNotAvailable = 9
    }
}
