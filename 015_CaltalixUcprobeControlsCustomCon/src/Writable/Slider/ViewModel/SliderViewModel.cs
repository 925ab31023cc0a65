/*
 * Holds the state of a writable slider control and writes the user's chosen value to the first
 * symbol assigned to the control. DragStarted clears isUpdateAllowed. From then on, each
 * SliderValue change in runtime mode is queued in a ten-item FixedSizedQueue, which a 20 ms timer
 * created by Start drains one value per tick into SendWritableSymbols. Incoming read updates reach
 * Update and move the slider only when no drag is active and at least one second has passed since
 * Start or the last DragCompleted. GetXMLStructure saves the settings that SliderModel later
 * loads.
 */
using ComponentArt.Win.DataVisualization.Gauges;
using Caltalix.Ucprobe.Infrastructure;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Xml.Linq;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using Caltalix.Ucprobe.Infrastructure.View;
using System.Timers;
using Caltalix.Ucprobe.Common.Definitions;
using Caltalix.Ucprobe.Common.Settings;
using Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser;
using Caltalix.Ucprobe.Controls.CustomControls.Writable.Slider.Model;

namespace Caltalix.Ucprobe.Controls.CustomControls.Writable.Slider.ViewModel
{
    public sealed class SliderViewModel : Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces.IControlViewModel,
        Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Writable.IScaleControlProperties,
        Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Controls.IControlProperties,
        Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.ICustomProperties,
        Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.IScaleProperties
    {
        #region Fields

        /// <summary>
        /// Read updates arriving sooner than this many milliseconds after lastWriteTimestamp are
        /// ignored by CheckIfReadUpdateIsValid.
        /// </summary>
        const double MinTimeEllapsedAfterLastWriteInMilliseconds = 1000;
        /// <summary>
        /// Timer period in milliseconds; one queued value is written per tick, so at most 50 writes
        /// per second.
        /// </summary>
        const double TIMER_INTERVAL = 20;

        /// <summary>
        /// With 10 values and one write per 20 ms tick, a full queue drains in about 200 ms; once
        /// it is full, the oldest values are dropped.
        /// </summary>
        const int QUEUE_SIZE = 10;

        double rangeMax, rangeMin;
        bool rangeIsReversed, rangeIsLogarithmic;
        double sliderValue;
        double scalingFactor, scalingOffset;
        string scalingFormat;
        int decimalPlaces, leadingZeroes;
        double tickFrequency;
        /// <summary>
        /// True outside a drag, when read updates may move the slider and SliderValue changes are
        /// not queued. False from DragStarted until DragCompleted.
        /// </summary>
        bool isUpdateAllowed;
        FontFamily fontFamily;
        Brush fontColor;
        double fontSize;

        BitmapSource image1, image2;
        string image1Path, image2Path;
        bool showImages;
        int numberOfDecimals;
        double stepValue;
        bool showLabel;
        bool useDiscreteValues;
        string labelValue;

        /// <summary>
        /// Created by Start. SliderValue enqueues here during a drag, while Timer_Elapsed dequeues
        /// on a thread pool thread, so the two sides run concurrently.
        /// </summary>
        FixedSizedQueue<double> valuesToWrite;
        System.Timers.Timer timer;

        /// <summary>
        /// Set by Start and by DragCompleted; read updates are accepted only once a second has
        /// passed since then.
        /// </summary>
        DateTime lastWriteTimestamp;

        #endregion

        #region Constructor

        public SliderViewModel()
            : base()
        {
            InitProperties();
        }

        #endregion

        #region Public Properties

        public double ScalingFactor
        {
            get { return scalingFactor; }
            set { if (scalingFactor != value) { scalingFactor = value; OnPropertyChanged("ScalingFactor"); } }
        }

        public double ScalingOffset
        {
            get { return scalingOffset; }
            set { if (scalingOffset != value) { scalingOffset = value; OnPropertyChanged("ScalingOffset"); } }
        }

        public string ScalingFormat
        {
            get { return scalingFormat; }
            set { if (scalingFormat != value) { scalingFormat = value; OnPropertyChanged("ScalingFormat"); } }
        }

        public int DecimalPlaces
        {
            get { return decimalPlaces; }
            set { if (decimalPlaces != value) { decimalPlaces = value; OnPropertyChanged("DecimalPlaces"); } }
        }

        public int LeadingZeroes
        {
            get { return leadingZeroes; }
            set { if (leadingZeroes != value) { leadingZeroes = value; OnPropertyChanged("LeadingZeroes"); } }
        }

        public double RangeMax
        {
            get { return rangeMax; }
            set
            {
                // Both range bounds recompute TickFrequency and StepValue; for example, max 100
                // with min 20 gives 8.
                if (rangeMax != value)
                {
                    rangeMax = value;
                    UpdateTickFrequency();
                    OnPropertyChanged("RangeMax");
                }
            }
        }

        public double RangeMin
        {
            get { return rangeMin; }
            set
            {
                if (rangeMin != value)
                {
                    // SliderValue moves to the new minimum before rangeMin changes, so the slider
                    // sits at the bottom of the new range.
                    SliderValue = value;
                    rangeMin = value;
                    UpdateTickFrequency();
                    OnPropertyChanged("RangeMin");
                }
            }
        }

        public bool RangeIsReversed
        {
            get { return rangeIsReversed; }
            set
            {
                if (rangeIsReversed != value)
                {
                    rangeIsReversed = value;

                    // The view sees two distinct values, RangeMin plus the offset and then
                    // RangeMin, rather than only a repeat of the current value.
                    SliderValue = RangeMin + CustomControl.DefaultMinOffset; //just to make sure it refresh the control
                    SliderValue = RangeMin;

                    OnPropertyChanged("RangeIsReversed");
                }
            }
        }

        public bool RangeIsLogarithmic
        {
            get { return rangeIsLogarithmic; }
            set { if (rangeIsLogarithmic != value) { rangeIsLogarithmic = value; OnPropertyChanged("RangeIsLogarithmic"); } }
        }

        public double TickFrequency
        {
            get { return tickFrequency; }
            set { if (tickFrequency != value) { tickFrequency = value; OnPropertyChanged("TickFrequency"); } }
        }

        #region Artwork
        public BitmapSource Image1
        {
            get { return image1; }
            set { if (image1 != value) { image1 = value; OnPropertyChanged("Image1"); } }
        }

        public BitmapSource Image2
        {
            get { return image2; }
            set { if (image2 != value) { image2 = value; OnPropertyChanged("Image2"); } }
        }

        public string Image1Path
        {
            get { return image1Path; }
            set { if (image1Path != value) { image1Path = value; OnPropertyChanged("Image1Path"); } }
        }

        public string Image2Path
        {
            get { return image2Path; }
            set { if (image2Path != value) { image2Path = value; OnPropertyChanged("Image2Path"); } }
        }

        public string FileExtension1 { get; set; }
        public string FileExtension2 { get; set; }
        #endregion

        /// <summary>
        /// Unlike the setters above, this one and the ones after it raise PropertyChanged even when
        /// the value is unchanged.
        /// </summary>
        public bool ShowImages
        {
            get { return showImages; }
            set { this.showImages = value; OnPropertyChanged("ShowImages"); }
        }

        public int NumberOfDecimals
        {
            get { return this.numberOfDecimals; }
            set
            {
                this.numberOfDecimals = value;
                // DecimalPlaces tracks the label's decimals; UpdateLabel formats with
                // NumberOfDecimals, so 2 gives F2 and shows 3.14159 as 3.14 for a float symbol.
                DecimalPlaces = value;
                OnPropertyChanged("NumberOfDecimals");
            }
        }

        public double StepValue
        {
            get { return stepValue; }
            // TickFrequency follows the step; its own equality check stops a second notification
            // when the two already match.
            set { this.stepValue = value; TickFrequency = value; OnPropertyChanged("StepValue"); }
        }

        public FontFamily FontFamily
        {
            get { return this.fontFamily; }
            set { this.fontFamily = value; OnPropertyChanged("FontFamily"); }
        }

        public Brush FontColor
        {
            get { return this.fontColor; }
            set { this.fontColor = value; OnPropertyChanged("FontColor"); }
        }

        public double FontSize
        {
            get { return this.fontSize; }
            set { this.fontSize = value; OnPropertyChanged("FontSize"); }
        }

        public bool ShowLabel
        {
            get { return showLabel; }
            set { this.showLabel = value; OnPropertyChanged("ShowLabel"); }
        }

        public bool UseDiscreteValues
        {
            get { return useDiscreteValues; }
            set { this.useDiscreteValues = value; OnPropertyChanged("UseDiscreteValues"); }
        }

        public double SliderValue
        {
            get { return sliderValue; }
            set
            {
                // Every set refreshes LabelValue and raises a change, even when the value is the
                // same.
                sliderValue = value;
                UpdateLabel(value);

                OnPropertyChanged("SliderValue");

                // New values are queued for writing only during a drag and in runtime mode; at
                // other times a change only updates the display.
                if (!this.isUpdateAllowed)
                {
                    if (ControlModel.IsInRuntimeMode != null && ControlModel.IsInRuntimeMode())
                    {
                        valuesToWrite.Enqueue(value);
                    }
                }

            }
        }

        public string LabelValue
        {
            get { return labelValue; }
            set { this.labelValue = value; OnPropertyChanged("LabelValue"); }
        }

        #endregion

        #region Methods

        public void InitProperties()
        {
            InitRangeProperties();
            InitScaleProperties();
            UpdateTickFrequency();

            // isUpdateAllowed is set before SliderValue so that the default value is not queued
            // for writing.
            this.isUpdateAllowed = true;
            SliderValue = CustomControl.DefaultValue;

            // Replaces the F-formatted label made by the SliderValue setter with the
            // invariant-culture text of the value.
            LabelValue = SliderValue.ToString(CultureInfo.InvariantCulture);

            ShowImages = false;
            NumberOfDecimals = 2;

            // Null if no registered font's Source matches the default name.
            this.FontFamily = Definitions.GetRegisteredFonts().Where(x => x.Source.Equals(CustomControl.DefaultFontFamilyButtons)).FirstOrDefault(); ;
            this.FontColor = Brushes.Gray;
            this.FontSize = 10;
            ShowLabel = true;
            UseDiscreteValues = false;
            // TickFrequency and StepValue become 10 here, but the final UpdateTickFrequency
            // replaces both with a tenth of the default range.
            TickFrequency = 10;

            StepValue = tickFrequency;

            UpdateTickFrequency();
        }

        public override void Update(Infrastructure.Model.Common.ControlUpdate update)
        {
            double value;
            // Three gates must pass: no drag is active, at least a second has passed since the
            // last write time, and FormattedValue's text parses as a double in the current
            // culture.
            if (this.isUpdateAllowed && CheckIfReadUpdateIsValid() && double.TryParse(update.FormattedValue.ToString(), out value))
            {
                SliderValue = value;

                // SliderValue keeps the raw value, but the label is clamped to the range; for
                // example, range 0..100 with value 130 and 2 decimals shows 100.00 for a float
                // symbol.
                if (value > RangeMax) { UpdateLabel(RangeMax); } else if (value < RangeMin) { UpdateLabel(RangeMin); } else { UpdateLabel(value); }
            }
        }

        public override void Start(SettingsType settingsType)
        {
            // Starting the write clock now makes read updates wait one second after Start.
            lastWriteTimestamp = DateTime.Now;

            // A new queue on each Start discards any values left over from an earlier run.
            valuesToWrite = new FixedSizedQueue<double>(QUEUE_SIZE);

            timer = new System.Timers.Timer(TIMER_INTERVAL);
            timer.Elapsed -= Timer_Elapsed;
            timer.Elapsed += Timer_Elapsed;
            timer.Enabled = true;
            timer.Start();
        }

        /// <summary>
        /// Runs on a thread pool thread every 20 ms and does nothing when the queue is empty.
        /// </summary>
        void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            double valueToWrite;
            if (valuesToWrite.TryDequeue(out valueToWrite))
            {
                SendWritableSymbols(valueToWrite);
            }
        }

