/*
 * Labels X-axis values by how far they lie behind CurrentSample, rounded to a whole number, for
 * both tick and cursor labels; the owner must keep CurrentSample current as data arrives.
 */
using System;
using SciChart.Charting.Visuals.Axes.LabelProviders;

namespace Caltalix.Ucprobe.Controls.CustomControls.Graph.Common.Objects
{
    [CLSCompliant(false)]
    public class RelativeTimeLabelProvider : NumericLabelProvider
    {
        public double CurrentSample { get; set; }

        public override string FormatCursorLabel(IComparable dataValue)
        {
            var v = (double)dataValue;
            // Example: CurrentSample 500 and an axis value of 480 give the label "20".
            var secondsAgo = CurrentSample - v;
            return string.Format("{0:0}", secondsAgo);
    }

        public override string FormatLabel(IComparable dataValue)
        {
            var v = (double)dataValue;
            var secondsAgo = CurrentSample - v;
            return string.Format("{0:0}", secondsAgo);
        }

    }
}
