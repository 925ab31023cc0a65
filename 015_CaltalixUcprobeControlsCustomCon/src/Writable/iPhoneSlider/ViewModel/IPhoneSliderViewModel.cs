/*
 * Provides the view model of a slider that writes its value to a target symbol. It holds range,
 * scale, image and font settings, raises change notifications for them and serializes them to XML.
 * At runtime, DragStarted blocks reads from the target, and each SliderValue change made during
 * the drag is queued. A 20 ms timer created by Start takes one queued value per tick and sends it
 * as bytes for the first assigned symbol. Update accepts values read from the target only when no
 * drag is in progress and at least one second has passed since the last drag ended or Start ran.
 */
using System;
using System.Linq;
using System.Windows;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using System.Windows.Media;
using System.Timers;

using Caltalix.Ucprobe.Common.Settings;

using Caltalix.Ucprobe.Symbols.Common.Definition;
using Caltalix.Ucprobe.Common.Definitions;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;

using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Controls;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.Bitmap;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Writable;

using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser;
using Caltalix.Ucprobe.Infrastructure.Resources.Language;

using ComponentArt.Win.DataVisualization.Gauges;

using Caltalix.Ucprobe.Infrastructure.ViewModel;
using Caltalix.Ucprobe.Infrastructure.Resources;


using InfrastructureResources = Caltalix.Ucprobe.Infrastructure.Resources.Language.Infrastructure;
using Caltalix.Ucprobe.Controls.CustomControls.Writable.Slider.Model;

namespace Caltalix.Ucprobe.Controls.CustomControls.Writable.iPhoneSlider.ViewModel
{
    public sealed class IPhoneSliderViewModel : IControlViewModel, IScaleControlProperties
    {
        #region Data members

        /// <summary>
        /// Reads from the target are ignored until this many milliseconds have passed since
        /// lastWriteTimestamp, which Start and DragCompleted reset. For example, a read arriving
        /// 400 ms after a drag ends is dropped.
        /// </summary>
        private const double MinTimeEllapsedAfterLastWriteInMilliseconds = 1000;

        /// <summary>
        /// Period of the write timer in milliseconds. Each tick sends at most one queued value, so
        /// ten queued values take about 200 ms to go out.
        /// </summary>
        private const double TIMER_INTERVAL = 20;
        /// <summary>
        /// Capacity passed to the FixedSizedQueue that Start creates for pending writes.
        /// </summary>
        private const int QUEUE_SIZE = 10;

        #endregion

        #region Constructors
    
        /// <summary>
        /// All defaults are applied through the property setters. Each setter therefore raises its
        /// notification, and the dependent values such as TickFrequency and DecimalPlaces are
        /// derived just as they are in normal use.
        /// </summary>
        public IPhoneSliderViewModel()
        {
            InitProperties();
        }
    
        #endregion

        #region Public interface

        #region Scale Properties (IScaleProperties implementation)

        #region ScalingFactor + <-INotifyPropertyChanged->

        private double scalingFactor;
        public double ScalingFactor
        {
            get
            {
                return scalingFactor;
            }
            set
            {
                // The notification fires only when the value really changes. The other scale and
                // range properties follow the same pattern, unlike the appearance properties
                // further down, which notify on every assignment.
                if (scalingFactor != value)
                {
                    scalingFactor = value;
                    OnPropertyChanged("ScalingFactor");
                }
            }
        }

        #endregion

        #region ScalingOffset + <-INotifyPropertyChanged->

        private double scalingOffset;
        public double ScalingOffset
        {
            get
            {
                return scalingOffset;
            }
            set
            {
                if (scalingOffset != value)
                {
                    scalingOffset = value;
                    OnPropertyChanged("ScalingOffset");
                }
            }
        }

        #endregion

        #region ScalingFormat + <-INotifyPropertyChanged->

        private string scalingFormat;
        public string ScalingFormat
        {
            get
            {
                return scalingFormat;
            }
            set
            {
                if (scalingFormat != value)
                {
                    scalingFormat = value;
                    OnPropertyChanged("ScalingFormat");
                }
            }
        }

