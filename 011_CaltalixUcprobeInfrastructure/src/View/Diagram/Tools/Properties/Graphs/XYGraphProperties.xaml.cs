/*
 * Exposes a graph's settings and value scaling as bindable properties of a WPF properties panel,
 * forwarding every read and write to two wrapped objects: an IGraphUIBehavior for the graph and an
 * IScaleProperties for scaling. The constructor stores both, then Init makes the control its own
 * DataContext so the XAML binds to these members. Graph setters write through and then call
 * ReloadProperties on the wrapped object so the graph applies the change; the Y-axis limits and
 * update rate also raise PropertyChanged. Scaling and legend setters only write through. XAxisTo
 * alone checks its input, keeping the old value unless the new one exceeds XAxisFrom.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Caltalix.Ucprobe.Common.Definitions;
using Caltalix.Ucprobe.Infrastructure.Model;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;

namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Graphs
{
    /// <summary>
    /// Interaction logic for XYGraphProperties.xaml
    /// </summary>
    public partial class XYGraphProperties : UserControl, IGraphUIBehavior, IScaleProperties, INotifyPropertyChanged
    {
        /// <summary>
        /// Initializes a new instance of the XYGraphProperties class. 
        /// </summary>
        /// <param name="properties"></param>
        /// <param name="scaleProperties"></param>
        [CLSCompliant(false)]
        public XYGraphProperties(IGraphUIBehavior properties, IScaleProperties scaleProperties)
        {
            // Properties and ScaleProperties are assigned before Init sets the DataContext,
            // because the bindings read through them at once.
            this.InitializeComponent();
            this.Properties = properties;
            this.ScaleProperties = scaleProperties;
            this.Init();
        }

        /// <summary>
        /// On property changed event
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #region IGraphUIBehavior Implementation
        /// <summary>
        /// The getter reads straight from Properties; the setter writes there and then calls
        /// Properties.ReloadProperties, not this control's ReloadProperties, so the wrapped graph
        /// picks the new value up. MaxNumSamples, ChartType, EraseTrace and XAxisFrom follow the
        /// same write-then-reload order.
        /// </summary>
        public UpdateStyle TypeOfUpdateStyle
        {
            get
            {
                return this.Properties.TypeOfUpdateStyle;
            }
            set
            {
                this.Properties.TypeOfUpdateStyle = value;
                // The reload runs after every assignment, even one equal to the value already
                // held.
                this.Properties.ReloadProperties();
            }
        }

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

        public ChartType ChartType
        {
            get
            {
                return this.Properties.ChartType;
            }
            set
            {
                this.Properties.ChartType = value;
                this.Properties.ReloadProperties();
            }
        }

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
        /// Any value is accepted here, with no check against XAxisTo, so From can be moved to or
        /// past the current upper limit.
        /// </summary>
        public int XAxisFrom
        {
            get
            {
                return this.Properties.XAxisFrom;
            }
            set
            {
                this.Properties.XAxisFrom = value;
                this.Properties.ReloadProperties();
            }
        }

        public double XAxisTo
        {
            get
            {
                return this.Properties.XAxisTo;
            }
            set
            {
                // Strictly greater is required, with the int XAxisFrom widened to double for the
                // comparison. With XAxisFrom at 0, entering 100 stores 100, while entering 0 or -5
                // keeps the previous upper limit.
                if (value > this.XAxisFrom)
                {
                    this.Properties.XAxisTo = value;
                }
                else
                {
                    // Writes back the current value read through the getter, so the stored limit
                    // stays unchanged while the ReloadProperties call below still runs on every
                    // set.
                    this.Properties.XAxisTo = this.XAxisTo; // reject value
                }
                this.Properties.ReloadProperties();
            }
        }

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
                // Both Y limits are announced after either one changes, and after the reload, so
                // bindings on both fields re-read the values now held by Properties.
                this.OnPropertyChanged("PrimaryYAxisTo");
                this.OnPropertyChanged("PrimaryYAxisFrom");
            }
        }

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
                // Raised after the reload so a bound selector shows the rate as Properties now
                // holds it.
                this.OnPropertyChanged("UpdateRateInMs");
            }
        }

        #endregion

        #region IScaleProperties Implementation

        /// <summary>
        /// Gets or sets the scaling factor
        /// </summary>
        public double ScalingFactor
        {
            // The scaling members forward to ScaleProperties only, with no ReloadProperties call
            // and no PropertyChanged, so a view bound here sees a change only when it re-reads the
            // value.
            get
            {
                return this.ScaleProperties.ScalingFactor;
            }
            set
            {
                this.ScaleProperties.ScalingFactor = value;
            }
        }

        /// <summary>
        /// Gets or sets the scaling offset
        /// </summary>
        public double ScalingOffset
        {
            get
            {
                return this.ScaleProperties.ScalingOffset;
            }
            set
            {
                this.ScaleProperties.ScalingOffset = value;
            }
        }

        /// <summary>
        /// Gets or sets the scaling format
        /// </summary>
        public string ScalingFormat
        {
            get
            {
                return this.ScaleProperties.ScalingFormat;
            }
            set
            {
                this.ScaleProperties.ScalingFormat = value;
            }
        }

        /// <summary>
        /// Gets or sets the decimal places
        /// </summary>
        public int DecimalPlaces
        {
            get
            {
                return this.ScaleProperties.DecimalPlaces;
            }
            set
            {
                this.ScaleProperties.DecimalPlaces = value;
            }
        }

        /// <summary>
        /// Gets or sets the leading zeroes
        /// </summary>
        public int LeadingZeroes
        {
            get
            {
                return this.ScaleProperties.LeadingZeroes;
            }
            set
            {
                this.ScaleProperties.LeadingZeroes = value;
            }
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// Gets or sets the graph behavior instance
        /// </summary>
        IGraphUIBehavior Properties
        {
            // Set once in the constructor and never replaced here; every graph and legend member
            // dereferences it, so it must be non-null before Init assigns the DataContext and
            // bindings start reading.
            get;
            set;
        }

        /// <summary>
        /// Backs the five scaling members and, like Properties, must be assigned before bindings
        /// read them.
        /// </summary>
        IScaleProperties ScaleProperties
        {
            get;
            set;
        }

        bool ThrowOnInvalidPropertyName
        {
            get;
            set;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the x axis legend
        /// </summary>
        public string XAxis_Legend
        {
            // Legend and label settings write through to Properties without a reload or change
            // notification, unlike the axis and sampling settings above.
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
        /// Gets or sets the y axis legend
        /// </summary>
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
        /// Gets or sets if the ticks on the X Axis needs to be shown
        /// </summary>
        public bool Show_XAxisLabels
        {
            get
            {
                return this.Properties.Show_XAxisLabels;
            }
            set
            {
                this.Properties.Show_XAxisLabels = value;
            }
        }

        /// <summary>
        /// Gets or sets if the legend needs to be shown
        /// </summary>
        public bool ShowLegend
        {
            get
            {
                return this.Properties.ShowLegend;
            }
            set
            {
                this.Properties.ShowLegend = value;
            }
        }

        #endregion

        #region Public Methods

        public void ReloadProperties()
        {
        }

        public void ShowProperties()
        {
        }

        #endregion

        #region Private

        /// <summary>
        /// Method that initializes necessary values
        /// </summary>
        private void Init()
        {
            this.InitProperties();
        }

        /// <summary>
        /// Method that Initializes the properties
        /// </summary>
        private void InitProperties()
        {
            // Binding the control to itself makes XAML binding paths resolve to the wrapper
            // members above, which then delegate to the wrapped objects.
            this.DataContext = this;
        }

        private void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local before the null check means a subscriber removed on
            // another thread between check and call cannot leave a null delegate to invoke.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        [System.Diagnostics.Conditional("DEBUG")]
        [System.Diagnostics.DebuggerStepThrough]
        private void VerifyPropertyName(string propertyName)
        {
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;

                if (this.ThrowOnInvalidPropertyName)
                    throw new System.Exception(msg);
            }
        }

        #endregion
    }
}
