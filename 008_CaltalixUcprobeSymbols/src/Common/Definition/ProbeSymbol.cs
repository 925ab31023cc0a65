using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using Caltalix.Ucprobe.Common;
using Caltalix.Ucprobe.Common.Definitions;
using Caltalix.Ucprobe.Common.Settings;
using System.Globalization;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using Caltalix.Ucprobe.Symbols.Resources;
using Caltalix.Ucprobe.Common.Dialogs.Resources;
using System.Xml.Linq;
using System.IO;
using Caltalix.Ucprobe.Symbols.Common.Definition.Auxiliary;

namespace Caltalix.Ucprobe.Symbols.Common.Definition
{
    /// <summary>
    /// Symbol Object to manage
    /// </summary>
    [DebuggerDisplay("DisplayName = {DisplayName},MemoryAddressInHex={MemoryAddressInHex}")]
    [CLSCompliant(false)]
    public sealed class ProbeSymbol : ICloneable, INotifyPropertyChanged
    {

        private string _path;
        private uint _memoryAddress;
        private byte[] _writableValue;
        private bool _hasFileChanged;
        private bool _isCustomSymbol;

        /// <summary>
        /// Default Constructor
        /// </summary>
        /// <param name="type"></param>
        public ProbeSymbol(SymbolsDefinitions.SymbolType type = SymbolsDefinitions.SymbolType.TargetSymbol)
        {
            //Set Default Properties
            InitProperties();
            SymbolInternalType = type;
        }

        /// <summary>
        /// Simple Constructor
        /// </summary>
        /// <param name="sizeInBytes">Variable size</param>
        /// <param name="memoryAddressInHex">Memory address as String</param>
        /// <param name="dataType">Datatype</param>
        /// <param name="type">Symbol Type</param>
        /// <param name="isArrayType">Specifies if the variable is an array or not</param>
        public ProbeSymbol(int sizeInBytes, string memoryAddressInHex, string dataType, SymbolsDefinitions.SymbolType type, bool isArrayType = false)
        {
            InitProperties();
            SizeInBytes = sizeInBytes;
            MemoryAddressInHex = memoryAddressInHex;
            DataType = dataType;
            IsArray = isArrayType;
            SymbolInternalType = type;
        }

        /// <summary>
        /// Create Probe Symbol from Symbol Elem Object
        /// </summary>
        /// <param name="value">Loaded Symbol Elem</param>
        /// <param name="filePath">Local symbol file path</param>
        /// <param name="type">Symbol type</param>
        /// <param name="all_Symbols">Common Collection to add all top structure and array symbols to eliminate loop functions.</param>
        /// <param name="isAddingSymbolParents">Specifies if symbol is being added as a parent to another</param>
        /// <param name="pointedOffset">Address offset from pointed location in memory</param>

        public ProbeSymbol(ISymbolElem value, string filePath, string parentCompileUnit, SymbolsDefinitions.SymbolType type, Dictionary<string, ProbeSymbol> all_Symbols, bool isAddingSymbolParents = false, uint pointedOffset = 0)
        {
            //Get Basic Symbol Properties
            InitProperties();
            Func<string, string> EmptyStringFunc = s => string.IsNullOrWhiteSpace(s) ? "N/A" : s.Trim();

            //Set Properties
            Name = EmptyStringFunc(value.Name);
            SizeInBytes = value.Size;
            MemoryAddressInHex = value.MemoryAddress;
            DataType = EmptyStringFunc(value.DataType);
            Path = EmptyStringFunc(value.Path);
            // The symbol element's BitEnd goes into Mask_Start_Bit and its BitStart into
            // Mask_End_Bit, so the two names run in opposite directions. Masking is enabled only
            // when BitStart is present; a missing BitEnd falls back to 0.
            Mask_Start_Bit = value.BitEnd ?? 0;
            Mask_End_Bit = value.BitStart ?? 0;
            Mask_Enabled = value.BitStart != null;
            FilePath = filePath;
            CompileUnit_Path = parentCompileUnit;
            SymbolInternalType = type;
            IsArray = value.IsArrayType;
            IsPointer = value.IsPointer;
            IsStruct = value.IsStruct;
            Structure_Member_Offset = pointedOffset;

            //Add Bitfield information to Name and datatype
            if (Mask_Enabled)
            {
                string mStart = value.BitStart.ToString();
                string mEnd = value.BitEnd.ToString();

                // This appends the range in "[BitEnd...BitStart]" order. For example, BitStart 3
                // and BitEnd 5 turn "uint32_t" into "uint32_t [5...3]". DisplayName prints its own
                // suffix from the Mask_* fields instead.
                DataType = DataType + " [" + mEnd + "..." + mStart + "]";
            }

            //Add array definition 
            if (IsArray)
            {
                ArrayDimensions = new List<int>();
                ArrayDimensions.Add(value.Count);
            }

            //Add top level structures and arrays to common collection
            if (!all_Symbols.ContainsKey(this.Path))
            {
                all_Symbols.Add(this.Path, this);
            }

            //Get struct info for pointer if parent is same type
            if (value.ContainsParentOfSameType && IsPointer)
            {
                IsStruct = value.Parent.IsStruct;
                PointedSize = value.Parent.Size;
            }

            //Recursive Symbol Member adding Structure or Array if member is tree
            if (value.Children.Any())
            {
                // Children become SubSymbols only for symbols that are neither arrays nor
                // pointers. Array elements are not expanded here. For a struct pointer, only the
                // pointed size is taken from the children.
                if (!IsArray && !IsPointer)
                {
                    SubSymbols = new List<ProbeSymbol>();
                    foreach (SymbolElem symbol in value.Children)
                    {
                        // The recursion always passes isAddingSymbolParents as false and leaves
                        // pointedOffset at 0, so child symbols get no structure member offset from
                        // this constructor.
                        SubSymbols.Add(new ProbeSymbol(symbol, filePath, parentCompileUnit, type, all_Symbols, false));
                    }
                }
                else if (IsStruct && IsPointer)
                {
                    //Update actual Size of struct deference
                    PointedSize = value.PointedSize;
                }
            }
        }

       
        /// <summary>
        /// Combine Device_Id and Processor Id property values and get as ushort for DEVICE_PROCESSOR_ID
        /// value needed for SPM selection
        /// </summary>
        /// <returns>Device Processor Id combined as UInt as DEVICE_PROCESSOR_ID</returns>
        public ushort Get_Core_Id()
        {
            uint device = Convert.ToUInt32(this.Device_Id);
            uint processor = Convert.ToUInt32(this.Processor_Id);

            // Each id is formatted as at least two hex digits and the two are concatenated. For
            // example, device 1 and processor 2 give "0x0102", which is 258.
            string dVal = device.ToString("X2");
            string pVal = processor.ToString("X2");

            string valueAsHex = "0x" + dVal + pVal;

            try
            {
                // Convert.ToUInt16 with base 16 accepts the "0x" prefix. A value wider than 16
                // bits overflows, and the catch turns that into 0.
                return Convert.ToUInt16(valueAsHex, 16);
            }
            catch { }

            return 0;
               
        }

       

        /// <summary>
        /// Specifies if the Host has the current file
        /// </summary>
        public bool HasFileChanged
        {
            get
            {
                return _hasFileChanged;
            }
            set
            {

                _hasFileChanged = value;
                OnPropertyChanged("HasFileChanged");
            }
        }

        /// <summary>
        /// Date time shows last modified on symbol file host
        /// </summary>
        public DateTime LastModifiedOn
        {
            get;
            set;
        }

        /// <summary>
        /// Symbol Tool Tip
        /// Calculated
        /// </summary>
        public string SymbolLocationToolTip
        {
            get
            {
                return GetLocationTooltip();
            }
        }


        /// <summary>
        /// Symbol Internal Type (Symbol/ Broker) 
        /// </summary>
        public SymbolsDefinitions.SymbolType SymbolInternalType { get; set; }

        /// <summary>
        /// Tree View Node Content Value for Symbol Viewer
        /// </summary>
        public Object NodeContent { get; set; }
        /// <summary>
        /// Sets node to be expanded or collapsed
        /// </summary>
        public bool IsLoaded { get; set; }

        /// <summary>
        /// Context Menu tooltip to indicate remove action
        /// </summary>
        public string RemoveSymbolTooltip
        {
            get;
            set;
        }

        /// <summary>
        /// Reference to host communication type
        /// </summary>
        public SettingsType SelectedInterface
        {
            get { return _selectedInterface; }
            set
            {

                _selectedInterface = value;
                Set_SelectedInterface_Value();
            }
        }

