namespace Caltalix.Ucprobe.Symbols.Common.Definition.Auxiliary
{
    /// <summary>
    /// DWARF base type encoding (DW_AT_encoding), with the standard's numbers.
    /// </summary>
    public enum DataType_Encoding
    {
        DW_ATE_address = 0x01
    }
}
