// Stand-in for SciChart.Charting.Visuals.SciChartSurface.
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using SciChart.Charting.ChartModifiers;
using SciChart.Charting.Model.ChartSeries;
using SciChart.Charting.Visuals.Annotations;
using SciChart.Charting.Visuals.Axes;
using SciChart.Charting.Visuals.RenderableSeries;
using SciChart.Drawing.Common;

namespace SciChart.Charting.Visuals
{
    /// <summary>
    /// The chart control: holds its axes, series, modifiers and annotations. The stand-in draws
    /// nothing.
    /// </summary>
    public class SciChartSurface : Control, IDisposable
    {
        public static readonly DependencyProperty YAxesProperty =
            DependencyProperty.Register("YAxes", typeof(AxisCollection), typeof(SciChartSurface));

        public static readonly DependencyProperty ChartModifierProperty =
            DependencyProperty.Register("ChartModifier", typeof(IChartModifier), typeof(SciChartSurface));

        public static readonly DependencyProperty AnnotationsProperty =
            DependencyProperty.Register("Annotations", typeof(AnnotationCollection), typeof(SciChartSurface));

        public static readonly DependencyProperty SeriesSourceProperty =
            DependencyProperty.Register("SeriesSource", typeof(ObservableCollection<IChartSeriesViewModel>), typeof(SciChartSurface));

        public static readonly DependencyProperty ChartTitleProperty =
            DependencyProperty.Register("ChartTitle", typeof(string), typeof(SciChartSurface));

        /// <summary>
        /// SetRuntimeLicenseKey only stores the key here and nothing reads it, whereas SciChart
        /// checks the key to license its charts.
        /// </summary>
        private static string runtimeLicenseKey;
        private int suspendCount;

        public SciChartSurface()
        {
            XAxes = new AxisCollection();
            YAxes = new AxisCollection();
            RenderableSeries = new ObservableCollection<IRenderableSeries>();
            Annotations = new AnnotationCollection();
        }

        /// <summary>
        /// The first X axis; setting it replaces the whole X axis collection.
        /// </summary>
        public IAxis XAxis
        {
            get { return XAxes.Count > 0 ? XAxes[0] : null; }
            set
            {
                XAxes.Clear();
                if (value != null) XAxes.Add(value);
            }
        }

        /// <summary>
        /// The first Y axis; setting it replaces the whole Y axis collection.
        /// </summary>
        public IAxis YAxis
        {
            get { return YAxes.Count > 0 ? YAxes[0] : null; }
            set
            {
                YAxes.Clear();
                if (value != null) YAxes.Add(value);
            }
        }

        /// <summary>
        /// XAxes, RenderableSeries and RenderSurface are plain properties in this stub, while
        /// SciChart registers each as a dependency property, so here none of them can be the target
        /// of a binding or a style setter.
        /// </summary>
        public AxisCollection XAxes { get; set; }

        public AxisCollection YAxes
        {
            get { return (AxisCollection)GetValue(YAxesProperty); }
            set { SetValue(YAxesProperty, value); }
        }

        public ObservableCollection<IRenderableSeries> RenderableSeries { get; set; }

        public IChartModifier ChartModifier
        {
            get { return (IChartModifier)GetValue(ChartModifierProperty); }
            set { SetValue(ChartModifierProperty, value); }
        }

        public AnnotationCollection Annotations
        {
            get { return (AnnotationCollection)GetValue(AnnotationsProperty); }
            set { SetValue(AnnotationsProperty, value); }
        }

        /// <summary>
        /// The series to show, each pairing a data series with its renderable series.
        /// </summary>
        public ObservableCollection<IChartSeriesViewModel> SeriesSource
        {
            get { return (ObservableCollection<IChartSeriesViewModel>)GetValue(SeriesSourceProperty); }
            set { SetValue(SeriesSourceProperty, value); }
        }

        public string ChartTitle
        {
            get { return (string)GetValue(ChartTitleProperty); }
            set { SetValue(ChartTitleProperty, value); }
        }

        public IRenderSurface RenderSurface { get; set; }

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// True while a SuspendUpdates scope is open.
        /// </summary>
        public bool IsSuspended
        {
            get { return suspendCount > 0; }
        }

        public static void SetRuntimeLicenseKey(string key)
        {
            runtimeLicenseKey = key;
        }

        /// <summary>
        /// Holds redraws back until the returned scope is disposed.
        /// </summary>
        public IDisposable SuspendUpdates()
        {
            suspendCount++;
            return new UpdateSuspender(this);
        }

        /// <summary>
        /// Asks for a redraw; the stand-in draws nothing.
        /// </summary>
        public void InvalidateElement()
        {
        }

        public void Dispose()
        {
            IsDisposed = true;
        }

        private sealed class UpdateSuspender : IDisposable
        {
            private SciChartSurface surface;

            public UpdateSuspender(SciChartSurface surface)
            {
                this.surface = surface;
            }

            public void Dispose()
            {
                if (surface != null)
                {
                    surface.suspendCount--;
                    surface = null;
                }
            }
        }
    }
}
