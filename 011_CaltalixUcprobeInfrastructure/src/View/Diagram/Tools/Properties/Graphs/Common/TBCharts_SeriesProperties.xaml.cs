/*
 * Shows the line series of a time-based chart for selection and exposes that chart's settings to
 * XAML bindings. It wraps a single ITimeBasedChartProperties object, takes the chart surface from
 * it, and itself implements that interface by forwarding each member to it. At construction it
 * becomes its own DataContext, copies the surface's series into Series and selects the first. All
 * other settings, and ReloadProperties, pass straight through to the wrapped object.
 */
using System;
using Caltalix.Ucprobe.Infrastructure.Model;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using SciChart.Charting.Visuals;
using System.Windows.Controls;
using SciChart.Charting.Visuals.RenderableSeries;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Graphs.TimeBased;

namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Graphs.Common {

    [CLSCompliant(false)]
    public partial class TBCharts_SeriesProperties : UserControl, INotifyPropertyChanged, ITimeBasedChartProperties {

        #region Constructor

        /// <summary>
        /// A null tbChartProperties, or one whose ChartMainObject is null, fails inside InitSeries
        /// with a NullReferenceException.
        /// </summary>
        public TBCharts_SeriesProperties(ITimeBasedChartProperties tbChartProperties) {
            this.InitializeComponent();

            this.Properties = tbChartProperties;

            this.InitProperties();
        }

        #endregion

        #region Public Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Public Properties 

        /// <summary>
        /// Assigned only in the constructor; every forwarding getter and setter below reads it on
        /// each access.
        /// </summary>
        private ITimeBasedChartProperties Properties { get; set; }

        public ObservableCollection<FastLineRenderableSeries> Series {
            get {
                return this.series;
            }
            set {
                this.series = value;
                this.OnPropertyChanged("Series");
            }
        }

        public FastLineRenderableSeries SelectedSeries {
            get {
                return this.selectedSeries;
            }
            set {
                this.selectedSeries = value;
                this.OnPropertyChanged("SelectedSeries");
            }
        }

        private bool ThrowOnInvalidPropertyName { get; set; }

        [CLSCompliant(false)]
        //Used by Series
        public SciChartSurface ChartMainObject 
        {
            // Read from the wrapped object on every access, yet InitSeries reads it only once, so
            // Series keeps the series of the surface that was present at construction.
            get { return this.Properties.ChartMainObject; }
        }

        // Properties 
        public UpdateStyle TypeOfUpdateStyle {
            // These setters raise no PropertyChanged from this control, UpdateRateInMs included;
            // the value is simply stored on the wrapped object.
            get { return this.Properties.TypeOfUpdateStyle; }
            set { this.Properties.TypeOfUpdateStyle = value; }
        }

        public int MaxNumSamples {
            get { return this.Properties.MaxNumSamples; }
            set { this.Properties.MaxNumSamples = value; }
        }

        public bool EraseTrace {
            get { return this.Properties.EraseTrace; }
            set { this.Properties.EraseTrace = value; }
        }

        public double XAxisFrom {
            get { return this.Properties.XAxisFrom; }
            set { this.Properties.XAxisFrom = value; }
        }

        public double XAxisTo {
            get { return this.Properties.XAxisTo; }
            set { this.Properties.XAxisTo = value; }
        }

        public double PrimaryYAxisFrom {
            get { return this.Properties.PrimaryYAxisFrom; }
            set {this.Properties.PrimaryYAxisFrom = value; }
        }

        public double PrimaryYAxisTo {
            get { return this.Properties.PrimaryYAxisTo; }
            set { this.Properties.PrimaryYAxisTo = value; }
        }

        public Caltalix.Ucprobe.Common.Definitions.UpdateFrequency UpdateRateInMs {
            get { return this.Properties.UpdateRateInMs; }
            set { this.Properties.UpdateRateInMs = value; }
        }

        public string XAxis_Legend {
            get { return this.Properties.XAxis_Legend; }
            set { this.Properties.XAxis_Legend = value; }
        }

        public string YAxis_Legend {
            get { return this.Properties.YAxis_Legend; }
            set { this.Properties.YAxis_Legend = value; }
        }
        #endregion

        #region Private Methods

        private void InitProperties() {
            this.DataContext = this;
            this.InitSeries();
        }

        /// <summary>
        /// Each surface series is cast to FastLineRenderableSeries, so a series of any other type
        /// throws InvalidCastException and aborts construction. With no series, SelectedSeries
        /// stays null.
        /// </summary>
        private void InitSeries() {
            this.Series = new ObservableCollection<FastLineRenderableSeries>();
            foreach (var sciChartData in this.ChartMainObject.RenderableSeries) {
                FastLineRenderableSeries data = (FastLineRenderableSeries)sciChartData;
                this.Series.Add(data);
            }
            if (this.Series.Count > 0) {
                this.SelectedSeries = this.Series[0];
            }
            // Raised again so that bindings refresh even when nothing was selected.
            this.OnPropertyChanged("Series");
            this.OnPropertyChanged("SelectedSeries");
        }

        private void OnPropertyChanged(string propertyName) {
            // Copying to a local avoids calling a delegate that became null after the check.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null) {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        /// <summary>
        /// Active only in DEBUG builds; it throws on a missing property name only when
        /// ThrowOnInvalidPropertyName is true.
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

        #region Reload Methods

        /// <summary>
        /// Passes the request on to the wrapped object; this control holds no settings of its own
        /// to refresh.
        /// </summary>
        public void ReloadProperties() {
            this.Properties.ReloadProperties();
        }

        #endregion

        #region Private Fields
        /// <summary>
        /// Set these through Series and SelectedSeries so that PropertyChanged is raised.
        /// </summary>
        private ObservableCollection<FastLineRenderableSeries> series;
        private FastLineRenderableSeries selectedSeries;
        #endregion



    }
}
