/*
 * Builds a tree of probe symbols for the global variables in an ELF file. It runs a bundled
 * readelf with --debug-dump=info and parses the DWARF text that readelf prints. The output is cut
 * into one entry per debugging entry (DIE), the entries are linked into a parent/child tree and
 * indexed by offset key, and every variable with a fixed DW_OP_addr location is collected. For
 * each collected variable, Set_Symbol_Type follows the type reference and dispatches on the tag of
 * the referenced DIE, recursing through qualifiers, typedefs, pointers, arrays, structures and
 * enumerations up to a depth limit. Resolved symbols are grouped by compile unit under one root
 * named after the file, and the DIE dictionary is returned so Load_Symbol_Properties can later
 * expand a symbol further from the same data.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Caltalix.Ucprobe.Common.SymbolFileParser.Model.File.ELF.Auxiliary;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using Caltalix.Ucprobe.Symbols.Common.Definition.Auxiliary;
using static Caltalix.Ucprobe.Symbols.Common.Definition.SymbolsDefinitions;

namespace Caltalix.Ucprobe.Common.SymbolFileParser.Model.File.ELF
{
    /// <summary>
    /// Keeps no per-parse state apart from the static singleton; every parse result travels through
    /// out and ref parameters, so one instance serves repeated calls.
    /// </summary>
    internal class ELF_Parser: ISymbolFileParser
    {
        #region Fields

        /// <summary>
        /// Sequence CR, LF, space, '&lt;' that GetFileContent searches for to cut the readelf text;
        /// it matches only a line whose first character after exactly one space is '&lt;'.
        /// </summary>
        private static readonly char[] pattern = { '\r', '\n', ' ', '<' };

        /// <summary>
        /// Depth limit passed to Set_Symbol_Type on the first parse and on the first load of a
        /// symbol; a type is resolved only while the limit is at least the symbol's Depth.
        /// </summary>
        private const int MAX_SYMBOL_DEPTH_INITIAL = 1;
        private const int MAX_SYMBOL_DEPTH_LOADING = 1;

        /// <summary>
        /// Pointer size used by the pointer handler when the first compilation unit header gave no
        /// 'Pointer Size:' value.
        /// </summary>
        private const int DEFAULT_POINTER_SIZE = 4;

        /// <summary>
        /// Bundled tool paths, relative to the folder of the executing assembly; Parse tries
        /// readelf, then xc16-readelf, then xc32-readelf, and stops at the first that yields
        /// symbols.
        /// </summary>
        private const string READ_ELF_EXECUTABLE = "Util\\ELF\\readelf.exe";
        private const string READ_ELF_EXECUTABLE_16 = "Util\\ELF\\xc16-readelf.exe";
        private const string READ_ELF_EXECUTABLE_32 = "Util\\ELF\\xc32-readelf.exe";
        /// <summary>
        /// The leading and trailing spaces let this text sit directly between the tool name and the
        /// quoted ELF path when Get_ReaderFromOutput builds the command line.
        /// </summary>
        private const string READ_ELF_EXECUTABLE_PARAMS = " --debug-dump=info ";

        /// <summary>
        /// Created by Instance on its first read and reused from then on.
        /// </summary>
        private static ISymbolFileParser _instance;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets the singleton instance.
        /// </summary>
        /// <value>The singleton instance.</value>
        public static ISymbolFileParser Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ELF_Parser();
                }

                return _instance;
            }
        }

        #endregion Properties

        #region Implementation

        /// <summary>
        /// Resolves a tool path against the directory of the executing assembly rather than the
        /// current working directory, so the tools are found wherever the process was started from.
        /// Example: with the assembly in a folder Bin, the default tool becomes
        /// Bin\Util\ELF\readelf.exe.
        /// </summary>
        private string Get_Read_Elf_ExecutablePath(string read_elf_exe)
        {
            string assemblyFile = Assembly.GetExecutingAssembly().Location;
            string currentFolder = Path.GetDirectoryName(assemblyFile);
            string executable = Path.Combine(currentFolder, read_elf_exe);

            return executable;
        }

        /// <summary>
        /// Each attempt overwrites every out value, so the caller sees the values of the last
        /// attempt made. An attempt fails when the tool or the file is missing, the output is empty
        /// or no variable resolves. An exception thrown inside an attempt leaves Parse at once
        /// without trying the remaining tools. One example is the exception raised for DWARF
        /// version 5 or later.
        /// </summary>
        public override ProbeSymbol Parse(string filePath, out bool _symbolFileParsed, out Dictionary<string, ProbeSymbol> all_Symbols, out Dictionary<string, NodeContent> unparsedContent, BackgroundWorker worker = null)
        {
            // default readelf exe
            var symbols = Parse_SymbolFile(filePath, out _symbolFileParsed, out all_Symbols, out unparsedContent, worker, READ_ELF_EXECUTABLE);

            if (!_symbolFileParsed)
            {
                // try specific readelf exe
                symbols = Parse_SymbolFile(filePath, out _symbolFileParsed, out all_Symbols, out unparsedContent, worker, READ_ELF_EXECUTABLE_16);
                if (!_symbolFileParsed)
                {
                    // try specific readelf exe
                    symbols = Parse_SymbolFile(filePath, out _symbolFileParsed, out all_Symbols, out unparsedContent, worker, READ_ELF_EXECUTABLE_32);
                }
            }

            return symbols;
        }

        /// <summary>
        /// Runs one readelf executable on the file and turns its output into the ordered symbol
        /// tree. The two dictionaries are returned only when at least one symbol resolves;
        /// otherwise both are set to null and _symbolFileParsed to false.
        /// </summary>
        private ProbeSymbol Parse_SymbolFile(string filePath, out bool _symbolFileParsed, out Dictionary<string, ProbeSymbol> all_Symbols, out Dictionary<string, NodeContent> unparsedContent, BackgroundWorker worker, string read_elf_executable)
        {
            // Both the tool and the ELF file must exist; otherwise the attempt fails without
            // starting a process.
            if (System.IO.File.Exists(Get_Read_Elf_ExecutablePath(read_elf_executable)) && System.IO.File.Exists(filePath))
            {
                // The ELF path is quoted so that spaces in folder names do not split the command
                // line. The tool path is passed bare: Process quotes it itself, and Mono does not
                // find a file name given in quotes.
                string executable = Get_Read_Elf_ExecutablePath(read_elf_executable);
                string parameters = String.Format("\"{0}\"", filePath);
                string result = String.Empty;

                // Progress 0 with a message is shown while readelf runs, before any per-variable
                // progress. BackgroundWorker.ReportProgress throws InvalidOperationException
                // unless the worker has WorkerReportsProgress set.
                if (worker != null)
                {
                    worker.ReportProgress(0, "Extracting info, please wait.");
                }
                // The whole standard output is read at once before any parsing. A null reader,
                // returned when the process did not start, leaves result empty.
                using (StreamReader stdOutput = Get_ReaderFromOutput(executable, READ_ELF_EXECUTABLE_PARAMS, parameters))
                {
                    if (stdOutput != null)
                    {
                        result = stdOutput.ReadToEnd();
                    }
                }

                // New dictionaries are created for each attempt and filled by Extract_Info through
                // ref. unparsedContent receives every DIE by key, and all_Symbols receives every
                // resolved symbol by its dotted path.
                if (!String.IsNullOrEmpty(result))
                {
                    unparsedContent = new Dictionary<string, NodeContent>();
                    all_Symbols = new Dictionary<string, ProbeSymbol>();
                    List<ProbeSymbol> unorderedSymbols = Extract_Info(result, filePath, ref unparsedContent, ref all_Symbols, worker);

                    if (unorderedSymbols.Any())
                    {
                        _symbolFileParsed = true;
                        // Ordering_Results only arranges the flat list into a tree; all_Symbols
                        // holds the same symbol objects, keyed by path.
                        return Ordering_Results(unorderedSymbols, filePath);
                    }
                }
            }

            // Reached for a missing tool or file, empty output, or a parse that resolved no
            // symbol; Parse then tries the next tool.
            unparsedContent = null;
            all_Symbols = null;
            _symbolFileParsed = false;
            return null;
        }

        /// <summary>
        /// Resolves the type of an existing symbol again from the DIE dictionary kept from Parse.
        /// The depth limit is customDepth when configured. Otherwise it is the symbol's Depth plus
        /// one for a symbol already added, or MAX_SYMBOL_DEPTH_INITIAL. Set_Symbol_Type resolves
        /// only while this limit is at least symbol.Depth; for example Depth 2 with
        /// alreadyAddedSymbol gives limit 3. Returns true only when the name and type were found,
        /// the type resolved and the symbol was added to the local result list.
        /// </summary>
        public override bool Load_Symbol_Properties(ProbeSymbol symbol, Dictionary<string, NodeContent> current_Data, ref Dictionary<string, ProbeSymbol> all_Symbols, bool alreadyAddedSymbol, bool customDepthConfigured, int customDepth)
        {
            var result = new List<ProbeSymbol>();

            // A symbol whose NodeContent is null or not a NodeContent is left unchanged, and the
            // method returns false.
            if (symbol.NodeContent is NodeContent)
            {
                var node = symbol.NodeContent as NodeContent;

                string specification = Get_Node_Attribute(DW_AT_ELEM.DW_AT_specification, node.Content);
                int symbol_Max_Depth = 0;
                if (customDepthConfigured)
                {
                    symbol_Max_Depth = customDepth;
                }
                else
                {
                    // configure symbol_Max_Depth
                    symbol_Max_Depth = alreadyAddedSymbol ? symbol.Depth + 1 : MAX_SYMBOL_DEPTH_INITIAL;
                }

                // A DIE with DW_AT_specification takes its name and type from the referenced DIE,
                // looked up by key in current_Data. A reference that yields no key leaves the
                // symbol untouched.
                if (!String.IsNullOrEmpty(specification))
                {
                    string memoryAddress = Get_PointedAddressInFile(specification);
                    if (!String.IsNullOrEmpty(memoryAddress))
                    {
                        var mem_node = Get_NodeContentByAddress(memoryAddress, current_Data);
                        // set_SymbolParent is false here, so the symbol's existing Parent, and
                        // with it the dotted Path, is kept. A nonzero PointerSize on the symbol
                        // counts as a configured pointer size.
                        Set_ProbeSymbol_Properties(mem_node, mem_node.Parent, symbol, symbol.PointerSize != 0,
                                                    symbol.PointerSize, symbol.FilePath, symbol.CompileUnit_Path, symbol.Producer, symbol.Language, 
                                                    ref result, current_Data, ref all_Symbols, false, symbol_Max_Depth);
                    }
                }
                else
                {
                    Set_ProbeSymbol_Properties(node, node.Parent, symbol, symbol.PointerSize != 0,
                                                symbol.PointerSize, symbol.FilePath, symbol.CompileUnit_Path, symbol.Producer, symbol.Language, 
                                                ref result, current_Data, ref all_Symbols, false, symbol_Max_Depth);
                }

                // Copies the device, processor and interface selection to each direct member and
                // sub-symbol; deeper levels are not visited here.
                if (symbol.StructureMembers != null)
                {
                    foreach (var member in symbol.StructureMembers)
                    {
                        member.Device_Id = symbol.Device_Id;
                        member.Processor_Id = symbol.Processor_Id;
                        member.SelectedInterface = symbol.SelectedInterface;
                    }
                }

                if (symbol.SubSymbols != null)
                {
                    foreach (var subSymbol in symbol.SubSymbols)
                    {
                        subSymbol.Device_Id = symbol.Device_Id;
                        subSymbol.Processor_Id = symbol.Processor_Id;
                        subSymbol.SelectedInterface = symbol.SelectedInterface;                        
                    }
                }
            }

            return result.Any();
        }

        /// <summary>
        /// Sorts the resolved variables by name and groups them by compile unit path. Each group is
        /// wrapped in a compile-unit symbol named after that path's file name, and the groups,
        /// sorted by name, go under one root symbol for the ELF file. GroupBy keeps the name order
        /// inside each group. Example: x and a from src/main.c and b from src/io.c give the root
        /// with io.c (b) and main.c (a, x). Returns null only for an empty list, which
        /// Parse_SymbolFile never passes.
        /// </summary>
        private ProbeSymbol Ordering_Results(List<ProbeSymbol> unorderedSymbols, string filePath)
        {
            var probeSymbols = unorderedSymbols.OrderBy(unorderedSymbol => unorderedSymbol.Name).
                                                GroupBy(unorderedSymbol => unorderedSymbol.CompileUnit_Path).
                                                Select(newCompileUnit => new ProbeSymbol(SymbolType.Variable)
                                                {
                                                    CompileUnit_Path = newCompileUnit.Key,
                                                    SubSymbols = newCompileUnit.ToList(),
                                                    Name = Path.GetFileName(newCompileUnit.Key),
                                                    IsCompileUnit = true,
                                                    FilePath = filePath
                                                });

            if (probeSymbols.Any())
            {
                // LastModifiedOn is read from the file system at this point, so it reflects the
                // file as it was when parsed.
                var symbolFile = new ProbeSymbol(SymbolType.Variable)
                {
                    FilePath = filePath,
                    IsSymbolFile = true,
                    Name = Path.GetFileName(filePath),
                    LastModifiedOn = System.IO.File.GetLastWriteTime(filePath),
                    SubSymbols = new List<ProbeSymbol>(),
                    SymbolInternalType = SymbolType.Variable
                };

                symbolFile.SubSymbols.AddRange(probeSymbols.OrderBy(s => s.Name));

                return symbolFile;
            }

            return null;
        }
        
        /// <summary>
        /// Splits the readelf text into entries, builds the DIE tree and key dictionary through
        /// Set_Nodes, and then resolves the collected variables. A split that yields no entries
        /// gives an empty list.
        /// </summary>
        private List<ProbeSymbol> Extract_Info(string data, string filePath, ref Dictionary<string, NodeContent> content_data, ref Dictionary<string, ProbeSymbol> all_Symbols, BackgroundWorker worker = null)
        {
            var fileContent = GetFileContent(data);

            if (!fileContent.Any())
            {
                return new List<ProbeSymbol>();
            }

            var variableNames = new List<NodeContent>();
            bool pointerSizeConfigured, dwarfVersionConfigured;
            int pointerSize, dwarfVersion;

            if (Set_Nodes(fileContent, ref variableNames, out pointerSizeConfigured, out pointerSize, out dwarfVersionConfigured, out dwarfVersion, ref content_data))
            {
                // A successful walk that indexed no DIE gives an empty list, which
                // Parse_SymbolFile treats as a failed attempt.
                if (content_data.Any())
                {
                    return Extract_VariablesInfo(variableNames, pointerSizeConfigured, pointerSize, filePath, content_data, ref all_Symbols, worker);
                }
            }
            else
            {
                // Thrown when Set_Nodes rejects the DWARF version. Nothing in this class catches
                // it, so it ends the whole Parse call.
                throw new Exception("dwarf");
            }

            return new List<ProbeSymbol>();
        }

        /// <summary>
        /// Starts readelf with both output streams redirected and no window, and returns its
        /// standard output reader, or null when Start returns false. UseShellExecute must be false
        /// for stream redirection to work.
        /// </summary>
        private StreamReader Get_ReaderFromOutput(string read_elf_executable, string read_elf_executable_params, string elfFilePath)
        {
            StreamReader standardOutput = null;

            ProcessStartInfo info = new ProcessStartInfo(read_elf_executable, read_elf_executable_params + elfFilePath)
                                        {
                                            RedirectStandardError = true,
                                            RedirectStandardOutput = true,
                                            UseShellExecute = false,
                                            CreateNoWindow = true
                                        };

            using (Process proc = new Process())
            {
                proc.StartInfo = info;

                if (proc.Start())
                {
                    StreamReader standardError = proc.StandardError;
                    // Standard error is drained on a thread-pool thread, so a full error pipe
                    // cannot block readelf while the caller reads standard output to the end.
                    System.Threading.ThreadPool.QueueUserWorkItem(_ => standardError.ReadToEnd());
                    standardOutput = proc.StandardOutput;
                }
            }

            return standardOutput;
        }

        /// <summary>
        /// Builds one ProbeSymbol for each collected variable whose DW_AT_location yields a fixed
        /// address, resolving its name and type with MAX_SYMBOL_DEPTH_INITIAL. A variable whose
        /// type cannot be resolved is dropped. The compile unit name, producer and language come
        /// from the nearest compile-unit ancestor of the variable's DIE.
        /// </summary>
        private List<ProbeSymbol> Extract_VariablesInfo(List<NodeContent> variableNames, bool pointerSizeConfigured, int pointerSize,
                                                        string filePath, Dictionary<string, NodeContent> data, ref Dictionary<string, ProbeSymbol> all_Symbols, BackgroundWorker worker = null)
        {
            var result = new List<ProbeSymbol>();

            int totalProcess = variableNames.Count;
            int currentVarCounter = 1;

            // The total is written into the format once, and only the current count is filled in
            // each time, for example 'Processing 3 symbols of 8.'.
            string progressStringFormat = "Processing {0} symbols of " + totalProcess.ToString(CultureInfo.InvariantCulture) + ".";
            foreach (var variable in variableNames)
            {
                if (worker != null)
                {
                    int progress = Calc_CurrentProgress(currentVarCounter, totalProcess);
                    string message = String.Format(progressStringFormat, currentVarCounter.ToString(CultureInfo.InvariantCulture));
                    worker.ReportProgress(progress, message);
                }

                // The location text is read again here; ProcessNode used it only to decide which
                // variables to collect.
                var location = Get_Node_Attribute(DW_AT_ELEM.DW_AT_location, variable.Content);

                if (!String.IsNullOrEmpty(location))
                {
                    // Get_Symbol_Location returns an eight-digit hex address. It returns an empty
                    // string when there is no DW_OP_addr or when the value contains an n or N, and
                    // the variable is then skipped.
                    string memoryAddress = Get_Symbol_Location(location);
                    if (!String.IsNullOrEmpty(memoryAddress))
                    {
                        Source_Language language;
                        string compileUnit, producer;

                        Get_FileProperties(variable.Parent, out compileUnit, out producer, out language);

                        // The symbol keeps the variable's own DIE as NodeContent even when name
                        // and type come from a specification, so Load_Symbol_Properties can follow
                        // the same specification later.
                        var symbol = new ProbeSymbol(SymbolType.Variable) { MemoryAddressInHex = memoryAddress, NodeContent = variable };

                        var specification = Get_Node_Attribute(DW_AT_ELEM.DW_AT_specification, variable.Content);
                        // With DW_AT_specification, name and type are read from the referenced
                        // DIE, and that DIE's parent is passed on as the node parent.
                        if (!String.IsNullOrEmpty(specification))
                        {
                            string specification_Address = Get_PointedAddressInFile(specification);
                            if (!String.IsNullOrEmpty(specification_Address))
                            {
                                var mem_node = Get_NodeContentByAddress(specification_Address, data);
                                Set_ProbeSymbol_Properties(mem_node, mem_node.Parent, symbol, pointerSizeConfigured,
                                                            pointerSize, filePath, compileUnit, producer, language,
                                                            ref result, data, ref all_Symbols, true, MAX_SYMBOL_DEPTH_INITIAL);
                            }
                        }
                        else
                        {
                            // Parent is set to null because set_SymbolParent is true, so the Path
                            // of a top-level variable is just its name.
                            Set_ProbeSymbol_Properties(variable, variable.Parent, symbol, pointerSizeConfigured,
                                                        pointerSize, filePath, compileUnit, producer, language,
                                                        ref result, data, ref all_Symbols, true, MAX_SYMBOL_DEPTH_INITIAL);
                        }
                    }

                    // The counter advances only for variables whose location is not empty.
                    // Progress therefore counts those.
                    currentVarCounter++;
                }
            }

            return result;
        }

        /// <summary>
        /// Completes a top-level symbol. The DIE must carry both DW_AT_name and DW_AT_type. The
        /// method sets the file data and Path, resolves the type and, on success, appends the
        /// symbol to result and registers it in all_Symbols. The first symbol registered for a path
        /// stays. A later one with the same dotted path is still added to result but not to the
        /// dictionary.
        /// </summary>
        private void Set_ProbeSymbol_Properties(NodeContent content, NodeContent parent, ProbeSymbol symbol, 
                                                bool pointerSizeConfigured, int pointerSize, string filePath, string compileUnit, string producer, Source_Language language,
                                                ref List<ProbeSymbol> result, Dictionary<string, NodeContent> data, 
                                                ref Dictionary<string, ProbeSymbol> all_Symbols, bool set_SymbolParent, int max_Symbol_Depth)
        {
            string name = Get_Node_Attribute(DW_AT_ELEM.DW_AT_name, content.Content), type = Get_Node_Attribute(DW_AT_ELEM.DW_AT_type, content.Content);

            if (!String.IsNullOrEmpty(name) && !String.IsNullOrEmpty(type))
            {
                symbol.Name = name;

                // Path is computed before the type is resolved because member symbols created
                // during resolution build their own Path from this symbol as Parent.
                Set_Symbol_AdditionalProperties(symbol, filePath, compileUnit, producer, language, null, set_SymbolParent);

                if (Set_Symbol_Type(symbol, type, pointerSizeConfigured, pointerSize, 
                                    parent, filePath, compileUnit, producer, language, false, 
                                    data, ref all_Symbols, set_SymbolParent, max_Symbol_Depth))
                {
                    // Pointers and arrays start with an empty SubSymbols list rather than null.
                    if (symbol.IsPointer || symbol.IsArray)
                    {
                        symbol.SubSymbols = new List<ProbeSymbol>();
                    }

                    result.Add(symbol);

                    if (!all_Symbols.ContainsKey(symbol.Path))
                    {
                        all_Symbols.Add(symbol.Path, symbol);
                    }
                }
            }
        }

        /// <summary>
        /// Integer percentage of the work done: 3 of 8 gives 300 / 8 = 37. It is called only inside
        /// the variable loop, so total is at least 1.
        /// </summary>
        private int Calc_CurrentProgress(int current, int total)
        {
            return (current * 100) / total;
        }

        /// <summary>
        /// The key is a DIE offset as produced by Get_Node_Key, for example '3a'. The indexer
        /// throws KeyNotFoundException for a key that is not in data.
        /// </summary>
        private NodeContent Get_NodeContentByAddress(string key, Dictionary<string, NodeContent> data)
        {
            return data[key];
        }

        /// <summary>
        /// Extracts the referenced DIE key from a reference value: '&lt;0x3a&gt;' gives '3a', the
        /// same key Get_Node_Key takes from '&lt;1&gt;&lt;3a&gt;'. Without a '0x' the first word is
        /// returned, and text with no word gives an empty string.
        /// </summary>
        private string Get_PointedAddressInFile(string content)
        {
            string acessingMemory = @"0x(\w+)";
            Match result = Regex.Match(content, acessingMemory);
            if (result.Success)
            {
                return result.Groups[1].Value;
            }

            string pointingToAddress = @"(\w+)";
            result = Regex.Match(content, pointingToAddress);
            if (result.Success)
            {
                return result.Groups[1].Value;
            }

            return String.Empty;
        }

        /// <summary>
        /// Reads the pointer size and DWARF version from the first entry, which is the text before
        /// the first DIE line. It then walks the entries and hands every top-level (level 0) DIE to
        /// ProcessNode, which consumes its descendants. Entries without a recognised tag are
        /// skipped one by one.
        /// </summary>
        private bool Set_Nodes(List<string> fileContent, ref List<NodeContent> variableNames, out bool pointerSizeConfigured, out int pointerSize, 
                                        out bool dwarfVersionConfigured, out int dwarfVersion, ref Dictionary<string, NodeContent> data)
        {
            // Only the first compilation unit header is read, so its pointer size and version
            // apply to the whole file.
            pointerSize = Get_PointerSize(fileContent.First(), out pointerSizeConfigured);
            dwarfVersion = Get_DWARF_Version(fileContent.First(), out dwarfVersionConfigured);

            // A header version of 5 or later makes this return false, and the caller turns that
            // into an exception. Older versions, and one that could not be read (0), are parsed.
            if (dwarfVersion < 5)
            {
                int i = 0;
                do
                {
                    string currentItem = fileContent[i];

                    var node_Encoding = Get_Node_TagEnconding(currentItem);

                    if (node_Encoding != DW_TAG_ELEM.DW_TAG_UNKNOWN)
                    {
                        int node_Level = Get_Node_Level(currentItem);

                        if (node_Level == 0)
                        {
                            string node_Key = Get_Node_Key(currentItem);

                            var node_Current = new NodeContent()
                            {
                                Content = currentItem,
                                Encoding = node_Encoding,
                                Key = node_Key,
                                Level = node_Level
                            };

                            // ProcessNode returns the index of the first entry it did not consume,
                            // so i jumps past the whole subtree. The root is added to data only
                            // after its descendants.
                            i = ProcessNode(node_Current, i + 1, fileContent, ref variableNames, ref data);
                            // Dictionary.Add throws ArgumentException for a key already present,
                            // so each DIE key must be unique across the whole output.
                            data.Add(node_Current.Key, node_Current);
                        }
                    }
                    else
                    {
                        i++;
                    }
                } while (i < fileContent.Count);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Consumes entries from offset while they belong under parent and returns the index where
        /// it stopped. A line one level deeper than parent becomes a child, linked both ways and
        /// indexed in data. A level-0 line or a line at parent's own level ends the call. Any other
        /// level, including -1 for a line without a level, is handed to a recursive call on the
        /// most recent child, or skipped when there is no child yet.
        /// </summary>
        private int ProcessNode(NodeContent parent, int offset, List<string> fileContent,
            ref List<NodeContent> variableNames, ref Dictionary<string, NodeContent> data)
        {
            // Example: parent at level 1 followed by lines at levels 2, 3, 2. The first level-2
            // line becomes a child. The level-3 line goes to a nested call on that child, which
            // returns at the second level-2 line, and that line is then handled here.
            int i = offset;
            NodeContent previous = null;
            // Only variables whose DW_AT_location contains a DW_OP_addr operand are collected.
            // Variables whose location uses other operations, or has none, are indexed but not
            // collected.
            string absoluteAddressPattern = "DW_OP_addr\\s*:\\s*(\\w+)";

            while (i < fileContent.Count)
            {
                string currentItem = fileContent[i];
                int node_Level = Get_Node_Level(currentItem);

                if (node_Level == 0)
                {
                    return i;
                }

                if (node_Level == parent.Level + 1)
                {
                    var node_Encoding = Get_Node_TagEnconding(currentItem);
                    if (node_Encoding != DW_TAG_ELEM.DW_TAG_UNKNOWN)
                    {
                        string node_Key = Get_Node_Key(currentItem);

                        var node_Current = new NodeContent()
                        {
                            Content = currentItem,
                            Encoding = node_Encoding,
                            Key = node_Key,
                            Level = node_Level
                        };

                        // Children is created only for the first child, so a DIE without children
                        // keeps null; the type handlers test for that.
                        if (parent.Children == null)
                        {
                            parent.Children = new List<NodeContent>();
                        }

                        node_Current.Parent = parent;
                        parent.Children.Add(node_Current);
                        previous = node_Current;
                        data.Add(node_Current.Key, node_Current);

                        if (node_Current.Encoding == DW_TAG_ELEM.DW_TAG_variable)
                        {
                            var location = Get_Node_Attribute(DW_AT_ELEM.DW_AT_location, node_Current.Content);
                            if (Regex.Match(location, absoluteAddressPattern).Success)
                            {
                                variableNames.Add(node_Current);
                            }
                        }
                    }

                    // i advances even for an entry with an unknown tag, so such an entry is
                    // skipped without becoming a child.
                    i++;
                }
                else if (node_Level == parent.Level)
                {
                    return i;
                }
                else
                {
                    if (previous != null)
                    {
                        i = ProcessNode(previous, i, fileContent, ref variableNames, ref data);
                    }
                    else
                    {
                        i++;
                    }
                }
            }

            return i;
        }

        /// <summary>
        /// Reads the 'Pointer Size:' number from the header entry: 'Pointer Size:  4' gives 4 with
        /// the flag set. Without a match the method returns 0 and false.
        /// </summary>
        private int Get_PointerSize(string node, out bool pointerSize_Configured)
        {
            int pointerSize_Value = 0;
            pointerSize_Configured = false;

            if (!String.IsNullOrEmpty(node))
            {
                string pointerSize_String = "Pointer Size:\\s+(\\d+)";

                var result = Regex.Match(node, pointerSize_String);
                string pointerSize = result.Groups[1].Value;

                if (!string.IsNullOrEmpty(pointerSize))
                {
                    pointerSize_Value = int.Parse(pointerSize, CultureInfo.InvariantCulture);
                    pointerSize_Configured = true;
                }
            }

            return pointerSize_Value;
        }

        /// <summary>
        /// Reads the 'Version:' number the same way: 'Version:  4' gives 4. The first 'Version:' in
        /// the entry is the one used.
        /// </summary>
        private int Get_DWARF_Version(string node, out bool dwarfVersion_Configured)
        {
            int dwarfVersion_Value = 0;
            dwarfVersion_Configured = false;

            if (!String.IsNullOrEmpty(node))
            {
                string dwarfVersion_String = "Version:\\s+(\\d+)";

                var result = Regex.Match(node, dwarfVersion_String);
                string dwarfVersion = result.Groups[1].Value;

                if (!string.IsNullOrEmpty(dwarfVersion))
                {
                    dwarfVersion_Value = int.Parse(dwarfVersion, CultureInfo.InvariantCulture);
                    dwarfVersion_Configured = true;
                }
            }

            return dwarfVersion_Value;
        }

        /// <summary>
        /// Returns the trimmed value from the first line in a DIE's text that names the attribute,
        /// or an empty string. The value runs to the end of that line. An optional parenthesised
        /// prefix followed by a colon is dropped. So 'DW_AT_name : (indirect string, offset: 0x12):
        /// main' gives 'main', while 'DW_AT_type : &lt;0x3a&gt;' gives '&lt;0x3a&gt;'.
        /// </summary>
        public static string Get_Node_Attribute(DW_AT_ELEM attribute, string node)
        {
            string regexPattern = attribute.ToString() + @"\s*:\s*(?:\(.+?\)\s*?:\s*)?(.+)";
            Match result = Regex.Match(node, regexPattern);
            return result.Groups[1].Value.Trim();
        }

        /// <summary>
        /// Takes the DIE key from an entry's header line: ' &lt;1&gt;&lt;3a&gt;: Abbrev Number: 3
        /// (DW_TAG_base_type)' gives '3a'. The result is empty when no '&gt;&lt;word&gt;' appears.
        /// </summary>
        private string Get_Node_Key(string node)
        {
            string regexPattern = @"><(\w+)>";
            var match = Regex.Match(node, regexPattern);
            return match.Groups[1].Value;
        }

        /// <summary>
        /// Returns the number in the first '&lt;digits&gt;' of the entry, for example 1 for '
        /// &lt;1&gt;&lt;3a&gt;: ...', or -1 when there is none.
        /// </summary>
        private int Get_Node_Level(string node)
        {
            string regexPattern = @"(?<=<)\d+(?=>)";
            var result = Regex.Match(node, regexPattern).Value;

            if (result.Equals(string.Empty))
            {
                return -1;
            }

            return int.Parse(result, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Parses the first parenthesised word, for example '(DW_TAG_base_type)', as a DW_TAG_ELEM
        /// ignoring case. No such word, or a word that is not a valid member, gives DW_TAG_UNKNOWN.
        /// Enum.Parse also accepts a number, so a digits-only word maps to the enum value with that
        /// number.
        /// </summary>
        private DW_TAG_ELEM Get_Node_TagEnconding(string node)
        {
            string regexEncoding = @"\((\w+)\)";
            var result = Regex.Match(node, regexEncoding);
            string value = result.Groups[1].Value;

            if (value.Equals(string.Empty))
            {
                return DW_TAG_ELEM.DW_TAG_UNKNOWN;
            }

            try
            {
                return (DW_TAG_ELEM)Enum.Parse(typeof(DW_TAG_ELEM), value, true);
            }
            catch
            {
                return DW_TAG_ELEM.DW_TAG_UNKNOWN;
            }
        }
        
        /// <summary>
        /// Cuts the readelf text at every CR LF followed by one space and '&lt;'. Each entry starts
        /// at that '&lt;' and ends just before the next one, so a DIE's header line and its
        /// attribute lines stay together. The text before the first match becomes the first entry.
        /// Line ends must be CR LF; with LF alone nothing is split and the whole text is one entry.
        /// Returns null for null or empty input.
        /// </summary>
        private List<string> GetFileContent(string fileContent)
        {
            List<string> content = null;
            if (!string.IsNullOrEmpty(fileContent))
            {
                char[] array = fileContent.ToCharArray();
                
                if (array.Any())
                {
                    content = new List<string>();

                    string value = null;
                    int j = 0, last_Finding = 0;

                    for (int i = 0; i < array.Length; i++)
                    {
                        // j counts how many pattern characters have matched in a row. A NUL
                        // character neither advances nor resets it.
                        if (array[i] == pattern[j])
                        {
                            j++;
                        }
                        else if (array[i] != 0)
                        {
                            //Reset index in case of doesn't match every character
                            j = 0;
                        }

                        //Matched all characters in sequence
                        if (j == pattern.Length)
                        {
                            // Here i indexes the '<', so the entry runs from last_Finding to just
                            // before it, and the next entry starts at the '<'. Example: 'H\r\n
                            // <0>A\r\n <1>B' gives 'H\r\n ', then '<0>A\r\n ', and the final entry
                            // '<1>B'.
                            string _value = value + new string(array, last_Finding, i - last_Finding);
                            content.Add(_value);
                            last_Finding = i;
                            j = 0;

                            if (!string.IsNullOrEmpty(value))
                            {
                                value = null;
                            }
                        }
                    }
                                        
                    // Whatever follows the last match becomes the final entry.
                    value = value + new string(array, last_Finding, array.Length - last_Finding);
                    content.Add(value);
                }                
            }

            return content;
        }

        /// <summary>
        /// Finds the 'DW_OP_addr: ...' operand in a location value and normalises it to eight hex
        /// digits. If a 'DW_OP_plus_uconst: ...' operand is also present, its value is added first.
        /// Without DW_OP_addr the result is empty.
        /// </summary>
        private string Get_Symbol_Location(string location)
        {
            string regexAddress = @"DW_OP_addr\s*:\s*(\w+)";
            string regexOffset = @"DW_OP_plus_uconst\s*:\s*(\w+)";

            Match memoryAddressMatch = Regex.Match(location, regexAddress);
            Match offsetMatch = Regex.Match(location, regexOffset);
            if (memoryAddressMatch.Success)
            {
                if (offsetMatch.Success)
                {
                    return Get_MemoryAddress(memoryAddressMatch.Groups[1].Value, offsetMatch.Groups[1].Value);
                }

                return Get_MemoryAddress(memoryAddressMatch.Groups[1].Value);
            }

            return string.Empty;
        }

        /// <summary>
        /// Parses the base as hexadecimal and the offset as decimal, adds them and formats the sum
        /// as upper-case hex padded to eight digits. Example: base '0x20000000' and offset '8' give
        /// '20000008'; base 'ff0' and offset '16' give 4096, that is '00001000'. A base containing
        /// n or N, or text that does not parse, gives an empty string.
        /// </summary>
        private string Get_MemoryAddress(string baseMemoryAddress, string offset)
        {
            if (baseMemoryAddress == null)
            {
                return string.Empty;
            }

            if (baseMemoryAddress.ToUpper().Contains("N"))
            {
                return string.Empty;
            }

            baseMemoryAddress = baseMemoryAddress.Trim().ToLower();
            baseMemoryAddress = Regex.Replace(baseMemoryAddress, "^0x", "");
            offset = offset.Trim().ToLower();

            int memoryAddress, offsetValue;
            if (Int32.TryParse(baseMemoryAddress, NumberStyles.HexNumber,
                                          CultureInfo.CurrentCulture, out memoryAddress) &&
                Int32.TryParse(offset, out offsetValue))
            {
                memoryAddress = memoryAddress + offsetValue;

                string memoryAddressHex = memoryAddress.ToString("X");
                int times = 8 - memoryAddressHex.Length;
                if (times >= 0)
                {
                    memoryAddressHex = new string('0', times) + memoryAddressHex;
                }

                return memoryAddressHex;
            }

            return string.Empty;
        }

        /// <summary>
        /// Removes a leading '0x', lower-cases the text and left-pads it with zeros to eight
        /// characters without parsing it, so '0x2000' gives '00002000'. Longer values are returned
        /// unchanged, and a value containing n or N gives an empty string. Unlike the two-argument
        /// form, the digits stay in lower case.
        /// </summary>
        private string Get_MemoryAddress(string value)
        {
            if (value == null)
            {
                return string.Empty;
            }

            if (value.ToUpper().Contains("N"))
            {
                return string.Empty;
            }

            value = value.Trim();
            value = value.ToLower();
            string memoryAddressHex = Regex.Replace(value, "^0x", "");
            int times = 8 - memoryAddressHex.Length;

            if (times >= 0)
            {
                memoryAddressHex = new string('0', times) + memoryAddressHex;
            }

            return memoryAddressHex;
        }

        /// <summary>
        /// Resolves a DW_AT_type reference such as '&lt;0x3a&gt;' to its DIE and continues with the
        /// node overload. Nothing is resolved once the depth limit falls below currentSymbol.Depth,
        /// which bounds how far nested structures are expanded. An empty reference also gives
        /// false. A missing key throws in Get_NodeContentByAddress; when this overload runs inside
        /// a handler, the catch of the enclosing node overload turns that into false.
        /// </summary>
        private bool Set_Symbol_Type(ProbeSymbol currentSymbol, string type, bool pointerSizeConfigured, int pointerSize,
                                    NodeContent nodeParent, string filePath, string compileUnit, string producer, Source_Language language, bool selfCall,
                                    Dictionary<string, NodeContent> data, ref Dictionary<string, ProbeSymbol> all_Symbols, bool set_SymbolParent, int max_Symbol_Depth)
        {
            if (max_Symbol_Depth >= currentSymbol.Depth)
            {
                string symbolType = Get_PointedAddressInFile(type);
                if (!string.IsNullOrEmpty(symbolType))
                {
                    var mem_symbolType = Get_NodeContentByAddress(symbolType, data);
                    if (mem_symbolType != null)
                    {
                        return Set_Symbol_Type(currentSymbol, mem_symbolType, pointerSizeConfigured, pointerSize,
                                                                nodeParent, filePath, compileUnit, producer, language, selfCall,
                                                                data, ref all_Symbols, set_SymbolParent, max_Symbol_Depth);
                    }
                    Debugger.Break();
                }
            }
            
            return false;
        }

        /// <summary>
        /// Dispatches on the tag of the referenced DIE. Each handler fills currentSymbol and may
        /// call back into the string overload for the next type in the chain, so const, then
        /// typedef, then base type is followed link by link. Any exception from a handler, such as
        /// Int32.Parse on unexpected text, is swallowed and gives false, as does a tag with no
        /// case.
        /// </summary>
        private bool Set_Symbol_Type(ProbeSymbol currentSymbol, NodeContent node_Type, bool pointerSizeConfigured, int pointerSize, 
                                     NodeContent nodeParent, string filePath, string compileUnit, string producer, Source_Language language, bool selfCall,
                                     Dictionary<string, NodeContent> data, ref Dictionary<string, ProbeSymbol> all_Symbols, bool set_SymbolParent, int max_Symbol_Depth)
        {
            bool result = false;

            try
            {
                switch (node_Type.Encoding)
                {
                    case DW_TAG_ELEM.DW_TAG_base_type:
                        result = Set_Type_DW_TAG_base_type(currentSymbol, node_Type, pointerSizeConfigured, pointerSize, nodeParent, filePath, compileUnit, producer, language, selfCall);
                        break;
                    case DW_TAG_ELEM.DW_TAG_unspecified_type:
                        result = Set_Type_DW_TAG_unspecified_type(currentSymbol, node_Type, pointerSizeConfigured, pointerSize, nodeParent, filePath, compileUnit, producer, language, selfCall, data);
                        break;
                    case DW_TAG_ELEM.DW_TAG_const_type:
                        result = Set_Type_DW_TAG_const_type(currentSymbol, node_Type, pointerSizeConfigured, pointerSize, nodeParent, filePath, compileUnit, producer, language, selfCall, data, ref all_Symbols, set_SymbolParent, max_Symbol_Depth);
                        break;
                    case DW_TAG_ELEM.DW_TAG_packed_type:
                        result = Set_Type_DW_TAG_packed_type(currentSymbol, node_Type, pointerSizeConfigured, pointerSize, nodeParent, filePath, compileUnit, producer, language, selfCall, data);
                        break;
                    case DW_TAG_ELEM.DW_TAG_pointer_type:
                    case DW_TAG_ELEM.DW_TAG_ptr_to_member_type:
                        result = Set_Type_DW_TAG_pointer_type(currentSymbol, node_Type, pointerSizeConfigured, pointerSize, nodeParent, filePath, compileUnit, producer, language, selfCall, data, ref all_Symbols, set_SymbolParent, max_Symbol_Depth);
                        break;
                    case DW_TAG_ELEM.DW_TAG_reference_type:
                        result = Set_Type_DW_TAG_reference_type(currentSymbol, node_Type, pointerSizeConfigured, pointerSize, nodeParent, filePath, compileUnit, producer, language, selfCall, data);
                        break;
                    case DW_TAG_ELEM.DW_TAG_restrict_type:
                        result = Set_Type_DW_TAG_restrict_type(currentSymbol, node_Type, pointerSizeConfigured, pointerSize, nodeParent, filePath, compileUnit, producer, language, selfCall, data);
                        break;
                    case DW_TAG_ELEM.DW_TAG_rvalue_reference_type:
                        result = Set_Type_DW_TAG_rvalue_reference_type(currentSymbol, node_Type, pointerSizeConfigured, pointerSize, nodeParent, filePath, compileUnit, producer, language, selfCall, data);
                        break;
                    case DW_TAG_ELEM.DW_TAG_shared_type:
                        result = Set_Type_DW_TAG_shared_type(currentSymbol, node_Type, pointerSizeConfigured, pointerSize, nodeParent, filePath, compileUnit, producer, language, selfCall, data);
                        break;
                    case DW_TAG_ELEM.DW_TAG_volatile_type:
                        result = Set_Type_DW_TAG_volatile_type(currentSymbol, node_Type, pointerSizeConfigured, pointerSize, nodeParent, filePath, compileUnit, producer, language, selfCall, data, ref all_Symbols, set_SymbolParent, max_Symbol_Depth);
                        break;
                    case DW_TAG_ELEM.DW_TAG_typedef:
                        result = Set_Type_DW_TAG_typedef(currentSymbol, node_Type, pointerSizeConfigured, pointerSize, nodeParent, filePath, compileUnit, producer, language, selfCall, data, ref all_Symbols, set_SymbolParent, max_Symbol_Depth);
                        break;
                    case DW_TAG_ELEM.DW_TAG_array_type:
                        result = Set_Type_DW_TAG_array_type(currentSymbol, node_Type, pointerSizeConfigured, pointerSize, nodeParent, filePath, compileUnit, producer, language, selfCall, data, ref all_Symbols, set_SymbolParent, max_Symbol_Depth);
                        break;
                    case DW_TAG_ELEM.DW_TAG_structure_type:
                    case DW_TAG_ELEM.DW_TAG_class_type:
                    case DW_TAG_ELEM.DW_TAG_union_type:
                        result = Set_Type_Structure_Union_Class(currentSymbol, node_Type, pointerSizeConfigured, pointerSize, nodeParent, filePath, compileUnit, producer, language, selfCall, data, ref all_Symbols, set_SymbolParent, max_Symbol_Depth);
                        break;
                    case DW_TAG_ELEM.DW_TAG_interface_type:
                        result = Set_Type_DW_TAG_interface_type(currentSymbol, node_Type, pointerSizeConfigured, pointerSize, nodeParent, filePath, compileUnit, producer, language, selfCall, data);
                        break;
                    case DW_TAG_ELEM.DW_TAG_subprogram:
                        result = Set_Type_DW_TAG_subprogram(currentSymbol, node_Type, pointerSizeConfigured, pointerSize, nodeParent, filePath, compileUnit, producer, language, selfCall, data);
                        break;
                    case DW_TAG_ELEM.DW_TAG_enumeration_type:
                        result = Set_Type_DW_TAG_enumeration_type(currentSymbol, node_Type, pointerSizeConfigured, pointerSize, nodeParent, filePath, compileUnit, producer, language, selfCall, data, ref all_Symbols, set_SymbolParent, max_Symbol_Depth);
                        break;
                    case DW_TAG_ELEM.DW_TAG_subroutine_type:
                        result = Set_Type_DW_TAG_subroutine_type(currentSymbol, node_Type, pointerSizeConfigured, pointerSize, nodeParent, filePath, compileUnit, producer, language, selfCall, data);
                        break;
                    case DW_TAG_ELEM.DW_TAG_string_type:
                        result = Set_Type_DW_TAG_string_type(currentSymbol, node_Type, pointerSizeConfigured, pointerSize, nodeParent, filePath, compileUnit, producer, language, selfCall, data);
                        break;
                    case DW_TAG_ELEM.DW_TAG_set_type:
                        result = Set_Type_DW_TAG_set_type(currentSymbol, node_Type, pointerSizeConfigured, pointerSize, nodeParent, filePath, compileUnit, producer, language, selfCall, data);
                        break;
                    case DW_TAG_ELEM.DW_TAG_subrange_type:
                        result = Set_Type_DW_TAG_subrange_type(currentSymbol, node_Type, pointerSizeConfigured, pointerSize, nodeParent, filePath, compileUnit, producer, language, selfCall, data);
                        break;
                    case DW_TAG_ELEM.DW_TAG_file_type:
                        result = Set_Type_DW_TAG_file_type(currentSymbol, node_Type, pointerSizeConfigured, pointerSize, nodeParent, filePath, compileUnit, producer, language, selfCall, data);
                        break;
                }
            }
            catch { }

            return result;
        }

        /// <summary>
        /// Ends most type chains and needs both DW_AT_name and DW_AT_byte_size. DataType gets ' *'
        /// appended when a pointer handler earlier in the chain set IsPointer, so 'int *p' ends up
        /// with 'int *'. SizeInBytes here is the base size; the pointer handler overwrites it with
        /// the pointer size afterwards. Without DW_AT_encoding the encoding defaults to
        /// DW_ATE_address.
        /// </summary>
        private bool Set_Type_DW_TAG_base_type(ProbeSymbol currentSymbol, NodeContent node_Type, bool pointerSizeConfigured, 
                                                int pointerSize, NodeContent nodeParent, string filePath, string compileUnit, string producer, Source_Language language, bool selfCall)
        {
            string name = Get_Node_Attribute(DW_AT_ELEM.DW_AT_name, node_Type.Content);
            string byteSize = Get_Node_Attribute(DW_AT_ELEM.DW_AT_byte_size, node_Type.Content);
            string encoding = Get_Node_Attribute(DW_AT_ELEM.DW_AT_encoding, node_Type.Content);
            if (!string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(byteSize))
            {
                currentSymbol.DataType = Get_DataType(name, currentSymbol.IsPointer);
                currentSymbol.Base_DataType = currentSymbol.DataType;
                currentSymbol.SizeInBytes = Int32.Parse(byteSize, CultureInfo.InvariantCulture);
                currentSymbol.Encoding = (!string.IsNullOrEmpty(encoding)) ? Get_DataType_Encoding(encoding) : DataType_Encoding.DW_ATE_address;

                // Bit-field attributes found on the type DIE are copied here; those on a member
                // DIE are applied later in Set_Symbol_Structure_Members.
                string bitSize = Get_Node_Attribute(DW_AT_ELEM.DW_AT_bit_size, node_Type.Content);
                string bit_Offset = Get_Node_Attribute(DW_AT_ELEM.DW_AT_bit_offset, node_Type.Content);
                string data_Bit_Offset = Get_Node_Attribute(DW_AT_ELEM.DW_AT_data_bit_offset, node_Type.Content);
                if (!string.IsNullOrEmpty(bitSize))
                {
                    currentSymbol.IsBitField = true;
                    currentSymbol.Bit_Size = Int32.Parse(bitSize, CultureInfo.InvariantCulture);
                }
                if (!string.IsNullOrEmpty(bit_Offset))
                {
                    currentSymbol.Bit_Offset = Int32.Parse(bit_Offset, CultureInfo.InvariantCulture);
                }
                if (!string.IsNullOrEmpty(data_Bit_Offset))
                {
                    currentSymbol.Data_Bit_Offset = Int32.Parse(data_Bit_Offset, CultureInfo.InvariantCulture);
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// IsReadOnly is set before the inner type is resolved and stays set even when resolution
        /// fails. A name on the const DIE, if present, replaces the DataType set by the inner
        /// chain.
        /// </summary>
        private bool Set_Type_DW_TAG_const_type(ProbeSymbol currentSymbol, NodeContent node_Type, bool pointerSizeConfigured,
                                                int pointerSize, NodeContent nodeParent, string filePath, string compileUnit, string producer, Source_Language language, bool selfCall,
                                                Dictionary<string, NodeContent> data, ref Dictionary<string, ProbeSymbol> all_Symbols, bool set_SymbolParent, int max_Symbol_Depth)
        {
            string const_type = Get_Node_Attribute(DW_AT_ELEM.DW_AT_type, node_Type.Content);

            currentSymbol.IsReadOnly = true;

            if (!string.IsNullOrEmpty(const_type) &&
                Set_Symbol_Type(currentSymbol, const_type, pointerSizeConfigured, pointerSize, nodeParent, 
                                filePath, compileUnit, producer, language, selfCall,
                                data, ref all_Symbols, set_SymbolParent, max_Symbol_Depth))
            {
                string name = Get_Node_Attribute(DW_AT_ELEM.DW_AT_name, node_Type.Content);
                if (!string.IsNullOrEmpty(name))
                {
                    currentSymbol.DataType = Get_DataType(name, currentSymbol.IsPointer);
                    currentSymbol.Base_DataType = currentSymbol.DataType;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// IsPointer is set before resolving the pointee so that every handler further down the
        /// chain appends ' *' to the names it writes. Once the pointee resolves, SizeInBytes
        /// becomes the pointer size: the header's 'Pointer Size', or DEFAULT_POINTER_SIZE. A
        /// pointer DIE without DW_AT_type, as DWARF writes for void pointers, returns false.
        /// </summary>
        private bool Set_Type_DW_TAG_pointer_type(ProbeSymbol currentSymbol, NodeContent node_Type, bool pointerSizeConfigured,
                                                int pointerSize, NodeContent nodeParent, string filePath, string compileUnit, string producer, Source_Language language, bool selfCall,
                                                Dictionary<string, NodeContent> data, ref Dictionary<string, ProbeSymbol> all_Symbols, bool set_SymbolParent, int max_Symbol_Depth)
        {
            currentSymbol.IsPointer = true;

            string type = Get_Node_Attribute(DW_AT_ELEM.DW_AT_type, node_Type.Content);
            if (!string.IsNullOrEmpty(type) &&
                Set_Symbol_Type(currentSymbol, type, pointerSizeConfigured, pointerSize, nodeParent,
                                filePath, compileUnit, producer, language, selfCall,
                                data, ref all_Symbols, set_SymbolParent, max_Symbol_Depth))
            {
                currentSymbol.PointerSize = (pointerSizeConfigured) ? pointerSize : DEFAULT_POINTER_SIZE;
                currentSymbol.SizeInBytes = currentSymbol.PointerSize;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Works like the const handler but does not mark the symbol read-only.
        /// </summary>
        private bool Set_Type_DW_TAG_volatile_type(ProbeSymbol currentSymbol, NodeContent node_Type, bool pointerSizeConfigured,
                                                    int pointerSize, NodeContent nodeParent, string filePath, string compileUnit, string producer, Source_Language language, bool selfCall,
                                                    Dictionary<string, NodeContent> data, ref Dictionary<string, ProbeSymbol> all_Symbols, bool set_SymbolParent, int max_Symbol_Depth)
        {
            string volatile_type = Get_Node_Attribute(DW_AT_ELEM.DW_AT_type, node_Type.Content);
            if (!string.IsNullOrEmpty(volatile_type) &&
                Set_Symbol_Type(currentSymbol, volatile_type, pointerSizeConfigured, pointerSize, nodeParent,
                                filePath, compileUnit, producer, language, selfCall,
                                data, ref all_Symbols, set_SymbolParent, max_Symbol_Depth))
            {
                string name = Get_Node_Attribute(DW_AT_ELEM.DW_AT_name, node_Type.Content);
                if (!string.IsNullOrEmpty(name))
                {
                    currentSymbol.DataType = Get_DataType(name, currentSymbol.IsPointer);
                    currentSymbol.Base_DataType = currentSymbol.DataType;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// The underlying chain sets DataType and the sizes; UserDefinedType then records the
        /// typedef name. For 'typedef unsigned int u32' this gives DataType 'unsigned int' and
        /// UserDefinedType 'u32'. With nested typedefs the outer name is written last and wins.
        /// </summary>
        private bool Set_Type_DW_TAG_typedef(ProbeSymbol currentSymbol, NodeContent node_Type, bool pointerSizeConfigured,
                                                int pointerSize, NodeContent nodeParent, string filePath, string compileUnit, string producer, Source_Language language, bool selfCall,
                                                Dictionary<string, NodeContent> data, ref Dictionary<string, ProbeSymbol> all_Symbols, bool set_SymbolParent, int max_Symbol_Depth)
        {
            string name = Get_Node_Attribute(DW_AT_ELEM.DW_AT_name, node_Type.Content);
            string typedef_type = Get_Node_Attribute(DW_AT_ELEM.DW_AT_type, node_Type.Content);
            if (!string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(typedef_type) &&
                Set_Symbol_Type(currentSymbol, typedef_type, pointerSizeConfigured, pointerSize, nodeParent,
                                filePath, compileUnit, producer, language, selfCall,
                                data, ref all_Symbols, set_SymbolParent, max_Symbol_Depth))
            {
                currentSymbol.UserDefinedType = name;
                currentSymbol.Base_UserDefinedType = name;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Marks the symbol as an array, resolves the element type and then adds one dimension for
        /// each child subrange DIE. Returns the result of the last dimension handled. So the result
        /// is false when a subrange has no size, and false for an array DIE without children.
        /// </summary>
        private bool Set_Type_DW_TAG_array_type(ProbeSymbol currentSymbol, NodeContent node_Type, bool pointerSizeConfigured,
                                                int pointerSize, NodeContent nodeParent, string filePath, string compileUnit, string producer, Source_Language language, bool selfCall,
                                                Dictionary<string, NodeContent> data, ref Dictionary<string, ProbeSymbol> all_Symbols, bool set_SymbolParent, int max_Symbol_Depth)
        {
            currentSymbol.IsArray = true;

            string array_type = Get_Node_Attribute(DW_AT_ELEM.DW_AT_type, node_Type.Content);
            if (!string.IsNullOrEmpty(array_type) && 
                Set_Symbol_Type(currentSymbol, array_type, pointerSizeConfigured, pointerSize, nodeParent,
                                filePath, compileUnit, producer, language, selfCall, 
                                data, ref all_Symbols, set_SymbolParent, max_Symbol_Depth))
            {
                if (node_Type.Children != null && node_Type.Children.Any())
                {
                    bool result = false;

                    // The dimension lists are created only while ArrayConfigured is false.
                    if (!currentSymbol.ArrayConfigured)
                    {
                        if (currentSymbol.ArrayDimensions == null)
                        {
                            currentSymbol.ArrayDimensions = new List<int>();
                        }
                        if (currentSymbol.ArraySelectedIndexes == null)
                        {
                            currentSymbol.ArraySelectedIndexes = new List<int>();
                        }
                    }

                    // Subranges are read last to first, because each dimension is inserted at the
                    // front of the list.
                    foreach (var child in Enumerable.Reverse(node_Type.Children))
                    {
                        result = Set_Symbol_ArrayDimension(currentSymbol, child, pointerSizeConfigured, pointerSize, nodeParent,
                                                            filePath, compileUnit, producer, language, selfCall, data);
                        if (!result)
                        {
                            break;
                        }
                    }

                    currentSymbol.ArrayConfigured = true;
                    
                    return result;                    
                }
            }

            return false;
        }

        /// <summary>
        /// Handles structures, classes and unions alike. DW_AT_byte_size is required, and an
        /// unnamed type is shown as '&lt;struct&gt;'. Behind a pointer the size goes to
        /// PointedSize, and the pointer handler then sets SizeInBytes to the pointer size. With no
        /// children the type counts as resolved and no members are built.
        /// </summary>
        private bool Set_Type_Structure_Union_Class(ProbeSymbol currentSymbol, NodeContent node_Type, bool pointerSizeConfigured,
                                                int pointerSize, NodeContent nodeParent, string filePath, string compileUnit, string producer, Source_Language language, bool selfCall,
                                                Dictionary<string, NodeContent> data, ref Dictionary<string, ProbeSymbol> all_Symbols, bool set_SymbolParent, int max_Symbol_Depth)
        {
            currentSymbol.IsStruct = true;

            string name = Get_Node_Attribute(DW_AT_ELEM.DW_AT_name, node_Type.Content);
            string byteSize = Get_Node_Attribute(DW_AT_ELEM.DW_AT_byte_size, node_Type.Content);
            if (!string.IsNullOrEmpty(byteSize))
            {
                if (!string.IsNullOrEmpty(name))
                {
                    currentSymbol.DataType = Get_DataType(name, currentSymbol.IsPointer);
                }
                else
                {
                    currentSymbol.DataType = Get_DataType("<struct>", currentSymbol.IsPointer);
                }
                currentSymbol.Base_DataType = currentSymbol.DataType;

                int sz = Int32.Parse(byteSize, CultureInfo.InvariantCulture);
                if (currentSymbol.IsPointer)
                {
                    currentSymbol.PointedSize = sz;
                }
                else
                {
                    currentSymbol.SizeInBytes = sz;
                }

                string bitSize = Get_Node_Attribute(DW_AT_ELEM.DW_AT_bit_size, node_Type.Content);
                string bit_Offset = Get_Node_Attribute(DW_AT_ELEM.DW_AT_bit_offset, node_Type.Content);
                string data_Bit_Offset = Get_Node_Attribute(DW_AT_ELEM.DW_AT_data_bit_offset, node_Type.Content);
                if (!string.IsNullOrEmpty(bitSize))
                {
                    currentSymbol.IsBitField = true;
                    currentSymbol.Bit_Size = Int32.Parse(bitSize, CultureInfo.InvariantCulture);
                }
                if (!string.IsNullOrEmpty(bit_Offset))
                {
                    currentSymbol.Bit_Offset = Int32.Parse(bit_Offset, CultureInfo.InvariantCulture);
                }
                if (!string.IsNullOrEmpty(data_Bit_Offset))
                {
                    currentSymbol.Data_Bit_Offset = Int32.Parse(data_Bit_Offset, CultureInfo.InvariantCulture);
                }


                // With children, the result comes from the member pass, which fails only for a
                // base class that does not resolve.
                return (node_Type.Children == null || !node_Type.Children.Any()) ||
                       (Set_Symbol_Structure_Members(currentSymbol, node_Type.Children, pointerSizeConfigured, pointerSize, nodeParent,
                                                    filePath, compileUnit, producer, language, selfCall,
                                                    data, ref all_Symbols, set_SymbolParent, max_Symbol_Depth));                
            }

            return false;
        }

        /// <summary>
        /// With both a name and DW_AT_type, the underlying type is resolved first and the
        /// enumerators are read only if that succeeds. Otherwise DataType becomes 'enum' and the
        /// size comes from DW_AT_byte_size; if that is empty, Int32.Parse throws and the enclosing
        /// catch gives false. In both branches an enumeration without enumerator children returns
        /// false.
        /// </summary>
        private bool Set_Type_DW_TAG_enumeration_type(ProbeSymbol currentSymbol, NodeContent node_Type, bool pointerSizeConfigured,
                                             int pointerSize, NodeContent nodeParent, string filePath, string compileUnit, string producer, Source_Language language, bool selfCall,
                                             Dictionary<string, NodeContent> data, ref Dictionary<string, ProbeSymbol> all_Symbols, bool set_SymbolParent, int max_Symbol_Depth)
        {
            currentSymbol.IsEnum = true;
            string value_typedef = Get_Node_Attribute(DW_AT_ELEM.DW_AT_name, node_Type.Content);
            string value_type = Get_Node_Attribute(DW_AT_ELEM.DW_AT_type, node_Type.Content);
            if (!String.IsNullOrEmpty(value_typedef) && !String.IsNullOrEmpty(value_type))
            {
                if (Set_Symbol_Type(currentSymbol, value_type, pointerSizeConfigured, pointerSize, nodeParent,
                                    filePath, compileUnit, producer, language, selfCall,
                                    data, ref all_Symbols, set_SymbolParent, max_Symbol_Depth))
                {
                    currentSymbol.Enumeration_Name = value_typedef;

                    if (node_Type.Children != null && node_Type.Children.Any())
                    {
                        return Set_Symbol_EnumElements(currentSymbol, node_Type.Children,
                                                        pointerSizeConfigured, pointerSize, nodeParent,
                                                        filePath, compileUnit, producer, language, selfCall,
                                                        data);                        
                    }
                }
            }
            else
            {
                currentSymbol.DataType = "enum";
                
                string enum_Name = Get_Node_Attribute(DW_AT_ELEM.DW_AT_name, node_Type.Content);
                string byteSize = Get_Node_Attribute(DW_AT_ELEM.DW_AT_byte_size, node_Type.Content);
                string encoding = Get_Node_Attribute(DW_AT_ELEM.DW_AT_encoding, node_Type.Content);
                currentSymbol.Enumeration_Name = enum_Name;
                currentSymbol.SizeInBytes = Int32.Parse(byteSize, CultureInfo.InvariantCulture);
                currentSymbol.Encoding = (!string.IsNullOrEmpty(encoding)) ? Get_DataType_Encoding(encoding) : DataType_Encoding.DW_ATE_address;

                if (node_Type.Children != null && node_Type.Children.Any())
                {
                    return Set_Symbol_EnumElements(currentSymbol, node_Type.Children,
                                                    pointerSizeConfigured, pointerSize, nodeParent,
                                                    filePath, compileUnit, producer, language, selfCall,
                                                    data);
                }
            }

            return false;
        }

        /// <summary>
        /// Reached through a pointer for function pointers; an unnamed subroutine type then becomes
        /// 'Subroutine *'. It always succeeds and sets no size, so the size comes from the pointer
        /// handler.
        /// </summary>
        private bool Set_Type_DW_TAG_subroutine_type(ProbeSymbol currentSymbol, NodeContent node_Type, bool pointerSizeConfigured,
                                                    int pointerSize, NodeContent nodeParent, string filePath, string compileUnit, string producer, Source_Language language, bool selfCall,
                                                    Dictionary<string, NodeContent> data)
        {
            string name = Get_Node_Attribute(DW_AT_ELEM.DW_AT_name, node_Type.Content);
            if (!string.IsNullOrEmpty(name))
            {
                currentSymbol.DataType = name;
            }
            else
            {
                currentSymbol.DataType = Get_DataType("Subroutine", currentSymbol.IsPointer);
            }
            currentSymbol.Base_DataType = currentSymbol.DataType;

            return true;
        }

        private bool Set_Type_DW_TAG_unspecified_type(ProbeSymbol currentSymbol, NodeContent node_Type, bool pointerSizeConfigured,
                                                    int pointerSize, NodeContent nodeParent, string filePath, string compileUnit, string producer, Source_Language language, bool selfCall,
                                                    Dictionary<string, NodeContent> data)
        {            
            return false;
        }

        private bool Set_Type_DW_TAG_packed_type(ProbeSymbol currentSymbol, NodeContent node_Type, bool pointerSizeConfigured,
                                                    int pointerSize, NodeContent nodeParent, string filePath, string compileUnit, string producer, Source_Language language, bool selfCall,
                                                    Dictionary<string, NodeContent> data)
        {
            return false;
        }

        private bool Set_Type_DW_TAG_reference_type(ProbeSymbol currentSymbol, NodeContent node_Type, bool pointerSizeConfigured,
                                                    int pointerSize, NodeContent nodeParent, string filePath, string compileUnit, string producer, Source_Language language, bool selfCall,
                                                    Dictionary<string, NodeContent> data)
        {
            return false;
        }

        private bool Set_Type_DW_TAG_restrict_type(ProbeSymbol currentSymbol, NodeContent node_Type, bool pointerSizeConfigured,
                                                    int pointerSize, NodeContent nodeParent, string filePath, string compileUnit, string producer, Source_Language language, bool selfCall,
                                                    Dictionary<string, NodeContent> data)
        {
            return false;
        }

        private bool Set_Type_DW_TAG_rvalue_reference_type(ProbeSymbol currentSymbol, NodeContent node_Type, bool pointerSizeConfigured,
                                                    int pointerSize, NodeContent nodeParent, string filePath, string compileUnit, string producer, Source_Language language, bool selfCall,
                                                    Dictionary<string, NodeContent> data)
        {
            return false;
        }

        private bool Set_Type_DW_TAG_shared_type(ProbeSymbol currentSymbol, NodeContent node_Type, bool pointerSizeConfigured,
                                                    int pointerSize, NodeContent nodeParent, string filePath, string compileUnit, string producer, Source_Language language, bool selfCall,
                                                    Dictionary<string, NodeContent> data)
        {
            return false;
        }

        private bool Set_Type_DW_TAG_interface_type(ProbeSymbol currentSymbol, NodeContent node_Type, bool pointerSizeConfigured,
                                                    int pointerSize, NodeContent nodeParent, string filePath, string compileUnit, string producer, Source_Language language, bool selfCall,
                                                    Dictionary<string, NodeContent> data)
        {
            return false;
        }

        private bool Set_Type_DW_TAG_subprogram(ProbeSymbol currentSymbol, NodeContent node_Type, bool pointerSizeConfigured,
                                                    int pointerSize, NodeContent nodeParent, string filePath, string compileUnit, string producer, Source_Language language, bool selfCall,
                                                    Dictionary<string, NodeContent> data)
        {
            return false;
        }

        private bool Set_Type_DW_TAG_string_type(ProbeSymbol currentSymbol, NodeContent node_Type, bool pointerSizeConfigured,
                                                    int pointerSize, NodeContent nodeParent, string filePath, string compileUnit, string producer, Source_Language language, bool selfCall,
                                                    Dictionary<string, NodeContent> data)
        {
            return false;
        }

        private bool Set_Type_DW_TAG_set_type(ProbeSymbol currentSymbol, NodeContent node_Type, bool pointerSizeConfigured,
                                                    int pointerSize, NodeContent nodeParent, string filePath, string compileUnit, string producer, Source_Language language, bool selfCall,
                                                    Dictionary<string, NodeContent> data)
        {
            return false;
        }

        private bool Set_Type_DW_TAG_subrange_type(ProbeSymbol currentSymbol, NodeContent node_Type, bool pointerSizeConfigured,
                                                    int pointerSize, NodeContent nodeParent, string filePath, string compileUnit, string producer, Source_Language language, bool selfCall,
                                                    Dictionary<string, NodeContent> data)
        {
            return false;
        }

        private bool Set_Type_DW_TAG_file_type(ProbeSymbol currentSymbol, NodeContent node_Type, bool pointerSizeConfigured,
                                                    int pointerSize, NodeContent nodeParent, string filePath, string compileUnit, string producer, Source_Language language, bool selfCall,
                                                    Dictionary<string, NodeContent> data)
        {
            return false;
        }

        /// <summary>
        /// Rebuilds the member lists of a structure symbol from the child DIEs of its type. Both
        /// lists are emptied first, so a repeated load replaces the earlier members. Members become
        /// child symbols with this symbol as Parent, so their Path is 'outer.member'. Returns false
        /// only when an inheritance entry cannot be resolved.
        /// </summary>
        private bool Set_Symbol_Structure_Members(ProbeSymbol currentSymbol, List<NodeContent> children, bool pointerSizeConfigured,
                                                    int pointerSize, NodeContent nodeParent, string filePath, string compileUnit, string producer, Source_Language language, bool selfCall,
                                                    Dictionary<string, NodeContent> data, ref Dictionary<string, ProbeSymbol> all_Symbols, bool set_SymbolParent, int max_Symbol_Depth)
        {
            if (currentSymbol.StructureMembers == null)
            {
                currentSymbol.StructureMembers = new List<ProbeSymbol>();
            }
            else
            {
                currentSymbol.StructureMembers.Clear();
            }

            if (currentSymbol.SubSymbols == null)
            {
                currentSymbol.SubSymbols = new List<ProbeSymbol>();
            }
            else
            {
                currentSymbol.SubSymbols.Clear();
            }

            bool new_loaded_Symbols = children.Any(c => c.Encoding == DW_TAG_ELEM.DW_TAG_structure_type && 
                                                        c.Encoding != DW_TAG_ELEM.DW_TAG_pointer_type);
            
            // When the type contains a nested structure type and the limit is at most 2, the limit
            // for the members grows by one and the symbol is marked loaded: 2 becomes 3, while 3
            // stays 3.
            int symbol_Max_Depth = max_Symbol_Depth;
            if (new_loaded_Symbols)
            {
                if (symbol_Max_Depth <= 2)
                {
                    symbol_Max_Depth++;
                    currentSymbol.IsLoaded = true;
                }
            }

            foreach (var child in children)
            {
                string type = Get_Node_Attribute(DW_AT_ELEM.DW_AT_type, child.Content);
                if (child.Encoding == DW_TAG_ELEM.DW_TAG_member)
                {
                    string name = Get_Node_Attribute(DW_AT_ELEM.DW_AT_name, child.Content);

                    if (!String.IsNullOrEmpty(name) && !String.IsNullOrEmpty(type))
                    {
                        var symbol = new ProbeSymbol(SymbolType.Variable)
                                     {
                                         Name = name,
                                         NodeContent = child
                                     };

                        Set_Symbol_AdditionalProperties(symbol, filePath, compileUnit, producer, language, currentSymbol, true);

                        symbol.IsStructureMember = true;

                        // dw_location
                        string offset = Get_Node_Attribute(DW_AT_ELEM.DW_AT_data_member_location, child.Content);
                        // The offset comes either as an operation such as 'DW_OP_plus_uconst: 8'
                        // or as a plain number '8'. Both give 8, read as decimal.
                        if (!String.IsNullOrEmpty(offset))
                        {
                            string regexExpression = @"DW_OP\w+:\s*(\d+)";
                            string structuredMemberOffset = string.Empty;

                            if (Regex.IsMatch(offset, regexExpression))
                            {
                                structuredMemberOffset = Regex.Match(offset, regexExpression).Groups[1].Value.ToUpper();
                            }
                            else
                            {
                                int output;
                                if (Int32.TryParse(offset, out output))
                                {
                                    structuredMemberOffset = output.ToString(CultureInfo.InvariantCulture);
                                }
                            }

                            if (!String.IsNullOrEmpty(structuredMemberOffset))
                            {
                                // The member's address is the structure's hex address plus the
                                // offset: '20000004' plus 8 gives '2000000c' through
                                // Get_MemoryAddress, in lower case. Structure_Member_Offset keeps
                                // the raw offset.
                                var baseMemoryAddress = Convert.ToUInt32 (currentSymbol.MemoryAddressInHex ,16);
                                var memberMemoryAddress = UInt32.Parse(structuredMemberOffset, CultureInfo.InvariantCulture);
                                var memoryAddress = baseMemoryAddress + memberMemoryAddress;
                                symbol.Structure_Member_Offset = memberMemoryAddress;
                                symbol.MemoryAddressInHex = Get_MemoryAddress(memoryAddress.ToString("X"));
                            }
                        }
                        
                        // The member's type is resolved against the possibly raised limit. A
                        // member whose Depth exceeds that limit fails the check in Set_Symbol_Type
                        // and is left out of both lists.
                        if (Set_Symbol_Type(symbol, type, pointerSizeConfigured, pointerSize, nodeParent,
                                            filePath, compileUnit, producer, language, selfCall,
                                            data, ref all_Symbols, set_SymbolParent, symbol_Max_Depth))
                        {
                            // Size and bit attributes on the member DIE override those taken from
                            // its type. For example, a member with DW_AT_bit_size 3 gets
                            // IsBitField and Bit_Size 3 even when its base type has neither.
                            string byteSize = Get_Node_Attribute(DW_AT_ELEM.DW_AT_byte_size, child.Content);
                            string bitSize = Get_Node_Attribute(DW_AT_ELEM.DW_AT_bit_size, child.Content);
                            string bit_Offset = Get_Node_Attribute(DW_AT_ELEM.DW_AT_bit_offset, child.Content);
                            string data_Bit_Offset = Get_Node_Attribute(DW_AT_ELEM.DW_AT_data_bit_offset, child.Content);
                            if (!String.IsNullOrEmpty(byteSize))
                            {
                                symbol.SizeInBytes = Int32.Parse(byteSize, CultureInfo.InvariantCulture);
                            }
                            if (!string.IsNullOrEmpty(bitSize))
                            {
                                symbol.IsBitField = true;
                                symbol.Bit_Size = Int32.Parse(bitSize, CultureInfo.InvariantCulture);
                            }
                            if (!string.IsNullOrEmpty(bit_Offset))
                            {
                                symbol.Bit_Offset = Int32.Parse(bit_Offset, CultureInfo.InvariantCulture);
                            }
                            if (!string.IsNullOrEmpty(data_Bit_Offset))
                            {
                                symbol.Data_Bit_Offset = Int32.Parse(data_Bit_Offset, CultureInfo.InvariantCulture);
                            }
                            // Registered by dotted path with the first one winning, as for
                            // top-level symbols.
                            if (!all_Symbols.ContainsKey(symbol.Path))
                            {
                                all_Symbols.Add(symbol.Path, symbol);
                            }

                            symbol.Device_Id = currentSymbol.Device_Id;
                            symbol.Processor_Id = currentSymbol.Processor_Id;
                            symbol.SelectedInterface = currentSymbol.SelectedInterface;

                            currentSymbol.StructureMembers.Add(symbol);

                            if (symbol.IsPointer || symbol.IsArray || symbol.IsStruct)
                            {
                                symbol.SubSymbols = new List<ProbeSymbol>();
                            }

                            currentSymbol.SubSymbols.Add(symbol);                            
                        }
                    }
                }
                else if (child.Encoding == DW_TAG_ELEM.DW_TAG_inheritance)
                {
                    // A base class is resolved onto this same symbol rather than into a separate
                    // member. If that fails, the whole structure fails.
                    if (!Set_Symbol_Type(currentSymbol, type, pointerSizeConfigured, pointerSize, nodeParent,
                                        filePath, compileUnit, producer, language, selfCall,
                                        data, ref all_Symbols, set_SymbolParent, symbol_Max_Depth))
                    {
                        return false;
                    }
                }
                else if (child.Encoding == DW_TAG_ELEM.DW_TAG_structure_type)
                {
                    // A nested type definition adds no member; it only marks the symbol as loaded.
                    currentSymbol.IsLoaded = true;
                }
            }

            return true;
        }

        /// <summary>
        /// Fills Enumeration_Values from the enumerator children, keeping the first value seen for
        /// each name. A plain integer such as '-1' is parsed directly. Otherwise, text matching
        /// 'DW_FORM_data' plus a digit and a word is reduced to that word and parsed. A value that
        /// still does not parse is skipped. Always returns true.
        /// </summary>
        private bool Set_Symbol_EnumElements(ProbeSymbol currentSymbol, List<NodeContent> children, bool pointerSizeConfigured,
                                                    int pointerSize, NodeContent nodeParent, string filePath, string compileUnit, string producer, Source_Language language, bool selfCall,
                                                    Dictionary<string, NodeContent> data)
        {
            if(currentSymbol.Enumeration_Values == null)
            {
                currentSymbol.Enumeration_Values = new Dictionary<string, int>();
            }

            foreach (var child in children)
            {
                string name = Get_Node_Attribute(DW_AT_ELEM.DW_AT_name, child.Content);
                if (!currentSymbol.Enumeration_Values.ContainsKey(name))
                {
                    string const_value = Get_Node_Attribute(DW_AT_ELEM.DW_AT_const_value, child.Content);
                    if (!string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(const_value))
                    {
                        int output;
                        if (Int32.TryParse(const_value, out output))
                        {
                            currentSymbol.Enumeration_Values.Add(name, output);
                        }
                        else
                        {
                            string regexExpression = @"DW_FORM_data(\d)\s*(\w+)";
                            if (Regex.IsMatch(const_value, regexExpression))
                            {
                                const_value = Regex.Match(const_value, regexExpression).Groups[2].Value;
                            }

                            if (!string.IsNullOrEmpty(const_value))
                            {
                                if (Int32.TryParse(const_value, out output))
                                {
                                    currentSymbol.Enumeration_Values.Add(name, output);
                                }
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// The size is the upper bound plus one, or DW_AT_count when there is no upper bound; a
        /// size of 0 returns false. Each dimension is inserted at the front, and
        /// ArraySelectedIndexes gets one 0 per dimension.
        /// </summary>
        private bool Set_Symbol_ArrayDimension(ProbeSymbol currentSymbol, NodeContent array_subrange, bool pointerSizeConfigured,
                                                int pointerSize, NodeContent nodeParent, string filePath, string compileUnit, string producer, Source_Language language, bool selfCall,
                                                Dictionary<string, NodeContent> data)
        {            
            string upper_bound = Get_Node_Attribute(DW_AT_ELEM.DW_AT_upper_bound, array_subrange.Content);

            int array_Size = 0;

            if (!string.IsNullOrEmpty(upper_bound))
            {
                array_Size = Int32.Parse(upper_bound, CultureInfo.InvariantCulture);
                array_Size++;
            }
            else
            {
                string count = Get_Node_Attribute(DW_AT_ELEM.DW_AT_count, array_subrange.Content);
                if (!string.IsNullOrEmpty(count))
                {
                    array_Size = Int32.Parse(count, CultureInfo.InvariantCulture);
                }
            }

            if (array_Size != 0)
            {
                currentSymbol.ArrayDimensions.Insert(0, array_Size);
                currentSymbol.ArraySelectedIndexes.Add(0);
                // The type strings are rebuilt from their base with all dimensions so far. For
                // 'int m[3][4]' the subranges with upper bounds 2 and 3 are visited in reverse:
                // first 'int [4]', then the base 'int' is recovered and 'int [3][4]' is written.
                if (!string.IsNullOrEmpty(currentSymbol.DataType))
                {
                    string baseType = Get_Symbol_BaseType(currentSymbol.DataType);
                    baseType = Get_DataType(baseType, currentSymbol.IsPointer);
                    currentSymbol.DataType = baseType + " " + String.Join("", currentSymbol.ArrayDimensions.Select(x => String.Format("[{0}]", x)));
                }
                if (!string.IsNullOrEmpty(currentSymbol.UserDefinedType))
                {
                    string baseType = Get_Symbol_BaseType(currentSymbol.UserDefinedType);
                    baseType = Get_DataType(baseType, currentSymbol.IsPointer);
                    currentSymbol.UserDefinedType = baseType + " " + String.Join("", currentSymbol.ArrayDimensions.Select(x => String.Format("[{0}]", x)));
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Sets the file, compile unit, producer and language on a symbol. Parent is replaced only
        /// when set_SymbolParent is true, and Path is then recomputed from the resulting parent
        /// chain.
        /// </summary>
        private void Set_Symbol_AdditionalProperties(ProbeSymbol symbol, string filePath, string compileUnit, string producer, Source_Language language, ProbeSymbol parent, bool set_SymbolParent)
        {
            symbol.FilePath = filePath;
            symbol.CompileUnit_Path = compileUnit;
            symbol.Producer = producer;
            symbol.Language = language;
            if (set_SymbolParent)
            {
                symbol.Parent = parent;
            }

            symbol.Path = Get_PathOfNode(symbol);
        }

        /// <summary>
        /// Joins names with dots from the outermost parent down. A member 'x' of member 'pos' of
        /// variable 'obj' gives 'obj.pos.x'.
        /// </summary>
        private string Get_PathOfNode(ProbeSymbol symbol)
        {
            if (symbol.Parent == null)
            {
                return symbol.Name;
            }

            return Get_PathOfNode(symbol.Parent) + "." + symbol.Name;
        }

        /// <summary>
        /// Walks up the parent chain to the nearest DW_TAG_compile_unit DIE and reads its name,
        /// producer and language from there.
        /// </summary>
        private void Get_FileProperties(NodeContent parent, out string compileUnit, out string producer, out Source_Language language)
        {
            if (parent != null && parent.Encoding == DW_TAG_ELEM.DW_TAG_compile_unit)
            {
                compileUnit = Get_Node_Attribute(DW_AT_ELEM.DW_AT_name, parent.Content);
                producer = Get_Node_Attribute(DW_AT_ELEM.DW_AT_producer, parent.Content);
                string language_String = Get_Node_Attribute(DW_AT_ELEM.DW_AT_language, parent.Content);
                language = Get_Source_Language(language_String);
            }
            else
            {
                Get_FileProperties(parent.Parent, out compileUnit, out producer, out language);
            }
        }

        /// <summary>
        /// Appends ' *' for pointers, so ('int', true) gives 'int *'.
        /// </summary>
        private string Get_DataType(string name, bool isPointer)
        {
            if (isPointer)
            {
                name += " *";
            }

            return name;
        }

        /// <summary>
        /// Cuts a type name at the first '[' and then at the first '*', also dropping the character
        /// just before each, which is the separating space the formatters insert. 'int [3][4]'
        /// gives 'int', and 'char *' gives 'char'.
        /// </summary>
        private string Get_Symbol_BaseType(string content)
        {
            if (content.Contains("["))
            {
                content = content.Substring(0, content.IndexOf("[") - 1);
            }

            if (content.Contains("*"))
            {
                content = content.Substring(0, content.IndexOf("*") - 1);
            }

            return content;
        }

        /// <summary>
        /// Takes the first number in the attribute value, so '7 (name)' gives 7, and converts it to
        /// DataType_Encoding. Enum.Parse accepts any number in range, whether or not a member is
        /// named for it. No number, or one Enum.Parse rejects, gives DW_ATE_address.
        /// </summary>
        private DataType_Encoding Get_DataType_Encoding(string content)
        {
            var encodingResult = DataType_Encoding.DW_ATE_address;
            var regex = @"(\d+)\s*";

            var result = Regex.Match(content, regex);
            if (result.Success)
            {
                var value = result.Groups[1].Value;
                try
                {
                    encodingResult = (DataType_Encoding)Enum.Parse(typeof(DataType_Encoding), value, true);
                }
                catch
                {
                    encodingResult = DataType_Encoding.DW_ATE_address;
                }
            }

            return encodingResult;
        }

        /// <summary>
        /// Uses the same scheme for DW_AT_language. No number, or one Enum.Parse rejects, gives
        /// UNKNOW.
        /// </summary>
        private Source_Language Get_Source_Language(string content)
        {
            var encodingResult = Source_Language.UNKNOW;
            var regex = @"(\d+)\s*";

            var result = Regex.Match(content, regex);
            if (result.Success)
            {
                var value = result.Groups[1].Value;
                try
                {
                    encodingResult = (Source_Language)Enum.Parse(typeof(Source_Language), value, true);
                }
                catch
                {
                    encodingResult = Source_Language.UNKNOW;
                }
            }

            return encodingResult;
        }
        #endregion Implementation
    }
}
