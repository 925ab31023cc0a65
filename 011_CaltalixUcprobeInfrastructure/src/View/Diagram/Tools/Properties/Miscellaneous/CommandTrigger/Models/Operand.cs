/*
 * Comparison operators that command-trigger conditions can choose from, five in all.
 */
namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.CommandTrigger.Models
{
    public enum Operand
    {
        IsEqual,
        IsLess,
        IsGreater,
        IsLessThanOrEqual,
        IsGreaterThanOrEqual
    }
}
