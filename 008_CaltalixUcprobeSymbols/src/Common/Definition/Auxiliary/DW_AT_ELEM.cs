namespace Caltalix.Ucprobe.Symbols.Common.Definition.Auxiliary
{
    /// <summary>
    /// DWARF attributes read from a debug entry, with the standard's numbers. The names are the
    /// text matched in readelf's output.
    /// </summary>
    public enum DW_AT_ELEM
    {
        DW_AT_location = 0x02,
        DW_AT_name = 0x03,
        DW_AT_byte_size = 0x0b,
        DW_AT_bit_offset = 0x0c,
        DW_AT_bit_size = 0x0d,
        DW_AT_language = 0x13,
        DW_AT_const_value = 0x1c,
        DW_AT_producer = 0x25,
        DW_AT_upper_bound = 0x2f,
        DW_AT_count = 0x37,
        DW_AT_data_member_location = 0x38,
        DW_AT_encoding = 0x3e,
        DW_AT_specification = 0x47,
        DW_AT_type = 0x49,
        DW_AT_data_bit_offset = 0x6b
    }
}
