/*
 * Post-processes parsed symbol trees in two steps. CleanSymbols walks the tree under a temporary
 * root and fills each symbol's dotted Path. It uses one scheme for CDF input and another for other
 * input. It then left-pads every memory address with zeros to a common width, changing the symbols
 * in place. GetSymbolsStructure sorts the tree by name at every level through
 * OrderUncastedSymbols, wraps each top-level symbol in a ProbeSymbol and hangs them under one
 * ProbeSymbol that stands for the file itself.
 */
using Caltalix.Ucprobe.Symbols.Common.Definition;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Caltalix.Ucprobe.Common.SymbolFileParser.Model.File
{
    internal static class CommonMethods
    {
        /// <summary>
        /// Returns the same list it was given; all changes are made to the SymbolElem objects
        /// themselves, so callers see them through any other reference to those objects.
        /// </summary>
        internal static List<SymbolElem> CleanSymbols(string filePath, List<SymbolElem> parsedSymbols, bool isCdfFile)
        {

            // Temporary root that holds the top-level list as its children, so one recursive walk
            // can start from a single node; it is not part of the returned list.
            SymbolElem rootSymbol = new SymbolElem();
            // Set the basic properties of the symbols
            for (int i = 0; i < parsedSymbols.Count; i++)
            {
                // -5 marks top-level symbols. The non-CDF walk reads that mark as "contribute no
                // name segment", so top-level symbols add nothing to their children's paths.
                parsedSymbols[i].LineNumber = -5;
                parsedSymbols[i].Path = "";
            }

            rootSymbol.Children = parsedSymbols;

            // Set up the super scope to be used when figuring the path from the root to the
            //  leaf
            Action<SymbolElem> iterateOverAllSymbols = null;
            // Every visited symbol is collected here so the address padding below covers the whole
            // tree, not just the top level.
            List<SymbolElem> allSymbols = new List<SymbolElem>();
            if (!isCdfFile)
            {
                // Iterates over all the symbols, breaking out the names and making sure that
                //  there is a well forward path to each one.
                iterateOverAllSymbols = (symbol) =>
                {
                    foreach (SymbolElem childSymbol in symbol.Children)
                    {
                        string tmpname = childSymbol.Name;
                        if (childSymbol.LineNumber == -5)
                        {
                            tmpname = "";
                        }

                        string symbolPath = (symbol.Path == null) ? "" : symbol.Path + ".";
                        // Only the part of the name before the first dot is appended: with a
                        // parent Path of "timer" and a child named "count.lo", the child's Path
                        // becomes "timer.count".
                        childSymbol.Path = (symbolPath + Regex.Match(tmpname ?? "", "[^\\.]+").Value);
                        // A parent with an empty Path still yields a leading dot (".count"). This
                        // strip turns it into "count", so second-level symbols get paths without a
                        // leading separator.
                        childSymbol.Path = Regex.Replace(childSymbol.Path, "^\\.+", "");

                        if (childSymbol != null)
                        {
                            iterateOverAllSymbols(childSymbol);
                        }
                    }

                    // Added after its children, so the list is in post-order and includes the
                    // temporary root.
                    allSymbols.Add(symbol);
                };

                // Do the actual iterating over all the symbols
                iterateOverAllSymbols(rootSymbol);
            }
            else
            {
                // Pre-order walk that clears Path and points each child's Parent at the node being
                // visited, so the path builder below can climb upwards.
                iterateOverAllSymbols = (symbol) =>
                {
                    symbol.Path = string.Empty;
                    allSymbols.Add(symbol);

                    foreach (SymbolElem child in symbol.Children)
                    {
                        if (child != null)
                        {
                            child.Parent = symbol;
                            iterateOverAllSymbols(child);
                        }
                    }
                };

                // Started from each top-level symbol rather than the temporary root, so the root
                // is never made anyone's Parent and is not collected.
                foreach (SymbolElem child in rootSymbol.Children)
                {
                    iterateOverAllSymbols(child);
                }

                Func<ISymbolElem, string> getSymbolPath = null;
                getSymbolPath = (symbol) =>
                {
                    // Caches the name in Path on first visit; the result is built from each
                    // ancestor's name, so a parent's Path already holding its full path is not reused.
                    if (string.IsNullOrEmpty(symbol.Path))
                    {
                        symbol.Path = symbol.Name;
                    }
                    if (symbol.Parent == null)
                    {
                        return symbol.Name;
                    }
                    else
                    {
                        return (getSymbolPath(symbol.Parent) + "." + symbol.Name);
                    }
                };
                // The climb stops at the first symbol whose Parent is null. For example, a
                // top-level "Motor" with a null Parent and a child "Speed" gives "Motor.Speed".
                for (int i = 0; i < allSymbols.Count; i++)
                {
                    allSymbols[i].Path = getSymbolPath(allSymbols[i]);
                }
            }
            // Write the memory addresses and fill them with zeros so they are all aligned
            int maxLength = 0;
            // The width is taken over all collected addresses, including ones the next loop
            // replaces with "N/A".
            foreach (SymbolElem symbol in allSymbols)
            {
                if (symbol.MemoryAddress != null && symbol.MemoryAddress.Length > maxLength)
                {
                    maxLength = symbol.MemoryAddress.Length;
                }
            }

            foreach (SymbolElem symbol in allSymbols)
            {
                // Missing addresses, and any containing the letter N in either case, become "N/A"
                // instead of being padded.
                if (string.IsNullOrEmpty(symbol.MemoryAddress) || symbol.MemoryAddress.ToUpper().Contains("N"))
                {
                    symbol.MemoryAddress = "N/A";
                }
                else
                {
                    // Example: if the longest address is 10 characters, "20001F00" (8 characters)
                    // gets delta 2 and becomes "0020001F00".
                    int delta = maxLength - symbol.MemoryAddress.Length;
                    if (delta > 0)
                    {
                        char[] chars = new char[delta];
                        for (int i = 0; i < delta; i++)
                        {
                            chars[i] = '0';
                        }
                        symbol.MemoryAddress = new string(chars) + symbol.MemoryAddress;
                    }
                }
            }

            return parsedSymbols;
        }
        /// <summary>
        /// all_Symbols is only handed on to each ProbeSymbol constructor; _symbolFileParsed is set
        /// to true on every return.
        /// </summary>
        internal static ProbeSymbol GetSymbolsStructure(List<SymbolElem> unCastSymbols, string filePath, out bool _symbolFileParsed, SymbolsDefinitions.SymbolType type, Dictionary<string, ProbeSymbol> all_Symbols)
        {
            // The sorted result is a new list, so the caller's list keeps its order. OrderBy is
            // stable, so equal names keep their relative order.
            unCastSymbols = unCastSymbols.OrderBy(a => a.Name).ToList();
            for (int i = 0; i < unCastSymbols.Count; i++)
            {
                OrderUncastedSymbols(unCastSymbols[i]);
            }

            List<ProbeSymbol> SubSymbols = new List<ProbeSymbol>();

            List<ProbeSymbol> all_symbols_toPopulateDictionary = new List<ProbeSymbol>();

            if (unCastSymbols != null)
            {
                foreach (SymbolElem usdSymbol in unCastSymbols)
                {
                    string moduleName = usdSymbol.Name;
                    // A name is used as module name only if it ends in a dot followed by word
                    // characters: "main.c" keeps its name, while "counter" gets "N/A".
                    if (!Regex.Match(moduleName, "\\.\\w+$").Success)
                    {
                        moduleName = "N/A";
                    }
                    ProbeSymbol tmpSymbol = new ProbeSymbol(usdSymbol, filePath, moduleName, type, all_Symbols, false, 0);
                    tmpSymbol.CompileUnit_Path = "N/A";

                    all_symbols_toPopulateDictionary.Add(tmpSymbol);
                }
                SubSymbols = new List<ProbeSymbol>(all_symbols_toPopulateDictionary);
            }
            // The file node is named after the file with a trailing ".cdf" removed in any letter
            // case, so "board.CDF" gives "board"; other extensions are kept.
            ProbeSymbol ELFFile_Definition = new ProbeSymbol(type)
            {
                Name = System.IO.Path.GetFileName(Regex.Replace(filePath, "(?i)\\.cdf$", "")),
                FilePath = filePath
            };
            // File.GetLastWriteTime does not throw for a path that does not exist; it returns a
            // fixed early date instead.
            DateTime elfLastModified = System.IO.File.GetLastWriteTime(filePath);
            ELFFile_Definition.SubSymbols = SubSymbols;
            ELFFile_Definition.IsSymbolFile = true;
            ELFFile_Definition.Path = "N/A";
            ELFFile_Definition.FilePath = filePath;
            ELFFile_Definition.LastModifiedOn = elfLastModified;

            _symbolFileParsed = true;
            return ELFFile_Definition;
        }
        /// <summary>
        /// Replaces every Children list with a name-sorted copy, depth first; a node whose Children
        /// is null ends that branch.
        /// </summary>
        private static void OrderUncastedSymbols(ISymbolElem sym)
        {
            if (sym.Children != null)
            {
                sym.Children = sym.Children.OrderBy(a => a.Name).ToList();
                for (int i = 0; i < sym.Children.Count; i++)
                {
                    OrderUncastedSymbols(sym.Children[i]);
                }
            }
        }
    }
}
