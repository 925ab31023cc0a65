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

        /// <summary>
        /// The span of the range, Max - Min.
        /// </summary>
        public double Diff
        {
            get { return Max - Min; }
        }

        public override DoubleRange AsDoubleRange()
        {
            return this;
        }
    }
}