        #endregion

        #region DecimalPlaces + <-INotifyPropertyChanged->

        private int decimalPlaces;
        public int DecimalPlaces
        {
            get
            {
                return decimalPlaces;
            }
            set
            {
                if (decimalPlaces != value)
                {
                    decimalPlaces = value;
                    OnPropertyChanged("DecimalPlaces");
                }
            }
        }

        #endregion

        #region LeadingZeroes + <-INotifyPropertyChanged->

        private int leadingZeroes;
        public int LeadingZeroes
        {
            get
            {
                return leadingZeroes;
            }
            set
            {
                if (leadingZeroes != value)
                {
                    leadingZeroes = value;
                    OnPropertyChanged("LeadingZeroes");
                }
            }
        }

        #endregion
        #endregion

        #region Range Properties (IScaleProperties implementation)

        #region RangeMax + <-INotifyPropertyChanged->

        private double rangeMax;

        /// <summary>
        /// Range maximum value
        /// </summary>
        public double RangeMax
        {
            get
            {
                return rangeMax;
            }
            set
            {
                if (rangeMax != value)
                {
                    rangeMax = value;
                    // TickFrequency follows every change of either bound; see UpdateTickFrequency.
                    UpdateTickFrequency();
                    OnPropertyChanged("RangeMax");
                }
            }
        }

        #endregion

        #region RangeMin + <-INotifyPropertyChanged->

        private double rangeMin;

        /// <summary>
        /// Range minimum value
        /// </summary>
        public double RangeMin
        {
            get
            {
                return rangeMin;
            }
            set
            {
                if (rangeMin != value)
                {
                    // SliderValue moves to the new minimum before rangeMin is stored, so handlers
                    // of the SliderValue notification still see the old RangeMin. During a runtime
                    // drag, this value is also queued for writing.
                    SliderValue = value;
                    rangeMin = value;
                    UpdateTickFrequency();
                    OnPropertyChanged("RangeMin");
                }
            }
        }

        #endregion

        #region RangeIsReversed + <-INotifyPropertyChanged->

        private bool rangeIsReversed;

        /// <summary>
        /// Tells us if gauge representation is reversed or not
        /// </summary>
        public bool RangeIsReversed
        {
            get
            {
                return rangeIsReversed;
            }
            set
            {
                if (rangeIsReversed != value)
                {
                    rangeIsReversed = value;

                    // SliderValue is assigned twice, first to RangeMin plus
                    // CustomControl.DefaultMinOffset and then to RangeMin. After a direction
                    // change the slider therefore ends at RangeMin, and two SliderValue
                    // notifications are raised.
                    SliderValue = RangeMin + CustomControl.DefaultMinOffset;
                    SliderValue = RangeMin;

                    OnPropertyChanged("RangeIsReversed");
                }
            }
        }

        #endregion

        #region RangeIsLogarithmic + <-INotifyPropertyChanged->

        private bool rangeIsLogarithmic;

        /// <summary>
        /// Tells us if gauge representation is logarithmic or not
        /// </summary>
        public bool RangeIsLogarithmic
        {
            get
            {
                return rangeIsLogarithmic;
            }
            set
            {
                if (rangeIsLogarithmic != value)
                {
                    rangeIsLogarithmic = value;
                    OnPropertyChanged("RangeIsLogarithmic");
                }
            }
        }

        #endregion
        #endregion

        #region IPhoneSlider Control Properties

        #region TickFrequency + <-INotifyPropertyChanged->

        private double tickFrequency;

        /// <summary>
        /// The interval that dictates the number of ticks the IPhone slider can have.
        /// </summary>
        public double TickFrequency
        {
            get
            {
                return tickFrequency;
            }
            set
            {
                if (tickFrequency != value)
                {
                    tickFrequency = value;
                    OnPropertyChanged("TickFrequency");
                }
            }
        }
        #endregion

