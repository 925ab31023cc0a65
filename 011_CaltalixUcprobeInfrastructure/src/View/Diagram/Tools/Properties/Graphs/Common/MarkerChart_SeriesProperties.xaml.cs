/*
 * Lets the user pick one scatter series of a chart surface and resize its point markers, while
 * exposing the graph's shared settings to XAML bindings. The constructor stores the wrapped graph
 * behavior, the scale settings and the surface. It then makes the control its own DataContext,
 * copies the surface's series into Series and selects the first. Selecting a series pushes its
 * marker width into the pointSizeValue control, and a value change from that control writes back
 * to the selected marker's width and height. The remaining settings hold no value here and pass
 * straight through to GraphBehavior or ScaleProperties.
 */
using System;
using Caltalix.Ucprobe.Infrastructure.Model;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using SciChart.Charting.Visuals;
using SciChart.Charting.Visuals.RenderableSeries;
using System.Windows.Controls;
using Telerik.Windows.Controls;

namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Graphs.Common {

    [CLSCompliant(false)]
    public partial class MarkerChart_SeriesProperties : UserControl, IGraphUIBehavior, INotifyPropertyChanged {

        #region Constructor

        /// <summary>
        /// InitializeComponent must come before InitProperties. Selecting the first series writes
        /// to pointSizeValue, and that named element is only created when the XAML content is
        /// built. A null chartMainObject fails later, inside InitSeries.
        /// </summary>
        public MarkerChart_SeriesProperties(IGraphUIBehavior graphBehavior, IScaleProperties scaleProperties,
            SciChartSurface chartMainObject)
        {
            this.InitializeComponent();

            this.GraphBehavior = graphBehavior;
            this.ScaleProperties = scaleProperties;
            this.ChartMainObject = chartMainObject;

            this.InitProperties();
        }

        #endregion

        #region Public Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Public Properties

        public IGraphUIBehavior GraphBehavior { get; set; }

        public IScaleProperties ScaleProperties { get; set; }

        [CLSCompliant(false)]
        public SciChartSurface ChartMainObject { get; set; }

        public ObservableCollection<XyScatterRenderableSeries> Series {
            get {
                return this.series;
            }
            set {
                this.series = value;
                this.OnPropertyChanged("Series");
            }
        }

        public XyScatterRenderableSeries SelectedSeries {
            get {
                return this.selectedSeries;
            }
            set {
                this.selectedSeries = value;
                this.OnPropertyChanged("SelectedSeries");
                // Only the marker's Width is shown, so a marker whose Height differs displays its
                // width. A null selection or a series with no PointMarker leaves the control at
                // its previous value.
                if (this.selectedSeries != null && this.selectedSeries.PointMarker != null) {
                    this.pointSizeValue.Value = this.selectedSeries.PointMarker.Width;
                }
            }
        }

        /// <summary>
        /// From here on, each setting is stored in GraphBehavior, and setting it raises no
        /// PropertyChanged from this control.
        /// </summary>
        public UpdateStyle TypeOfUpdateStyle {
            get { return this.GraphBehavior.TypeOfUpdateStyle; }
            set { this.GraphBehavior.TypeOfUpdateStyle = value; }
        }

        public int MaxNumSamples {
            get { return this.GraphBehavior.MaxNumSamples; }
            set { this.GraphBehavior.MaxNumSamples = value; }
        }

        public ChartType ChartType {
            get { return this.GraphBehavior.ChartType; }
            set { this.GraphBehavior.ChartType = value; }
        }

        public bool EraseTrace {
            get { return this.GraphBehavior.EraseTrace; }
            set { this.GraphBehavior.EraseTrace = value; }
        }

        public int XAxisFrom {
            get { return this.GraphBehavior.XAxisFrom; }
            set { this.GraphBehavior.XAxisFrom = value; }
        }

        public double XAxisTo {
            get { return this.GraphBehavior.XAxisTo; }
            set { this.GraphBehavior.XAxisTo = value; }
        }

        public double PrimaryYAxisFrom {
            get { return this.GraphBehavior.PrimaryYAxisFrom; }
            set { this.GraphBehavior.PrimaryYAxisFrom = value; }
        }

        public double PrimaryYAxisTo {
            get { return this.GraphBehavior.PrimaryYAxisTo; }
            set { this.GraphBehavior.PrimaryYAxisTo = value; }
        }

        /// <summary>
        /// Stores the rate before asking GraphBehavior to reload, so the reload uses the new value;
        /// bindings are notified last.
        /// </summary>
        public Caltalix.Ucprobe.Common.Definitions.UpdateFrequency UpdateRateInMs {
            get { return this.GraphBehavior.UpdateRateInMs; }
            set {
                this.GraphBehavior.UpdateRateInMs = value;
                this.GraphBehavior.ReloadProperties();
                this.OnPropertyChanged("UpdateRateInMs");
            }
        }

        // Graph ScaleProperties
        public double ScalingFactor {
            get { return this.ScaleProperties.ScalingFactor; }
            set { this.ScaleProperties.ScalingFactor = value; }
        }

        public double ScalingOffset {
            get { return this.ScaleProperties.ScalingOffset; }
            set { this.ScaleProperties.ScalingOffset = value; }
        }

        public string ScalingFormat {
            get { return this.ScaleProperties.ScalingFormat; }
            set { this.ScaleProperties.ScalingFormat = value; }
        }

        public int DecimalPlaces {
            get { return this.ScaleProperties.DecimalPlaces; }
            set { this.ScaleProperties.DecimalPlaces = value; }
        }

        public int LeadingZeroes {
            get { return this.ScaleProperties.LeadingZeroes; }
            set { this.ScaleProperties.LeadingZeroes = value; }
        }

        #endregion

        #region Private Members/Properties

        /// <summary>
        /// Consulted only by VerifyPropertyName; nothing in this class sets it, so it keeps its
        /// default of false.
        /// </summary>
        private bool ThrowOnInvalidPropertyName { get; set; }

        public string XAxis_Legend {
            get { return this.GraphBehavior.XAxis_Legend; }
            set { this.GraphBehavior.XAxis_Legend = value; }
        }

        public string YAxis_Legend {
            get { return this.GraphBehavior.YAxis_Legend; }
            set { this.GraphBehavior.YAxis_Legend = value; }
        }

        public bool Show_XAxisLabels {
            get { return this.GraphBehavior.Show_XAxisLabels; }
            set { this.GraphBehavior.Show_XAxisLabels = value; }
        }

        public bool ShowLegend {
            get { return this.GraphBehavior.ShowLegend; }
            set { this.GraphBehavior.ShowLegend = value; }
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Required by IGraphUIBehavior. No setting is cached in this control, so there is nothing
        /// to reload.
        /// </summary>
        public void ReloadProperties() {
            // Nothing to do here...
        }

        // Series Properties Events
        private void PointSizeValue_ValueChanged(object sender, RadRangeBaseValueChangedEventArgs e) {
            // Writes the same value to Width and Height, so the marker stays square: entering 9
            // for a series whose marker is 5 by 5 makes it 9 by 9. Nothing changes if there is no
            // selection, the series has no marker, or the control has been cleared and has no
            // value.
            if (this.SelectedSeries != null && this.SelectedSeries.PointMarker != null && this.pointSizeValue.Value.HasValue) {
                this.SelectedSeries.PointMarker.Width = this.pointSizeValue.Value.Value;
                this.SelectedSeries.PointMarker.Height = this.pointSizeValue.Value.Value;
            }
        }
        #endregion

        #region Private Methods

        private void InitProperties() {
            this.DataContext = this;
            this.InitSeries();
        }

        /// <summary>
        /// Takes one snapshot of the surface's series at construction. Each entry is cast to
        /// XyScatterRenderableSeries, so any other series type throws InvalidCastException. When
        /// the list is not empty, selecting its first entry also loads that marker's width into
        /// pointSizeValue.
        /// </summary>
        private void InitSeries() {
            this.Series = new ObservableCollection<XyScatterRenderableSeries>();
            foreach (var sciChartData in this.ChartMainObject.RenderableSeries) {
                XyScatterRenderableSeries data = (XyScatterRenderableSeries)sciChartData;
                this.Series.Add(data);
            }
            if (this.Series.Count > 0) {
                this.SelectedSeries = this.Series[0];
            }
            // Raised again so that bindings refresh even when the list is empty and SelectedSeries
            // was never assigned.
            this.OnPropertyChanged("Series");
            this.OnPropertyChanged("SelectedSeries");
        }
 
        private void OnPropertyChanged(string propertyName) {
            // The local copy keeps the null check and the call on the same delegate, even if a
            // handler unsubscribes in between.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null) {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        /// <summary>
        /// Active only in DEBUG builds. A name missing from the TypeDescriptor properties throws
        /// only when ThrowOnInvalidPropertyName is true.
        /// </summary>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        private void VerifyPropertyName(string propertyName) {
            // Verify that the property name matches a real,  
            // public, instance property on this object.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null) {
                string msg = "Invalid property name: " + propertyName;
                if (this.ThrowOnInvalidPropertyName)
                    throw new System.Exception(msg);
            }
        }
        #endregion



        #region Private Fields

        /// <summary>
        /// Change these through their properties so that bindings are notified.
        /// </summary>
        private ObservableCollection<XyScatterRenderableSeries> series;
        private XyScatterRenderableSeries selectedSeries;

        #endregion
    }
}
