/*
 * Routes symbol-file work to per-format parser singletons. SetSymbolFileRoot picks a parser by the
 * FileType it is given and returns that parser's root ProbeSymbol together with its out values.
 * Load_Symbol_Properties picks a parser by the symbol's SymbolInternalType, so properties are
 * loaded by the same format that produced the symbol. The class holds no state of its own. Each
 * private Parse_ wrapper forwards its arguments unchanged to one parser's Instance.
 */
using static Caltalix.Ucprobe.Common.Definitions.FileExtensions;
using Caltalix.Ucprobe.Common.SymbolFileParser.Model.File.CDF;
using Caltalix.Ucprobe.Common.SymbolFileParser.Model.File.CSF;
using Caltalix.Ucprobe.Common.SymbolFileParser.Model.File.ELF;
using Caltalix.Ucprobe.Common.SymbolFileParser.Model.File.ELF.Auxiliary;
using Caltalix.Ucprobe.Common.SymbolFileParser.Model.File.MQTT;
using Caltalix.Ucprobe.Common.SymbolFileParser.Model.File.SFR;
using Caltalix.Ucprobe.Common.SymbolFileParser.Model.File.SVD;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using System.Collections.Generic;
using System.ComponentModel;

namespace Caltalix.Ucprobe.Common.SymbolFileParser.Model
{
    [System.CLSCompliant(false)]
    public sealed class SymbolFiles_Dispatcher
    {
        /// <summary>
        /// The chosen parser fills all three out values. worker is passed through untouched and may
        /// be null.
        /// </summary>
        public ProbeSymbol SetSymbolFileRoot(FileType fileType, string filePath, out bool _symbolFileParsed, out Dictionary<string, ProbeSymbol> all_Symbols, out Dictionary<string, NodeContent> unparsedContent, BackgroundWorker worker = null)
        {
            switch (fileType)
            {
                case FileType.ELF_File:
                    // Every case returns at once, so no case falls through and each path assigns
                    // the out values exactly once.
                    return Parse_ELF_File(filePath, out _symbolFileParsed, out all_Symbols, out unparsedContent, worker);
                case FileType.CDF_File:
                    return Parse_CDF_File(filePath, out _symbolFileParsed, out all_Symbols, out unparsedContent, worker);
                case FileType.CSF_File:
                    return Parse_CSF_File(filePath, out _symbolFileParsed, out all_Symbols, out unparsedContent, worker);
                case FileType.MQTT_File:
                    return Parse_MQTT_File(filePath, out _symbolFileParsed, out all_Symbols, out unparsedContent, worker);
                case FileType.SFR_File:
                    return Parse_SFR_File(filePath, out _symbolFileParsed, out all_Symbols, out unparsedContent, worker);
                case FileType.SVD_File:
                    return Parse_SVD_File(filePath, out _symbolFileParsed, out all_Symbols, out unparsedContent, worker);
                // An unknown FileType reports failure the same way the base parser does: null
                // root, null dictionaries and false.
                default:
                    all_Symbols = null;
                    unparsedContent = null;
                    _symbolFileParsed = false;
                    return null;

            }
        }
        /// <summary>
        /// all_Symbols is passed by ref, so a parser may replace the caller's dictionary rather
        /// than only add to it.
        /// </summary>
        public bool Load_Symbol_Properties(Caltalix.Ucprobe.Symbols.Common.Definition.ProbeSymbol symbol, Dictionary<string, NodeContent> current_Data, ref Dictionary<string, ProbeSymbol> all_Symbols, bool alreadyAddedSymbol, bool customDepthConfigured, int customDepth)
        {
            // In this class only MQTT, ELF, CDF and CSF symbols have a loader. Any other
            // SymbolType reaches the default and returns false without calling a parser, so the
            // SFR and SVD parsers are reached through SetSymbolFileRoot only.
            switch (symbol.SymbolInternalType)
            {
                case SymbolsDefinitions.SymbolType.isMQTT:
                    return MQTT_Parser.Instance.Load_Symbol_Properties(symbol, current_Data, ref all_Symbols, alreadyAddedSymbol, customDepthConfigured, customDepth);
                case SymbolsDefinitions.SymbolType.isELF:
                    return ELF_Parser.Instance.Load_Symbol_Properties(symbol, current_Data, ref all_Symbols, alreadyAddedSymbol, customDepthConfigured, customDepth);
                case SymbolsDefinitions.SymbolType.isCDF:
                    return CDF_Parser.Instance.Load_Symbol_Properties(symbol, current_Data, ref all_Symbols, alreadyAddedSymbol, customDepthConfigured, customDepth);
                case SymbolsDefinitions.SymbolType.isCSF:
                    return CSF_Parser.Instance.Load_Symbol_Properties(symbol, current_Data, ref all_Symbols, alreadyAddedSymbol, customDepthConfigured, customDepth);
                default:
                    return false;
            }
        }
        /// <summary>
        /// Each wrapper returns whatever its parser returns; the parser, not this class, decides
        /// what the out values hold on failure.
        /// </summary>
        private ProbeSymbol Parse_ELF_File(string filePath, out bool _symbolFileParsed, out Dictionary<string, ProbeSymbol> all_Symbols, out Dictionary<string, NodeContent> unparsedContent, BackgroundWorker worker = null)
        {
            return Caltalix.Ucprobe.Common.SymbolFileParser.Model.File.ELF.ELF_Parser.Instance.Parse(filePath, out _symbolFileParsed, out all_Symbols, out unparsedContent, worker);
        }