        /// <summary>
        /// InitProperties sets this to true, and it is false only between DragStarted and
        /// DragCompleted. While it is false, Update ignores target reads and SliderValue changes
        /// are queued for writing.
        /// </summary>
        private bool isUpdateAllowed;

        #region Image1 + <-INotifyPropertyChanged->

        private BitmapSource image1;

        /// <summary>
        /// The Image of the first button.
        /// </summary>
        public BitmapSource Image1
        {
            get
            {
                return this.image1;
            }
            set
            {
                if (this.image1 != value)
                {
                    this.image1 = value;

                    OnPropertyChanged("Image1");
                }
            }
        }

        #endregion

        #region ImageRepresentation1 {get;set;}

        /// <summary>
        /// The byte array of the Image of the first button
        /// </summary>
        public String ImageRepresentation1
        {
            get;
            set;
        }

        #endregion

        #region FileExtension1

        private string fileExtension1;

        /// <summary>
        /// The file extension associated with the Image1.
        /// </summary>
        public string FileExtension1
        {
            get
            {
                return this.fileExtension1;
            }
            set
            {
                this.fileExtension1 = value;

                // Setting the extension re-encodes the current Image1, so Image1 must be assigned
                // before FileExtension1. A null or empty extension clears ImageRepresentation1.
                // There is no change check, so assigning the same extension encodes again.
                SetImageRepresentation1();
            }
        }

        #endregion

        #region Image2 + <-INotifyPropertyChanged->

        private BitmapSource image2;

        /// <summary>
        /// The Image of the second button
        /// </summary>
        public BitmapSource Image2
        {
            get
            {
                return this.image2;
            }
            set
            {
                if (this.image2 != value)
                {
                    this.image2 = value;

                    OnPropertyChanged("Image2");
                }
            }
        }

        #endregion

        #region ImageRepresentation2 {get;set;}

        /// <summary>
        /// The byte array of the image corresponding to the second One.
        /// </summary>
        public String ImageRepresentation2
        {
            get;
            set;
        }

        #endregion

        #region FileExtension2

        private string fileExtension2;

        /// <summary>
        /// The file extension associated with the Image2.
        /// </summary>
        public string FileExtension2
        {
            get
            {
                return this.fileExtension2;
            }
            set
            {
                this.fileExtension2 = value;

                // As with FileExtension1, this re-encodes the current Image2, so assign Image2
                // first.
                SetImageRepresentation2();
            }
        }

        #endregion

        #region Image1Path + <-INotifyPropertyChanged->

        private String image1Path;

        /// <summary>
        /// The path of the first image that can be assigned to the first button.
        /// </summary>
        public String Image1Path
        {
            get
            {
                return this.image1Path;
            }
            set
            {
                if (this.image1Path != value)
                {
                    this.image1Path = value;

                    OnPropertyChanged("Image1Path");
                }
            }
        }

        #endregion

        #region Image2Path + <-INotifyPropertyChanged->

        private String image2Path;

        /// <summary>
        /// The path of the Image of the second button.
        /// </summary>
        public String Image2Path
        {
            get
            {
                return this.image2Path;
            }
            set
            {
                if (this.image2Path != value)
                {
                    this.image2Path = value;

                    OnPropertyChanged("Image2Path");
                }
            }
        }

        #endregion

        #region ShowImages + <-INotifyPropertyChanged->

        private bool showImages;

        /// <summary>
        /// Tells us wheter images should be shown or not.
        /// </summary>
        public bool ShowImages
        {
            get
            {
                return this.showImages;
            }
            set
            {
                // Unlike the scale properties, this setter and the appearance setters after it
                // raise the notification even when the value is unchanged.
                this.showImages = value;

                OnPropertyChanged("ShowImages");
            }
        }
        #endregion

        #region NumberOfDecimals + <-INotifyPropertyChanged->

        private int numberOfDecimals;

        /// <summary>
        /// Defines the number of decimals a value of the IPhoneSlider has.
        /// </summary>
        public int NumberOfDecimals
        {
            get
            {
                return this.numberOfDecimals;
            }
            set
            {
                // Each assignment here also drives DecimalPlaces, so the two are equal afterwards.
                this.numberOfDecimals = value;
                DecimalPlaces = value;    
                OnPropertyChanged("NumberOfDecimals");
            }
        }

