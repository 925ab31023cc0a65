/*
 * Holds the settings and latest raw reading of a numeric readout and turns that reading into
 * display text. Update stores the incoming value as raw text, and the NumericValue getter applies
 * scaling, fixed decimal places, optional thousand grouping and leading zeroes on every read. Each
 * setter that affects this formatting also raises a NumericValue change, so bound views re-read
 * the text; font, size, brush and alignment raise only their own change. The constructor resets
 * everything to the CustomControl defaults. GetXMLStructure writes the current settings out as
 * attributes of a definitions element.
 */
namespace Caltalix.Ucprobe.Controls.CustomControls.Common.ViewModel
{
    #region References

    using System.Windows;
    using System.Windows.Media;
    using System.Xml.Linq;
    using Infrastructure.Model;
    using Infrastructure.Model.Common;
    using Infrastructure.View.Diagram;
    using Infrastructure.View.Diagram.Tools.Interfaces;
    using Infrastructure.View.Diagram.Tools.Properties.Controls;
    using Infrastructure.ViewModel;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Globalization;
    using Symbols.Common.Definition;

    #endregion

    public sealed class NumericViewModel : IControlViewModel, INumericControlProperties
    {
        /// <summary>
        /// Raw, unscaled text as last assigned through NumericValue or Update. The getter never
        /// returns it as is, only its scaled and formatted form or the default text.
        /// </summary>
        private string numericValue;

        private double scalingFactor;

        private double scalingOffset;

        private string scalingFormat;

        /// <summary>
        /// Digits after the decimal point, used both by the fixed-point format and by the grouped
        /// template when thousand separators are on.
        /// </summary>
        private int decimalPlaces;

        /// <summary>
        /// Number of '0' characters put in front of the formatted text. They are added no matter
        /// how long the text already is.
        /// </summary>
        private int leadingZeroes;

        private FontFamily numericFontFamilyValue;

        private double numericFontSizeValue;

        private Brush numericForegroundValue;

        private HorizontalAlignment numericTextAlignmentValue;

        private bool isThousandSeparatorEnabled;

        public NumericViewModel() 
        {
            InitProperties();
        }

        #region INumericIndicatorProperties Implementation

        public double ScalingFactor
        {
            get { return scalingFactor; }
            set
            {
                if (scalingFactor != value)
                {
                    scalingFactor = value;
                    OnPropertyChanged("ScalingFactor");
                    // The displayed text is computed from this value on each read, so bindings to
                    // NumericValue must be told to re-read it.
                    OnPropertyChanged("NumericValue");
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
                    OnPropertyChanged("NumericValue");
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
                    OnPropertyChanged("NumericValue");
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
                    OnPropertyChanged("NumericValue");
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
                    OnPropertyChanged("NumericValue");
                }
            }
        }

        public FontFamily NumericFontFamilyValue
        {
            get { return numericFontFamilyValue; }
            set
            {
                if (numericFontFamilyValue != value)
                {
                    numericFontFamilyValue = value;
                    OnPropertyChanged("NumericFontFamilyValue");
                }
            }
        }

        public double NumericFontSizeValue
        {
            get { return numericFontSizeValue; }
            set
            {
                if (numericFontSizeValue != value)
                {
                    numericFontSizeValue = value;
                    OnPropertyChanged("NumericFontSizeValue");
                }
            }
        }

        public Brush NumericForegroundValue
        {
            get { return numericForegroundValue; }
            set
            {
                if (numericForegroundValue != value)
                {
                    numericForegroundValue = value;
                    OnPropertyChanged("NumericForegroundValue");
                }
            }
        }

        public HorizontalAlignment NumericTextAlignmentValue
        {
            get { return numericTextAlignmentValue; }
            set
            {
                if (numericTextAlignmentValue != value)
                {
                    numericTextAlignmentValue = value;
                    OnPropertyChanged("NumericTextAlignmentValue");
                }
            }
        }

        public bool IsThousandSeparatorEnabled
        {
            get { return isThousandSeparatorEnabled; }
            set
            {
                if (isThousandSeparatorEnabled != value)
                {
                    isThousandSeparatorEnabled = value;
                    OnPropertyChanged("IsThousandSeparatorEnabled");
                    OnPropertyChanged("NumericValue");
                }
            }
        }

