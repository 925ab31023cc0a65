/*
 * Base class for the file-format parsers, whose two virtual methods default to "nothing parsed".
 * Parse returns null with false and null outputs, and Load_Symbol_Properties returns false. A
 * subclass that overrides only one method therefore acts as an empty parser for the other.
 */
using Caltalix.Ucprobe.Common.SymbolFileParser.Model.File.ELF.Auxiliary;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using System.Collections.Generic;
using System.ComponentModel;

namespace Caltalix.Ucprobe.Common.SymbolFileParser.Model.File
{
    [System.CLSCompliant(false)]
    public abstract class ISymbolFileParser
    {
        public virtual ProbeSymbol Parse(string filePath, out bool _symbolFileParsed, out Dictionary<string, ProbeSymbol> all_Symbols, out Dictionary<string, NodeContent> unparsedContent, BackgroundWorker worker = null)
        {
            unparsedContent = null;
            all_Symbols = null;
            _symbolFileParsed = false;
            return null;
        }
        public virtual bool Load_Symbol_Properties(ProbeSymbol symbol, Dictionary<string, NodeContent> current_Data, ref Dictionary<string, ProbeSymbol> all_Symbols, bool alreadyAddedSymbol, bool customDepthConfigured, int customDepth)
        {
            return false;
        }
    }
}
