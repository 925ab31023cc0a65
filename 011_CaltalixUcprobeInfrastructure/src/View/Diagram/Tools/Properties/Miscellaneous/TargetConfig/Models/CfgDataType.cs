namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.TargetConfig.Models
{
    /// <summary>
    /// The kind of value a configuration file line writes to its symbol.
    /// </summary>
    public enum CfgDataType
    {
        Undefined,
        Unknown,
        N_A,
        Integer,
        Real,
        Float,
        Hexadecimal,
        Boolean,
        Char,
        String
    }
}