        /// <summary>
        /// Holds Processor Id Value
        /// </summary>
        public CCES_Processor_Id Processor_Id
        {
            get { return _processor_Id; }
            set
            {
                //Take Current Processor Value
                CCES_Processor_Id oldValue = _processor_Id;

                _processor_Id = value;
                // The new value is pushed to every SubSymbol and StructureMember recursively
                // before the root-change callback fires.
                Set_Processor_Id_Value();

                //Call on root properties changed
                if (this.OnRootPropertiesChanged != null && oldValue != _processor_Id)
                {
                    // The device id is passed as both its old and new value because only the
                    // processor changed. Subscribers can tell which id changed by comparing each
                    // pair.
                    this.OnRootPropertiesChanged(oldValue,_processor_Id, this.Device_Id, this.Device_Id, this);
                }

                //Update Path with new Property Value
                if (this.IsSymbolFile)
                {
                    OnPropertyChanged("Processor_Id");
                    OnPropertyChanged("Path");
                    OnPropertyChanged("Device_Id");
                }

            }
        }

        /// <summary>
        /// Holds Device Id Value
        /// </summary>
        public CCES_Device_Id Device_Id
        {

            get { return _device_Id; }
            set
            {
                try
                {
                    //Take Current Processor Value
                    CCES_Device_Id oldValue = _device_Id;

                    _device_Id = value;
                    // Child symbols are updated recursively first. Any exception raised by
                    // propagation or by the callback is swallowed, so a failed update leaves the
                    // value assigned but may skip the notifications.
                    Set_Device_Id_Value();

                    //Call on root properties changed
                    if (this.OnRootPropertiesChanged != null && oldValue != _device_Id)
                    {
                        this.OnRootPropertiesChanged(this.Processor_Id,this.Processor_Id, oldValue, _device_Id, this);
                    }

                    //Update Path with new Property Value
                    if (this.IsSymbolFile)
                    {
                        OnPropertyChanged("Processor_Id");
                        OnPropertyChanged("Path");
                        OnPropertyChanged("Device_Id");
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Specifies if the Processor is changable
        /// based on device capabilities
        /// </summary>
        public bool Is_Processor_Selection_Enabled
        {

            get
            {
                // Processor selection is reported as enabled only for target symbols, whatever the
                // stored flag says. Cloud symbols always read false.
                return _is_Processor_Selection_Enabled && SymbolInternalType == SymbolsDefinitions.SymbolType.TargetSymbol;
            }
            set
            {
                _is_Processor_Selection_Enabled = value;
                Set_Processor_Selection_Enabled_Value();
                OnPropertyChanged("Is_Processor_Selection_Enabled");
            }


        }

        public bool IsCustomSymbol
        {
            get { return _isCustomSymbol; }
            set
            {
                _isCustomSymbol = value;
                Set_IsCustomSymbol_Value();
            }
        }
        

        /// <summary>
        /// Symbol Name
        /// </summary>
        public string CustomSymbolName
        {
            get;
            set;
        }

        /// <summary>
        /// Specifies if is valid for configuration
        /// </summary>
        private bool ThrowOnInvalidPropertyName
        {
            get;
            set;
        }

      

        /// <summary>
        /// Name of the variable or symbol
        /// </summary>
        public string Name
        {
            get;
            set;
        }

       
        /// <summary>
        /// Specifies if variable is a read only option
        /// </summary>
        public bool IsReadOnly
        {
            get;
            set;
        }

        /// <summary>
        /// Specifies if the symbol has enough information
        /// for computing address, memory size and value
        /// </summary>
        public bool IsValid
        {
            get
            {
                // DataType must be non-null here. The constructors set it to "N/A" through
                // InitProperties, so a symbol counts as valid only once a real type and a positive
                // size are set.
                return !this.DataType.Equals("N/A") && SizeInBytes > 0;
            }
        }

     
        /// <summary>
        /// Current Active Group name to be associated to Symbol
        /// </summary>
        public string ActiveGroup { get; set; }

        /// <summary>
        /// Writable variable value as a byte array
        /// </summary>
        public byte[] WritableValue
        {
            get
            {
                return _writableValue;
            }
            set
            {
                _writableValue = value;
                //If Value as Array then Size is the size of one element
                if (!IsArray)
                {
                    if (value != null)
                    {
                        // For a non-array symbol, SizeInBytes follows the byte length of the
                        // buffer, and a null buffer resets the size to 0.
                        int length = value.GetLength(0);
                        SizeInBytes = length;
                    }
                    else
                    {
                        SizeInBytes = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Dummy / Unknown Symbol which is added due to symbol file could not been loaded. 
        /// This symbol will be used to load symbol file on selecting Add button.
        /// </summary>
        public bool IsDummy { get; set; }

        /// <summary>
        /// Holds the memory address of a Symbol as Int
        /// Used to set a desired address for a custom variable where the address is
        /// specified by user
        /// </summary>
        public uint TempMemoryAddressAsInt { get; set; }

        /// <summary>
        /// Gets a reference to Task type
        /// </summary>
        public TargetTaskType.TaskType Task { get; set; }

       

        /// <summary>
        /// Holds the symbol original name when users changes the name of symbol
        /// (i.e. Alias Font Name to : Changed Alias Font Name)
        /// </summary>
        public string OriginalPath { get; set; }

        /// <summary>
        /// Indicates symbol is checked and ready to be added
        /// </summary>
        public bool IsChecked { get; set; }
     
        /// <summary>
        /// Returns Symbol Image Icon as Bitmap
        /// </summary>
        public BitmapSource SymbolImageLarge
        {
            get
            {
                if (this.SymbolInternalType == SymbolsDefinitions.SymbolType.CDFSymbol)
                {
                    return ResourceLocator.GetBitmapSource(SymbolsResources.Cloud_Blue_48);
                }
                else
                {
                    return ResourceLocator.GetBitmapSource(SymbolsResources.Chip_48);
                }
            }
        }

        /// <summary>
        /// Returns Symbol Image Icon as Bitmap
        /// </summary>
        public BitmapSource SymbolImage
        {
            get
            {
                if (this.SymbolInternalType == SymbolsDefinitions.SymbolType.CDFSymbol)
                {
                    return ResourceLocator.GetBitmapSource(SymbolsResources.Cloud_Blue_16);
                }
                else
                {
                    return ResourceLocator.GetBitmapSource(SymbolsResources.Chip_16);
                }
            }
        }

        public static BitmapSource RemoveSymbolImage
        {
            get
            {
                return ResourceLocator.GetBitmapSource(SymbolsResources.SB_SymbolFileRemove);
            }
        }

        /// <summary>
        /// Gets or sets Raw Data Type
        /// i.e. int, char, uint, void, Enum.. etc.
        /// </summary>
        public string DataType
        {
            get
            {
                // An array element returns Base_DataType when it is set, so an element of
                // "int[10]" can be shown as "int". Without a base type the stored type is used,
                // with null normalised to an empty string.
                if (this.IsArray)
                {
                    if (!this.IsAnArrayElement)
                    {
                        return this._dataType;
                    }
                    else if (!string.IsNullOrEmpty(this.Base_DataType))
                    {
                        return this.Base_DataType;
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(this._dataType))
                        {
                            this._dataType = string.Empty;
                        }

                        return this._dataType;
                    }
                }
                else
                {
                    return this._dataType;
                }
            }
            set
            {
                this._dataType = value;
            }
        }

        public string UserDefinedType
        {
            get
            {
                if (this.IsArray)
                {
                    if (!this.IsAnArrayElement)
                    {
                        return this._userDefinedType;
                    }
                    else
                    {
                        return this.Base_UserDefinedType;
                    }
                }
                else
                {
                    return this._userDefinedType;
                }
            }
            set
            {
                this._userDefinedType = value;
            }
        }

       
        /// <summary>
        /// Gets base type if element is array
        /// </summary>
        public string Base_DataType
        {
            get;
            set;
        }


        public string Base_UserDefinedType
        {
            get;
            set;
        }
      
        /// <summary>
        /// Datatype encoding enum
        /// </summary>
        public DataType_Encoding Encoding
        {
            get;
            set;
        }
      
        /// <summary>
        /// Gets or sets memory address of a variable expressed by Hex String value
        /// </summary>
        public string MemoryAddressInHex
        {
            get
            {
                // An array element reports the computed address of the selected element, not the
                // base address of the array.
                if (this.IsArray)
                {
                    if (!IsAnArrayElement)
                    {
                        return _memoryAddressInHex;
                    }
                    else
                    {
                        return this.ArrayElement_MemoryAddressInHex;
                    }
                }
                else
                {
                    return _memoryAddressInHex;
                }
            }

            set { _memoryAddressInHex = value; }
        }

        /// <summary>
        /// Converts the MemoryAddressInHex String Field as UInt
        /// If Memory Address is N/A then the address value will be set as 0,
        /// </summary>
        public uint MemoryAddress
        {
            get
            {
                // Every read re-parses the hex string, so _memoryAddress is only a cache of the
                // last read. A value that is not valid hex, or is "N/A", reads as 0.
                uint memoryAsInt = GetMemoryAddress(this.MemoryAddressInHex);
                _memoryAddress = memoryAsInt;
                return _memoryAddress;
            }

            set
            {
                _memoryAddress = value;
                // The hex string is written without a "0x" prefix, which is the form
                // GetMemoryAddress and DisplayMemoryAddress expect.
                this.MemoryAddressInHex = value.ToString("X");
            }
        }

       
        /// <summary>
        /// Gets Memory Address to Display in Grid
        /// </summary>
        public string DisplayMemoryAddress
        {
            get
            {
                if (string.IsNullOrEmpty(MemoryAddressInHex))
                {
                    return "N/A";
                }
                else if (MemoryAddressInHex.Contains("N"))
                {
                    return MemoryAddressInHex;
                }
                else
                {
                    return "0x" + MemoryAddressInHex;
                }
            }
        }


        /// <summary>
        /// Holds the actual compiled size of the variable
        /// </summary>
        public int SizeInBytes
        {
            get;
            set;
        }

        /// <summary>
        /// This is same as SizeInBytes however size will be calculated for array and array index combined
        /// </summary>
        public int SizeInBytes2
        {
            get
            {
                if (this.IsArray)
                {
                    if (!IsAnArrayElement)
                    {
                        // A whole array reports element size times the element count. For example,
                        // 4 bytes × [10,3] gives 4 × 30 = 120.
                        return this.SizeInBytes * this.GetArrayTotalLength();
                    }
                    else
                    {
                        return this.SizeInBytes;
                    }
                }
                else if (SizeInBytes <= 0 && SubSymbols != null)
                {
                    return SubSymbols.Sum(x => x.SizeInBytes2);
                }
                else
                {
                    return this.SizeInBytes;
                }
            }
        }

        public int Bit_Size
        {
            get;
            set;
        }

        public int Bit_Offset
        {
            get;
            set;
        }

        /// <summary>
        /// Data Bit Offset value from CSV, Excel, DWARF
        /// </summary>
        public int Data_Bit_Offset
        {
            get;
            set;
        }
        

        /// <summary>
        /// Specifies if the symbol is a BitField.
        /// </summary>
        public bool IsBitField
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the memory space that takes by the symbol,filtering the sizes outside the memory area
        /// </summary>
        public int SizeInBytesFiltered
        {
            get
            {
                int size;
                if (this.IsArray)
                {
                    // GetArrayTotalLength returns 0 when there are no dimensions, so an array
                    // without dimensions counts as size 0 and is filtered out below.
                    size = this.SizeInBytes*this.GetArrayTotalLength();
                }
                else if (SizeInBytes <= 0 && SubSymbols != null)
                {
                    // The StructureMembers are preferred over the SubSymbols when they are loaded.
                    // Either way the sum is returned directly, so the range clamping below applies
                    // per member only.
                    if (this.IsStruct && this.StructureMembers != null)
                    {
                        return StructureMembers.Sum(x => x.SizeInBytesFiltered);
                    }
                    else
                    {
                        return SubSymbols.Sum(x => x.SizeInBytesFiltered);
                    }
                }

                else
                {
                    size = this.SizeInBytes;
                }
                // The values are widened to long so that start + size - 1 cannot overflow uint
                // near the top of the address space.
                long start = this.MemoryAddress;
                long end = start + size - 1;
                // The symbol's byte range [start, end] is clipped to [MinAddress, MaxAddress]. A
                // range that lies entirely outside counts as 0.
                if (end<SymbolsDefinitions.MinAddress || start>SymbolsDefinitions.MaxAddress)
                {
                    return 0;
                }
                if (start < SymbolsDefinitions.MinAddress)
                {
                    start = SymbolsDefinitions.MinAddress;
                }
                if (end>SymbolsDefinitions.MaxAddress)
                {
                    end = SymbolsDefinitions.MaxAddress;
                }
                // A size of 0 makes end = start - 1, and this check then returns 0.
                if (end<start)
                {
                    return 0;
                }
                // The count is inclusive. For example, start 0x100 and end 0x103 give 4 bytes.
                return (int)(end - start)+1;
            }
        }

        public bool Mask_Configuration_Allowed
        {
            get
            {
                // Masking is offered only when the effective size is exactly 1, 2, 4 or 8 bytes
                // and the symbol is not an excluded kind; see Mask_SizeInBits.
                return Mask_SizeInBits != Variable_Size.NA;
            }
        }

        private bool Check_ValidTypes_ForMasking()
        {
            bool allow_Masking = false;

            if (IsArray)
            {
                allow_Masking = (IsArray && (Add_ElementIx));
            }

            return allow_Masking;
        }

        /// <summary>
        /// Specifies if the masking configuration is enabled
        /// </summary>
        public bool Mask_Enabled
        {
            get { return _mask_Enabled; }
            set
            {
                _mask_Enabled = value;
                OnPropertyChanged("DisplayName");
            }
        }

        public bool Masking_Options_Enabled
        {
            get
            {
                // A cloud symbol whose mask is already enabled has its masking options locked.
                if (this.SymbolInternalType == SymbolsDefinitions.SymbolType.CDFSymbol && this.Mask_Enabled == true)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }


        /// <summary>
        /// Gets or sets the Mask Start Bit location (Right to Left)
        /// </summary>
        public int Mask_Start_Bit
        {
            get { return _mask_Start_Bit; }
            set
            {
                _mask_Start_Bit = value;

                if (this.Mask_Enabled)
                {
                    this.OnPropertyChanged("DisplayName");
                }
            }
        }

        /// <summary>
        /// Gets or sets the Mask End Bit location (Right to Left)
        /// </summary>
        public int Mask_End_Bit
        {
            get { return _mask_End_Bit; }
            set
            {
                _mask_End_Bit = value;
                if (this.Mask_Enabled)
                {
                    this.OnPropertyChanged("DisplayName");
                }
            }
        }

        /// <summary>
        /// Gets size of variable in Bits (if variable defined Bit Size and the variable datatype has Bit Size in masking option is enabled
        /// i.e. enum has no Bit Size value)
        /// </summary>
        public Variable_Size Mask_SizeInBits
        {
            get
            {
                // Containers, enums, bitfields, symbol files, compile units and whole arrays
                // cannot be masked. A register is the exception and can be masked even when one of
                // those flags is set.
                if ((IsArray && !IsAnArrayElement) || IsPointer || IsStruct ||
                IsSymbolFile || IsCompileUnit || IsEnum || (IsBitField))
                {
                    if (!IsRegister)
                    {
                        return Variable_Size.NA;
                    }
                }

                Variable_Size size = Variable_Size.NA;

                // SizeInBytes2 is used so that an array element is measured by its element size.
                // Any size other than 1, 2, 4 or 8 bytes leaves the result at NA.
                switch (this.SizeInBytes2)
                {
                    case (1):
                        size = Variable_Size.Bits_8;
                        break;
                    case (4):
                        size = Variable_Size.Bits_32;
                        break;
                    case (8):
                        size = Variable_Size.Bits_64;
                        break;
                    case (2):
                        size = Variable_Size.Bits_16;
                        break;

                }

                return size;
            }
        }

        /// <summary>
        /// Gets or sets its ArrayConfigured
        /// </summary>
        public bool ArrayConfigured
        {
            get;
            set;
        }


        /// <summary>
        /// Specifies if symbol is an array
        /// </summary>
        public bool IsArray
        {
            get;
            set;
        }

        public bool IsAnArrayElement
        {
            get;
            set;
        }

        /// <summary>
        /// Gets multi dimensional array element position. Comma separated by index of each element.  
        /// For an array where the dimensions are [2,3,4]
        /// For element [0,1,0] result would be : 0,1,0
        /// Calculated dynamically.
        /// </summary>
        public string ElementIndex
        {
            get
            {
                if (IsArray && this.ArrayDimensions != null && this.ArraySelectedIndexes != null)
                    return string.Join<int>(",", ArraySelectedIndexes);

                //Defaults first element
                return "0";
            }
        }


        /// <summary>
        /// Specifies if symbol is multi-dimensional array type.
        /// </summary>
        public bool IsMultiDimensionalArray
        {
            get
            {
                if (this.ArrayDimensions != null && this.ArrayDimensions.Count > 1)
                    return true;
                else return false;
            }
        }

        /// <summary>
        /// Gets total length of the array items.
        /// </summary>
        public int ArrayLength
        {
            get
            {
                return GetArrayTotalLength();
            }
        }

        /// <summary>
        /// Gets or sets array dimensions if variable is a multi-dimensional array.
        /// </summary>
        public List<int> ArrayDimensions
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the current indexer values for each dimension in multi-dimensional array
        /// </summary>
        public List<int> ArraySelectedIndexes
        {
            get;
            set;
        }

        /// <summary>
        /// Add Full Array As Grid Item
        /// </summary>
        public bool Add_FullArray
        {
            get { return _add_FullArray; }

            set
            {
                _add_FullArray = value;
                // Switching to the full array clears the element selection and any mask, because a
                // mask applies only to a single element.
                if (_add_FullArray == true)
                {
                    this.Mask_Enabled = false;
                    this.IsAnArrayElement = false;
                    // The end bit is assigned first and the start bit then takes its value, so
                    // both become 0.
                    this.Mask_Start_Bit = this.Mask_End_Bit = 0;
                }

                OnConfigurationChanged();
                OnPropertyChanged("Mask_Configuration_Allowed");
            }
        }


        private void Blank_SelectedIndexes()
        {
            //Reset Indexers to Default
            if (ArraySelectedIndexes != null)
            {
                for (int i = 0; i < ArraySelectedIndexes.Count; i++)
                {
                    ArraySelectedIndexes[i] = 0;
                }
            }
        }

        /// <summary>
        /// Specifies if desired index of array element should be added to the grid
        /// </summary>
        public bool Add_ElementIx
        {
            get { return _add_ElementIx; }
            set
            {
                _add_ElementIx = value;

                //Updates Flag
                if (_add_ElementIx == true)
                {
                    // Setting this to false does not clear IsAnArrayElement. The caller is
                    // responsible for that, as SetArrayProperties does.
                    this.IsAnArrayElement = true;
                }

                //Update Element Index
                OnConfigurationChanged();
                OnPropertyChanged("Mask_Configuration_Allowed");
            }
        }


        /// <summary>
        /// Gets calculated address as a Hex string
        /// </summary>
        public string ArrayElement_MemoryAddressInHex
        {
            get
            {
                if (this.IsAnArrayElement)
                {
                    return Calc_ArrElement_MemAddress();
                }
                else
                {
                    return "0x0";
                }
            }
        }

        private string Calc_ArrElement_MemAddress()
        {
            //Gets the memory address of a element
            if (ArrayDimensions != null && ArraySelectedIndexes != null && ArrayDimensions.Count == ArraySelectedIndexes.Count)
            {

                int dimCount = ArrayDimensions.Count;

                //Calculate position for element
                //******************************
                //Global position for element
                int pos = 0;
                // This builds the row-major linear index: each index is multiplied by the product
                // of all the dimensions after it. For example, dims [2,3,4] and indexes [0,1,2]
                // give 0·12 + 1·4 + 2 = 6.
                for (int i = 0; i < dimCount; i++)
                {
                    //Get Selected Index for Dimension
                    int c = ArraySelectedIndexes[i];

                    //Calculate product of dimension length for other dimensions (following)
                    int l = 1;

                    for (int j = i + 1; j < dimCount; j++)
                    {
                        l *= ArrayDimensions[j];
                    }

                    pos = pos + c * l;
                }

                //Multiply by variable size to possition element in different byte position
                //For first element position is zero
                pos = pos * SizeInBytes2;

                //Calculate Memory Address of element with size
                uint offsetAddress = Convert.ToUInt32(GetMemoryAddress(_memoryAddressInHex) + pos);

                //Return Calculated and blank the remaining offsets for appended types
                return offsetAddress.ToString("X");
            }
            else
            {
                return _memoryAddressInHex;
            }

        }

        /// <summary>
        /// Specifies if variable is type struct 
        /// </summary>
        public bool IsStruct
        {
            get;
            set;
        }

        /// <summary>
        /// Specifies if variable is a struct member
        /// </summary>
        public bool IsStructureMember
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the ProbeSymbol collection of members
        /// received from executable data loaded with a debug parser
        /// </summary>
        public List<ProbeSymbol> StructureMembers
        {
            get;
            set;
        }

        /// <summary>
        /// Gets a reference to current selected structure member
        /// From Parent Symbol
        /// </summary>
        public ProbeSymbol SelectedStructureMember { get; set; }

        /// <summary>
        /// Specifies if the Offset is a structure member
        /// </summary>
        public uint Structure_Member_Offset
        {
            get;
            set;
        }

        /// <summary>
        /// Add Full Structure
        /// </summary>
        public bool Add_FullStructure
        {
            get { return _addFullStructure; }
            set
            {
                _addFullStructure = value;
            }
        }

        /// <summary>
        /// Add Parent Structure for a symbol that was designated as a structure member.
        /// </summary>
        public bool Add_StructureMember
        {
            get { return _addStructureMember; }
            set
            {
                _addStructureMember = value;
            }
        }


        /// <summary>
        /// Gets or sets the Parent Symbol if current symbol is a member of symbol
        /// Used to calculate memory address offset
        /// </summary>
        public ProbeSymbol Parent
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the indication of current symbol is a pointer to another variable or object
        /// </summary>
        public bool IsPointer
        {
            get;
            set;
        }

        /// <summary>
        /// Pointer Size
        /// </summary>
        public int PointerSize
        {
            get;
            set;
        }

        /// <summary>
        /// Pointed Size
        /// </summary>
        public int PointedSize
        {
            get;
            set;
        }


        /// <summary>
        /// Gets a integer value as current deepth (if exists) in nested structure
        /// </summary>
        public int Depth
        {
            get
            {
                //if no parent, structure starts at level zero
                if (this.Parent == null)
                {
                    return 0;
                }

                // The depth is counted by walking the Parent chain, so a cycle in Parent would
                // never terminate.
                return this.Parent.Depth + 1;
            }
        }


        /// <summary>
        /// Specifies if variable is a pointer configured symbol from older screen.
        /// </summary>
        public bool IsPointer_From_OldScreen
        {
            get;
            set;
        }

        /// <summary>
        /// Specifies whether is symbol is a compile unit
        /// </summary>
        public bool IsCompileUnit
        {
            get;
            set;
        }

        /// <summary>
        /// Relative Path for Compile Unit 
        /// If symbol is being browsed 
        /// Note: This info belongs to loaded local executable file which is loaded with Symbol Loaders
        /// such as GCC DWARF Symbol Loader. This would help the user to edit the local file, build and
        /// obtain desired values.
        /// </summary>
        public string CompileUnit_Path { get; set; } // Relative Path to Loaded Executable

        /// <summary>
        /// Gets or sets the symbol properties annotation or details
        /// </summary>
        public string Description
        {
            get;
            set;
        }

        /// <summary>
        /// Specifies if Symbol is a Microblaze Resource like FSL, PLB etc.
        /// </summary>
        public bool IsRegister
        {
            get;
            set;
        }

        /// <summary>
        /// returns symbol's path as display one (Processor and Device Name added for CCES)
        /// </summary>
        public string DisplayName
        {
            get
            {
                //Get display name for MQTT
                if (this.SymbolInternalType == SymbolsDefinitions.SymbolType.CDFSymbol)
                {
                    // Cloud symbols are always named "Broker : Topic.Name", and the array and mask
                    // suffixes are ignored.
                    return BrokerName + " : " + TopicName + "." + Name;
                }


                string suffix = string.Empty;
                if (IsArray && Add_ElementIx && ArraySelectedIndexes != null)
                {
                    //Get indexer string for each dimension
                    string dIndexerTemplate = "[{0}]";
                    foreach (int indexer in ArraySelectedIndexes)
                    {
                        // The "N0" format uses the current culture's digit grouping, so index 1000
                        // may print as "1,000".
                        suffix += string.Format(dIndexerTemplate, indexer.ToString("N0"));
                    }
                }

              

                if (Mask_Enabled == true)
                {
                    //Add mask configuration as a suffix
                    suffix += string.Format("_BitField[{0}...{1}]", Mask_Start_Bit.ToString(), Mask_End_Bit.ToString());
                }

                if (IsStructureMember && Parent != null)
                {
                    // A structure member's name is built from its parent's full display name,
                    // which recursively includes the parent's own prefixes and suffixes.
                    return Parent.DisplayName + "." + Name + suffix;
                }
                else
                {
                    if (IsPointer)
                    {
                        return "* " + this.Path + suffix;
                    }
                    else
                        return this.Path + suffix;
                }
            }
        }

        /// <summary>
        /// Returns Processor_Id + Path
        /// </summary>
        public string Path
        {
            get
            {
                //Check if  no compile unit
                if (!IsCompileUnit && !IsSymbolFile)
                {
                    //If CCES Swichable
                    if (this.SelectedInterface == SettingsType.AnalogDevices_Settings)
                    {
                        //Prefix device and proc ids as a combined path
                        string procString = Get_ProcessorId_Name();
                        string devString = Get_DeviceId_Name();
                        // The device name comes before the core name. An unmatched enum value
                        // contributes an empty string.
                        return devString + procString +  this._path;
                    }
                }

                return this._path;
            }
            set { this._path = value; }
        }

        private string Get_DeviceId_Name()
        {
            string deviceAsString = string.Empty;

            switch (this.Device_Id)
            {
                case (CCES_Device_Id.Device0):
                    deviceAsString = "Device0" + ".";
                    break;

                case (CCES_Device_Id.Device1):
                    deviceAsString = "Device1" + ".";
                    break;

                case (CCES_Device_Id.Device2):
                    deviceAsString = "Device2" + ".";
                    break;
            }

            return deviceAsString;
        }

        private string Get_ProcessorId_Name()
        {
            string procAsString = string.Empty;

            switch (this.Processor_Id)
            {
                case (CCES_Processor_Id.Core0):
                    procAsString = "Core0" + ".";
                    break;

                case (CCES_Processor_Id.Core1):
                    procAsString = "Core1" + ".";
                    break;

                case (CCES_Processor_Id.Core2):
                    procAsString = "Core2" + ".";
                    break;
            }

            return procAsString;
        }

        /// <summary>
        /// Symbol type that is browsed from local file
        /// Elf file uses DWARF Symbol Database
        /// </summary>
        public string FilePath { get; set; }

        /// <summary>
        /// Indicates the produced langauge for variable
        /// is set if symbols are loaded from executable file with DWARF parser
        /// </summary>
        public Source_Language Language { get; set; }

        /// <summary>
        /// Production information of variable from executable DWARF Parser
        /// Compiler information
        /// </summary>
        public string Producer { get; set; }

        /// <summary>
        /// Specifies if current variable is a symbol file info
        /// </summary>
        public bool IsSymbolFile { get; set; }


        /// <summary>
        /// Enumeration Name if Enum or Enum Item
        /// </summary>
        public string Enumeration_Name { get; set; }


        /// <summary>
        /// Indicator if symbol is an enum
        /// </summary>
        public bool IsEnum { get; set; }


        /// <summary>
        /// Enumeration  collection if symbol is an enum with value and key pairs
        /// </summary>
        public Dictionary<string, int> Enumeration_Values { get; set; }

        /// <summary>
        /// Gets or sets the ProbeSymbol collection of member variables if  Symbol is an Structure or Array type
        /// Member variables are loaded from Executable Parser.
        /// </summary>
        public List<ProbeSymbol> SubSymbols { get; set; }



        /// <summary>
        /// MQTT Host Name
        /// </summary>
        public string HostName
        {
            get;
            set;
        }

        /// <summary>
        /// Server Connection Port 
        /// </summary>
        public int Port
        {
            get;
            set;
        }

        /// <summary>
        /// MQTT Client ID: (i.e. APC001)
        /// </summary>
        public string ClientID
        {
            get;
            set;
        }

        /// <summary>
        /// Enable SSL for MQTT
        /// </summary>
        public bool UseSSL
        {
            get;
            set;
        }

        /// <summary>
        /// Keep Alive Value for Connection
        /// </summary>
        public int KeepAlive
        {
            get;
            set;
        }

        public string Username
        {
            get;
            set;
        }

        public string Password
        {
            get;
            set;
        }

        public bool SendPasswordWithoutHashing
        {
            get;
            set;
        }

        public bool IsBroker
        {
            get;
            set;
        }

        public bool IsTopic
        {
            get;
            set;
        }

        public string TopicName
        {
            get;
            set;
        }

        public string BrokerName
        {
            get;
            set;
        }

      

        /// <summary>
        /// Gets total number of elements for an array, This method is not suitable for multidimensional  arrays
        /// </summary>
        /// <returns></returns>
        public int GetArrayTotalLength()
        {
            int length = 0;

            // The dimensions are multiplied together, so this gives the full element count even
            // for several dimensions. For example, [2,3,4] gives 24. A non-array symbol, or one
            // without dimensions, gives 0.
            if (this.IsArray && this.ArrayDimensions != null && ArrayDimensions.Any())
            {
                //Get total indexes avaiable for array
                length = 1;
                foreach (int index in ArrayDimensions)
                {
                    length *= index;
                }

                return length;

            }

            return length; ;
        }

        /// <summary>
        /// Notifies a specific property changed for ProbeSymbol
        /// </summary>
        /// <param name="propertyName">Property Name</param>
        public void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

       

        /// <summary>
        /// Clone a symbol
        /// </summary>
        public object Clone()
        {
            // Copy common properties excluding ones that are expected to be reference by copy
            ProbeSymbol copy = new ProbeSymbol();
            copy.ActiveGroup = this.ActiveGroup;
            // Backing fields are written directly where the public setter has side effects, such
            // as raising notifications or clearing the mask, which would disturb the copied state.
            copy._add_ElementIx = Add_ElementIx;
            copy._add_FullArray = Add_FullArray;
            copy.Add_FullStructure = Add_FullStructure;
            copy.Add_StructureMember = Add_StructureMember;
            copy.Base_DataType = Base_DataType;
            copy.Base_UserDefinedType = Base_UserDefinedType;
            copy.Bit_Offset = Bit_Offset;
            copy.Bit_Size = Bit_Size;
            copy.CompileUnit_Path = CompileUnit_Path;
            copy.CustomSymbolName = CustomSymbolName;
            copy.DataType = DataType;
            copy.Data_Bit_Offset = Data_Bit_Offset;
            copy.Encoding = Encoding;
            copy.Enumeration_Name = Enumeration_Name;
            copy.FilePath = FilePath;
            copy._hasFileChanged = HasFileChanged;
            copy.IsAnArrayElement = IsAnArrayElement;
            copy.IsArray = IsArray;
            copy.IsBitField = IsBitField;
            copy.IsChecked = IsChecked;
            copy.IsCompileUnit = IsCompileUnit;
            copy.IsCustomSymbol = IsCustomSymbol;
            copy.IsDummy = IsDummy;
            copy.IsEnum = IsEnum;
            copy.IsPointer = IsPointer;
            copy.IsPointer_From_OldScreen = IsPointer_From_OldScreen;
            copy.IsReadOnly = IsReadOnly;
            copy.IsStruct = IsStruct;
            copy.IsStructureMember = IsStructureMember;
            copy.IsSymbolFile = IsSymbolFile;
            // This copies the effective getter value, which is already false for non-target
            // symbols, not the raw stored flag.
            copy.Is_Processor_Selection_Enabled = Is_Processor_Selection_Enabled;
            copy.Language = Language;
            copy.LastModifiedOn = LastModifiedOn;
            copy._mask_Enabled = Mask_Enabled;
            copy._mask_End_Bit = Mask_End_Bit;
            copy._mask_Start_Bit = Mask_Start_Bit;
            // The raw address field and the raw path are copied so that the computed element
            // address and the device and core prefix are not stored as if they were the base
            // values.
            copy.MemoryAddressInHex = _memoryAddressInHex;
            copy.Name = Name;
            copy.OriginalPath = OriginalPath;
            copy.Path = _path;
            copy.PointedSize = PointedSize;
            copy.PointerSize = PointerSize;
            // Processor_Id is assigned before Device_Id, and each setter cascades into the copy's
            // children.
            copy.Processor_Id = Processor_Id;
            copy.Device_Id = Device_Id;
            copy.Producer = Producer;
            copy.RemoveSymbolTooltip = RemoveSymbolTooltip;
            copy.SelectedInterface = SelectedInterface;
            copy.SizeInBytes = SizeInBytes;
            copy.Structure_Member_Offset = Structure_Member_Offset;
            copy.SymbolInternalType = SymbolInternalType;
            copy.Task = Task;
            copy.TempMemoryAddressAsInt = TempMemoryAddressAsInt;
            copy.ThrowOnInvalidPropertyName = ThrowOnInvalidPropertyName;
            copy.UserDefinedType = UserDefinedType;
            copy.IsLoaded = IsLoaded;
            copy.NodeContent = NodeContent;
            copy.Load_Symbol_Properties_Command = Load_Symbol_Properties_Command;
            copy.Description = Description;
            copy.IsRegister = IsRegister;
            copy.HostName = HostName;
            copy.Port = Port;
            copy.ClientID = ClientID;
            copy.UseSSL = UseSSL;
            copy.KeepAlive = KeepAlive;
            copy.Username = Username;
            copy.Password = Password;
            copy.SendPasswordWithoutHashing = SendPasswordWithoutHashing;
            copy.IsBroker = IsBroker;
            copy.IsTopic = IsTopic;
            copy.TopicName = TopicName;
            copy.BrokerName = BrokerName;
            copy.ArrayConfigured = ArrayConfigured;
            if (SubSymbols != null)
            {
                // This is a shallow list copy: the clone shares its SubSymbol instances with the
                // original.
                copy.SubSymbols = new List<ProbeSymbol>(SubSymbols);
            }
            if (StructureMembers != null)
            {
                // StructureMembers are deep-cloned, so edits to a clone's members do not reach the
                // original.
                copy.StructureMembers = new List<ProbeSymbol>(StructureMembers.Select(sym => (ProbeSymbol)sym.Clone()));
            }
            if (ArrayDimensions != null)
            {
                copy.ArrayDimensions = new List<int>(ArrayDimensions);
            }
            if (ArraySelectedIndexes != null)
            {
                copy.ArraySelectedIndexes = new List<int>(ArraySelectedIndexes);
            }
            if (Enumeration_Values != null)
            {
                copy.Enumeration_Values = new Dictionary<string, int>(Enumeration_Values);
            }
            if (SelectedStructureMember != null)
            {
                copy.SelectedStructureMember = SelectedStructureMember.Clone() as ProbeSymbol;
            }
            if (WritableValue != null)
            {
                copy._writableValue = new byte[WritableValue.Length];
                // Here WritableValue reads the new array just assigned to the backing field, so
                // the bytes are copied into the clone's own buffer.
                Array.Copy(this.WritableValue, 0, copy.WritableValue, 0, WritableValue.Length);
            }
            if (Parent != null)
            {
                // The parent is copied memberwise only, so the parent copy still shares its lists
                // and its own Parent with the original.
                copy.Parent = (ProbeSymbol)Parent.MemberwiseClone();
            }
            return copy;
        }

        private uint GetMemoryAddress(string memoryAddressInHex)
        {
            if (!string.IsNullOrEmpty(memoryAddressInHex))
            {
                if (!memoryAddressInHex.Equals("N/A"))
                {
                    uint memAddressAsUInt;

                    // NumberStyles.HexNumber rejects a "0x" prefix, so only bare hex digits parse.
                    // Anything else gives address 0.
                    if (uint.TryParse(memoryAddressInHex,
                                        NumberStyles.HexNumber,
                                        CultureInfo.InvariantCulture,
                                        out memAddressAsUInt))
                    {
                        return memAddressAsUInt;
                    }
                    else
                    {
                        return 0;
                    }
                }
                else
                {
                    return 0;
                }
            }
            else
            {
                return 0;
            }
        }

        
        /// <summary>
        /// Enables the logging of bad property names
        /// during unit tests, this ensures that no mistakes are made when refactoring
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
                    throw new Exception(msg);
            }
        }

        /// <summary>
        /// Get Tool tip for Location of a Symbol
        /// </summary>
        /// <returns></returns>
        private string GetLocationTooltip()
        {
            try
            {
                string toolTip = string.Empty;

                if (SymbolInternalType == SymbolsDefinitions.SymbolType.TargetSymbol)
                {
                    if (IsSymbolFile)
                    {
                        toolTip = "Symbol file in " + FilePath + "\nLast Modified on " + LastModifiedOn.ToString(CultureInfo.InvariantCulture);
                    }
                    else if (IsCompileUnit)
                    {
                        toolTip = "Declared in " + System.IO.Path.GetFileName(FilePath);
                    }
                    else if (!CompileUnit_Path.Equals("N/A"))
                    {
                        toolTip = "Declared in " + System.IO.Path.GetFileName(CompileUnit_Path);
                    }
                    else
                    {
                        toolTip = Name;
                    }
                }
                else if (SymbolInternalType == SymbolsDefinitions.SymbolType.CDFSymbol)
                {
                    if (IsSymbolFile)
                    {
                        toolTip = "Symbol file in " + FilePath + "\nLast Modified on " + LastModifiedOn.ToString(CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        toolTip = Description;
                    }
                }

                return toolTip;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        private List<ProbeSymbol> Get_Parent_Collection(ProbeSymbol symbol, ref List<ProbeSymbol> result)
        {
            if (symbol.Parent == null)
            {
                return result;
            }
            else
            {
                // Each ancestor is cloned in order from nearest to farthest. The recursion follows
                // the original chain, not the clones.
                result.Add((ProbeSymbol)symbol.Parent.Clone());
                return Get_Parent_Collection(symbol.Parent, ref result);
            }
        }

        private void Set_IsCustomSymbol_Value()
        {
            if (this.SubSymbols != null)
            {
                foreach (ProbeSymbol s in this.SubSymbols)
                {
                    // Going through the property setter already recurses into the child's own
                    // descendants. The explicit call that follows walks the same subtree again.
                    s.IsCustomSymbol = this.IsCustomSymbol;
                    s.Set_IsCustomSymbol_Value();
                }
            }

            if (this.StructureMembers != null)
            {
                foreach (ProbeSymbol s in this.StructureMembers)
                {
                    s.IsCustomSymbol = this.IsCustomSymbol;
                    s.Set_IsCustomSymbol_Value();
                }
            }
        }

        private void Set_Processor_Id_Value()
        {
            if (this.SubSymbols != null)
            {
                foreach (ProbeSymbol s in this.SubSymbols)
                {
                    s.Processor_Id = this.Processor_Id;
                    s.Set_Processor_Id_Value();
                }
            }

            if (this.StructureMembers != null)
            {
                foreach (ProbeSymbol s in this.StructureMembers)
                {
                    s.Processor_Id = this.Processor_Id;
                    s.Set_Processor_Id_Value();
                }
            }
        }

        private void Set_Device_Id_Value()
        {
            if (this.SubSymbols != null)
            {
                foreach (ProbeSymbol s in this.SubSymbols)
                {
                    s.Device_Id = this.Device_Id;
                    s.Set_Device_Id_Value();
                }
            }

            if (this.StructureMembers != null)
            {
                foreach (ProbeSymbol s in this.StructureMembers)
                {
                    s.Device_Id = this.Device_Id;
                    s.Set_Device_Id_Value();
                }
            }
        }

        private void Set_Processor_Selection_Enabled_Value()
        {
            if (this.SubSymbols != null)
            {
                foreach (ProbeSymbol s in this.SubSymbols)
                {
                    s.Is_Processor_Selection_Enabled = this.Is_Processor_Selection_Enabled;
                    s.Set_Processor_Selection_Enabled_Value();
                }
            }

            if (this.StructureMembers != null)
            {
                foreach (ProbeSymbol s in this.StructureMembers)
                {
                    s.Is_Processor_Selection_Enabled = this.Is_Processor_Selection_Enabled;
                    s.Set_Processor_Selection_Enabled_Value();

                }
            }
        }
        private void Set_SelectedInterface_Value()
        {
            if (this.SubSymbols != null)
            {
                foreach (ProbeSymbol s in this.SubSymbols)
                {
                    s.SelectedInterface = this.SelectedInterface;
                    s.Set_SelectedInterface_Value();
                }
            }

            if (this.StructureMembers != null)
            {
                foreach (ProbeSymbol s in this.StructureMembers)
                {
                    s.SelectedInterface = this.SelectedInterface;
                    s.Set_SelectedInterface_Value();
                }
            }
        }

        /// <summary>
        /// Init Common Default Properties
        /// </summary>
        private void InitProperties()
        {
            CompileUnit_Path = "N/A";
            OriginalPath = "N/A";
            // The assignment goes through the Path setter, which only stores the value.
            Path = "N/A";
            FilePath = "N/A";
            Name = "N/A";
            DataType = "N/A";
            CustomSymbolName = "N/A";
            Add_FullStructure = true;
            Add_StructureMember = false;
            Add_FullArray = true;
            Add_ElementIx = false;
            IsChecked = false;
            // These property setters propagate to children, but the lists are still null at this
            // point, so nothing cascades.
            Processor_Id = CCES_Processor_Id.Core0;
            Device_Id = CCES_Device_Id.Device0;
            Is_Processor_Selection_Enabled = false;
            Mask_Enabled = false;
            Mask_End_Bit = 0;
            Mask_Start_Bit = 0;
            NodeContent = null;
            IsLoaded = false;
        }


        /// <summary>
        /// Sets array element position if array
        /// </summary>
        /// <param name="isAnArrayElement">is an array element</param>
        /// <param name="elementIx">comma separated value of indexes (i.e. 0,1,0 ) for multi-dimensional arrays</param>
        public void SetArrayProperties(bool isAnArrayElement, string elementIx)
        {
            IsAnArrayElement = isAnArrayElement;

            //Update Flag
            if (IsAnArrayElement == true)
            {
                this.Add_FullArray = false;
                Add_ElementIx = true;
            }
            else
            {
                this.Add_FullArray = true;
                this.Add_ElementIx = false;

            }

            //Set Element Indexes
            if (IsArray && !string.IsNullOrEmpty(elementIx))
            {
                string[] dimensionIndexes = elementIx.Split(',');

                // The index string is applied only when it has exactly one entry per dimension.
                // ArrayDimensions and ArraySelectedIndexes must already exist with that length,
                // and entries that fail to parse keep their previous index.
                if (dimensionIndexes != null && dimensionIndexes.Any() && dimensionIndexes.Count() == ArrayDimensions.Count)
                {
                    //Create Index Iterator
                    for (int dIx = 0; dIx < dimensionIndexes.Count(); dIx++)
                    {
                        int index;

                        //Get Desired Index if Valid
                        if (int.TryParse(dimensionIndexes[dIx], out index))
                        {

                            ArraySelectedIndexes[dIx] = index;

                        }
                    }

                }
            }
        }

        /// <summary>
        /// Used for clone and edit
        /// </summary>
        /// <param name="symbol"></param>
        public void Set_SymbolProperties(ProbeSymbol symbol)
        {
            ProbeSymbol currentParentSymbol = this.Parent;
            ProbeSymbol toBeClonedParentSymbol = symbol.Parent;

            if (currentParentSymbol != null && toBeClonedParentSymbol != null)
            {
                // The parent is synchronised only when it has the same path as the source symbol's
                // parent. The member address is then re-derived as the parent address plus this
                // member's fixed offset.
                if (currentParentSymbol.Path.Equals(toBeClonedParentSymbol.Path))
                {
                    currentParentSymbol.Set_SymbolProperties(toBeClonedParentSymbol);

                    //Recalculate Memory Address
                    this.MemoryAddress = currentParentSymbol.MemoryAddress + this.Structure_Member_Offset;
                }
            }

            //Update Array
            if (symbol.IsArray)
            {
                this.IsAnArrayElement = symbol.IsAnArrayElement;
                // The source symbol must have non-null index and dimension lists when it is an
                // array, or these copies throw.
                this.ArraySelectedIndexes = new List<int>(symbol.ArraySelectedIndexes);
                this.IsArray = symbol.IsArray;
                this.Add_ElementIx = symbol.Add_ElementIx;
                this.ArrayDimensions = new List<int>(symbol.ArrayDimensions);

                //Update Flag
                if (this.IsAnArrayElement == true)
                {
                    // The backing fields are written directly so that the flags can be set without
                    // the setters' side effects and repeated notifications.
                    this._add_FullArray = false;
                    _add_ElementIx = true;
                }
                else
                {
                    this._add_FullArray = true;
                    this._add_ElementIx = false;
                }
            }

            //Update Consecutive Members
            if (this.IsStruct)
            {
                if (this.StructureMembers != null)
                {
                    foreach (ProbeSymbol member in this.StructureMembers)
                    {
                        member.Parent = this;
                        // Every member's address is rebased on this struct's current address plus
                        // its stored offset.
                        member.MemoryAddress = this.MemoryAddress + member.Structure_Member_Offset;
                    }
                }
            }

            this.IsCustomSymbol = symbol.IsCustomSymbol;
            this.Mask_Enabled = symbol.Mask_Enabled;
            this.Mask_Start_Bit = symbol.Mask_Start_Bit;
            this.Mask_End_Bit = symbol.Mask_End_Bit;
            this.Processor_Id = symbol.Processor_Id;
            this.SelectedInterface = symbol.SelectedInterface;
            // Processor selection is enabled exactly when the source uses the AnalogDevices_Settings
            // interface.
            this.Is_Processor_Selection_Enabled = (symbol.SelectedInterface == SettingsType.AnalogDevices_Settings) ? true : false;
            this.OriginalPath = symbol.Path;
            this.Device_Id = symbol.Device_Id;
        }

      
        /// <summary>
        /// Notify symbol configuration change updates Symbol Name, Symbol Size, and Symbol Address
        /// </summary>
        public void OnConfigurationChanged()
        {
            //Array, Mask, Custom Symbol Name Properties update
            OnPropertyChanged("DisplayName");
            OnPropertyChanged("DisplayMemoryAddress");
            OnPropertyChanged("SizeInBytes2");
            OnPropertyChanged("DataType");
            OnPropertyChanged("UserDefinedType");
            // Mask notifications are raised only when masking is currently allowed for this
            // symbol's size and kind.
            if (this.Mask_Configuration_Allowed)
            {
                OnPropertyChanged("Mask_SizeInBits");
                OnPropertyChanged("Mask_Enabled");
                OnPropertyChanged("Mask_Start_Bit");
                OnPropertyChanged("Mask_End_Bit");
            }

            if (IsStruct && StructureMembers != null)
            {
                foreach (ProbeSymbol symbol in this.StructureMembers)
                {
                    // This re-links each member to this instance, because members created by Clone
                    // may still point at a copy of the parent.
                    symbol.Parent = this;
                    symbol.MemoryAddress = this.MemoryAddress + symbol.Structure_Member_Offset;
                    symbol.OnConfigurationChanged();
                }
            }
        }

        /// <summary>
        /// Get XML Element for symbol
        /// applying basic skip rules
        /// for symbols with same names
        /// </summary>
        /// <returns></returns>
        public XElement GetSymbol_ToXML()
        {
            //Show all collection the symbol has as a symbol parent hierarchy
            //From outer to inner levels.
            var parentSymbols = ParentCollection;

            Queue<XElement> symbolCollection = new Queue<XElement>();

            if (parentSymbols.Any())
            {
                //Reverse item and add to queue with its settings all parent symbol properties
                parentSymbols.Reverse();
                foreach (ProbeSymbol symbol in parentSymbols)
                {
                    symbolCollection.Enqueue(symbol.Symbol_ToXML());
                }
            }

            symbolCollection.Enqueue(this.Symbol_ToXML());

            //Create Hierarchy for child symbols
            return Process_Queue(symbolCollection);
        }

        private XElement Process_Queue(Queue<XElement> current)
        {
            if (current.Any())
            {
                var nextSymbol = current.Dequeue();

                return Process_Queue(nextSymbol, current);
            }
            else
            {
                return null;
            }
        }

        private XElement Process_Queue(XElement root, Queue<XElement> current)
        {
            while (current.Any())
            {
                var nextSymbol = current.Dequeue();
                root.Add(nextSymbol);

                // Each dequeued element becomes the new root of the recursion, so the queue turns
                // into a single nested chain: ancestors, then this symbol innermost.
                Process_Queue(nextSymbol, current);
            }

            return root;
        }

        private XElement Symbol_ToXML()
        {
            XElement cSymbol = new XElement("symbol");
            cSymbol.SetAttributeValue("path", this.Path);
            cSymbol.SetAttributeValue("IsAnArrayElement", this.IsAnArrayElement);
            cSymbol.SetAttributeValue("ElementIndex", this.ElementIndex);
            cSymbol.SetAttributeValue("IsCustomSymbol", this.IsCustomSymbol);
            cSymbol.SetAttributeValue("Mask_Enabled", this.Mask_Enabled);
            cSymbol.SetAttributeValue("Mask_Start_Bit", this.Mask_Start_Bit);
            cSymbol.SetAttributeValue("Mask_End_Bit", this.Mask_End_Bit);

            return cSymbol;
        }

        /// <summary>
        /// Gets the collection of parent symbols between Host and Target location
        /// </summary>
        /// 
        public List<ProbeSymbol> ParentCollection
        {
            get
            {
                List<ProbeSymbol> result = new List<ProbeSymbol>();

                result = Get_Parent_Collection(this, ref result);

                return result;
            }
        }

        /// <summary>
        /// Gets or sets load symbol properties delegate handler
        /// </summary>
        public Func<ProbeSymbol,bool,bool,int, bool> Load_Symbol_Properties_Command
        {
            get;
            set;
        }

        /// <summary>
        /// Invokes the changes over saved grid items
        /// </summary>
        /// <param name="cSymbol"></param>
        /// <returns></returns>
        public ProbeSymbol Set_XMLProperties(XElement cSymbol)
        {
            Queue<ProbeSymbol> result = new Queue<ProbeSymbol>();

            Set_XMLProperties(cSymbol, result);

            // The first symbol enqueued is the outermost matched member, which is the one
            // returned. When nothing matched, this instance is returned.
            if (result.Any())
            {
                return result.Dequeue();
            }

            return this;
        }

        /// <summary>
        /// Invokes the changes over saved grid items without load member symbols
        /// </summary>
        /// <param name="cSymbol"></param>
        /// <returns></returns>
        public ProbeSymbol Set_Default_SavedXML_Properties(XElement cSymbol)
        {
            Queue<ProbeSymbol> result = new Queue<ProbeSymbol>();

            Set_Default_SavedXML_Properties(cSymbol, result);

            if (result.Any())
            {
                return result.Dequeue();
            }

            return this;
        }

     
        private void Set_Default_SavedXML_Properties(XElement cSymbol, Queue<ProbeSymbol> result)
        {


            //Element Properties
            var isAnArrayElem = cSymbol.Attribute("IsAnArrayElement");
            var elemIx = cSymbol.Attribute("ElementIndex");

            if (isAnArrayElem != null && elemIx != null)
            {

                //Update Element Index
                bool elemFlag = bool.Parse(isAnArrayElem.Value);
                string element = string.Empty;
                int ix;
                // Only a single integer index is applied here. A multi-dimension string such as
                // "0,1" fails int.TryParse and leaves the array state unchanged.
                if (int.TryParse(elemIx.Value, out ix))
                {
                    element = ix.ToString(CultureInfo.InvariantCulture);

                    if (elemFlag && ix >= 0)
                    {
                        this.IsAnArrayElement = elemFlag;
                        this.ArraySelectedIndexes = new List<int>() { ix };
                        this.IsArray = true;
                        this.Add_ElementIx = true;
                        // The dimensions are reset to an empty list, so the element address
                        // computation falls back to the base address, because the counts no longer
                        // match.
                        this.ArrayDimensions = new List<int>();

                    }

                }
            }

            //Update Masks and Custom Symbol properties
            var customSymbolPropValue = cSymbol.Attribute("IsCustomSymbol");
            var maskEnabledPropValue = cSymbol.Attribute("Mask_Enabled");
            var maskStartPropValue = cSymbol.Attribute("Mask_Start_Bit");
            var maskEndPropValue = cSymbol.Attribute("Mask_End_Bit");

            //Custom Symbol
            bool isCustomSymbol;
            if (customSymbolPropValue != null && bool.TryParse(customSymbolPropValue.Value, out isCustomSymbol))
            {
                this.IsCustomSymbol = isCustomSymbol;
            }

            //Mask_Enabled
            bool isMaskEnabled;
            if (maskEnabledPropValue != null && bool.TryParse(maskEnabledPropValue.Value, out isMaskEnabled))
            {
                // The mask fields are written directly to avoid a DisplayName notification for
                // each one. OnConfigurationChanged below raises them all at once.
                this._mask_Enabled = isMaskEnabled;
            }

            //Mask_Start_Bit
            int maskStartBit;
            if (maskStartPropValue != null && int.TryParse(maskStartPropValue.Value, out maskStartBit))
            {
                this._mask_Start_Bit = maskStartBit;
            }

            //Mask_End_Bit
            int maskEndBit;
            if (maskEndPropValue != null && int.TryParse(maskEndPropValue.Value, out maskEndBit))
            {
                this._mask_End_Bit = maskEndBit;
            }

            //Update Configs
            OnConfigurationChanged();

            //Process Queue
            var symbols = cSymbol.Elements("symbol");
            if (symbols.Any())
            {
                foreach (var elem in symbols)
                {
                    Process_Default_SavedXML_Properties(elem, result);
                }
            }
        }

        private void Set_XMLProperties(XElement cSymbol, Queue<ProbeSymbol> result)
        {
            //Element Properties
            XAttribute isAnArrayElem = cSymbol.Attribute("IsAnArrayElement");
            XAttribute elemIx = cSymbol.Attribute("ElementIndex");

            if (isAnArrayElem != null && elemIx != null)
            {

                //Update Element Index
                bool elemFlag = bool.Parse(isAnArrayElem.Value);
                string element = string.Empty;
                int ix;
                if (int.TryParse(elemIx.Value, out ix))
                {
                    element = ix.ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    element = elemIx.Value;
                }

                // A multi-index string that cannot be parsed as a single int is passed through as
                // is, and SetArrayProperties splits it on commas.
                SetArrayProperties(elemFlag, element);
            }

            //Update Masks and Custom Symbol properties
            var customSymbolPropValue = cSymbol.Attribute("IsCustomSymbol");
            var maskEnabledPropValue = cSymbol.Attribute("Mask_Enabled");
            var maskStartPropValue = cSymbol.Attribute("Mask_Start_Bit");
            var maskEndPropValue = cSymbol.Attribute("Mask_End_Bit");

            //Custom Symbol
            bool isCustomSymbol;
            if (customSymbolPropValue != null && bool.TryParse(customSymbolPropValue.Value, out isCustomSymbol))
            {
                this.IsCustomSymbol = isCustomSymbol;
            }

            //Mask_Enabled
            bool isMaskEnabled;
            if (maskEnabledPropValue != null && bool.TryParse(maskEnabledPropValue.Value, out isMaskEnabled))
            {
                this._mask_Enabled = isMaskEnabled;
            }

            //Mask_Start_Bit
            int maskStartBit;
            if (maskStartPropValue != null && int.TryParse(maskStartPropValue.Value, out maskStartBit))
            {
                this._mask_Start_Bit = maskStartBit;
            }

            //Mask_End_Bit
            int maskEndBit;
            if (maskEndPropValue != null && int.TryParse(maskEndPropValue.Value, out maskEndBit))
            {
                this._mask_End_Bit = maskEndBit;
            }

            //Update Configs
            OnConfigurationChanged();

            //Process Queue
            var symbols = cSymbol.Elements("symbol");
            if (symbols.Any())
            {
                foreach (var elem in symbols)
                {
                    Process_savedSymbol(elem, result);
                }
            }
        }

       

        /// <summary>
        /// Recursive method to set symbol properties
        /// </summary>
        /// <param name="savedSymbol">current symbol xmlelem</param>
        /// <param name="members">queue of child member found</param>
        private void Process_Default_SavedXML_Properties(XElement savedSymbol, Queue<ProbeSymbol> members)
        {
            if (IsStruct)
            {
                //Get Path and find in members and invoke same function with matching member properties
                var pathVal = savedSymbol.Attribute("path");
                if (pathVal != null)
                {
                    string path = pathVal.Value;

                    if (!string.IsNullOrEmpty(path))
                    {
                        // The path stored in the saved data is made relative by removing this
                        // symbol's own path plus ".". Only direct members whose Name equals the
                        // remainder are matched.
                        path = path.Replace(this.Path + ".", string.Empty);

                        if (!string.IsNullOrEmpty(path)
                            && this.StructureMembers != null
                            && this.StructureMembers.Any())
                        {
                            //Get memeber with that name
                            ProbeSymbol member = this.StructureMembers.FirstOrDefault(m => m.Name.Equals(path));

                            if (member != null)
                            {
                                //Clone member and load configs
                                member = member.Clone() as ProbeSymbol;
                                member.Set_Default_SavedXML_Properties(savedSymbol, members);
                                members.Enqueue(member);

                            }
                        }
                    }
                }
            }

            //Links Parent or Symbol File level member properties
            else if (IsCompileUnit || this.IsSymbolFile || this.IsRegister || this.IsBroker || this.IsTopic)
            {
                //Get Path and find in members and invoke same function with matching member properties
                if (this.SubSymbols != null &&
                    this.SubSymbols.Any())
                {
                    var pathVal = savedSymbol.Attribute("path");
                    if (pathVal != null)
                    {
                        string path = pathVal.Value;

                        if (!string.IsNullOrEmpty(path))
                        {
                            path = path.Replace(this.Path + ".", string.Empty);
                            // At file and compile-unit level, "%%" in the saved path stands for
                            // "." inside a member name, so the remainder can match names that
                            // contain dots.
                            path = path.Replace("%%", ".");

                            if (!string.IsNullOrEmpty(path))
                            {
                                //Get memeber with that name
                                ProbeSymbol member = this.SubSymbols.FirstOrDefault(m => m.Name.Equals(path));

                                if (member != null)
                                {
                                    //Clone member and load configs
                                    member = member.Clone() as ProbeSymbol;
                                    member.Set_Default_SavedXML_Properties(savedSymbol, members);
                                    members.Enqueue(member);

                                }
                            }
                        }
                    }
                }

            }
        }

        private void Process_savedSymbol(XElement savedSymbol, Queue<ProbeSymbol> members)
        {
            if (IsStruct)
            {
                //Get Path and find in members and invoke same function with matching member properties
                var pathVal = savedSymbol.Attribute("path");
                if (pathVal != null)
                {
                    string path = pathVal.Value;

                    if (!string.IsNullOrEmpty(path))
                    {
                        path = path.Replace(this.Path + ".", string.Empty);

                        if (!string.IsNullOrEmpty(path))
                        {
                            //Load Members If Not Loaded
                            if (this.StructureMembers == null
                             || !this.StructureMembers.Any())
                            {
                                //Load
                                if (Load_Symbol_Properties_Command != null)
                                {
                                    // A snapshot is taken before loading, because the load may
                                    // reset this symbol's state. The saved array and mask
                                    // configuration is reapplied from the snapshot afterwards.
                                    ProbeSymbol tempSymbol = this.Clone() as ProbeSymbol;

                                    // The arguments passed to the callback are fixed: true, false
                                    // and 0.
                                    Load_Symbol_Properties_Command(this, true, false, 0);

                                    //Set Original
                                    Set_SymbolProperties(tempSymbol);
                                }
                            }



                            if (this.StructureMembers != null
                            && this.StructureMembers.Any())
                            {
                                //Get memeber with that name
                                ProbeSymbol member = this.StructureMembers.FirstOrDefault(m => m.Name.Equals(path));

                                if (member != null)
                                {
                                    //Clone member and load configs
                                    member = member.Clone() as ProbeSymbol;
                                    // The loader is handed down to the cloned member so that
                                    // nested structs can also load their members on demand.
                                    member.Load_Symbol_Properties_Command = this.Load_Symbol_Properties_Command;
                                    member.Set_XMLProperties(savedSymbol, members);
                                    members.Enqueue(member);

                                }
                            }

                           
                           
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Changed notification for properties that return subsymbol properties values
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        private string _memoryAddressInHex;
        private bool _mask_Enabled;
        private int _mask_Start_Bit;
        private int _mask_End_Bit;
        private string _dataType;
        private string _userDefinedType;
        private Caltalix.Ucprobe.Common.Definitions.CCES_Processor_Id _processor_Id;
        private Caltalix.Ucprobe.Common.Definitions.CCES_Device_Id _device_Id;
        private bool _is_Processor_Selection_Enabled;
        private SettingsType _selectedInterface;
        private bool _add_FullArray;
        private bool _add_ElementIx;
        private bool _addFullStructure;
        private bool _addStructureMember;

        public Action<CCES_Processor_Id, CCES_Processor_Id, CCES_Device_Id, CCES_Device_Id, ProbeSymbol> OnRootPropertiesChanged { get; set; }

    }
}
