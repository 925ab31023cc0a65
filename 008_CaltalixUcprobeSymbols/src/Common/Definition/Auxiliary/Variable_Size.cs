namespace Caltalix.Ucprobe.Symbols.Common.Definition.Auxiliary
{
    /// <summary>
    /// Width of a maskable variable; each value is its number of bits.
    /// </summary>
    public enum Variable_Size
    {
        NA = 0,
        Not_Supported = NA,
        Bits_8 = 8,
        Bits_16 = 16,
        Bits_32 = 32,
        Bits_64 = 64
    }
}
