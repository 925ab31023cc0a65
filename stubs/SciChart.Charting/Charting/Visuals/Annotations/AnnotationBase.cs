// Stand-in for SciChart.Charting.Visuals.Annotations.AnnotationBase.
using System;
using System.Windows.Controls;

namespace SciChart.Charting.Visuals.Annotations
{
    /// <summary>
    /// An element placed on the chart at data or relative coordinates; the stand-in holds the
    /// placement and raises the drag events it is given, and draws nothing.
    /// </summary>
    public abstract class AnnotationBase : ContentControl, IAnnotation
    {
        public IComparable X1 { get; set; }

        public IComparable X2 { get; set; }

        public IComparable Y1 { get; set; }

        public IComparable Y2 { get; set; }

        public string XAxisId { get; set; }

        public string YAxisId { get; set; }

        public AnnotationCoordinateMode CoordinateMode { get; set; }

        public AnnotationCanvas AnnotationCanvas { get; set; }

        public HorizontalAnchorPoint HorizontalAnchorPoint { get; set; }

        public VerticalAnchorPoint VerticalAnchorPoint { get; set; }

        public bool IsEditable { get; set; }

        public bool IsHidden { get; set; }

        public event EventHandler DragStarted;

        public event EventHandler<AnnotationDragDeltaEventArgs> DragDelta;

        public event EventHandler DragEnded;

        public void Hide()
        {
            IsHidden = true;
        }

        public void Show()
        {
            IsHidden = false;
        }
    }
}
