using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Caltalix.Ucprobe.Common;
using Caltalix.Ucprobe.Common.Definitions;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using SciChart.Charting.Visuals;

namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Graphs.TimeBased
{
	/// <summary>
	/// Interaction logic for TimeBasedGraphProperties.xaml
	/// </summary>
    [CLSCompliant(false)]
    public partial class TimeBasedGraphProperties : UserControl, ITimeBasedChartProperties, IScaleProperties
	{
	    /// <summary>
	    /// Cached choice for the sample-count selector; the model itself stores only the integer
	    /// MaxNumSamples.
	    /// </summary>
	    private TBCharts_PointsCount _currentPointsCount;

	    /// <summary>
        /// Initializes a new instance of the <see cref="TimeBasedGraphProperties"/> class.
        /// </summary>
        [CLSCompliant(false)]
		public TimeBasedGraphProperties(ITimeBasedChartProperties properties, IScaleProperties scaleProperties)
		{
			// InitializeComponent must run before Init so the XAML-named controls exist when the
			// DataContext is set.
			this.InitializeComponent();
            // Properties and ScaleProperties are assigned before Init sets the DataContext,
            // because the bindings read through them at once.
            this.Properties = properties;    
            this.ScaleProperties = scaleProperties;
            this.Init();
            // Maps the stored sample count onto the selector value. Setting CurrentPointsCount
            // also writes MaxNumSamples back and reloads the chart. Any count outside the six
            // listed values is therefore replaced: 750 becomes P100, so 100 is stored.
            this.CurrentPointsCount = this.GetPointsCount(properties.MaxNumSamples);
        }

        /// <summary>
        /// Occurs the property is changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #region ScaleProperties implementation

        /// <summary>
        /// Every IScaleProperties member forwards to this object without calling ReloadProperties
        /// or raising PropertyChanged, so scaling edits stay in the model until something else
        /// reloads it.
        /// </summary>
        private IScaleProperties ScaleProperties { get; set; }

        public double ScalingFactor
        {
            get { return this.ScaleProperties.ScalingFactor; }
            set { this.ScaleProperties.ScalingFactor = value; }
        }

        public double ScalingOffset
        {
            get { return this.ScaleProperties.ScalingOffset; }
            set { this.ScaleProperties.ScalingOffset = value; }
        }

        public string ScalingFormat
        {
            get { return this.ScaleProperties.ScalingFormat; }
            set { this.ScaleProperties.ScalingFormat = value; }
        }

        public int DecimalPlaces
        {
            get { return this.ScaleProperties.DecimalPlaces; }
            set { this.ScaleProperties.DecimalPlaces = value; }
        }

        public int LeadingZeroes
        {
            get { return this.ScaleProperties.LeadingZeroes; }
            set { this.ScaleProperties.LeadingZeroes = value; }
        }

        #endregion

        #region ITimeBasedChartProperties implementation
        
        /// <summary>
        /// Target of every chart property on this panel. Most setters write here and then call
        /// ReloadProperties so the chart picks the change up.
        /// </summary>
        private ITimeBasedChartProperties Properties { get; set; }

        private bool ThrowOnInvalidPropertyName { get; set; }

        /// <summary>
        /// Gets or sets the type of update style.
        /// </summary>
        /// <value>The type of update style.</value>
        public UpdateStyle TypeOfUpdateStyle
        {
            get { return this.Properties.TypeOfUpdateStyle; }
            set 
            {
                this.Properties.TypeOfUpdateStyle = value;
                this.Properties.ReloadProperties();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [erase trace].
        /// </summary>
        /// <value><c>true</c> if [erase trace]; otherwise, <c>false</c>.</value>
        public bool EraseTrace
        {
            get
            {
                return this.Properties.EraseTrace;
            }
            set
            {
                this.Properties.EraseTrace = value;
                this.Properties.ReloadProperties();
            }
        }

        /// <summary>
        /// Gets or sets the X axis from.
        /// </summary>
        /// <value>The X axis from.</value>
        public double XAxisFrom
        {
            get
            {
                return this.Properties.XAxisFrom;
            }
            set
            {
                // No ordering check here, so XAxisFrom can be set at or above XAxisTo. Only
                // XAxisTo's setter enforces From < To.
                this.Properties.XAxisFrom = value;
                this.Properties.ReloadProperties();
            }
        }

        /// <summary>
        /// Gets or sets the X axis to.
        /// </summary>
        /// <value>The X axis to.</value>
        public double XAxisTo
        {
            get
            {
                return this.Properties.XAxisTo;
            }
            set
            {
                // Accepts only an upper bound strictly above XAxisFrom. With From = 10, a value of
                // 10 or 5 leaves the current XAxisTo in place.
                if (value > this.XAxisFrom)
                {
                    this.Properties.XAxisTo = value;
                }
                else
                {
                    // Writes back the current value rather than skipping the assignment, so
                    // ReloadProperties still runs with an unchanged range.
                    this.Properties.XAxisTo = this.XAxisTo;
                }
                this.Properties.ReloadProperties();
            }
        }

        /// <summary>
        /// Gets or sets the primary Y axis from.
        /// </summary>
        /// <value>The primary Y axis from.</value>
        public double PrimaryYAxisFrom
        {
            get
            {
                return this.Properties.PrimaryYAxisFrom;
            }
            set
            {
                this.Properties.PrimaryYAxisFrom = value;
                this.Properties.ReloadProperties();

                // Both Y bounds are announced because the model may adjust one bound when the
                // other changes, and the bound text boxes must re-read it.
                this.OnPropertyChanged("PrimaryYAxisTo");
                this.OnPropertyChanged("PrimaryYAxisFrom");
            }
        }

        /// <summary>
        /// Gets or sets the primary Y axis to.
        /// </summary>
        /// <value>The primary Y axis to.</value>
        public double PrimaryYAxisTo
        {
            get
            {
                return this.Properties.PrimaryYAxisTo;
            }
            set
            {
                this.Properties.PrimaryYAxisTo = value;
                this.Properties.ReloadProperties();

                this.OnPropertyChanged("PrimaryYAxisTo");
                this.OnPropertyChanged("PrimaryYAxisFrom");
            }
        }

        /// <summary>
        /// Gets or sets the update rate in ms.
        /// </summary>
        /// <value>The update rate in ms.</value>
        public UpdateFrequency UpdateRateInMs
        {
            get
            {
                return this.Properties.UpdateRateInMs;
            }
            set
            {
                this.Properties.UpdateRateInMs = value;
                this.Properties.ReloadProperties();

                // Raised after the reload so the bound control shows the value the model kept,
                // which may differ from the one written.
                this.OnPropertyChanged("UpdateRateInMs");
            }
        }

        public TBCharts_PointsCount CurrentPointsCount
        {
            get
            {
                return _currentPointsCount;
            }
            set
            {
                _currentPointsCount = value;
                // Writes through the MaxNumSamples setter, which triggers ReloadProperties on the
                // model before the selector change is announced.
                this.MaxNumSamples = GetNumPoints(_currentPointsCount);
                this.OnPropertyChanged("CurrentPointsCount");  
            }
        } 

        /// <summary>
        /// Converts a selector value into a sample count. Unknown enum values fall back to 100.
        /// </summary>
        private int GetNumPoints(TBCharts_PointsCount _currentPointsCount)
        {
            int result = 100;
            switch (_currentPointsCount)
            {
                case TBCharts_PointsCount.P100:
                    result = 100;
                    break;
                case TBCharts_PointsCount.P200:
                    result = 200;
                    break;
                case TBCharts_PointsCount.P500:
                    result = 500;
                    break;
                case TBCharts_PointsCount.P1000:
                    result = 1000;
                    break;
                case TBCharts_PointsCount.P2000:
                    result = 2000;
                    break;
                case TBCharts_PointsCount.P5000:
                    result = 5000;
                    break;
                default:
                    break;
            }
            return result;
        }

        /// <summary>
        /// Inverse of GetNumPoints. Only exact matches are recognised, and anything else maps to
        /// P100 rather than the nearest size.
        /// </summary>
        private TBCharts_PointsCount GetPointsCount(int maxValue)
        {
            TBCharts_PointsCount result = TBCharts_PointsCount.P100;
            switch (maxValue)
            {
                case 100:
                    result = TBCharts_PointsCount.P100;
                    break;
                case 200:
                    result = TBCharts_PointsCount.P200;
                    break;
                case 500:
                    result = TBCharts_PointsCount.P500;
                    break;
                case 1000:
                    result = TBCharts_PointsCount.P1000;
                    break;
                case 2000:
                    result = TBCharts_PointsCount.P2000;
                    break;
                case 5000:
                    result = TBCharts_PointsCount.P5000;
                    break;
                default:
                    break;
            }
            return result;
        }


        /// <summary>
        /// Gets or sets the max num samples.
        /// </summary>
        /// <value>The max num samples.</value>
        public int MaxNumSamples
        {
            get
            {
                return this.Properties.MaxNumSamples;
            }
            set
            {
                this.Properties.MaxNumSamples = value;
                this.Properties.ReloadProperties();
            }
        }

        /// <summary>
        /// Gets the chart main object.
        /// </summary>
        /// <value>The chart main object.</value>
        public SciChartSurface ChartMainObject
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets or sets the X axis title.
        /// </summary>
        /// <value>The X axis title.</value>
        public string XAxis_Legend
        {
            // Axis titles are written without ReloadProperties, so the chart shows a new title
            // only after some other reload.
            get
            {
                return this.Properties.XAxis_Legend;
            }
            set
            {
                this.Properties.XAxis_Legend = value;
            }
        }

        /// <summary>
        /// Gets or sets the Y axis title.
        /// </summary>
        /// <value>The Y axis title.</value>
        public string YAxis_Legend
        {
            get
            {
                return this.Properties.YAxis_Legend;
            }
            set
            {
                this.Properties.YAxis_Legend = value;
            }
        }

        /// <summary>
        /// Reloads the properties.
        /// </summary>
        public void ReloadProperties()
        {
        }

        /// <summary>
        /// Shows the properties.
        /// </summary>
        public void ShowProperties()
        {
        }

        #endregion

        #region Init 

        private void Init()
        {
            this.InitProperties();

        }

        private void InitProperties()
        {
            // The panel binds to itself, so XAML paths such as ScalingFactor resolve to these
            // forwarding properties, not to the model directly.
            this.DataContext = this;  
        }
        #endregion

        /// <summary>
        /// Raised from the UI thread via property setters. The handler is copied first so a
        /// concurrent unsubscribe cannot null it between the check and the call.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        // to generate conditional code
        [Conditional("DEBUG"), DebuggerStepThrough]
        private void VerifyPropertyName(string propertyName)
        {
            // Verify that the property name matches a real,  
            // public, instance property on this object.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;

                if (this.ThrowOnInvalidPropertyName)
                    throw new System.Exception(msg);
            }
        }
	}
}
