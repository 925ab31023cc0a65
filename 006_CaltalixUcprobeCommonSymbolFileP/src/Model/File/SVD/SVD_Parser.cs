/*
 * Turns a CMSIS-SVD XML file into a tree of ProbeSymbol objects: device, then peripherals, then
 * registers, then bit fields. Parse deserializes the file into the nested XML classes declared at
 * the bottom, then hands the Device to Configure_Device. Configure_Device walks that object graph
 * once, filling a flat dictionary keyed by dotted symbol path. Configure_Field and
 * Get_RegisterMemAddress fill in bit masks and register addresses along the way. Any exception
 * during deserialization or tree building is swallowed by Parse, which then returns null with null
 * output dictionaries.
 */
namespace Caltalix.Ucprobe.Common.SymbolFileParser.Model.File.SVD
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Xml.Serialization;

    using Caltalix.Ucprobe.Common.SymbolFileParser.Model.File.ELF.Auxiliary;
    using Caltalix.Ucprobe.Symbols.Common.Definition;

    /// <summary>
    /// This class represents default parsing methods used for CMSIS-SVD files; defined here:
    /// https://developer.arm.com/tools-and-software/embedded/cmsis/cmsis-svd
    ///
    /// The parsing process is done in three steps:
    /// initialize the Deserializer with the class defining the XML layout.
    /// convert the XML formatted file to the hierarchical .NET classes.
    /// extract the details from the .NET classes and convert them to ProbeSymbol structure.
    /// </summary>
    [CLSCompliant(false)]
    public class SVD_Parser : ISymbolFileParser
    {
        /// <summary>
        /// Not read by any method shown here; register sizes fall back to DEFAULT_REGISTER_SIZE
        /// instead.
        /// </summary>
        private const int DEFAULT_ADDRESS_UNIT_BITS = 8;

        /// <summary>
        /// Fallback register size in bits, used when neither the register's size tag nor the device
        /// width and addressUnitBits pair gives one; 32 / 8 yields 4 bytes.
        /// </summary>
        private const int DEFAULT_REGISTER_SIZE = 32;

        /// <summary>
        /// Lazily created shared parser returned by Instance; the parser keeps no per-file state,
        /// so one object serves every call.
        /// </summary>
        private static ISymbolFileParser _instance = null;

        #region Public Properties

        /// <summary>
        /// Gets a unique instance of this class.
        /// </summary>
        public static ISymbolFileParser Instance
        {
            get
            {
                // The first access creates the parser, and every later access returns that same
                // object.
                if (_instance == null)
                {
                    _instance = new SVD_Parser();
                }

                return _instance;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns the device root symbol and sets _symbolFileParsed to true only when the file
        /// deserializes and has at least one peripheral. Otherwise it returns null with both
        /// dictionaries null. The worker argument is passed through but is not used for progress or
        /// cancellation in the code shown.
        /// </summary>
        public override ProbeSymbol Parse(string filePath,
                                          out bool _symbolFileParsed,
                                          out Dictionary<string, ProbeSymbol> all_Symbols,
                                          out Dictionary<string, NodeContent> unparsedContent,
                                          BackgroundWorker worker = null)
        {
            try
            {
                // Deserializes the whole file against the Device class layout; missing elements
                // stay null or zero in the resulting objects.
                Device newDevice = SymbolsDefinitions.FromXml<Device>(filePath);

                // A device with no peripherals is treated as a failed parse rather than an empty
                // tree.
                if (newDevice != null && newDevice.Peripherals_List != null && newDevice.Peripherals_List.PeripheralList != null
                    && newDevice.Peripherals_List.PeripheralList.Any())
                {
                    // Exceptions thrown while building the tree also land in the catch below. That
                    // includes a duplicate path key in all_Symbols or an unparsable bit range.
                    return Configure_Device(filePath, newDevice, out _symbolFileParsed, out all_Symbols, out unparsedContent, worker);
                }
            }
            catch
            {
                // Failure to parse a file will throw an exception, but then the method has to return null instead of the
                // default constructed ProbeSymbol.
            }

            // Reached on exceptions and on files with no peripherals, so callers can rely on all
            // outputs being reset together.
            all_Symbols = null;
            unparsedContent = null;
            _symbolFileParsed = false;

            return null;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Creates the TargetDevice property structure with the "Device" element defined in the CMSIS-SVD file.
        /// </summary>
        /// <param name="filePath"> path to the CMSIS-SVD file to parse. </param>
        /// <param name="newDevice"> The "device" element defined in the CMSIS-SVD file. </param>
        /// <param name="all_Symbols"> All the symbols in the file. </param>
        /// <param name="unparsedContent"> The unparsed content of the file. </param>
        /// <returns> The TargetDevice property structure. </returns>
        private ProbeSymbol Configure_Device(string filePath,
                                             Device newDevice,
                                             out bool _symbolFileParsed,
                                             out Dictionary<string, ProbeSymbol> all_Symbols,
                                             out Dictionary<string, NodeContent> unparsedContent,
                                             BackgroundWorker worker)
        {
            // A path with no file-name part (for example one ending in a separator) yields null
            // outputs and a false flag, as in Parse's failure path.
            if (!string.IsNullOrEmpty(Path.GetFileName(filePath)))
            {
                all_Symbols = new Dictionary<string, ProbeSymbol>();
                unparsedContent = new Dictionary<string, NodeContent>();

                // Root of the returned tree; its Path is the device name, and every descendant
                // path is built by appending ".name" to its parent's path.
                ProbeSymbol deviceAuthorSymbol = new ProbeSymbol(SymbolsDefinitions.SymbolType.Root);

                // Null or empty names become an empty string so path concatenation below never
                // sees null; Path itself still takes the raw device name.
                string nameDevice = string.IsNullOrEmpty(newDevice.Name) ? string.Empty : newDevice.Name;

                // The StructureOrUnion_Root deviceAuthorSymbol acts as a container for all Devices found in a single CMSIS-SVD file.
                // Fill up the basic device settings.
                deviceAuthorSymbol.Name = nameDevice;
                deviceAuthorSymbol.Description = newDevice.Description;
                // Reads the file's timestamp from disk, so the file must still exist at this
                // point.
                deviceAuthorSymbol.LastModifiedOn = System.IO.File.GetLastWriteTime(filePath);
                deviceAuthorSymbol.IsSymbolFile = true;
                deviceAuthorSymbol.IsCompileUnit = true;
                deviceAuthorSymbol.DataType = "Device";
                deviceAuthorSymbol.FilePath = filePath;
                deviceAuthorSymbol.Path = newDevice.Name;
                deviceAuthorSymbol.IsLoaded = true;
                deviceAuthorSymbol.OriginalPath = deviceAuthorSymbol.Path;
                // The device has no address of its own, so a marker string is stored instead of a
                // hex value.
                deviceAuthorSymbol.MemoryAddressInHex = "N/A";

                // Dictionary.Add throws on a duplicate key. Any two symbols with the same dotted
                // path therefore abort the whole parse through Parse's catch.
                all_Symbols.Add(deviceAuthorSymbol.Path, deviceAuthorSymbol);

                // Register the peripheral symbols.
                if (newDevice.Peripherals_List != null && newDevice.Peripherals_List.PeripheralList != null
                    && newDevice.Peripherals_List.PeripheralList.Any())
                {
                    deviceAuthorSymbol.SubSymbols = new List<ProbeSymbol>();

                    foreach (Peripheral peripheral in newDevice.Peripherals_List.PeripheralList)
                    {
                        // Peripheral symbols are named and addressed from the SVD peripheral; e.g.
                        // device "DEV" and peripheral "TIM1" give path "DEV.TIM1".
                        ProbeSymbol peripheralHeadSymbol = new ProbeSymbol(SymbolsDefinitions.SymbolType.Root);

                        string peripheralName = string.IsNullOrEmpty(peripheral.Name) ? string.Empty : peripheral.Name;
                        string peripheralDescription = string.IsNullOrEmpty(peripheral.Description) ? string.Empty : peripheral.Description;

                        peripheralHeadSymbol.DataType = "Peripheral";
                        peripheralHeadSymbol.Parent = deviceAuthorSymbol;
                        peripheralHeadSymbol.Path = deviceAuthorSymbol.Path + "." + peripheralName;
                        peripheralHeadSymbol.IsCompileUnit = true;
                        peripheralHeadSymbol.FilePath = filePath;
                        peripheralHeadSymbol.IsLoaded = true;
                        // Stores the base address without a lowercase "0x" prefix; e.g.
                        // "0x40010000" becomes "40010000". This is the form Get_RegisterMemAddress
                        // later adds offsets to.
                        peripheralHeadSymbol.MemoryAddressInHex = peripheral.BaseAddress.Replace("0x",string.Empty);
                        peripheralHeadSymbol.Name = peripheralName;
                        peripheralHeadSymbol.Description = peripheralDescription;
                        peripheralHeadSymbol.IsSymbolFile = false;
                        peripheralHeadSymbol.Parent = deviceAuthorSymbol;
                        peripheralHeadSymbol.OriginalPath = peripheralHeadSymbol.Path;

                        all_Symbols.Add(peripheralHeadSymbol.Path, peripheralHeadSymbol);

                        // Only the register list is inherited from the base peripheral; name,
                        // description and base address stay the derived peripheral's own.
                        if (!string.IsNullOrEmpty(peripheral.DerivedFrom))
                        {
                            // Copy in all the register settings
                            Peripheral basePeripheral = newDevice.Peripherals_List.PeripheralList.FirstOrDefault(p => p.Name.Equals(peripheral.DerivedFrom));

                            if (basePeripheral != null)
                            {
                                // Assigns the same Registers object, not a copy. The base's list
                                // is taken as it stands at this point in the loop, so a base that
                                // itself derives from a later peripheral contributes whatever list
                                // it has then.
                                peripheral.Register_List = basePeripheral.Register_List;
                            }
                        }

                        // Build the symbols for the registers.
                        if (peripheral.Register_List != null && peripheral.Register_List.RegisterList != null
                            && peripheral.Register_List.RegisterList.Any())
                        {
                            // Registers are collected here and later re-sorted by name into a new
                            // list.
                            peripheralHeadSymbol.SubSymbols = new List<ProbeSymbol>();

                            // Calculate the size of all the registers here; it's CPU dependent, and is defined in the CMSIS-SVD file.
                            int addressUnitBitsPerRegister = 0;

                            // Both values must be present and non-zero before dividing, which
                            // keeps the division from failing on zero.
                            if (newDevice.AddressUnitBits != null && newDevice.Width != null && (newDevice.AddressUnitBits != 0 && newDevice.Width != 0))
                            {
                                // Integer division gives the number of address units in one
                                // device-width word. For example, width 32 with addressUnitBits 8
                                // gives 4, and width 32 with addressUnitBits 16 gives 2. That
                                // count is later used directly as a byte size.
                                addressUnitBitsPerRegister = (int)(newDevice.Width / newDevice.AddressUnitBits);
                            }

                            // Peripheral settings take precedence over the settings of children.
                            string prefixName = peripheral.PrependToName ?? string.Empty;
                            // Prefix and suffix come from the peripheral and wrap every register
                            // name in it; absent values add nothing.
                            string suffixName = peripheral.AppendToName ?? string.Empty;

                            // Register all the device registers and their subsequent field parameters here.
                            foreach (Register newRegister in peripheral.Register_List.RegisterList)
                            {
                                // Each register becomes one symbol, and its array shape and fields
                                // are decided below.
                                ProbeSymbol registerSymbol = new ProbeSymbol(SymbolsDefinitions.SymbolType.Root);

                                string registerName = string.IsNullOrEmpty(newRegister.Name) ? string.Empty : newRegister.Name;
                                string registerDescription = string.IsNullOrEmpty(newRegister.Description) ? string.Empty : newRegister.Description;
                                // If the AlternateGroup is defined, create a unique internal name that consists of the name and the group.
                                string alternateGroupInternalName = newRegister.AlternateGroup == null ? string.Empty : "_" + newRegister.AlternateGroup;

                                // The "[%s]" placeholder is removed only for dimensioned
                                // registers, e.g. "CH[%s]" with dim 4 becomes "CH". Without dim
                                // the placeholder stays in the name and path.
                                if (registerName.Contains("[%s]"))
                                {
                                    if (newRegister.Dim != null)
                                    {
                                        registerName = registerName.Replace("[%s]", string.Empty);
                                    }
                                }

                                // Order is prefix, name, suffix, then group: prefix "T1_", name
                                // "CR", suffix "_X" and group "G" give "T1_CR_X_G".
                                registerName = prefixName + registerName + suffixName + alternateGroupInternalName;

                                registerSymbol.DataType = "Register";
                                registerSymbol.Parent = peripheralHeadSymbol;
                                registerSymbol.Path = peripheralHeadSymbol.Path + "." + registerName;
                                registerSymbol.IsCompileUnit = false;
                                registerSymbol.IsLoaded = true;
                                registerSymbol.Name = registerName;
                                registerSymbol.Description = registerDescription;
                                // The address is the peripheral base plus the register's hex
                                // offset, formatted as eight hex digits or "N/A" when the offset
                                // does not parse.
                                registerSymbol.MemoryAddressInHex = Get_RegisterMemAddress(peripheralHeadSymbol.MemoryAddress,
                                                                                           newRegister.AddressOffset);
                                registerSymbol.Parent = peripheralHeadSymbol;
                                registerSymbol.OriginalPath = registerSymbol.Path;
                                registerSymbol.IsRegister = true;
                                registerSymbol.FilePath = filePath;

                                // Added to the flat dictionary before its fields are built, so the
                                // register is present even if it has no fields.
                                all_Symbols.Add(registerSymbol.Path, registerSymbol);

                                // Per system, the register size in bits can be set manually, via the 'size' tag, or
                                // implicitly via the 'width' and 'addressUnitBits' tags.
                                if (newRegister.Size != 0)
                                {
                                    // Size is an unsigned value that is 0 when the tag is absent.
                                    // Integer division turns bits into whole bytes, so 16 gives 2
                                    // and 12 gives 1.
                                    registerSymbol.SizeInBytes = (int)(newRegister.Size / 8);
                                }
                                else if (addressUnitBitsPerRegister != 0)
                                {
                                    // Uses the width-derived unit count from above, e.g. 4 for a
                                    // 32-bit device with 8-bit address units.
                                    registerSymbol.SizeInBytes = addressUnitBitsPerRegister;
                                }
                                else
                                {
                                    // Last resort: 32 bits becomes 4 bytes.
                                    registerSymbol.SizeInBytes = DEFAULT_REGISTER_SIZE / 8;
                                }

                                // A register becomes an array only when both dim and dimIncrement
                                // are given; dim alone still strips "[%s]" but leaves a plain
                                // register.
                                if (newRegister.Dim != null && newRegister.DimIncrement != null)
                                {
                                    registerSymbol.IsArray = true;
                                    // Arrays are one-dimensional with dim elements; e.g. dim 8
                                    // gives dimensions {8} with index 0 selected first.
                                    registerSymbol.ArrayDimensions = new List<int> { (int)newRegister.Dim };
                                    registerSymbol.ArraySelectedIndexes = new List<int> { 0 };

                                    // Enable all arrays to be viewed as a collection of 'structures'.
                                    registerSymbol.IsStruct = true;
                                    // The array itself carries no bit mask; its fields keep theirs
                                    // through Configure_Field.
                                    registerSymbol.IsBitField = false;
                                    registerSymbol.Mask_Enabled = false;
                                }

                                // Set the register fields and bit mapping.
                                if (newRegister.Field_List != null && newRegister.Field_List.FieldList != null
                                    && newRegister.Field_List.FieldList.Any())
                                {
                                    // If the symbol is an array the field symbols are stored inside of the StructureMembers.
                                    if (registerSymbol.IsArray)
                                    {
                                        registerSymbol.StructureMembers = new List<ProbeSymbol>();
                                    }
                                    else
                                    {
                                        registerSymbol.SubSymbols = new List<ProbeSymbol>();
                                    }

                                    foreach (Field field in newRegister.Field_List.FieldList)
                                    {
                                        // Field symbols are not added to all_Symbols; they are
                                        // reachable only through their register.
                                        ProbeSymbol subSymbolField = new ProbeSymbol(SymbolsDefinitions.SymbolType.Root);

                                        string fieldName = string.IsNullOrEmpty(field.Name) ? string.Empty : field.Name;
                                        string fieldDescription = string.IsNullOrEmpty(field.Description) ? string.Empty : field.Description;

                                        subSymbolField.DataType = "Field";
                                        subSymbolField.Parent = registerSymbol;
                                        // Path is built from the raw field name, while Name uses
                                        // the null-safe copy above.
                                        subSymbolField.Path = registerSymbol.Path + "." + field.Name;
                                        subSymbolField.IsCompileUnit = false;
                                        subSymbolField.IsLoaded = true;
                                        subSymbolField.Name = fieldName;
                                        subSymbolField.Description = fieldDescription;
                                        // The register address is already unprefixed hex or "N/A",
                                        // and the field shares it because its position is given by
                                        // the bit mask, not by a byte offset.
                                        subSymbolField.MemoryAddressInHex = registerSymbol.MemoryAddressInHex.Replace("0x", string.Empty);
                                        subSymbolField.Parent = registerSymbol;
                                        subSymbolField.IsStructureMember = true;
                                        subSymbolField.OriginalPath = subSymbolField.Path;
                                        subSymbolField.Structure_Member_Offset = 0;
                                        // A field spans the whole register width in bytes;
                                        // Configure_Field narrows it to bits.
                                        subSymbolField.SizeInBytes = registerSymbol.SizeInBytes;
                                        subSymbolField.FilePath = filePath;

                                        // Adds the bit range and appends it to the "Field"
                                        // DataType, e.g. "Field [6...4]".
                                        Configure_Field(subSymbolField, field);

                                        if (registerSymbol.IsArray)
                                        {
                                            registerSymbol.StructureMembers.Add(subSymbolField);
                                        }
                                        else
                                        {
                                            registerSymbol.SubSymbols.Add(subSymbolField);
                                        }
                                    }

                                    // Sort the register fields in alphambetical order.
                                    if (registerSymbol.IsArray && registerSymbol.StructureMembers != null)
                                    {
                                        // OrderBy is stable and uses the default string comparer;
                                        // a new list replaces the old one.
                                        registerSymbol.StructureMembers = new List<ProbeSymbol>(
                                                                          registerSymbol.StructureMembers.OrderBy(s => s.Name));
                                    }

                                    // Sorts the fields of non-array registers the same way.
                                    if (registerSymbol.SubSymbols != null)
                                    {
                                        registerSymbol.SubSymbols = new List<ProbeSymbol>(
                                                                          registerSymbol.SubSymbols.OrderBy(s => s.Name));
                                    }
                                }

                                // Registers are attached to the peripheral in file order and
                                // re-sorted once the loop ends.
                                peripheralHeadSymbol.SubSymbols.Add(registerSymbol);
                            }

                            // Sort the registers in alphambetical order.
                            if (peripheralHeadSymbol.SubSymbols != null)
                            {
                                // Sorting happens after all registers are added, so the sorted
                                // order does not depend on file order.
                                peripheralHeadSymbol.SubSymbols = new List<ProbeSymbol>(peripheralHeadSymbol.SubSymbols.OrderBy(s => s.Name));
                            }
                        }

                        // Peripherals without registers are still attached, as leaf symbols.
                        deviceAuthorSymbol.SubSymbols.Add(peripheralHeadSymbol);
                    }

                    // Sort the deviceAuthorSymbol->subnodes in alphambetical order.
                    if (deviceAuthorSymbol.SubSymbols != null)
                    {
                        // The final tree lists peripherals by name, not in the order they appear
                        // in the file.
                        deviceAuthorSymbol.SubSymbols = new List<ProbeSymbol>(deviceAuthorSymbol.SubSymbols.OrderBy(s => s.Name));
                    }
                }

                // Set only after every peripheral is processed; an exception before this point
                // leaves the result to Parse's catch.
                _symbolFileParsed = true;

                return deviceAuthorSymbol;
            }

            // Reached only when the file name is empty, matching the outputs Parse sets on
            // failure.
            all_Symbols = null;
            unparsedContent = null;
            _symbolFileParsed = false;

            return null;
        }

        /// <summary>
        /// Fills in the ProbeSymbol field symbol structure based on the values in input SVD field.
        /// </summary>
        /// <param name="sField"> The ProbeSymbol field symbol to be filled. </param>
        /// <param name="svdField"> The SVD-defined field containing the source values to be used. </param>
        private void Configure_Field(ProbeSymbol sField, Field svdField)
        {
            // Mask is enabled even when none of the three bit encodings below is present. In that
            // case the start and end bits are left unset and DataType stays "Field".
            sField.Mask_Enabled = true;

            // SVD allows three ways to give a field's bits, tried in this order: bitOffset with
            // bitWidth, then lsb with msb, then bitRange. The first one present wins and the
            // others are ignored.
            if (svdField.BitOffset != null && svdField.BitWidth != null)
            {
                sField.Mask_End_Bit = (int)svdField.BitOffset;
                // Start bit is the highest bit. For example, bitOffset 4 with bitWidth 3 gives end
                // 4 and start 4 + 2 = 6, shown as "[6...4]".
                sField.Mask_Start_Bit = sField.Mask_End_Bit + (int)(svdField.BitWidth - 1);

                sField.DataType += string.Format(" [{0}...{1}]", sField.Mask_Start_Bit, sField.Mask_End_Bit);
                return;
            }

            if (svdField.Lsb != null && svdField.Msb != null)
            {
                // lsb and msb map directly: lsb 0 and msb 7 give "[7...0]".
                sField.Mask_End_Bit = (int)svdField.Lsb;
                sField.Mask_Start_Bit = (int)svdField.Msb;

                sField.DataType += string.Format(" [{0}...{1}]", sField.Mask_Start_Bit, sField.Mask_End_Bit);
                return;
            }

            if (!string.IsNullOrEmpty(svdField.BitRange))
            {
                // The available [#...#] format should be according to DebuggerVariableWindow.Model(Extensions)NET4.
                System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match(svdField.BitRange??"",@"(\d+)\D+(\d+)");

                if (match.Success)
                {
                    // byte.Parse throws for numbers above 255, and that exception ends the whole
                    // parse through Parse's catch.
                    byte[] bits = { byte.Parse(match.Groups[1].Value), byte.Parse(match.Groups[2].Value) };

                    // Sorting makes the order in the text irrelevant: "[0:7]" and "[7:0]" both
                    // give start 7 and end 0.
                    Array.Sort(bits);

                    sField.Mask_Start_Bit = bits[1];
                    sField.Mask_End_Bit = bits[0];
                    sField.DataType += string.Format(" [{0}...{1}]", sField.Mask_Start_Bit, sField.Mask_End_Bit);
                }
            }
        }

        /// <summary>
        /// Convert the base memory address and the register address offset to a
        /// string representing the Hex value of the unsigned 32-bit register address.
        /// </summary>
        /// <param name="baseMemoryAddress"> Memory address from which to calculate offset.</param>
        /// <param name="addressOffset"> The address offset to apply.</param>
        /// <returns> string - Hex representation of the address where the register starts.</returns>
        private string Get_RegisterMemAddress(uint baseMemoryAddress, string addressOffset)
        {
            // Returned unchanged when the offset is not valid hex.
            string memoryAddressInHex = "N/A";

            // Only a lowercase "0x" prefix is removed. An uppercase "0X" is left in place, the hex
            // parse fails, and the result is "N/A".
            addressOffset = addressOffset.Replace("0x", string.Empty);

            // Encode the memory address values to 32bit strings.
            uint result;
            // Parses with invariant culture, so the result does not depend on the machine's locale
            // settings.
            if (uint.TryParse(addressOffset, System.Globalization.NumberStyles.HexNumber,
                              System.Globalization.CultureInfo.InvariantCulture, out result))
            {
                // Unsigned addition, formatted as eight uppercase hex digits without prefix. For
                // example, base 0x40000000 plus offset "0x1C" gives "4000001C".
                memoryAddressInHex = (baseMemoryAddress + result).ToString("X8");
            }

            return memoryAddressInHex;
        }
        #endregion

        #region XML Serializer Definitions

        /// <summary>
        /// Definition of the default members for the C.M.S.I.S.P.e.r.i.p.h.e.r.a.l.Desription.X.M.L.Schema.
        /// </summary>
        public static class Device_Members
        {
            public const string Root = "device";
            public const string Vendor = "vendor";
            public const string VendorId = "vendorID";
            public const string Name = "name";
            public const string Series = "series";
            public const string Version = "version";
            public const string Description = "description";
            public const string LicenseText = "licenseText";
            public const string CPU = "cpu";
            public const string HeaderSystemFilename = "headerSystemFilename";
            public const string Peripherals = "peripherals";
            public const string AddressUnitBits = "addressUnitBits";
            public const string Width = "width";
        }

        /// <summary>
        /// The CPU members.
        /// </summary>
        public static class CPU_Members
        {
            public const string Root = "cpu";
            public const string Name = "name";
            public const string Revision = "revision";
            public const string Endian = "endian";
        }

        /// <summary>
        /// The peripheral members.
        /// </summary>
        public static class Peripheral_Members
        {
            public const string Root = "peripheral";
            public const string DerivedFrom = "derivedFrom";
            public const string Name = "name";
            public const string Dim = "dim";
            public const string DimIncrement = "dimIncrement";
            public const string Version = "version";
            public const string Description = "description";
            public const string GroupName = "groupName";
            public const string PrependToName = "prependToName";
            public const string AppendToName = "appendToName";
            public const string BaseAddress = "baseAddress";
            public const string Registers = "registers";
        }

        /// <summary>
        /// The register members.
        /// </summary>
        public static class Register_Members
        {
            public const string Root = "register";
            public const string Dim = "dim";
            public const string DimIncrement = "dimIncrement";
            public const string DimIndex = "dimIndex";
            public const string Name = "name";
            public const string DisplayName = "displayName";
            public const string Description = "description";
            public const string AddressOffset = "addressOffset";
            public const string Size = "size";
            public const string Fields = "fields";
            public const string AlternateGroup = "alternateGroup";
        }

        /// <summary>
        /// The field members.
        /// </summary>
        public static class Field_Members
        {
            public const string Root = "field";
            public const string Name = "name";
            public const string Description = "description";
            public const string BitOffset = "bitOffset";
            public const string BitWidth = "bitWidth";
            public const string Lsb = "lsb";
            public const string Msb = "msb";
            public const string BitRange = "bitRange";
            public const string Access = "access";
        }

        /// <summary>
        /// The CPU name values.
        /// </summary>
        public enum CPU_NAME
        {
            CM0,
            CM0PLUS,
            CM0_PLUS,
            CM1,
            SC000,
            CM3,
            SC300,
            CM4,
            CM7,
            CA5,
            CA7,
            CA8,
            CA9,
            CA15,
            CA17,
            CA53,
            CA57,
            CA72,
            other
        }

        /// <summary>
        /// The endian values.
        /// </summary>
        public enum CPU_ENDIAN
        {
            little,
            big,
            selectable,
            other
        }

        /// <summary>
        /// Allowed access value settings.
        /// </summary>
        public enum ACCESS_VAL
        {
            [XmlEnum(Name = "read-only")]
            read_only,
            [XmlEnum(Name = "write-only")]
            write_only,
            [XmlEnum(Name = "read-write")]
            read_write,
            [XmlEnum(Name = "writeOnce")]
            writeOnce,
            [XmlEnum(Name = "read-writeOnce")]
            read_writeOnce
        }

        /// <summary>
        /// Root of the deserialized graph; Parse asks for this type from the file.
        /// </summary>
        [Serializable]
        [XmlRoot(Device_Members.Root)]
        public class Device
        {
            [XmlElement(Device_Members.Vendor)]
            public string Vendor { get; set; }

            [XmlElement(Device_Members.VendorId)]
            public string VendorId { get; set; }

            [XmlElement(Device_Members.Name)]
            public string Name { get; set; }

            [XmlElement(Device_Members.Series)]
            public string Series { get; set; }

            [XmlElement(Device_Members.Version)]
            public string Version { get; set; }

            [XmlElement(Device_Members.Description)]
            public string Description { get; set; }

            [XmlElement(Device_Members.LicenseText)]
            public string LicenseText { get; set; }

            [XmlElement(Device_Members.CPU)]
            public CPU CPU_Description { get; set; }

            [XmlElement(Device_Members.HeaderSystemFilename)]
            public string HeaderSystemFilename { get; set; }

            [XmlElement(Device_Members.Peripherals)]
            public Peripherals Peripherals_List { get; set; }

            /// <summary>
            /// Nullable so an absent tag stays null and skips the width-based size calculation.
            /// </summary>
            [XmlElement(Device_Members.AddressUnitBits)]
            public uint? AddressUnitBits { get; set; }

            [XmlElement(Device_Members.Width)]
            public uint? Width { get; set; }
        }

        /// <summary>
        /// Deserialized from the device's cpu element; none of its values feed the symbol tree.
        /// </summary>
        [Serializable]
        [XmlRoot(CPU_Members.Root)]
        public class CPU
        {
            [XmlElement(CPU_Members.Name)]
            public CPU_NAME Name { get; set; }

            [XmlElement(CPU_Members.Revision)]
            public string Revision { get; set; }

            [XmlElement(CPU_Members.Endian)]
            public CPU_ENDIAN Endian { get; set; }
        }

        /// <summary>
        /// Wraps the peripherals element; each peripheral child becomes one list entry.
        /// </summary>
        [Serializable]
        [XmlRoot("peripherals")]
        public class Peripherals
        {
            [XmlElement("peripheral", typeof(Peripheral))]
            public List<Peripheral> PeripheralList { get; set; }
        }

        /// <summary>
        /// Peripheral element; Dim and DimIncrement are read, but Configure_Device uses neither.
        /// </summary>
        [Serializable]
        [XmlRoot(Peripheral_Members.Root)]
        [DebuggerDisplay("Name={Name} - Description={Description}")]
        public class Peripheral
        {
            [XmlAttribute(Peripheral_Members.DerivedFrom)]
            public string DerivedFrom { get; set; }

            [XmlElement(Peripheral_Members.Name)]
            public string Name { get; set; }

            [XmlElement(Peripheral_Members.Dim)]
            public uint Dim { get; set; }

            [XmlElement(Peripheral_Members.DimIncrement)]
            public uint DimIncrement { get; set; }

            [XmlElement(Peripheral_Members.Version)]
            public string Version { get; set; }

            [XmlElement(Peripheral_Members.Description)]
            public string Description { get; set; }

            [XmlElement(Peripheral_Members.GroupName)]
            public string GroupName { get; set; }

            [XmlElement(Peripheral_Members.PrependToName)]
            public string PrependToName { get; set; }

            [XmlElement(Peripheral_Members.AppendToName)]
            public string AppendToName { get; set; }

            [XmlElement(Peripheral_Members.BaseAddress)]
            public string BaseAddress { get; set; }

            [XmlElement(Peripheral_Members.Registers)]
            public Registers Register_List { get; set; }
        }

        /// <summary>
        /// Wraps the registers element; each register child becomes one list entry.
        /// </summary>
        [Serializable]
        [XmlRoot("registers")]
        public class Registers
        {
            [XmlElement("register", typeof(Register))]
            public List<Register> RegisterList { get; set; }
        }

        /// <summary>
        /// Register element; Dim and DimIncrement are nullable so their absence can be tested when
        /// deciding whether a register is an array.
        /// </summary>
        [Serializable]
        [XmlRoot(Register_Members.Root)]
        [DebuggerDisplay("Name={Name} - Description={Description}")]
        public class Register
        {
            [XmlElement(Register_Members.Dim)]
            public uint? Dim { get; set; }

            [XmlElement(Register_Members.DimIncrement)]
            public uint? DimIncrement { get; set; }

            [XmlElement(Register_Members.DimIndex)]
            public string DimIndex { get; set; }

            [XmlElement(Register_Members.Name)]
            public string Name { get; set; }

            [XmlElement(Register_Members.DisplayName)]
            public string DisplayName { get; set; }

            [XmlElement(Register_Members.Description)]
            public string Description { get; set; }

            [XmlElement(Register_Members.AddressOffset)]
            public string AddressOffset { get; set; }

            /// <summary>
            /// Non-nullable, so an absent size tag reads as 0, which Configure_Device treats as
            /// "not given".
            /// </summary>
            [XmlElement(Register_Members.Size)]
            public uint Size { get; set; }

            [XmlElement(Register_Members.Fields)]
            public Fields Field_List { get; set; }

            [XmlElement(Register_Members.AlternateGroup)]
            public string AlternateGroup { get; set; }
        }

        /// <summary>
        /// Field element; its bit-position members are nullable so Configure_Field can tell which
        /// encoding the file used.
        /// </summary>
        [Serializable]
        [XmlRoot(Field_Members.Root)]
        [DebuggerDisplay("Name={Name} - Description={Description}")]
        public class Field
        {
            [XmlElement(Field_Members.Name)]
            public string Name { get; set; }

            [XmlElement(Field_Members.Description)]
            public string Description { get; set; }

            [XmlElement(Field_Members.BitOffset)]
            public uint? BitOffset { get; set; }

            [XmlElement(Field_Members.BitWidth)]
            public uint? BitWidth { get; set; }

            [XmlElement(Field_Members.Lsb)]
            public uint? Lsb { get; set; }

            [XmlElement(Field_Members.Msb)]
            public uint? Msb { get; set; }

            [XmlElement(Field_Members.BitRange)]
            public string BitRange { get; set; }

            [XmlElement(Field_Members.Access)]
            public ACCESS_VAL Access { get; set; }
        }

        /// <summary>
        /// Wraps the fields element; each field child becomes one list entry.
        /// </summary>
        [Serializable]
        [XmlRoot("fields")]
        public class Fields
        {
            [XmlElement("field", typeof(Field))]
            public List<Field> FieldList { get; set; }
        }
        #endregion
    }
}
