#region

using System;
using System.Windows;
using System.Collections.ObjectModel;
using System.Windows.Media;
using System.Xml.Linq;
using ComponentArt.Win.DataVisualization.Gauges;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Controls;
#endregion

// ReSharper disable once CheckNamespace
namespace Caltalix.Ucprobe.Controls.CustomControls.Common.ViewModel
{
    /// <summary>
    /// The Semicircle View Model
    /// </summary>
    public sealed class SemicircleViewModel : IControlViewModel, IControlProperties, ICustomProperties, IScaleProperties
    {
        /// <summary>
        /// Range limits are plain doubles with no check that RangeMin stays below RangeMax; Update
        /// compares incoming data only against RangeMax.
        /// </summary>
        private double rangeMax;
        private double rangeMin;
        private bool rangeIsReversed;
        private bool rangeIsLogarithmic;
        /// <summary>
        /// Current reading driven onto the gauge; Update keeps it at or below RangeMax, but nothing
        /// here keeps it above RangeMin.
        /// </summary>
        private double needleValue;

        #region Scale Properties
        /// <summary>
        /// Scale settings are stored and saved to XML here; this class never applies them to the
        /// value in Update.
        /// </summary>
        private double scalingFactor;
        private double scalingOffset;
        private string scalingFormat;
        private int decimalPlaces;
        private int leadingZeroes;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="SemicircleViewModel"/> class.
        /// Constructor of SemicircleViewModel
        /// </summary>
        public SemicircleViewModel()
        {
            // Runs every default setter, so each property raises a change notification during
            // construction.
            InitProperties();
        }
        #endregion

        #region IControlProperties
        /// <summary>
        /// Gets or sets the max range.
        /// The max range the needle will travel
        /// </summary>
        /// <value>
        /// The max range.
        /// </value>
        public double RangeMax
        {
            get
            {
                return rangeMax;
            }
            set
            {
                // Exact double comparison: only a bit-for-bit different value raises a
                // notification, so setting the same value again is silent.
                if (rangeMax != value)
                {
                    rangeMax = value;
                    OnPropertyChanged("RangeMax");
                }
            }
        }

        /// <summary>
        /// Gets or sets the min range.
        /// The min range the needle will travel
        /// </summary>
        /// <value>
        /// The min range.
        /// </value>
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
                    // NeedleValue is moved to the new minimum before the field changes, so a
                    // change of the lower bound also resets the needle to it. With a minimum of 10
                    // and a reading of 50, setting the minimum to 20 puts the needle at 20 and
                    // discards the reading until the next Update.
                    NeedleValue = value;
                    rangeMin = value;
                    OnPropertyChanged("RangeMin");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [range is reverse].
        /// Determines if th travel is reversed
        /// </summary>
        /// <value>
        ///   <c>true</c> if [range is reverse]; otherwise, <c>false</c>.
        /// </value>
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
                    OnPropertyChanged("RangeIsReversed");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [range is logarthimic].
        /// Determines if the travel range is logarthimic
        /// </summary>
        /// <value>
        ///   <c>true</c> if [range is logarthimic]; otherwise, <c>false</c>.
        /// </value>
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

        #region IScaleProperties
        /// <summary>
        /// Gets or sets the scaling factor.
        /// The factor to scale the current value by.
        /// </summary>
        /// <value>
        /// The scaling factor.
        /// </value>
        public double ScalingFactor
        {
            get
            {
                return scalingFactor;
            }
            set
            {
                if (scalingFactor != value)
                {
                    scalingFactor = value;
                    OnPropertyChanged("ScalingFactor");
                }
            }
        }

        /// <summary>
        /// Gets or sets the scaling offset.
        /// THe offset to scale the current value by.
        /// </summary>
        /// <value>
        /// The scaling offset.
        /// </value>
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

        /// <summary>
        /// Gets or sets the scaling format.
        /// The format to apply to the value before updating it (The result must be convertible to a double)        
        /// </summary>
        /// <value>
        /// The scaling format.
        /// </value>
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


        /// <summary>
        /// Gets or sets the decimal places.
        /// Places to display after the decimal
        /// </summary>
        /// <value>
        /// The decimal places.
        /// </value>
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

        /// <summary>
        /// Gets or sets the leading zeroes.
        /// </summary>
        /// <value>
        /// The leading zeroes.
        /// </value>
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

        /// <summary>
        /// Gets or sets the needle value.
        /// The current value to be displayed
        /// </summary>
        /// <value>
        /// The needle value.
        /// </value>
        public double NeedleValue
        {
            get { return needleValue; }
            set
            {
                if (needleValue != value)
                {
                    needleValue = value;
                    OnPropertyChanged("NeedleValue");
                }
            }
        }

        /// <summary>
        /// Initializes only the properties of this view model
        /// </summary>
        public void InitProperties()
        {
            // Set before the range defaults; the RangeMin setter below then moves the needle to
            // the default minimum whenever that differs from the current needle.
            NeedleValue = CustomControl.DefaultValue;
            InitRangeProperties();
            InitScaleProperties();
        }
        
        /// <summary>
        /// Updates the needle value with the current data value.
        /// </summary>
        public override void Update(ControlUpdate update)
        {
            // FormattedValue must parse as an invariant-culture double; "1.5" parses, while a
            // comma decimal separator or non-numeric text makes Convert throw out of Update.
            double data = Convert.ToDouble(update.FormattedValue, System.Globalization.CultureInfo.InvariantCulture);
            // Values at or above RangeMax are held at RangeMax, so 150 against a maximum of 100
            // shows 100. Values below RangeMin pass through unchanged.
            if (data < RangeMax)
            {
                NeedleValue = data;
            }
            else
            {
                NeedleValue = RangeMax;
            }
        }

