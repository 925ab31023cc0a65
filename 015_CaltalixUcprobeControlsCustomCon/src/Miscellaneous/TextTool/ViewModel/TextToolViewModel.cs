/*
 * Holds a text control's display and scaling settings and turns symbol updates into the displayed
 * Value string. Update picks a path by symbol kind: numbers become raw × ScalingFactor +
 * ScalingOffset, rounded to DecimalPlaces, optionally grouped with thousands separators and
 * prefixed with LeadingZeroes. Char data is decoded as text, and pointers go to AskForPointer,
 * which requests a 32-byte read at the pointed-to address under the name Resolved_String. An
 * update bearing that name is decoded as a string. GetXMLStructure writes the settings that
 * TextTool.SetNodeProperties reads back, and Start and Stop toggle whether the text box is
 * editable.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.TextTool.View;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.TextTool;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using System.Windows;
using System.Windows.Media;

namespace Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.TextTool.ViewModel
{
    public class TextToolViewModel : IControlViewModel, ITextToolProperties
    {
        #region Internal State

        /// <summary>
        /// Byte count requested for the pointed-to string in AskForPointer, and the length handed
        /// to CommonTools.ByteToString when that read comes back.
        /// </summary>
        private const int StringLengthDefaultNumChars = 32;

        /// <summary>
        /// Name given to the symbol AskForPointer builds; Update treats any update whose symbol has
        /// exactly this name as raw string bytes, before any other type test.
        /// </summary>
        private const String Resolved_String = "Resolved_String";

        private String _value;
        private Brush backgroundValue;
        private FontFamily fontFamilyValue;
        private double fontSizeValue;
        private FontStyle fontStyleValue;
        private FontWeight fontWeightValue;
        private Brush foregroundValue;
        private TextAlignment textAlignmentValue;
        private double scalingFactor;
        private double scalingOffset;
        private string scalingFormat;
        private int decimalPlaces;
        private int leadingZeroes;
        private bool isThousandSeparatorEnabled;
        private bool _isVerticalText;

        #endregion

        #region Constructor
        /// <summary>
        /// Starts from the defaults in InitProperties, so a control with no saved settings shows
        /// "0" in the default numerics font.
        /// </summary>
        public TextToolViewModel()
        {
            InitProperties();
        }
        #endregion

        #region Properties

        public Brush BackgroundValue
        {
            get
            {
                return backgroundValue;
            }
            set
            {
                // Brush has no value equality operator, so this compares references: assigning a
                // new SolidColorBrush of the same colour, as TextTool does on load, still raises
                // the notification.
                if (backgroundValue != value)
                {
                    backgroundValue = value;
                    OnPropertyChanged("BackgroundValue");
                }
            }
        }

        public FontFamily FontFamilyValue
        {
            get
            {
                return fontFamilyValue;
            }
            set
            {
                if (fontFamilyValue != value)
                {
                    fontFamilyValue = value;
                    OnPropertyChanged("FontFamilyValue");
                }
            }
        }

        public double FontSizeValue
        {
            get
            {
                return fontSizeValue;
            }
            set
            {
                if (fontSizeValue != value)
                {
                    fontSizeValue = value;
                    OnPropertyChanged("FontSizeValue");
                }
            }
        }

        public FontStyle FontStyleValue
        {
            get
            {
                return fontStyleValue;
            }
            set
            {
                if (fontStyleValue != value)
                {
                    fontStyleValue = value;
                    OnPropertyChanged("FontStyleValue");
                }
            }
        }

        public FontWeight FontWeightValue
        {
            get
            {
                return fontWeightValue;
            }
            set
            {
                if (fontWeightValue != value)
                {
                    fontWeightValue = value;
                    OnPropertyChanged("FontWeightValue");
                }
            }
        }

        public Brush ForegroundValue
        {
            get
            {
                return foregroundValue;
            }
            set
            {
                if (foregroundValue != value)
                {
                    foregroundValue = value;
                    OnPropertyChanged("ForegroundValue");
                }
            }
        }

        public TextAlignment TextAlignmentValue
        {
            get
            {
                return textAlignmentValue;
            }
            set
            {
                if (textAlignmentValue != value)
                {
                    textAlignmentValue = value;
                    OnPropertyChanged("TextAlignmentValue");
                }
            }
        }

        public bool IsThousandSeparatorEnabled
        {
            get
            {
                return isThousandSeparatorEnabled;
            }
            set
            {
                if (isThousandSeparatorEnabled != value)
                {
                    isThousandSeparatorEnabled = value;
                    OnPropertyChanged("IsThousandSeparatorEnabled");
                }
            }
        }

        public double ScalingFactor
        {
            get
            {
                return scalingFactor;
            }
            set
            {
                // Read by Update for every numeric value; a factor of 0 makes every displayed
                // number equal to ScalingOffset.
                if (scalingFactor != value)
                {
                    scalingFactor = value;
                    OnPropertyChanged("ScalingFactor");
                }
            }
        }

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

        public string ScalingFormat
        {
            get
            {
                return scalingFormat;
            }
            set
            {
                // String != compares contents, so assigning equal text raises nothing.
                if (scalingFormat != value)
                {
                    scalingFormat = value;
                    OnPropertyChanged("ScalingFormat");
                }
            }
        }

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
                    // Used both as the digit count of the "F" format and as the number of zeros
                    // after the point in the thousands-separator pattern; for example, 3 gives
                    // "F3".
                    decimalPlaces = value;
                    OnPropertyChanged("DecimalPlaces");
                }
            }
        }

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
                    // Number of '0' characters Update puts in front of every numeric result,
                    // whatever its length.
                    leadingZeroes = value;
                    OnPropertyChanged("LeadingZeroes");
                }
            }
        }

        public String Value
        {
            get
            {
                return _value;
            }
            set
            {
                // Value comparison of strings, so assigning text equal to the current text raises
                // no notification.
                if ((_value != value))
                {
                    _value = value;
                    OnPropertyChanged("Value");
                }
            }
        }

        public bool IsVerticalText
        {
            get { return _isVerticalText; }
            // Unlike the other setters there is no equality check, so every assignment raises the
            // notification and pushes the value to the view again.
            set
            {
                _isVerticalText = value;
                OnPropertyChanged("IsVerticalText");
                var textToolView = ControlView as TextToolView;
	            // When no TextToolView is attached, the value is only stored.
	            if (textToolView != null)
                    textToolView.SetVerticalTextValue(_isVerticalText);
            }
        }
        #endregion

        #region Toolbox Methods

        public void InitProperties()
        {
            Value = "0";
            BackgroundValue = Brushes.Transparent;
            // FirstOrDefault yields null when no registered font has the default numerics source
            // name; GetXMLStructure then writes no FontFamilyValue attribute, because
            // SetAttributeValue with null removes it.
            FontFamilyValue = Definitions.GetRegisteredFonts().Where(x => x.Source.Equals(CustomControl.DefaultFontFamilyNumerics)).FirstOrDefault();
            FontSizeValue = CustomControl.DefaultFontSizeTextTool;
            FontStyleValue = FontStyles.Normal;
            FontWeightValue = FontWeights.Normal;
            ForegroundValue = Brushes.Black;
            TextAlignmentValue = TextAlignment.Left;
            // IsVerticalText is not reset here; after construction it keeps the field default of
            // false.
            IsThousandSeparatorEnabled = false;

            ScalingFactor = CustomControl.DefaultScaleFactor;
            ScalingOffset = CustomControl.DefaultOffsetValue;
            ScalingFormat = CustomControl.DefaultScaleFormat;
            LeadingZeroes = CustomControl.DefaultLeadingZeroes;
            DecimalPlaces = CustomControl.DefaultDecimalPlaces;
        }

        /// <summary>
        /// Updates the current Value of the assigned Symbol
        /// </summary>
        /// <param name="update">The updated Symbol</param>
        public override void Update(ControlUpdate update)
        {
            // This check comes first because the symbol built in AskForPointer has a DataType
            // copied from the pointer, which still contains "*". Testing the name first means that
            // symbol is decoded as text rather than reaching the type tests below.
            if (update.Symbol.Name.Equals(Resolved_String))
            {
                var resolvedValue = CommonTools.ByteToString(update.Value, StringLengthDefaultNumChars);

                if (!Value.Equals(resolvedValue))
                    Value = resolvedValue;
            }
            else
            {
                double res;

                // Arrays split two ways: a single element is handled like a scalar, while a whole
                // array is displayed only when its type is char. Any other whole array leaves
                // Value unchanged.
                if (update.Symbol.IsArray)
                {
                    if (update.Symbol.IsAnArrayElement)
                    {
                        // Contains("char") matches any type name holding that text, such as
                        // "unsigned char".
                        if (update.Symbol.DataType.Contains("char"))
                        {
                            String charValue;

                            // A one-byte char uses the formatted value's text. Wider ones decode
                            // the raw bytes as ASCII, where bytes above 0x7F become '?' and zero
                            // bytes stay in the string.
                            if (update.Symbol.SizeInBytes == 1)
                            {
                                try
                                {
                                    charValue = update.FormattedValue.ToString();
                                }
                                catch (Exception)
                                {
                                    // If FormattedValue.ToString throws, for instance when
                                    // FormattedValue is null, the display is cleared.
                                    charValue = string.Empty;
                                }
                            }
                            else
                            {
                                charValue = System.Text.Encoding.ASCII.GetString(update.Value);
                            }

                            Value = charValue;
                        }
                        else if (double.TryParse(update.FormattedValue.ToString(), out res))
                        {
                            //Scale the value and format it
                            double scaledValue = res * ScalingFactor + ScalingOffset;
                            // Worked example: raw 100 with factor 0.5 and offset 2 gives 52; with
                            // DecimalPlaces 2 the format is "F2" and resultStr is "52.00". If the
                            // formatted value does not parse as a double, Value is left as it was.
                            string valueFormate = string.Format("F{0}", DecimalPlaces);
                            string resultStr = scaledValue.ToString(valueFormate);
                            // With the separator enabled, the pattern is completed with
                            // DecimalPlaces zeros after a point. For example, 2 places gives
                            // "{0:#,###,###,###0.00}", which is passed with the already-rounded
                            // text to Definitions.GetFormattedDoubleValue.
                            string stringFormat = "{0:#,###,###,###0";
                            String tempRes;

                            if (IsThousandSeparatorEnabled)
                            {
                                stringFormat += ".";
                                stringFormat = stringFormat.PadRight(stringFormat.Length + DecimalPlaces, '0');
                                stringFormat += "}";
                                tempRes = Definitions.GetFormattedDoubleValue(stringFormat, resultStr).ToString();
                            }
                            else
                                tempRes = resultStr;

                            // Padding to Length + LeadingZeroes always adds exactly LeadingZeroes
                            // zeros in front: "52.00" with 3 becomes "00052.00".
                            // ToString(CultureInfo) on a string returns the same text.
                            resultStr = tempRes.ToString(CultureInfo.InvariantCulture).PadLeft(tempRes.ToString(CultureInfo.InvariantCulture).Length + LeadingZeroes, '0');
                            Value = resultStr;
                        }
                    }
                    else if (update.Symbol.DataType.Contains("char"))
                    {
                        // For a whole char array, a zero in the first byte means an empty string
                        // and stops the scan, while later zero bytes become spaces and the scan
                        // goes on. For example, bytes 'A',0,'B',0 give "A B ", trimmed to "A B".
                        StringBuilder sb = new StringBuilder();
                        int i = 0;

                        foreach (byte b in update.Value)
                        {
                            // Convert.ToChar maps each byte to the character with the same code,
                            // so bytes above 0x7F appear as Latin-1 characters here rather than
                            // '?'.
                            if (b != 0)
                                sb.Append(Convert.ToChar(b));
                            else
                            {
                                if (i == 0)
                                {
                                    sb.Clear();
                                    break;
                                }

                                //It could possible come other characters after the string terminator in an array, so
                                //we need to place a space in order to avoid a DrawString crash.
                                sb.Append(' ');
                            }
                            ++i;
                        }

                        // Removes the spaces that stood in for terminators after the text, along
                        // with any real trailing spaces.
                        string res2 = sb.ToString().TrimEnd(new char[] {' '});

                        Value = res2;
                    }
                }
                else
                {
                    // The pointer test comes before the char test, so a type such as "char*" is
                    // followed to its target instead of being shown as a character.
                    if (update.Symbol.DataType.Contains("*"))
                    {
                        AskForPointer(update);
                    }
                    else if (update.Symbol.DataType.Contains("char"))
                    {
                        String charValue;

                        if (update.Symbol.SizeInBytes == 1)
                        {
                            try
                            {
                                charValue = update.FormattedValue.ToString();
                            }
                            catch (Exception)
                            {
                                charValue = string.Empty;
                            }
                        }
                        else
                        {
                            // Same decoding as for a char array element above: raw bytes as ASCII.
                            charValue = System.Text.Encoding.ASCII.GetString(update.Value);
                        }

                        Value = charValue;
                    }
                    else if (double.TryParse(update.FormattedValue.ToString(), out res))
                    {
                        //Scale the value and format it
                        var scaledValue = res*ScalingFactor + ScalingOffset;
                        // Same scaling, rounding, grouping and zero padding as for a numeric array
                        // element above.
                        var valueFormate = String.Format("F{0}", DecimalPlaces);
                        var resultStr = scaledValue.ToString(valueFormate);
                        var stringFormat = "{0:#,###,###,###0";
                        String tempRes;

                        if (IsThousandSeparatorEnabled)
                        {
                            stringFormat += ".";
                            stringFormat = stringFormat.PadRight(stringFormat.Length + DecimalPlaces, '0');
                            stringFormat += "}";
                            tempRes = Definitions.GetFormattedDoubleValue(stringFormat, resultStr).ToString();
                        }
                        else
                            tempRes = resultStr;

                        resultStr = tempRes.ToString(CultureInfo.InvariantCulture).PadLeft(tempRes.ToString(CultureInfo.InvariantCulture).Length + LeadingZeroes, '0');
                        Value = resultStr;
                    }
                }
            }
        }

        private void AskForPointer(ControlUpdate update)
        {
            int parsedValue;

            // The pointer's formatted value must be decimal text within Int32 range, because
            // NumberStyles.Integer accepts no hex digits or prefix. Anything else requests
            // nothing, and Value keeps its current text.
            if (Int32.TryParse(update.FormattedValue.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture,
                               out parsedValue))
            {
                // For example, a pointer value of 4096 gives MemoryAddressInHex "1000". The read
                // is 32 bytes long, copies the processor, device and interface from the pointer
                // symbol, and carries the name Update checks first.
                var symbol = new ProbeSymbol(SymbolsDefinitions.SymbolType.VAR)
                {
                    MemoryAddressInHex = parsedValue.ToString("X", CultureInfo.InvariantCulture),
                    SizeInBytes = StringLengthDefaultNumChars,
                    DataType = update.Symbol.DataType,
                    Name = Resolved_String,
                    Processor_Id = update.Symbol.Processor_Id,
                    Device_Id = update.Symbol.Device_Id,
                    SelectedInterface = update.Symbol.SelectedInterface
                };

                SendSymbolsToDataSupervisor(symbol);
            }
        }

        private void SendSymbolsToDataSupervisor(ProbeSymbol assignedSymbol)
        {
            //We are using the same model that we are using for updating main string control. This design follow the designed
            //for a generic string control, which has inner one. Like we are calling SendSymbols() from the parent model, for
            //this one, what need to be send to the symbols dispatcher is the parent model reference. In this case the parent
            //is the view model (can't use view here because in, most times, we need the model).

            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(assignedSymbol,
                                                                                this,
                                                                                ControlModel.GetNode().ScreenId,
                                                                                Caltalix.Ucprobe.Common.Definitions.TargetTaskType.TaskType.ReadWithCounter);
        }

        /// <summary>
        /// While running, the text box is read-only, and Stop makes it editable again; both cast
        /// the attached view to TextToolView.
        /// </summary>
        public override void Start(Caltalix.Ucprobe.Common.Settings.SettingsType settingsType)
        {
            (ControlView as TextToolView).txtValue.IsReadOnly = true;
        }

        public override void Stop()
        {
            (ControlView as TextToolView).txtValue.IsReadOnly = false;
        }

        /// <summary>
        /// Gets the XML structure for writing the current diagram 
        /// in the project file. For each data model there must be 
        /// a correspondent XML element in the project file!!
        /// </summary>
        /// <param name="fileName">File name.</param>
        /// <param name="isSaveAsCall">if set to <c>true</c> [is save as call].</param>
        /// <returns></returns>
        public override XElement GetXMLStructure(string fileName, bool isSaveAsCall)
        {
            // Built as content with a single definitions child, the shape
            // TextTool.SetNodeProperties looks for beneath innercontent. Doubles and booleans are
            // written in invariant form ("1.5", "true"), while brushes, fonts and enums are
            // written through ToString.
            var main_content = new XElement("content");
            var secondary_content = new XElement("definitions");

            main_content.SetAttributeValue("ControlType", ControlModel.ControlType);
            main_content.SetAttributeValue("Type", ControlModel.SpecifigControlType);
            secondary_content.SetAttributeValue("BackgroundValue", BackgroundValue);
            secondary_content.SetAttributeValue("FontFamilyValue", FontFamilyValue);
            secondary_content.SetAttributeValue("FontSizeValue", FontSizeValue);
            secondary_content.SetAttributeValue("FontStyleValue", FontStyleValue);
            secondary_content.SetAttributeValue("FontWeightValue", FontWeightValue);
            secondary_content.SetAttributeValue("ForegroundValue", ForegroundValue);
            secondary_content.SetAttributeValue("TextAlignmentValue", TextAlignmentValue);
            secondary_content.SetAttributeValue("IsThousandSeparatorEnabled", IsThousandSeparatorEnabled);
            secondary_content.SetAttributeValue("ScalingFactor", ScalingFactor);
            secondary_content.SetAttributeValue("ScalingOffset", ScalingOffset);
            secondary_content.SetAttributeValue("ScalingFormat", ScalingFormat);
            secondary_content.SetAttributeValue("LeadingZeroes", LeadingZeroes);
            secondary_content.SetAttributeValue("DecimalPlaces", DecimalPlaces);
            secondary_content.SetAttributeValue("Width", ControlView.Width);
            secondary_content.SetAttributeValue("Height", ControlView.Height);
            secondary_content.SetAttributeValue("IsVerticalText", IsVerticalText);

            // When the node has symbols the shown text is not saved, and
            // TextTool.SetNodeProperties shows "0" instead. Without symbols, the current Value is
            // stored so it is restored on load.
            if (ControlModel.GetNode().GetSymbols().Count > 0)
            {
                secondary_content.SetAttributeValue("ContainsAssignedSymbols", true);
                secondary_content.SetAttributeValue("Text", string.Empty);
            }
            else
            {
                secondary_content.SetAttributeValue("ContainsAssignedSymbols", false);
                secondary_content.SetAttributeValue("Text", Value);
            }

            main_content.Add(secondary_content);

            return main_content;
        }

        #endregion
    }
}
