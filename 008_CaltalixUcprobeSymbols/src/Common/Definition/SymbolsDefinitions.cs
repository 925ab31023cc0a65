using System;
using System.IO;
using System.Xml.Serialization;

namespace Caltalix.Ucprobe.Symbols.Common.Definition
{
    /// <summary>
    /// Definitions shared by every symbol: the internal symbol kinds, the address range the symbol
    /// browser filters sizes by, and helpers to format addresses and read symbol files.
    /// </summary>
    public static class SymbolsDefinitions
    {
        /// <summary>
        /// Internal kind of a symbol (Symbol / Broker). Several callers name the same kind under
        /// another name; those names are aliases of the kind they stand for.
        /// </summary>
        public enum SymbolType
        {
            /// <summary>
            /// Symbol of the target, read and written through the target link (ELF variables).
            /// </summary>
            TargetSymbol = 0,

            /// <summary>
            /// Cloud symbol: an MQTT file, broker, topic or payload variable.
            /// </summary>
            CDFSymbol = 1,

            /// <summary>
            /// Symbol read from a custom symbol file (.csf).
            /// </summary>
            CustomSymbolFile = 2,

            /// <summary>
            /// Symbol read from a custom declaration file (.cdf).
            /// </summary>
            CustomDeclarationFile = 3,

            InvalidSymbol = 4,

            // Names the parsers, the dispatchers and the screens use for the kinds above. The
            // symbols dispatcher reads a Simple (cloud) symbol through the MQTT request and the
            // other three through the target link.
            Simple = CDFSymbol,
            StructureMember = TargetSymbol,
            ArrayElement = CustomSymbolFile,
            ArrayElementStructureMember = CustomDeclarationFile,
            Variable = TargetSymbol,
            isELF = TargetSymbol,
            CompilerVariable = TargetSymbol,
            Root = TargetSymbol,
            isMQTT = CDFSymbol,
            Indeterminate = CDFSymbol,
            NormalVar = CDFSymbol,
            isCSF = CustomSymbolFile,
            isCDF = CustomDeclarationFile,
            Int32U = TargetSymbol,
            Read = TargetSymbol,
            CommonInt8 = TargetSymbol,
            PosFloat32Bits = TargetSymbol,
            VariablePollableAddress = TargetSymbol,
            SYMBOL_TYPE_MANUAL = TargetSymbol,
            Scope = TargetSymbol,
            Value = TargetSymbol,
            VAR = TargetSymbol,
            TYPE_RT_VALUE = TargetSymbol,
            Scalar = TargetSymbol,
            Absolute = TargetSymbol,
            OfflineMode = TargetSymbol,
            AUTOMATIC = TargetSymbol,
            Generic = TargetSymbol,
            GENERIC = TargetSymbol,
            TargetPointer = TargetSymbol,
            Ptr = TargetSymbol,
            Pointer = TargetSymbol,
            Primitive = TargetSymbol,
            Volatile = TargetSymbol,
            Reference = TargetSymbol,
            Global = TargetSymbol,
            SingleVariable = TargetSymbol,
            GlobalOrFunctionStatic = TargetSymbol,
            GENERAL = TargetSymbol,
            Native = TargetSymbol,
            Other = TargetSymbol,
            TYPE_LOCAL_SYMBOL = TargetSymbol,
            VIRTUAL = TargetSymbol
        }

        /// <summary>
        /// Lowest address counted by ProbeSymbol.SizeInBytesFiltered.
        /// </summary>
        public static long MinAddress { get; set; } = 0;

        /// <summary>
        /// Highest address counted by ProbeSymbol.SizeInBytesFiltered; unbounded by default.
        /// </summary>
        public static long MaxAddress { get; set; } = long.MaxValue;

        /// <summary>
        /// Formats a hex address for display as "0x" and upper-case digits, for example
        /// "200001a4" gives "0x200001A4". Text that is empty or holds an "N" (such as "N/A") is
        /// returned as it is. With hidePrefix the "0x" is left out.
        /// </summary>
        public static string GetCustom_MemAddress_Format(string memoryAddressInHex, bool hidePrefix)
        {
            if (string.IsNullOrEmpty(memoryAddressInHex) || memoryAddressInHex.ToUpperInvariant().Contains("N"))
            {
                return memoryAddressInHex;
            }

            string digits = memoryAddressInHex.Trim();
            if (digits.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            {
                digits = digits.Substring(2);
            }

            digits = digits.ToUpperInvariant();
            return hidePrefix ? digits : "0x" + digits;
        }

        /// <summary>
        /// Deserializes an XML file into T. Throws when the file is missing or does not match T.
        /// </summary>
        public static T FromXml<T>(string filePath)
        {
            var serializer = new XmlSerializer(typeof(T));
            using (var reader = File.OpenRead(filePath))
            {
                return (T)serializer.Deserialize(reader);
            }
        }
    }
}