        /// <summary>
        /// Reads and writes are asymmetric: the setter stores raw text and the getter returns the
        /// scaled result. With factor 2 and offset 1, writing back a read value of "26.00" stores
        /// raw 26, which then reads as "53.00".
        /// </summary>
        public string NumericValue
        {
            get
            {
                double dValue;

                // Null, empty or unparsable raw text (parsed with the current culture) skips all
                // formatting and yields CustomControl.DefaultValueNumerics.
                if (!string.IsNullOrEmpty((numericValue))
                    && double.TryParse(numericValue,out dValue))
                {
                    // Linear scaling: raw "12.5" with factor 2 and offset 1 gives 26.
                    double subDoubleValue = dValue*ScalingFactor + ScalingOffset;
                    // Builds a fixed-point format with DecimalPlaces digits. With DecimalPlaces 2,
                    // 26 becomes "26.00" in a culture that uses a period.
                    var strFormat = String.Format("F{0}",DecimalPlaces);
                    var formattedStringValue = subDoubleValue.ToString(strFormat);

                    var separatorTemplate = "{0:#,###,###,###0";
                    
                    if (IsThousandSeparatorEnabled)
                    {
                        // The template gets a period and then one '0' per decimal place before the
                        // closing brace. DecimalPlaces 2 yields "{0:#,###,###,###0.00}", and 0
                        // yields "{0:#,###,###,###0.}".
                        separatorTemplate += @".";
                        separatorTemplate = separatorTemplate.PadRight(separatorTemplate.Length + DecimalPlaces, '0');
                        separatorTemplate += @"}";
                        // The already formatted text, not the double, is passed along with the
                        // template, and the result is turned back into a string.
                        formattedStringValue = Definitions.GetFormattedDoubleValue(separatorTemplate, formattedStringValue).ToString();
                    }

                    formattedStringValue = formattedStringValue.ToString(CultureInfo.InvariantCulture);
                    // The target width is the current length plus LeadingZeroes, so exactly that
                    // many zeros are prepended: "26.00" with 3 becomes "00026.00", and 0 adds
                    // nothing.
                    formattedStringValue = formattedStringValue.PadLeft(formattedStringValue.ToString(CultureInfo.InvariantCulture).Length + LeadingZeroes, '0');
                    return formattedStringValue;
                }
                return CustomControl.DefaultValueNumerics;
            }
            set
            {
                if (numericValue != value)
                {
                    numericValue = value;
                    OnPropertyChanged("NumericValue");
                }
            }
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Resets the raw value first, then the scaling, then the appearance defaults. Each
        /// assignment goes through its setter, so a change notification fires for every value that
        /// differs from the current one.
        /// </summary>
        public void InitProperties()
        {
            NumericValue = CustomControl.DefaultValueNumerics;

            InitScaleProperties();
            InitNumericIndicatorProperties();
        }

        #endregion

        #region Overidden from IProbeControl
   
        /// <summary>
        /// Only the raw text is replaced here. Scaling and formatting happen when NumericValue is
        /// next read.
        /// </summary>
        public override void Update(ControlUpdate update)
        {
            NumericValue = update.FormattedValue.ToString();
        }

        /// <summary>
        /// Any symbol whose DataType contains "double" or "float" (case-sensitive) sets
        /// DecimalPlaces to 1. Other symbols and an empty sequence leave the setting as it is, and
        /// a later integer symbol does not reset it.
        /// </summary>
        public override void AddSymbolsToControl(IEnumerable<ProbeSymbol> symbols)
        {
            foreach (var symbol in symbols)
            {
                if (symbol.DataType.Contains("double") || symbol.DataType.Contains("float"))
                {
                    DecimalPlaces = 1;
                }
            }
        }

        /// <summary>
        /// Produces a content element carrying ControlType and Type, with a single definitions
        /// child holding the display settings and the view's width and height.
        /// </summary>
        public override XElement GetXMLStructure(string fileName,bool isSaveAsCall)
        {
            var mainSettings = new XElement("content");
            var definitions = new XElement("definitions");
            
            mainSettings.SetAttributeValue("ControlType", ControlModel.ControlType);
            mainSettings.SetAttributeValue("Type", ControlModel.SpecifigControlType);
            
            // SetAttributeValue omits an attribute whose value is null, so a font not found at
            // init leaves NumericFontFamilyValue out. Doubles and booleans are written in
            // XmlConvert's culture-invariant form.
            definitions.SetAttributeValue("NumericFontFamilyValue", NumericFontFamilyValue);
            definitions.SetAttributeValue("NumericFontSizeValue", NumericFontSizeValue);
            definitions.SetAttributeValue("NumericForegroundValue", NumericForegroundValue);
            definitions.SetAttributeValue("NumericTextAlignmentValue", NumericTextAlignmentValue);
            definitions.SetAttributeValue("IsThousandSeparatorEnabled", IsThousandSeparatorEnabled);
            definitions.SetAttributeValue("ScalingFactor", ScalingFactor);
            definitions.SetAttributeValue("ScalingOffset", ScalingOffset);
            definitions.SetAttributeValue("ScalingFormat", ScalingFormat);
            definitions.SetAttributeValue("LeadingZeroes", LeadingZeroes);
            definitions.SetAttributeValue("DecimalPlaces", DecimalPlaces);

            definitions.SetAttributeValue("Width", ControlView.Width);
            definitions.SetAttributeValue("Height", ControlView.Height);

            mainSettings.Add(definitions);
            return mainSettings;
        }

        #endregion

        #region Init methods

        /// <summary>
        /// Applies the scaling and number-format defaults. Each of these setters also raises
        /// NumericValue, so the shown text refreshes step by step.
        /// </summary>
        private void InitScaleProperties()
        {
            ScalingFactor = CustomControl.DefaultScaleFactor;
            ScalingOffset = CustomControl.DefaultOffsetValue;
            ScalingFormat = CustomControl.DefaultScaleFormat;
            LeadingZeroes = CustomControl.DefaultLeadingZeroes;
            DecimalPlaces = CustomControl.DefaultDecimalPlaces;
        }

        private void InitNumericIndicatorProperties()
        {
            var availableFonts = Definitions.GetRegisteredFonts();

            // Chooses the registered font whose Source matches the default name exactly (ordinal,
            // case-sensitive). With no match, FirstOrDefault leaves the font null.
            NumericFontFamilyValue =
                availableFonts.Where(x => x.Source.Equals(CustomControl.DefaultFontFamilyNumerics)).FirstOrDefault();

            NumericFontSizeValue = CustomControl.DefaultFontSizeNumerics;

            NumericForegroundValue = Brushes.White;

            NumericTextAlignmentValue = HorizontalAlignment.Right;

            // A new control starts with grouping on, so NumericValue takes the separator-template
            // path by default.
            IsThousandSeparatorEnabled = true;
        }

        #endregion
    }
}
