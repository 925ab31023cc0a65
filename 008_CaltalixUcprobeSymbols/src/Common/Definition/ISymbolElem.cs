using System.Collections.Generic;

namespace Caltalix.Ucprobe.Symbols.Common.Definition
{
    /// <summary>
    /// A symbol as read from a declaration or custom symbol file, before it becomes a ProbeSymbol.
    /// </summary>
    public interface ISymbolElem
    {
        string Name { get; set; }

        string Path { get; set; }

        string DataType { get; set; }

        string MemoryAddress { get; set; }

        int Size { get; set; }

        int PointedSize { get; set; }

        int Count { get; set; }

        int? BitStart { get; set; }

        int? BitEnd { get; set; }

        bool IsArrayType { get; set; }

        bool IsPointer { get; set; }

        bool IsStruct { get; set; }

        /// <summary>
        /// Set on a pointer whose parent has the pointed type, such as a "next" member of a list node.
        /// </summary>
        bool ContainsParentOfSameType { get; set; }

        ISymbolElem Parent { get; set; }

        List<SymbolElem> Children { get; set; }
    }
}