        #endregion

        #region StepValue + <-INotifyPropertyChanged->

        private double stepValue;

        /// <summary>
        /// Sets the difference between SliderValue and the value displayed above it.
        /// </summary>
        public double StepValue
        {
            get
            {
                return stepValue;
            }
            set
            {
                stepValue = value;
                OnPropertyChanged("StepValue");
            }
        }

        #endregion

        #region FontFamily + <-INotifyPropertyChanged->

        private FontFamily fontFamily;

        /// <summary>
        /// The FontFamily of the text displayed in the IPhoneSlider.
        /// </summary>
        public FontFamily FontFamily
        {
            get
            {
                return fontFamily;
            }
            set
            {
                fontFamily = value;
                OnPropertyChanged("FontFamily");
            }
        }

        #endregion

        #region FontColor + <-INotifyPropertyChanged->

        private Brush fontColor;

        /// <summary>
        /// The Color of the text displayed in the IPhoneSlider.
        /// </summary>
        public Brush FontColor
        {
            get
            {
                return fontColor;
            }
            set
            {
                fontColor = value;
                OnPropertyChanged("FontColor");
            }
        }

        #endregion

        #region FontSize + <-INotifyPropertyChanged->

        private double fontSize;

        /// <summary>
        /// The size of the text displayed in the IPhoneSlider.
        /// </summary>
        public double FontSize
        {
            get
            {
                return fontSize;
            }
            set
            {
                fontSize = value;
                OnPropertyChanged("FontSize");
            }
        }

        #endregion

        #region ShowLabel + <-INotifyPropertyChanged->

        private bool showLabel;

        /// <summary>
        /// Tells if the IPhoneSlider should have a label (number above SliderValue).
        /// </summary>
        public bool ShowLabel
        {
            get
            {
                return showLabel;
            }
            set
            {
                showLabel = value;
                OnPropertyChanged("ShowLabel");
            }
        }

        #endregion

        #region UseDiscreteValues

        private bool useDiscreteValues;

        /// <summary>
        /// Tells if the IPhoneSlider should only allow SliderValue to be initializated to certain
        /// values between RangeMax or RangeMin. Those values are defined by RangeMax - RangeMin
        /// and TickFrequency.
        /// </summary>
        public bool UseDiscreteValues
        {
            get
            {
                return useDiscreteValues;
            }
            set
            {
                // Stored without raising a change notification.
                useDiscreteValues = value;
            }
        }

        #endregion

        #region SliderValue + IControlViewModel (<-OnPropertyChanged->)
        private double sliderValue;
        public double SliderValue
        {
            get
            {
                return sliderValue;
            }
            set
            {
                // The field and notification are updated on every assignment, even with an equal
                // value, so each drag step reaches both the view and the write queue.
                sliderValue = value;
                OnPropertyChanged("SliderValue");

                // A value is queued only while a drag is in progress and the control is in runtime
                // mode. Update assigns only while isUpdateAllowed is true, so values read from the
                // target are not written back. IsInRuntimeMode is checked for null before it is
                // invoked, and valuesToWrite exists only after Start has run.
                if (!isUpdateAllowed &&
                    ControlModel.IsInRuntimeMode != null &&
                    ControlModel.IsInRuntimeMode())
                {
                    valuesToWrite.Enqueue(value);
                }
            }
        }
        #endregion

        #endregion

        #region IControlViewModel implementation

