/*
 * Holds the range, scaling and color-stop settings of a needle gauge and moves the needle as
 * values arrive. Update converts each reading to a double and caps it at RangeMax before assigning
 * NeedleValue, while setting RangeMin also moves the needle to the new minimum. Color stops come
 * from ColorStopsManager: the gauge stops go into ColorStopsCollection and their editable
 * descriptions into StopsConfiguration. GetXMLStructure writes the definitions, colors and those
 * descriptions back out. The constructor applies the CustomControl defaults, using the
 * gauge-specific default for decimal places.
 */
namespace Caltalix.Ucprobe.Controls.CustomControls.Common.ViewModel
{
    #region References

    using System;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Xml.Linq;
    using ComponentArt.Win.DataVisualization.Gauges;
    using Infrastructure.Model;
    using Infrastructure.Model.Common;
    using Infrastructure.View;
    using Infrastructure.View.Diagram;
    using Infrastructure.View.Diagram.Tools.Interfaces;
    using Infrastructure.View.Diagram.Tools.Properties.Controls;
    using Infrastructure.ViewModel;
        
    #endregion

    public sealed class QuadrantViewModel : IControlViewModel, IControlProperties
    {
        private double rangeMax;

        private double rangeMin;

        private bool rangeIsReversed;

        private bool rangeIsLogarithmic;

        /// <summary>
        /// Position the needle shows. It is set by Update, by the RangeMin setter and at
        /// initialisation.
        /// </summary>
        private double needleValue;

        /// <summary>
        /// The scaling fields are only stored, notified and persisted here; nothing in this class
        /// applies them to NeedleValue.
        /// </summary>
        private double scalingFactor;

        private double scalingOffset;

        private string scalingFormat;

        private int decimalPlaces;

        private int leadingZeroes;

        public QuadrantViewModel()
        {
            InitProperties();
        }

        #region IQuadrantIndicatorProperties Implementation

        /// <summary>
        /// Changing the maximum does not move the needle. A needle above a lowered maximum stays
        /// there until the next Update caps it.
        /// </summary>
        public double RangeMax
        {
            get { return rangeMax; }
            set
            {
                if (rangeMax != value)
                {
                    rangeMax = value;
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
                    // The needle moves before the minimum is stored, so listeners see NeedleValue
                    // change before RangeMin. Raising the minimum from 0 to 10 puts the needle at
                    // 10 even if it was at 50.
                    NeedleValue = value;
                    rangeMin = value;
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
                    OnPropertyChanged("RangeIsReversed");
                }
            }
        }

        public bool RangeIsLogarithmic
        {
            get { return rangeIsLogarithmic; }
            set
            {
                if (rangeIsLogarithmic != value)
                {
                    rangeIsLogarithmic = value;
                    OnPropertyChanged("RangeIsLogarithmic");
                }
            }
        }

        public double ScalingFactor
        {
            get { return scalingFactor; }
            set
            {
                if (scalingFactor != value)
                {
                    scalingFactor = value;
                    OnPropertyChanged("ScalingFactor");
                }
            }
        }

        public double ScalingOffset
        {
            get { return scalingOffset; }
            set
            {
                if (scalingOffset != value)
                {
                    scalingOffset = value;
                    OnPropertyChanged("ScalingOffset");
                }
            }
        }

        public string ScalingFormat
        {
            get { return scalingFormat; }
            set
            {
                if (scalingFormat != value)
                {
                    scalingFormat = value;
                    OnPropertyChanged("ScalingFormat");
                }
            }
        }

        public int DecimalPlaces
        {
            get { return decimalPlaces; }
            set
            {
                if (decimalPlaces != value)
                {
                    decimalPlaces = value;
                    OnPropertyChanged("DecimalPlaces");
                }
            }
        }

        public int LeadingZeroes
        {
            get { return leadingZeroes; }
            set
            {
                if (leadingZeroes != value)
                {
                    leadingZeroes = value;
                    OnPropertyChanged("LeadingZeroes");
                }
            }
        }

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

        #endregion

        #region Initialization

        /// <summary>
        /// Order matters. NeedleValue first gets CustomControl.DefaultValue, but
        /// InitRangeProperties then assigns RangeMin. If that default differs from the field's
        /// starting 0, the setter overwrites the needle with the minimum.
        /// </summary>
        public void InitProperties()
        {
            NeedleValue = CustomControl.DefaultValue;
            InitRangeProperties();
            InitScaleProperties();
        }

        #endregion

        #region Overidden from IProbeControl

        public override void Update(ControlUpdate update)
        {
            // The conversion uses the invariant culture, so a textual reading must use '.' as its
            // decimal separator. Text that cannot be parsed throws FormatException, and null
            // converts to 0.
            var dValue = Convert.ToDouble(update.FormattedValue,CultureInfo.InvariantCulture);
            // Only the upper bound is enforced. With RangeMax 100, a reading of 150 gives 100,
            // while -20 stays -20 even below RangeMin. A NaN reading fails the comparison and also
            // lands on RangeMax.
            if (dValue < RangeMax)
            {
                NeedleValue = dValue;
            }
            else
            {
                NeedleValue = RangeMax;
            }
        }

