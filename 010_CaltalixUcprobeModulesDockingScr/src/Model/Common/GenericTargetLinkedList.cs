/*
 * Describes a target structure by its base symbol and member symbols, and cuts the current
 * element's raw bytes into one value per member. AddSymbol records each member as a byte offset
 * from BaseSymbol, so BaseSymbol must be set before any member is added. GetStructureValues then
 * reads CurrentStructureElement, which must be assigned first. It copies each member's bytes out
 * of that buffer and leaves out members that would run past its end.
 */
using Caltalix.Ucprobe.Common.Settings.Application;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using System;
using System.Collections.Generic;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.Model.Common
{
    public sealed class GenericTargetLinkedList
    {
        public GenericTargetLinkedList(CommunicationSettings settings)
        {
            Settings = settings;
            Symbols = new List<LinkedListSymbol>();
            CurrentElementMemoryAddress = 0;
        }

        private CommunicationSettings Settings { get; set; }
        public int StructureSize { get; set; }
        public List<LinkedListSymbol> Symbols { get; set; }
        public ProbeSymbol BaseSymbol { get; set; }
        public string BaseSymboName { get; set; }
        public string InitialPointerSymbolName { get; set; }
        public ProbeSymbol InitialPointerSymbol { get; set; }
        public string SymbolContainingNextElement { get; set; }
        public UInt32 CurrentElementMemoryAddress { get; set; }
        public Byte[] CurrentStructureElement { get; set; }

        internal void AddSymbol(ProbeSymbol symbol, string name)
        {
            // The offset is the member address minus the base address: a base at 0x2000 and a
            // member at 0x2008 give offset 8, the index where the member's bytes start in
            // CurrentStructureElement.
            var newValue = new LinkedListSymbol
            {
                Name = name,
                OffSet = (uint)(symbol.MemoryAddress - BaseSymbol.MemoryAddress),
                OriginalSymbol = symbol,
                Size = symbol.SizeInBytes,
                DataType = symbol.DataType
            };
            Symbols.Add(newValue);
        }

        internal IEnumerable<LinkedListSymbolUpdatedValue> GetStructureValues()
        {
            var toReturn = new List<LinkedListSymbolUpdatedValue>();
            foreach (var symbol in Symbols)
            {
                var symbolBytes = new Byte[symbol.Size];
                // A member that does not fit in the buffer is dropped from the result rather than
                // read in part: offset 8 with size 4 needs 12 bytes, so a 10-byte buffer omits it.
                if ((symbol.OffSet + symbol.Size) <= CurrentStructureElement.Length)
                {
                    // Copying into a fresh array keeps each returned Value apart from the buffer,
                    // so later changes to the buffer do not alter values already returned.
                    Array.Copy(CurrentStructureElement, symbol.OffSet, symbolBytes, 0, symbol.Size);
                    LinkedListSymbolUpdatedValue newValue = new LinkedListSymbolUpdatedValue
                    {
                        Name = symbol.Name,
                        OriginalSymbol = symbol.OriginalSymbol,
                        Value = symbolBytes
                    };
                    toReturn.Add(newValue);
                }
            }
            return toReturn;
        }
    }

    public class LinkedListSymbolUpdatedValue
    {
        public string Name { get; set; }
        public ProbeSymbol OriginalSymbol { get; set; }
        public Byte[] Value { get; set; }
    }

    public class LinkedListSymbol
    {
        public UInt32 OffSet { get; set; }
        public string Name { get; set; }
        public ProbeSymbol OriginalSymbol { get; set; }
        public int Size { get; set; }
        public string DataType { get; set; }
    }
}