        /// <summary>
        /// Initializes the color stops collection and bind it to a color stop configuration
        /// </summary>
        public override void InitColorStopsCollection()
        {
            if (ControlModel != null)
            {
                ObservableCollection<ColorStopDataObject> colorStops;
                // The manager returns both the drawable stops and their editable configuration
                // through the out parameter; the cast assumes the result is an
                // ObservableCollection<ColorStop>.
                ColorStopsCollection = (ObservableCollection<ColorStop>)ColorStopsManager.GetColorStopsCollection(ControlModel.ControlType, out colorStops, ControlModel.SpecifigControlType, this);
                StopsConfiguration = colorStops;
            }
            // Runs even when ControlModel is null, so an existing StopsConfiguration still selects
            // its first entry; an empty or null one leaves SelectedStop as it was.
            if (StopsConfiguration != null && StopsConfiguration.Count > 0)
            {
                SelectedStop = StopsConfiguration[0];
            }
            OnPropertyChanged("ColorStopsCollection");
        }

        /// <summary>
        /// Reloads the color stops collection depending on the type of gauge.
        /// </summary>
        public override void ReloadColorStopsCollection()
        {
            if (ControlModel != null)
            {
                // Rebuilds the drawable stops from the current StopsConfiguration, so edits to the
                // configuration reach the gauge only through this call.
                ColorStopsCollection = (ObservableCollection<ColorStop>)ColorStopsManager.ReloadColorStopsCollection(ControlModel.ControlType, StopsConfiguration, ControlModel.SpecifigControlType, this);
                OnPropertyChanged("ColorStopsCollection");
            }
        }

        /// <summary>
        /// Gets the XML structure of this Semicircular Gauge based on a certain file name and called by SaveAs or by Export.
        /// </summary>
        /// <param name="fileName">The file name to use to create the top object.</param>
        /// <param name="isSaveAsCall">Indicates if it's a save as call or an export call.</param>
        /// <returns>XElement that represents the entire structure.</returns>
        public override XElement GetXMLStructure(string fileName, bool isSaveAsCall)
        {
            // Assumes ControlModel and ControlView are set; fileName and isSaveAsCall do not
            // change the output.
            XElement content = new XElement("content");
            XElement definitions = new XElement("definitions");
            XElement colors = new XElement("colors");

            content.SetAttributeValue("ControlType", ControlModel.ControlType);
            content.SetAttributeValue("Type", ControlModel.SpecifigControlType);
            // Specific node for this control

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
            

            // Size comes from the view, not the view model, so the saved size matches what is on
            // screen.
            definitions.SetAttributeValue("Width", ControlView.Width);
            definitions.SetAttributeValue("Height", ControlView.Height);


            content.Add(definitions);

            // The colors and ColorStopDataObjects nodes are written only when their collections
            // exist; loading code treats a missing node as nothing to restore.
            if (ColorStopsCollection != null)
            {
                XElement childNode;
                // Save current colors
                for (int i = 0; i < ColorStopsCollection.Count; ++i)
                {
                    ColorStop stop = ColorStopsCollection[i];
                    childNode = new XElement("color");

                    childNode.SetAttributeValue("Color", stop.Color);
                    childNode.SetAttributeValue("Offset", stop.Offset);
                    // Index is the position in the collection at save time, so reordering the
                    // stops changes the saved indices.
                    childNode.SetAttributeValue("Index", i);
                    colors.Add(childNode);
                }
                content.Add(colors);
            }

            // Check color configurations are saved
            if (StopsConfiguration != null)
            {
                XElement colorConfiguration = new XElement("ColorStopDataObjects");
                foreach (ColorStopDataObject stopDataObject in StopsConfiguration)
                {
                    XElement childNode = new XElement("ColorStopDataObject");
                    childNode.SetAttributeValue("CurrentColor", stopDataObject.CurrentColor);
                    childNode.SetAttributeValue("DisplayName", stopDataObject.DisplayName);
                    childNode.SetAttributeValue("Offset", stopDataObject.Offset);
                    // Keeps the configuration object's own Index, which need not match its
                    // position in the list.
                    childNode.SetAttributeValue("Index", stopDataObject.Index);


                    colorConfiguration.Add(childNode);
                }
                content.Add(colorConfiguration);
            }
            return content;
        }

        #region Private Init Properties
        /// <summary>
        /// Initializes the properties specific range properties..
        /// </summary>
        private void InitRangeProperties()
        {
            // Range defaults go through the setters, so RangeMin also resets the needle.
            RangeMax = CustomControl.DefaultRangeMaxValue;
            RangeMin = CustomControl.DefaultRangeMinValue;
            RangeIsLogarithmic = CustomControl.DefaultIsRangeLogarithmic;
            RangeIsReversed = CustomControl.DefaultIsRangeReversed;
            // The semicircle uses its own default number of ranges; the thermometer uses a
            // different constant.
            NumberOfRanges = CustomControl.DefaultNumberOfRangesWith;
            MappingMode = CustomControl.DefaultMappingMode;
            Transition = CustomControl.DefaultStopTransition;
        }


        /// <summary>
        /// Initializes the specific scale properties.
        /// </summary>
        private void InitScaleProperties()
        {
            ScalingFactor = CustomControl.DefaultScaleFactor;
            ScalingOffset = CustomControl.DefaultOffsetValue;
            ScalingFormat = CustomControl.DefaultScaleFormat;
            LeadingZeroes = CustomControl.DefaultLeadingZeroes;
            DecimalPlaces = CustomControl.DefaultDecimalPlaces_Gauges;
        }
        #endregion
    }
}