        #region InitProperties ()
        /// <summary>
        /// Range values come first so that TickFrequency and SliderValue can follow them. The image
        /// settings come before their file extensions because the extension setters read the
        /// images.
        /// </summary>
        public void InitProperties()
        {
            // Range Properties #

            InitRangeProperties();

            // Scale Properties #

            InitScaleProperties();
            // The range setters recompute TickFrequency only when a bound actually changes. This
            // call keeps it matched to the defaults even if both bounds already held those values.
            UpdateTickFrequency();

            // IPhone Slider properties #

            isUpdateAllowed = true;

            // This is assigned after isUpdateAllowed becomes true, so the default is displayed but
            // never queued as a write.
            SliderValue = CustomControl.DefaultValue;

            Image1 = ResourceLocator.GetBitmapSource(InfrastructureResources.Controls_DefaultImage1);
            Image2 = ResourceLocator.GetBitmapSource(InfrastructureResources.Controls_DefaultImage2);

            Image1Path = string.Empty;
            Image2Path = string.Empty;

            ImageRepresentation1 = string.Empty;
            ImageRepresentation2 = string.Empty;

            // An empty extension makes SetImageRepresentation1 and SetImageRepresentation2 store
            // empty strings. The default images therefore have no encoded form until an extension
            // is set.
            FileExtension1 = string.Empty;
            FileExtension2 = string.Empty;

            ShowImages = true;

            // This replaces the DecimalPlaces default from InitScaleProperties, because the
            // NumberOfDecimals setter copies its value into DecimalPlaces.
            NumberOfDecimals = 1;

            StepValue = 1;

            // Picks the first registered font whose Source equals the default button font. If no
            // font matches, FirstOrDefault leaves FontFamily null.
            FontFamily = Definitions.GetRegisteredFonts().
                                        Where(x => x.Source.Equals(CustomControl.DefaultFontFamilyButtons)).
                                        FirstOrDefault();

            FontColor = Brushes.Gray;
            FontSize = 10;
            ShowLabel = true;

            UseDiscreteValues = false;
        }
        #endregion

        #region Update ()
        /// <summary>
        /// A target read is applied only if no drag is in progress, CheckIfReadUpdateIsValid passes
        /// and FormattedValue's text parses as a double. Otherwise the update is dropped.
        /// </summary>
        public override void Update(ControlUpdate update)
        {
            double result;

            if (isUpdateAllowed &&
                CheckIfReadUpdateIsValid() &&
                Double.TryParse(update.FormattedValue.ToString(), out result))
            {
                // Only the upper bound is applied. With RangeMax 100, a read of "150" sets 100,
                // while "42.5" sets 42.5.
                SliderValue = result < RangeMax ? result : RangeMax;
            }
        }
        #endregion

        #region Start()
        /// <summary>
        /// Start creates the queue that SliderValue writes into, so it has to run before any
        /// runtime drag. It also resets lastWriteTimestamp, which holds off target reads for the
        /// first second.
        /// </summary>
        public override void Start(SettingsType settingsType)
        {
            lastWriteTimestamp = DateTime.Now;
            valuesToWrite = new FixedSizedQueue<double>(QUEUE_SIZE);

            // System.Timers.Timer raises Elapsed on a thread-pool thread, so queued values are
            // taken and sent off the UI thread every 20 ms.
            timer = new Timer(TIMER_INTERVAL);
            timer.Elapsed -= new ElapsedEventHandler(Timer_Elapsed);
            timer.Elapsed += new ElapsedEventHandler(Timer_Elapsed);
            timer.Enabled = true;
            timer.Start();
        }

        /// <summary>
        /// Sends at most one queued value per tick; a tick with an empty queue does nothing.
        /// </summary>
        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            double valueToWrite;
            if(valuesToWrite.TryDequeue(out valueToWrite))
            {
                SendWritableSymbols(valueToWrite);
            }
        }
        #endregion

