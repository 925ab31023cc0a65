/*
 * Resolves a configuration symbol path, such as an indexed array element, to a target symbol with
 * a concrete memory address. It then encodes a text value into the bytes to write there.
 * GetValueToWriteDataType sorts the text value into a CfgDataType by its form. ExtractInfo looks
 * up the path without its brackets through the diagram node, adds the byte offset of each digit
 * index to the base address, and sets TargetSymbol and Status. When a write type is set, it calls
 * GetWritableValue, which fills DataToWrite and uses StringToByteArray for hexadecimal text.
 * Status starts as Sucessful and a failure replaces it with a specific code, after which the
 * remaining steps are skipped.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Globalization;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.TargetConfig.Models;
using Caltalix.Ucprobe.Symbols.Common.Definition;

namespace Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.TargetConfig.ViewModel
{
    static class ExtractInfoFromSymbol
    {

        /// <summary>
        /// Reads the text as two-digit hex pairs. For example, "1A2B" gives {0x1A, 0x2B} and an
        /// empty string gives an empty array. An odd length makes the last Substring throw, which
        /// the hexadecimal branch of GetWritableValue turns into ValueOutOfBoundX.
        /// </summary>
        public static byte[] StringToByteArray ( string hex )
        {
            return Enumerable.Range ( 0, hex.Length ).Where ( x => x % 2 == 0 ).Select ( x => Convert.ToByte ( hex.Substring ( x, 2 ), 16 ) ).ToArray ();
        }

        // This method retrieves information about the symbol
        // It complete the 'ParsedSymbol' portion of the the object' properties
        public static void ExtractInfo(CustomDiagramNode diagramNode, ref SymbolToSendToTarget symbolToSendToTarget)
        {
            //par default, all is great
            symbolToSendToTarget.Status = ParsedSymbolStatus.Sucessful;
            // symbol full path
            var symbol = symbolToSendToTarget.ParsedSymbol.SymFullPath;
            // symbol without index or structure member
            var symbolWithoutIndexOrNested = Regex.Replace(symbol, @"(?x) \[  [^\]]+ \]", "");
            // Cleared first so that an early return for an unknown symbol leaves no stale symbol
            // from an earlier call.
            symbolToSendToTarget.TargetSymbol = null;
            // Use the 'GetSymbolInformationCommand' function to get information about the symbol without index or nested structure
            var targetSymbol = diagramNode.GetSymbolInformationCommand(symbolWithoutIndexOrNested, false, false);
            // if the returned object is null, the symbol hads not been found
            if (targetSymbol == null || targetSymbol.Name == "N/A")
            {
                symbolToSendToTarget.Status = ParsedSymbolStatus.UnknownSymbol;
                return;
            }
            // Later steps work on the result of Clone rather than on the object the lookup
            // returned. The as-cast yields null if Clone returns another type.
            symbolToSendToTarget.TargetSymbol = targetSymbol.Clone() as ProbeSymbol;
            // pointers are not supported
            if ((symbolToSendToTarget.TargetSymbol.DataType ?? "").Contains("*"))
            {
                // A null DataType counts as empty, and any '*' in it, as in "int *", stops here.
                symbolToSendToTarget.Status = ParsedSymbolStatus.NotSupportedPointerX;
                return;
            }
            if (symbolToSendToTarget.TargetSymbol.IsArray)
            {
                symbolToSendToTarget.TargetSymbol.SizeInBytes = symbolToSendToTarget.TargetSymbol.SizeInBytes;
            }
            // Address of the 'symbol without index or nested structure'
            long addressSymbolWithoutIndexOrNested;
            try
            {
                // Only a leading lowercase "0x" is stripped before the hex parse, so "0x20001000"
                // becomes 0x20001000. A null, empty or non-hex address throws and is reported as
                // MemoryAddressNotAvailable.
                addressSymbolWithoutIndexOrNested = Int64.Parse(Regex.Replace(symbolToSendToTarget.TargetSymbol.MemoryAddressInHex, "^0x", ""), NumberStyles.HexNumber);
            }
            catch
            {
                symbolToSendToTarget.Status = ParsedSymbolStatus.MemoryAddressNotAvailable;
                return;
            }


            // and yes, the symbol has an index or is a structure member
            var hasIndexOfStructureMember = false;
            // while the !*!#@$%ù!#!!  string has indexes
            while (symbol != symbolWithoutIndexOrNested)
            {
                // Each pass removes one digit index from symbol. When none are left, symbol equals
                // the stripped path and the loop ends. Any exception in a pass sets the status and
                // breaks out.
                try
                {
                    // at least one parsing will be performed
                    hasIndexOfStructureMember = true;

                    // Takes the leading name up to the first '[', its first index and the indexes
                    // right after it, e.g. "arr[3][1]" gives "arr", 3 and "[1]"; a path without a
                    // digit index fails the match, and the failed lookup or parse lands in the catch.
                    var match = Regex.Match(symbol, @"(?x) ^ ([^\[]+) \[ (\d+) \] ((?:\[\d+\])*)");
                    // The leading name is looked up on every pass. Passes only remove brackets, so
                    // the name stays the same, e.g. "arr" for both "arr[3][1]" and "arr[1]".
                    var dataTypeSymbol = diagramNode.GetSymbolInformationCommand(match.Groups[1].Value, false, false);
                    // An index steps over whole rows of the dimensions after it, e.g. the 3 in
                    // "arr[3][1]" of arr[4][5] steps over 3 * 5 elements.
                    var laterDimensions = Regex.Matches(match.Groups[3].Value, @"\[").Count;
                    // Skip keeps the last laterDimensions entries of ArrayDimensions. With no
                    // later indexes, Skip(Count) keeps none and the product is 1. For arr[4][5],
                    // the second pass on "arr[1]" adds one more element, so "arr[3][1]" ends 3 * 5
                    // + 1 = 16 elements past the base.
                    var elementsPerIndex = dataTypeSymbol.ArrayDimensions == null ? 1 : dataTypeSymbol.ArrayDimensions.Skip(dataTypeSymbol.ArrayDimensions.Count - laterDimensions).Aggregate(1, (product, dimension) => product * dimension);
                    // Compute the new address given the index and size in bytes of the parent
                    addressSymbolWithoutIndexOrNested += dataTypeSymbol.SizeInBytes * elementsPerIndex * int.Parse(match.Groups[2].Value);
                    // the last index is removed
                    // in the next loop, we remove the most inner structure
                    int counter = 0;
                    // The counter lets the evaluator blank only the first "[digits]" match and
                    // keep the rest. "arr[3][1]" becomes "arr[1]" and then "arr", so each pass
                    // sees one fewer later dimension.
                    symbol = Regex.Replace(symbol, @"\[\d+\]", x => ++counter == 1
                                                               ? ""
                                                               : x.Value);
                }
                catch
                {
                    // A failed lookup, a parse error or an overflowing index ends the loop. The
                    // partly summed address is then dropped by the status check below.
                    symbolToSendToTarget.Status = ParsedSymbolStatus.MemoryAddressNotAvailable;
                    break;
                }
            }

            // if there was a problem, leave
            if (symbolToSendToTarget.Status != ParsedSymbolStatus.Sucessful) return;

            // it is time to check if the 'symbol' had an index or was a structure member
            // if it was the case, we need to replace some elements
            if (hasIndexOfStructureMember)
            {
                // The name is saved first because the constructor call below takes no name.
                var symbolName = symbolToSendToTarget.TargetSymbol.Name;
                // The rebuilt symbol carries the computed address as uppercase hex without "0x",
                // e.g. 0x20001040 becomes "20001040". Size, data type and array flag are those of
                // the stripped lookup, and the symbol type is set to Variable.
                symbolToSendToTarget.TargetSymbol = new ProbeSymbol(symbolToSendToTarget.TargetSymbol.SizeInBytes,
                                                                    addressSymbolWithoutIndexOrNested.ToString("X"),
                                                                    symbolToSendToTarget.TargetSymbol.DataType,
                                                                    SymbolsDefinitions.SymbolType.Variable,
                                                                    symbolToSendToTarget.TargetSymbol.IsArray);
                symbolToSendToTarget.TargetSymbol.Name = symbolName;
            }
            // special case: void
            if (symbolToSendToTarget.TargetSymbol.SizeInBytes < 1)
            {
                // Covers a size of zero or less, found either by the lookup or kept on the rebuilt
                // symbol.
                symbolToSendToTarget.Status = ParsedSymbolStatus.NotSupportedVoid;
                return;
            }

            // if write command is pending
            if (symbolToSendToTarget.DataToWriteType != CfgDataType.Unknown)
            {
                // DataToWrite is built only when a write type other than Unknown is set. Unknown
                // is also what GetValueToWriteDataType returns for text it cannot classify.
                GetWritableValue(symbolToSendToTarget);
            }

        }

        /// <summary>
        /// Turns ParsedSymbol.ValueToWrite into DataToWrite according to DataToWriteType, bounded
        /// by the symbol size. Failures set ValueOutOfBoundX. The string and hex branches also null
        /// DataToWrite, while the numeric branches keep the zeroed buffer they allocated, so only
        /// Status marks the failure there.
        /// </summary>
        private static void GetWritableValue(SymbolToSendToTarget symbolToSendToTarget)
        {
            // the size is the size of the symbol... passed by the manifest
            var symbolSize = symbolToSendToTarget.TargetSymbol.SizeInBytes;
            // string
            if (symbolToSendToTarget.DataToWriteType == CfgDataType.String)
            {
                try
                {
                    // too long to fit the destination
                    if (symbolToSendToTarget.ParsedSymbol.ValueToWrite.Length > symbolSize + 2) throw new Exception();
                    // Drops the first and last characters, which are the quotes that the String
                    // pattern requires.
                    var s = symbolToSendToTarget.ParsedSymbol.ValueToWrite.Substring(
                        1, symbolToSendToTarget.ParsedSymbol.ValueToWrite.Length - 2);
                    // No terminator or padding is added, so the bytes may be fewer than
                    // symbolSize. Encoding.ASCII replaces characters outside ASCII with '?'.
                    symbolToSendToTarget.DataToWrite = Encoding.ASCII.GetBytes(s);
                }
                catch
                {
                    symbolToSendToTarget.Status = ParsedSymbolStatus.ValueOutOfBoundX;
                    symbolToSendToTarget.DataToWrite = null;
                }
            }
            // hexa
            else if (symbolToSendToTarget.DataToWriteType == CfgDataType.Hexadecimal)
            {
                // Hex pairs become bytes in the order written, so "0x1234" gives 0x12 then 0x34,
                // with no padding up to symbolSize. An odd digit count such as "0xABC" throws in
                // StringToByteArray. That, like an array longer than symbolSize, ends in
                // ValueOutOfBoundX.
                try
                {
                    // remove '0x' and try to parse the rest
                    symbolToSendToTarget.DataToWrite = StringToByteArray(symbolToSendToTarget.ParsedSymbol.ValueToWrite.Substring(2));
                    // the value parsed might not fit the smybol placeholder
                    if (symbolToSendToTarget.DataToWrite.Length > symbolSize) throw new Exception();
                }
                catch
                {
                    symbolToSendToTarget.Status = ParsedSymbolStatus.ValueOutOfBoundX;
                    symbolToSendToTarget.DataToWrite = null;
                }
            }
            // boolean
            else if (symbolToSendToTarget.DataToWriteType == CfgDataType.Boolean)
            {
                // The buffer has the full symbol size and only byte 0 is set, so a 4-byte bool
                // "true" gives {1, 0, 0, 0}. The comparison is case-insensitive, and any text
                // other than "true" gives 0.
                symbolToSendToTarget.DataToWrite = new byte[symbolToSendToTarget.TargetSymbol.SizeInBytes];
                if (symbolToSendToTarget.ParsedSymbol.ValueToWrite.ToLower() == "true")
                {
                    symbolToSendToTarget.DataToWrite[0] = 1;
                }
                else
                {
                    symbolToSendToTarget.DataToWrite[0] = 0;
                }
             
            }
            // char
            else if (symbolToSendToTarget.DataToWriteType == CfgDataType.Char)
            {

                symbolToSendToTarget.DataToWrite = new byte[symbolToSendToTarget.TargetSymbol.SizeInBytes];
                // Index 1 is the character between the quotes of "'a'". The byte cast keeps the
                // low 8 bits of the UTF-16 unit, so 'é' (0xE9) stays 0xE9 but 'Ā' (0x100) becomes
                // 0x00.
                char c = (symbolToSendToTarget.ParsedSymbol.ValueToWrite[1]); 

                symbolToSendToTarget.DataToWrite[0] = (byte) c;


            }
            // number
            else
            {
                // possiblity to have a 1-byte, 2-byte, 4-byte and 8-byte value
                if (symbolSize == 1)
                {
                    // A zeroed 1-byte buffer that stays in place if parsing fails or the type is
                    // Real.
                    symbolToSendToTarget.DataToWrite = new byte[symbolSize];
                    switch (symbolToSendToTarget.DataToWriteType)
                    {
                        // integer
                        case CfgDataType.Integer:
                            // unsigned
                            if (symbolToSendToTarget.TargetSymbol.DataType.ToLower().Contains("unsigned"))
                            {
                                // Signedness rests on the text "unsigned" appearing anywhere in
                                // the lowercased DataType. Byte.Parse rejects negatives and
                                // anything above 255, e.g. "256".
                                try
                                {
                                    var v = Byte.Parse(symbolToSendToTarget.ParsedSymbol.ValueToWrite);
                                    symbolToSendToTarget.DataToWrite[0] = v;
                                }
                                catch
                                {
                                    symbolToSendToTarget.Status = ParsedSymbolStatus.ValueOutOfBoundX;
                                }
                            }
                            else
                            {
                                //signed
                                try
                                {
                                    // SByte accepts -128..127, and the cast keeps the
                                    // two's-complement bits, so "-1" is written as 0xFF.
                                    var v = SByte.Parse(symbolToSendToTarget.ParsedSymbol.ValueToWrite);
                                    symbolToSendToTarget.DataToWrite[0] = (byte)v;
                                }
                                catch
                                {
                                    symbolToSendToTarget.Status = ParsedSymbolStatus.ValueOutOfBoundX;
                                }
                            }
                            break;
                        // float
                        case CfgDataType.Real:
                            // A 1-byte real has no matching floating-point type, so Real is
                            // rejected.
                            symbolToSendToTarget.Status = ParsedSymbolStatus.ValueOutOfBoundX;
                            break;

                    }
                }
                else if (symbolSize == 2)
                {
                    symbolToSendToTarget.DataToWrite = new byte[symbolSize];
                    switch (symbolToSendToTarget.DataToWriteType)
                    {
                        // integer
                        case CfgDataType.Integer:
                            // unsigned
                            if (symbolToSendToTarget.TargetSymbol.DataType.ToLower().Contains("unsigned"))
                            {
                                try
                                {
                                    var v = UInt16.Parse(symbolToSendToTarget.ParsedSymbol.ValueToWrite);
                                    // GetBytes replaces the buffer with 2 bytes in the machine's
                                    // byte order (BitConverter.IsLittleEndian). On a little-endian
                                    // host, 258 becomes {0x02, 0x01}.
                                    symbolToSendToTarget.DataToWrite = BitConverter.GetBytes(v);
                                }
                                catch
                                {
                                    symbolToSendToTarget.Status = ParsedSymbolStatus.ValueOutOfBoundX;
                                }
                            }
                            else
                            {
                                //signed
                                try
                                {
                                    // Int16 accepts -32768..32767; "40000" lands in the catch.
                                    var v = Int16.Parse(symbolToSendToTarget.ParsedSymbol.ValueToWrite);
                                    symbolToSendToTarget.DataToWrite = BitConverter.GetBytes(v);
                                }
                                catch
                                {
                                    symbolToSendToTarget.Status = ParsedSymbolStatus.ValueOutOfBoundX;
                                }
                            }
                            break;
                        // float
                        case CfgDataType.Real:
                            // There is no 2-byte floating-point parse here, so Real is rejected
                            // for this size.
                            symbolToSendToTarget.Status = ParsedSymbolStatus.ValueOutOfBoundX;
                            break;

                    }
                }
                else if (symbolSize == 4)
                {
                    symbolToSendToTarget.DataToWrite = new byte[symbolSize];
                    switch (symbolToSendToTarget.DataToWriteType)
                    {
                        // integer
                        case CfgDataType.Integer:
                            // unsigned
                            if (symbolToSendToTarget.TargetSymbol.DataType.ToLower().Contains("unsigned"))
                            {
                                try
                                {
                                    // Range 0..4294967295; a leading minus throws and gives
                                    // ValueOutOfBoundX.
                                    var v = UInt32.Parse(symbolToSendToTarget.ParsedSymbol.ValueToWrite);
                                    symbolToSendToTarget.DataToWrite = BitConverter.GetBytes(v);
                                }
                                catch
                                {
                                    symbolToSendToTarget.Status = ParsedSymbolStatus.ValueOutOfBoundX;
                                }
                            }
                            else
                            {
                                //signed
                                try
                                {
                                    // Range -2147483648..2147483647, stored as 4 bytes in machine
                                    // order.
                                    var v = Int32.Parse(symbolToSendToTarget.ParsedSymbol.ValueToWrite);
                                    symbolToSendToTarget.DataToWrite = BitConverter.GetBytes(v);
                                }
                                catch
                                {
                                    symbolToSendToTarget.Status = ParsedSymbolStatus.ValueOutOfBoundX;
                                }
                            }
                            break;
                        // float
                        case CfgDataType.Real:
                            try
                            {
                                // Parsing uses the invariant culture, so the decimal separator
                                // is always a dot; a 4-byte real is written as a
                                // single-precision float.
                                var v = float.Parse(symbolToSendToTarget.ParsedSymbol.ValueToWrite, CultureInfo.InvariantCulture);
                                symbolToSendToTarget.DataToWrite = BitConverter.GetBytes(v);
                            }
                            catch
                            {
                                symbolToSendToTarget.Status = ParsedSymbolStatus.ValueOutOfBoundX;
                            }
                            break;

                    }
                }
                else if (symbolSize == 8)
                {
                    symbolToSendToTarget.DataToWrite = new byte[symbolSize];
                    switch (symbolToSendToTarget.DataToWriteType)
                    {
                        // integer
                        case CfgDataType.Integer:
                            // unsigned
                            if (symbolToSendToTarget.TargetSymbol.DataType.ToLower().Contains("unsigned"))
                            {
                                try
                                {
                                    // Any negative value, e.g. "-1", fails for an unsigned 64-bit
                                    // symbol.
                                    var v = UInt64.Parse(symbolToSendToTarget.ParsedSymbol.ValueToWrite);
                                    symbolToSendToTarget.DataToWrite = BitConverter.GetBytes(v);
                                }
                                catch
                                {
                                    symbolToSendToTarget.Status = ParsedSymbolStatus.ValueOutOfBoundX;
                                }
                            }
                            else
                            {
                                //signed
                                try
                                {
                                    // Values beyond the Int64 range throw OverflowException, which
                                    // the catch reports as out of bound.
                                    var v = Int64.Parse(symbolToSendToTarget.ParsedSymbol.ValueToWrite);
                                    symbolToSendToTarget.DataToWrite = BitConverter.GetBytes(v);
                                }
                                catch
                                {
                                    symbolToSendToTarget.Status = ParsedSymbolStatus.ValueOutOfBoundX;
                                }
                            }
                            break;
                        // float
                        case CfgDataType.Real:
                            try
                            {
                                // An 8-byte real is written as a double, parsed with the invariant
                                // culture so the dot is the decimal separator.
                                var v = Double.Parse(symbolToSendToTarget.ParsedSymbol.ValueToWrite, CultureInfo.InvariantCulture);
                                symbolToSendToTarget.DataToWrite = BitConverter.GetBytes(v);
                            }
                            catch
                            {
                                symbolToSendToTarget.Status = ParsedSymbolStatus.ValueOutOfBoundX;
                            }
                            break;

                    }
                }
                else if ((symbolSize == 3) || ((symbolSize > 4) && (symbolSize < 8)))
                {
                    // Sizes 3, 5, 6 and 7 match no integer or float width. DataToWrite is not
                    // assigned in this branch.
                    switch (symbolToSendToTarget.DataToWriteType)
                    {
                        // integer
                        case CfgDataType.Integer:
                            symbolToSendToTarget.Status = ParsedSymbolStatus.ValueOutOfBoundX;
                            break;
                        // float
                        case CfgDataType.Real:
                            symbolToSendToTarget.Status = ParsedSymbolStatus.ValueOutOfBoundX;
                            break;

                    }
                }
                else
                {
                    // Reached for sizes above 8, such as a 12-byte structure, whatever the value's
                    // type.
                    symbolToSendToTarget.Status = ParsedSymbolStatus.ValueOutOfBoundX;
                }
            }
        }

        /// <summary>
        /// Tests the patterns in order and the first match wins, so "12" is Integer and never Real.
        /// Null text makes Regex.Match throw.
        /// </summary>
        public static CfgDataType GetValueToWriteDataType(string valueToWrite)
        {
            var dataToWriteType = CfgDataType.Unknown;
            // integer
            // '-'?  ('0'..'9')+
            if (Regex.Match(valueToWrite, @"(?i)^-?\d+$").Success)
            {
                // Digits with an optional leading minus, e.g. "-42". "+42" and "1e3" fall through
                // to later tests.
                dataToWriteType = CfgDataType.Integer;
            }
            // real
            // ('-')?  ('0'..'9')* '.' ('0'..'9')*
            else if (Regex.Match(valueToWrite, @"(?ix) ^ -? \d* \. \d* $").Success &&
                     valueToWrite.Length > 1)
            {
                // The length check rejects a lone "."; "5.", ".5" and "-0.25" are accepted.
                dataToWriteType = CfgDataType.Real;
            }
            // boolean
            // 'true' | 'false'
            else if (Regex.Match(valueToWrite, @"(?i)^(true|false)$").Success)
            {
                // Case-insensitive, so "TRUE" also qualifies; GetWritableValue lowercases it
                // before comparing.
                dataToWriteType = CfgDataType.Boolean;
            }
            // char
            // ''' . '''
            else if (Regex.Match(valueToWrite, @"(?ix) ^ '.' $").Success)
            {
                // Exactly one character between single quotes, which is the character
                // GetWritableValue reads at index 1.
                dataToWriteType = CfgDataType.Char;
            }
            // string
            // .\"' (options {greedy=false;} : .)* '\"'
            else if (Regex.Match(valueToWrite, @"(?ix) ^ ""[^""]+"" $").Success)
            {
                // At least one non-quote character is required, so "\"\"" and text with an inner
                // double quote return Unknown.
                dataToWriteType = CfgDataType.String;
            }
            // hexadecimal
            // 'x' ("00".."FF")+
            else if (Regex.Match(valueToWrite, @"(?ix) ^ 0x[0-9a-f]+ $").Success)
            {
                // (?i) also admits "0X1F" and uppercase digits. An odd digit count passes here but
                // fails later in StringToByteArray.
                dataToWriteType = CfgDataType.Hexadecimal;
            }

            // Unknown when no pattern matches.
            return dataToWriteType;
        }

    }
}
