using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Xml.Linq;
using ComponentArt.Win.DataVisualization.Gauges;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Controls;
using Caltalix.Ucprobe.Infrastructure.ViewModel;

namespace Caltalix.Ucprobe.Controls.CustomControls.Common.ViewModel
{
    /// <summary>   
    /// View model for <see cref="Controls.Common.LinearView">LinearView</see> custom control.
    /// </summary>
    public sealed class LinearViewModel : IControlViewModel, IControlProperties, ICustomProperties, IScaleProperties
    {
        #region FIELDS

        /// <summary>
        /// Settings kept here and written out by GetXMLStructure; the base type holds the
        /// colour-band state.
        /// </summary>
        private double rangeMax;
        private double rangeMin;

        private bool rangeIsReversed;
        private bool rangeIsLogarithmic;

        private double linearBarValue;

        private double scalingFactor;
        private double scalingOffset;
        private string scalingFormat;

        private int decimalPlaces;
        private int leadingZeroes;

        #endregion

        #region CONSTRUCTION AND DESTRUCTION

        /// <summary>
        /// Initializes a new instance of the <see cref="LinearViewModel"/> class.
        /// </summary>
        public LinearViewModel()
        {
            // Runs before any view binds, so the defaults here are in place before the first
            // change notification is heard.
            InitProperties();
        }

        #endregion

        #region PROPERTIES

        /// <summary>
        /// Gets or sets the range max.
        /// </summary>
        /// <value>
        /// The <see cref="IRangeProperties"/> range max.
        /// </value>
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