        #region GetXMLStructure()
        /// <summary>
        /// Builds a content element with ControlType and Type attributes and a definitions child
        /// that holds the size, range, transition, scale, image and tick settings as attributes.
        /// Optional colors and ColorStopDataObjects children follow it.
        /// </summary>
        public override XElement GetXMLStructure(string fileName, bool isSaveAsCall)
        {
            #region Variable declaration

            int index;

            // The container

            XElement xmlStructure = new XElement("content");

            // Elements within the content element

            XElement definitions = new XElement("definitions");
            XElement colors = new XElement("colors");

            #endregion

            #region Setting the attributes of the content element

            /* The content element contains the following:
             * -Control type.
             * -Specific control type. */

            xmlStructure.SetAttributeValue("ControlType", ControlModel.ControlType);
            xmlStructure.SetAttributeValue("Type", ControlModel.SpecifigControlType);

            #endregion

            #region Setting the attributes of the definitions element

            /* The definitions element contains the following:
             * -Width and Height.
             * -Range Properties.
             * -Scale Properties.
             * -Transition Properties.
             * -Images. */

            definitions.SetAttributeValue("Width", this.ControlView.Width);
            definitions.SetAttributeValue("Height", this.ControlView.Height);

            // Range Properties #
            definitions.SetAttributeValue("RangeMax", RangeMax);
            definitions.SetAttributeValue("RangeMin", RangeMin);
            definitions.SetAttributeValue("RangeIsLogarithmic", RangeIsLogarithmic);
            definitions.SetAttributeValue("RangeIsReversed", RangeIsReversed);
            definitions.SetAttributeValue("NumberOfRanges", NumberOfRanges);

            definitions.SetAttributeValue("MappingMode", this.MappingMode);

            // Transition Properties #
            definitions.SetAttributeValue("Transition", this.Transition);

            // Scale Properties #
            definitions.SetAttributeValue("ScalingFactor", ScalingFactor);
            definitions.SetAttributeValue("ScalingOffset", ScalingOffset);
            definitions.SetAttributeValue("ScalingFormat", ScalingFormat);
            definitions.SetAttributeValue("LeadingZeroes", LeadingZeroes);
            definitions.SetAttributeValue("DecimalPlaces", DecimalPlaces);
            definitions.SetAttributeValue("SliderValue", SliderValue);

            // IPhone Slider image and tick properties #
            definitions.SetAttributeValue("Image1Path", Definitions.ToRelativePath(fileName,Image1Path));
            definitions.SetAttributeValue("Image2Path", Definitions.ToRelativePath(fileName, Image2Path));
            definitions.SetAttributeValue("ImageRepresentation1", ImageRepresentation1);
            definitions.SetAttributeValue("ImageRepresentation2", ImageRepresentation2);
            definitions.SetAttributeValue("FileExtension1", FileExtension1);
            definitions.SetAttributeValue("FileExtension2", FileExtension2);
            definitions.SetAttributeValue("ShowImages", ShowImages);
            
            // IPhone slider Tick properties #

            definitions.SetAttributeValue("TickFrequency", TickFrequency);

            // Add definitions to the content
            xmlStructure.Add(definitions);

            #endregion

            #region Ranges (if any)

            // The colors element is added whenever ColorStopsCollection is non-null, so an empty
            // collection still produces an empty colors element. Each color records its position
            // in the collection as Index.
            if (ColorStopsCollection != null)
            {
                for (index = 0; index < ColorStopsCollection.Count; index++)
                {
                    ColorStop colorstop = ColorStopsCollection[index];

                    XElement ColorStopValues = new XElement("color");

                    ColorStopValues.SetAttributeValue("Color", colorstop.Color);
                    ColorStopValues.SetAttributeValue("Offset", colorstop.Offset);
                    // index current of the collection
                    ColorStopValues.SetAttributeValue("Index", index);
                    colors.Add(ColorStopValues);
                }
                xmlStructure.Add(colors);
            }

            #endregion

            #region Stops Configuration (if any)

            // Unlike the colors, each entry here writes its own Index property rather than its
            // position in StopsConfiguration.
            if (StopsConfiguration != null)
            {
                XElement stopsConfigurationList = new XElement("ColorStopDataObjects");

                foreach (ColorStopDataObject colorStopDataObject in StopsConfiguration)
                {
                    XElement colorStopDataObjectValues = new XElement("ColorStopDataObject");

                    colorStopDataObjectValues.SetAttributeValue("CurrentColor", colorStopDataObject.CurrentColor);
                    colorStopDataObjectValues.SetAttributeValue("DisplayName", colorStopDataObject.DisplayName);
                    colorStopDataObjectValues.SetAttributeValue("Offset", colorStopDataObject.Offset);
                    // index currente of the collection
                    colorStopDataObjectValues.SetAttributeValue("Index", colorStopDataObject.Index);

                    stopsConfigurationList.Add(colorStopDataObjectValues);
                }
                xmlStructure.Add(stopsConfigurationList);
            }

            #endregion

            // Return the container

            return xmlStructure;
        }
        #endregion

