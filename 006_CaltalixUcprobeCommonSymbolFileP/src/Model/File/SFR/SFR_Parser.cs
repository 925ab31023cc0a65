/*
 * Reads an SFR symbol file, in which each line `sfr = "name", "zone", address, size, ...` declares
 * a register or, when the quoted name is dotted, a field of one. It turns that text into a tree of
 * ProbeSymbol objects: a device root, peripherals below it, registers below those and bit fields
 * at the bottom. Parse builds the device from the file name and passes the text to
 * Get_Peripherals, which splits it into sections of consecutive sfr lines, each optionally headed
 * by `;` comment lines that name it. Each section goes to Get_Registers, which pairs every
 * register line with the dotted lines after it and hands those to Get_Fields. At every level
 * children are sorted by name and kept only when their SizeInBytes2 is positive; addresses are
 * normalised by Get_RegisterMemAddress and hex bit masks become bit ranges through HelpMethods.
 */
namespace Caltalix.Ucprobe.Common.SymbolFileParser.Model.File.SFR
{
    using Caltalix.Ucprobe.Symbols.Common.Definition;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;

    #region SFR - Base

    /// <summary>
    /// SFR Implementation of SymbolFileParser.
    ///     _Parse -> filePath
    /// </summary>
    internal class SFR_Parser : Common.Template.SymbolFile_Template
    {
        #region Private Members

        private const string SFR_Prefix = "sfr =";
        private const string GROUP_Prefix = "group =";
        /// <summary>
        /// Description given to every device root that Parse builds.
        /// </summary>
        private const string DEFAULT_DESC = "Declarations of SFR registers, SFR groups and SFR reset values";

        #endregion

        #region Construction

        /// <summary>
        /// The first read of Instance creates one SFR_Parser and stores it in _instance; every
        /// later read returns that same object.
        /// </summary>
        public static ISymbolFileParser Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new SFR_Parser();
                }

