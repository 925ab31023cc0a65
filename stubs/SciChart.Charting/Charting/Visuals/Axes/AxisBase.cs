// Stand-in for SciChart.Charting.Visuals.Axes.AxisBase.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using SciChart.Charting.Visuals.Axes.LabelProviders;
using SciChart.Data.Model;

namespace SciChart.Charting.Visuals.Axes
{
    /// <summary>
    /// An axis of a chart surface, holding its range and look; the stand-in draws nothing.
    /// </summary>
    public abstract class AxisBase : ContentControl, IAxis
    {
        public static readonly DependencyProperty VisibleRangeProperty =
            DependencyProperty.Register("VisibleRange", typeof(IRange), typeof(AxisBase));

        public static readonly DependencyProperty FlipCoordinatesProperty =
            DependencyProperty.Register("FlipCoordinates", typeof(bool), typeof(AxisBase));

        public static readonly DependencyProperty LabelProviderProperty =
            DependencyProperty.Register("LabelProvider", typeof(ILabelProvider), typeof(AxisBase));

        public static readonly DependencyProperty AxisTitleProperty =
            DependencyProperty.Register("AxisTitle", typeof(string), typeof(AxisBase));

        public static readonly DependencyProperty DrawLabelsProperty =
            DependencyProperty.Register("DrawLabels", typeof(bool), typeof(AxisBase), new PropertyMetadata(true));

        /// <summary>
        /// Defaults to null in this stub. SciChart's axes default their Id to DefaultAxisId, the id
        /// that series and annotations match by default.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// In this stub, setting the range only stores it. SciChart's axis also raises
        /// VisibleRangeChanged and redraws.
        /// </summary>
        public IRange VisibleRange
        {
            get { return (IRange)GetValue(VisibleRangeProperty); }
            set { SetValue(VisibleRangeProperty, value); }
        }

        public AxisAlignment AxisAlignment { get; set; }

        public bool FlipCoordinates
        {
            get { return (bool)GetValue(FlipCoordinatesProperty); }
            set { SetValue(FlipCoordinatesProperty, value); }
        }

        public ILabelProvider LabelProvider
        {
            get { return (ILabelProvider)GetValue(LabelProviderProperty); }
            set { SetValue(LabelProviderProperty, value); }
        }

        public string AxisTitle
        {
            get { return (string)GetValue(AxisTitleProperty); }
            set { SetValue(AxisTitleProperty, value); }
        }

        public bool DrawLabels
        {
            get { return (bool)GetValue(DrawLabelsProperty); }
            set { SetValue(DrawLabelsProperty, value); }
        }

        public double TitleFontSize { get; set; }

        public int MaxAutoTicks { get; set; }

        public int MinorsPerMajor { get; set; }

        public bool DrawMajorTicks { get; set; }

        public bool DrawMinorTicks { get; set; }

        public bool DrawMajorGridLines { get; set; }

        public bool DrawMinorGridLines { get; set; }

        public bool DrawMajorBands { get; set; }

        public Brush TickTextBrush { get; set; }

        public Style MajorGridLineStyle { get; set; }

        public Style MinorGridLineStyle { get; set; }

        /// <summary>
        /// Asks for the axis to be redrawn; the stand-in draws nothing.
        /// </summary>
        public void InvalidateElement()
        {
        }
    }
}
