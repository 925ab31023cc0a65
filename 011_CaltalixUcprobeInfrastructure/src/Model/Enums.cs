/*
 * Shared enums for chart update style, plot mode and type, logical and comparison operators, and
 * file size units. The first three give explicit numbers, and each of them has a NotApplied member
 * for settings that do not apply.
 */
namespace Caltalix.Ucprobe.Infrastructure.Model
{
     public enum UpdateStyle
        {
            ScrollLeft = 0,
            Sweep = 1,
            Burst = 2,
            NotApplied = 3
    }

    public enum PlotMode
    {
        Burst=0,
        Plot=1,
        NotApplied=2,
    }

    public enum PlotModeType
    {
        Strip = 0,
        Scope = 1,
        NotApplied=2
    }

    public enum LogicalOperator
    {
        AND,
        OR,
        XOR
    }

    public enum ComparisonType
    {
        IsEqualTo,
        IsNotEqualTo,
        IsLessThan,
        IsLessThanOrEqualTo,
        IsGreaterThanOrEqualTo,
        IsGreaterThan
    }


    public enum FileSizeUnits
    {
        MB,
        KB
    }



}