        /// <summary>
        /// Values still queued stay unwritten until a later Start replaces the queue.
        /// </summary>
        public override void Stop()
        {
            if (timer != null)
            {
                timer.Stop();
                timer.Dispose();
            }
        }

        /// <summary>
        /// Builds a content element with type attributes and a definitions element holding the
        /// settings that SliderModel reads back. It also adds a colors element with one entry per
        /// ColorStop plus its index, and a ColorStopDataObjects element; each color section is
        /// added only when its collection is non-null.
        /// </summary>
        public override XElement GetXMLStructure(string fileName, bool isSaveAsCall)
        {
            XElement innercontent = new XElement("content");
            XElement definitions = new XElement("definitions");
            XElement colors = new XElement("colors");

            innercontent.SetAttributeValue("ControlType", ControlModel.ControlType);
            innercontent.SetAttributeValue("Type", ControlModel.SpecifigControlType);

            definitions.SetAttributeValue("Width", ControlView.Width);
            definitions.SetAttributeValue("Height", ControlView.Height);
            definitions.SetAttributeValue("RangeMax", RangeMax);
            definitions.SetAttributeValue("RangeMin", RangeMin);
            definitions.SetAttributeValue("RangeIsLogarithmic", RangeIsLogarithmic);
            definitions.SetAttributeValue("RangeIsReversed", RangeIsReversed);
            definitions.SetAttributeValue("NumberOfRanges", NumberOfRanges);
            definitions.SetAttributeValue("MappingMode", MappingMode);
            definitions.SetAttributeValue("Transition", Transition);
            definitions.SetAttributeValue("ScalingFactor", ScalingFactor);
            definitions.SetAttributeValue("ScalingOffset", ScalingOffset);
            definitions.SetAttributeValue("ScalingFormat", ScalingFormat);
            definitions.SetAttributeValue("LeadingZeroes", LeadingZeroes);
            definitions.SetAttributeValue("DecimalPlaces", DecimalPlaces);
            // Saved so a reload can restore the slider position after the range settings have
            // moved it.
            definitions.SetAttributeValue("SliderValue", SliderValue);
            definitions.SetAttributeValue("Image1", Image1);
            definitions.SetAttributeValue("Image2", Image2);
            definitions.SetAttributeValue("Image1Path", Image1Path);
            definitions.SetAttributeValue("Image2Path", Image2Path);
            definitions.SetAttributeValue("ShowImages", ShowImages);
            definitions.SetAttributeValue("NumberOfDecimals", NumberOfDecimals);
            definitions.SetAttributeValue("FontFamily", FontFamily);
            definitions.SetAttributeValue("FontColor", FontColor);
            definitions.SetAttributeValue("FontSize", FontSize);
            definitions.SetAttributeValue("ShowLabel", ShowLabel);
            definitions.SetAttributeValue("UseDiscreteValues", UseDiscreteValues);
            definitions.SetAttributeValue("TickFrequency", TickFrequency);
            definitions.SetAttributeValue("StepValue", StepValue);

            innercontent.Add(definitions);

            if (ColorStopsCollection != null)
            {
                for (int i = 0; i < ColorStopsCollection.Count; i++)
                {
                    ColorStop cs = ColorStopsCollection[i];

                    XElement color = new XElement("color");
                    color.SetAttributeValue("Color", cs.Color);
                    color.SetAttributeValue("Offset", cs.Offset);
                    color.SetAttributeValue("Index", i);
                    colors.Add(color);
                }

                innercontent.Add(colors);
            }

            if (StopsConfiguration != null)
            {
                XElement stopsConfig = new XElement("ColorStopDataObjects");
                foreach (ColorStopDataObject ColorStopDataObject in StopsConfiguration)
                {
                    XElement stopConfig = new XElement("ColorStopDataObject");
                    stopConfig.SetAttributeValue("CurrentColor", ColorStopDataObject.CurrentColor);
                    stopConfig.SetAttributeValue("DisplayName", ColorStopDataObject.DisplayName);
                    stopConfig.SetAttributeValue("Offset", ColorStopDataObject.Offset);
                    stopConfig.SetAttributeValue("Index", ColorStopDataObject.Index);
                    stopsConfig.Add(stopConfig);
                }

                innercontent.Add(stopsConfig);
            }

            return innercontent;
        }