        #endregion

        #endregion

        #region Internal interface

        #region DragStarted ()

        /// <summary>
        /// Prohibits the update of the slider value from the target, while dragging the slider.
        /// </summary>
        internal void DragStarted()
        {
            isUpdateAllowed = false;
        }

        #endregion

        #region DragCompleted ()

        /// <summary>
        /// Reactivates the update of the slider value from the target.
        /// </summary>
        internal void DragCompleted()
        {
            isUpdateAllowed = true;

            // This restarts the one-second window checked by CheckIfReadUpdateIsValid. For one
            // second after release, reads from the target cannot overwrite the released value
            // while queued writes are still being sent.
            lastWriteTimestamp = DateTime.Now;
        }
        #endregion

        #endregion

        #region Private interface

        #region Data members

        /// <summary>
        /// SliderValue fills this during drags, and Timer_Elapsed drains it on the timer's
        /// thread-pool thread.
        /// </summary>
        private FixedSizedQueue<double> valuesToWrite;
        private Timer timer;
        /// <summary>
        /// Set by Start and DragCompleted; CheckIfReadUpdateIsValid measures elapsed time from it.
        /// </summary>
        private DateTime lastWriteTimestamp;
        #endregion
        
        // Sending

        #region SendWritableSymbols ()
        /// <summary>
        /// Sends the symbol assigned to the slider to be written in the target
        /// </summary>
        private void SendWritableSymbols(double val)
        {
            // Only the first assigned symbol is written, and nothing is sent when no symbol is
            // assigned. Definitions.GetByteInformation converts the double into bytes using that
            // symbol.
            ObservableCollection<ProbeSymbol> assignedSymbols = ControlModel.GetAssignedSymbols();

            // Make sure a symbol is assigned to the control

            if (assignedSymbols.Count > 0)
            {
                ProbeSymbol fsymbol = assignedSymbols.First();

                if (fsymbol != null)
                {
                    // Encapsulate the value to write in a byte[]
                    byte[] valueBytes = Definitions.GetByteInformation(fsymbol, val);

                    // Send the symbol to the SymbolDispatcher
                    SendSymbolsToDataSupervisor(fsymbol, valueBytes);
                }
            }
        }
        #endregion

        #region SendSymbolsToDataSupervisor ()

        /// <summary>
        /// Encapsulates the symbols to be sent to ensure that it'll be written to the target variable.
        /// </summary>
        private void SendSymbolsToDataSupervisor(ProbeSymbol assignedSymbol, byte[] valueToWrite)
        {
            // Hands the bytes to the shared dispatcher instance as a Write task, tagged with this
            // view model and the screen id of the control's node.
            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(assignedSymbol,
                                                           this,
                                                           ControlModel.GetNode().ScreenId,
                                                           TargetTaskType.TaskType.Write,
                                                           0,
                                                           valueToWrite,
                                                           false,
                                                           false,
                                                           true);
        }
        #endregion

        // Initialization

        #region InitRangeProperties ()
        /// <summary>
        /// Sets the Range Properties of the IPhoneSlider to the deafult values
        /// </summary>
        private void InitRangeProperties()
        {
            // RangeMax is set before RangeMin, and the RangeMin setter also moves SliderValue to
            // the new minimum.
            RangeMax             = CustomControl.DefaultRangeMaxValue;
            RangeMin             = CustomControl.DefaultRangeMinValue;

            RangeIsLogarithmic   = CustomControl.DefaultIsRangeLogarithmic;
            RangeIsReversed      = CustomControl.DefaultIsRangeReversed;

            NumberOfRanges       = CustomControl.DefaultNumberOfRangesWithout;
            MappingMode          = CustomControl.DefaultMappingMode;

            Transition           = CustomControl.DefaultStopTransition;
        }
        #endregion