                return _instance;
            }
        }

        private static ISymbolFileParser _instance;

        #endregion

        #region IStaticSymbolFileParser

        /// <summary>
        /// Returns the device root only when the file exists and its text is non-empty; otherwise
        /// all three out values become null or false and null is returned, so callers must check
        /// _symbolFileParsed before using the dictionaries. On success all_Symbols holds the device
        /// under its Path, and unparsedContent is empty.
        /// </summary>
        public override ProbeSymbol Parse(String filePath, out Boolean _symbolFileParsed, out Dictionary<String, ProbeSymbol> all_Symbols, out Dictionary<String, ELF.Auxiliary.NodeContent> unparsedContent, BackgroundWorker worker = null)
        {
            if (File.Exists(filePath))
            {
                String fileContent = String.Empty;

                // Parse File:
                //-------------
                fileContent = File.ReadAllText(filePath);

                if (!String.IsNullOrEmpty(fileContent))
                {
                    all_Symbols = new Dictionary<string, ProbeSymbol>();
                    unparsedContent = new Dictionary<string, ELF.Auxiliary.NodeContent>();

                    ProbeSymbol sDevice = new ProbeSymbol(SymbolsDefinitions.SymbolType.CompilerVariable);
                    // The device name is the file name without folder or extension, upper-cased: a
                    // file mcu_a.sfr gives "MCU_A". This name starts every Path built below it,
                    // e.g. "MCU_A.Timer.CTRL.EN".
                    sDevice.Name = Path.GetFileNameWithoutExtension(filePath).ToUpper();
                    sDevice.Description = DEFAULT_DESC;
                    sDevice.LastModifiedOn = File.GetLastWriteTime(filePath);
                    sDevice.IsSymbolFile = true;
                    sDevice.IsCompileUnit = true;
                    sDevice.DataType = "Device";
                    sDevice.FilePath = filePath;
                    sDevice.Path = sDevice.Name;
                    sDevice.IsLoaded = true;
                    sDevice.OriginalPath = sDevice.Path;
                    sDevice.MemoryAddressInHex = "N/A";

                    all_Symbols.Add(sDevice.Path, sDevice);

                    // Get Peripherals.
                    //-----------------
                    List<ProbeSymbol> peripherals = Get_Peripherals(fileContent, sDevice, filePath);

                    if (peripherals.Any())
                    {
                        // Peripherals are stored as a copy sorted by name; with none, SubSymbols
                        // keeps whatever value the constructor gave it.
                        sDevice.SubSymbols = new List<ProbeSymbol>(peripherals.OrderBy(s => s.Name));
                    }
                                                                        
                    _symbolFileParsed = true;
                    return sDevice;
                }
            }

            all_Symbols = null;
            unparsedContent = null;
            _symbolFileParsed = false;
            return null;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Cuts the file text into sections and turns each section into a peripheral symbol whose
        /// registers come from Get_Registers.
        /// </summary>
        private List<ProbeSymbol> Get_Peripherals(String content, ProbeSymbol sDevice, String filePath)
        {
            List < ProbeSymbol > peripherals = new List<ProbeSymbol>();

            // A section is an optional run of lines starting with ';' followed by one or more sfr
            // = "..." lines separated only by whitespace. It ends at the first line that is
            // neither, so a run of sfr lines with no comment above still forms its own unnamed
            // section.
            String pattern = @"(?xi)                        # ignore spaces(x), case(i), 
                            (?<header>                  # header:
                                ( (\n|^) ; .+ )+            # Math  ; at the start of the line continue selecting until end of line
                            )?                          # optional header.
  
                            (?<content>                 # content of section
                                (
                                    [\r\n\s]*               # find white space before:
                                    sfr \s* = \s*           # sfr = 
                                    "" [^""]+ ""            # 'someVarName'
                                    [^\r\n]+                # continue selecting until end of line
                                )+                      # repeat selecting more lines that start with sfr = ....
                            )";
            
            Match match_Group = Regex.Match(content, pattern);

            Int32 grp_id = 0;

            while (match_Group.Success)
            {
                //----------------
                //  E X T R A C T | Name ;++++++++++++++++++++
                //----------------
                String groupName = Regex.Replace(match_Group.Groups["header"].Value, @"[;=-]", " ").Trim().Split(new char[]{'\r'})[0];
                // The name comes from the header with ;, = and - turned into spaces, then trimmed
                // and cut at the first '\r'. For example, "; ---- Timer Group ----" gives "Timer
                // Group". A section without a header becomes "Sfr Section 1", "Sfr Section 2", and
                // so on, counting only unnamed sections.
                if (String.IsNullOrEmpty(groupName))
                {
                    grp_id++;
                    groupName = "Sfr Section " + grp_id;
                }

                //--------------------
                //  E X T R A C T | Peripherals
                //--------------------
                ProbeSymbol sPeripheral = new ProbeSymbol(SymbolsDefinitions.SymbolType.CompilerVariable);

                // " Group" is removed after the default name is chosen, so "Timer Group" becomes
                // "Timer". The replace is case-sensitive and applies anywhere in the name.
                groupName = groupName.Replace(" Group", String.Empty);

                sPeripheral.DataType = "Peripheral";
                sPeripheral.Parent = sDevice;
                sPeripheral.Name = groupName;
                // Peripheral paths chain from the device, e.g. "MCU_A.Timer".
                sPeripheral.Path = sDevice.Path + "." + sPeripheral.Name;
                sPeripheral.IsCompileUnit = true;
                sPeripheral.FilePath = filePath;
                sPeripheral.IsLoaded = true;
                sPeripheral.MemoryAddressInHex = "N/A";
                sPeripheral.Description = String.Empty;
                sPeripheral.IsSymbolFile = false;
                sPeripheral.Parent = sDevice;
                sPeripheral.OriginalPath = sPeripheral.Path;

                // The whole block of sfr lines in the section goes to Get_Registers in one piece.
                String group_Content = match_Group.Groups["content"].Value;

                if (!String.IsNullOrEmpty(group_Content))
                {
                    List<ProbeSymbol> registers = Get_Registers(group_Content, sPeripheral, filePath);

                    if (registers.Any())
                    {
                        sPeripheral.SubSymbols = new List<ProbeSymbol>(registers.OrderBy(s => s.Name));
                    }
                }

                if (sPeripheral.SizeInBytes2 > 0)
                {
                    peripherals.Add(sPeripheral);
                }

                // NextMatch resumes after the end of this section, so each sfr line belongs to at
                // most one peripheral.
                match_Group = match_Group.NextMatch();
            }

            return peripherals;
        }

        /// <summary>
        /// Turns a section's sfr lines into register symbols, each carrying the field symbols that
        /// Get_Fields builds from its dotted child lines.
        /// </summary>
        private List<ProbeSymbol> Get_Registers(String content, ProbeSymbol sPeripheral, String filePath)
        {
             List<ProbeSymbol> registers = new List<ProbeSymbol>();

            // The header captures a register line: quoted name, quoted zone, a hex address with an
            // optional 0x, and a decimal size. The children group then collects the following
            // lines whose quoted name is that register's name plus a dot, through \k<name>. For
            // example, after "CTRL", the lines "CTRL.EN" and "CTRL.MODE" are gathered, and
            // "STATUS" ends the run.
            String pattern = @"(?xi)                                # ignore spaces(x), case(i), 
                        (?<header>
                            [\n\s]*
                            sfr  [ \t]* =  [ \t]*
                                ""(?<name>[^""]+)""             # name
                            [ \t]* ,
                            [ \t]*  
                                ""(?<zone>[^""]+)""             # zone
                            [ \t]* ,
                            [ \t]*  (:?0x)?  
                                (?<address>[0-9a-f]+)           # address
                            [ \t]* ,
                            [ \t]*  
                                (?<size> \d+)                   # size   
                            [ \t]*
                            
                            [^\r\n]*                            # continue selecting until end of line
                        )
                        (?<children>
                            (
                                [\n\s]*
                                sfr  [ \t]* =  [ \t]*
                                "" \k<name>  \. [^""]+  ""  [ \t]* ,  .+
                            )*
                        )";

            Match match_Register = Regex.Match(content, pattern);

            // Each match consumes its child lines, so NextMatch resumes after them and field lines
            // are never read as registers themselves.
            while (match_Register.Success)
            {
                //----------------
                //  EXTRACT | Name 
                //----------------
                String name =     match_Register.Groups["name"].Value;
                String sizeStr =    match_Register.Groups["size"].Value;
                String mem_address = match_Register.Groups["address"].Value;
                String childContent = match_Register.Groups["children"].Value;

                if (!String.IsNullOrEmpty(name) && !String.IsNullOrEmpty(mem_address) && !String.IsNullOrEmpty(sizeStr))
                {
                    //----------------
                    //  ADD | SYMBOL
                    //----------------
                    Int32 sizeInt = 0;
                    // A size too large for Int32, such as 99999999999, fails TryParse, and the
                    // register is skipped together with all its child lines.
                    if (Int32.TryParse(sizeStr, out sizeInt))
                    {
                        ProbeSymbol sRegister = new ProbeSymbol(SymbolsDefinitions.SymbolType.CompilerVariable);

                        // Removes the peripheral name plus a dot wherever it occurs. With
                        // peripheral "Timer", "Timer.CTRL" becomes "CTRL", while a name without
                        // that prefix stays whole.
                        name = name.Replace(sPeripheral.Name + ".", String.Empty);
                        sRegister.DataType = "Register";
                        sRegister.Parent = sPeripheral;
                        sRegister.Path = sPeripheral.Path + "." + name;
                        sRegister.IsCompileUnit = false;
                        sRegister.IsLoaded = true;
                        sRegister.Name = name;
                        sRegister.Description = String.Empty;
                        // The address is stored as eight upper-case hex digits, or "N/A" if it
                        // cannot be read as hex.
                        sRegister.MemoryAddressInHex = Get_RegisterMemAddress(mem_address);
                        sRegister.Parent = sPeripheral;
                        sRegister.OriginalPath = sRegister.Path;
                        sRegister.IsRegister = true;
                        sRegister.FilePath = filePath;
                        sRegister.SizeInBytes = sizeInt;

                        // childContent is empty when no dotted lines follow the register line; the
                        // register then gets no fields.
                        if (!String.IsNullOrEmpty(childContent))
                        {
                            List < ProbeSymbol > fields = Get_Fields(childContent, sRegister, filePath);

                            if (fields.Any())
                            {
                                sRegister.SubSymbols = new List<ProbeSymbol>(fields.OrderBy(s => s.Name));
                            }
                        }

                        if (sRegister.SizeInBytes2 > 0)
                        {
                            registers.Add(sRegister); 
                        }
                    }
                }

                match_Register = match_Register.NextMatch();
            }

            return registers;
        }

        /// <summary>
        /// Builds one field symbol per sfr line in a register's child block and gives each a bit
        /// range taken from bitRange, bitMask, or neither.
        /// </summary>
        private List<ProbeSymbol> Get_Fields(String content, ProbeSymbol sRegister, String filePath)
        {
            List<ProbeSymbol> fields = new List<ProbeSymbol>();

            // Everything after the first dot in the quoted name becomes name; zone, address and
            // size are read as for registers. The optional base, bitRange and bitMask settings are
            // recognised only in that order directly after the size, and the rest of the line is
            // ignored. For example, sfr = "CTRL.EN", "Memory", 0x40000000, 4, bitRange=0-3.
            Regex r_Field = new Regex(@"(?xi)                           # ignore spaces(x), case(i)
                            [\n\s]*                         
                            sfr  [ \t]* =                   
                            [ \t]*
                                ""  [^\.]+  \. (?<name>[^""]+)""  
                            [ \t]* ,
                            [ \t]*  
                                ""  (?<zone>[^""]+)""   
                            [ \t]* ,
                            [ \t]*  (:?0x)?  
                                (?<address>[0-9a-f]+)   
                            [ \t]* ,
                            [ \t]*  
                                (?<size> \d+)   
                            [ \t]* ,?

                            # OPTIONAL PARAMETERS: ---------------------------

                            (                                           # BASE
                                [ \t]*  base [ \t]* = [ \t]* 
                                    (?<base>\d+)  
                                [ \t]* [,;]? 
                            )?
                            (                                           # BITRANGE
                                [ \t]*  bitRange [ \t]* = [ \t]* 
                                    (?<bitRange> [0-9\-]+ ) 
                            )?
                            (                                           # BITMASK
                                [ \t]*  bitMask [ \t]* = [ \t]* (:?0x)? 
                                    (?<bitMask>[0-9a-f]+) 
                            )?

                            [^\r\n]*                                    # SELECT UNTIL END OF LINE                
                        ");

            Match field_Match = (r_Field.Match(content));
            while (field_Match.Success)
            {
                String name = field_Match.Groups["name"].Value;
                String sizeStr = field_Match.Groups["size"].Value;   
                String mem_address = field_Match.Groups["address"].Value;

                String bitRangeStr = field_Match.Groups["bitRange"].Value;
                String bitMask =  field_Match.Groups["bitMask"].Value;              

                if (!String.IsNullOrEmpty(name) && !String.IsNullOrEmpty(mem_address) && !String.IsNullOrEmpty(sizeStr))
                {
                    //----------------
                    //  ADD | SYMBOL
                    //----------------
                    Int32 sizeInt = 0;
                    if (Int32.TryParse(sizeStr, out sizeInt))
                    {
                        ProbeSymbol sField = new ProbeSymbol(SymbolsDefinitions.SymbolType.CompilerVariable);

                        // For a child line "Timer.CTRL.EN", the regex yields "CTRL.EN"; with the
                        // register named "CTRL", this replace leaves "EN".
                        name = name.Replace(sRegister.Name + ".", String.Empty);
                        sField.DataType = "Field";
                        sField.Parent = sRegister;
                        sField.Path = sRegister.Path + "." + name;
                        sField.IsCompileUnit = false;
                        sField.IsLoaded = true;
                        sField.Name = name;
                        sField.Description = String.Empty;
                        // Each field takes the address from its own line, not its register's.
                        sField.MemoryAddressInHex = Get_RegisterMemAddress(mem_address);
                        sField.Parent = sRegister;
                        sField.IsStructureMember = true;
                        sField.OriginalPath = sField.Path;
                        sField.Structure_Member_Offset = 0;
                        sField.SizeInBytes = sizeInt;
                        sField.FilePath = filePath;

                        // bitRange takes priority; bitMask is used only when no range is given on
                        // the line.
                        if (!String.IsNullOrEmpty(bitRangeStr))
                        {
                            sField.Mask_Enabled = true;

                            // One number marks a single bit, with start equal to end. For "4-7",
                            // Mask_End_Bit becomes 4 and Mask_Start_Bit becomes 7, so DataType is
                            // "Field [7...4]". A range with two dashes splits into three parts,
                            // and neither branch runs. An empty part, as in "-3", or a value above
                            // 255 makes byte.Parse throw.
                            String[] split = bitRangeStr.Split(new char[]{'-'});
                            if (split.Length == 1)
                            {
                                sField.Mask_Start_Bit = sField.Mask_End_Bit = byte.Parse(split[0]);
                                sField.DataType += String.Format(" [{0}...{1}]", sField.Mask_Start_Bit, sField.Mask_End_Bit) ;
                            }
                            else  if (split.Length == 2)
                            {
                                sField.Mask_End_Bit      = byte.Parse(split[0]);
                                sField.Mask_Start_Bit    = byte.Parse(split[1]);
                                sField.DataType +=  String.Format(" [{0}...{1}]", sField.Mask_Start_Bit, sField.Mask_End_Bit);
                            }
                        }
                        else if (!String.IsNullOrEmpty(bitMask))
                        {
                            sField.Mask_Enabled = true;

                            byte? bitStart;
                            byte? bitEnd;
                            // For mask "0F0", GetRange gives lowest bit 4 and highest bit 7, so
                            // the field ends up with start 7 and end 4.
                            HelpMethods.MaskToBitRange(bitMask, out bitStart, out bitEnd);
                            // GetRange returns the lowest bit as "start" and the highest as "end",
                            // so they are crossed here to fit this class's start/end meaning: start
                            // is the high bit, as in the SVD parser and the masked write.
                            sField.Mask_End_Bit = bitStart.Value;
                            sField.Mask_Start_Bit = bitEnd.Value;

                            sField.DataType += String.Format(" [{0}...{1}]", sField.Mask_Start_Bit, sField.Mask_End_Bit);
                        }
                        else
                        {
                            // With no range or mask the field is still masked, as the single bit
                            // 0, and DataType becomes "Field [0...0]".
                            sField.Mask_Enabled = true;

                            sField.Mask_Start_Bit = sField.Mask_End_Bit = 0;
                            sField.DataType += String.Format(" [{0}...{1}]", sField.Mask_Start_Bit, sField.Mask_End_Bit);
                        }              
       
                        if (sField.SizeInBytes2 > 0)
                        {
                            fields.Add(sField);
                        }
                    }
                }

                field_Match = field_Match.NextMatch();
            }

            return fields;
        }

        /// <summary>
        /// Parses the text as hex with invariant culture and formats it as eight upper-case digits,
        /// so "4000a0" becomes "004000A0". Text that is not hex, or a value larger than UInt32,
        /// gives "N/A".
        /// </summary>
        private String Get_RegisterMemAddress(String register_memAddress)
        {
            UInt32 mem_Address;
            String strMem_Address = "N/A";

            register_memAddress = register_memAddress.Replace("0x", String.Empty);

            if (UInt32.TryParse(register_memAddress, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out mem_Address))
            {
                strMem_Address = mem_Address.ToString("X8");
            }
            return strMem_Address;
        }
    
        #endregion

    }

    #endregion

    #region Helping methods

    public static class HelpMethods
    {
        /// <summary>
        /// Both outputs always receive values; a mask with no set bit gives 0 for both.
        /// </summary>
        public static void MaskToBitRange( String bitMask , out Nullable<byte> bitStart , out Nullable<byte> bitEnd )
        {
             byte[]  data = StringToByteArray(bitMask);

             byte startOut;
             byte endOut;
             GetRange(data, out startOut, out endOut);
             bitStart = startOut;
             bitEnd = endOut;
        }
        
        /// <summary>
        /// Reads hex digit pairs from the left, most significant byte first, and pads an odd length
        /// with a leading "0": "1F0" becomes "01F0", giving {0x01, 0xF0}. An empty string gives an
        /// empty array, and non-hex characters make Convert.ToByte throw.
        /// </summary>
        private static byte[] StringToByteArray(String hex)
        {
            Int32 len = hex.Length;

            if (len % 2 == 1)
            {
                len++;
                hex = "0" + hex;
            }
            byte[] arr = new byte[len / 2];
            for (int i = 0; i < len; i += 2)
            {
                String str = hex.Substring(i, 2);
                arr[i / 2] = Convert.ToByte(str, 16);
            }

            return arr;
        }

        //its much simpler to get the bits using BitArray compared to bit-manipulations
        //there is still bit manipulations when building the byte array anyway...
        static void GetRange(byte[] data, out byte left, out byte right)
        {
            left = 0;
            right = 0;

            // Reversing puts the least significant byte first, and BitArray numbers bits from the
            // low bit of the first byte, so each index equals that bit's position in the mask
            // value. The array is reversed in place.
            Array.Reverse(data);
            var bits = new System.Collections.BitArray(data);

            // Finds the lowest set bit and stores it in left; if no bit is set, both outputs stay
            // 0.
            byte i = 0;
            for (; i < bits.Length; i++)
	        {
	            if (bits[i])
	            {
                    left = i;
		            break;
	            }
	        }
        
            // Continues from left while bits stay set, so right is the top of the first unbroken
            // run of ones. For mask 0x1F0 this gives left 4 and right 8. For 0x05, right stays 0
            // because bit 1 is clear, and the higher bit is ignored.
            while (i < bits.Length && bits[i])
            {
                right = i;
                i++;
            }
        }

    #endregion
    }
}
