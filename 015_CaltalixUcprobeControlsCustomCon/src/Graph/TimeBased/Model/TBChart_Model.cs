/*
 * Model behind a time-based chart control, wrapping an XyGraphBase that owns the symbol series.
 * Incoming ControlUpdate values are passed to it only while updates are allowed. Start asks the
 * view model, through a delegate that InitControl sets, which series to draw and whether to erase
 * the trace. It then starts those series and a CustomTimer whose ticks call UpdateCurrentSeries
 * under a lock, and Stop stops the timer and then the graph. InitControl must run before Start or
 * any scaling request, because both delegates stay null until then. OnControlLoaded restores
 * graph-wide and per-series settings from saved XML into the view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Caltalix.Ucprobe.Controls.CustomControls.Graph.Common.Interfaces;
using Caltalix.Ucprobe.Controls.CustomControls.Graph.Common.Objects;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using static Caltalix.Ucprobe.Controls.CustomControls.Graph.Common.Objects.GraphDefinitions;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties;
using Caltalix.Ucprobe.Controls.CustomControls.Graph.TimeBased.ViewModel;

namespace Caltalix.Ucprobe.Controls.CustomControls.Graph.TimeBased.Model
{
    //===========================
    // TBChart_Model
    //===========================
    public class TBChart_Model : CustomControl
    {
        #region Variables
        /// <summary>
        /// Holds the ISymbolSeries list and receives updates, start, stop and timer ticks from this
        /// model.
        /// </summary>
        private readonly XyGraphBase xyGraphBase;

        private CustomTimer _timer;
        /// <summary>
        /// Kept in a field so the callback given to the timer stays referenced for as long as this
        /// model does.
        /// </summary>
        private WaitOrTimerDelegate callbackDelegate;
        #endregion

        #region Constructor
        //---------------------------
        // Constructor
        //---------------------------
        public TBChart_Model() 
            : base()
        {
            // GetScaleProperties forwards to GetScalingPropertiesCommand, which only InitControl
            // sets, so a scaling request made before InitControl finds that delegate null.
            xyGraphBase = new XyGraphBase
            {
                GetScalingProperties = GetScaleProperties
            };

            IsUpdateAllowed = true;

            // Start with default values.
            IniTimer();
        }
        #endregion

        #region Properties
        //---------------------------
        // Properties
        //---------------------------
        public bool IsUpdateAllowed { get; set; }

        public List<ISymbolSeries> Series
        {
            get { return xyGraphBase.Series; }
            set 
            { 
                xyGraphBase.Series = value;
            }
        }

        public GetSeriesToUpdateResponseDelegate GetSeriesToUpdate { get; set; }

        public GetScaleProperties GetScalingPropertiesCommand { get; set; }
        #endregion

        #region Public Methods
        //----------------------------------
        //Init control
        //----------------------------------
        public override void InitControl(bool initColors)
        {
            //=========================
            //Init Graphical properties.
            //=========================
            ControlViewModel.InitDefaultGraphicalLayout();

            //=========================
            //Init Delegates
            //=========================
            GetSeriesToUpdate = (ControlViewModel as TBChart_ViewModel).OnRequestSeriesToUpdate;
            // Both delegates point into the view model. If ControlViewModel is not a
            // TBChart_ViewModel, the 'as' cast yields null and the member access throws.
            GetScalingPropertiesCommand = (ControlViewModel as TBChart_ViewModel).GetScaleProperties;

            //=========================
            // Init Collections
            //=========================
            if (initColors)
            {
                ControlViewModel.InitColorStopsCollection();
            }
        }

        //-----------------------------
        //Update Control
        //-----------------------------
        public override void Update(ControlUpdate update)
        {
            // While updates are disallowed, incoming values are dropped rather than queued.
            if (IsUpdateAllowed)
            {
                xyGraphBase.OnUpdateReceived(update);
            }
        }

        //--------------------------------
        // OnControlLoaded
        //--------------------------------
        public override void OnControlLoaded(System.Xml.Linq.XElement node)
        {
            // A null node leaves all current properties as they are.
            if (node != null)
            {
                LoadSavedProperties(node);
            }
        }

        //--------------------------------
        // GetObjectPrefix
        //--------------------------------
        public override string GetObjectPrefix()
        {
            return "TBChart_";
        }

        //--------------------------------
        // OnRequestSeriesToUpdate
        //--------------------------------
        public SeriesToUpdateResponse OnRequestSeriesToUpdate()
        {
            return GetSeriesToUpdate();
        }

        //-----------------------------
        // GetScaleProperties
        //-----------------------------
        public IScaleProperties GetScaleProperties()
        {
            return GetScalingPropertiesCommand();
        }
        #endregion

        #region Internal Methods
        //-------------------------
        // Start
        //-------------------------
        internal void Start(int samplingUpdateRate)
        {
            // Asks the view model which series to draw and whether each sweep wrap erases the
            // trace. The series are started before the timer, so the first tick finds them
            // initialised.
            SeriesToUpdateResponse seriesToUpdateResponse = GetSeriesToUpdate();

            xyGraphBase.OnStartGraphUpdate(samplingUpdateRate,
                                           seriesToUpdateResponse.SeriesToBeUpdated,
                                           seriesToUpdateResponse.EraseTrace);

            //===============================================
            //Start Timer.
            //===============================================
            callbackDelegate = Timer_CallBack;
            // The same samplingUpdateRate given to the series is cast to uint for the timer. Each
            // tick calls Timer_CallBack.
            _timer.Start(1, (uint)samplingUpdateRate, callbackDelegate);

            //==============================
            // Init IsUpdateAllowed to true.
            //==============================
            SetUpdateAllowed(true);
        }

        //-------------------------
        // Timer_CallBack
        //-------------------------
        private void Timer_CallBack(IntPtr lpParameter, bool TimerOrWaitFired)
        {
            // Taking the lock on this serialises ticks, so two callbacks never update the series
            // at the same time.
            lock (this)
            {
                xyGraphBase.UpdateCurrentSeries();
            }
        }

        //------------------------
        // Stop
        //------------------------
        internal void Stop()
        {
            SetUpdateAllowed(true);

            _timer.Stop();

            // The timer is stopped first, then the graph is told to stop its series.
            xyGraphBase.OnStopGraphUpdate();
        }

        //------------------------
        // SetIsUpdateAllowed
        //------------------------
        internal void SetUpdateAllowed(bool value)
        {
            // Keeps this model's own filter and the series' flag in step.
            IsUpdateAllowed = value;

            xyGraphBase.SetUpdateAllowed(value);
        }
        #endregion

        #region Private Methods
        //---------------------------
        // IniTimer
        //---------------------------
        private void IniTimer()
        {
            _timer = new CustomTimer();
        }

        //---------------------------
        // LoadSavedProperties
        //---------------------------
        private void LoadSavedProperties(System.Xml.Linq.XElement node)
        {
            // Expected layout is node > innercontent > content, with optional definitions and
            // symbolseries children. A missing level silently skips everything below it.
            System.Xml.Linq.XElement element = node.Element("innercontent");
            if (element != null)
            {
                System.Xml.Linq.XElement content = element.Element("content");
                if (content != null)
                {
                    System.Xml.Linq.XElement properties = content.Element("definitions");

                    System.Xml.Linq.XElement symbolSeries = content.Element("symbolseries");

                    // Graph-wide properties are applied before the per-series ones.
                    if (properties != null)
                        SetGraphProperties(properties);

                    if (symbolSeries != null)
                        SetGraphSymbolSeries(symbolSeries);
                }
            }
        }

        //-----------------------------
        // SetGraphSymbolSeries
        //-----------------------------
        private void SetGraphSymbolSeries(System.Xml.Linq.XElement symbolSeries)
        {
            IEnumerable<System.Xml.Linq.XElement> elements = symbolSeries.Elements("serie");
            // An empty symbolseries element changes nothing.
            if (elements != null && elements.Count() > 0)
            {
                // Entries are applied last to first. When two entries share a Path, the one
                // earlier in the XML is applied last and wins.
                elements = elements.Reverse();
                foreach (System.Xml.Linq.XElement element in elements)
                {
                    // The Path attribute is required. Entries whose path matches no series in the
                    // view model are skipped.
                    string path = element.Attribute("Path").Value;
                    Chart_SymbolSeries dataSeries = FindSeries(path);

                    if (dataSeries != null)
                    {
                        System.Xml.Linq.XElement seriesModel = element.Element("seriesmodel");
                        System.Xml.Linq.XElement seriesView = element.Element("seriesview");

                        //-----------------------------------------
                        // Set Series Model Parameters.
                        //-----------------------------------------
                        if (seriesModel != null)
                        {
                            LoadSeriesModel(dataSeries, seriesModel);
                        }

                        //-----------------------------------------
                        // Set Series View Parameters.
                        //-----------------------------------------
                        if (seriesView != null)
                        {
                            LoadSeriesView(dataSeries, seriesView);
                        }
                    }
                }
            }
        }

        //---------------------------
        // LoadSeriesModel
        //---------------------------
        private void LoadSeriesModel(Chart_SymbolSeries dataObject, System.Xml.Linq.XElement seriesModel)
        {
            // All four attributes must exist, because Attribute returns null for a missing one and
            // .Value then throws. bool.Parse accepts "True" or "false" in any letter case.
            string eraseTrace = seriesModel.Attribute("EraseTrace").Value;

            string maxNumSamples = seriesModel.Attribute("MaxNumSamples").Value;

            string typeOfUpdateStyle = seriesModel.Attribute("TypeOfUpdateStyle").Value;

            string xAxisOffset = seriesModel.Attribute("XAxisOffset").Value;

            //-----------------------------------------
            // Set Series Model Parameters.
            //-----------------------------------------
            dataObject.SeriesModel.EraseTrace = bool.Parse(eraseTrace);
            // Integers are parsed with invariant culture so saved files read the same on any
            // machine locale.
            dataObject.SeriesModel.MaxNumSamples = int.Parse(maxNumSamples, System.Globalization.CultureInfo.InvariantCulture);
            dataObject.SeriesModel.TypeOfUpdateStyle = Infrastructure.Model.Definitions.GetTypeOfUpdateStyle(typeOfUpdateStyle);
            dataObject.SeriesModel.XAxisOffset = int.Parse(xAxisOffset, System.Globalization.CultureInfo.InvariantCulture);
        }

        //-----------------------------
        // LoadSeriesView
        //-----------------------------
        private void LoadSeriesView(Chart_SymbolSeries dataObject, System.Xml.Linq.XElement seriesView)
        {
            // ColorConverter accepts hex forms such as "#FF1E90FF" or named colours such as "Red".
            // The thickness is parsed as an integer, so a value like "1.5" throws.
            string lineStroke = seriesView.Attribute("LineStroke").Value;

            string lineStrokeThickness = seriesView.Attribute("LineStrokeThickness").Value;

            //-----------------------------
            // Set Series View Parameters.
            //-----------------------------
            dataObject.SeriesView.Stroke = ((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(lineStroke));
            dataObject.SeriesView.StrokeThickness = int.Parse(lineStrokeThickness, System.Globalization.CultureInfo.InvariantCulture);
        }

        //-----------------------------
        // FindSeries
        //-----------------------------
        private Chart_SymbolSeries FindSeries(string path)
        {
            // Returns the first series whose Path equals the argument under a case-sensitive
            // comparison, or null when none matches. ControlViewModel must be a TBChart_ViewModel.
            TBChart_ViewModel tBChart_ViewModel = ControlViewModel as TBChart_ViewModel;
            Chart_SymbolSeries outputSeries = null; 

            foreach (Chart_SymbolSeries series in tBChart_ViewModel.Series)
            {
                if (series.Path.Equals(path))
                {
                    outputSeries = series;
                    break;
                }
            }

            return outputSeries;
        }

        //-----------------------------
        // SetGraphProperties
        //-----------------------------
        private void SetGraphProperties(System.Xml.Linq.XElement properties)
        {
            TBChart_ViewModel viewModel = ControlViewModel as TBChart_ViewModel;
            // Without a TBChart_ViewModel nothing is loaded.
            if (viewModel != null)
            {
                // The twelve attributes from TypeOfUpdateStyle to LeadingZeroes are required. All
                // of them are read before any property is set, so a missing one throws while the
                // view model is still unchanged.
                string typeOfUpdateStyle = properties.Attribute("TypeOfUpdateStyle").Value;

                string maxNumSamples = properties.Attribute("MaxNumSamples").Value;

                string eraseTrace = properties.Attribute("EraseTrace").Value;

                string xAxisFrom = properties.Attribute("XAxisFrom").Value;

                string xAxisTo = properties.Attribute("XAxisTo").Value;

                string primaryYAxisFrom = properties.Attribute("PrimaryYAxisFrom").Value;

                string primaryYAxisTo = properties.Attribute("PrimaryYAxisTo").Value;

                string scalingFactor = properties.Attribute("ScalingFactor").Value;

                string scalingOffset = properties.Attribute("ScalingOffset").Value;

                string scalingFormat = properties.Attribute("ScalingFormat").Value;

                string decimalPlaces = properties.Attribute("DecimalPlaces").Value;

                string leadingZeroes = properties.Attribute("LeadingZeroes").Value;

                // These three attributes are optional. When one is absent, the view model keeps
                // its current value.
                System.Xml.Linq.XAttribute updateRateInMsAttribute = properties.Attribute("UpdateRateInMs");

                System.Xml.Linq.XAttribute xAxis_LegendAttribute = properties.Attribute("XAxis_Legend");
                System.Xml.Linq.XAttribute yAxis_LegendAttribute = properties.Attribute("YAxis_Legend");

                if (updateRateInMsAttribute != null)
                {
                    string updateRateInMs = updateRateInMsAttribute.Value;
                    // StrToEnum converts the saved text to an UpdateFrequency value.
                    viewModel.UpdateRateInMs = Infrastructure.Model.Definitions.StrToEnum<Caltalix.Ucprobe.Common.Definitions.UpdateFrequency>(updateRateInMs);
                }

                if (xAxis_LegendAttribute != null)
                {
                    viewModel.XAxis_Legend = xAxis_LegendAttribute.Value;
                }

                if (yAxis_LegendAttribute != null)
                {
                    viewModel.YAxis_Legend = yAxis_LegendAttribute.Value;
                }

                //-------------------
                // Set Properties
                //-------------------
                viewModel.TypeOfUpdateStyle = Infrastructure.Model.Definitions.GetTypeOfUpdateStyle(typeOfUpdateStyle);

                // Numbers use invariant culture, so '.' is the decimal separator whatever the
                // machine locale.
                viewModel.MaxNumSamples = int.Parse(maxNumSamples, System.Globalization.CultureInfo.InvariantCulture);

                viewModel.EraseTrace = bool.Parse(eraseTrace);
                // XAxisFrom must be a whole number, while XAxisTo may have a fraction.
                viewModel.XAxisFrom = int.Parse(xAxisFrom, System.Globalization.CultureInfo.InvariantCulture);
                viewModel.XAxisTo = double.Parse(xAxisTo, System.Globalization.CultureInfo.InvariantCulture);

                viewModel.PrimaryYAxisFrom = double.Parse(primaryYAxisFrom, System.Globalization.CultureInfo.InvariantCulture);
                viewModel.PrimaryYAxisTo = double.Parse(primaryYAxisTo, System.Globalization.CultureInfo.InvariantCulture);

                viewModel.ScalingFactor = double.Parse(scalingFactor, System.Globalization.CultureInfo.InvariantCulture);
                viewModel.ScalingOffset = double.Parse(scalingOffset, System.Globalization.CultureInfo.InvariantCulture);
               
                // ScalingFormat is taken as text, as is.
                viewModel.ScalingFormat = scalingFormat;
                viewModel.DecimalPlaces = int.Parse(decimalPlaces, System.Globalization.CultureInfo.InvariantCulture);
                viewModel.LeadingZeroes = int.Parse(leadingZeroes, System.Globalization.CultureInfo.InvariantCulture);
            }
        } 
        #endregion
    }
}
