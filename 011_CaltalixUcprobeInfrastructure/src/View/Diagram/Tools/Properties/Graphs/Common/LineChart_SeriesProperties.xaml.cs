/*
 * A property panel for a line chart that binds its XAML to itself and forwards almost every
 * setting to the graph behavior or the scale properties passed in. Series and SelectedSeries are
 * its own state, filled once at construction from the chart surface's renderable series, with the
 * first one selected. Only Series, SelectedSeries and UpdateRateInMs raise PropertyChanged; the
 * other properties read and write straight through without notification. The panel also implements
 * IGraphUIBehavior itself, with an empty ReloadProperties.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.Prism.Events;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using System.Diagnostics;
using SciChart.Charting.Visuals.RenderableSeries;
using System.Collections.ObjectModel;


using SciChart.Charting.Visuals.Axes;
using SciChart.Charting.Visuals;
using SciChart.Charting.ChartModifiers;
using SciChart.Charting.Visuals.Annotations;
using SciChart.Charting.Model.DataSeries;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Common.Definitions;


namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Graphs.Common
{
    /// <summary>
    /// Interaction logic for LineChart_SeriesProperties.xaml
    /// </summary>
    [CLSCompliant(false)]
    public partial class LineChart_SeriesProperties : UserControl, IGraphUIBehavior, INotifyPropertyChanged
    {
        /// <summary>
        /// A snapshot of the chart's series built by InitSeries; later changes to the chart's
        /// RenderableSeries collection are not reflected here.
        /// </summary>
        private ObservableCollection<FastLineRenderableSeries> series;
        private FastLineRenderableSeries selectedSeries;

        /// <summary>
        /// The three collaborators must be stored before InitProperties runs, because InitSeries
        /// reads ChartMainObject.
        /// </summary>
        public LineChart_SeriesProperties(IGraphUIBehavior graphBehavior, IScaleProperties scaleProperties, SciChartSurface chartMainObject)
        {
            InitializeComponent();
            GraphBehavior = graphBehavior;
            ScaleProperties = scaleProperties;
            ChartMainObject = chartMainObject;

            InitProperties();

        }
        public event PropertyChangedEventHandler PropertyChanged; 

        public IGraphUIBehavior GraphBehavior
        {
            get;
            set;
        }

        public IScaleProperties ScaleProperties
        {
            get;
            set;
        }

        [CLSCompliant(false)]
        public SciChartSurface ChartMainObject
        {
            get;
            set;
        }

        public ObservableCollection<FastLineRenderableSeries> Series
        {
            get
            {
                return series;
            }
            set
            {
                series = value;
                OnPropertyChanged("Series");
            }
        }

        public FastLineRenderableSeries SelectedSeries
        {
            get
            {
                return selectedSeries;
            }
            set
            {
                selectedSeries = value;
                OnPropertyChanged("SelectedSeries");
            }
        }


        /// <summary>
        /// A pass-through: the setter changes GraphBehavior but raises no PropertyChanged, so other
        /// bindings to this property are not told of the change.
        /// </summary>
        public UpdateStyle TypeOfUpdateStyle
        {
            get
            {
                return GraphBehavior.TypeOfUpdateStyle;
            }
            set
            {
                GraphBehavior.TypeOfUpdateStyle = value;
            }
        }

        public int MaxNumSamples
        {
            get
            {
                return GraphBehavior.MaxNumSamples;
            }
            set
            {
                GraphBehavior.MaxNumSamples = value;
            }
        }

        public ChartType ChartType
        {
            get
            {
                return GraphBehavior.ChartType;
            }
            set
            {
                GraphBehavior.ChartType = value;
            }
        }

        public bool EraseTrace
        {
            get
            {
                return GraphBehavior.EraseTrace;
            }
            set
            {
                GraphBehavior.EraseTrace = value;
            }
        }


        /// <summary>
        /// XAxisFrom is an int while XAxisTo is a double; both pass to GraphBehavior unconverted.
        /// </summary>
        public int XAxisFrom
        {
            get
            {
                return GraphBehavior.XAxisFrom;
            }
            set
            {
                GraphBehavior.XAxisFrom = value;
            }
        }

        public double XAxisTo
        {
            get
            {
                return GraphBehavior.XAxisTo;
            }
            set
            {
                GraphBehavior.XAxisTo = value;
            }
        }

        public double PrimaryYAxisFrom
        {
            get
            {
                return GraphBehavior.PrimaryYAxisFrom;
            }
            set
            {
                GraphBehavior.PrimaryYAxisFrom = value;
            }
        }

        public double PrimaryYAxisTo
        {
            get
            {
                return GraphBehavior.PrimaryYAxisTo;
            }
            set
            {
                GraphBehavior.PrimaryYAxisTo = value;
            }
        }


        /// <summary>
        /// Unlike the other pass-throughs, this setter calls GraphBehavior.ReloadProperties after
        /// storing the rate and then notifies the binding.
        /// </summary>
        public UpdateFrequency UpdateRateInMs
        {
            get
            {
                return GraphBehavior.UpdateRateInMs;
            }
            set
            {
                GraphBehavior.UpdateRateInMs = value;
                GraphBehavior.ReloadProperties();
                OnPropertyChanged("UpdateRateInMs");
            }
        }

        /// <summary>
        /// Scaling settings go to ScaleProperties rather than GraphBehavior, the second object
        /// given to the constructor.
        /// </summary>
        public double ScalingFactor
        {
            get
            {
                return ScaleProperties.ScalingFactor;
            }
            set
            {
                ScaleProperties.ScalingFactor = value;
            }
        }

        public double ScalingOffset
        {
            get
            {
                return ScaleProperties.ScalingOffset;

            }
            set
            {
                ScaleProperties.ScalingOffset = value;

            }
        }

        public string ScalingFormat
        {
            get
            {
                return ScaleProperties.ScalingFormat;
            }
            set
            {
                ScaleProperties.ScalingFormat = value;
            }
        }


        public int DecimalPlaces
        {
            get
            {
                return ScaleProperties.DecimalPlaces;
            }
            set
            {
                ScaleProperties.DecimalPlaces = value;
            }
        }

        public int LeadingZeroes
        {
            get
            {
                return ScaleProperties.LeadingZeroes;
            }
            set
            {
                ScaleProperties.LeadingZeroes = value;
            }
        }

        /// <summary>
        /// Defaults to false; VerifyPropertyName throws only when this is true.
        /// </summary>
        bool ThrowOnInvalidPropertyName
        {
            get;
            set;
        }

        public string XAxis_Legend
        {
            get
            {
                return GraphBehavior.XAxis_Legend;
            }
            set
            {
                GraphBehavior.XAxis_Legend = value;
            }
        }


        public string YAxis_Legend
        {
            get
            {
                return GraphBehavior.YAxis_Legend;
            }
            set
            {
                GraphBehavior.YAxis_Legend = value;
            }
        }

        public bool Show_XAxisLabels
        {
            get
            {
                return GraphBehavior.Show_XAxisLabels;
            }
            set
            {
                GraphBehavior.Show_XAxisLabels = value;
            }
        }

        public bool ShowLegend
        {
            get
            {
                return GraphBehavior.ShowLegend;
            }
            set
            {
                GraphBehavior.ShowLegend = value;
            }
        }
        /// <summary>
        /// Empty because this panel has nothing to reload; UpdateRateInMs calls the graph
        /// behavior's own ReloadProperties instead.
        /// </summary>
        public void ReloadProperties()
        {
        }

        #region Private Methods

        private void InitProperties()
        {
            //Set the source for data bind
            DataContext = this;

            InitSeries();
        }

        private void InitSeries()
        {
            // Replacing the collection raises PropertyChanged through the Series setter.
            Series = new ObservableCollection<FastLineRenderableSeries>();
            foreach (IRenderableSeries serie in ChartMainObject.RenderableSeries)
            {
                // Every series on the surface must be a FastLineRenderableSeries; any other type
                // makes this explicit cast throw InvalidCastException.
                FastLineRenderableSeries fastSerie = (FastLineRenderableSeries)serie;

                Series.Add(fastSerie);
            }
            // With an empty chart, SelectedSeries keeps its previous value, which is null on first
            // construction.
            if (Series.Count > 0)
            {
                SelectedSeries = Series[0];
            }

            OnPropertyChanged("Series");
            OnPropertyChanged("SelectedSeries");
        }

        #endregion
        #region UI methods for the dataBinding

        private void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first keeps the last handler from unsubscribing
            // between the null check and the call.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        /// <summary>
        /// Conditional on DEBUG, so calls to this method are removed from non-debug builds.
        /// </summary>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        private void VerifyPropertyName(string propertyName)
        {
            // TypeDescriptor returns null for a name that is not a property of this instance, such
            // as a misspelled "SelectedSerie".
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;

                if (ThrowOnInvalidPropertyName)
                    throw new System.Exception(msg);
            }
        }

        #endregion

    }
}
