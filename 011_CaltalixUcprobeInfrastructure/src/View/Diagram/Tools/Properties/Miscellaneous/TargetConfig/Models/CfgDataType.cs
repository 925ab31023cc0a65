namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.TargetConfig.Models
{
    /// <summary>
    /// The kind of value a configuration file line writes to its symbol. A line whose value is
    /// not recognised is Unknown (shown as N/A) and then takes its symbol's type.
    /// </summary>
    public enum CfgDataType
    {
        Unknown,
        Undefined = Unknown,
        N_A = Unknown,
        Integer,
        Real,
        Float = Real,
        Hexadecimal,
        Boolean,
        Char,
        String
    }
}