        public override void InitColorStopsCollection()
        {
            if (ControlModel != null)
            {
                ObservableCollection<ColorStopDataObject> colorStopsFromProperties;
                // Returns the gauge stops and, through the out argument, the editable stop
                // descriptions that become StopsConfiguration. The explicit cast requires the
                // result to be an ObservableCollection<ColorStop>.
                ColorStopsCollection = (ObservableCollection<ColorStop>)ColorStopsManager.GetColorStopsCollection(ControlModel.ControlType,
                    out colorStopsFromProperties,ControlModel.SpecifigControlType,this);
                StopsConfiguration = colorStopsFromProperties;
            }
            // Without a ControlModel the earlier StopsConfiguration is kept, and its first entry
            // is still selected if one exists.
            if (StopsConfiguration != null && StopsConfiguration.Count > 0)
            {
                SelectedStop = StopsConfiguration[0];
            }

            // Raised even when nothing was loaded, so bindings always re-read the collection.
            OnPropertyChanged("ColorStopsCollection");
        }

        /// <summary>
        /// Rebuilds the gauge stops from the current StopsConfiguration, so edits to the
        /// descriptions reach the display only through this call. Nothing happens without a
        /// ControlModel.
        /// </summary>
        public override void ReloadColorStopsCollection()
        {
            if (ControlModel != null)
            {
                ColorStopsCollection = (ObservableCollection<ColorStop>)ColorStopsManager.ReloadColorStopsCollection(ControlModel.ControlType,
                    StopsConfiguration,ControlModel.SpecifigControlType,this); 
                OnPropertyChanged("ColorStopsCollection");
            }
        }

        #region Infrastructure

        /// <summary>
        /// Produces a content element with ControlType and Type, a definitions child of settings
        /// and view size, and optional colors and ColorStopDataObjects children.
        /// </summary>
        public override XElement GetXMLStructure(string fileName,bool isSaveAsCall)
        {
            var mainSettings = new XElement("content");
            var definitions = new XElement("definitions");
            var colors = new XElement("colors");

            mainSettings.SetAttributeValue("ControlType", ControlModel.ControlType);
            mainSettings.SetAttributeValue("Type", ControlModel.SpecifigControlType);

            definitions.SetAttributeValue("RangeMax", RangeMax);
            definitions.SetAttributeValue("RangeMin", RangeMin);
            definitions.SetAttributeValue("RangeIsLogarithmic", RangeIsLogarithmic);
            definitions.SetAttributeValue("RangeIsReversed", RangeIsReversed);
            // NumberOfRanges, MappingMode and Transition are inherited members that
            // InitRangeProperties sets. They are persisted the same way as the rest.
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

            mainSettings.Add(definitions);

            // Colors are written only when the collection exists; an empty collection still adds
            // an empty colors element. Each color's Index is its position in the collection.
            if (ColorStopsCollection != null)
            {
                for (int i = 0; i < ColorStopsCollection.Count; i++)
                {
                    var colorStop = ColorStopsCollection[i];
                    var color = new XElement("color");

                    color.SetAttributeValue("Color", colorStop.Color);
                    color.SetAttributeValue("Offset", colorStop.Offset);
                    color.SetAttributeValue("Index", i);
                    colors.Add(color);
                }
                mainSettings.Add(colors);
            }

            // Each ColorStopDataObject keeps its own Index rather than its position, so these
            // values can differ from the colors element's indexes. The ViewModelBase cast is how
            // DisplayName is reached.
            if (StopsConfiguration != null)
            {
                var colorStopDataObjects = new XElement("ColorStopDataObjects");
                foreach (var colorStopsHelper in StopsConfiguration)
                {
                    var colorStopDataObject = new XElement("ColorStopDataObject");
                    colorStopDataObject.SetAttributeValue("CurrentColor", colorStopsHelper.CurrentColor);
                    colorStopDataObject.SetAttributeValue("DisplayName", ((ViewModelBase)colorStopsHelper).DisplayName);
                    colorStopDataObject.SetAttributeValue("Offset", colorStopsHelper.Offset);
                    colorStopDataObject.SetAttributeValue("Index", colorStopsHelper.Index);
                    colorStopDataObjects.Add(colorStopDataObject);
                }
                mainSettings.Add(colorStopDataObjects);
            }

            return mainSettings;
        }

        #endregion
        #endregion

        #region Init methods

        /// <summary>
        /// RangeMax is set before RangeMin, and the RangeMin setter also repositions the needle.
        /// </summary>
        private void InitRangeProperties()
        {
            RangeMax = CustomControl.DefaultRangeMaxValue;
            RangeMin = CustomControl.DefaultRangeMinValue;
            RangeIsLogarithmic = CustomControl.DefaultIsRangeLogarithmic;
            RangeIsReversed = CustomControl.DefaultIsRangeReversed;
            NumberOfRanges = CustomControl.DefaultNumberOfRangesWith;
            MappingMode = CustomControl.DefaultMappingMode;
            Transition = CustomControl.DefaultStopTransition;
        }

        private void InitScaleProperties()
        {
            ScalingFactor = CustomControl.DefaultScaleFactor;
            ScalingOffset = CustomControl.DefaultOffsetValue;
            ScalingFormat = CustomControl.DefaultScaleFormat;
            LeadingZeroes = CustomControl.DefaultLeadingZeroes;
            // Uses the gauge-specific decimal-places default rather than the general one.
            DecimalPlaces = CustomControl.DefaultDecimalPlaces_Gauges;
        }

        #endregion
    }
}
