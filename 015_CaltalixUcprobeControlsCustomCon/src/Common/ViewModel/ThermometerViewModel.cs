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
    /// The Thermometer View Model
    /// </summary>
    public sealed class ThermometerViewModel : IControlViewModel, IControlProperties, ICustomProperties, IScaleProperties
    {
        /// <summary>
        /// Range limits are not checked against each other; Update clamps the bar value only at
        /// RangeMax.
        /// </summary>
        private double rangeMax;
        private double rangeMin;
        private bool rangeIsReversed;
        private bool rangeIsLogarithmic;
        /// <summary>
        /// Current bar level; Update keeps it at or below RangeMax but not above RangeMin.
        /// </summary>
        private double linearBarValue;

        #region Scale Properties
        /// <summary>
        /// Scale settings are saved to XML but not applied to incoming data in Update.
        /// </summary>
        private double scalingFactor;
        private double scalingOffset;
        private string scalingFormat;
        private int decimalPlaces;
        private int leadingZeroes;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="ThermometerViewModel"/> class.
        /// Constructor of Thermometer View Model
        /// </summary>
        public ThermometerViewModel()
        {
            // Applies every default through the setters, which raises change notifications during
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
                // Exact double comparison; assigning an equal value raises no notification.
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
                    // The bar drops to the new minimum before the field changes, so any change of
                    // the lower bound also resets the displayed level to it. With a minimum of 0
                    // and a level of 40, setting the minimum to 5 shows 5.
                    LinearBarValue = value;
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
                // Returns the stored value, which is also what the saved XML holds.
                return decimalPlaces;
            }
            set
            {
                // Compared against the field; an equal value raises no notification.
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
        /// Gets or sets the linear bar value.
        /// The current value to be displayed
        /// </summary>
        /// <value>
        /// The linear bar value.
        /// </value>
        public double LinearBarValue
        {
            get { return linearBarValue; }
            set
            {
                if (linearBarValue != value)
                {
                    linearBarValue = value;
                    OnPropertyChanged("LinearBarValue");
                }
            }
        }

        /// <summary>
        /// Initializes only the properties of this view model
        /// </summary>
        public void InitProperties()
        {
            // Set before the range defaults; a differing default minimum then moves the bar onto
            // it.
            LinearBarValue = CustomControl.DefaultValue;
            InitRangeProperties();
            InitScaleProperties();
        }

        /// <summary>
        /// Updates the linear bar value with the current data value.
        /// </summary>
        public override void Update(ControlUpdate update)
        {
            // Requires an invariant-culture numeric string; anything unparsable throws out of
            // Update.
            double data = Convert.ToDouble(update.FormattedValue, System.Globalization.CultureInfo.InvariantCulture);
            // Readings at or above RangeMax fill to RangeMax, for example 120 against a maximum of
            // 100 shows 100; low readings are not clamped.
            if (data < RangeMax)
            {
                LinearBarValue = data;
            }
            else
            {
                LinearBarValue = RangeMax;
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
                // Fills both the drawable stops and their editable configuration (through the out
                // parameter); the cast assumes an ObservableCollection<ColorStop>.
                ColorStopsCollection = (ObservableCollection<ColorStop>)ColorStopsManager.GetColorStopsCollection(ControlModel.ControlType, out colorStops, ControlModel.SpecifigControlType, this);
                StopsConfiguration = colorStops;
            }
            // Runs even without a ControlModel; selects the first stop only when the list has any
            // entries.
            if (StopsConfiguration != null && StopsConfiguration.Count > 0)
            {
                SelectedStop = StopsConfiguration[0];
            }
            OnPropertyChanged("ColorStopsCollection");
        }

        /// <summary>
        /// Reloads the color stops collection depending on the type of thermometer.
        /// </summary>
        public override void ReloadColorStopsCollection()
        {
            if (ControlModel != null)
            {
                // Rebuilds the drawable stops from StopsConfiguration; configuration edits show
                // only after this call.
                ColorStopsCollection = (ObservableCollection<ColorStop>)ColorStopsManager.ReloadColorStopsCollection(ControlModel.ControlType, StopsConfiguration, ControlModel.SpecifigControlType, this);
                OnPropertyChanged("ColorStopsCollection");
            }
        }

        /// <summary>
        /// Gets the XML structure of this Thermometer Gauge based on a certain file name and called by SaveAs or by Export.
        /// </summary>
        /// <param name="fileName">The file name to use to create the top object.</param>
        /// <param name="isSaveAsCall">Indicates if it's a save as call or an export call.</param>
        /// <returns>XElement that represents the entire structure.</returns>
        public override XElement GetXMLStructure(string fileName, bool isSaveAsCall)
        {
            // Needs ControlModel and ControlView to be set; the parameters do not affect the
            // output.
            XElement content = new XElement("content");
            XElement definitions = new XElement("definitions");
            XElement colors = new XElement("colors");

            content.SetAttributeValue("ControlType", ControlModel.ControlType);
            content.SetAttributeValue("Type", ControlModel.SpecifigControlType);
            // Specific node for this Thermometer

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
            

            definitions.SetAttributeValue("Width", ControlView.Width);
            definitions.SetAttributeValue("Height", ControlView.Height);


            content.Add(definitions);

            // Missing collections give no node at all, which the loader treats as nothing to
            // restore.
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
                    // The saved index is the position in the collection, not a stored value.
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
            RangeMax = CustomControl.DefaultRangeMaxValue;
            RangeMin = CustomControl.DefaultRangeMinValue;
            RangeIsLogarithmic = CustomControl.DefaultIsRangeLogarithmic;
            RangeIsReversed = CustomControl.DefaultIsRangeReversed;
            // Thermometers use their own default number of ranges, unlike the semicircle gauge.
            NumberOfRanges = CustomControl.DefaultNumberOfRangesThermometers;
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
            // Stored in the field, so DecimalPlaces reads back as the default until changed.
            DecimalPlaces = CustomControl.DefaultDecimalPlaces_Gauges;
        }
        #endregion
    }
}