        internal void DragStarted()
        {
            // Until DragCompleted, read updates are ignored and each SliderValue change is queued
            // for writing in runtime mode.
            this.isUpdateAllowed = false;
        }

        internal void DragCompleted()
        {
            this.isUpdateAllowed = true;
            // Restarting the write clock blocks read updates for a second, so readback cannot move
            // the thumb while the values just written are still being applied.
            lastWriteTimestamp = DateTime.Now;
        }

        #endregion

        #region Private Method Calls

        void SendWritableSymbols(double val)
        {
            // Only the first assigned symbol receives the value; with no symbols assigned, nothing
            // is sent.
            var assigned_symbols = ControlModel.GetAssignedSymbols();
            if (assigned_symbols.Count > 0)
            {
                var symbol = assigned_symbols.First();
                if (symbol != null)
                {
                    // The double is converted to bytes for that symbol by
                    // Definitions.GetByteInformation before dispatch.
                    byte[] val_to_write = Definitions.GetByteInformation(symbol, val);
                    SendSymbolsToDataSupervisor(symbol, val_to_write);
                }
            }
        }

        private void SendSymbolsToDataSupervisor(ProbeSymbol assignedSymbol, byte[] valueToWrite)
        {
            // Hands a write task for this control's screen to the shared dispatcher, passing the
            // remaining arguments as fixed values.
            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(assignedSymbol, this, ControlModel.GetNode().ScreenId, TargetTaskType.TaskType.Write, 0, valueToWrite, false, false, true);
        }