        private ProbeSymbol Parse_CDF_File(string filePath, out bool _symbolFileParsed, out Dictionary<string, ProbeSymbol> all_Symbols, out Dictionary<string, NodeContent> unparsedContent, BackgroundWorker worker = null)
        {
            return Caltalix.Ucprobe.Common.SymbolFileParser.Model.File.CDF.CDF_Parser.Instance.Parse(filePath, out _symbolFileParsed, out all_Symbols, out unparsedContent, worker);
        }
        private ProbeSymbol Parse_CSF_File(string filePath, out bool _symbolFileParsed, out Dictionary<string, ProbeSymbol> all_Symbols, out Dictionary<string, NodeContent> unparsedContent, BackgroundWorker worker = null)
        {
            return Caltalix.Ucprobe.Common.SymbolFileParser.Model.File.CSF.CSF_Parser.Instance.Parse(filePath, out _symbolFileParsed, out all_Symbols, out unparsedContent, worker);
        }
        private ProbeSymbol Parse_MQTT_File(string filePath, out bool _symbolFileParsed, out Dictionary<string, ProbeSymbol> all_Symbols, out Dictionary<string, NodeContent> unparsedContent, BackgroundWorker worker = null)
        {
            return Caltalix.Ucprobe.Common.SymbolFileParser.Model.File.MQTT.MQTT_Parser.Instance.Parse(filePath, out _symbolFileParsed, out all_Symbols, out unparsedContent, worker);
        }
        private ProbeSymbol Parse_SFR_File(string filePath, out bool _symbolFileParsed, out Dictionary<string, ProbeSymbol> all_Symbols, out Dictionary<string, NodeContent> unparsedContent, BackgroundWorker worker = null)
        {
            return Caltalix.Ucprobe.Common.SymbolFileParser.Model.File.SFR.SFR_Parser.Instance.Parse(filePath, out _symbolFileParsed, out all_Symbols, out unparsedContent, worker);
        }
        private ProbeSymbol Parse_SVD_File(string filePath, out bool _symbolFileParsed, out Dictionary<string, ProbeSymbol> all_Symbols, out Dictionary<string, NodeContent> unparsedContent, BackgroundWorker worker = null)
        {
            return Caltalix.Ucprobe.Common.SymbolFileParser.Model.File.SVD.SVD_Parser.Instance.Parse(filePath, out _symbolFileParsed, out all_Symbols, out unparsedContent, worker);
        }
    }
}
