/*
 * Holds a textbox control's display state, turning symbol values into text and typed text back
 * into symbol writes. When not in edit mode, Update scales and formats numbers, turns whole char
 * arrays into strings, and sends pointers to AskForPointer, whose follow-up read returns through
 * Update under the Resolved_String name. SetValueToWrite undoes the scaling on typed text,
 * GetByteInformation packs it for the first assigned symbol's data type, and the bytes go out as a
 * Write task. GetXMLStructure saves the settings that TextboxControlModel restores on load.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Linq;
using static Caltalix.Ucprobe.Common.Definitions.TargetTaskType;
using Caltalix.Ucprobe.Controls.CustomControls.Writable.TextboxControl.View;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Writable;
using Caltalix.Ucprobe.Symbols.Common.Definition;

namespace Caltalix.Ucprobe.Controls.CustomControls.Writable.TextboxControl.ViewModel
{
    /// <summary>
    /// Most property setters raise a change only when the value differs; IsInEditMode and
    /// IsVerticalText raise on every assignment.
    /// </summary>
    public class TextboxControlViewModel : IControlViewModel, ITextboxControlProperties, IScaleProperties
    {
        /// <summary>
        /// Number of bytes requested for a pointer's target string, and the length given to
        /// CommonTools.ByteToString when that reply is converted.
        /// </summary>
        private const int StringLengthDefaultNumChars = 32;
        /// <summary>
        /// Name of the manual symbol built in AskForPointer; Update compares against it to
        /// recognize the reply to that pointer read.
        /// </summary>
        private const string Resolved_String = "Resolved_String";
        /// <summary>
        /// Displayed text; changed only through SetTextBoxValue, which also raises the Value
        /// notification.
        /// </summary>
        private string textBox_Value;
        private Brush backgroundValue;
        private FontFamily fontFamilyValue;
        private double fontSizeValue;
        private FontStyle fontStyleValue;
        private FontWeight fontWeightValue;
        private Brush foregroundValue;
        private HorizontalAlignment textAlignmentValue;

        /// <summary>
        /// Display is raw times ScalingFactor plus ScalingOffset in Update; SetValueToWrite
        /// reverses this, skipping the reverse step when the factor is 0.
        /// </summary>
        private double scalingFactor;
        private double scalingOffset;
        private string scalingFormat;

        /// <summary>
        /// Digits after the point in Update's F-format and in the thousands mask.
        /// </summary>
        private int decimalPlaces;
        /// <summary>
        /// Count of extra '0' characters Update prepends, independent of the text's current length.
        /// </summary>
        private int leadingZeroes;
        private bool isThousandSeparatorEnabled;

        private double borderThickness;
        private double cornerRadius;

        private Brush borderBrush;
        /// <summary>
        /// While set, Update ignores incoming values, and SetValueToWrite only sends while it is
        /// set.
        /// </summary>
        private bool isInEditMode;
        private bool _isVerticalText;

        #region Default properties

        public TextboxControlViewModel()
        {
            // Init properties from code (ok for the control)
            InitProperties();
        }

        public bool IsInEditMode
        {
            get { return isInEditMode; }
            set
            {
                isInEditMode = value;
                OnPropertyChanged("IsInEditMode");
            }
        }

        /// <summary>
        /// Gets or sets the background brush.
        /// </summary>
        /// <value>The background brush.</value>
        public Brush BackgroundValue
        {
            get
            {
                return backgroundValue;
            }
            set
            {
                if (backgroundValue != value)
                {
                    backgroundValue = value;
                    OnPropertyChanged("BackgroundValue");
                }
            }
        }

        /// <summary>
        /// Gets or sets the font family.
        /// </summary>
        /// <value>The font family.</value>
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

        /// <summary>
        /// Gets or sets the value that represents the font size.
        /// </summary>
        /// <value>The font size.</value>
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

        /// <summary>
        /// Gets or sets the font style.
        /// </summary>
        /// <value>The font style.</value>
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

        /// <summary>
        /// Gets or sets the font weight.
        /// </summary>
        /// <value>The font weight.</value>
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

        /// <summary>
        /// Gets or sets the foreground brush.
        /// </summary>
        /// <value>The foreground brush.</value>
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

        /// <summary>
        /// Gets or sets the text alignment.
        /// </summary>
        /// <value>The text alignment.</value>
        public HorizontalAlignment TextAlignmentValue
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

        /// <summary>
        /// Gets or sets a value indicating whether [separate thousands with comma].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [separate thousands with comma]; otherwise, <c>false</c>.
        /// </value>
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

        /// <summary>
        /// Gets or sets the border thickness.
        /// </summary>
        /// <value>The border thickness.</value>
        public double BorderThickness
        {
            get
            {
                return borderThickness;
            }
            set
            {
                if (borderThickness != value)
                {
                    borderThickness = value;
                    // The notification names BorderThickness_Value, the Thickness built from this
                    // number, so bindings on that wrapper refresh.
                    OnPropertyChanged("BorderThickness_Value");
                }
            }
        }

        /// <summary>
        /// Gets the border thickness.
        /// </summary>
        /// <value>The border thickness.</value>
        public Thickness BorderThickness_Value
        {
            get
            {
                // One number becomes a uniform Thickness: 1 gives 1 on left, top, right and
                // bottom.
                return new Thickness(BorderThickness);
            }
        }

        /// <summary>
        /// Gets or sets the corner radius.
        /// </summary>
        /// <value>The corner radius.</value>
        public double CornerRadius
        {
            get
            {
                return cornerRadius;
            }
            set
            {
                if (cornerRadius != value)
                {
                    cornerRadius = value;
                    // As with BorderThickness, the notification names the CornerRadius_Value
                    // wrapper built from this number.
                    OnPropertyChanged("CornerRadius_Value");
                }
            }
        }

        /// <summary>
        /// Gets the corner radius.
        /// </summary>
        /// <value>The corner radius.</value>
        public CornerRadius CornerRadius_Value
        {
            get
            {
                return new CornerRadius(CornerRadius);
            }
        }

        /// <summary>
        /// Gets or sets the border brush.
        /// </summary>
        /// <value>The border brush.</value>
        public Brush BorderBrush
        {
            get
            {
                return borderBrush;
            }
            set
            {
                if (borderBrush != value)
                {
                    borderBrush = value;
                    OnPropertyChanged("BorderBrush");
                }
            }
        }

        /// <summary>
        /// Gets or sets the scaling factor.
        /// </summary>
        /// <value>The scaling factor.</value>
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
        /// <value>The scaling offset.</value>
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
        /// <value>The scaling format.</value>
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
        /// <value>The decimal places.</value>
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
        /// <value>The leading zeroes.</value>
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
        /// Gets the value.
        /// </summary>
        /// <value>The box value.</value>
        public String Value
        {
            // Read-only for bindings; all assignments go through SetTextBoxValue.
            get
            {
                return textBox_Value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is vertical text.
        /// </summary>
        /// <value><c>true</c> if this instance is vertical text; otherwise, <c>false</c>.</value>
        public Boolean IsVerticalText
        {
            get { return _isVerticalText; }
            set
            {
                _isVerticalText = value;
                OnPropertyChanged("IsVerticalText");

                // The view is told directly as well as through the notification; with no
                // TextboxControlView attached that step is skipped.
                TextboxControlView textboxControlView = ControlView as TextboxControlView;
                if (textboxControlView != null)
                {
                    textboxControlView.SetVerticalTextValue(_isVerticalText);
                }
            }
        }

        #endregion

        /// <summary>
        /// Raises Value every time, even for unchanged text; only the resolved-string path in
        /// Update checks for equality first.
        /// </summary>
        internal void SetTextBoxValue(String text)
        {
            textBox_Value = text;
            OnPropertyChanged("Value");
        }

        internal void SetValueToWrite(String text)
        {
            // Acts only in edit mode and on non-empty text, and writes only the first assigned
            // symbol; an empty symbol list returns without writing.
            if (string.IsNullOrEmpty(text) || !isInEditMode) return;
            ObservableCollection<ProbeSymbol> symbols = ControlModel.GetAssignedSymbols();
            if (symbols.Count <= 0) return;
            ProbeSymbol currentSymbol = symbols.First();

            double value;

            // Double.TryParse here uses the current culture, so the decimal separator must match
            // the user's locale; unparsable text is dropped without a write.
            if (currentSymbol != null && Double.TryParse(text, out value))
            {
                // If needed, scale it back
                if (ScalingFactor != 0)
                {
                    // Inverts Update's display formula: with factor 2 and offset 10, typed 30
                    // becomes (30 - 10) / 2 = 10 before packing. A factor of 0 skips this,
                    // avoiding a division by zero, and the typed number is written unchanged.
                    value -= ScalingOffset;
                    value /= ScalingFactor;
                }

                byte[] valueByte = GetByteInformation(currentSymbol, value);
                // Sends a Write task for this symbol with the packed bytes, tagged with this
                // control's screen id.
                SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(currentSymbol, this, ControlModel.GetNode().ScreenId, TaskType.Write, 0, valueByte, false, false, true);
            }
        }

        internal void SetFocus()
        {
            // The type test and cast guard against a missing or differently typed view; in either
            // case nothing happens.
            if(ControlView != null && ControlView is TextboxControlView)
            {
                TextboxControlView textboxControlView = ControlView as TextboxControlView;
                if (textboxControlView != null)
                {
                    textboxControlView.SetFocus();
                }
            }
        }

        /// <summary>
        /// Inits the properties.
        /// </summary>
        public void InitProperties()
        {
            // Result
            SetTextBoxValue("0");
            // Brushes
            BackgroundValue = Brushes.WhiteSmoke;
            // Font
            FontFamilyValue =
                Definitions.GetRegisteredFonts().Where(x => x.Source.Equals(CustomControl.DefaultFontFamilyNumerics)).
                    FirstOrDefault();
            // FontFamilyValue above is null when no registered font's Source equals
            // CustomControl.DefaultFontFamilyNumerics. All these defaults are overwritten by
            // TextboxControlModel when a saved node has the matching attributes.
            FontSizeValue = 50;
            FontStyleValue = FontStyles.Normal;
            FontWeightValue = FontWeights.Normal;
            ForegroundValue = Brushes.Black;
            // Misc
            TextAlignmentValue = HorizontalAlignment.Right;
            IsThousandSeparatorEnabled = false;
            // Values settings
            ScalingFactor = CustomControl.DefaultScaleFactor;
            ScalingOffset = CustomControl.DefaultOffsetValue;
            ScalingFormat = CustomControl.DefaultScaleFormat;
            LeadingZeroes = CustomControl.DefaultLeadingZeroes;
            DecimalPlaces = CustomControl.DefaultDecimalPlaces; 
            // Border
            BorderBrush = Brushes.DarkGray;
            BorderThickness = 1;
            CornerRadius = 1;
        }

        public override void Update(ControlUpdate update)
        {
            // While the user edits, incoming values are dropped so they do not overwrite the text
            // being typed.
            if (IsInEditMode) return;
            // Reply to AskForPointer's read: the bytes go through CommonTools.ByteToString with
            // length StringLengthDefaultNumChars and are shown only when they differ from the
            // current text.
            if (update.Symbol.Name.Equals(Resolved_String))
            {
                String temp = CommonTools.ByteToString(update.Value, StringLengthDefaultNumChars);
                if (!Value.Equals(temp))
                    SetTextBoxValue(temp);
                return;
            }
            String toBeSet;
            // Whole char arrays are shown as text and whole arrays of other types are ignored;
            // single array elements fall through to the numeric path.
            if (update.Symbol.IsArray && !update.Symbol.IsAnArrayElement)
            {
                if (update.Symbol.DataType.Contains("char"))
                {
                    StringBuilder builder = new StringBuilder();
                    int i = 0;
                    // A zero in the first byte means an empty string and stops the loop; later
                    // zeros become spaces, which TrimEnd removes when they trail. Bytes 65, 66, 0,
                    // 0 give "AB  " then "AB"; bytes 65, 0, 66 give "A B".
                    foreach (Byte element in update.Value)
                    {
                        if (element == 0)
                        {
                            if (i == 0)
                            {
                                builder.Clear();
                                break;
                            }
                            builder.Append(' ');
                        }
                        else
                        {
                            builder.Append(Convert.ToChar(element));
                        }
                        i++;
                    }
                    toBeSet = builder.ToString().TrimEnd(' ');
                    SetTextBoxValue(toBeSet);
                    return;
                }
                return;
            }
            // Any data type containing * is treated as a pointer: its value is an address, so a
            // second read is issued instead of showing the number.
            if (update.Symbol.DataType.Contains("*"))
            {
                AskForPointer(update);
                return;
            }
            double result;
            // Numeric path. With raw 10, ScalingFactor 2, ScalingOffset 1 and DecimalPlaces 2: 10
            // times 2 plus 1 is 21, formatted F2 as "21.00". value.ToString uses the current
            // culture, so the separator follows the locale.
            if (Double.TryParse(update.FormattedValue.ToString(), out result))
            {
                double value = result*ScalingFactor + ScalingOffset;
                String format = String.Format("F{0}", DecimalPlaces);
                toBeSet = value.ToString(format);
                String mask = "{0:#,###,###,###0";
                if (IsThousandSeparatorEnabled)
                {
                    // With separators on, the mask gets a point, one 0 per decimal place and a
                    // closing brace. For DecimalPlaces 2 it becomes {0:#,###,###,###0.00}, which
                    // Definitions.GetFormattedDoubleValue applies to the F-formatted text.
                    mask += ".";
                    mask = mask.PadRight(mask.Length + DecimalPlaces, '0');
                    mask += "}";
                    toBeSet = Definitions.GetFormattedDoubleValue(mask, toBeSet).ToString();
                }

                // Pads by LeadingZeroes characters beyond the current length: "21.00" with
                // LeadingZeroes 3 becomes "00021.00"; with 0 the text stays as is.
                int totalLength = toBeSet.ToString(CultureInfo.InvariantCulture).Length + LeadingZeroes;
                toBeSet = toBeSet.ToString(CultureInfo.InvariantCulture).PadLeft(totalLength, '0');
                SetTextBoxValue(toBeSet);
            }
        }

        private void AskForPointer(ControlUpdate update)
        {
            int position;
            // The pointer value must parse as a decimal Int32; anything else is ignored. The
            // address is stored in hex, so 4096 becomes MemoryAddressInHex "1000", and
            // StringLengthDefaultNumChars bytes are read there.
            if (Int32.TryParse(update.FormattedValue.ToString(), NumberStyles.Integer,
                CultureInfo.InvariantCulture, out position))
            {
                // Processor, device and interface are copied from the pointer symbol so the read
                // goes to the same place; the Resolved_String name sends the reply to Update's
                // first branch.
                ProbeSymbol resolvedStringSymbol = new ProbeSymbol(SymbolsDefinitions.SymbolType.SYMBOL_TYPE_MANUAL)
                {
                    MemoryAddressInHex = position.ToString("X",CultureInfo.InvariantCulture),
                    SizeInBytes = StringLengthDefaultNumChars,
                    DataType = update.Symbol.DataType,
                    Name = Resolved_String,
                    Processor_Id = update.Symbol.Processor_Id,
                    Device_Id = update.Symbol.Device_Id,
                    SelectedInterface = update.Symbol.SelectedInterface
                };
                // Update: Get Resolved string based on address
                SendSymbolsToDataSupervisor(resolvedStringSymbol);
            }
        }

        private void SendSymbolsToDataSupervisor(ProbeSymbol assignedSymbol)
        {
            // Requests a ReadWithCounter task with no payload, registering this view model with
            // the request; Update recognizes the answer by its Resolved_String name.
            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(assignedSymbol, this, ControlModel.GetNode().ScreenId, TaskType.ReadWithCounter, 1, null, false, false, true);
        }

        public override void AddSymbolsToControl(IEnumerable<ProbeSymbol> symbols)
        {
            foreach (ProbeSymbol current in symbols)
            {
                // Each float or double symbol sets DecimalPlaces to 1; other types leave the
                // current value, so adding an integer symbol never resets it.
                if (!current.DataType.Contains("double") && !current.DataType.Contains("float")) continue;                
                DecimalPlaces = 1;
            }
        }

        /// <summary>
        /// Gets the XML structure.
        /// </summary>
        /// <returns>XML structure of the Control</returns>
        public override XElement GetXMLStructure(String fileName, Boolean isSaveAsCall)
        {
            XElement content = new XElement("content");
            XElement definitions = new XElement("definitions");

            // Brushes, fonts and enum values are written through their string forms, which
            // TextboxControlModel parses back with the matching converters.
            content.SetAttributeValue("ControlType", ControlModel.ControlType);
            content.SetAttributeValue("Type", ControlModel.SpecifigControlType);
            // Set level 2 child nodes
            definitions.SetAttributeValue("ColorBackground", BackgroundValue);
            definitions.SetAttributeValue("Font", FontFamilyValue);
            definitions.SetAttributeValue("FontSizeValue", FontSizeValue);
            definitions.SetAttributeValue("FontStyleValue", FontStyleValue);
            definitions.SetAttributeValue("FontWeightValue", FontWeightValue);
            definitions.SetAttributeValue("ColorFont", ForegroundValue);
            definitions.SetAttributeValue("TextAlignmentValue", TextAlignmentValue);
            definitions.SetAttributeValue("SeparateThousandsWithComma", IsThousandSeparatorEnabled);
            definitions.SetAttributeValue("ScalingFactor", ScalingFactor);
            definitions.SetAttributeValue("ScalingOffset", ScalingOffset);
            definitions.SetAttributeValue("ScalingFormat", ScalingFormat);
            definitions.SetAttributeValue("LeadingZeroes", LeadingZeroes);
            definitions.SetAttributeValue("NumberOfDecimalPlaces", DecimalPlaces);
            definitions.SetAttributeValue("ColorBorder", BorderBrush);
            definitions.SetAttributeValue("BorderThickness", BorderThickness);
            definitions.SetAttributeValue("CornerRadius", CornerRadius);
            // Width and Height are read from the view, so ControlView must be set before saving.
            definitions.SetAttributeValue("Width", ControlView.Width);
            definitions.SetAttributeValue("Height", ControlView.Height);
            // Misc
            definitions.SetAttributeValue("IsVerticalText", IsVerticalText);
            // Literal text is saved only for a box without symbols; with symbols, Text is empty
            // and ContainsAssignedSymbols is true, so a reload shows "0" until new data arrives.
            definitions.SetAttributeValue("ContainsAssignedSymbols", ControlModel.GetNode().GetSymbols().Count > 0);
            definitions.SetAttributeValue("Text", (ControlModel.GetNode().GetSymbols().Count > 0) ? String.Empty : Value); 

            // Set XML tree structure
            content.Add(definitions);

            return content;
        }

        private byte[] GetByteInformation(ProbeSymbol currentSymbol, double value)
        {
            string dataType = currentSymbol.DataType;
            long sizeInByte = currentSymbol.SizeInBytes;

            // Test order matters. A one-byte type containing char is cast directly, truncating
            // 65.7 to 65. A type such as "unsigned int" is caught by the unsigned test before the
            // int test.
            if (dataType.Contains("char") && sizeInByte == 1) // char = {0,255}
            {
                return new[] {(byte) value};
            }

            if (dataType.Contains("unsigned")) // unsigned value
            {
                // Math.Round rounds halves to the even neighbour, so 2.5 becomes 2 and 3.5 becomes
                // 4.
                value = Math.Round(value);
                return Definitions.ConvertToUnsignedInt(currentSymbol, value);
            }

            if (dataType.Contains("int")) // signed value
            {
                value = Math.Round(value);
                return Definitions.ConvertToInt(currentSymbol, value);
            }

            // Floating types are packed unrounded.
            if (dataType.Contains("float"))
            {
                return Definitions.ConvertToFloatingPoint(currentSymbol, value);
            }

            if (dataType.Contains("double"))
            {
                return Definitions.ConvertToFloatingPoint(currentSymbol, value);
            }

            // Types matching none of the words above, such as short, long or a char wider than one
            // byte, are rounded and packed as signed integers.
            value = Math.Round(value);
            return Definitions.ConvertToInt(currentSymbol, value);
        }

    } // CLASS
} // NAMESPACE