        #region Label Box Methods

        private void InitRangeProperties()
        {
            RangeMax = CustomControl.DefaultRangeMaxValue;
            RangeMin = CustomControl.DefaultRangeMinValue;
            RangeIsLogarithmic = CustomControl.DefaultIsRangeLogarithmic;
            RangeIsReversed = CustomControl.DefaultIsRangeReversed;
            NumberOfRanges = CustomControl.DefaultNumberOfRangesWithout;
            MappingMode = CustomControl.DefaultMappingMode;
            Transition = CustomControl.DefaultStopTransition;
        }

        private void InitScaleProperties()
        {
            ScalingFactor = CustomControl.DefaultScaleFactor;
            ScalingOffset = CustomControl.DefaultOffsetValue;
            ScalingFormat = CustomControl.DefaultScaleFormat;
            LeadingZeroes = CustomControl.DefaultLeadingZeroes;
            DecimalPlaces = CustomControl.DefaultDecimalPlaces;
        }

        private void UpdateTickFrequency()
        {
            // A tenth of the range, so both 0..100 and -50..50 give 10; the slider step then
            // follows it.
            TickFrequency = (RangeMax - RangeMin) / 10;
            StepValue = TickFrequency;
        }

        private void UpdateLabel(double value)
        {
            // F plus NumberOfDecimals; for example, F2 formats 12.345 as 12.35 in the current
            // culture.
            string prec = String.Format("F{0}", NumberOfDecimals);
            double valueToDisplay = value;

            if (IsSymbolAssignedAnInterger())
            {
                // Integer symbols show the truncated value, so 7.9 shows as 7.00 with F2;
                // truncation goes toward zero, so -2.5 shows as -2.00.
                valueToDisplay = Math.Truncate(value);
            }

            LabelValue = valueToDisplay.ToString(prec);
        }

