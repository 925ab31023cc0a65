namespace Caltalix.Ucprobe.Symbols.Common.Definition.Auxiliary
{
    /// <summary>
    /// Source language of a compile unit (DW_AT_language), with the DWARF standard's numbers;
    /// 0 when the language is not known.
    /// </summary>
    public enum Source_Language
    {
        UNKNOW = 0
    }
}
