/*
 * Holds one node of a tree of raw content: a key, nesting level, DW_TAG_ELEM encoding and text,
 * plus links to its parent and children.
 */
using System.Collections.Generic;

using Caltalix.Ucprobe.Symbols.Common.Definition.Auxiliary;

namespace Caltalix.Ucprobe.Common.SymbolFileParser.Model.File.ELF.Auxiliary
{
    public sealed class NodeContent
    {
        #region Accessors

        public string Key { get; set; }

        public int Level { get; set; }

        public DW_TAG_ELEM Encoding { get; set; }

        public string Content { get; set; }

        public NodeContent Parent { get; set; } 

        public List<NodeContent> Children { get; set; }

        #endregion
    }
}
