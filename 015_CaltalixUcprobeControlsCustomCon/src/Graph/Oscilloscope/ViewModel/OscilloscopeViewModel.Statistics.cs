using System;
using System.Linq;

namespace Caltalix.Ucprobe.Controls.CustomControls.Graph.Oscilloscope.ViewModel
{
    public sealed partial class OscilloscopeViewModel
    {
        /// <summary>
        /// Average of the samples between the cursors.
        /// </summary>
        public static double Mean(double[] values)
        {
            return values.Average();
        }

        /// <summary>
        /// Root mean square of the samples between the cursors.
        /// </summary>
        public static double RootMeanSquare(double[] values)
        {
            return Math.Sqrt(values.Sum(v => v * v) / values.Length);
        }
    }
}
