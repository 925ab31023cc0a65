/*
 * Provides a WPF panel for a writable scale control. The settings come from two wrapped objects.
 * Range, colour stops and value scaling or formatting come from an IControlProperties. Tick
 * frequency, step, decimals, font and label options come from an IScaleControlProperties. Most
 * properties forward to one of the two objects, but the image-related properties are kept on the
 * panel itself. The range setters keep RangeMin below RangeMax and raise PropertyChanged for
 * StepValue, so views bound to the step re-read it after every range edit.
 */
namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Writable
{
    #region Using Directives
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using ComponentArt.Win.DataVisualization.Gauges;
    using Caltalix.Ucprobe.Infrastructure.View.CustomControls;
    using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Controls;
    #endregion

    /// <summary>
    /// Interaction logic for ScaleProperties.xaml
    /// </summary>
    [CLSCompliant(false)]
    public partial class ScaleProperties : UserControl, IScaleControlProperties, INotifyPropertyChanged
    {
        #region Constructor
        /// <summary>
        /// Both wrapped objects are assigned before InitProperties sets the DataContext and before
        /// the font picker is seeded, because bindings and the seeding read from them.
        /// </summary>
        public ScaleProperties(IControlProperties sliderControlProperties, IScaleControlProperties sliderScaleProperties, CustomDiagramNode customDiagramNode)
        {
            this.InitializeComponent();
            Properties = sliderControlProperties;
            SliderScaleProperties = sliderScaleProperties;
            this.InitProperties();
            this.SetFontsPickerProperties();
        }
        #endregion

        #region Interface ISliderControlProperties Implementation
        /// <summary>
        /// Holds the range, colour-stop and scaling settings.
        /// </summary>
        private IControlProperties Properties { get; set; }
        #endregion

        #region Interface ISliderScaleProperties Implementation
        /// <summary>
        /// Holds the tick, step, decimals, font and label settings.
        /// </summary>
        private IScaleControlProperties SliderScaleProperties { get; set; }
        #endregion

        #region Private Properties
        private CustomDiagramNode Node { get; set; }
        #endregion

        #region Public Properties
        /// <summary>
        /// A new maximum is accepted only if it is strictly greater than RangeMin; otherwise the
        /// current maximum is written back. For example, with the range 0–100, setting 150 stores
        /// 150, while setting 0 or -5 leaves 100. StepValue change notice is raised either way.
        /// </summary>
        public double RangeMax
        {
            get
            {
                return this.Properties.RangeMax;
            }
            set
            {
                if (value > this.RangeMin)
                {
                    this.Properties.RangeMax = value;
                }
                else
                {
                    this.Properties.RangeMax = this.RangeMax;
                }

                this.OnPropertyChanged("StepValue");
            }
        }

        /// <summary>
        /// A new minimum is kept only if it is strictly below RangeMax; with the range 0–100,
        /// setting 100 or 120 leaves 0. The ordering holds only as long as the wrapped object
        /// starts with min &lt; max.
        /// </summary>
        public double RangeMin
        {
            get
            {
                return this.Properties.RangeMin;
            }
            set
            {
                if (value < this.RangeMax)
                {
                    this.Properties.RangeMin = value;
                }
                else
                {
                    this.Properties.RangeMin = this.RangeMin;
                }

                this.OnPropertyChanged("StepValue");
            }
        }

        public bool RangeIsReversed
        {
            get
            {
                return this.Properties.RangeIsReversed;
            }
            set
            {
                this.Properties.RangeIsReversed = value;
            }
        }

        public bool RangeIsLogarithmic
        {
            get
            {
                return this.Properties.RangeIsLogarithmic;
            }
            set
            {
                this.Properties.RangeIsLogarithmic = value;
            }
        }

        /// <summary>
        /// The colour stop collections and the selected stop are passed through by reference, so
        /// edits made to them here change the wrapped object's collections directly.
        /// </summary>
        [CLSCompliant(false)]
        public ObservableCollection<ColorStop> ColorStopsCollection
        {
            get
            {
                return this.Properties.ColorStopsCollection;
            }
            set
            {
                this.Properties.ColorStopsCollection = value;
            }
        }

        [CLSCompliant(false)]
        public ColorStopDataObject SelectedStop
        {
            get
            {
                return this.Properties.SelectedStop;
            }
            set
            {
                this.Properties.SelectedStop = value;
            }
        }

        [CLSCompliant(false)]
        public ColorStop SelectedOriginalStop
        {
            get
            {
                return this.Properties.SelectedOriginalStop;
            }
            set
            {
                this.Properties.SelectedOriginalStop = value;
            }
        }

        public ObservableCollection<ColorStopDataObject> StopsConfiguration
        {
            get
            {
                return this.Properties.StopsConfiguration;
            }
            set
            {
                this.Properties.StopsConfiguration = value;
            }
        }

        public int NumberOfRanges
        {
            get
            {
                return this.Properties.NumberOfRanges;
            }
            set
            {
                this.Properties.NumberOfRanges = value;
            }
        }

        public ColorStopMappingMode MappingMode
        {
            get
            {
                return this.Properties.MappingMode;
            }
            set
            {
                this.Properties.MappingMode = value;
            }
        }

        public ColorStopTransition Transition
        {
            get
            {
                return this.Properties.Transition;
            }
            set
            {
                this.Properties.Transition = value;
            }
        }

        public double ScalingFactor
        {
            get
            {
                return this.Properties.ScalingFactor;
            }
            set
            {
                this.Properties.ScalingFactor = value;
            }
        }

        public double ScalingOffset
        {
            get
            {
                return this.Properties.ScalingOffset;
            }
            set
            {
                this.Properties.ScalingOffset = value;
            }
        }

        /// <summary>
        /// A null or empty format is ignored, keeping the previous format.
        /// </summary>
        public string ScalingFormat
        {
            get
            {
                return this.Properties.ScalingFormat;
            }
            set
            {
                if (!String.IsNullOrEmpty(value))
                {
                    this.Properties.ScalingFormat = value;
                }
            }
        }

        public int DecimalPlaces
        {
            get
            {
                return this.Properties.DecimalPlaces;
            }
            set
            {
                this.Properties.DecimalPlaces = value;
            }
        }

        public int LeadingZeroes
        {
            get
            {
                return this.Properties.LeadingZeroes;
            }
            set
            {
                this.Properties.LeadingZeroes = value;
            }
        }

        /// <summary>
        /// From here on, TickFrequency and the step, decimals, font and label settings come from
        /// SliderScaleProperties rather than Properties.
        /// </summary>
        public double TickFrequency 
        { 
            get
            {
                return this.SliderScaleProperties.TickFrequency;
            }
            set
            {
                this.SliderScaleProperties.TickFrequency = value;
            }
        }

        /// <summary>
        /// The image and file-extension properties are plain auto-properties stored on this panel
        /// only and are not written to either wrapped object.
        /// </summary>
        public BitmapSource Image1 { get; set; }

        public BitmapSource Image2 { get; set; }

        public String Image1Path { get; set; }

        public String Image2Path { get; set; }

        public String FileExtension1 { get; set; }

        public String FileExtension2 { get; set; }

        public bool ShowImages { get; set; }

        public int NumberOfDecimals 
        {
            get
            {
                return this.SliderScaleProperties.NumberOfDecimals;
            }
            set
            {
                this.SliderScaleProperties.NumberOfDecimals = value;
            }
        }

        /// <summary>
        /// Bindings re-read this when RangeMin or RangeMax is set, because those setters raise a
        /// change notice for "StepValue".
        /// </summary>
        public double StepValue
        {
            get
            {
                return this.SliderScaleProperties.StepValue;
            }
            set
            {
                this.SliderScaleProperties.StepValue = value;
            }
        }

        public FontFamily FontFamily
        {
            get
            {
                return this.SliderScaleProperties.FontFamily;
            }
            set
            {
                this.SliderScaleProperties.FontFamily = value;
            }
        }

        public Brush FontColor
        {
            get
            {
                return this.SliderScaleProperties.FontColor;
            }
            set
            {
                this.SliderScaleProperties.FontColor = value;
            }
        }

        public double FontSize
        {
            get
            {
                return this.SliderScaleProperties.FontSize;
            }
            set
            {
                this.SliderScaleProperties.FontSize = value;
            }
        }

        public bool ShowLabel
        {
            get
            {
                return this.SliderScaleProperties.ShowLabel;
            }
            set
            {
                this.SliderScaleProperties.ShowLabel = value;
            }
        }

        public bool UseDiscreteValues
        {
            get
            {
                return this.SliderScaleProperties.UseDiscreteValues;
            }
            set
            {
                this.SliderScaleProperties.UseDiscreteValues = value;
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Raised only for "StepValue", from the range setters; none of the other setters raise it.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Private Variables
        /// <summary>
        /// Private with no setter call here, so it stays false, and VerifyPropertyName only builds
        /// its message without throwing.
        /// </summary>
        private bool ThrowOnInvalidPropertyName { get; set; }
        #endregion

        #region Public Methods
        /// <summary>
        /// Binding to the panel itself lets the XAML see both the forwarding properties and the
        /// StepValue change notices.
        /// </summary>
        public void InitProperties()
        {
            this.DataContext = this;
        }
        #endregion

        #region Private Method
        private void SetFontsPickerProperties()
        {
            // Seeds the label font picker from the scale settings object.
            this.ctrFontPickerLabel.SelectedItem = this.SliderScaleProperties.FontFamily;
        }
        #endregion

        #region Events
        /// <summary>
        /// Writes the new family straight into SliderScaleProperties; the "as" cast stores null if
        /// the item isn't a FontFamily.
        /// </summary>
        private void ctrFontPickerLabel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.SliderScaleProperties.FontFamily = (sender as CustomFontFamiliesPicker).SelectedItem as FontFamily;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Method occurs when a variable changes.
        /// </summary>
        /// <param name="propertyName"></param>
        private void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means a handler removed between the null check
            // and the call cannot cause a call on null.
            PropertyChangedEventHandler temp = PropertyChanged;

            if (temp != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                temp(this, e);
            }
        }

        /// <summary>
        /// Because of the Conditional attribute, calls to this method are dropped from builds that
        /// do not define DEBUG.
        /// </summary>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        private void VerifyPropertyName(string propertyName)
        {
            // Verify that the property name matches a real,  
            // public, instance property on this object. 
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;

                if (this.ThrowOnInvalidPropertyName)
                {
                    throw new Exception(msg);
                }
            }
        }
        #endregion
    }
}
