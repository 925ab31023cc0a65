/*
 * Resolves one oscilloscope channel's probe symbol into named member symbols. Init stores the
 * channel symbol, asks it to load its properties when a load command is attached, then matches
 * each structure member by exact name to a property: data address, data type, enable flag,
 * samples, bit enable and bit select. The trigger-level member is loaded the same way, and each of
 * its value members, one per numeric type, is stored with the trigger-level address copied onto
 * it. Members with other names are ignored, and a property stays null when no member has its name.
 */
using Caltalix.Ucprobe.Symbols.Common.Definition;

namespace Caltalix.Ucprobe.Controls.CustomControls.Graph.Oscilloscope.ViewModel.Related
{
    public class ChannelConfigurationSymbols
    {
        private const string DataAddr_Name = "DataAddr";
        private const string DataType_Name = "DataType";
        private const string En_Name = "En";
        private const string TrigLevel_Name = "TrigLevel";

        private const string Val08U_Name = "Val08U";
        private const string Val08S_Name = "Val08S";
        private const string Val16U_Name = "Val16U";
        private const string Val16S_Name = "Val16S";
        private const string Val32U_Name = "Val32U";
        private const string Val32S_Name = "Val32S";
        private const string ValFP32_Name = "ValFP32";

        private const string Samples_Name = "Samples";

        private const string BitEn_Name = "BitEn";
        private const string BitSel_Name = "BitSel";

        /// <summary>
        /// Only the index is stored; no symbol is resolved until Init runs.
        /// </summary>
        internal ChannelConfigurationSymbols(byte index)
        {
            Index = index;
        }

        internal byte Index { get; set; }
        internal ProbeSymbol ChannelSymbol { get; set; }

        internal ProbeSymbol DataAddrSymbol { get; set; }
        internal ProbeSymbol DataTypeSymbol { get; set; }
        internal ProbeSymbol IsEnabledSymbol { get; set; }

        internal ProbeSymbol TrigLevel_Val8U_Symbol { get; set; }
        internal ProbeSymbol TrigLevel_Val8S_Symbol { get; set; }
        internal ProbeSymbol TrigLevel_Val16U_Symbol { get; set; }
        internal ProbeSymbol TrigLevel_Val16S_Symbol { get; set; }
        internal ProbeSymbol TrigLevel_Val32U_Symbol { get; set; }
        internal ProbeSymbol TrigLevel_Val32S_Symbol { get; set; }
        internal ProbeSymbol TrigLevel_ValFP32_Symbol { get; set; }

        internal ProbeSymbol Samples_Symbol { get; set; }

        internal ProbeSymbol BitEn_Symbol { get; set; }
        internal ProbeSymbol BitSel_Symbol { get; set; }

        /// <summary>
        /// Properties are only ever assigned, never cleared, so a second call keeps earlier symbols
        /// for any names the new channel symbol lacks.
        /// </summary>
        internal void Init(ProbeSymbol baseChannelSymbol)
        {
            ChannelSymbol = baseChannelSymbol;

            // With no load command attached, loading is skipped, and the loop below sees only
            // members already present; a null StructureMembers leaves every property unset.
            if (ChannelSymbol.Load_Symbol_Properties_Command != null)
            {
                ChannelSymbol
                    .Load_Symbol_Properties_Command(ChannelSymbol, true, true,
                        ChannelSymbol.Depth + 2);
            }

            if (ChannelSymbol.StructureMembers != null)
            {
                for (int i = 0; i < ChannelSymbol.StructureMembers.Count; i++)
                {
                    var subSymbol = ChannelSymbol.StructureMembers[i];

                    // Matching is exact and case-sensitive; if two members share a name, the later
                    // one wins.
                    switch (subSymbol.Name)
                    {
                        case DataAddr_Name:
                            DataAddrSymbol = subSymbol;
                            break;
                        case DataType_Name:
                            DataTypeSymbol = subSymbol;
                            break;
                        case En_Name:
                            IsEnabledSymbol = subSymbol;
                            break;
                        case Samples_Name:
                            Samples_Symbol = subSymbol;
                            break;
                        case TrigLevel_Name:
                            // The trigger-level member is loaded with the channel's command so
                            // that its nested members exist before
                            // SetTriggerLevelAssociatedSymbols walks them.
                            if (ChannelSymbol.Load_Symbol_Properties_Command != null)
                            {
                                ChannelSymbol.Load_Symbol_Properties_Command(subSymbol, true, true, subSymbol.Depth + 2);
                            }

                            SetTriggerLevelAssociatedSymbols(subSymbol);
                            break;
                        case BitEn_Name:
                            BitEn_Symbol = subSymbol;
                            break;
                        case BitSel_Name:
                            BitSel_Symbol = subSymbol;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Requires subSymbol.StructureMembers to be non-null, since it is not checked here.
        /// </summary>
        private void SetTriggerLevelAssociatedSymbols(ProbeSymbol subSymbol)
        {
            for (int i = 0; i < subSymbol.StructureMembers.Count; i++)
            {
                var member = subSymbol.StructureMembers[i];

                switch (member.Name)
                {
                    case Val08U_Name:
                        TrigLevel_Val8U_Symbol = member;
                        // Every value variant gets the trigger-level struct's own address, so with
                        // TrigLevel at 0x2000, Val08U, Val16S and ValFP32 all point at 0x2000 as
                        // overlapping views of the same bytes.
                        TrigLevel_Val8U_Symbol.MemoryAddress = subSymbol.MemoryAddress;
                        break;
                    case Val08S_Name:
                        TrigLevel_Val8S_Symbol = member;
                        TrigLevel_Val8S_Symbol.MemoryAddress = subSymbol.MemoryAddress;

                        break;
                    case Val16U_Name:
                        TrigLevel_Val16U_Symbol = member;
                        TrigLevel_Val16U_Symbol.MemoryAddress = subSymbol.MemoryAddress;

                        break;
                    case Val16S_Name:
                        TrigLevel_Val16S_Symbol = member;
                        TrigLevel_Val16S_Symbol.MemoryAddress = subSymbol.MemoryAddress;

                        break;
                    case Val32U_Name:
                        TrigLevel_Val32U_Symbol = member;
                        TrigLevel_Val32U_Symbol.MemoryAddress = subSymbol.MemoryAddress;

                        break;
                    case Val32S_Name:
                        TrigLevel_Val32S_Symbol = member;
                        TrigLevel_Val32S_Symbol.MemoryAddress = subSymbol.MemoryAddress;

                        break;
                    case ValFP32_Name:
                        TrigLevel_ValFP32_Symbol = member;
                        TrigLevel_ValFP32_Symbol.MemoryAddress = subSymbol.MemoryAddress;

                        break;
                }
            }
        }
    }
}
