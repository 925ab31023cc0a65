namespace Caltalix.Ucprobe.Infrastructure.Model
{
    using System;
    using System.Linq;
    using Caltalix.Ucprobe.Common.Definitions;
    using Caltalix.Ucprobe.Symbols.Common.Definition;

    /// <summary>
    /// The delegates of Definitions that look symbols up.
    /// </summary>
    public static partial class Definitions
    {
        /// <summary>
        /// Looks a symbol up by its path (or by its memory address).
        /// </summary>
        public delegate ProbeSymbol GetSymbolInformationDelegate(string name, bool hardCodedSymbol, bool searchByMemoryAddress);

        /// <summary>
        /// Looks a symbol up on the given device and core.
        /// </summary>
        public delegate ProbeSymbol GetSymbolInformationDelegateCore(string name, bool hardCodedSymbol, bool searchByMemoryAddress, CCES_Device_Id selected_Device, CCES_Processor_Id selected_Core);

        /// <summary>
        /// The bytes to write to the symbol for the value, by the symbol's type and size (as the
        /// writable controls encode them).
        /// </summary>
        public static byte[] GetByteInformation(ProbeSymbol symbol, double value)
        {
            string dataType = (symbol.DataType ?? string.Empty).ToLowerInvariant();

            if (dataType.Contains("float") || dataType.Contains("double"))
            {
                return ConvertToFloatingPoint(symbol, value);
            }

            if (dataType.Contains("unsigned"))
            {
                return ConvertToUnsignedInt(symbol, Math.Round(value));
            }

            return ConvertToInt(symbol, Math.Round(value));
        }

        /// <summary>
        /// The value as an unsigned integer of the symbol's size, little-endian.
        /// </summary>
        public static byte[] ConvertToUnsignedInt(ProbeSymbol symbol, double value)
        {
            return SizedBytes(BitConverter.GetBytes(unchecked((ulong)(long)value)), symbol.SizeInBytes);
        }

        /// <summary>
        /// The value as a two's complement integer of the symbol's size, little-endian.
        /// </summary>
        public static byte[] ConvertToInt(ProbeSymbol symbol, double value)
        {
            return SizedBytes(BitConverter.GetBytes((long)value), symbol.SizeInBytes);
        }

        /// <summary>
        /// The value as an IEEE single (4-byte symbols) or double.
        /// </summary>
        public static byte[] ConvertToFloatingPoint(ProbeSymbol symbol, double value)
        {
            return symbol.SizeInBytes == 4 ? BitConverter.GetBytes((float)value) : BitConverter.GetBytes(value);
        }

        private static byte[] SizedBytes(byte[] value, int size)
        {
            var result = new byte[Math.Max(1, Math.Min(size, value.Length))];
            Array.Copy(value, result, result.Length);
            return result;
        }

        /// <summary>
        /// Keeps the bits from Mask_Start_Bit to Mask_End_Bit (counted from the right) of the
        /// value, shifted down to bit 0, in an array of the same length.
        /// </summary>
        public static byte[] Set_MaskingOperations_Result(ProbeSymbol symbol, byte[] value)
        {
            var bytes = new byte[8];
            Array.Copy(value, bytes, Math.Min(value.Length, 8));
            ulong raw = BitConverter.ToUInt64(bytes, 0);

            int start = Math.Min(symbol.Mask_Start_Bit, symbol.Mask_End_Bit);
            int width = Math.Abs(symbol.Mask_End_Bit - symbol.Mask_Start_Bit) + 1;
            ulong mask = width >= 64 ? ulong.MaxValue : (1UL << width) - 1;

            return SizedBytes(BitConverter.GetBytes((raw >> start) & mask), value.Length);
        }

        /// <summary>
        /// The member of the structure with the name (or whose path ends with it), or null.
        /// </summary>
        public static ProbeSymbol GetSymbolFromStructureMembers(ProbeSymbol structure, string memberName)
        {
            var members = structure?.StructureMembers ?? structure?.SubSymbols;
            return members?.FirstOrDefault(m => m.Name == memberName ||
                                                (m.Path != null && m.Path.EndsWith("." + memberName)));
        }

        /// <summary>
        /// Gives an element cloned from an array of structures (or pointers) the members of the
        /// structure, so the element shows them as sub-symbols.
        /// </summary>
        public static void SetDataStructureSymbolInSubSymbolsCollection(ref ProbeSymbol element, ProbeSymbol symbol)
        {
            if (element == null || !(symbol.IsStruct || symbol.IsPointer) || symbol.SubSymbols == null)
            {
                return;
            }

            var dataStructure = symbol.SubSymbols.FirstOrDefault(s => s.IsStruct || s.IsPointer);
            element.SubSymbols = dataStructure?.SubSymbols ?? symbol.SubSymbols;
            element.StructureMembers = dataStructure?.StructureMembers ?? symbol.StructureMembers;
        }
    }
}
