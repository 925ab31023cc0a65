/*
 * Backs the IP panel of a TCP/IP awareness screen. It resolves a fixed set of IPv4 statistic and
 * error counter symbols in the target program, shows them as rows in three bindable collections
 * (received, transmitted, errors), and refreshes each row as readings arrive. Init picks the view
 * by license flag and builds header-only rows. Start then resolves the symbols, keeps those whose
 * address is not "N/A", rebuilds the rows and hands the kept symbols to the symbol dispatcher
 * under the group ScreenId plus "_IP". Update formats each reading, finds its row by symbol path
 * and replaces the row when the text changed. The newOS_NetCode value given to Start must reach
 * InitSymbols, CheckForFlags and InitDataSources so that symbol fields, flags and rows agree.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using Caltalix.Ucprobe.Common.Definitions;
using Caltalix.Ucprobe.Common.Settings.Application;
using Caltalix.Ucprobe.Modules.Docking.Screens.View.TCP_IP_Awareness.IP;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.KernelAwarenessScreen.Common;
using Caltalix.Ucprobe.Infrastructure.View.Screen;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using System.Windows.Controls;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using Caltalix.Ucprobe.Infrastructure.Model;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser;

using ErrorSymbol = System.String;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.TCP_IP_Awareness.IP
{
    /// <summary>
    /// Holds one ProbeSymbol field and one bool flag per counter. InitSymbols fills the symbol
    /// fields and CheckForFlags sets the flags; the InitDataSource_ methods read both when building
    /// rows. Before the first Start every symbol field is null and every flag false, so the rows
    /// built by Init carry only headers. Init or Start must run before any Update, because
    /// FindDataObject searches the three collections and they stay null until one of those creates
    /// them.
    /// </summary>
    [CLSCompliant(false)]
    public class IP_ViewModel : CustomControl,            //Inherits from CustomControl to receive information from the communications interface
                                IAwarenessScreenPart,     //Contract that unifies an awareness view and eliminates several methods
                                INotifyPropertyChanged,   //This two definitions are used to bind the screen's view and viewmodel
                                IUpdate,                  //This contract is for receiving the outcomes of the symbol browser selections
                                IRunnableScreen,
                                ITCPAwarenessScreenPart,  //This contract is for receiving TCP/IP Awareness specific ield
                                IKernelAwarenessScreenPart
    {
        #region Definitions

        /// <summary>
        /// This value is used when downloading a new API in the target and it is necessary to make
        /// sure what kind of awareness feature it is. For the IP part it is set to "64"
        /// </summary>
        private const LicenseDefinitions.TCP_AW_Features ProductAwareness = LicenseDefinitions.TCP_AW_Features.uC_TCP_IP;

        /// <summary>
        /// This value is used to verify if a symbol is "zero" in the API   
        /// </summary>
        private const string MemoryAddressZero = "N/A";

        /// <summary>
        /// This definition sets the value that will be sent forward to the communication settings
        /// when starting the monitoring of the awareness screen.
        /// It is essential to identify if the part is Kernel or TCP/IP
        /// </summary>
        private const TCP_IP_Awareness_Part CurrentAwarenessPart = TCP_IP_Awareness_Part.IP;

        #region AwarenessPart_PostFix - AwarenessPart_PreFix (Must be static and constant)
        /// <summary>
        /// This value is used when creating symbol groups and setting the name of the group
        /// Should be the same as the prefix on the awareness model plus a _IP
        /// e.g. prefix on the awareness model OS, would mean these two values concatenated (OS_IP)
        /// </summary>
        private const string AwarenessPart_PostFix = "_IP";

        /// <summary>
        /// This value is used when creating data objects to store the awareness values
        /// Should be the same prefix on the awareness model
        /// </summary>
        private const string AwarenessPart_PreFix = "TCP_AWARENESS_IP";
        #endregion
        #region Symbol Definitions - Net_StatCtrs.IPv4

        #region Name - Net_StatCtrs.IPv4
        /// <summary>
        /// Full symbol names looked up through AwarenessModel.GetSymbolInformation. Each _Name
        /// constant pairs with the _RowHeader, _Symbol and _SymbolAdded members of the same stem.
        /// Editing a name here changes which target variable is read, not the row text.
        /// </summary>
        private const string Net_StatCtrs_IPv4_RxPktCtr_Name = "Net_StatCtrs.IPv4.RxPktCtr";
        private const string Net_StatCtrs_IPv4_RxDgramCompCtr_Name = "Net_StatCtrs.IPv4.RxDgramCompCtr";
        private const string Net_StatCtrs_IPv4_RxDestLocalHostCtr_Name = "Net_StatCtrs.IPv4.RxDestLocalHostCtr";
        private const string Net_StatCtrs_IPv4_RxDestBcastCtr_Name = "Net_StatCtrs.IPv4.RxDestBcastCtr";
        private const string Net_StatCtrs_IPv4_RxFragCtr_Name = "Net_StatCtrs.IPv4.RxFragCtr";
        private const string Net_StatCtrs_IPv4_RxFragDgramReasmCtr_Name = "Net_StatCtrs.IPv4.RxFragDgramReasmCtr";
        /// <summary>
        /// First of the seven transmit statistic names; these feed IP_Tx_DataSource, while the six
        /// receive names above feed IP_Rx_DataSource.
        /// </summary>
        private const string Net_StatCtrs_IPv4_TxDgramCtr_Name = "Net_StatCtrs.IPv4.TxDgramCtr";
        private const string Net_StatCtrs_IPv4_TxDestThisHostCtr_Name = "Net_StatCtrs.IPv4.TxDestThisHostCtr";
        private const string Net_StatCtrs_IPv4_TxDestLocalHostCtr_Name = "Net_StatCtrs.IPv4.TxDestLocalHostCtr";
        private const string Net_StatCtrs_IPv4_TxDestLocalLinkCtr_Name = "Net_StatCtrs.IPv4.TxDestLocalLinkCtr";
        private const string Net_StatCtrs_IPv4_TxDestLocalNetCtr_Name = "Net_StatCtrs.IPv4.TxDestLocalNetCtr";
        private const string Net_StatCtrs_IPv4_TxDestRemoteNetCtr_Name = "Net_StatCtrs.IPv4.TxDestRemoteNetCtr";
        private const string Net_StatCtrs_IPv4_TxDestBcastCtr_Name = "Net_StatCtrs.IPv4.TxDestBcastCtr";
        #endregion

        #region RowHeader - Net_StatCtrs.IPv4
        /// <summary>
        /// Row labels that become AwarenessDataObject.Header. PerformUpdate copies them into every
        /// replacement row, so a changed label appears the next time the rows are rebuilt by Init,
        /// Start or OnChangedFilepaths.
        /// </summary>
        private const string Net_StatCtrs_IPv4_RxPktCtr_RowHeader = "Number of Received IP Datagrams";
        private const string Net_StatCtrs_IPv4_RxDgramCompCtr_RowHeader = "Number of Received IP Datagrams Delivered to Supported Protocol";
        private const string Net_StatCtrs_IPv4_RxDestLocalHostCtr_RowHeader = "Number of Received IP Datagrams from Localhost";
        private const string Net_StatCtrs_IPv4_RxDestBcastCtr_RowHeader = "Number of Received IP Datagrams via Broadcast";
        private const string Net_StatCtrs_IPv4_RxFragCtr_RowHeader = "Number of Received IP Fragments";
        private const string Net_StatCtrs_IPv4_RxFragDgramReasmCtr_RowHeader = "Number of Received IP Fragments Reassembled";
        /// <summary>
        /// Transmit labels begin here. The order of constants in this block does not set display
        /// order; InitDataSource_TXIP decides that by the order of its Add calls.
        /// </summary>
        private const string Net_StatCtrs_IPv4_TxDgramCtr_RowHeader = "Number of Transmitted IP Datagrams";
        private const string Net_StatCtrs_IPv4_TxDestThisHostCtr_RowHeader = "Number of Transmitted IP Datagrams to this Host";
        private const string Net_StatCtrs_IPv4_TxDestLocalHostCtr_RowHeader = "Number of Transmitted IP Datagrams to Local Host";
        private const string Net_StatCtrs_IPv4_TxDestLocalLinkCtr_RowHeader = "Number of Transmitted IP Datagrams to Local Link Address";
        private const string Net_StatCtrs_IPv4_TxDestLocalNetCtr_RowHeader = "Number of Transmitted IP Datagrams to Local Net";
        private const string Net_StatCtrs_IPv4_TxDestRemoteNetCtr_RowHeader = "Number of Transmitted IP Datagrams to Remote Net";
        private const string Net_StatCtrs_IPv4_TxDestBcastCtr_RowHeader = "Number of Transmitted IP Datagrams Broadcast to Destination";
        #endregion

        #endregion
        #region Symbol Definitions - Net_ErrCtrs
        #region Name - Net_ErrCtrs

        /// <summary>
        /// This error counter is looked up, checked and shown only when Start receives
        /// newOS_NetCode false. The remaining names in this block are resolved for both values.
        /// </summary>
        private const string Net_ErrCtrs_NetIP_ErrNullPtrCtr_Name = "Net_ErrCtrs.NetIP_ErrNullPtrCtr";
        private const string Net_ErrCtrs_IPv4_CfgInvAddrHostCtr_Name = "Net_ErrCtrs.IPv4.CfgInvAddrHostCtr";
        private const string Net_ErrCtrs_IPv4_CfgInvGatewayCtr_Name = "Net_ErrCtrs.IPv4.CfgInvGatewayCtr";
        private const string Net_ErrCtrs_IPv4_CfgInvAddrInUseCtr_Name = "Net_ErrCtrs.IPv4.CfgInvAddrInUseCtr";
        private const string Net_ErrCtrs_IPv4_CfgAddrStateCtr_Name = "Net_ErrCtrs.IPv4.CfgAddrStateCtr";
        private const string Net_ErrCtrs_IPv4_CfgAddrNotFoundCtr_Name = "Net_ErrCtrs.IPv4.CfgAddrNotFoundCtr";
        private const string Net_ErrCtrs_IPv4_CfgAddrTblSizeCtr_Name = "Net_ErrCtrs.IPv4.CfgAddrTblSizeCtr";
        private const string Net_ErrCtrs_IPv4_CfgAddrTblEmptyCtr_Name = "Net_ErrCtrs.IPv4.CfgAddrTblEmptyCtr";
        private const string Net_ErrCtrs_IPv4_CfgAddrTblFullCtr_Name = "Net_ErrCtrs.IPv4.CfgAddrTblFullCtr";
        /// <summary>
        /// The receive-error names from here through RxPktDisCtr and the transmit-error names after
        /// them all land in the single IP_Errs_DataSource, unlike the statistics, which are split
        /// into receive and transmit collections.
        /// </summary>
        private const string Net_ErrCtrs_IPv4_RxInvVerCtr_Name = "Net_ErrCtrs.IPv4.RxInvVerCtr";
        private const string Net_ErrCtrs_IPv4_RxInvLenCtr_Name = "Net_ErrCtrs.IPv4.RxInvLenCtr";
        private const string Net_ErrCtrs_IPv4_RxInvTotLenCtr_Name = "Net_ErrCtrs.IPv4.RxInvTotLenCtr";
        private const string Net_ErrCtrs_IPv4_RxInvFlagsCtr_Name = "Net_ErrCtrs.IPv4.RxInvFlagsCtr";
        private const string Net_ErrCtrs_IPv4_RxInvFragCtr_Name = "Net_ErrCtrs.IPv4.RxInvFragCtr";
        private const string Net_ErrCtrs_IPv4_RxInvChkSumCtr_Name = "Net_ErrCtrs.IPv4.RxInvChkSumCtr";
        private const string Net_ErrCtrs_IPv4_RxInvAddrSrcCtr_Name = "Net_ErrCtrs.IPv4.RxInvAddrSrcCtr";
        private const string Net_ErrCtrs_IPv4_RxInvOptsCtr_Name = "Net_ErrCtrs.IPv4.RxInvOptsCtr";
        private const string Net_ErrCtrs_IPv4_RxOptsBufNoneAvailCtr_Name = "Net_ErrCtrs.IPv4.RxOptsBufNoneAvailCtr";
        private const string Net_ErrCtrs_IPv4_RxOptsBufWrCtr_Name = "Net_ErrCtrs.IPv4.RxOptsBufWrCtr";
        private const string Net_ErrCtrs_IPv4_RxDestCtr_Name = "Net_ErrCtrs.IPv4.RxDestCtr";
        private const string Net_ErrCtrs_IPv4_RxDestBcastCtr_Name = "Net_ErrCtrs.IPv4.RxDestBcastCtr";
        private const string Net_ErrCtrs_IPv4_RxFragSizeCtr_Name = "Net_ErrCtrs.IPv4.RxFragSizeCtr";
        private const string Net_ErrCtrs_IPv4_RxFragDisCtr_Name = "Net_ErrCtrs.IPv4.RxFragDisCtr";
        private const string Net_ErrCtrs_IPv4_RxFragDgramDisCtr_Name = "Net_ErrCtrs.IPv4.RxFragDgramDisCtr";
        private const string Net_ErrCtrs_IPv4_RxFragDgramTimeoutCtr_Name = "Net_ErrCtrs.IPv4.RxFragDgramTimeoutCtr";
        private const string Net_ErrCtrs_IPv4_RxPktDisCtr_Name = "Net_ErrCtrs.IPv4.RxPktDisCtr";
        private const string Net_ErrCtrs_IPv4_TxInvProtocolCtr_Name = "Net_ErrCtrs.IPv4.TxInvProtocolCtr";
        private const string Net_ErrCtrs_IPv4_TxInvOptTypeCtr_Name = "Net_ErrCtrs.IPv4.TxInvOptTypeCtr";
        private const string Net_ErrCtrs_IPv4_TxInvDestCtr_Name = "Net_ErrCtrs.IPv4.TxInvDestCtr";
        private const string Net_ErrCtrs_IPv4_TxPktDisCtr_Name = "Net_ErrCtrs.IPv4.TxPktDisCtr";

        #region New API NetIP Part
        /// <summary>
        /// Name used for the received-protocol error counter when newOS_NetCode is false.
        /// </summary>
        private const string Net_ErrCtrs_NetIP_ErrRxHdrProtocolCtr_Name = "Net_ErrCtrs.NetIP_ErrRxHdrProtocolCtr";
        #endregion
        #region Old API NetOS Part
        /// <summary>
        /// Name used for the same counter when newOS_NetCode is true. Both names fill the single
        /// Net_ErrCtrs_NetIP_ErrRxHdrProtocolCtr_Symbol field and share one row header, so the
        /// screen shows one row either way. Readings reach that row through the path of whichever
        /// symbol was stored.
        /// </summary>
        private const string Net_ErrCtrs_NetIP_ErrRxHdrProtocolCtr_OSNET_Name = "Net_ErrCtrs.IPv4.RxInvProtocolCtr";
        #endregion

        #endregion

        #region RowHeader - Net_ErrCtrs
        /// <summary>
        /// Labels for the error rows. There is only one header for the protocol counter, used
        /// whichever of its two names was resolved.
        /// </summary>
        private const string Net_ErrCtrs_NetIP_ErrNullPtrCtr_RowHeader = "Null IP Pointer Accesses";
        private const string Net_ErrCtrs_IPv4_CfgInvAddrHostCtr_RowHeader = "Invalid IP Host Address Attempts";
        private const string Net_ErrCtrs_IPv4_CfgInvGatewayCtr_RowHeader = "Invalid IP Default Gateway Address Attempts";
        private const string Net_ErrCtrs_IPv4_CfgInvAddrInUseCtr_RowHeader = "In Use IP Host Address Attempts";
        private const string Net_ErrCtrs_IPv4_CfgAddrStateCtr_RowHeader = "Invalid IP Address State Accesses";
        private const string Net_ErrCtrs_IPv4_CfgAddrNotFoundCtr_RowHeader = "Invalid IP Address Not Found Accesses";
        private const string Net_ErrCtrs_IPv4_CfgAddrTblSizeCtr_RowHeader = "Invalid IP Address Size Accesses";
        private const string Net_ErrCtrs_IPv4_CfgAddrTblEmptyCtr_RowHeader = "Invalid IP Address Table Empty Accesses";
        private const string Net_ErrCtrs_IPv4_CfgAddrTblFullCtr_RowHeader = "Invalid IP Address Table Full Accesses";
        private const string Net_ErrCtrs_IPv4_RxInvVerCtr_RowHeader = "Received IP Datagrams with Invalid IP Version";
        private const string Net_ErrCtrs_IPv4_RxInvLenCtr_RowHeader = "Received IP Datagrams with Invalid Header Length";
        private const string Net_ErrCtrs_IPv4_RxInvTotLenCtr_RowHeader = "Received IP Datagrams with Invalid/Inconsistent Total Length";
        private const string Net_ErrCtrs_IPv4_RxInvFlagsCtr_RowHeader = "Received IP Datagrams with Invalid Flag";
        private const string Net_ErrCtrs_IPv4_RxInvFragCtr_RowHeader = "Received IP Datagrams with Invalid Fragmentation";
        /// <summary>
        /// InitDataSource_IPErrors places this row right after the invalid-fragmentation row, even
        /// though InitSymbols resolves its symbol last among the errors. Display order comes only
        /// from the order in which rows are added.
        /// </summary>
        private const string Net_ErrCtrs_NetIP_ErrRxHdrProtocolCtr_RowHeader = "Received IP Datagrams with Invalid/Unsupported Protocol";
        private const string Net_ErrCtrs_IPv4_RxInvChkSumCtr_RowHeader = "Received IP Datagrams with Invalid Check Sum";
        private const string Net_ErrCtrs_IPv4_RxInvAddrSrcCtr_RowHeader = "Received IP Datagrams with Invalid Source Address";
        private const string Net_ErrCtrs_IPv4_RxInvOptsCtr_RowHeader = "Received IP Datagrams with Unknown/Invalid Option";
        private const string Net_ErrCtrs_IPv4_RxOptsBufNoneAvailCtr_RowHeader = "Received IP Datagrams with No Options Buffers Available";
        private const string Net_ErrCtrs_IPv4_RxOptsBufWrCtr_RowHeader = "Received IP Datagrams with Write Options Buffer Error";
        private const string Net_ErrCtrs_IPv4_RxDestCtr_RowHeader = "Received IP Datagrams Not For This IP Destination";
        private const string Net_ErrCtrs_IPv4_RxDestBcastCtr_RowHeader = "Received IP Datagrams Illegally Broadcast to This Destination";
        private const string Net_ErrCtrs_IPv4_RxFragSizeCtr_RowHeader = "Received IP Fragments with Invalid Size";
        private const string Net_ErrCtrs_IPv4_RxFragDisCtr_RowHeader = "Received IP Fragments Discarded";
        private const string Net_ErrCtrs_IPv4_RxFragDgramDisCtr_RowHeader = "Received IP Fragmented Datagrams Discarded";
        private const string Net_ErrCtrs_IPv4_RxFragDgramTimeoutCtr_RowHeader = "Received IP Fragmented Datagrams Timed Out";
        private const string Net_ErrCtrs_IPv4_RxPktDisCtr_RowHeader = "Received IP Packets Discarded";
        /// <summary>
        /// Transmit-error labels; their rows close the error table, after all receive-error rows.
        /// </summary>
        private const string Net_ErrCtrs_IPv4_TxInvProtocolCtr_RowHeader = "Transmitted Packets with Invalid/Unsupported Protocol";
        private const string Net_ErrCtrs_IPv4_TxInvOptTypeCtr_RowHeader = "Transmitted Packets with Invalid Option Type";
        private const string Net_ErrCtrs_IPv4_TxInvDestCtr_RowHeader = "Transmitted Datagrams with Invalid Destination Address";
        private const string Net_ErrCtrs_IPv4_TxPktDisCtr_RowHeader = "Transmitted Packets Discarded";
        #endregion

        #endregion
        #endregion

        #region Symbols
        #region Net_StatCtrs.IPv4
        /// <summary>
        /// Lookup results for the receive and transmit statistic counters, reassigned by
        /// InitSymbols on every Start. SetSymbolInformation accepts a null here, but CheckForFlags
        /// reads MemoryAddressInHex without a null test, so GetSymbolInformation must return an
        /// object for each of these names.
        /// </summary>
        private ProbeSymbol Net_StatCtrs_IPv4_RxPktCtr_Symbol;
        private ProbeSymbol Net_StatCtrs_IPv4_RxDgramCompCtr_Symbol;
        private ProbeSymbol Net_StatCtrs_IPv4_RxDestLocalHostCtr_Symbol;
        private ProbeSymbol Net_StatCtrs_IPv4_RxDestBcastCtr_Symbol;
        private ProbeSymbol Net_StatCtrs_IPv4_RxFragCtr_Symbol;
        private ProbeSymbol Net_StatCtrs_IPv4_RxFragDgramReasmCtr_Symbol;
        private ProbeSymbol Net_StatCtrs_IPv4_TxDgramCtr_Symbol;
        private ProbeSymbol Net_StatCtrs_IPv4_TxDestThisHostCtr_Symbol;
        private ProbeSymbol Net_StatCtrs_IPv4_TxDestLocalHostCtr_Symbol;
        private ProbeSymbol Net_StatCtrs_IPv4_TxDestLocalLinkCtr_Symbol;
        private ProbeSymbol Net_StatCtrs_IPv4_TxDestLocalNetCtr_Symbol;
        private ProbeSymbol Net_StatCtrs_IPv4_TxDestRemoteNetCtr_Symbol;
        private ProbeSymbol Net_StatCtrs_IPv4_TxDestBcastCtr_Symbol;
        #endregion
        #region Net_ErrCtrs
        /// <summary>
        /// Assigned only when newOS_NetCode is false. After a Start with true it keeps whatever an
        /// earlier Start stored, or null if none did, which is why CheckForFlags and
        /// InitDataSource_IPErrors touch it only in the false case.
        /// </summary>
        private ProbeSymbol Net_ErrCtrs_NetIP_ErrNullPtrCtr_Symbol;
        private ProbeSymbol Net_ErrCtrs_IPv4_CfgInvAddrHostCtr_Symbol;
        private ProbeSymbol Net_ErrCtrs_IPv4_CfgInvGatewayCtr_Symbol;
        private ProbeSymbol Net_ErrCtrs_IPv4_CfgInvAddrInUseCtr_Symbol;
        private ProbeSymbol Net_ErrCtrs_IPv4_CfgAddrStateCtr_Symbol;
        private ProbeSymbol Net_ErrCtrs_IPv4_CfgAddrNotFoundCtr_Symbol;
        private ProbeSymbol Net_ErrCtrs_IPv4_CfgAddrTblSizeCtr_Symbol;
        private ProbeSymbol Net_ErrCtrs_IPv4_CfgAddrTblEmptyCtr_Symbol;
        private ProbeSymbol Net_ErrCtrs_IPv4_CfgAddrTblFullCtr_Symbol;
        private ProbeSymbol Net_ErrCtrs_IPv4_RxInvVerCtr_Symbol;
        private ProbeSymbol Net_ErrCtrs_IPv4_RxInvLenCtr_Symbol;
        private ProbeSymbol Net_ErrCtrs_IPv4_RxInvTotLenCtr_Symbol;
        private ProbeSymbol Net_ErrCtrs_IPv4_RxInvFlagsCtr_Symbol;
        private ProbeSymbol Net_ErrCtrs_IPv4_RxInvFragCtr_Symbol;
        /// <summary>
        /// Holds the protocol error counter resolved from one of its two names, chosen by
        /// newOS_NetCode in InitSymbols and overwritten on every Start.
        /// </summary>
        private ProbeSymbol Net_ErrCtrs_NetIP_ErrRxHdrProtocolCtr_Symbol;
        private ProbeSymbol Net_ErrCtrs_IPv4_RxInvChkSumCtr_Symbol;
        private ProbeSymbol Net_ErrCtrs_IPv4_RxInvAddrSrcCtr_Symbol;
        private ProbeSymbol Net_ErrCtrs_IPv4_RxInvOptsCtr_Symbol;
        private ProbeSymbol Net_ErrCtrs_IPv4_RxOptsBufNoneAvailCtr_Symbol;
        private ProbeSymbol Net_ErrCtrs_IPv4_RxOptsBufWrCtr_Symbol;
        private ProbeSymbol Net_ErrCtrs_IPv4_RxDestCtr_Symbol;
        private ProbeSymbol Net_ErrCtrs_IPv4_RxDestBcastCtr_Symbol;
        private ProbeSymbol Net_ErrCtrs_IPv4_RxFragSizeCtr_Symbol;
        private ProbeSymbol Net_ErrCtrs_IPv4_RxFragDisCtr_Symbol;
        private ProbeSymbol Net_ErrCtrs_IPv4_RxFragDgramDisCtr_Symbol;
        private ProbeSymbol Net_ErrCtrs_IPv4_RxFragDgramTimeoutCtr_Symbol;
        /// <summary>
        /// Receive-discard counter; together with the transmit-error fields that follow, this is
        /// checked and shown for both values of newOS_NetCode.
        /// </summary>
        private ProbeSymbol Net_ErrCtrs_IPv4_RxPktDisCtr_Symbol;
        private ProbeSymbol Net_ErrCtrs_IPv4_TxInvProtocolCtr_Symbol;
        private ProbeSymbol Net_ErrCtrs_IPv4_TxInvOptTypeCtr_Symbol;
        private ProbeSymbol Net_ErrCtrs_IPv4_TxInvDestCtr_Symbol;
        private ProbeSymbol Net_ErrCtrs_IPv4_TxPktDisCtr_Symbol;
        #endregion
        #endregion

        #region Control Flags (when a flag is true the symbol is added; when it is false the symbol is not added)
        #region Net_StatCtrs.IPv4
        /// <summary>
        /// Per-symbol result of the address check in CheckForFlags: true when MemoryAddressInHex
        /// differs from "N/A" and the symbol was queued in AddedSymbols. SetSymbolInformation
        /// copies each flag into the row's IsSymbolOnDataSource. A row whose flag is false stays in
        /// the table but is never refreshed, because its symbol is never sent to the dispatcher.
        /// </summary>
        private bool Net_StatCtrs_IPv4_RxPktCtr_SymbolAdded;
        private bool Net_StatCtrs_IPv4_RxDgramCompCtr_SymbolAdded;
        private bool Net_StatCtrs_IPv4_RxDestLocalHostCtr_SymbolAdded;
        private bool Net_StatCtrs_IPv4_RxDestBcastCtr_SymbolAdded;
        private bool Net_StatCtrs_IPv4_RxFragCtr_SymbolAdded;
        private bool Net_StatCtrs_IPv4_RxFragDgramReasmCtr_SymbolAdded;
        /// <summary>
        /// First transmit flag; the transmit flags are read only by InitDataSource_TXIP.
        /// </summary>
        private bool Net_StatCtrs_IPv4_TxDgramCtr_SymbolAdded;
        private bool Net_StatCtrs_IPv4_TxDestThisHostCtr_SymbolAdded;
        private bool Net_StatCtrs_IPv4_TxDestLocalHostCtr_SymbolAdded;
        private bool Net_StatCtrs_IPv4_TxDestLocalLinkCtr_SymbolAdded;
        private bool Net_StatCtrs_IPv4_TxDestLocalNetCtr_SymbolAdded;
        private bool Net_StatCtrs_IPv4_TxDestRemoteNetCtr_SymbolAdded;
        private bool Net_StatCtrs_IPv4_TxDestBcastCtr_SymbolAdded;
        #endregion
        #region Net_ErrCtrs
        /// <summary>
        /// Written by CheckForFlags only when newOS_NetCode is false. A Start with true leaves it
        /// at its earlier value, and InitDataSource_IPErrors(true) skips the row that would read
        /// it.
        /// </summary>
        private bool Net_ErrCtrs_NetIP_ErrNullPtrCtr_SymbolAdded;            //only new Net Source Code
        private bool Net_ErrCtrs_IPv4_CfgInvAddrHostCtr_SymbolAdded;
        private bool Net_ErrCtrs_IPv4_CfgInvGatewayCtr_SymbolAdded;
        private bool Net_ErrCtrs_IPv4_CfgInvAddrInUseCtr_SymbolAdded;
        private bool Net_ErrCtrs_IPv4_CfgAddrStateCtr_SymbolAdded;
        private bool Net_ErrCtrs_IPv4_CfgAddrNotFoundCtr_SymbolAdded;
        private bool Net_ErrCtrs_IPv4_CfgAddrTblSizeCtr_SymbolAdded;
        private bool Net_ErrCtrs_IPv4_CfgAddrTblEmptyCtr_SymbolAdded;
        private bool Net_ErrCtrs_IPv4_CfgAddrTblFullCtr_SymbolAdded;
        private bool Net_ErrCtrs_IPv4_RxInvVerCtr_SymbolAdded;
        private bool Net_ErrCtrs_IPv4_RxInvLenCtr_SymbolAdded;
        private bool Net_ErrCtrs_IPv4_RxInvTotLenCtr_SymbolAdded;
        private bool Net_ErrCtrs_IPv4_RxInvFlagsCtr_SymbolAdded;
        private bool Net_ErrCtrs_IPv4_RxInvFragCtr_SymbolAdded;
        /// <summary>
        /// Set from whichever protocol counter symbol InitSymbols resolved, so one flag serves both
        /// names.
        /// </summary>
        private bool Net_ErrCtrs_NetIP_ErrRxHdrProtocolCtr_SymbolAdded;
        private bool Net_ErrCtrs_IPv4_RxInvChkSumCtr_SymbolAdded;
        private bool Net_ErrCtrs_IPv4_RxInvAddrSrcCtr_SymbolAdded;
        private bool Net_ErrCtrs_IPv4_RxInvOptsCtr_SymbolAdded;
        private bool Net_ErrCtrs_IPv4_RxOptsBufNoneAvailCtr_SymbolAdded;
        private bool Net_ErrCtrs_IPv4_RxOptsBufWrCtr_SymbolAdded;
        private bool Net_ErrCtrs_IPv4_RxDestCtr_SymbolAdded;
        private bool Net_ErrCtrs_IPv4_RxDestBcastCtr_SymbolAdded;
        private bool Net_ErrCtrs_IPv4_RxFragSizeCtr_SymbolAdded;
        private bool Net_ErrCtrs_IPv4_RxFragDisCtr_SymbolAdded;
        private bool Net_ErrCtrs_IPv4_RxFragDgramDisCtr_SymbolAdded;
        private bool Net_ErrCtrs_IPv4_RxFragDgramTimeoutCtr_SymbolAdded;
        private bool Net_ErrCtrs_IPv4_RxPktDisCtr_SymbolAdded;
        private bool Net_ErrCtrs_IPv4_TxInvProtocolCtr_SymbolAdded;
        private bool Net_ErrCtrs_IPv4_TxInvOptTypeCtr_SymbolAdded;
        private bool Net_ErrCtrs_IPv4_TxInvDestCtr_SymbolAdded;
        /// <summary>
        /// Last flag written by CheckForFlags; it belongs to the last row InitDataSource_IPErrors
        /// adds.
        /// </summary>
        private bool Net_ErrCtrs_IPv4_TxPktDisCtr_SymbolAdded;
        #endregion
        #endregion

        #region Public Members
        /// <summary>
        /// This message is a neccessary contract to change the property of the view
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// This is a contract of the awareness screen and the specific property
        /// to modify the view's content
        /// </summary>
        public UserControl AwarenessView { get; set; }

        /// <summary>
        /// This is a contract of the awareness part and the specific property
        /// to update the ViewModel's properties
        /// </summary>
        public IAwarenessScreen AwarenessModel { get; set; }

        /// <summary>
        ///  This property is used to identify this part from other awareness parts
        /// </summary>
        public string AwarenessPartId { get { return RegisteredName; } }

        /// <summary>
        /// Property to determine if the monitored API is the IP part
        /// </summary>
        public bool IsEnabled { get; set; }

        /// <summary>
        /// Awareness part that will used within the communication interface
        /// and the monitoring phase
        /// </summary>
        public TCP_IP_Awareness_Part TcpIpAwarenessPart { get { return CurrentAwarenessPart; } }

        /// <summary>
        /// Kernel awareness so that the communication can concatenate
        /// correctly the parts for the commands
        /// </summary>
        public KernelAwarenessPart KernelAwarenessPart { get { return KernelAwarenessPart.None;} }

        /// <summary>
        /// Data source of the received IP Datagrams
        /// </summary>
        public ObservableCollection<AwarenessDataObject> IP_Rx_DataSource { get; set; }
        /// <summary>
        /// Data source of the transmitted IP Datagrams
        /// </summary>
        public ObservableCollection<AwarenessDataObject> IP_Tx_DataSource { get; set; }
        /// <summary>
        /// Data source of the IP Errors
        /// </summary>
        public ObservableCollection<AwarenessDataObject> IP_Errs_DataSource { get; set; }
        #endregion

        #region Private Members
        /// <summary>
        /// List of symbols added to the symbol supervisor. It is used
        /// to remove the expressions from the components
        /// </summary>
        private List<ProbeSymbol> AddedSymbols { get; set; }

        /// <summary>
        /// This property is for getting the symbol group of the awareness part
        /// to add the expressions when starting the communications interface
        /// </summary>
        private string SymbolsGroup { get { return AwarenessModel.ScreenId + AwarenessPart_PostFix; } }

        /// <summary>
        /// This member can be used to throw an exception.
        /// </summary>
        private bool ThrowOnInvalidPropertyName { get; set; }

        #endregion

        
        /// <summary>
        /// The three collections and AddedSymbols are left null here. Init (through InitView) or
        /// Start (through Init_Module) must create them before the view binds or readings arrive.
        /// </summary>
        public IP_ViewModel()
        {
            // The name returned by NamingService.Register is kept in RegisteredName and reported
            // unchanged by AwarenessPartId, so this part's identity is fixed at construction.
            RegisteredName = NamingService.Register(this);
            UpdateWhenVisible = true;

        }

        #region Inherited from CustomControl
        /// <summary>
        /// Inherited from CustomControl. This is used by the CustomControl class to verify a tag in the symbol browser selection.
        /// </summary>
        public override string GetObjectPrefix()
        {
            // The same constant is returned by every instance, so all IP parts share one prefix.
            // What tells screens apart is SymbolsGroup, which prepends the screen's ScreenId.
            return AwarenessPart_PreFix;
        }

        /// <summary>
        /// Inherited from CustomControl. 
        /// Used from the communications interface to update the awareness data object.
        /// </summary>
        public override void Update(ControlUpdate update)
        {
            // Formats the raw reading using the symbol's data type and size. PerformUpdate
            // compares and stores update.FormattedValue rather than update.Value, so this must run
            // first.
            update.FormattedValue = Definitions.GetFormattedValue(
                update.Symbol.DataType,
                update.Symbol.SizeInBytes,
                update.Value,
            false);

            // A reading whose symbol path matches no row in the three collections is ignored
            // inside PerformUpdate.
            PerformUpdate(update);
        }     
        #endregion

        #region IAwarenessScreenPart Members
        /// <summary>
        /// IAwarenessScreenPart method to start the code for the monitoring of the awareness screen.
        /// </summary>
        public void Start(CommunicationSettings settings, bool newOS_NetCode)
        {

            // Init_Module returns true on every path, so the dispatcher step runs after every
            // Start that does not throw. Init_Module must come first because it fills
            // AddedSymbols.
            if (Init_Module(newOS_NetCode))
            {
                // Sends only the symbols CheckForFlags kept during this Start. Each Start rebuilds
                // AddedSymbols from empty, so the list never carries entries from an earlier run.
                AddExpressionsToDataSupervisor();
            }
        }

        /// <summary>
        /// IAwarenessScreenPart method to end the awareness screen monitoring.
        /// </summary>
        public void Stop()
        {
        }
        /// <summary>
        /// IAwarenessScreenPart method to adjust to the view's content.
        /// </summary>
        public void ExecuteAutoFit() {
        }
        #endregion

        #region IAwarenessScreen Members (Must Implement)
       
        /// <summary>
        /// Initialize the IAwarenessScreenPart
        /// </summary>
        public void Init()
        {
            // HasFlag checks whether the IP awareness bit is set in the licensed TCP awareness
            // features. Both branches build the same view type and link it back to this view
            // model; the constructor argument is false when the bit is absent and true when
            // present.
            if (!LicenseDefinitions.LicenseObjects.TCP_AW_FEATURES.HasFlag(ProductAwareness))
            {
                IP_View ipView = new IP_View(false);
                ipView.ViewModelReference = this;
                // AwarenessView is what GetView hands to the hosting screen; within this class it
                // is assigned only here.
                AwarenessView = ipView;
            }
            else {
                IP_View ipView = new IP_View(true);
                ipView.ViewModelReference = this;
                AwarenessView = ipView;
            }
            // Builds header-only rows so the view has content before monitoring starts. At this
            // point the symbol fields and flags hold their defaults or the values left by an
            // earlier Start.
            InitView();
        }
        /// <summary>
        /// Resets the ViewModel
        /// </summary>
        public void Reset() {
        }

        /// <summary>
        /// Returns the view's content so that the screen can display it
        /// </summary>
        /// <returns></returns>
        public UserControl GetView()
        {
            // Returns null until Init has assigned AwarenessView.
            return AwarenessView;
        }

        /// <summary>
        /// This changes the file path bookmarks that the awareness screen has.
        /// It is necessary when re-building an embedded application. <see cref="MainViewModel"/>
        /// ORIGIN: SymbolBrowserControlViewModel
        /// </summary>
        /// <param name="command"></param>
        public void OnChangedFilepaths(SymbolBrowserGetChangedFilepathsCommandResponse command)
        {
            // InitView replaces all three collections, so values shown from earlier readings
            // disappear until new readings arrive. It also builds rows as for newOS_NetCode false,
            // whatever value Start last received.
            InitView();
        }

        /// <summary>
        /// This assures the deletion of the view when changing projects
        /// </summary>
        public void Delete() { }

        /// <summary>
        /// This method is used to notify the view about changes
        /// </summary>
        /// <param name="propertyName"></param>
        public void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local before the null test keeps a subscriber removed on
            // another thread between the test and the call from causing a NullReferenceException.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler == null) return;

            PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
            // The view matches the name passed in against its bindings. InitView and Init_Module
            // pass the collection property names as literal strings, which must match those
            // property names exactly.
            handler(this, e);
        }

        #endregion

        #region Init IP ViewModel
        /// <summary>
        /// This method is used when the screen is re-built due to a change in the
        /// bookmarks or after a selection
        /// </summary>
        private void InitView()
        {
            //Initialize Observable Collections
            IP_Rx_DataSource = new ObservableCollection<AwarenessDataObject>();
            // Fresh collections are created rather than the old ones cleared. The InitDataSource_
            // methods only append, so reusing the old collections would duplicate every row.
            IP_Tx_DataSource = new ObservableCollection<AwarenessDataObject>();
            IP_Errs_DataSource = new ObservableCollection<AwarenessDataObject>();

            // Always builds rows as for newOS_NetCode false, so this path includes the
            // null-pointer error row: 6 receive, 7 transmit and 31 error rows.
            InitDataSources(false);

            // Tells the view that the three collection properties now point at new instances.
            // Without these notifications the bindings would keep showing the previous
            // collections.
            OnPropertyChanged("IP_Rx_DataSource");
            OnPropertyChanged("IP_Tx_DataSource");
            OnPropertyChanged("IP_Errs_DataSource");

        }
        #endregion

        #region Init ViewModel
        /// <summary>
        /// This method initializes the ViewModel  members and invoke the initilization
        /// of the data sources
        /// </summary>
        private bool Init_Module(bool newOS_NetCode)
        {

            //Initialize Added Symbols
            AddedSymbols = new List<ProbeSymbol>();
            //Initialize Observable Collections
            IP_Rx_DataSource = new ObservableCollection<AwarenessDataObject>();
            // Same rebuild as InitView. AddedSymbols is also reset before this, so a repeated
            // Start does not send symbols kept by a previous run.
            IP_Tx_DataSource = new ObservableCollection<AwarenessDataObject>();
            IP_Errs_DataSource = new ObservableCollection<AwarenessDataObject>();

            //Initilize Symbols and Verify Symbols with Null Address
            InitSymbols(newOS_NetCode);
            // Must follow InitSymbols, because it reads MemoryAddressInHex from the fields just
            // assigned. It must also precede InitDataSources, which copies the resulting flags
            // into the rows.
            CheckForFlags(newOS_NetCode);
            //Initilize Data Source
            InitDataSources(newOS_NetCode);

            // Example: with newOS_NetCode true the view receives 6 receive rows, 7 transmit rows
            // and 30 error rows; with false the error collection has 31 rows.
            OnPropertyChanged("IP_Rx_DataSource");
            OnPropertyChanged("IP_Tx_DataSource");
            OnPropertyChanged("IP_Errs_DataSource");

            // No path returns false. A null symbol from GetSymbolInformation would instead throw a
            // NullReferenceException in CheckForFlags before this line is reached.
            return true;
        }
        /// <summary>
        /// This method initilizes the symbols
        /// </summary>
        private void InitSymbols(bool newOS_NetCode)
        {
            #region Net_ErrCtrs
            // The null-pointer counter is looked up only when newOS_NetCode is false. Every lookup
            // in this method passes the same two bool arguments to GetSymbolInformation.
            if (!newOS_NetCode)
            {
                //Errors Group
                #region NetIP
                //New Net Source Code
                Net_ErrCtrs_NetIP_ErrNullPtrCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_NetIP_ErrNullPtrCtr_Name, true, false);
                //New Net Source Code
                #endregion
            }

            // These lookups run for both values of newOS_NetCode, so each of these names must
            // yield a non-null symbol either way for CheckForFlags to succeed.
            Net_ErrCtrs_IPv4_CfgInvAddrHostCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_IPv4_CfgInvAddrHostCtr_Name, true, false);
            Net_ErrCtrs_IPv4_CfgInvGatewayCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_IPv4_CfgInvGatewayCtr_Name, true, false);
            Net_ErrCtrs_IPv4_CfgInvAddrInUseCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_IPv4_CfgInvAddrInUseCtr_Name, true, false);
            Net_ErrCtrs_IPv4_CfgAddrStateCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_IPv4_CfgAddrStateCtr_Name, true, false);
            Net_ErrCtrs_IPv4_CfgAddrNotFoundCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_IPv4_CfgAddrNotFoundCtr_Name, true, false);
            Net_ErrCtrs_IPv4_CfgAddrTblSizeCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_IPv4_CfgAddrTblSizeCtr_Name, true, false);
            Net_ErrCtrs_IPv4_CfgAddrTblEmptyCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_IPv4_CfgAddrTblEmptyCtr_Name, true, false);
            Net_ErrCtrs_IPv4_CfgAddrTblFullCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_IPv4_CfgAddrTblFullCtr_Name, true, false);
            // Receive-error lookups. CheckForFlags tests each result against "N/A" in the same
            // sequence.
            Net_ErrCtrs_IPv4_RxInvVerCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_IPv4_RxInvVerCtr_Name, true, false);
            Net_ErrCtrs_IPv4_RxInvLenCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_IPv4_RxInvLenCtr_Name, true, false);
            Net_ErrCtrs_IPv4_RxInvTotLenCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_IPv4_RxInvTotLenCtr_Name, true, false);
            Net_ErrCtrs_IPv4_RxInvFlagsCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_IPv4_RxInvFlagsCtr_Name, true, false);
            Net_ErrCtrs_IPv4_RxInvFragCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_IPv4_RxInvFragCtr_Name, true, false);
            Net_ErrCtrs_IPv4_RxInvChkSumCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_IPv4_RxInvChkSumCtr_Name, true, false);
            Net_ErrCtrs_IPv4_RxInvAddrSrcCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_IPv4_RxInvAddrSrcCtr_Name, true, false);
            Net_ErrCtrs_IPv4_RxInvOptsCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_IPv4_RxInvOptsCtr_Name, true, false);
            Net_ErrCtrs_IPv4_RxOptsBufNoneAvailCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_IPv4_RxOptsBufNoneAvailCtr_Name, true, false);
            Net_ErrCtrs_IPv4_RxOptsBufWrCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_IPv4_RxOptsBufWrCtr_Name, true, false);
            Net_ErrCtrs_IPv4_RxDestCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_IPv4_RxDestCtr_Name, true, false);
            Net_ErrCtrs_IPv4_RxDestBcastCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_IPv4_RxDestBcastCtr_Name, true, false);
            Net_ErrCtrs_IPv4_RxFragSizeCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_IPv4_RxFragSizeCtr_Name, true, false);
            Net_ErrCtrs_IPv4_RxFragDisCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_IPv4_RxFragDisCtr_Name, true, false);
            Net_ErrCtrs_IPv4_RxFragDgramDisCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_IPv4_RxFragDgramDisCtr_Name, true, false);
            Net_ErrCtrs_IPv4_RxFragDgramTimeoutCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_IPv4_RxFragDgramTimeoutCtr_Name, true, false);
            Net_ErrCtrs_IPv4_RxPktDisCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_IPv4_RxPktDisCtr_Name, true, false);
            // Transmit-error lookups; they run for both values of newOS_NetCode.
            Net_ErrCtrs_IPv4_TxInvProtocolCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_IPv4_TxInvProtocolCtr_Name, true, false);
            Net_ErrCtrs_IPv4_TxInvOptTypeCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_IPv4_TxInvOptTypeCtr_Name, true, false);
            Net_ErrCtrs_IPv4_TxInvDestCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_IPv4_TxInvDestCtr_Name, true, false);
            Net_ErrCtrs_IPv4_TxPktDisCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_IPv4_TxPktDisCtr_Name, true, false);
            // Chooses which of the two protocol counter names to resolve. Either branch overwrites
            // the single field, so its row and address check follow the latest Start.
            if (newOS_NetCode)
            {
                //Old Net Source Code
                Net_ErrCtrs_NetIP_ErrRxHdrProtocolCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_NetIP_ErrRxHdrProtocolCtr_OSNET_Name, true, false);
                //Old Net Source Code
            }
            else {
                //New Net Source Code
                Net_ErrCtrs_NetIP_ErrRxHdrProtocolCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_NetIP_ErrRxHdrProtocolCtr_Name, true, false);
                //New Net Source Code
            }
            #endregion
            #region Net_StatCtrs.IPv4
            //RX Group
            Net_StatCtrs_IPv4_RxPktCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_StatCtrs_IPv4_RxPktCtr_Name, true, false);
            // The statistic counters are resolved the same way for both values of newOS_NetCode;
            // only the error group varies.
            Net_StatCtrs_IPv4_RxDgramCompCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_StatCtrs_IPv4_RxDgramCompCtr_Name, true, false);
            Net_StatCtrs_IPv4_RxDestLocalHostCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_StatCtrs_IPv4_RxDestLocalHostCtr_Name, true, false);
            Net_StatCtrs_IPv4_RxDestBcastCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_StatCtrs_IPv4_RxDestBcastCtr_Name, true, false);
            Net_StatCtrs_IPv4_RxFragCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_StatCtrs_IPv4_RxFragCtr_Name, true, false);
            Net_StatCtrs_IPv4_RxFragDgramReasmCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_StatCtrs_IPv4_RxFragDgramReasmCtr_Name, true, false);
            //TX Group
            Net_StatCtrs_IPv4_TxDgramCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_StatCtrs_IPv4_TxDgramCtr_Name, true, false);
            Net_StatCtrs_IPv4_TxDestThisHostCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_StatCtrs_IPv4_TxDestThisHostCtr_Name, true, false);
            Net_StatCtrs_IPv4_TxDestLocalHostCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_StatCtrs_IPv4_TxDestLocalHostCtr_Name, true, false);
            Net_StatCtrs_IPv4_TxDestLocalLinkCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_StatCtrs_IPv4_TxDestLocalLinkCtr_Name, true, false);
            Net_StatCtrs_IPv4_TxDestLocalNetCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_StatCtrs_IPv4_TxDestLocalNetCtr_Name, true, false);
            Net_StatCtrs_IPv4_TxDestRemoteNetCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_StatCtrs_IPv4_TxDestRemoteNetCtr_Name, true, false);
            // Last lookup here. After it, every field that CheckForFlags reads for the chosen
            // newOS_NetCode has been assigned in this Start.
            Net_StatCtrs_IPv4_TxDestBcastCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_StatCtrs_IPv4_TxDestBcastCtr_Name, true, false);
            #endregion
        }
        /// <summary>
        /// This method  verify if the symbol has a null address and flags accordingly
        /// </summary>
        private void CheckForFlags(bool newOS_NetCode)
        {
            #region Net_StatCtrs.IPv4
            // RX Group
            if (!Net_StatCtrs_IPv4_RxPktCtr_Symbol.MemoryAddressInHex.Equals(IP_ViewModel.MemoryAddressZero))
            {
                // Every block below follows one pattern. A symbol whose MemoryAddressInHex is
                // anything but the exact string "N/A" is queued for monitoring and flagged true;
                // an "N/A" symbol is flagged false and never sent. string.Equals here is ordinal
                // and case-sensitive, so "n/a" would count as an address.
                AddedSymbols.Add(Net_StatCtrs_IPv4_RxPktCtr_Symbol);
                Net_StatCtrs_IPv4_RxPktCtr_SymbolAdded = true;
            }
            else {
                // Writing false explicitly matters because the flags persist across Starts. A
                // counter monitored earlier that now reports "N/A" must lose its flag so its row
                // is marked as not on the data source.
                Net_StatCtrs_IPv4_RxPktCtr_SymbolAdded = false;
            }

            if (!Net_StatCtrs_IPv4_RxDgramCompCtr_Symbol.MemoryAddressInHex.Equals(IP_ViewModel.MemoryAddressZero))
            {
                // Example: with newOS_NetCode false and every address present, AddedSymbols ends
                // with 44 entries (13 statistics, 31 errors). If only this counter reports "N/A",
                // the list has 43 entries, and the delivered-datagrams row is shown with
                // IsSymbolOnDataSource false.
                AddedSymbols.Add(Net_StatCtrs_IPv4_RxDgramCompCtr_Symbol);
                Net_StatCtrs_IPv4_RxDgramCompCtr_SymbolAdded = true;
            }
            else
            {
                Net_StatCtrs_IPv4_RxDgramCompCtr_SymbolAdded = false;
            }

            if (!Net_StatCtrs_IPv4_RxDestLocalHostCtr_Symbol.MemoryAddressInHex.Equals(IP_ViewModel.MemoryAddressZero))
            {
                AddedSymbols.Add(Net_StatCtrs_IPv4_RxDestLocalHostCtr_Symbol);
                Net_StatCtrs_IPv4_RxDestLocalHostCtr_SymbolAdded = true;
            }
            else {
                Net_StatCtrs_IPv4_RxDestLocalHostCtr_SymbolAdded = false;
            }

            if (!Net_StatCtrs_IPv4_RxDestBcastCtr_Symbol.MemoryAddressInHex.Equals(IP_ViewModel.MemoryAddressZero))
            {
                AddedSymbols.Add(Net_StatCtrs_IPv4_RxDestBcastCtr_Symbol);
                Net_StatCtrs_IPv4_RxDestBcastCtr_SymbolAdded = true;
            }
            else {
                Net_StatCtrs_IPv4_RxDestBcastCtr_SymbolAdded = false;
            }

            // Fragment counters are checked independently of the other receive counters, so one
            // can be monitored while another is not.
            if (!Net_StatCtrs_IPv4_RxFragCtr_Symbol.MemoryAddressInHex.Equals(IP_ViewModel.MemoryAddressZero))
            {
                AddedSymbols.Add(Net_StatCtrs_IPv4_RxFragCtr_Symbol);
                Net_StatCtrs_IPv4_RxFragCtr_SymbolAdded = true;
            }
            else
            {
                Net_StatCtrs_IPv4_RxFragCtr_SymbolAdded = false;
            }

            if (!Net_StatCtrs_IPv4_RxFragDgramReasmCtr_Symbol.MemoryAddressInHex.Equals(IP_ViewModel.MemoryAddressZero))
            {
                AddedSymbols.Add(Net_StatCtrs_IPv4_RxFragDgramReasmCtr_Symbol);
                Net_StatCtrs_IPv4_RxFragDgramReasmCtr_SymbolAdded = true;
            }
            else {
                Net_StatCtrs_IPv4_RxFragDgramReasmCtr_SymbolAdded = false;
            }
            //TX Group
            if (!Net_StatCtrs_IPv4_TxDgramCtr_Symbol.MemoryAddressInHex.Equals(IP_ViewModel.MemoryAddressZero))
            {
                // AddedSymbols is filled in the order of these checks: receive statistics first,
                // then transmit, then errors. AddExpressionsToDataSupervisor sends symbols in that
                // same order.
                AddedSymbols.Add(Net_StatCtrs_IPv4_TxDgramCtr_Symbol);
                Net_StatCtrs_IPv4_TxDgramCtr_SymbolAdded = true;
            }
            else
            {
                Net_StatCtrs_IPv4_TxDgramCtr_SymbolAdded = false;
            }

            if (!Net_StatCtrs_IPv4_TxDestThisHostCtr_Symbol.MemoryAddressInHex.Equals(IP_ViewModel.MemoryAddressZero))
            {
                AddedSymbols.Add(Net_StatCtrs_IPv4_TxDestThisHostCtr_Symbol);
                Net_StatCtrs_IPv4_TxDestThisHostCtr_SymbolAdded = true;

            }
            else
            {
                Net_StatCtrs_IPv4_TxDestThisHostCtr_SymbolAdded = false;
            }

            if (!Net_StatCtrs_IPv4_TxDestLocalHostCtr_Symbol.MemoryAddressInHex.Equals(IP_ViewModel.MemoryAddressZero))
            {
                AddedSymbols.Add(Net_StatCtrs_IPv4_TxDestLocalHostCtr_Symbol);
                Net_StatCtrs_IPv4_TxDestLocalHostCtr_SymbolAdded = true;
            }
            else
            {
                Net_StatCtrs_IPv4_TxDestLocalHostCtr_SymbolAdded = false;
            }

            if (!Net_StatCtrs_IPv4_TxDestLocalLinkCtr_Symbol.MemoryAddressInHex.Equals(IP_ViewModel.MemoryAddressZero))
            {
                AddedSymbols.Add(Net_StatCtrs_IPv4_TxDestLocalLinkCtr_Symbol);
                Net_StatCtrs_IPv4_TxDestLocalLinkCtr_SymbolAdded = true;
            }
            else
            {
                Net_StatCtrs_IPv4_TxDestLocalLinkCtr_SymbolAdded = false;
            }

            if (!Net_StatCtrs_IPv4_TxDestLocalNetCtr_Symbol.MemoryAddressInHex.Equals(IP_ViewModel.MemoryAddressZero))
            {
                AddedSymbols.Add(Net_StatCtrs_IPv4_TxDestLocalNetCtr_Symbol);
                Net_StatCtrs_IPv4_TxDestLocalNetCtr_SymbolAdded = true;
            }
            else
            {
                Net_StatCtrs_IPv4_TxDestLocalNetCtr_SymbolAdded = false;
            }

            if (!Net_StatCtrs_IPv4_TxDestRemoteNetCtr_Symbol.MemoryAddressInHex.Equals(IP_ViewModel.MemoryAddressZero))
            {
                AddedSymbols.Add(Net_StatCtrs_IPv4_TxDestRemoteNetCtr_Symbol);
                Net_StatCtrs_IPv4_TxDestRemoteNetCtr_SymbolAdded = true;
            }
            else
            {
                Net_StatCtrs_IPv4_TxDestRemoteNetCtr_SymbolAdded = false;
            }

            if (!Net_StatCtrs_IPv4_TxDestBcastCtr_Symbol.MemoryAddressInHex.Equals(IP_ViewModel.MemoryAddressZero))
            {
                AddedSymbols.Add(Net_StatCtrs_IPv4_TxDestBcastCtr_Symbol);
                // Last statistic check; after it AddedSymbols holds at most 13 entries, one for
                // each statistic counter with an address.
                Net_StatCtrs_IPv4_TxDestBcastCtr_SymbolAdded = true;
            }
            else
            {
                Net_StatCtrs_IPv4_TxDestBcastCtr_SymbolAdded = false;
            }
            #endregion
            #region Net_ErrCtrs
            // The null-pointer check runs only when newOS_NetCode is false. With true, this field
            // may still be null, and skipping the check avoids reading MemoryAddressInHex from it.
            if (!newOS_NetCode)
            {
                //New Net Source Code
                if (!Net_ErrCtrs_NetIP_ErrNullPtrCtr_Symbol.MemoryAddressInHex.Equals(IP_ViewModel.MemoryAddressZero))
                {
                    AddedSymbols.Add(Net_ErrCtrs_NetIP_ErrNullPtrCtr_Symbol);
                    // Only this branch can queue the null-pointer counter, so with newOS_NetCode
                    // true AddedSymbols holds at most 43 symbols.
                    Net_ErrCtrs_NetIP_ErrNullPtrCtr_SymbolAdded = true;
                }
                else {
                    Net_ErrCtrs_NetIP_ErrNullPtrCtr_SymbolAdded = false;
                }
                //New Net Source Code
            }
            //Common Symbols
            if (!Net_ErrCtrs_IPv4_CfgInvAddrHostCtr_Symbol.MemoryAddressInHex.Equals(IP_ViewModel.MemoryAddressZero))
            {
                // From here every error counter is checked for both values of newOS_NetCode,
                // matching the lookups InitSymbols makes in both cases.
                AddedSymbols.Add(Net_ErrCtrs_IPv4_CfgInvAddrHostCtr_Symbol);
                Net_ErrCtrs_IPv4_CfgInvAddrHostCtr_SymbolAdded = true;
            }
            else {
                Net_ErrCtrs_IPv4_CfgInvAddrHostCtr_SymbolAdded = false;
            }

            if (!Net_ErrCtrs_IPv4_CfgInvGatewayCtr_Symbol.MemoryAddressInHex.Equals(IP_ViewModel.MemoryAddressZero))
            {
                AddedSymbols.Add(Net_ErrCtrs_IPv4_CfgInvGatewayCtr_Symbol);
                Net_ErrCtrs_IPv4_CfgInvGatewayCtr_SymbolAdded = true;
            }
            else {
                Net_ErrCtrs_IPv4_CfgInvGatewayCtr_SymbolAdded = false;
            }

            if (!Net_ErrCtrs_IPv4_CfgInvAddrInUseCtr_Symbol.MemoryAddressInHex.Equals(IP_ViewModel.MemoryAddressZero))
            {
                AddedSymbols.Add(Net_ErrCtrs_IPv4_CfgInvAddrInUseCtr_Symbol);
                Net_ErrCtrs_IPv4_CfgInvAddrInUseCtr_SymbolAdded = true;
            }
            else {
                Net_ErrCtrs_IPv4_CfgInvAddrInUseCtr_SymbolAdded = false;
            }

            if (!Net_ErrCtrs_IPv4_CfgAddrStateCtr_Symbol.MemoryAddressInHex.Equals(IP_ViewModel.MemoryAddressZero))
            {
                AddedSymbols.Add(Net_ErrCtrs_IPv4_CfgAddrStateCtr_Symbol);
                Net_ErrCtrs_IPv4_CfgAddrStateCtr_SymbolAdded = true;
            }
            else {
                Net_ErrCtrs_IPv4_CfgAddrStateCtr_SymbolAdded = false;
            }

            if (!Net_ErrCtrs_IPv4_CfgAddrNotFoundCtr_Symbol.MemoryAddressInHex.Equals(IP_ViewModel.MemoryAddressZero))
            {
                AddedSymbols.Add(Net_ErrCtrs_IPv4_CfgAddrNotFoundCtr_Symbol);
                Net_ErrCtrs_IPv4_CfgAddrNotFoundCtr_SymbolAdded = true;
            }
            else {
                Net_ErrCtrs_IPv4_CfgAddrNotFoundCtr_SymbolAdded = false;
            }

            if (!Net_ErrCtrs_IPv4_CfgAddrTblSizeCtr_Symbol.MemoryAddressInHex.Equals(IP_ViewModel.MemoryAddressZero))
            {
                AddedSymbols.Add(Net_ErrCtrs_IPv4_CfgAddrTblSizeCtr_Symbol);
                Net_ErrCtrs_IPv4_CfgAddrTblSizeCtr_SymbolAdded = true;
            }
            else
            {
                Net_ErrCtrs_IPv4_CfgAddrTblSizeCtr_SymbolAdded = false;
            }

            if (!Net_ErrCtrs_IPv4_CfgAddrTblEmptyCtr_Symbol.MemoryAddressInHex.Equals(IP_ViewModel.MemoryAddressZero))
            {
                AddedSymbols.Add(Net_ErrCtrs_IPv4_CfgAddrTblEmptyCtr_Symbol);
                Net_ErrCtrs_IPv4_CfgAddrTblEmptyCtr_SymbolAdded = true;
            }
            else {
                Net_ErrCtrs_IPv4_CfgAddrTblEmptyCtr_SymbolAdded = false;
            }

            if (!Net_ErrCtrs_IPv4_CfgAddrTblFullCtr_Symbol.MemoryAddressInHex.Equals(IP_ViewModel.MemoryAddressZero))
            {
                AddedSymbols.Add(Net_ErrCtrs_IPv4_CfgAddrTblFullCtr_Symbol);
                Net_ErrCtrs_IPv4_CfgAddrTblFullCtr_SymbolAdded = true;
            }
            else
            {
                Net_ErrCtrs_IPv4_CfgAddrTblFullCtr_SymbolAdded = false;
            }

            // Receive-error checks begin here and run in the same sequence as their lookups in
            // InitSymbols.
            if (!Net_ErrCtrs_IPv4_RxInvVerCtr_Symbol.MemoryAddressInHex.Equals(IP_ViewModel.MemoryAddressZero))
            {
                AddedSymbols.Add(Net_ErrCtrs_IPv4_RxInvVerCtr_Symbol);
                Net_ErrCtrs_IPv4_RxInvVerCtr_SymbolAdded = true;
            }
            else {
                Net_ErrCtrs_IPv4_RxInvVerCtr_SymbolAdded = false;
            }

            if (!Net_ErrCtrs_IPv4_RxInvLenCtr_Symbol.MemoryAddressInHex.Equals(IP_ViewModel.MemoryAddressZero))
            {
                AddedSymbols.Add(Net_ErrCtrs_IPv4_RxInvLenCtr_Symbol);
                Net_ErrCtrs_IPv4_RxInvLenCtr_SymbolAdded = true;
            }
            else {
                Net_ErrCtrs_IPv4_RxInvLenCtr_SymbolAdded = false;
            }

            if (!Net_ErrCtrs_IPv4_RxInvTotLenCtr_Symbol.MemoryAddressInHex.Equals(IP_ViewModel.MemoryAddressZero))
            {
                AddedSymbols.Add(Net_ErrCtrs_IPv4_RxInvTotLenCtr_Symbol);
                Net_ErrCtrs_IPv4_RxInvTotLenCtr_SymbolAdded = true;
            }
            else {
                Net_ErrCtrs_IPv4_RxInvTotLenCtr_SymbolAdded = false;
            }

            if (!Net_ErrCtrs_IPv4_RxInvFlagsCtr_Symbol.MemoryAddressInHex.Equals(IP_ViewModel.MemoryAddressZero))
            {
                AddedSymbols.Add(Net_ErrCtrs_IPv4_RxInvFlagsCtr_Symbol);
                Net_ErrCtrs_IPv4_RxInvFlagsCtr_SymbolAdded = true;
            }
            else {
                Net_ErrCtrs_IPv4_RxInvFlagsCtr_SymbolAdded = false;
            }

            if (!Net_ErrCtrs_IPv4_RxInvFragCtr_Symbol.MemoryAddressInHex.Equals(IP_ViewModel.MemoryAddressZero))
            {
                AddedSymbols.Add(Net_ErrCtrs_IPv4_RxInvFragCtr_Symbol);
                Net_ErrCtrs_IPv4_RxInvFragCtr_SymbolAdded = true;
            }
            else {
                Net_ErrCtrs_IPv4_RxInvFragCtr_SymbolAdded = false;
            }

            // This field holds whichever protocol counter name was resolved, so one check covers
            // both cases.
            if (!Net_ErrCtrs_NetIP_ErrRxHdrProtocolCtr_Symbol.MemoryAddressInHex.Equals(IP_ViewModel.MemoryAddressZero))
            {
                AddedSymbols.Add(Net_ErrCtrs_NetIP_ErrRxHdrProtocolCtr_Symbol);
                Net_ErrCtrs_NetIP_ErrRxHdrProtocolCtr_SymbolAdded = true;
            }
            else {
                Net_ErrCtrs_NetIP_ErrRxHdrProtocolCtr_SymbolAdded = false;
            }

            if (!Net_ErrCtrs_IPv4_RxInvChkSumCtr_Symbol.MemoryAddressInHex.Equals(IP_ViewModel.MemoryAddressZero))
            {
                AddedSymbols.Add(Net_ErrCtrs_IPv4_RxInvChkSumCtr_Symbol);
                Net_ErrCtrs_IPv4_RxInvChkSumCtr_SymbolAdded = true;
            }
            else {
                Net_ErrCtrs_IPv4_RxInvChkSumCtr_SymbolAdded = false;
            }

            if (!Net_ErrCtrs_IPv4_RxInvAddrSrcCtr_Symbol.MemoryAddressInHex.Equals(IP_ViewModel.MemoryAddressZero))
            {
                AddedSymbols.Add(Net_ErrCtrs_IPv4_RxInvAddrSrcCtr_Symbol);
                Net_ErrCtrs_IPv4_RxInvAddrSrcCtr_SymbolAdded = true;
            }
            else {
                Net_ErrCtrs_IPv4_RxInvAddrSrcCtr_SymbolAdded = false;
            }

            if (!Net_ErrCtrs_IPv4_RxInvOptsCtr_Symbol.MemoryAddressInHex.Equals(IP_ViewModel.MemoryAddressZero))
            {
                AddedSymbols.Add(Net_ErrCtrs_IPv4_RxInvOptsCtr_Symbol);
                Net_ErrCtrs_IPv4_RxInvOptsCtr_SymbolAdded = true;
            }
            else {
                Net_ErrCtrs_IPv4_RxInvOptsCtr_SymbolAdded = false;
            }

            if (!Net_ErrCtrs_IPv4_RxOptsBufNoneAvailCtr_Symbol.MemoryAddressInHex.Equals(IP_ViewModel.MemoryAddressZero))
            {
                AddedSymbols.Add(Net_ErrCtrs_IPv4_RxOptsBufNoneAvailCtr_Symbol);
                Net_ErrCtrs_IPv4_RxOptsBufNoneAvailCtr_SymbolAdded = true;
            }
            else {
                Net_ErrCtrs_IPv4_RxOptsBufNoneAvailCtr_SymbolAdded = false;
            }

            if (!Net_ErrCtrs_IPv4_RxOptsBufWrCtr_Symbol.MemoryAddressInHex.Equals(IP_ViewModel.MemoryAddressZero))
            {
                AddedSymbols.Add(Net_ErrCtrs_IPv4_RxOptsBufWrCtr_Symbol);
                Net_ErrCtrs_IPv4_RxOptsBufWrCtr_SymbolAdded = true;
            }
            else {
                Net_ErrCtrs_IPv4_RxOptsBufWrCtr_SymbolAdded = false;
            }

            if (!Net_ErrCtrs_IPv4_RxDestCtr_Symbol.MemoryAddressInHex.Equals(IP_ViewModel.MemoryAddressZero))
            {
                AddedSymbols.Add(Net_ErrCtrs_IPv4_RxDestCtr_Symbol);
                Net_ErrCtrs_IPv4_RxDestCtr_SymbolAdded = true;
            }
            else {
                Net_ErrCtrs_IPv4_RxDestCtr_SymbolAdded = false;
            }

            if (!Net_ErrCtrs_IPv4_RxDestBcastCtr_Symbol.MemoryAddressInHex.Equals(IP_ViewModel.MemoryAddressZero))
            {
                AddedSymbols.Add(Net_ErrCtrs_IPv4_RxDestBcastCtr_Symbol);
                Net_ErrCtrs_IPv4_RxDestBcastCtr_SymbolAdded = true;
            }
            else {
                Net_ErrCtrs_IPv4_RxDestBcastCtr_SymbolAdded = false;
            }

            if (!Net_ErrCtrs_IPv4_RxFragSizeCtr_Symbol.MemoryAddressInHex.Equals(IP_ViewModel.MemoryAddressZero))
            {
                AddedSymbols.Add(Net_ErrCtrs_IPv4_RxFragSizeCtr_Symbol);
                Net_ErrCtrs_IPv4_RxFragSizeCtr_SymbolAdded = true;
            }
            else {
                Net_ErrCtrs_IPv4_RxFragSizeCtr_SymbolAdded = false;
            }

            if (!Net_ErrCtrs_IPv4_RxFragDisCtr_Symbol.MemoryAddressInHex.Equals(IP_ViewModel.MemoryAddressZero))
            {
                AddedSymbols.Add(Net_ErrCtrs_IPv4_RxFragDisCtr_Symbol);
                Net_ErrCtrs_IPv4_RxFragDisCtr_SymbolAdded = true;
            }
            else {
                Net_ErrCtrs_IPv4_RxFragDisCtr_SymbolAdded = false;
            }

            if (!Net_ErrCtrs_IPv4_RxFragDgramDisCtr_Symbol.MemoryAddressInHex.Equals(IP_ViewModel.MemoryAddressZero))
            {
                AddedSymbols.Add(Net_ErrCtrs_IPv4_RxFragDgramDisCtr_Symbol);
                Net_ErrCtrs_IPv4_RxFragDgramDisCtr_SymbolAdded = true;
            }
            else {
                Net_ErrCtrs_IPv4_RxFragDgramDisCtr_SymbolAdded = false;
            }

            if (!Net_ErrCtrs_IPv4_RxFragDgramTimeoutCtr_Symbol.MemoryAddressInHex.Equals(IP_ViewModel.MemoryAddressZero))
            {
                AddedSymbols.Add(Net_ErrCtrs_IPv4_RxFragDgramTimeoutCtr_Symbol);
                Net_ErrCtrs_IPv4_RxFragDgramTimeoutCtr_SymbolAdded = true;
            }
            else {
                Net_ErrCtrs_IPv4_RxFragDgramTimeoutCtr_SymbolAdded = false;
            }

            if (!Net_ErrCtrs_IPv4_RxPktDisCtr_Symbol.MemoryAddressInHex.Equals(IP_ViewModel.MemoryAddressZero))
            {
                AddedSymbols.Add(Net_ErrCtrs_IPv4_RxPktDisCtr_Symbol);
                Net_ErrCtrs_IPv4_RxPktDisCtr_SymbolAdded = true;
            }
            else {
                Net_ErrCtrs_IPv4_RxPktDisCtr_SymbolAdded = false;
            }

            // Transmit-error checks; their flags drive the last four rows of the error table.
            if (!Net_ErrCtrs_IPv4_TxInvProtocolCtr_Symbol.MemoryAddressInHex.Equals(IP_ViewModel.MemoryAddressZero))
            {
                AddedSymbols.Add(Net_ErrCtrs_IPv4_TxInvProtocolCtr_Symbol);
                Net_ErrCtrs_IPv4_TxInvProtocolCtr_SymbolAdded = true;
            }
            else {
                Net_ErrCtrs_IPv4_TxInvProtocolCtr_SymbolAdded = false;
            }

            if (!Net_ErrCtrs_IPv4_TxInvOptTypeCtr_Symbol.MemoryAddressInHex.Equals(IP_ViewModel.MemoryAddressZero))
            {
                AddedSymbols.Add(Net_ErrCtrs_IPv4_TxInvOptTypeCtr_Symbol);
                Net_ErrCtrs_IPv4_TxInvOptTypeCtr_SymbolAdded = true;
            }
            else {
                Net_ErrCtrs_IPv4_TxInvOptTypeCtr_SymbolAdded = false;
            }

            if (!Net_ErrCtrs_IPv4_TxInvDestCtr_Symbol.MemoryAddressInHex.Equals(IP_ViewModel.MemoryAddressZero))
            {
                AddedSymbols.Add(Net_ErrCtrs_IPv4_TxInvDestCtr_Symbol);
                Net_ErrCtrs_IPv4_TxInvDestCtr_SymbolAdded = true;
            }
            else {
                Net_ErrCtrs_IPv4_TxInvDestCtr_SymbolAdded = false;
            }

            if (!Net_ErrCtrs_IPv4_TxPktDisCtr_Symbol.MemoryAddressInHex.Equals(IP_ViewModel.MemoryAddressZero))
            {
                AddedSymbols.Add(Net_ErrCtrs_IPv4_TxPktDisCtr_Symbol);
                Net_ErrCtrs_IPv4_TxPktDisCtr_SymbolAdded = true;
            }
            else
            {
                // After this assignment AddedSymbols is complete for this Start; only
                // AddExpressionsToDataSupervisor reads it afterwards.
                Net_ErrCtrs_IPv4_TxPktDisCtr_SymbolAdded = false;
            }
            #endregion

        }
        /// <summary>
        /// This method initilizes the data sources
        /// </summary>
        private void InitDataSources(bool newOS_NetCode)
        {
            //Init each data source
            InitDataSource_RXIP();
            // Each call appends to its own collection, so their order does not affect the rows.
            // All three collections must already exist and be empty, which InitView and
            // Init_Module ensure.
            InitDataSource_TXIP();
            // Only the error rows depend on newOS_NetCode.
            InitDataSource_IPErrors(newOS_NetCode);
        }

        /// <summary>
        /// This method initilizes the DataSource containing the received IP Datagrams
        /// </summary>
        private void InitDataSource_RXIP()
        {
            #region Net_StatCtrs.IPv4
            //RX Group
            AwarenessDataObject RxPktCtr = new AwarenessDataObject() { Header = Net_StatCtrs_IPv4_RxPktCtr_RowHeader };
            // SetSymbolInformation copies the symbol's name and path when the symbol is not null.
            // The path is the key FindDataObject later matches against incoming readings.
            // styleEnabled is false for every row built here.
            SetSymbolInformation(Net_StatCtrs_IPv4_RxPktCtr_Symbol, ref RxPktCtr, false, Net_StatCtrs_IPv4_RxPktCtr_SymbolAdded);
            // Rows are appended in display order. PerformUpdate keeps each row at this position
            // when it replaces the row.
            IP_Rx_DataSource.Add(RxPktCtr);

            AwarenessDataObject RxDgramCompCtr = new AwarenessDataObject() { Header = Net_StatCtrs_IPv4_RxDgramCompCtr_RowHeader };
            SetSymbolInformation(Net_StatCtrs_IPv4_RxDgramCompCtr_Symbol, ref RxDgramCompCtr, false, Net_StatCtrs_IPv4_RxDgramCompCtr_SymbolAdded);
            IP_Rx_DataSource.Add(RxDgramCompCtr);

            AwarenessDataObject RxDestLocalHostCtr = new AwarenessDataObject() { Header = Net_StatCtrs_IPv4_RxDestLocalHostCtr_RowHeader };
            SetSymbolInformation(Net_StatCtrs_IPv4_RxDestLocalHostCtr_Symbol, ref RxDestLocalHostCtr, false, Net_StatCtrs_IPv4_RxDestLocalHostCtr_SymbolAdded);
            IP_Rx_DataSource.Add(RxDestLocalHostCtr);

            AwarenessDataObject RxDestBcastCtr = new AwarenessDataObject() { Header = Net_StatCtrs_IPv4_RxDestBcastCtr_RowHeader };
            SetSymbolInformation(Net_StatCtrs_IPv4_RxDestBcastCtr_Symbol, ref RxDestBcastCtr, false, Net_StatCtrs_IPv4_RxDestBcastCtr_SymbolAdded);
            IP_Rx_DataSource.Add(RxDestBcastCtr);

            AwarenessDataObject RxFragCtr = new AwarenessDataObject() { Header = Net_StatCtrs_IPv4_RxFragCtr_RowHeader };
            SetSymbolInformation(Net_StatCtrs_IPv4_RxFragCtr_Symbol, ref RxFragCtr, false, Net_StatCtrs_IPv4_RxFragCtr_SymbolAdded);
            IP_Rx_DataSource.Add(RxFragCtr);

            // Last receive row; IP_Rx_DataSource holds six rows when this method returns.
            AwarenessDataObject RxFragDgramReasmCtr = new AwarenessDataObject() { Header = Net_StatCtrs_IPv4_RxFragDgramReasmCtr_RowHeader };
            SetSymbolInformation(Net_StatCtrs_IPv4_RxFragDgramReasmCtr_Symbol, ref RxFragDgramReasmCtr, false, Net_StatCtrs_IPv4_RxFragDgramReasmCtr_SymbolAdded);
            IP_Rx_DataSource.Add(RxFragDgramReasmCtr);
            #endregion
        }
        /// <summary>
        /// This method initializes the DataSource containing the transmitted IP Datagrams 
        /// </summary>
        private void InitDataSource_TXIP()
        {
            #region Net_StatCtrs.IPv4
            //TX Group
            AwarenessDataObject TxDgramCtr = new AwarenessDataObject() { Header = Net_StatCtrs_IPv4_TxDgramCtr_RowHeader };
            // Transmit rows use the same three steps: set the header, link the symbol and flag,
            // then append.
            SetSymbolInformation(Net_StatCtrs_IPv4_TxDgramCtr_Symbol, ref TxDgramCtr, false, Net_StatCtrs_IPv4_TxDgramCtr_SymbolAdded);
            IP_Tx_DataSource.Add(TxDgramCtr);

            AwarenessDataObject TxDestThisHostCtr = new AwarenessDataObject() { Header = Net_StatCtrs_IPv4_TxDestThisHostCtr_RowHeader };
            SetSymbolInformation(Net_StatCtrs_IPv4_TxDestThisHostCtr_Symbol, ref TxDestThisHostCtr, false, Net_StatCtrs_IPv4_TxDestThisHostCtr_SymbolAdded);
            IP_Tx_DataSource.Add(TxDestThisHostCtr);

            AwarenessDataObject TxDestLocalHostCtr = new AwarenessDataObject() { Header = Net_StatCtrs_IPv4_TxDestLocalHostCtr_RowHeader };
            SetSymbolInformation(Net_StatCtrs_IPv4_TxDestLocalHostCtr_Symbol, ref TxDestLocalHostCtr, false, Net_StatCtrs_IPv4_TxDestLocalHostCtr_SymbolAdded);
            IP_Tx_DataSource.Add(TxDestLocalHostCtr);

            AwarenessDataObject TxDestLocalLinkCtr = new AwarenessDataObject() { Header = Net_StatCtrs_IPv4_TxDestLocalLinkCtr_RowHeader };
            SetSymbolInformation(Net_StatCtrs_IPv4_TxDestLocalLinkCtr_Symbol, ref TxDestLocalLinkCtr, false, Net_StatCtrs_IPv4_TxDestLocalLinkCtr_SymbolAdded);
            IP_Tx_DataSource.Add(TxDestLocalLinkCtr);

            AwarenessDataObject TxDestLocalNetCtr = new AwarenessDataObject() { Header = Net_StatCtrs_IPv4_TxDestLocalNetCtr_RowHeader };
            SetSymbolInformation(Net_StatCtrs_IPv4_TxDestLocalNetCtr_Symbol, ref TxDestLocalNetCtr, false, Net_StatCtrs_IPv4_TxDestLocalNetCtr_SymbolAdded);
            IP_Tx_DataSource.Add(TxDestLocalNetCtr);

            AwarenessDataObject TxDestRemoteNetCtr = new AwarenessDataObject() { Header = Net_StatCtrs_IPv4_TxDestRemoteNetCtr_RowHeader };
            SetSymbolInformation(Net_StatCtrs_IPv4_TxDestRemoteNetCtr_Symbol, ref TxDestRemoteNetCtr, false, Net_StatCtrs_IPv4_TxDestRemoteNetCtr_SymbolAdded);
            IP_Tx_DataSource.Add(TxDestRemoteNetCtr);

            // Seventh and last transmit row.
            AwarenessDataObject TxDestBcastCtr = new AwarenessDataObject() { Header = Net_StatCtrs_IPv4_TxDestBcastCtr_RowHeader };
            SetSymbolInformation(Net_StatCtrs_IPv4_TxDestBcastCtr_Symbol, ref TxDestBcastCtr, false, Net_StatCtrs_IPv4_TxDestBcastCtr_SymbolAdded);
            IP_Tx_DataSource.Add(TxDestBcastCtr);
            #endregion
        }
        /// <summary>
        /// This method initializes the DataSource containing the IP Errors 
        /// </summary>
        private void InitDataSource_IPErrors(bool newOS_NetCode)
        {
            #region Net_ErrCtrs
            // The null-pointer row exists only when newOS_NetCode is false. Every later error row
            // is one position lower in that case, so row indexes in this table are not stable
            // across the two modes.
            if (!newOS_NetCode)
            {
                //New Net Source Code
                AwarenessDataObject ErrNullPtrCtr = new AwarenessDataObject() { Header = Net_ErrCtrs_NetIP_ErrNullPtrCtr_RowHeader };
                // When this runs from InitView before any Start, the symbol field is still null,
                // so the row keeps only its header, with IsSymbolOnDataSource false.
                SetSymbolInformation(Net_ErrCtrs_NetIP_ErrNullPtrCtr_Symbol, ref ErrNullPtrCtr, false, Net_ErrCtrs_NetIP_ErrNullPtrCtr_SymbolAdded);
                IP_Errs_DataSource.Add(ErrNullPtrCtr);
                //New Net Source Code
            }
            AwarenessDataObject CfgInvAddrHostCtr = new AwarenessDataObject() { Header = Net_ErrCtrs_IPv4_CfgInvAddrHostCtr_RowHeader };
            SetSymbolInformation(Net_ErrCtrs_IPv4_CfgInvAddrHostCtr_Symbol, ref CfgInvAddrHostCtr, false, Net_ErrCtrs_IPv4_CfgInvAddrHostCtr_SymbolAdded);
            IP_Errs_DataSource.Add(CfgInvAddrHostCtr);

            AwarenessDataObject CfgInvGatewayCtr = new AwarenessDataObject() { Header = Net_ErrCtrs_IPv4_CfgInvGatewayCtr_RowHeader };
            SetSymbolInformation(Net_ErrCtrs_IPv4_CfgInvGatewayCtr_Symbol, ref CfgInvGatewayCtr, false, Net_ErrCtrs_IPv4_CfgInvGatewayCtr_SymbolAdded);
            IP_Errs_DataSource.Add(CfgInvGatewayCtr);

            AwarenessDataObject CfgInvAddrInUseCtr = new AwarenessDataObject() { Header = Net_ErrCtrs_IPv4_CfgInvAddrInUseCtr_RowHeader };
            SetSymbolInformation(Net_ErrCtrs_IPv4_CfgInvAddrInUseCtr_Symbol, ref CfgInvAddrInUseCtr, false, Net_ErrCtrs_IPv4_CfgInvAddrInUseCtr_SymbolAdded);
            IP_Errs_DataSource.Add(CfgInvAddrInUseCtr);

            AwarenessDataObject CfgAddrStateCtr = new AwarenessDataObject() { Header = Net_ErrCtrs_IPv4_CfgAddrStateCtr_RowHeader };
            SetSymbolInformation(Net_ErrCtrs_IPv4_CfgAddrStateCtr_Symbol, ref CfgAddrStateCtr, false, Net_ErrCtrs_IPv4_CfgAddrStateCtr_SymbolAdded);
            IP_Errs_DataSource.Add(CfgAddrStateCtr);

            AwarenessDataObject CfgAddrNotFoundCtr = new AwarenessDataObject() { Header = Net_ErrCtrs_IPv4_CfgAddrNotFoundCtr_RowHeader };
            SetSymbolInformation(Net_ErrCtrs_IPv4_CfgAddrNotFoundCtr_Symbol, ref CfgAddrNotFoundCtr, false, Net_ErrCtrs_IPv4_CfgAddrNotFoundCtr_SymbolAdded);
            IP_Errs_DataSource.Add(CfgAddrNotFoundCtr);

            AwarenessDataObject CfgAddrTblSizeCtr = new AwarenessDataObject() { Header = Net_ErrCtrs_IPv4_CfgAddrTblSizeCtr_RowHeader };
            SetSymbolInformation(Net_ErrCtrs_IPv4_CfgAddrTblSizeCtr_Symbol, ref CfgAddrTblSizeCtr, false, Net_ErrCtrs_IPv4_CfgAddrTblSizeCtr_SymbolAdded);
            IP_Errs_DataSource.Add(CfgAddrTblSizeCtr);

            AwarenessDataObject CfgAddrTblEmptyCtr = new AwarenessDataObject() { Header = Net_ErrCtrs_IPv4_CfgAddrTblEmptyCtr_RowHeader };
            SetSymbolInformation(Net_ErrCtrs_IPv4_CfgAddrTblEmptyCtr_Symbol, ref CfgAddrTblEmptyCtr, false, Net_ErrCtrs_IPv4_CfgAddrTblEmptyCtr_SymbolAdded);
            IP_Errs_DataSource.Add(CfgAddrTblEmptyCtr);

            AwarenessDataObject CfgAddrTblFullCtr = new AwarenessDataObject() { Header = Net_ErrCtrs_IPv4_CfgAddrTblFullCtr_RowHeader };
            SetSymbolInformation(Net_ErrCtrs_IPv4_CfgAddrTblFullCtr_Symbol, ref CfgAddrTblFullCtr, false, Net_ErrCtrs_IPv4_CfgAddrTblFullCtr_SymbolAdded);
            IP_Errs_DataSource.Add(CfgAddrTblFullCtr);

            // Receive-error rows begin here. The protocol-counter row is placed among them, after
            // invalid fragmentation.
            AwarenessDataObject RxInvVerCtr = new AwarenessDataObject() { Header = Net_ErrCtrs_IPv4_RxInvVerCtr_RowHeader };
            SetSymbolInformation(Net_ErrCtrs_IPv4_RxInvVerCtr_Symbol, ref RxInvVerCtr, false, Net_ErrCtrs_IPv4_RxInvVerCtr_SymbolAdded);
            IP_Errs_DataSource.Add(RxInvVerCtr);

            AwarenessDataObject RxInvLenCtr = new AwarenessDataObject() { Header = Net_ErrCtrs_IPv4_RxInvLenCtr_RowHeader };
            SetSymbolInformation(Net_ErrCtrs_IPv4_RxInvLenCtr_Symbol, ref RxInvLenCtr, false, Net_ErrCtrs_IPv4_RxInvLenCtr_SymbolAdded);
            IP_Errs_DataSource.Add(RxInvLenCtr);

            AwarenessDataObject RxInvTotLenCtr = new AwarenessDataObject() { Header = Net_ErrCtrs_IPv4_RxInvTotLenCtr_RowHeader };
            SetSymbolInformation(Net_ErrCtrs_IPv4_RxInvTotLenCtr_Symbol, ref RxInvTotLenCtr, false, Net_ErrCtrs_IPv4_RxInvTotLenCtr_SymbolAdded);
            IP_Errs_DataSource.Add(RxInvTotLenCtr);

            AwarenessDataObject RxInvFlagsCtr = new AwarenessDataObject() { Header = Net_ErrCtrs_IPv4_RxInvFlagsCtr_RowHeader };
            SetSymbolInformation(Net_ErrCtrs_IPv4_RxInvFlagsCtr_Symbol, ref RxInvFlagsCtr, false, Net_ErrCtrs_IPv4_RxInvFlagsCtr_SymbolAdded);
            IP_Errs_DataSource.Add(RxInvFlagsCtr);

            AwarenessDataObject RxInvFragCtr = new AwarenessDataObject() { Header = Net_ErrCtrs_IPv4_RxInvFragCtr_RowHeader };
            SetSymbolInformation(Net_ErrCtrs_IPv4_RxInvFragCtr_Symbol, ref RxInvFragCtr, false, Net_ErrCtrs_IPv4_RxInvFragCtr_SymbolAdded);
            IP_Errs_DataSource.Add(RxInvFragCtr);

            // Its path comes from whichever name InitSymbols resolved, so readings for either name
            // land in this one row.
            AwarenessDataObject ErrRxHdrProtocolCtr = new AwarenessDataObject() { Header = Net_ErrCtrs_NetIP_ErrRxHdrProtocolCtr_RowHeader };
            SetSymbolInformation(Net_ErrCtrs_NetIP_ErrRxHdrProtocolCtr_Symbol, ref ErrRxHdrProtocolCtr, false, Net_ErrCtrs_NetIP_ErrRxHdrProtocolCtr_SymbolAdded);
            IP_Errs_DataSource.Add(ErrRxHdrProtocolCtr);

            AwarenessDataObject RxInvChkSumCtr = new AwarenessDataObject() { Header = Net_ErrCtrs_IPv4_RxInvChkSumCtr_RowHeader };
            SetSymbolInformation(Net_ErrCtrs_IPv4_RxInvChkSumCtr_Symbol, ref RxInvChkSumCtr, false, Net_ErrCtrs_IPv4_RxInvChkSumCtr_SymbolAdded);
            IP_Errs_DataSource.Add(RxInvChkSumCtr);

            AwarenessDataObject RxInvAddrSrcCtr = new AwarenessDataObject() { Header = Net_ErrCtrs_IPv4_RxInvAddrSrcCtr_RowHeader };
            SetSymbolInformation(Net_ErrCtrs_IPv4_RxInvAddrSrcCtr_Symbol, ref RxInvAddrSrcCtr, false, Net_ErrCtrs_IPv4_RxInvAddrSrcCtr_SymbolAdded);
            IP_Errs_DataSource.Add(RxInvAddrSrcCtr);

            AwarenessDataObject RxInvOptsCtr = new AwarenessDataObject() { Header = Net_ErrCtrs_IPv4_RxInvOptsCtr_RowHeader };
            SetSymbolInformation(Net_ErrCtrs_IPv4_RxInvOptsCtr_Symbol, ref RxInvOptsCtr, false, Net_ErrCtrs_IPv4_RxInvOptsCtr_SymbolAdded);
            IP_Errs_DataSource.Add(RxInvOptsCtr);

            AwarenessDataObject RxOptsBufNoneAvailCtr = new AwarenessDataObject() { Header = Net_ErrCtrs_IPv4_RxOptsBufNoneAvailCtr_RowHeader };
            SetSymbolInformation(Net_ErrCtrs_IPv4_RxOptsBufNoneAvailCtr_Symbol, ref RxOptsBufNoneAvailCtr, false, Net_ErrCtrs_IPv4_RxOptsBufNoneAvailCtr_SymbolAdded);
            IP_Errs_DataSource.Add(RxOptsBufNoneAvailCtr);

            AwarenessDataObject RxOptsBufWrCtr = new AwarenessDataObject() { Header = Net_ErrCtrs_IPv4_RxOptsBufWrCtr_RowHeader };
            SetSymbolInformation(Net_ErrCtrs_IPv4_RxOptsBufWrCtr_Symbol, ref RxOptsBufWrCtr, false, Net_ErrCtrs_IPv4_RxOptsBufWrCtr_SymbolAdded);
            IP_Errs_DataSource.Add(RxOptsBufWrCtr);

            AwarenessDataObject RxDestCtr = new AwarenessDataObject() { Header = Net_ErrCtrs_IPv4_RxDestCtr_RowHeader };
            SetSymbolInformation(Net_ErrCtrs_IPv4_RxDestCtr_Symbol, ref RxDestCtr, false, Net_ErrCtrs_IPv4_RxDestCtr_SymbolAdded);
            IP_Errs_DataSource.Add(RxDestCtr);

            AwarenessDataObject RxDestBcastCtr = new AwarenessDataObject() { Header = Net_ErrCtrs_IPv4_RxDestBcastCtr_RowHeader };
            SetSymbolInformation(Net_ErrCtrs_IPv4_RxDestBcastCtr_Symbol, ref RxDestBcastCtr, false, Net_ErrCtrs_IPv4_RxDestBcastCtr_SymbolAdded);
            IP_Errs_DataSource.Add(RxDestBcastCtr);

            AwarenessDataObject RxFragSizeCtr = new AwarenessDataObject() { Header = Net_ErrCtrs_IPv4_RxFragSizeCtr_RowHeader };
            SetSymbolInformation(Net_ErrCtrs_IPv4_RxFragSizeCtr_Symbol, ref RxFragSizeCtr, false, Net_ErrCtrs_IPv4_RxFragSizeCtr_SymbolAdded);
            IP_Errs_DataSource.Add(RxFragSizeCtr);

            AwarenessDataObject RxFragDisCtr = new AwarenessDataObject() { Header = Net_ErrCtrs_IPv4_RxFragDisCtr_RowHeader };
            SetSymbolInformation(Net_ErrCtrs_IPv4_RxFragDisCtr_Symbol, ref RxFragDisCtr, false, Net_ErrCtrs_IPv4_RxFragDisCtr_SymbolAdded);
            IP_Errs_DataSource.Add(RxFragDisCtr);

            AwarenessDataObject RxFragDgramDisCtr = new AwarenessDataObject() { Header = Net_ErrCtrs_IPv4_RxFragDgramDisCtr_RowHeader };
            SetSymbolInformation(Net_ErrCtrs_IPv4_RxFragDgramDisCtr_Symbol, ref RxFragDgramDisCtr, false, Net_ErrCtrs_IPv4_RxFragDgramDisCtr_SymbolAdded);
            IP_Errs_DataSource.Add(RxFragDgramDisCtr);

            AwarenessDataObject RxFragDgramTimeoutCtr = new AwarenessDataObject() { Header = Net_ErrCtrs_IPv4_RxFragDgramTimeoutCtr_RowHeader };
            SetSymbolInformation(Net_ErrCtrs_IPv4_RxFragDgramTimeoutCtr_Symbol, ref RxFragDgramTimeoutCtr, false, Net_ErrCtrs_IPv4_RxFragDgramTimeoutCtr_SymbolAdded);
            IP_Errs_DataSource.Add(RxFragDgramTimeoutCtr);

            AwarenessDataObject RxPktDisCtr = new AwarenessDataObject() { Header = Net_ErrCtrs_IPv4_RxPktDisCtr_RowHeader };
            SetSymbolInformation(Net_ErrCtrs_IPv4_RxPktDisCtr_Symbol, ref RxPktDisCtr, false, Net_ErrCtrs_IPv4_RxPktDisCtr_SymbolAdded);
            IP_Errs_DataSource.Add(RxPktDisCtr);

            // Transmit-error rows close the table.
            AwarenessDataObject TxInvProtocolCtr = new AwarenessDataObject() { Header = Net_ErrCtrs_IPv4_TxInvProtocolCtr_RowHeader };
            SetSymbolInformation(Net_ErrCtrs_IPv4_TxInvProtocolCtr_Symbol, ref TxInvProtocolCtr, false, Net_ErrCtrs_IPv4_TxInvProtocolCtr_SymbolAdded);
            IP_Errs_DataSource.Add(TxInvProtocolCtr);

            AwarenessDataObject TxInvOptTypeCtr = new AwarenessDataObject() { Header = Net_ErrCtrs_IPv4_TxInvOptTypeCtr_RowHeader };
            SetSymbolInformation(Net_ErrCtrs_IPv4_TxInvOptTypeCtr_Symbol, ref TxInvOptTypeCtr, false, Net_ErrCtrs_IPv4_TxInvOptTypeCtr_SymbolAdded);
            IP_Errs_DataSource.Add(TxInvOptTypeCtr);

            AwarenessDataObject TxInvDestCtr = new AwarenessDataObject() { Header = Net_ErrCtrs_IPv4_TxInvDestCtr_RowHeader };
            SetSymbolInformation(Net_ErrCtrs_IPv4_TxInvDestCtr_Symbol, ref TxInvDestCtr, false, Net_ErrCtrs_IPv4_TxInvDestCtr_SymbolAdded);
            IP_Errs_DataSource.Add(TxInvDestCtr);

            AwarenessDataObject TxPktDisCtr = new AwarenessDataObject() { Header = Net_ErrCtrs_IPv4_TxPktDisCtr_RowHeader };
            SetSymbolInformation(Net_ErrCtrs_IPv4_TxPktDisCtr_Symbol, ref TxPktDisCtr, false, Net_ErrCtrs_IPv4_TxPktDisCtr_SymbolAdded);
            // After this Add, IP_Errs_DataSource holds 31 rows when newOS_NetCode is false and 30
            // when it is true.
            IP_Errs_DataSource.Add(TxPktDisCtr);
            #endregion

        }

        /// <summary>
        /// This method is used  to set the view model's data sources
        /// REMARKS:
        /// An awareness data object is created and linked to a symbol
        /// </summary>
        private void SetSymbolInformation(ProbeSymbol symbol, ref AwarenessDataObject dataObject, bool styleEnabled, bool isSymbolAdded)
        {
            // A null symbol leaves SymbolName and SymbolPath unset, which happens for rows built
            // by InitView before the first Start. Such rows still receive the style and flag
            // values below.
            if (symbol != null)
            {
                dataObject.SymbolName = symbol.Name;
                // The path copied here is the only link between a row and the readings
                // PerformUpdate receives; a row without a path can match only a reading whose path
                // is also null.
                dataObject.SymbolPath = symbol.Path;
            }
            dataObject.IsStyleEnabled = styleEnabled;
            // Mirrors the CheckForFlags result. PerformUpdate carries it into every replacement
            // row.
            dataObject.IsSymbolOnDataSource = isSymbolAdded;
        }
        #endregion

        /// <summary>
        /// This method checks if the property exists - this is used for debugging purposes
        /// </summary>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        private void VerifyPropertyName(string propertyName)
        {
            // Verify that the property name exists
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                // Reached when TypeDescriptor.GetProperties finds no property of this instance
                // under the given name. Because of the Conditional attribute, calls to this method
                // are compiled only into builds that define DEBUG.
                string msg = "Invalid property name: " + propertyName;

                // With ThrowOnInvalidPropertyName at its default of false, an unknown name passes
                // without an exception.
                if (this.ThrowOnInvalidPropertyName)
                    throw new Exception(msg);
            }
        }

        #region Update Screen
        /// <summary>
        /// This method is used when an update from the device is received in the communications interface
        /// The method will find the correct data object and replace it
        /// </summary>
        private void PerformUpdate(ControlUpdate update)
        {
            AwarenessDataObject foundDataObject;
            ObservableCollection<AwarenessDataObject> originalDataSource;

            // Rows are located by symbol path, not by name. The out parameter returns the
            // collection holding the row, or null when no row matches.
            foundDataObject = FindDataObject(update.Symbol.Path, out originalDataSource);
            // A new object is built instead of editing the found one. Assigning it to the
            // collection slot raises an ObservableCollection Replace notification, which is how
            // the bound view learns of the new value.
            AwarenessDataObject newDataObject = new AwarenessDataObject();
            if (foundDataObject != null)
            {
                // Every field except the values is copied from the found row, so header, symbol
                // link, style and flag survive the replacement.
                newDataObject.IsSymbolOnDataSource = foundDataObject.IsSymbolOnDataSource;
                // DataObjectValue takes the text formatted in Update. FormattedValue below is that
                // same value passed again through the string formatter.
                newDataObject.DataObjectValue = update.FormattedValue;
                newDataObject.DataObjectAuxValue = foundDataObject.DataObjectAuxValue;
                newDataObject.Header = foundDataObject.Header;
                newDataObject.SymbolId = foundDataObject.SymbolId;
                newDataObject.SymbolName = foundDataObject.SymbolName;
                newDataObject.SymbolPath = foundDataObject.SymbolPath;
                newDataObject.IsStyleEnabled = foundDataObject.IsStyleEnabled;
                newDataObject.FormattedValue = Definitions.GetFormattedValue(Format.String, update.FormattedValue);
                // IndexOf locates the found row in the collection FindDataObject returned, so the
                // replacement lands at the same position and the table order is unchanged.
                int dataObjectIndex = originalDataSource.IndexOf(foundDataObject);
                // Replacement happens only when the new text differs from the stored value, both
                // compared as strings. Example: a counter shown as "12" and read again as "12"
                // leaves the row untouched, while a reading of "13" swaps in the new object.
                if (!update.FormattedValue.ToString().Equals(foundDataObject.DataObjectValue.ToString()) )
                {
                    originalDataSource[dataObjectIndex] = newDataObject;
                }              
            }
        }

        /// <summary>
        /// This method is to find the correct awareness data object that must be updated
        /// </summary>
        private AwarenessDataObject FindDataObject(string path, out ObservableCollection<AwarenessDataObject> dataSource)
        {
            AwarenessDataObject searchDataObject;
            // Starts as null, so when no row matches the caller gets null for both the row and the
            // collection.
            dataSource = null;

            // Searches receive rows, then transmit rows, then error rows, and stops at the first
            // match. A path present in more than one collection would only ever update the first.
            // string.Equals treats two nulls as equal.
            searchDataObject = IP_Rx_DataSource.FirstOrDefault(dataObject => string.Equals(dataObject.SymbolPath, path));
            if (searchDataObject == null)
            {
                searchDataObject = IP_Tx_DataSource.FirstOrDefault(dataObject => string.Equals(dataObject.SymbolPath, path));
                if (searchDataObject == null)
                {
                    searchDataObject = IP_Errs_DataSource.FirstOrDefault(dataObject => string.Equals(dataObject.SymbolPath, path));
                    if (searchDataObject != null)
                    {
                        dataSource = IP_Errs_DataSource;
                    }
                }
                else {
                    dataSource = IP_Tx_DataSource;
                }
            }
            else
            {
                dataSource = IP_Rx_DataSource;
            }
            // The caller uses dataSource only when the returned row is not null, which is exactly
            // when dataSource has been set.
            return searchDataObject;
        }
        #endregion

        #region Add Symbols
        /// <summary>
        /// This method adds symbols to the Symbol Supervisor so that requesting and updates from the
        /// target are always uniform
        /// </summary>
        private void AddExpressionsToDataSupervisor()
        {
            // Iterates AddedSymbols in the order CheckForFlags filled it. If every address was
            // "N/A", the list is empty, nothing is sent, and the screen keeps header-only rows.
            foreach (ProbeSymbol symbol in AddedSymbols)
            {
                // Each symbol is registered under SymbolsGroup, which is AwarenessModel.ScreenId
                // followed by "_IP"; for example, a ScreenId of "Main" gives the group "Main_IP".
                // This view model is passed along with each symbol, and the task type is
                // TargetTaskType.TaskType.Read. The remaining arguments are the same for every
                // symbol.
                SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(symbol, this, SymbolsGroup,
                                                                      TargetTaskType.TaskType.Read, 0, null, false, false, true);
            }
        }


        #endregion
    }
}