        #region InitScaleProperties ()
        /// <summary>
        /// Sets the Scale Properties of the IPhoneSlider to the deafult values
        /// </summary>
        private void InitScaleProperties()
        {
            ScalingFactor = CustomControl.DefaultScaleFactor;
            ScalingOffset = CustomControl.DefaultOffsetValue;
            ScalingFormat = CustomControl.DefaultScaleFormat;
            LeadingZeroes = CustomControl.DefaultLeadingZeroes;
            DecimalPlaces = CustomControl.DefaultDecimalPlaces;
        }
        #endregion

        // Update values

        #region UpdateTickFrequency ()
        private void UpdateTickFrequency()
        {
            // The result is a tenth of the span between the bounds. For example, RangeMin 0 and
            // RangeMax 100 give 10, and equal bounds give 0.
            TickFrequency = (RangeMax - RangeMin) / 10;
        }
        #endregion

        #region SetImageRepresentation1 ()

        /// <summary>
        /// Encodes Image1 with BitmapDefinitions.GetImageRepresentation using FileExtension1. A
        /// null image or an empty extension gives an empty string instead.
        /// </summary>
        private void SetImageRepresentation1()
        {
            if (Image1 != null)
            {
                if (!string.IsNullOrEmpty(FileExtension1))
                {
                    ImageRepresentation1 = BitmapDefinitions.GetImageRepresentation(Image1, FileExtension1);
                }
                else ImageRepresentation1 = string.Empty;
            }
            else ImageRepresentation1 = string.Empty;
        }

        #endregion

        #region SetImageRepresentation2 ()

        /// <summary>
        /// Same as SetImageRepresentation1, but for Image2 and FileExtension2.
        /// </summary>
        private void SetImageRepresentation2()
        {
            if (Image2 != null)
            {
                if (!string.IsNullOrEmpty(FileExtension2))
                {
                    ImageRepresentation2 = BitmapDefinitions.GetImageRepresentation(Image2, FileExtension2);
                }
                else ImageRepresentation2 = string.Empty;
            }
            else ImageRepresentation2 = string.Empty;
        }

        #endregion

        #region Timer related methods

        private double CalcTimeAfterWriteInMilliseconds()
        {
            // Measured from the local clock through DateTime.Now.
            TimeSpan timeEllapseSinceLastWrite = DateTime.Now.Subtract(lastWriteTimestamp);

            return timeEllapseSinceLastWrite.TotalMilliseconds;
        }

        private bool CheckIfReadUpdateIsValid()
        {
            // With the 1000 ms threshold, a read at 999 ms after DragCompleted gives false and a
            // read at 1000 ms gives true.
            return CalcTimeAfterWriteInMilliseconds() >= MinTimeEllapsedAfterLastWriteInMilliseconds;
        }
        #endregion

        /// <summary>
        /// Checks if the symbol assigned to control is an integer.
        /// It is assumed that the symbol is an integer until proven wrong.
        /// </summary>
        /// <returns></returns>
        private bool IsSymbolAssignedAnInterger()
        {
            bool isInterger = true;

            // GetAssignedSymbols is a delegate here, so it is checked for null before it is
            // invoked.
            if (this.ControlModel != null && this.ControlModel.GetAssignedSymbols != null)
            {
                ObservableCollection<ProbeSymbol> assignedSymbols = this.ControlModel.GetAssignedSymbols();

                if (assignedSymbols != null && assignedSymbols.Count > 0)
                {
                    String symbolType = assignedSymbols[0].DataType;

                    // This is a case-sensitive substring test on the first symbol's DataType.
                    // "float" or "double" gives false, while any other type string, or no assigned
                    // symbol at all, leaves the result true.
                    if (symbolType.Contains("float") || symbolType.Contains("double"))
                    {
                        isInterger = false;
                    }
                }
            }

            return isInterger;
        }

        #endregion
    }
}
