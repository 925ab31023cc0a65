// Stand-in for SciChart.Data.Model.DoubleRange.
namespace SciChart.Data.Model
{
    public class DoubleRange : Range<double>
    {
        public DoubleRange()
        {
        }

        public DoubleRange(double min, double max)
            : base(min, max)
        {
        }

        public override DoubleRange AsDoubleRange()
        {
            return this;
        }
    }
}