                    OnPropertyChanged("RangeMax");
                }
            }
        }

        /// <summary>
        /// Gets or sets the range min.
        /// </summary>
        /// <value>
        /// The <see cref="IRangeProperties"/> range min.
        /// </value>
        public double RangeMin
        {
            get
            {
                return rangeMin;
            }
            set
            {
                // Exact double comparison; only a value that differs bit for bit resets the bar
                // and raises a notification.
                if (rangeMin != value)
                {
                    // Changing the minimum also moves the bar to the new minimum, so a reading
                    // shown before the change is replaced until the next Update.
                    LinearBarValue = value;

                    rangeMin = value;

                    OnPropertyChanged("RangeMin");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether range is reversed.
        /// </summary>
        /// <value>
        /// The <see cref="IRangeProperties"/> access to the Is range reversed.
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
        /// Gets or sets a value indicating whether range is logarithmic.
        /// </summary>
        /// <value>
        /// The <see cref="IRangeProperties"/> access to the Is range logarithmic.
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

        /// <summary>
        /// Gets or sets the scaling factor.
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
        /// </summary>
        /// <value>
        /// The <see cref="IScaleProperties"/> decimal places.
        /// </value>
        public int DecimalPlaces
        {
            get
            {
                // The getter returns the field, so the value written by the setter is what
                // bindings and the saved XML read back.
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
        /// The <see cref="IScaleProperties"/> leading zeroes.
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

        /// <summary>
        /// Gets or sets the linear bar value.
        /// </summary>
        /// <value>
        /// The <see cref="LinearBar"/> value.
        /// </value>
        public double LinearBarValue
        {
            get
            {
                return linearBarValue;
            }
            set
            {
                if (linearBarValue != value)
                {
                    linearBarValue = value;

                    OnPropertyChanged("LinearBarValue");
                }
            }
        }

        #endregion

        #region METHODS

        /// <summary>
        /// Initializes the properties.
        /// </summary>
        public void InitProperties()
        {
            // Set before the range defaults. If DefaultRangeMinValue differs from the field's
            // initial 0, the RangeMin setter in InitRangeProperties then moves the bar to that
            // minimum, so the bar starts at the minimum rather than DefaultValue.
            LinearBarValue = CustomControl.DefaultValue;

            InitRangeProperties();
            InitScaleProperties();
        }

        /// <summary>
        /// Updates the specified update.
        /// </summary>
        /// <param name="update">The update.</param>
        public override void Update(ControlUpdate update)
        {
            // FormattedValue must read as an invariant-culture number such as "12.5"; other text
            // makes double.Parse throw, and the bar keeps its last value.
            var updateValue = double.Parse(update.FormattedValue.ToString(), CultureInfo.InvariantCulture);

            // Only the top is capped. With RangeMax 100, a reading of 150 shows 100, while -20
            // passes through even below RangeMin. A parsed NaN fails this test and shows RangeMax.
            if (updateValue < RangeMax)
            {
                LinearBarValue = updateValue;
            }
            else
            {
                LinearBarValue = RangeMax;
            }
        }

        /// <summary>
        /// Initializes the color stops collection.
        /// </summary>
        public override void InitColorStopsCollection()
        {
            // Without a control model the stops are not rebuilt, and any earlier
            // StopsConfiguration stays in use.
            if (ControlModel != null)
            {
                ObservableCollection<ColorStopDataObject> stopsConfigurationCollection;
                ColorStopsCollection = (ObservableCollection<ColorStop>)ColorStopsManager.GetColorStopsCollection(ControlModel.ControlType, out stopsConfigurationCollection , ControlModel.SpecifigControlType, this);
                StopsConfiguration = stopsConfigurationCollection;
            }

            // The first configured stop becomes the selection; an empty or missing configuration
            // leaves SelectedStop as it was.
            if (StopsConfiguration != null && StopsConfiguration.Count > 0)
            {
                SelectedStop = StopsConfiguration[0];
            }

            OnPropertyChanged("ColorStopsCollection");
        }

        /// <summary>
        /// Reloads the color stops collection.
        /// </summary>
        public override void ReloadColorStopsCollection()
        {
            // Rebuilds the drawn stops from the edited StopsConfiguration. Notification is raised
            // only when a model exists.
            if (ControlModel != null)
            {
                ColorStopsCollection = (ObservableCollection<ColorStop>)ColorStopsManager.ReloadColorStopsCollection(ControlModel.ControlType, StopsConfiguration , ControlModel.SpecifigControlType, this);

                OnPropertyChanged("ColorStopsCollection");
            }
        }

        /// <summary>
        /// Gets the XML structure.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="isSaveAsCall">if set to <c>true</c> [is save as call].</param>
        /// <returns></returns>
        public override XElement GetXMLStructure(string fileName, bool isSaveAsCall)
        {
            // ControlModel and ControlView must both be set before saving; a null one throws here
            // or below. fileName and isSaveAsCall do not change the output.
            var content = new XElement("content");

            var xDefinitions = new XElement("definitions");
            var xColors = new XElement("colors");

            content.SetAttributeValue("ControlType", ControlModel.ControlType);
            content.SetAttributeValue("Type", ControlModel.SpecifigControlType);

            #region DEFINITIONS

            // LINQ to XML writes doubles and booleans in invariant form, so the file reads the
            // same on any culture.
            xDefinitions.SetAttributeValue("RangeMax", RangeMax);
            xDefinitions.SetAttributeValue("RangeMin", RangeMin);
            xDefinitions.SetAttributeValue("RangeIsLogarithmic", RangeIsLogarithmic);
            xDefinitions.SetAttributeValue("RangeIsReversed", RangeIsReversed);
            xDefinitions.SetAttributeValue("NumberOfRanges", NumberOfRanges);

            xDefinitions.SetAttributeValue("MappingMode", MappingMode);
            xDefinitions.SetAttributeValue("Transition", Transition);

            xDefinitions.SetAttributeValue("ScalingFactor", ScalingFactor);
            xDefinitions.SetAttributeValue("ScalingOffset", ScalingOffset);
            // A null ScalingFormat removes the attribute instead of writing an empty one.
            xDefinitions.SetAttributeValue("ScalingFormat", ScalingFormat);
            xDefinitions.SetAttributeValue("LeadingZeroes", LeadingZeroes);
            // Saves the value last set.
            xDefinitions.SetAttributeValue("DecimalPlaces", DecimalPlaces);

            xDefinitions.SetAttributeValue("Width", ControlView.Width);
            xDefinitions.SetAttributeValue("Height", ControlView.Height);

            content.Add(xDefinitions);

            #endregion

            #region COLORS

            // The "colors" element is added only for a non-null collection; an empty collection
            // still adds an empty element.
            if (ColorStopsCollection != null)
            {
                for (var i = 0; i < ColorStopsCollection.Count; i++)
                {
                    var colorStop = ColorStopsCollection[i];

                    var xcolor = new XElement("color");

                    xcolor.SetAttributeValue("Color", colorStop.Color);
                    xcolor.SetAttributeValue("Offset", colorStop.Offset);
                    // Index is the position in the drawn collection, not a value stored on the
                    // stop.
                    xcolor.SetAttributeValue("Index", i);

                    xColors.Add(xcolor);
                }

                content.Add(xColors);
            }

            #endregion

            #region COLOR STOP CONFIGURATION

            if (StopsConfiguration != null)
            {
                var xColorStopConfig = new XElement("ColorStopDataObjects");

                foreach (var stops in StopsConfiguration)
                {
                    var xStop = new XElement("ColorStopDataObject");

                    xStop.SetAttributeValue("CurrentColor", stops.CurrentColor);
                    xStop.SetAttributeValue("DisplayName", stops.DisplayName);
                    xStop.SetAttributeValue("Offset", stops.Offset);
                    // Unlike the colors list, this Index comes from the configuration object and
                    // need not match its position.
                    xStop.SetAttributeValue("Index", stops.Index);

                    xColorStopConfig.Add(xStop);
                }

                content.Add(xColorStopConfig);
            }

            #endregion
      
            return content;
        }

        /// <summary>
        /// Initializes the range properties.
        /// </summary>
        private void InitRangeProperties()
        {
            // Max is set before min; RangeMin's setter also moves the bar.
            RangeMax = CustomControl.DefaultRangeMaxValue;
            RangeMin = CustomControl.DefaultRangeMinValue;

            RangeIsLogarithmic = CustomControl.DefaultIsRangeLogarithmic;
            RangeIsReversed = CustomControl.DefaultIsRangeReversed;

            // Shares its band count default with the half donut, not the cylinder.
            NumberOfRanges = CustomControl.DefaultNumberOfRangesWith;

            MappingMode = CustomControl.DefaultMappingMode;

            Transition = CustomControl.DefaultStopTransition;
        }

        /// <summary>
        /// Initializes the scale properties.
        /// </summary>
        private void InitScaleProperties()
        {
            ScalingFactor = CustomControl.DefaultScaleFactor;
            ScalingOffset = CustomControl.DefaultOffsetValue;

            ScalingFormat = CustomControl.DefaultScaleFormat;

            LeadingZeroes = CustomControl.DefaultLeadingZeroes;
            // Goes through the setter, so the field holds the default that the getter reads.
            DecimalPlaces = CustomControl.DefaultDecimalPlaces_Gauges;
        }

        #endregion
    }
}
