using System.Collections.Generic;
using System.Xml.Serialization;

namespace Caltalix.Ucprobe.Symbols.Common.Definition
{
    /// <summary>
    /// Symbol element of a declaration (.cdf, an XML list of SymbolElem) or custom symbol file.
    /// </summary>
    public class SymbolElem : ISymbolElem
    {
        public SymbolElem()
        {
            Children = new List<SymbolElem>();
        }

        public string Name { get; set; }

        public string DisplayName { get; set; }

        /// <summary>
        /// File this element refers to, when the element only names another file.
        /// </summary>
        public string NameSpace { get; set; }

        public string Path { get; set; }

        public string DataType { get; set; }

        public string MemoryAddress { get; set; }

        public int Size { get; set; }

        public int PointedSize { get; set; }

        public int Count { get; set; }

        public int? BitStart { get; set; }

        public int? BitEnd { get; set; }

        public bool IsArrayType { get; set; }

        public bool IsPointer { get; set; }

        public bool IsStruct { get; set; }

        public bool ContainsParentOfSameType { get; set; }

        public int LineNumber { get; set; }

        [XmlIgnore]
        public ISymbolElem Parent { get; set; }

        public List<SymbolElem> Children { get; set; }
    }
}
