// Stand-in for SciChart.Charting.Visuals.Annotations.AnnotationDragDeltaEventArgs.
using System;

namespace SciChart.Charting.Visuals.Annotations
{
    public class AnnotationDragDeltaEventArgs : EventArgs
    {
        public AnnotationDragDeltaEventArgs(double horizontalOffset, double verticalOffset)
        {
            HorizontalOffset = horizontalOffset;
            VerticalOffset = verticalOffset;
        }

        public double HorizontalOffset { get; private set; }

        public double VerticalOffset { get; private set; }
    }
}
