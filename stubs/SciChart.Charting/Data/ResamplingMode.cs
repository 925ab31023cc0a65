// Stand-in for SciChart.Data.Numerics.ResamplingMode.
namespace SciChart.Data.Numerics
{
    public enum ResamplingMode
    {
        None,
        MinMax,
        Mid,
        Max,
        Min,
        Auto
    }
}
