/*
 * Scaling contract: a factor and an offset applied to values, plus a format string, decimal places
 * and leading zeroes for display.
 */
namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties
{
    public interface IScaleProperties
    {
        double ScalingFactor { get; set; }
        double ScalingOffset { get; set; }

        string ScalingFormat { get; set; }
        int DecimalPlaces { get; set; }
        int LeadingZeroes { get; set; }
    }
}
