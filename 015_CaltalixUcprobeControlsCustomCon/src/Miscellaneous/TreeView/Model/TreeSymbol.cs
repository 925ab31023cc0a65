/*
 * A row view model for one ProbeSymbol shown in the symbol tree. It holds the raw bytes last read
 * for the symbol (DataValue, and DataPointedValue for char pointers) together with the chosen
 * value and offset formats. Value is rebuilt on every read: Get_Default_FormattedValue first
 * chooses by the pointer, struct and array flags, and UpdateSimple_Symbol then formats scalars by
 * their type name. Assigning DataValue marks changed bytes in red and raises notifications so
 * bound cells refresh. Assigning ValueToWrite parses a number and sends a write request to the
 * target when editing is allowed. SubSymbols holds the child rows.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Media;
using Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.TreeView.ViewModel;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using System.Diagnostics;
using Caltalix.Ucprobe.Infrastructure.Model;
using SymbolsDefinitions = Caltalix.Ucprobe.Symbols.Common.Definition.SymbolsDefinitions;
using DefinitionsStructue = Caltalix.Ucprobe.Infrastructure.Model.Definitions;


namespace Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.TreeView.Model
{
    #region Tree symbol class

    [DebuggerDisplay("Name={Name}, Value={Value}")]
    public sealed class TreeSymbol : ViewModelBase
    {

        #region Private fields

        /// <summary>
        /// The data for this symbol
        /// </summary>
        private byte[] dataValue;

        /// <summary>
        /// Bytes read from the address a pointer refers to. They are only used to show a "char *"
        /// symbol as a quoted string.
        /// </summary>
        private byte[] _dataPointedValue;
        private string _valueToWrite;
        /// <summary>
        /// Subtracted from the symbol's own address to give both Offset and SortingOffsetValue.
        /// </summary>
        private readonly long _baseMemoryAddress;

        private TreeViewModel.TreeFormat _treeValueFormat;
        private TreeViewModel.TreeFormat _treeOffsetFormat;
        
        #endregion

        #region Constructor

        public TreeSymbol(ProbeSymbol symbol, long baseMemoryAddress, TreeViewModel treeView)
        {
            _baseMemoryAddress = baseMemoryAddress;
            Symbol = symbol;
            TreeView = treeView;
            SubSymbols = new ObservableCollection<TreeSymbol>();
            TextColorBrush = Brushes.Black;
            AllowEdit = false;
            // The defaults are a decimal value, a hexadecimal offset, black text and editing
            // disabled.
            Tree_ValueFormat = TreeViewModel.TreeFormat.Decimal;
            Tree_OffsetFormat = TreeViewModel.TreeFormat.Hexadecimal;
        }
        #endregion
        #region Properties

        public ProbeSymbol Symbol { get; set; }
        public TreeViewModel TreeView { get; set; }
        public ObservableCollection<TreeSymbol> SubSymbols { get; set; } 

        public TreeViewModel.TreeFormat Tree_ValueFormat
        {
            get { return _treeValueFormat; }
            // Raising TextColorBrush as well as Value makes the bound cell re-read both, even
            // though the brush itself is not changed here.
            set
            {
                if (_treeValueFormat != value)
                {
                    _treeValueFormat = value;
                    OnPropertyChanged("TextColorBrush");
                    OnPropertyChanged("Value");
                }
            }
        }

        public TreeViewModel.TreeFormat Tree_OffsetFormat
        {
            get { return _treeOffsetFormat; }
            set
            {
                if (_treeOffsetFormat != value)
                {
                    _treeOffsetFormat = value;
                    OnPropertyChanged("Offset");
                }
            }

        }

        /// <summary>
        /// Gates WriteValueToTheTarget. While this is false, assigning ValueToWrite stores the text
        /// but sends nothing.
        /// </summary>
        public bool AllowEdit  { get; set; }

        /// <summary>
        /// The setter raises no notification, so the DataValue setter raises TextColorBrush
        /// explicitly after each change.
        /// </summary>
        public SolidColorBrush TextColorBrush { get; set; }
        
        /// <summary>
        /// This and FloatingPointNotation are read only by the float and double decimal formatting.
        /// Changing either raises nothing, so Value only refreshes when another property raises it.
        /// </summary>
        public int DecimalPlaces { get; set; }

        public TreeViewModel.Notation FloatingPointNotation { get; set; }

        public string Offset
        {
            get
            {
                string val = string.Empty;
                // Example: an address of 0x20000010 with a base of 0x20000000 gives 16, shown as
                // "16" in Decimal and "0x0010" in Hexadecimal. X4 is a minimum width, and a
                // negative long difference prints as 16 two's-complement hex digits. Octal and
                // Binary leave the result empty.
                var offset = Symbol.MemoryAddress - _baseMemoryAddress;
                switch (Tree_OffsetFormat)
                {
                    case TreeViewModel.TreeFormat.Decimal:
                        val = offset.ToString(CultureInfo.InvariantCulture);
                        break;
                    case TreeViewModel.TreeFormat.Hexadecimal:
                        val = ("0x" + (offset).ToString("X4"));
                        break;
                    case TreeViewModel.TreeFormat.Octal:
                        break;
                    case TreeViewModel.TreeFormat.Binary:
                        break;
                }
                return val;
            }
        }

        /// <summary>
        /// The numeric form of Offset, independent of the chosen format, so sorting compares
        /// numbers rather than strings.
        /// </summary>
        public long SortingOffsetValue { get { return Symbol.MemoryAddress - _baseMemoryAddress; } }

        public string DataFormatStringForOffset { get; set; }

        public string Value
        {
            // Not cached: every read reformats the current bytes with the current formats.
            get { return Get_Default_FormattedValue(Tree_ValueFormat); 
            }
        }

        public string ValueToWrite
        {
            get
            {
                return _valueToWrite;
            }
            // The write happens inside the setter, and no property-changed event is raised for
            // ValueToWrite.
            set
            {
                _valueToWrite = value;
                WriteValueToTheTarget();

            }
        }


        public Visibility EditControlsVisibility
        {
            get
            {
                // Whole structs and whole arrays hide their edit controls. Their elements, scalars
                // and pointers keep them visible.
                if (Symbol.IsStruct || Symbol.IsArray)
                {
                    if (!Symbol.IsAnArrayElement)
                    {
                        return Visibility.Collapsed;
                    }
                }
                return Visibility.Visible;
            }
        }
        public byte[] DataValue
        {
            get
            {
                return dataValue;
            }
            set
            {
                // The first assignment is shown in black. After that, bytes that differ from the
                // previous read turn red and identical bytes turn back to black. For example, [01
                // 00] then [02 00] gives red, and [02 00] again gives black. Once a value is held,
                // a null value would make SequenceEqual throw.
                if (dataValue == null)
                {
                    dataValue = value;
                    TextColorBrush = Brushes.Black;
                    OnPropertyChanged("TextColorBrush");
                    OnPropertyChanged("Value");
                }
                else
                {
                    if (!dataValue.SequenceEqual(value))
                    {
                        TextColorBrush = Brushes.Red;
                        dataValue = value;
                        OnPropertyChanged("Value");
                        OnPropertyChanged("TextColorBrush");
                    }
                    else
                    {
                        TextColorBrush = Brushes.Black;
                        OnPropertyChanged("TextColorBrush");
                    }
                }
            }
        }

        public byte[] DataPointedValue
        {
            get
            {
                return _dataPointedValue;
            }
            set
            {
                // Same change detection as DataValue, but without any color. Only Value is
                // re-raised when the bytes differ.
                if (_dataPointedValue == null)
                {
                    _dataPointedValue = value;
                    OnPropertyChanged("Value");
                }
                else
                {
                    if (!_dataPointedValue.SequenceEqual(value))
                    {
                        _dataPointedValue = value;
                        OnPropertyChanged("Value");
                    }
                }
            }
        }

        public string Name
        {
            get
            {
                if (Symbol == null)
                {
                    return string.Empty;
                }

                // Pointers show "* " plus their full path. Child symbols show their short name,
                // and root symbols show their path.
                if (Symbol.IsPointer)
                {
                    return "* " + Symbol.Path;
                }
                return Symbol.Parent != null ? Symbol.Name : Symbol.Path;
            }
        }

        public string MemoryAddress
        {
            get
            {
                if (Symbol == null)
                {
                    return string.Empty;
                }

                // Pointers show no address of their own in this column.
                if (Symbol.IsPointer) return string.Empty;
                return "0x" + Symbol.MemoryAddressInHex;
            }
        }

        public string SymbolType
        {
            get
            {
                return Symbol == null ? string.Empty : Symbol.DataType;
            }
        }
        #endregion

        #region Functions and procedures

        private string Get_Default_FormattedValue(TreeViewModel.TreeFormat format)
        {
            string result = string.Empty;
            // With no bytes read yet, the result stays empty unless the "char *" case below
            // supplies a string. Pointers are caught first, so the later branches only ever see
            // non-pointers.
            if (DataValue != null)
            {
                string mSymbolType = Symbol.DataType;
                int symbolSize = Symbol.SizeInBytes;

                if (Symbol.IsPointer)
                {
                    // The raw pointer bytes are read as an integer, printed as at least eight hex
                    // digits, and then passed through the shared memory-address formatter.
                    result = CommonTools.ByteToLongInt(DataValue, symbolSize).ToString("X8");
                    result = SymbolsDefinitions.GetCustom_MemAddress_Format(result, false);
                            
                }
                else if (!Symbol.IsStruct && !Symbol.IsArray && !Symbol.IsPointer) // simple variable
                {
                    UpdateSimple_Symbol(format, ref result, ref mSymbolType, symbolSize);
                }
                else if (!Symbol.IsStruct && Symbol.IsArray && !Symbol.IsPointer) // simple array variable
                {
                    if (Symbol.IsAnArrayElement)
                    {
                        UpdateSimple_Symbol(format, ref result, ref mSymbolType, symbolSize);
                    }
                    else
                    {
                        // char is an problematic exception where we need to check determine string datatype.
                        if (Symbol.DataType.Contains("char"))
                        {
                            var str = new StringBuilder();
                            foreach (var t in DataValue)
                            {
                                if (t == 0)
                                {
                                    break;
                                }
                                str.Append(Convert.ToChar(t));
                            }
                            result = "\"" + str + "\"";
                        } else
                        {
                            result = "<array>";
                        }

                    }
                }
                else if (Symbol.IsStruct && !Symbol.IsArray && !Symbol.IsPointer) // simple struct variable
                {
                    // Struct and array containers show placeholders; their members appear as
                    // SubSymbols rows.
                    result = "<struct>";
                }
                else if (Symbol.IsStruct && Symbol.IsArray && !Symbol.IsPointer) // simple array variable
                {
                    if (Symbol.IsAnArrayElement)
                    {
                        result = "<struct>";
                    }
                    else
                    {
                        result = "<array>";
                    }
                }
            }
            // handle the case of "const char *"
            if (DataPointedValue != null && SymbolType.Contains("char *"))
            {
                var str = CommonTools.ByteToString(DataPointedValue, DataPointedValue.Length);
                result = "\"" + str + "\"";
            }
            return result;
        }

        private void UpdateSimple_Symbol(TreeViewModel.TreeFormat format, ref string result, ref string symbolType, int symbolSize)
        {
            // The type name is normalized by trimming spaces and lowercasing. The branch order
            // matters: "signed char" is matched exactly before the "unsigned" test, "unsigned int"
            // matches "unsigned" before "int", and any name matching none of them, such as
            // "short", uses the signed-integer default.
            symbolType = symbolType.Trim(' ').ToLower();

            #region Signed char
            if (symbolType.Equals("signed char") )
            {
                if (symbolSize == 1)
                {
                    // Only a one-byte value is handled, and other sizes leave the result empty.
                    // Decimal reinterprets the byte as sbyte, so 0xFF shows "-1" in decimal and
                    // "0xFF" in hex.
                    result = format == TreeViewModel.TreeFormat.Hexadecimal ? "0x" + DataValue[0].ToString("X2") : unchecked((sbyte)DataValue[0]).ToString(CultureInfo.InvariantCulture);
                }
            }
            #endregion
            #region Unsigned char
            else if (symbolType.Equals("unsigned char") || symbolType.Equals("char"))
            {
                if (symbolType.Equals("unsigned char"))  // unsigned char displayed as number
                {
                    ulong dataValue = CommonTools.ByteToUnsignedInt(DataValue, symbolSize);
                    switch (format)
                    {
                        case TreeViewModel.TreeFormat.Decimal:
                            result = DefinitionsStructue.GetFormattedValue(DefinitionsStructue.Format.Decimal, dataValue) as string;
                            break;
                        case TreeViewModel.TreeFormat.Hexadecimal:
                            // The hex width follows the symbol size: 1 byte gives two digits, 2
                            // bytes give four, and anything else gives at least eight. A size-2
                            // value of 4660 shows "0x1234". Octal and Binary produce an empty
                            // string.
                            if (Symbol.SizeInBytes == 1)
                            {
                                result = "0x" + dataValue.ToString("X2");
                            }
                            else if(Symbol.SizeInBytes == 2)
                            {
                                result = "0x" + dataValue.ToString("X4");
                            }
                            else
                            {
                                result = "0x" + dataValue.ToString("X8");
                            }
                            break;
                        case TreeViewModel.TreeFormat.Octal:
                            result = string.Empty;
                            break;
                        case TreeViewModel.TreeFormat.Binary:
                            result = string.Empty;
                            break;
                        default:
                            break;
                    }
                }
                else // char is displayed as character
                {
                    // Only a plain "char" reaches this branch. Non-ASCII bytes decode as '?'.
                    result = Encoding.ASCII.GetString(DataValue);
                    if (symbolType.Equals("char"))
                    {
                        // CleanInput's \w also keeps underscores and Unicode letters, while spaces
                        // and '?' are removed. Byte 0x41 shows "'A'", and a space shows "''".
                        result = CleanInput(result);
                        result = "\'" + result + "\'"; // char should be quoted using single quote: ' 
                    }
                }
            }
            #endregion
            #region Unsigned
            else if (symbolType.Contains("unsigned"))
            {
                ulong dataValue = CommonTools.ByteToUnsignedInt(DataValue, symbolSize);
                switch (format)
                {
                    case TreeViewModel.TreeFormat.Decimal:
                        result = DefinitionsStructue.GetFormattedValue(DefinitionsStructue.Format.Decimal, dataValue) as string;
                        break;
                    case TreeViewModel.TreeFormat.Hexadecimal:
                        if (Symbol.SizeInBytes == 1)
                        {
                            result = "0x" + dataValue.ToString("X2");
                        }
                        else if (Symbol.SizeInBytes == 2)
                        {
                            result = "0x" + dataValue.ToString("X4");
                        }
                        else
                        {
                            result = "0x" + dataValue.ToString("X8");
                        }
                        break;
                    case TreeViewModel.TreeFormat.Octal:
                        result = string.Empty;
                        break;
                    case TreeViewModel.TreeFormat.Binary:
                        result = string.Empty;
                        break;
                    default:
                        break;
                }
            }
            #endregion
            #region Signed int
            else if(symbolType.Contains("int"))
            {
                long dataValue = CommonTools.ByteToLongInt(DataValue, symbolSize);
                switch (format)
                {
                    case TreeViewModel.TreeFormat.Decimal:
                        result = DefinitionsStructue.GetFormattedValue(DefinitionsStructue.Format.Decimal, dataValue) as string;
                        break;
                    case TreeViewModel.TreeFormat.Hexadecimal:
                        if (Symbol.SizeInBytes == 1)
                        {
                            result = "0x" + dataValue.ToString("X2");
                        }
                        else if (Symbol.SizeInBytes == 2)
                        {
                            result = "0x" + dataValue.ToString("X4");
                        }
                        else
                        {
                            result = "0x" + dataValue.ToString("X8");
                        }
                        break;
                    case TreeViewModel.TreeFormat.Octal:
                        result = string.Empty;
                        break;
                    case TreeViewModel.TreeFormat.Binary:
                        result = string.Empty;
                        break;
                    default:
                        break;
                }
            }
            #endregion
            #region Signed float
            else if(symbolType.Contains("float"))
            {
                // Decimal output depends on FloatingPointNotation. In hex, the raw bytes are
                // printed as an unsigned integer, which is the stored bit pattern and not the
                // numeric value.
                var dataValue = CommonTools.ByteToDouble(DataValue, symbolSize);
                switch (format)
                {
                    case TreeViewModel.TreeFormat.Decimal:
                        switch (FloatingPointNotation)
                        {
                            case TreeViewModel.Notation.Numeric:
                                {
                                    string floatingPointFormatSpecifier = string.Format("F{0}", DecimalPlaces);
                                    result = dataValue.ToString(floatingPointFormatSpecifier);

                                    // With DecimalPlaces 2, the padded pattern becomes
                                    // "{0:#,###,###,###0.00}", which adds group separators to the
                                    // already rounded F2 text.
                                    var format2 = "{0:#,###,###,###0" + ".";

                                    result = DefinitionsStructue.GetFormattedDoubleValue(format2.PadRight(format2.Length + DecimalPlaces, '0') + "}", result).ToString();
                                    break;
                                }
                            case TreeViewModel.Notation.Scientific: // exponentional
                                {
                                    // With DecimalPlaces 3, 1500 formats as "1.500E+003". The
                                    // standard E specifier always writes at least three exponent
                                    // digits.
                                    string floatingPointFormatSpecifier = string.Format("E{0}", DecimalPlaces);
                                    string scientificFormat = "{0:" + floatingPointFormatSpecifier + "}";
                                    result = string.Format(scientificFormat, dataValue);
                                    break;
                                }
                            case TreeViewModel.Notation.Engineering:
                                // String.Format asks the provider for ICustomFormatter, gets the
                                // EngineeringFormatProvider, and its Format produces text such as
                                // "1.50E+03".
                                var customFormatter = new EngineeringFormatProvider { DecimalPlaces = DecimalPlaces };
                                result = String.Format(customFormatter, "{0}", dataValue);
                                break;
                            default:
                                break;
                        }
                        break;
                    case TreeViewModel.TreeFormat.Hexadecimal:
                        if (Symbol.SizeInBytes == 1)
                        {
                            result = "0x" + CommonTools.ByteToUnsignedInt(DataValue, symbolSize).ToString("X2");
                        }
                        else if (Symbol.SizeInBytes == 2)
                        {
                            result = "0x" + CommonTools.ByteToUnsignedInt(DataValue, symbolSize).ToString("X4");
                        }
                        else
                        {
                            result = "0x" + CommonTools.ByteToUnsignedInt(DataValue, symbolSize).ToString("X8");
                        }
                        break;
                    case TreeViewModel.TreeFormat.Octal:
                        result = string.Empty;
                        break;
                    case TreeViewModel.TreeFormat.Binary:
                        result = string.Empty;
                        break;
                    default:
                        break;
                }
            }
            #endregion
            #region Signed double
            else if(symbolType.Contains("double"))
            {
                // Same logic as the float branch; only the type-name match differs.
                var dataValue = CommonTools.ByteToDouble(DataValue, symbolSize);
                switch (format)
                {
                    case TreeViewModel.TreeFormat.Decimal:
                        switch (FloatingPointNotation)
                        {
                            case TreeViewModel.Notation.Numeric:
                                {
                                    string floatingPointFormatSpecifier = string.Format("F{0}", DecimalPlaces);
                                    result = dataValue.ToString(floatingPointFormatSpecifier);
                                    var format2 = "{0:#,###,###,###0" + ".";

                                    result = DefinitionsStructue.GetFormattedDoubleValue(format2.PadRight(format2.Length + DecimalPlaces, '0') + "}", result).ToString();
                                    break;
                                }
                            case TreeViewModel.Notation.Scientific:
                                {
                                    string floatingPointFormatSpecifier = string.Format("E{0}", DecimalPlaces);
                                    string scientificFormat = "{0:" + floatingPointFormatSpecifier + "}";
                                    result = String.Format(scientificFormat, dataValue);
                                    break;
                                }
                            case TreeViewModel.Notation.Engineering:
                                var customFormatter = new EngineeringFormatProvider { DecimalPlaces = DecimalPlaces };
                                result = String.Format(customFormatter, "{0}", dataValue);
                                break;
                            default:
                                break;
                        }
                        break;
                    case TreeViewModel.TreeFormat.Hexadecimal:
                        if (Symbol.SizeInBytes == 1)
                        {
                            result = "0x" + CommonTools.ByteToUnsignedInt(DataValue, symbolSize).ToString("X2");
                        }
                        else if (Symbol.SizeInBytes == 2)
                        {
                            result = "0x" + CommonTools.ByteToUnsignedInt(DataValue, symbolSize).ToString("X4");
                        }
                        else
                        {
                            result = "0x" + CommonTools.ByteToUnsignedInt(DataValue, symbolSize).ToString("X8");
                        }
                        break;
                    case TreeViewModel.TreeFormat.Octal:
                        result = string.Empty;
                        break;
                    case TreeViewModel.TreeFormat.Binary:
                        result = string.Empty;
                        break;
                    default:
                        break;
                }
            }
            #endregion
            #region Default
            else
            {
                // Fallback for types not matched above. The bytes are read as a signed integer and
                // formatted like the "int" branch.
                var dataValue = CommonTools.ByteToLongInt(DataValue, symbolSize);
                switch (format)
                {
                    case TreeViewModel.TreeFormat.Decimal:
                        result = DefinitionsStructue.GetFormattedValue(DefinitionsStructue.Format.Decimal, dataValue) as string;
                        break;
                    case TreeViewModel.TreeFormat.Hexadecimal:
                        if (Symbol.SizeInBytes == 1)
                        {
                            result = "0x" + dataValue.ToString("X2");
                        }
                        else if (Symbol.SizeInBytes == 2)
                        {
                            result = "0x" + dataValue.ToString("X4");
                        }
                        else
                        {
                            result = "0x" + dataValue.ToString("X8");
                        }
                        break;
                    case TreeViewModel.TreeFormat.Octal:
                        result = string.Empty;
                        break;
                    case TreeViewModel.TreeFormat.Binary:
                        result = string.Empty;
                        break;
                    default:
                        break;
                }
            }
            #endregion
        }

        private void WriteValueToTheTarget()
        {
            double val;
            if (AllowEdit)
            {

                // Parsing uses the current culture. Text that does not parse as a double is
                // ignored without any message.
                if (double.TryParse(ValueToWrite, out val))
                {
                    // The number is converted to bytes according to the symbol's type. They are
                    // sent as a write request tagged with the screen id of the tree control's
                    // node.
                    var byteValue = DefinitionsStructue.GetByteInformation(Symbol, val);
                    Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser.SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(Symbol, TreeView, TreeView.ControlModel.GetNode().ScreenId, Caltalix.Ucprobe.Common.Definitions.TargetTaskType.TaskType.Write, 0, byteValue, false, false, true);  
                    }


            }
        }

        /// <summary>
        ///     Function removes all nonalphanumeric characters exept @ - and .
        /// </summary>
        /// <param name="strIn"></param>
        /// <returns></returns>
        private string CleanInput(string strIn)
        {
            // Replace invalid characters with empty strings.
            return Regex.Replace(strIn, @"[^\w\.@-]", "");
        }
        #endregion
    }
    #endregion
}
