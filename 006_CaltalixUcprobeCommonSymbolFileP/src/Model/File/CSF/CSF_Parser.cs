/*
 * Parses a custom symbol file written as XML under a single CustomSymbols root. Each top-level
 * Symbol or GroupOfSymbols element is turned into a SymbolElem by ParseSymbol or
 * ParseGroupOfSymbols, which recurse into nested members and subgroups. The collected list is
 * cleaned and handed to CommonMethods.GetSymbolsStructure as a CustomSymbolFile tree. Any
 * exception raised during the read or parse is reported as one generic invalid-XML exception.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;

using Caltalix.Ucprobe.Common.SymbolFileParser.Model.File.ELF.Auxiliary;
using Caltalix.Ucprobe.Symbols.Common.Definition;

namespace Caltalix.Ucprobe.Common.SymbolFileParser.Model.File.CSF
{
    internal class CSF_Parser : ISymbolFileParser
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
                    _instance = new CSF_Parser();
                }
                return _instance;
            }
        }

        #endregion

        #region Methods

        #region Public methods


        /// <summary>
        /// Returns the built tree with empty dictionaries for the outputs. When no symbols survive
        /// parsing and cleanup, it returns null with null dictionaries and a false flag.
        /// </summary>
        public override ProbeSymbol Parse(string filePath, out bool _symbolFileParsed, out Dictionary<string, ProbeSymbol> all_Symbols, out Dictionary<string, NodeContent> unparsedContent, BackgroundWorker worker = null)
        {
            List<SymbolElem> symbols = new List<SymbolElem>();

            _symbolFileParsed = false;

            #region Parse symbols

            try
            {
                List<XElement> rootElements;
                // DTDs are processed, but with XmlResolver set to null no external entities or
                // documents are fetched.
                XmlReaderSettings readerSettings = new XmlReaderSettings
                {
                    DtdProcessing = DtdProcessing.Parse,
                    XmlResolver = null,
                    IgnoreWhitespace = true,
                };
                using (XmlReader reader = XmlReader.Create(filePath, readerSettings))
                {
                    rootElements = XDocument.Load(reader).Elements().ToList();
                }
                // Throwing here also lands in the catch below, so the caller sees the generic
                // message instead of this one.
                if(rootElements.Count != 1 || rootElements[0].Name != "CustomSymbols")
                {
                    throw new Exception("There should only be one root element named 'CustomSymbols'.");
                }
                // Elements() on the root list yields the root's children. Tag names are matched
                // case-insensitively, and any other tag is ignored.
                foreach (var element in rootElements.Elements())
                {
                    switch ((element.Name ?? "").ToString().ToUpper())
                    {
                        case "SYMBOL":
                            // ParseSymbol returns null for a symbol with no DataType, address or
                            // Size, and that null is added to the list as it is.
                            symbols.Add(ParseSymbol(element));
                            break;
                        case "GROUPOFSYMBOLS":
                            symbols.Add(ParseGroupOfSymbols(element));
                            break;
                            
                    }
                }

                    
                if(symbols.Any())
                {
                    // Clean up symbols
                    symbols = CommonMethods.CleanSymbols(filePath, symbols, true);

                    // Create symbols structure
                    if(symbols.Any())
                    {
                        all_Symbols = new Dictionary<string, ProbeSymbol>();
                        unparsedContent = new Dictionary<string, NodeContent>();
                        return CommonMethods.GetSymbolsStructure(symbols, filePath, out _symbolFileParsed, SymbolsDefinitions.SymbolType.CustomSymbolFile, all_Symbols);
                    }

                }
            }
            catch
            {
                // Every exception in the try block is replaced by this one, with no inner
                // exception attached, including errors from cleanup and structure building.
                throw new Exception("File does not appear to be a valid xml file.");
            }

            #endregion

            all_Symbols = null;
            unparsedContent = null;
            _symbolFileParsed = false;
            return default(ProbeSymbol);
        }

        #endregion

        #region Auxiliary methods

        /// <summary>
        /// Interprets custom symbol xml tags, if the tag is GroupOfSymbols
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        private SymbolElem ParseGroupOfSymbols(XElement element)
        {
            // Always returns a group, even when none of the expected child elements are present;
            // then Name stays unset.
            var groupOfSymbols = new SymbolElem();
            // Name
            XElement nameElement = element.Element("GroupName");
            XElement groupNameElement = element.Element("GroupDisplayName");
            XElement symbols = element.Element("Symbols");
            // Element returns only the first matching child, so at most one nested GroupOfSymbols
            // is parsed per group.
            XElement listOfGroupOfSymbols = element.Element("GroupOfSymbols");
                        
            if (nameElement != null)
            {
                groupOfSymbols.Name = nameElement.Value;
            }
            if (groupNameElement != null)
            {
                groupOfSymbols.DisplayName = groupNameElement.Value;
            }
            else
            {
                groupOfSymbols.DisplayName = groupOfSymbols.Name;
            }

            if (symbols != null)
            {
                // Each child of Symbols is parsed as a symbol whatever its tag name, and invalid
                // ones, which come back as null, are dropped.
                foreach (var subElement in symbols.Elements())
                {
                    var symbol = ParseSymbol(subElement);
                    if (symbol != null)
                    {
                        groupOfSymbols.Children.Add(symbol);
                    }
                }
            }

            if (listOfGroupOfSymbols != null)
            {
                var subgroupOfSymbols = ParseGroupOfSymbols(listOfGroupOfSymbols);
                if (subgroupOfSymbols != null)
                {
                    groupOfSymbols.Children.Add(subgroupOfSymbols);
                }
            }
            return groupOfSymbols;
        }

        /// <summary>
        /// Interprets custom symbol xml tags, if the element is Symbol
        /// </summary>
        /// <param name="element">Xml element</param>
        /// <returns></returns>
        private SymbolElem ParseSymbol(XElement element)
        {
            // Returns null when DataType, MemoryAddress or the DataType Size attribute is missing,
            // or when no digits can be found in the address. The caller treats null as a skipped
            // symbol.
            var symbol = new SymbolElem();
            XElement name = element.Element("Name");
            XElement groupName = element.Element("GroupDisplayName");

            XElement dataType = element.Element("DataType");
            XElement memoryAddress = element.Element("MemoryAddress");
            
            if (name != null)
            {
                symbol.Name = name.Value;
            }

            if (groupName != null)
            {
                symbol.DisplayName = groupName.Value;
            }
            else
            {
                symbol.DisplayName = symbol.Name;
            }

            if (dataType == null)
            {
                return null;
            }
            symbol.DataType = dataType.Value;

            if(memoryAddress == null)
            {
                return null;
            }
            // A value like "0x1F" keeps its hex digits as written, so MemoryAddress becomes "1F".
            // Anything else falls through to the decimal branch.
            string info = Regex.Match(memoryAddress.Value ?? "", @"^0x([0-9a-fA-F]+)$").Groups[1].Value;
            if(string.IsNullOrEmpty(info))
            {
                // The first run of decimal digits is taken. "4096" parses to 4096 and is stored as
                // hex "1000", and "0xZZ" yields "0", so the address is "0". A digit run too large
                // for ulong makes Parse throw, which the outer Parse reports as invalid XML.
                info = Regex.Match(memoryAddress.Value ?? "", @"\d+").Value;
                if (string.IsNullOrEmpty(info))
                {
                    return null;
                }
                ulong address = ulong.Parse(info);
                symbol.MemoryAddress = address.ToString("X");
            }
            else
            {
                symbol.MemoryAddress = info;
            }

            XAttribute sizeAttr = dataType.Attribute("Size");
            XAttribute arrayLengthAttr = dataType.Attribute("ArrayLength");
            XAttribute isArrayAttr = dataType.Attribute("IsArray");
            XAttribute isPointerAttr = dataType.Attribute("IsPointer");

            if (sizeAttr == null)
            {
                return null;
            }
            int size;
            // A Size that isn't an integer leaves the symbol's default size in place, and the
            // symbol is still returned.
            if (int.TryParse(sizeAttr.Value, out size))
            {
                symbol.Size = size;
            }

            if (isArrayAttr != null)
            {
                bool isArray;
                // "1" and "0" are rewritten to True/False so numeric flags parse. Array settings
                // apply only when IsArray is true and ArrayLength is an integer.
                if (bool.TryParse((isArrayAttr.Value ?? "").Replace("1","True").Replace("0", "False"), out isArray))
                {
                    int n;
                    if (isArray && arrayLengthAttr != null && int.TryParse(arrayLengthAttr.Value, out n))
                    {
                        symbol.Count = n;
                        symbol.IsArrayType = true;
                        // The length is appended only if the type has no "[n]" suffix yet. For
                        // example, "uint8_t" with ArrayLength 4 becomes "uint8_t[4]".
                        if (!Regex.Match(symbol.DataType, @"\[\d+\]").Success)
                        {
                            symbol.DataType = symbol.DataType.Trim() + string.Format("[{0}]", symbol.Count);
                        }
                    }
                }
            }

            if (isPointerAttr != null)
            {
                bool isPointer;
                if (bool.TryParse((isPointerAttr.Value??"").Replace("1", "True").Replace("0", "False"), out isPointer))
                {
                    // The flag and the " *" suffix are both applied only when DataType doesn't
                    // already end in "*".
                    if (isPointer && !Regex.Match(symbol.DataType, @"\*\s*$").Success)
                    {
                        symbol.IsPointer = true;
                        symbol.DataType = symbol.DataType.Trim() + " *";
                    }
                }
            }

            XElement params_ = element.Element("DataMembers");
            if (params_!=null)
            {
                // The presence of DataMembers alone marks the symbol as a struct, even if none of
                // its members parse.
                symbol.IsStruct = true;
                foreach (var subElement in  params_.Elements())
                {
                    var childSymbol = ParseSymbol(subElement);
                    if (childSymbol != null)
                    {
                        symbol.Children.Add(childSymbol);
                    }
                }
            }
            return symbol;
        }
        #endregion

        #endregion
    }
}
