/*
 * Parses a custom declaration file. The file's XML is deserialized into a list of symbol elements,
 * which are cleaned, given parent links and dotted paths, and turned into a symbol tree by
 * CommonMethods.GetSymbolsStructure, tagged as CustomDeclarationFile. One parser object is shared
 * through Instance. When parsing succeeds, the source file is deleted after its symbols are
 * configured. When no symbols are left, every output is null or false.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

using Caltalix.Ucprobe.Common.SymbolFileParser.Model.File.ELF.Auxiliary;
using Caltalix.Ucprobe.Symbols.Common.Definition;

namespace Caltalix.Ucprobe.Common.SymbolFileParser.Model.File.CDF
{
    internal class CDF_Parser : ISymbolFileParser
    {
        #region Members

        private static ISymbolFileParser _instance;

        #endregion

        #region Accessors

        /// <summary>
        /// The single parser object is created on first access and reused for every later call.
        /// </summary>
        public static ISymbolFileParser Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new CDF_Parser();
                }
                return _instance;
            }
        }

        #endregion

        #region Methods

        #region Public methods

        /// <summary>
        /// On success it returns the built tree, with empty dictionaries for the outputs and the
        /// flag set by GetSymbolsStructure. A missing file, empty text, an empty list, or symbols
        /// that all disappear in cleanup fall through to the null/false results at the end.
        /// </summary>
        public override ProbeSymbol Parse(string filePath, out bool _symbolFileParsed, out Dictionary<string, ProbeSymbol> all_Symbols, out Dictionary<string, NodeContent> unparsedContent, BackgroundWorker worker = null)
        {
            if (System.IO.File.Exists(filePath))
            {
                string fileContent = System.IO.File.ReadAllText(filePath);
                if(!string.IsNullOrEmpty(fileContent))
                {
                    // Fragment conformance lets the reader start on content that isn't a full
                    // document, and comments and whitespace are skipped before deserialization.
                    XmlReaderSettings settings = new XmlReaderSettings
                    {
                        ConformanceLevel = ConformanceLevel.Fragment,
                        IgnoreComments = true,
                        IgnoreWhitespace = true,
                    };
                    using (var stringReader = new StringReader(fileContent))
                    {
                        using (var xmlReader = XmlReader.Create(stringReader, settings))
                        {
                            // This first Read positions the reader on the first node so the
                            // serializer can start from it.
                            xmlReader.Read();
                            XmlSerializer xmlRead = new XmlSerializer(typeof(List<SymbolElem>));
                            // If the XML doesn't match the expected shape, XmlSerializer throws,
                            // and nothing here catches it.
                            List<SymbolElem> symbols = (List<SymbolElem>)xmlRead.Deserialize(xmlReader);
                            
                            
                            if(symbols != null && symbols.Any())
                            {
                                // Clean up symbols
                                symbols = CommonMethods.CleanSymbols(filePath, symbols, true);
                                if (symbols.Any())
                                {
                                    symbols = Configure_UnCastSymbols(symbols);
                                    // The input file is removed only on this path, after its
                                    // contents have been read and configured.
                                    System.IO.File.Delete(filePath);
                                    all_Symbols = new Dictionary<string, ProbeSymbol>();
                                    unparsedContent = new Dictionary<string, NodeContent>();
                                    // all_Symbols is passed in so the structure builder can use
                                    // the same dictionary that is returned through the out
                                    // parameter.
                                    return CommonMethods.GetSymbolsStructure(symbols, filePath, out _symbolFileParsed, SymbolsDefinitions.SymbolType.CustomDeclarationFile,all_Symbols);
                                }
                            }
                        }
                    }
                }
            }
            all_Symbols = null;
            unparsedContent = null;
            _symbolFileParsed = false;
            return default(ProbeSymbol);
        }

        #endregion

        #region Auxiliary methods

        /// <summary>
        /// Uses two passes over the tree. The first pass sets top-level paths and parent links, and
        /// the second builds dotted child paths from the parent paths. For example, top-level "My
        /// Group/A" becomes "MyGroupA", its child "x" becomes "MyGroupA.x", and grandchild "y"
        /// becomes "MyGroupA.x.y".
        /// </summary>
        private List<SymbolElem> Configure_UnCastSymbols(List<SymbolElem> cdf_Symbols)
        {
            // Parent Path
            Action<SymbolElem> setParentLinks = null;
            setParentLinks = (x) =>
            {
                if (string.IsNullOrEmpty(x.Path))
                {
                    x.Path = string.Empty;
                }
                foreach (var item in x.Children)
                {
                    item.Parent = x;
                    setParentLinks(item);
                }
                return;
            };
            foreach (var item in cdf_Symbols)
            {
                // Only top-level names are stripped of spaces and slashes. Child names are
                // appended unchanged by setChildPaths.
                item.Path = (item.Name ?? "").Replace(" ", "").Replace("/", "").Replace("\\", "");
                // recurse
                setParentLinks(item);
            }

            // Children Path
            Action<SymbolElem> setChildPaths = null;
            setChildPaths = (x) =>
            {
                foreach (var item in x.Children)
                {
                    // Any path set earlier on a child, including the empty string from
                    // setParentLinks, is overwritten here.
                    item.Path = x.Path + "." + item.Name;
                    // recurse
                    setChildPaths(item);
                }
                return;
            };
            // This pass must come after the first loop, because each child's path is built from
            // its parent's path, which the first loop computes for top-level items.
            foreach (var item in cdf_Symbols)
            {
                setChildPaths(item);
            }

            
          
            return cdf_Symbols;

        }

        #endregion

        #endregion
    }
}