        /// <summary>
        /// Calc the elapsed time in milliseconds since the last *written* value
        /// </summary>
        /// <returns></returns>
        private double CalcTimeAfterWriteInMilliseconds()
        {
            TimeSpan t = DateTime.Now.Subtract(lastWriteTimestamp);
            return t.TotalMilliseconds;
        }

        /// <summary>
        /// Check if read update it valid... i.e. if processor was able to process the write operation
        /// If the time elapsed since the last write is less that the delay constant, return false, true otherwise
        /// To be used to filter read updates from read updates when the symbol we are providing feedback for is the same one as the symbol we will be writting to
        /// </summary>
        /// <returns></returns>
        private bool CheckIfReadUpdateIsValid()
        {
            return (CalcTimeAfterWriteInMilliseconds() >= MinTimeEllapsedAfterLastWriteInMilliseconds);
        }

        /// <summary>
        /// Check if the symbol is an Ordinal, if not return false
        /// </summary>
        /// <returns></returns>
        private bool IsSymbolAssignedAnInterger()
        {
            // Starts true, so with no model or no assigned symbol the label is truncated as if the
            // symbol were an integer.
            bool toReturn = true;
            if (ControlModel != null && ControlModel.GetAssignedSymbols != null)
            {
                ObservableCollection<ProbeSymbol> collection = ControlModel.GetAssignedSymbols();

                if (collection != null && collection.Count > 0)
                {
                    string dataType = collection[0].DataType;

                    // A data type counts as non-integer only if its name contains float or double
                    // (case-sensitive); every other type, including unknown ones, is treated as
                    // integer.
                    if (dataType.Contains("float") || dataType.Contains("double"))
                    {
                        toReturn = false;
                    }
                }
            }

            return toReturn;
        }
        #endregion

        #endregion
    }
}
