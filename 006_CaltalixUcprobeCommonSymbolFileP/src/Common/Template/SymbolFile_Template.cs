using Caltalix.Ucprobe.Common.SymbolFileParser.Model.File;

namespace Caltalix.Ucprobe.Common.SymbolFileParser.Common.Template
{
    /// <summary>
    /// Base of the parsers of static symbol files (register declarations), which read a whole
    /// file at once and keep no unparsed content to load later.
    /// </summary>
    [System.CLSCompliant(false)]
    public abstract class SymbolFile_Template : ISymbolFileParser
    {
    }
}
