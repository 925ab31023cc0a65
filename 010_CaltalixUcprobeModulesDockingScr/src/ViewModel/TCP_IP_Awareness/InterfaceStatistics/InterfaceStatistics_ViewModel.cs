/*
 * Feeds a per-interface network statistics screen with values read from target memory through
 * probe symbols. Init picks the view by license flag. InitView then resolves table and counter
 * symbols by path, ignores any whose hex address is "N/A", creates one InterfaceRow per element of
 * the Net_StatCtrs.IFs.IF array and records the byte layout of each table. Start queues the
 * resolved symbols for reading. Each ControlUpdate then reaches Update, is routed by symbol path,
 * cut per element and per field, and stored on the matching row. Reset writes zeros to the maxima
 * gathered during setup.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using Caltalix.Ucprobe.Common;
using Caltalix.Ucprobe.Common.Definitions;
using Caltalix.Ucprobe.Common.Settings.Application;
using Caltalix.Ucprobe.Infrastructure.License;
using static Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Infrastructure.Model;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.View.Screen;
using Caltalix.Ucprobe.Modules.Docking.Screens.View.TCP_IP_Awareness.InterfaceStatistics;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.OS2.KA.Common;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using static Caltalix.Ucprobe.Symbols.Common.Definition.SymbolsDefinitions;
using System.ComponentModel;

#endregion

namespace Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.TCP_IP_Awareness.InterfaceStatistics
{
     /// <summary>
     /// The awareness screen drives this control through several interfaces. Init and
     /// OnChangedFilepaths build state, Start and Stop run it, Update consumes read results and
     /// Reset clears maxima. Rows is the collection the view binds to, and every table update
     /// writes into Rows by array index, so row order must match element order in the target
     /// arrays.
     /// </summary>
     public class InterfaceStatistics_ViewModel : CustomControl, IAwarenessScreenPart, INotifyPropertyChanged, IUpdate,
                                                  IRunnableScreen,
                                                  ITCPAwarenessScreenPart, IKernelAwarenessScreenPart
     {
          #region Constants

          /// <summary>
          /// Checked in Init against the licensed TCP awareness feature flags. The outcome decides
          /// the argument the view constructor receives.
          /// </summary>
          private const LicenseDefinitions.TCP_AW_Features ProductAwareness = LicenseDefinitions.TCP_AW_Features.uC_TCP_InterfaceStatistics;

          /// <summary>
          /// Returned unchanged by TcpIpAwarenessPart.
          /// </summary>
          private const TCP_IP_Awareness_Part CurrentAwarenessPart = TCP_IP_Awareness_Part.P5;

          #region Naming Constants

          /// <summary>
          /// Appended to the screen id to form SymbolsGroup, and also the tail of the prefix
          /// returned by GetObjectPrefix.
          /// </summary>
          private const string AwarenessPart_PostFix = "_Interface_Statistics";

          /// <summary>
          /// Concatenated at compile time to "TCP_AWARENESS_Interface_Statistics".
          /// </summary>
          private const string AwarenessPart_PreFix = "TCP_AWARENESS" + AwarenessPart_PostFix;

          /// <summary>
          /// Compared with ProbeSymbol.MemoryAddressInHex. A symbol whose hex address text equals
          /// this marker is treated as unresolved: it is not added for reading, not reset and not
          /// used to build rows.
          /// </summary>
          private const string MemoryAddressZero = "N/A";

          #endregion Naming Constants

          #region Symbol Name Constants

          /// <summary>
          /// Each path is used twice: to look the symbol up in InitSymbols, and to route each
          /// ControlUpdate by update.Symbol.Path in UpdateTables. A change here must still equal
          /// the path the resolved symbol reports, or its updates fall to the default branch.
          /// </summary>
          private const string Net_StatCtrs_IFs_IF_Name = @"Net_StatCtrs.IFs.IF";

          private const string Net_ErrCtrs_IFs_IF_Name = @"Net_ErrCtrs.IFs.IF";

          private const string NetIPv4_IF_CfgTbl_Name = @"NetIPv4_IF_CfgTbl";

          private const string NetIF_Tbl_Name = @"NetIF_Tbl";

          private const string NetBuf_PoolsTbl_Name = @"NetBuf_PoolsTbl";

          #region Stat structure names

          /// <summary>
          /// These names are matched exactly against OS2_KA_Symbol_Offset.SymbolName entries built
          /// from the stat element's members. A name with no matching entry is skipped silently
          /// when rows are updated.
          /// </summary>
          private const string RxNbrOctets_Name = @"RxNbrOctets";

          private const string RxNbrOctetsPrev_Name = @"RxNbrOctetsPrev";

          private const string RxNbrOctetsPerSec_Name = @"RxNbrOctetsPerSec";

          private const string RxNbrOctetsPerSecMax_Name = @"RxNbrOctetsPerSecMax";

          private const string RxNbrPktCtr_Name = @"RxNbrPktCtr";

          private const string RxNbrPktCtrPerSec_Name = @"RxNbrPktCtrPerSec";

          private const string RxNbrPktCtrPerSecMax_Name = @"RxNbrPktCtrPerSecMax";

          private const string RxNbrPktCtrProcessed_Name = @"RxNbrPktCtrProcessed";

          private const string RxNbrPktCtrProcessedPrev_Name = @"RxNbrPktCtrProcessedPrev";

          private const string TxNbrOctets_Name = @"TxNbrOctets";

          private const string TxNbrOctetsPrev_Name = @"TxNbrOctetsPrev";

          private const string TxNbrOctetsPerSec_Name = @"TxNbrOctetsPerSec";

          private const string TxNbrOctetsPerSecMax_Name = @"TxNbrOctetsPerSecMax";

          private const string TxNbrPktCtr_Name = @"TxNbrPktCtr";

          private const string TxNbrPktCtrPerSec_Name = @"TxNbrPktCtrPerSec";

          private const string TxNbrPktCtrPerSecMax_Name = @"TxNbrPktCtrPerSecMax";

          private const string TxNbrPktCtrProcessed_Name = @"TxNbrPktCtrProcessed";

          private const string TxNbrPktCtrProcessedPrev_Name = @"TxNbrPktCtrProcessedPrev";

          /// <summary>
          /// Grouped with the stat names, but it is placed in the error counter list and so is
          /// searched for in the Net_ErrCtrs.IFs.IF element layout, not in the stat layout.
          /// </summary>
          private const string BufLostCtr_Name = @"BufLostCtr";

          #endregion Stat structure names

          #region Error structure names

          /// <summary>
          /// Matched against members of one Net_ErrCtrs.IFs.IF element.
          /// </summary>
          private const string RxInvProtocolCtr_Name = @"RxInvProtocolCtr";

          private const string RxInvBufIxCtr_Name = @"RxInvBufIxCtr";

          private const string RxPktDisCtr_Name = @"RxPktDisCtr";

          private const string TxInvProtocolCtr_Name = @"TxInvProtocolCtr";

          private const string TxInvBufIxCtr_Name = @"TxInvBufIxCtr";

          private const string TxPktDisCtr_Name = @"TxPktDisCtr";

          #endregion Error structure names

          #region NetIPv4_IF_CfgTbl structure names

          /// <summary>
          /// AddrsTbl is found as a member of NetIPv4_IF_CfgTbl. The five names that follow are
          /// matched against AddrsTbl's own members, whose offsets are measured from AddrsTbl's
          /// address rather than from the configuration entry.
          /// </summary>
          private const string AddrsTbl_Name = @"AddrsTbl";

          private const string AddrHost_Name = @"AddrHost";

          private const string AddrHostSubnetMask_Name = @"AddrHostSubnetMask";

          private const string AddrHostSubnetMaskHost_Name = @"AddrHostSubnetMaskHost";

          private const string AddrHostSubnetNet_Name = @"AddrHostSubnetNet";

          private const string AddrDfltGateway_Name = @"AddrDfltGateway";

          #endregion NetIPv4_IF_CfgTbl structure names

          #region NetIF_Tbl structure names

          /// <summary>
          /// The only two members read from each NetIF_Tbl element.
          /// </summary>
          private const string Type_Name = @"Type";

          private const string Link_Name = @"Link";

          #endregion NetIF_Tbl structure names

          #region NetBuf_PoolsTbl structure names

          /// <summary>
          /// Matched with string.Contains against member names of each NetBuf_PoolsTbl element. The
          /// same constants serve as the StructureName keys that Update_NetBuf_PoolsTbl switches
          /// on.
          /// </summary>
          internal const string
               NetBuf_PoolsTbl_NetBufStatPool_Structure_Name = @"NetBufStatPool";

          internal const string NetBuf_PoolsTbl_RxBufLargeStatPool_Structure_Name = @"RxBufLargeStatPool";

          internal const string NetBuf_PoolsTbl_TxBufLargeStatPool_Structure_Name = @"TxBufLargeStatPool";

          internal const string NetBuf_PoolsTbl_TxBufSmallStatPool_Structure_Name = @"TxBufSmallStatPool";

          #endregion NetBuf_PoolsTbl structure names

          #region Error Counters

          /// <summary>
          /// Standalone counters looked up by path. Their updates match none of the five table
          /// paths in UpdateTables, so they reach the rows through Update_NetBuf_Errs.
          /// </summary>
          private const string Net_ErrCtrs_Buf_NoneAvailCtr_Name = @"Net_ErrCtrs.Buf.NoneAvailCtr";

          private const string Net_ErrCtrs_Buf_InvTypeCtr_Name = @"Net_ErrCtrs.Buf.InvTypeCtr";

          private const string Net_ErrCtrs_Buf_SizeCtr_Name = @"Net_ErrCtrs.Buf.SizeCtr";

          private const string Net_ErrCtrs_Buf_LenCtr_Name = @"Net_ErrCtrs.Buf.LenCtr";

          #endregion Error Counters

          #endregion Symbol Name Constants

          #endregion Constants

          #region Members

          #region Symbols Members

          /// <summary>
          /// Resolved again on every InitView. Besides being read, the stat table decides how many
          /// rows exist and where reset addresses lie.
          /// </summary>
          private ProbeSymbol Net_StatCtrs_IFs_IF_Symbol;

          private ProbeSymbol Net_ErrCtrs_IFs_IF_Symbol;

          private ProbeSymbol NetIPv4_IF_CfgTbl_Symbol;

          private ProbeSymbol NetIF_Tbl_Symbol;

          /// <summary>
          /// Once ConfigureNetBuf_PoolsTblSymbol has run, its StructureMembers hold one configured
          /// clone per array element instead of the element's own fields.
          /// </summary>
          private ProbeSymbol NetBuf_PoolsTbl_Symbol;

          private ProbeSymbol Net_ErrCtrs_Buf_NoneAvailCtr_Symbol;

          private ProbeSymbol Net_ErrCtrs_Buf_InvTypeCtr_Symbol;

          private ProbeSymbol Net_ErrCtrs_Buf_SizeCtr_Symbol;

          private ProbeSymbol Net_ErrCtrs_Buf_LenCtr_Symbol;

          #endregion Symbols Members

          #region Binding Members

          /// <summary>
          /// Replaced by a new collection on every InitView. Because Rows only exposes this field,
          /// bindings pick up the new instance through the Rows change notification.
          /// </summary>
          private ObservableCollection<InterfaceRow> _rows;

          #endregion Binding Members

          #region Other Members

          /// <summary>
          /// Symbols zeroed by Reset. These are the virtual symbols for the four per-second maxima
          /// of every stat element, plus relocated pool members whose path contains EntriesUsedMax.
          /// </summary>
          private List<ProbeSymbol> _symbolsToResetStats;

          /// <summary>
          /// Set by CheckForFlags to whether the matching buffer error symbol resolved, then copied
          /// onto every row together with the symbol.
          /// </summary>
          private bool Net_ErrCtrs_Buf_NoneAvailCtr_SymbolAdded;

          private bool Net_ErrCtrs_Buf_InvTypeCtr_SymbolAdded;

          private bool Net_ErrCtrs_Buf_SizeCtr_SymbolAdded;

          private bool Net_ErrCtrs_Buf_LenCtr_SymbolAdded;

          #endregion Other Members

          #endregion Members

          #region Init and Start

          /// <summary>
          /// RegisteredName comes from NamingService and is also what AwarenessPartId returns.
          /// </summary>
          public InterfaceStatistics_ViewModel()
          {
               RegisteredName = NamingService.Register(this);

               UpdateWhenVisible = true;
          }

          #endregion Init and Start

          #region Events

          #region PropertyChanged

          public event PropertyChangedEventHandler PropertyChanged;

          #endregion PropertyChanged

          #endregion Events

          #region Public Methods

          /// <summary>
          /// Forwards the change to each row. With no rows it does nothing.
          /// </summary>
          public void OnSelectedInterfaceChanged()
          {
               foreach (InterfaceRow row in Rows)
               {
                    row.OnSelectedInterfaceChanged();
               }
          }

          #endregion Public Methods

          #region Binding Properties

          /// <summary>
          /// Read-only. InitView swaps the backing collection instead of going through a setter.
          /// </summary>
          public ObservableCollection<InterfaceRow> Rows
          {
               get { return _rows; }
          }

          /// <summary>
          /// AddRows sets this to the second row, or to null when fewer than two rows exist.
          /// </summary>
          public InterfaceRow SelectedRow { get; set; }

          #endregion Binding Properties

          #region Interface Implementation

          #region IAwarenessScreenPart

          public UserControl AwarenessView { get; set; }

          /// <summary>
          /// Must be assigned before Init, because InitView looks up every symbol through it and
          /// SymbolsGroup reads its ScreenId.
          /// </summary>
          public IAwarenessScreen AwarenessModel { get; set; }

          public string AwarenessPartId
          {
               get { return RegisteredName; }
          }

          public bool IsEnabled { get; set; }

          public TCP_IP_Awareness_Part TcpIpAwarenessPart
          {
               get { return CurrentAwarenessPart; }
          }

          /// <summary>
          /// Always Part_0 for this class.
          /// </summary>
          public KernelAwarenessPart KernelAwarenessPart
          {
               get { return KernelAwarenessPart.Part_0; }
          }

          #endregion

          #region Awareness Object

          #region Addresses

          /// <summary>
          /// Each Offsets list holds, for one table, every member's name, size, type, pointer flag
          /// and byte offset from the start of one element. Each RelatedSymbols list names the
          /// members actually copied into rows. InitView recreates and refills both.
          /// </summary>
          private List<OS2_KA_Symbol_Offset> AwarenessObject_Offsets_StatCtrs_IFs_IF { get; set; }

          private List<string> AwarenessObject_RelatedSymbols_StatCtrs_IFs_IF { get; set; }

          private List<OS2_KA_Symbol_Offset> AwarenessObject_Offsets_ErrCtrs_IFs_IF { get; set; }

          private List<string> AwarenessObject_RelatedSymbols_ErrCtrs_IFs_IF { get; set; }

          private List<OS2_KA_Symbol_Offset> AwarenessObject_Offsets_NetIPv4_IF_CfgTbl
          {
               get;
               set;
          }

          private List<string> AwarenessObject_RelatedSymbols_NetIPv4_IF_CfgTbl { get; set; }

          /// <summary>
          /// Offsets here are relative to the AddrsTbl member, not to the configuration entry that
          /// contains it.
          /// </summary>
          private List<OS2_KA_Symbol_Offset> AwarenessObject_Offsets_AddrsTbl { get; set; }

          private List<string> AwarenessObject_RelatedSymbols_AddrsTbl { get; set; }

          private List<OS2_KA_Symbol_Offset> AwarenessObject_Offsets_NetIF_Tbl { get; set; }

          private List<string> AwarenessObject_RelatedSymbols_NetIF_Tbl { get; set; }

          /// <summary>
          /// Pool values reach the rows through each row's StructureOffsets, built in
          /// SetOffSetsOnRequiredSymbols, not through these two lists.
          /// </summary>
          private List<OS2_KA_Symbol_Offset> AwarenessObject_Offsets_NetBuf_PoolsTbl { get; set; }

          private List<string> AwarenessObject_RelatedSymbols_NetBuf_PoolsTbl { get; set; }



          #endregion Addresses

          /// <summary>
          /// Every resolved symbol, in the order it was found. AddExpressionsToDataSupervisor sends
          /// them in that same order.
          /// </summary>
          private List<ProbeSymbol> AddedSymbols { get; set; }

          #region Addresses

          /// <summary>
          /// Group used for reads and for Reset writes. For a ScreenId of "S1" it yields
          /// "S1_Interface_Statistics". It throws if AwarenessModel is still null.
          /// </summary>
          private string SymbolsGroup { get { return AwarenessModel.ScreenId + AwarenessPart_PostFix; } }

          #endregion Addresses

          #endregion Awareness Object

          #region CustomControl

          public override string GetObjectPrefix()
          {
               return AwarenessPart_PreFix;
          }

          /// <summary>
          /// Entry point for every read result. All routing happens in UpdateTables.
          /// </summary>
          public override void Update(ControlUpdate update)
          {
               UpdateTables(update);
          }

          #endregion CustomControl

          #region IRunnableScreen

          /// <summary>
          /// Queues every symbol found by the last InitView, then starts each row. Neither argument
          /// is used here.
          /// </summary>
          public void Start(CommunicationSettings settings, bool newOS_NetCode)
          {
               AddExpressionsToDataSupervisor();

               foreach (InterfaceRow row in Rows)
               {
                    row.Start();
               }
          }

          /// <summary>
          /// Stops each row. This method sends nothing to the dispatcher.
          /// </summary>
          public void Stop()
          {
               foreach (InterfaceRow row in Rows)
               {
                    row.Stop();
               }
          }

          public void ExecuteAutoFit()
          {
          }

          #endregion

          #region IDynamicAwarenessScreenPart

          /// <summary>
          /// Builds the view first, then the whole data model through InitView. Symbol lookup goes
          /// through AwarenessModel, so AwarenessModel must already be set.
          /// </summary>
          public void Init()
          {
               InterfaceStatistics_View view;

               // HasFlag is true only when every bit of ProductAwareness is set in the licensed
               // features. Both branches attach this instance as ViewModelReference and differ
               // only in the boolean passed to the view.
               if (!LicenseDefinitions.LicenseObjects.TCP_AW_FEATURES.HasFlag(ProductAwareness))
               {
                    view = new InterfaceStatistics_View(false)
                    {
                         ViewModelReference = this
                    };
               }
               else
               {
                    view = new InterfaceStatistics_View(true)
                    {
                         ViewModelReference = this
                    };
               }

               // The view is stored before InitView runs, so GetView can return it even if symbol
               // setup fails part way.
               AwarenessView = view;
               InitView();
          }

          /// <summary>
          /// Sends one write per collected reset symbol, in SymbolsGroup, each carrying the value
          /// 0. Symbols whose hex address is "N/A" are skipped. An empty list sends nothing.
          /// </summary>
          public void Reset()
          {
               if (_symbolsToResetStats.Any())
               {
                    foreach (ProbeSymbol symbol in _symbolsToResetStats)
                    {
                         if (symbol.MemoryAddressInHex.Equals(MemoryAddressZero)) continue;
                         // Payload bytes for the value 0, built from this symbol by
                         // Definitions.GetByteInformation.
                         byte[] freqData = Definitions.GetByteInformation(symbol, 0);
                         SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(symbol, this,
                              SymbolsGroup, TargetTaskType.TaskType.Write,
                              0, freqData, false, false, true);
                    }
               }
          }

          public UserControl GetView()
          {
               return AwarenessView;
          }

          #endregion IDynamicAwarenessScreenPart

          #region IAwarenessScreen

          /// <summary>
          /// A change of source files rebuilds all symbols, rows and offsets from scratch. Start is
          /// not called here, so the new symbols are not queued for reading until Start runs again.
          /// </summary>
          public void OnChangedFilepaths(
               SymbolBrowserGetChangedFilepathsCommandResponse command)
          {
               InitView();
          }

          public void Delete()
          {
          }

          #endregion IAwarenessScreen

          #region INotifyPropertyChanged Members

          /// <summary>
          /// The delegate is copied to a local before the null check. A handler removed on another
          /// thread between the check and the call therefore cannot cause a null invocation.
          /// </summary>
          public void OnPropertyChanged(string propertyName)
          {
               PropertyChangedEventHandler handler = PropertyChanged;
               if (handler != null)
               {
                    var e = new PropertyChangedEventArgs(propertyName);
                    handler(this, e);
               }
          }

          #endregion INotifyPropertyChanged Members

          /// <summary>
          /// Order matters here. The lists are recreated first, so a repeat call starts empty.
          /// InitSymbols must run before the offset passes, because it resolves the symbols they
          /// read and builds the rows. ConfigureStatCtrs_Symbol needs both the StatCtrs offsets and
          /// the StatCtrs name list, so it comes after both.
          /// </summary>
          private void InitView()
          {
               AddedSymbols = new List<ProbeSymbol>();

               _rows = new ObservableCollection<InterfaceRow>();

               _symbolsToResetStats = new List<ProbeSymbol>();

               AwarenessObject_Offsets_StatCtrs_IFs_IF = new List<OS2_KA_Symbol_Offset>();

               AwarenessObject_RelatedSymbols_StatCtrs_IFs_IF = new List<string>();

               AwarenessObject_Offsets_ErrCtrs_IFs_IF = new List<OS2_KA_Symbol_Offset>();

               AwarenessObject_RelatedSymbols_ErrCtrs_IFs_IF = new List<string>();

               AwarenessObject_Offsets_NetIPv4_IF_CfgTbl = new List<OS2_KA_Symbol_Offset>();

               AwarenessObject_RelatedSymbols_NetIPv4_IF_CfgTbl = new List<string>();               

               AwarenessObject_Offsets_AddrsTbl = new List<OS2_KA_Symbol_Offset>();

               AwarenessObject_RelatedSymbols_AddrsTbl = new List<string>(); 

               AwarenessObject_Offsets_NetIF_Tbl = new List<OS2_KA_Symbol_Offset>();

               AwarenessObject_RelatedSymbols_NetIF_Tbl = new List<string>();

               AwarenessObject_Offsets_NetBuf_PoolsTbl = new List<OS2_KA_Symbol_Offset>();

               AwarenessObject_RelatedSymbols_NetBuf_PoolsTbl = new List<string>();

               // Also builds the rows, configures the pool table and hands the buffer error
               // counters to the rows, all before any offset list is filled.
               InitSymbols();

               InitAwarenessRelatedSymbolsOffsets_StatCtrs();

               InitAwarenessRelatedSymbolsList_StatCtrs();

               ConfigureStatCtrs_Symbol();

               InitAwarenessRelatedSymbolsOffsets_ErrCtrs();

               InitAwarenessRelatedSymbolsList_ErrCtrs();

               InitAwarenessRelatedSymbolsOffsets_NetIPv4_IF_CfgTbl();

               InitAwarenessRelatedSymbolsList_NetIPv4_IF_CfgTbl();

               InitAwarenessRelatedSymbolsOffsets_AddrsTbl();

               InitAwarenessRelatedSymbolsList_AddrsTbl();

               InitAwarenessRelatedSymbolsOffsets_NetIF_Tbl();

               InitAwarenessRelatedSymbolsList_NetIF_Tbl();

               InitAwarenessRelatedSymbolsOffsets_NetBuf_PoolsTbl();

               InitAwarenessRelatedSymbolsList_NetBuf_PoolsTbl();

               // Bindings learn here that Rows now refers to a new collection.
               OnPropertyChanged("Rows");
          }

          /// <summary>
          /// Rows come only from the stat table. The table must be resolved, be a struct and an
          /// array, and have a positive total length. In every other case Rows stays empty,
          /// UpdateTables ignores all updates and the pool table is never configured.
          /// </summary>
          private void InitRows()
          {
               if (!Net_StatCtrs_IFs_IF_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
               {
                    if (Net_StatCtrs_IFs_IF_Symbol.IsStruct && Net_StatCtrs_IFs_IF_Symbol.IsArray)
                    {
                         var count = Net_StatCtrs_IFs_IF_Symbol.GetArrayTotalLength();
                         if (count > 0)
                         {
                              AddRows(count);
                         }
                    }
               }
          }

          /// <summary>
          /// Clears first, so the row count always equals the latest length. Index runs from 0 to
          /// count−1, matching the array positions every Update_* method uses.
          /// </summary>
          private void AddRows(int count)
          {
               _rows.Clear();
               for (int i = 0; i < count; i++)
               {
                    _rows.Add(new InterfaceRow
                    {
                         Index = i
                    });
               }

               try
               {
                    // Index 1 picks the second interface. With a single row the indexer throws
                    // ArgumentOutOfRangeException, which is caught so SelectedRow becomes null.
                    // With three rows, SelectedRow is the row whose Index is 1.
                    SelectedRow = _rows[1];
               }
               catch (Exception)
               {
                    SelectedRow = null;
               }
               // Raised after the selection is set, so the view sees the full set of rows and then
               // the chosen one.
               OnPropertyChanged("Rows");
               OnPropertyChanged("SelectedRow");
          }

          #region StatCtrs Init

          /// <summary>
          /// Builds the stat element's member layout. Members are loaded first, then each offset is
          /// taken as member address minus table address, which gives offsets within element 0. For
          /// example, a table at 0x1000 with RxNbrOctets at 0x1008 gives offset 8, which every
          /// element reuses within its own slice.
          /// </summary>
          private void InitAwarenessRelatedSymbolsOffsets_StatCtrs()
          {
               ProbeSymbol probeSymbol = Net_StatCtrs_IFs_IF_Symbol;

               // Both the load command and the member list may be null. With no members, the next
               // block adds nothing and later updates of this table copy no fields.
               if (probeSymbol.Load_Symbol_Properties_Command != null && probeSymbol.StructureMembers != null)
               {
                    foreach (var member in probeSymbol.StructureMembers)
                    {
                         // Runs the symbol's load command on each member with a depth two below
                         // the member's own. Offsets are read only after this loop, so they see
                         // the loaded member data.
                         probeSymbol.Load_Symbol_Properties_Command(member, false, true, member.Depth + 2);
                    }
               }

               if (probeSymbol.StructureMembers != null && probeSymbol.StructureMembers.Any())
               {
                    uint baseAddress = probeSymbol.MemoryAddress;

                    foreach (var member in probeSymbol.StructureMembers)
                    {
                         // Unsigned subtraction. This is a valid in-element offset because the
                         // table address is element 0's address.
                         uint offset = member.MemoryAddress - baseAddress;
                         string name = member.Name;
                         int size = member.SizeInBytes;
                         string dataType = member.DataType;
                         bool Ispointer = member.IsPointer;

                         AwarenessObject_Offsets_StatCtrs_IFs_IF.Add(new OS2_KA_Symbol_Offset
                         {
                              Offset = offset,
                              SymbolName = name,
                              SymbolSize = size,
                              SymbolType = dataType,
                              IsPointer = Ispointer
                         });
                    }
               }
          }

          #endregion StatCtrs Init

          #region ErrCtrs Init

          /// <summary>
          /// Same layout pass as the stat table, applied to one error counter element.
          /// </summary>
          private void InitAwarenessRelatedSymbolsOffsets_ErrCtrs()
          {
               ProbeSymbol probeSymbol = Net_ErrCtrs_IFs_IF_Symbol;

               if (probeSymbol.Load_Symbol_Properties_Command != null && probeSymbol.StructureMembers != null)
               {
                    foreach (var member in probeSymbol.StructureMembers)
                    {
                         probeSymbol.Load_Symbol_Properties_Command(member, false, true, member.Depth + 2);
                    }
               }

               if (probeSymbol.StructureMembers != null && probeSymbol.StructureMembers.Any())
               {
                    uint baseAddress = probeSymbol.MemoryAddress;

                    foreach (var member in probeSymbol.StructureMembers)
                    {
                         uint offset = member.MemoryAddress - baseAddress;
                         string name = member.Name;
                         int size = member.SizeInBytes;
                         string dataType = member.DataType;
                         bool Ispointer = member.IsPointer;

                         AwarenessObject_Offsets_ErrCtrs_IFs_IF.Add(new OS2_KA_Symbol_Offset
                         {
                              Offset = offset,
                              SymbolName = name,
                              SymbolSize = size,
                              SymbolType = dataType,
                              IsPointer = Ispointer
                         });
                    }
               }
          }

          #endregion ErrCtrs Init

          #region NetIPv4_IF_CfgTbl Initialization

          /// <summary>
          /// Records the top-level members of one configuration entry. Only AddrsTbl among them is
          /// used later, as a byte block cut out and handed to Update_AddrsTbl_Members.
          /// </summary>
          private void InitAwarenessRelatedSymbolsOffsets_NetIPv4_IF_CfgTbl()
          {
               ProbeSymbol probeSymbol = NetIPv4_IF_CfgTbl_Symbol;

               if (probeSymbol.Load_Symbol_Properties_Command != null && probeSymbol.StructureMembers != null)
               {
                    foreach (var member in probeSymbol.StructureMembers)
                    {
                         probeSymbol.Load_Symbol_Properties_Command(member, false, true, member.Depth + 2);
                    }
               }

               if (probeSymbol.StructureMembers != null && probeSymbol.StructureMembers.Any())
               {
                    uint baseAddress = probeSymbol.MemoryAddress;

                    foreach (var member in probeSymbol.StructureMembers)
                    {
                         uint offset = member.MemoryAddress - baseAddress;
                         string name = member.Name;
                         int size = member.SizeInBytes;
                         string dataType = member.DataType;
                         bool Ispointer = member.IsPointer;

                         AwarenessObject_Offsets_NetIPv4_IF_CfgTbl.Add(new OS2_KA_Symbol_Offset
                         {
                              Offset = offset,
                              SymbolName = name,
                              SymbolSize = size,
                              SymbolType = dataType,
                              IsPointer = Ispointer
                         });
                    }
               }
          }
          #endregion NetIPv4_IF_CfgTbl Initialization

          #region NetIF_Tbl Init

          /// <summary>
          /// Layout pass for the interface table. Only Type and Link are read from it later.
          /// </summary>
          private void InitAwarenessRelatedSymbolsOffsets_NetIF_Tbl()
          {
               ProbeSymbol probeSymbol = NetIF_Tbl_Symbol;

               if (probeSymbol.Load_Symbol_Properties_Command != null && probeSymbol.StructureMembers != null)
               {
                    foreach (var member in probeSymbol.StructureMembers)
                    {
                         probeSymbol.Load_Symbol_Properties_Command(member, false, true, member.Depth + 2);
                    }
               }

               if (probeSymbol.StructureMembers != null && probeSymbol.StructureMembers.Any())
               {
                    uint baseAddress = probeSymbol.MemoryAddress;

                    foreach (var member in probeSymbol.StructureMembers)
                    {
                         uint offset = member.MemoryAddress - baseAddress;
                         string name = member.Name;
                         int size = member.SizeInBytes;
                         string dataType = member.DataType;
                         bool Ispointer = member.IsPointer;

                         AwarenessObject_Offsets_NetIF_Tbl.Add(new OS2_KA_Symbol_Offset
                         {
                              Offset = offset,
                              SymbolName = name,
                              SymbolSize = size,
                              SymbolType = dataType,
                              IsPointer = Ispointer
                         });
                    }
               }
          }

          #endregion NetIF_Tbl Init

          #region AddrsTbl Init
          /// <summary>
          /// Works from the configuration table symbol, not from a separate AddrsTbl symbol. It
          /// runs the load command again, then for the member named exactly AddrsTbl records each
          /// sub-member's offset from AddrsTbl itself. For example, AddrsTbl at 0x2010 with
          /// AddrHostSubnetMask at 0x2014 gives offset 4.
          /// </summary>
          private void InitAwarenessRelatedSymbolsOffsets_AddrsTbl()
          {
               ProbeSymbol probeSymbol = NetIPv4_IF_CfgTbl_Symbol;

               if (probeSymbol.Load_Symbol_Properties_Command != null && probeSymbol.StructureMembers != null)
               {
                    foreach (var member in probeSymbol.StructureMembers)
                    {
                         probeSymbol.Load_Symbol_Properties_Command(member, false, true, member.Depth + 2);
                    }
               }

               if (probeSymbol.StructureMembers != null && probeSymbol.StructureMembers.Any())
               {
                    foreach (var member in probeSymbol.StructureMembers)
                    {
                         if (member.Name.Equals(AddrsTbl_Name) && member.StructureMembers != null && member.StructureMembers.Any())
                         {
                              // Base for this nested layout is AddrsTbl's own address, so the
                              // offsets fit the AddrsTbl bytes cut out in
                              // UpdateRow_NetIPv4_IF_CfgTbl.
                              var baseAddress = member.MemoryAddress;

                              foreach (var subMember in member.StructureMembers)
                              {
                                   uint offset = subMember.MemoryAddress - baseAddress;
                                   string name = subMember.Name;
                                   int size = subMember.SizeInBytes;
                                   string dataType = subMember.DataType;
                                   bool Ispointer = subMember.IsPointer;

                                   AwarenessObject_Offsets_AddrsTbl.Add(new OS2_KA_Symbol_Offset
                                   {
                                        Offset = offset,
                                        SymbolName = name,
                                        SymbolSize = size,
                                        SymbolType = dataType,
                                        IsPointer = Ispointer
                                   });
                              }
                         }

                    }
               }
          }
          #endregion AddrsTbl Init

          #region NetBuf_PoolsTbl Init

          /// <summary>
          /// Layout pass for the pool table. When InitSymbols configured that table, its members
          /// are already the per-element clones, so each entry here describes one whole element and
          /// its offset from the table start.
          /// </summary>
          private void InitAwarenessRelatedSymbolsOffsets_NetBuf_PoolsTbl()
          {
               ProbeSymbol probeSymbol = NetBuf_PoolsTbl_Symbol;

               if (probeSymbol.Load_Symbol_Properties_Command != null && probeSymbol.StructureMembers != null)
               {
                    foreach (var member in probeSymbol.StructureMembers)
                    {
                         probeSymbol.Load_Symbol_Properties_Command(member, false, true, member.Depth + 2);
                    }
               }

               if (probeSymbol.StructureMembers != null && probeSymbol.StructureMembers.Any())
               {
                    uint baseAddress = probeSymbol.MemoryAddress;

                    foreach (var member in probeSymbol.StructureMembers)
                    {
                         uint offset = member.MemoryAddress - baseAddress;
                         string name = member.Name;
                         int size = member.SizeInBytes;
                         string dataType = member.DataType;
                         bool Ispointer = member.IsPointer;

                         AwarenessObject_Offsets_NetBuf_PoolsTbl.Add(new OS2_KA_Symbol_Offset
                         {
                              Offset = offset,
                              SymbolName = name,
                              SymbolSize = size,
                              SymbolType = dataType,
                              IsPointer = Ispointer
                         });
                    }
               }
          }
          #endregion NetBuf_PoolsTbl Init

          #region Related Symbols Lists
          #region StatCtrs Lists Init
          /// <summary>
          /// Fixes which stat members are copied into a row, and the order they are processed. The
          /// per-second names also trigger extra row calls, and the four per-second maxima are the
          /// ones ConfigureStatCtrs_Symbol turns into reset symbols.
          /// </summary>
          private void InitAwarenessRelatedSymbolsList_StatCtrs()
          {
               AwarenessObject_RelatedSymbols_StatCtrs_IFs_IF.Add(RxNbrOctets_Name);

               AwarenessObject_RelatedSymbols_StatCtrs_IFs_IF.Add(RxNbrOctetsPrev_Name);

               AwarenessObject_RelatedSymbols_StatCtrs_IFs_IF.Add(RxNbrOctetsPerSec_Name);

               AwarenessObject_RelatedSymbols_StatCtrs_IFs_IF.Add(RxNbrOctetsPerSecMax_Name);

               AwarenessObject_RelatedSymbols_StatCtrs_IFs_IF.Add(RxNbrPktCtr_Name);

               AwarenessObject_RelatedSymbols_StatCtrs_IFs_IF.Add(RxNbrPktCtrPerSec_Name);

               AwarenessObject_RelatedSymbols_StatCtrs_IFs_IF.Add(RxNbrPktCtrPerSecMax_Name);

               AwarenessObject_RelatedSymbols_StatCtrs_IFs_IF.Add(RxNbrPktCtrProcessed_Name);

               AwarenessObject_RelatedSymbols_StatCtrs_IFs_IF.Add(RxNbrPktCtrProcessedPrev_Name);

               AwarenessObject_RelatedSymbols_StatCtrs_IFs_IF.Add(TxNbrOctets_Name);

               AwarenessObject_RelatedSymbols_StatCtrs_IFs_IF.Add(TxNbrOctetsPrev_Name);

               AwarenessObject_RelatedSymbols_StatCtrs_IFs_IF.Add(TxNbrOctetsPerSec_Name);

               AwarenessObject_RelatedSymbols_StatCtrs_IFs_IF.Add(TxNbrOctetsPerSecMax_Name);

               AwarenessObject_RelatedSymbols_StatCtrs_IFs_IF.Add(TxNbrPktCtr_Name);

               AwarenessObject_RelatedSymbols_StatCtrs_IFs_IF.Add(TxNbrPktCtrPerSec_Name);

               AwarenessObject_RelatedSymbols_StatCtrs_IFs_IF.Add(TxNbrPktCtrPerSecMax_Name);

               AwarenessObject_RelatedSymbols_StatCtrs_IFs_IF.Add(TxNbrPktCtrProcessed_Name);

               AwarenessObject_RelatedSymbols_StatCtrs_IFs_IF.Add(TxNbrPktCtrProcessedPrev_Name);
          }
          #endregion StatCtrs Lists Init

          #region ErrCtrs Lists Init

          /// <summary>
          /// Error counters copied into each row. BufLostCtr is searched for in the error element
          /// layout.
          /// </summary>
          private void InitAwarenessRelatedSymbolsList_ErrCtrs()
          {
               AwarenessObject_RelatedSymbols_ErrCtrs_IFs_IF.Add(BufLostCtr_Name);

               AwarenessObject_RelatedSymbols_ErrCtrs_IFs_IF.Add(RxInvProtocolCtr_Name);

               AwarenessObject_RelatedSymbols_ErrCtrs_IFs_IF.Add(RxInvBufIxCtr_Name);

               AwarenessObject_RelatedSymbols_ErrCtrs_IFs_IF.Add(RxPktDisCtr_Name);

               AwarenessObject_RelatedSymbols_ErrCtrs_IFs_IF.Add(TxInvProtocolCtr_Name);

               AwarenessObject_RelatedSymbols_ErrCtrs_IFs_IF.Add(TxInvBufIxCtr_Name);

               AwarenessObject_RelatedSymbols_ErrCtrs_IFs_IF.Add(TxPktDisCtr_Name);
          }

          #endregion ErrCtrs Lists Init

          #region NetIPv4_IF_CfgTbl Init

          /// <summary>
          /// AddrsTbl is the only member taken from each configuration entry.
          /// </summary>
          private void InitAwarenessRelatedSymbolsList_NetIPv4_IF_CfgTbl()
          {
               AwarenessObject_RelatedSymbols_NetIPv4_IF_CfgTbl.Add(AddrsTbl_Name);
          }
          #endregion NetIPv4_IF_CfgTbl Init

          #region NetIPv4_IF_CfgTbl Init

          /// <summary>
          /// Names matched against AddrsTbl's sub-members in Update_AddrsTbl_Members.
          /// </summary>
          private void InitAwarenessRelatedSymbolsList_AddrsTbl()
          {
               AwarenessObject_RelatedSymbols_AddrsTbl.Add(AddrHost_Name);

               AwarenessObject_RelatedSymbols_AddrsTbl.Add(AddrHostSubnetMask_Name);

               AwarenessObject_RelatedSymbols_AddrsTbl.Add(AddrHostSubnetMaskHost_Name);

               AwarenessObject_RelatedSymbols_AddrsTbl.Add(AddrHostSubnetNet_Name);

               AwarenessObject_RelatedSymbols_AddrsTbl.Add(AddrDfltGateway_Name);
          }

          #endregion NetIPv4_IF_CfgTbl Init

          #region NetIF_Tbl Init
          private void InitAwarenessRelatedSymbolsList_NetIF_Tbl()
          {
               AwarenessObject_RelatedSymbols_NetIF_Tbl.Add(Type_Name);

               AwarenessObject_RelatedSymbols_NetIF_Tbl.Add(Link_Name);
          }
          #endregion NetIF_Tbl Init

          #region NetBuf_PoolsTbl Init
          /// <summary>
          /// The four pool structure names. Rows receive the same constants through
          /// StructureOffsets.
          /// </summary>
          private void InitAwarenessRelatedSymbolsList_NetBuf_PoolsTbl()
          {
               AwarenessObject_RelatedSymbols_NetBuf_PoolsTbl.Add(NetBuf_PoolsTbl_NetBufStatPool_Structure_Name);

               AwarenessObject_RelatedSymbols_NetBuf_PoolsTbl.Add(NetBuf_PoolsTbl_RxBufLargeStatPool_Structure_Name);

               AwarenessObject_RelatedSymbols_NetBuf_PoolsTbl.Add(NetBuf_PoolsTbl_TxBufLargeStatPool_Structure_Name);

               AwarenessObject_RelatedSymbols_NetBuf_PoolsTbl.Add(NetBuf_PoolsTbl_TxBufSmallStatPool_Structure_Name);
          }
          #endregion NetBuf_PoolsTbl Init

          #endregion Related Symbols Lists

          #region Configure Symbols to be reset 

          /// <summary>
          /// For every stat element and every listed name, computes the field's absolute address.
          /// It keeps only the four per-second maxima, each as a new virtual symbol with that
          /// address, size and type, copying processor, device and interface from the table symbol.
          /// For example, a table at 0x1000 with element size 0x40, index 2 and field offset 0x18
          /// gives 0x1098.
          /// </summary>
          private void ConfigureStatCtrs_Symbol()
          {
               var structureSize = Net_StatCtrs_IFs_IF_Symbol.SizeInBytes;

               for (var index = 0; index < Net_StatCtrs_IFs_IF_Symbol.GetArrayTotalLength(); index++)
               {
                    foreach (var relatedSymbol in AwarenessObject_RelatedSymbols_StatCtrs_IFs_IF)
                    {
                         var elementoffset = index*structureSize;
                         var prop =
                              AwarenessObject_Offsets_StatCtrs_IFs_IF.Find(s => s.SymbolName.Equals(relatedSymbol));
                         // A name missing from the layout, for instance when the table had no
                         // members, is skipped and gets no reset symbol.
                         if (prop == null) continue;
                         var offset = prop.Offset;
                         var size = prop.SymbolSize;
                         var type = prop.SymbolType;
                         var baseAddress = Net_StatCtrs_IFs_IF_Symbol.MemoryAddress + elementoffset + offset;

                         switch (relatedSymbol)
                         {
                              case TxNbrOctetsPerSecMax_Name:
                              case RxNbrOctetsPerSecMax_Name:
                              case TxNbrPktCtrPerSecMax_Name:
                              case RxNbrPktCtrPerSecMax_Name:
                                   // Format "X" gives upper-case hex with no prefix or padding, so
                                   // 0x1098 is passed as "1098".
                                   ProbeSymbol probeSymbol = new ProbeSymbol(size, baseAddress.ToString("X"),
                                      type, SymbolType.VIRTUAL, false)
                                   {
                                        Processor_Id = Net_StatCtrs_IFs_IF_Symbol.Processor_Id,
                                        Device_Id = Net_StatCtrs_IFs_IF_Symbol.Device_Id,
                                        SelectedInterface = Net_StatCtrs_IFs_IF_Symbol.SelectedInterface
                                   };

                                   _symbolsToResetStats.Add(probeSymbol);
                                   break;
                         }
                    }
               }
          }
          #endregion Configure Symbols to be reset 
          #endregion Init

          #region Init Symbols

          /// <summary>
          /// Resolves each table by path and adds it to AddedSymbols only when its address is not
          /// "N/A". The stat table comes first because InitRows reads it. The pool table is
          /// configured and added only when rows exist, since ConfigureNetBuf_PoolsTblSymbol writes
          /// into Rows by index.
          /// </summary>
          private void InitSymbols()
          {
               Net_StatCtrs_IFs_IF_Symbol = AwarenessModel.GetSymbolInformation(Net_StatCtrs_IFs_IF_Name);
               if (!Net_StatCtrs_IFs_IF_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
               {
                    AddedSymbols.Add(Net_StatCtrs_IFs_IF_Symbol);
                    InitRows();
               }

               Net_ErrCtrs_IFs_IF_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_IFs_IF_Name);
               if (!Net_ErrCtrs_IFs_IF_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
               {
                    AddedSymbols.Add(Net_ErrCtrs_IFs_IF_Symbol);
               }

               NetIPv4_IF_CfgTbl_Symbol = AwarenessModel.GetSymbolInformation(NetIPv4_IF_CfgTbl_Name);
               if (!NetIPv4_IF_CfgTbl_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
               {
                    AddedSymbols.Add(NetIPv4_IF_CfgTbl_Symbol);
               }

               NetIF_Tbl_Symbol = AwarenessModel.GetSymbolInformation(NetIF_Tbl_Name);
               if (!NetIF_Tbl_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
               {
                    AddedSymbols.Add(NetIF_Tbl_Symbol);
               }

               NetBuf_PoolsTbl_Symbol = AwarenessModel.GetSymbolInformation(NetBuf_PoolsTbl_Name);
               if (!NetBuf_PoolsTbl_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
               {
                    // With no rows, the pool table is neither configured nor read.
                    if (Rows.Any())
                    {
                         ConfigureNetBuf_PoolsTblSymbol();

                         AddedSymbols.Add(NetBuf_PoolsTbl_Symbol);
                    }
               }

               InitSymbols_BufErrors();
          }

          
          /// <summary>
          /// The four buffer error counters are always looked up. CheckForFlags decides whether
          /// each one is read.
          /// </summary>
          private void InitSymbols_BufErrors()
          {
               Net_ErrCtrs_Buf_NoneAvailCtr_Symbol =
                    AwarenessModel.GetSymbolInformation(Net_ErrCtrs_Buf_NoneAvailCtr_Name);

               Net_ErrCtrs_Buf_InvTypeCtr_Symbol =
                    AwarenessModel.GetSymbolInformation(Net_ErrCtrs_Buf_InvTypeCtr_Name);

               Net_ErrCtrs_Buf_SizeCtr_Symbol =
                    AwarenessModel.GetSymbolInformation(Net_ErrCtrs_Buf_SizeCtr_Name);

               Net_ErrCtrs_Buf_LenCtr_Symbol =
                    AwarenessModel.GetSymbolInformation(Net_ErrCtrs_Buf_LenCtr_Name);

               ConfigureRowsForBufferErrorsSymbols();
          }

          /// <summary>
          /// Every row receives the same four symbol references and resolve flags, then builds its
          /// buffer objects from them. CheckForFlags runs first so the flags are current. With no
          /// rows, only AddedSymbols changes.
          /// </summary>
          private void ConfigureRowsForBufferErrorsSymbols()
          {
               CheckForFlags();

               foreach (var row in Rows)
               {
                    row.Net_ErrCtrs_Buf_NoneAvailCtr_Symbol = Net_ErrCtrs_Buf_NoneAvailCtr_Symbol;

                    row.Net_ErrCtrs_Buf_NoneAvailCtr_SymbolAdded = Net_ErrCtrs_Buf_NoneAvailCtr_SymbolAdded;

                    row.Net_ErrCtrs_Buf_InvTypeCtr_Symbol = Net_ErrCtrs_Buf_InvTypeCtr_Symbol;

                    row.Net_ErrCtrs_Buf_InvTypeCtr_SymbolAdded = Net_ErrCtrs_Buf_InvTypeCtr_SymbolAdded;

                    row.Net_ErrCtrs_Buf_SizeCtr_Symbol = Net_ErrCtrs_Buf_SizeCtr_Symbol;

                    row.Net_ErrCtrs_Buf_SizeCtr_SymbolAdded = Net_ErrCtrs_Buf_SizeCtr_SymbolAdded;

                    row.Net_ErrCtrs_Buf_LenCtr_Symbol = Net_ErrCtrs_Buf_LenCtr_Symbol;

                    row.Net_ErrCtrs_Buf_LenCtr_SymbolAdded = Net_ErrCtrs_Buf_LenCtr_SymbolAdded;

                    // Runs after all eight assignments, so the row builds from the complete set of
                    // symbols and flags.
                    row.Init_Buffers_Objects();
               }
          }

          /// <summary>
          /// For each counter, a resolved symbol is added to AddedSymbols and its flag set to true.
          /// Otherwise the flag is set to false explicitly, so a value from an earlier InitView
          /// does not carry over.
          /// </summary>
          private void CheckForFlags()
          {
               if (!Net_ErrCtrs_Buf_NoneAvailCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
               {
                    AddedSymbols.Add(Net_ErrCtrs_Buf_NoneAvailCtr_Symbol);

                    Net_ErrCtrs_Buf_NoneAvailCtr_SymbolAdded = true;
               }
               else
               {
                    Net_ErrCtrs_Buf_NoneAvailCtr_SymbolAdded = false;
               }

               if (!Net_ErrCtrs_Buf_InvTypeCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
               {
                    AddedSymbols.Add(Net_ErrCtrs_Buf_InvTypeCtr_Symbol);

                    Net_ErrCtrs_Buf_InvTypeCtr_SymbolAdded = true;
               }
               else
               {
                    Net_ErrCtrs_Buf_InvTypeCtr_SymbolAdded = false;
               }

               if (!Net_ErrCtrs_Buf_SizeCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
               {
                    AddedSymbols.Add(Net_ErrCtrs_Buf_SizeCtr_Symbol);

                    Net_ErrCtrs_Buf_SizeCtr_SymbolAdded = true;
               }
               else
               {
                    Net_ErrCtrs_Buf_SizeCtr_SymbolAdded = false;
               }

               if (!Net_ErrCtrs_Buf_LenCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
               {
                    AddedSymbols.Add(Net_ErrCtrs_Buf_LenCtr_Symbol);

                    Net_ErrCtrs_Buf_LenCtr_SymbolAdded = true;
               }
               else
               {
                    Net_ErrCtrs_Buf_LenCtr_SymbolAdded = false;
               }
          }

          #endregion Init Symbols

          #region Verify Binding Prop

          #region Diagnostics

          /// <summary>
          /// Conditional("DEBUG") removes calls to this method from builds without the DEBUG
          /// symbol. It looks the name up among this object's component properties and throws only
          /// when ThrowOnInvalidPropertyName is true. Otherwise the message is built and discarded.
          /// </summary>
          [Conditional("DEBUG")]
          [DebuggerStepThrough]
          private void VerifyPropertyName(string propertyName)
          {
               if (TypeDescriptor.GetProperties(this)[propertyName] == null)
               {
                    string msg = "Invalid property name: " + propertyName;

                    if (ThrowOnInvalidPropertyName)
                         throw new Exception(msg);
               }
          }

          /// <summary>
          /// Auto-property that defaults to false.
          /// </summary>
          private bool ThrowOnInvalidPropertyName { get; set; }

          #endregion Diagnostics

          #endregion Verify Binding Prop

          #region Update Component

          /// <summary>
          /// Updates are ignored while Rows is empty. Routing uses the exact symbol path. Anything
          /// matching none of the five table paths, including the four buffer error counters, goes
          /// to the rows' buffer error handler.
          /// </summary>
          private void UpdateTables(ControlUpdate update)
          {
               if (Rows.Any())
               {
                    switch (update.Symbol.Path)
                    {
                         case Net_StatCtrs_IFs_IF_Name:

                              Update_StatTbl(update);

                              break;

                         case Net_ErrCtrs_IFs_IF_Name:

                              Update_ErrTbl(update);

                              break;

                         case NetIPv4_IF_CfgTbl_Name:

                              Update_NetIPv4_IF_CfgTbl(update);

                              break;

                         case NetIF_Tbl_Name:

                              Update_NetIF_Tbl(update);

                              break;

                         case NetBuf_PoolsTbl_Name:

                              Update_NetBuf_PoolsTbl(update);

                              break;

                         default:

                              Update_NetBuf_Errs(update);

                              break;
                    }
               }
          }

          /// <summary>
          /// The update value holds the whole stat array. For each element it copies SizeInBytes
          /// bytes starting at i times that size, treating SizeInBytes as one element's size. With
          /// 48-byte elements, element 2 is bytes 96 to 143. Array.Copy throws if update.Value is
          /// shorter than that span.
          /// </summary>
          private void Update_StatTbl(ControlUpdate update)
          {
               var structureSize = Net_StatCtrs_IFs_IF_Symbol.SizeInBytes;

               for (var i = 0; i < Net_StatCtrs_IFs_IF_Symbol.GetArrayTotalLength(); i++)
               {
                    // Rows was built from this same array's length, so each index has a row.
                    var currentRow = Rows[i];

                    var tcbStructure = new byte[structureSize];

                    var elementoffset = i * structureSize;

                    Array.Copy(update.Value, elementoffset, tcbStructure, 0, structureSize);

                    UpdateRow_Stat(currentRow, tcbStructure, i);
               }
          }

          /// <summary>
          /// Copies each listed field out of one element. It finds the field's layout entry, skips
          /// the field if the entry is missing or runs past the element, then copies the bytes and
          /// stores size, type and raw bytes on the row. For example, offset 8 and size 4 take
          /// bytes 8 to 11.
          /// </summary>
          private void UpdateRow_Stat(InterfaceRow currentRow, byte[] tcbStructure, int index)
          {
               // Index is rewritten on every update, keeping it equal to the element position.
               currentRow.Index = index;

               foreach (var relatedSymbol in AwarenessObject_RelatedSymbols_StatCtrs_IFs_IF)
               {
                    var prop = AwarenessObject_Offsets_StatCtrs_IFs_IF.Find(s => s.SymbolName.Equals(relatedSymbol));
                    if (prop == null) continue;
                    var offset = prop.Offset;
                    var size = prop.SymbolSize;
                    var type = prop.SymbolType;

                    // offset is uint and size is int, so the sum is evaluated as long and cannot
                    // wrap in this check.
                    if (offset + size > tcbStructure.Length)
                    {
                         continue;
                    }
                    var value = new byte[size];
                    Array.Copy(tcbStructure, offset, value, 0, size);

                    switch (relatedSymbol)
                    {
                         case RxNbrOctets_Name:
                              currentRow.RxNbrOctets_Size = prop.SymbolSize;
                              currentRow.RxNbrOctets_Type = prop.SymbolType;
                              currentRow.RxNbrOctets_Data = value;
                              break;
                         case RxNbrOctetsPrev_Name:
                              currentRow.RxNbrOctetsPrev_Size = prop.SymbolSize;
                              currentRow.RxNbrOctetsPrev_Type = prop.SymbolType;
                              currentRow.RxNbrOctetsPrev_Data = value;
                              break;
                         case RxNbrOctetsPerSec_Name:
                              currentRow.RxNbrOctetsPerSec_Size = prop.SymbolSize;
                              currentRow.RxNbrOctetsPerSec_Type = prop.SymbolType;
                              currentRow.RxNbrOctetsPerSec_Data = value;

                              // Per-second fields also go to a dedicated row method with size,
                              // type and bytes, in addition to the stored raw values.
                              currentRow.Update_Rx_Bytes_PerSec(size, type, value);
                              break;
                         case RxNbrOctetsPerSecMax_Name:
                              currentRow.RxNbrOctetsPerSecMax_Size = prop.SymbolSize;
                              currentRow.RxNbrOctetsPerSecMax_Type = prop.SymbolType;
                              currentRow.RxNbrOctetsPerSecMax_Data = value;

                              currentRow.Update_Rx_MaxBytes_PerSec(size, type, value);
                              break;
                         case RxNbrPktCtr_Name:
                              currentRow.RxNbrPktCtr_Size = prop.SymbolSize;
                              currentRow.RxNbrPktCtr_Type = prop.SymbolType;
                              currentRow.RxNbrPktCtr_Data = value;
                              break;
                         case RxNbrPktCtrPerSec_Name:
                              currentRow.RxNbrPktCtrPerSec_Size = prop.SymbolSize;
                              currentRow.RxNbrPktCtrPerSec_Type = prop.SymbolType;
                              currentRow.RxNbrPktCtrPerSec_Data = value;

                              currentRow.Update_Rx_Packets_PerSec(size, type, value);
                              break;
                         case RxNbrPktCtrPerSecMax_Name:
                              currentRow.RxNbrPktCtrPerSecMax_Size = prop.SymbolSize;
                              currentRow.RxNbrPktCtrPerSecMax_Type = prop.SymbolType;
                              currentRow.RxNbrPktCtrPerSecMax_Data = value;

                              currentRow.Update_Rx_MaxPackets_PerSec(size, type, value);
                              break;
                         case RxNbrPktCtrProcessed_Name:
                              currentRow.RxNbrPktCtrProcessed_Size = prop.SymbolSize;
                              currentRow.RxNbrPktCtrProcessed_Type = prop.SymbolType;
                              currentRow.RxNbrPktCtrProcessed_Data = value;
                              break;
                         case RxNbrPktCtrProcessedPrev_Name:
                              currentRow.RxNbrPktCtrProcessedPrev_Size = prop.SymbolSize;
                              currentRow.RxNbrPktCtrProcessedPrev_Type = prop.SymbolType;
                              currentRow.RxNbrPktCtrProcessedPrev_Data = value;
                              break;
                         case TxNbrOctets_Name:
                              currentRow.TxNbrOctets_Size = prop.SymbolSize;
                              currentRow.TxNbrOctets_Type = prop.SymbolType;
                              currentRow.TxNbrOctets_Data = value;
                              break;
                         case TxNbrOctetsPrev_Name:
                              currentRow.TxNbrOctetsPrev_Size = prop.SymbolSize;
                              currentRow.TxNbrOctetsPrev_Type = prop.SymbolType;
                              currentRow.TxNbrOctetsPrev_Data = value;
                              break;
                         case TxNbrOctetsPerSec_Name:
                              currentRow.TxNbrOctetsPerSec_Size = prop.SymbolSize;
                              currentRow.TxNbrOctetsPerSec_Type = prop.SymbolType;
                              currentRow.TxNbrOctetsPerSec_Data = value;

                              currentRow.Update_Tx_Bytes_PerSec(size, type, value);
                              break;
                         case TxNbrOctetsPerSecMax_Name:
                              currentRow.TxNbrOctetsPerSecMax_Size = prop.SymbolSize;
                              currentRow.TxNbrOctetsPerSecMax_Type = prop.SymbolType;
                              currentRow.TxNbrOctetsPerSecMax_Data = value;

                              currentRow.Update_Tx_MaxBytes_PerSec(size, type, value);
                              break;
                         case TxNbrPktCtr_Name:
                              currentRow.TxNbrPktCtr_Size = prop.SymbolSize;
                              currentRow.TxNbrPktCtr_Type = prop.SymbolType;
                              currentRow.TxNbrPktCtr_Data = value;
                              break;
                         case TxNbrPktCtrPerSec_Name:
                              currentRow.TxNbrPktCtrPerSec_Size = prop.SymbolSize;
                              currentRow.TxNbrPktCtrPerSec_Type = prop.SymbolType;
                              currentRow.TxNbrPktCtrPerSec_Data = value;

                              currentRow.Update_Tx_Packets_PerSec(size, type, value);
                              break;
                         case TxNbrPktCtrPerSecMax_Name:
                              currentRow.TxNbrPktCtrPerSecMax_Size = prop.SymbolSize;
                              currentRow.TxNbrPktCtrPerSecMax_Type = prop.SymbolType;
                              currentRow.TxNbrPktCtrPerSecMax_Data = value;

                              currentRow.Update_Tx_MaxPackets_PerSec(size, type, value);
                              break;
                         case TxNbrPktCtrProcessed_Name:
                              currentRow.TxNbrPktCtrProcessed_Size = prop.SymbolSize;
                              currentRow.TxNbrPktCtrProcessed_Type = prop.SymbolType;
                              currentRow.TxNbrPktCtrProcessed_Data = value;
                              break;
                         case TxNbrPktCtrProcessedPrev_Name:
                              currentRow.TxNbrPktCtrProcessedPrev_Size = prop.SymbolSize;
                              currentRow.TxNbrPktCtrProcessedPrev_Type = prop.SymbolType;
                              currentRow.TxNbrPktCtrProcessedPrev_Data = value;
                              break;
                    }
               }
          }

          /// <summary>
          /// Same slicing as the stat table, over the error array. Rows[i] requires this array to
          /// have no more elements than the stat array that set the row count.
          /// </summary>
          private void Update_ErrTbl(ControlUpdate update)
          {
               var structureSize = Net_ErrCtrs_IFs_IF_Symbol.SizeInBytes;

               for (var i = 0; i < Net_ErrCtrs_IFs_IF_Symbol.GetArrayTotalLength(); i++)
               {
                    var currentRow = Rows[i];

                    var tcbStructure = new byte[structureSize];

                    var elementoffset = i * structureSize;

                    Array.Copy(update.Value, elementoffset, tcbStructure, 0, structureSize);

                    UpdateRow_Err(currentRow, tcbStructure, i);
               }
          }

          /// <summary>
          /// Stores size, type and raw bytes for each error counter. Unlike the stat table, no
          /// extra row methods are called.
          /// </summary>
          private void UpdateRow_Err(InterfaceRow currentRow, byte[] tcbStructure, int index)
          {
               currentRow.Index = index;

               foreach (var relatedSymbol in AwarenessObject_RelatedSymbols_ErrCtrs_IFs_IF)
               {
                    var prop = AwarenessObject_Offsets_ErrCtrs_IFs_IF.Find(s => s.SymbolName.Equals(relatedSymbol));
                    if (prop == null) continue;
                    var offset = prop.Offset;
                    var size = prop.SymbolSize;
                    var type = prop.SymbolType;

                    if (offset + size > tcbStructure.Length)
                    {
                         continue;
                    }
                    var value = new byte[size];
                    Array.Copy(tcbStructure, offset, value, 0, size);

                    switch (relatedSymbol)
                    {
                         case BufLostCtr_Name:
                              currentRow.BufLostCtr_Size = prop.SymbolSize;
                              currentRow.BufLostCtr_Type = prop.SymbolType;
                              currentRow.BufLostCtr_Data = value;
                              break;

                         case RxInvProtocolCtr_Name:
                              currentRow.RxInvProtocolCtr_Size = prop.SymbolSize;
                              currentRow.RxInvProtocolCtr_Type = prop.SymbolType;
                              currentRow.RxInvProtocolCtr_Data = value;
                              break;

                         case RxInvBufIxCtr_Name:
                              currentRow.RxInvBufIxCtr_Size = prop.SymbolSize;
                              currentRow.RxInvBufIxCtr_Type = prop.SymbolType;
                              currentRow.RxInvBufIxCtr_Data = value;
                              break;

                         case RxPktDisCtr_Name:
                              currentRow.RxPktDisCtr_Size = prop.SymbolSize;
                              currentRow.RxPktDisCtr_Type = prop.SymbolType;
                              currentRow.RxPktDisCtr_Data = value;
                              break;

                         case TxInvProtocolCtr_Name:
                              currentRow.TxInvProtocolCtr_Size = prop.SymbolSize;
                              currentRow.TxInvProtocolCtr_Type = prop.SymbolType;
                              currentRow.TxInvProtocolCtr_Data = value;
                              break;

                         case TxInvBufIxCtr_Name:
                              currentRow.TxInvBufIxCtr_Size = prop.SymbolSize;
                              currentRow.TxInvBufIxCtr_Type = prop.SymbolType;
                              currentRow.TxInvBufIxCtr_Data = value;
                              break;

                         case TxPktDisCtr_Name:
                              currentRow.TxPktDisCtr_Size = prop.SymbolSize;
                              currentRow.TxPktDisCtr_Type = prop.SymbolType;
                              currentRow.TxPktDisCtr_Data = value;
                              break;
                    }
               }
          }

          /// <summary>
          /// Slices the configuration array per element and indexes Rows by the same position as
          /// the stat table, so Rows[i] must exist for each element.
          /// </summary>
          private void Update_NetIPv4_IF_CfgTbl(ControlUpdate update)
          {
               var structureSize = NetIPv4_IF_CfgTbl_Symbol.SizeInBytes;

               for (var i = 0; i < NetIPv4_IF_CfgTbl_Symbol.GetArrayTotalLength(); i++)
               {
                    var currentRow = Rows[i];

                    var tcbStructure = new byte[structureSize];

                    var elementoffset = i * structureSize;

                    Array.Copy(update.Value, elementoffset, tcbStructure, 0, structureSize);

                    UpdateRow_NetIPv4_IF_CfgTbl(currentRow, tcbStructure, i);
               }
          }

          /// <summary>
          /// Cuts the AddrsTbl bytes out of one configuration entry and passes them on. AddrsTbl is
          /// the only case the switch handles.
          /// </summary>
          private void UpdateRow_NetIPv4_IF_CfgTbl(InterfaceRow currentRow, byte[] tcbStructure, int index)
          {
               currentRow.Index = index;

               foreach (var relatedSymbol in AwarenessObject_RelatedSymbols_NetIPv4_IF_CfgTbl)
               {
                    var prop = AwarenessObject_Offsets_NetIPv4_IF_CfgTbl.Find(s => s.SymbolName.Equals(relatedSymbol));
                    if (prop == null) continue;
                    var offset = prop.Offset;
                    var size = prop.SymbolSize;

                    if (offset + size > tcbStructure.Length)
                    {
                         continue;
                    }
                    var value = new byte[size];
                    Array.Copy(tcbStructure, offset, value, 0, size);

                    switch (relatedSymbol)
                    {
                         case AddrsTbl_Name:

                              // value holds only the AddrsTbl bytes, which matches the
                              // AddrsTbl-relative offsets used inside.
                              Update_AddrsTbl_Members(currentRow, value);
                              
                              break;
                    }
               }
          }

          /// <summary>
          /// tcbStructure here is the AddrsTbl block, not a whole entry. For example, with AddrHost
          /// at offset 0 size 4 and AddrDfltGateway at offset 12 size 4, a 16-byte block yields
          /// bytes 0 to 3 and 12 to 15. A field reaching past the block's end is skipped.
          /// </summary>
          private void Update_AddrsTbl_Members(InterfaceRow currentRow, byte[] tcbStructure)
          {               

               foreach (var relatedSymbol in AwarenessObject_RelatedSymbols_AddrsTbl)
               {
                    var prop = AwarenessObject_Offsets_AddrsTbl.Find(s => s.SymbolName.Equals(relatedSymbol));
                    if (prop == null) continue;
                    var offset = prop.Offset;
                    var size = prop.SymbolSize;
                    var type = prop.SymbolType;

                    if (offset + size > tcbStructure.Length)
                    {
                         continue;
                    }
                    var value = new byte[size];
                    Array.Copy(tcbStructure, offset, value, 0, size);

                    switch (relatedSymbol)
                    {
                         case AddrHost_Name:
                              currentRow.AddrHost_Size = prop.SymbolSize;
                              currentRow.AddrHost_Type = prop.SymbolType;
                              currentRow.AddrHost_Data = value;                              

                              break;

                         case AddrHostSubnetMask_Name:
                              currentRow.AddrHostSubnetMask_Size = prop.SymbolSize;
                              currentRow.AddrHostSubnetMask_Type = prop.SymbolType;
                              currentRow.AddrHostSubnetMask_Data = value;                              

                              break;

                         case AddrHostSubnetMaskHost_Name:
                              currentRow.AddrHostSubnetMaskHost_Size = prop.SymbolSize;
                              currentRow.AddrHostSubnetMaskHost_Type = prop.SymbolType;
                              currentRow.AddrHostSubnetMaskHost_Data = value;                              

                              break;

                         case AddrHostSubnetNet_Name:
                              currentRow.AddrHostSubnetNet_Size = prop.SymbolSize;
                              currentRow.AddrHostSubnetNet_Type = prop.SymbolType;
                              currentRow.AddrHostSubnetNet_Data = value;                              

                              break;

                         case AddrDfltGateway_Name:
                              currentRow.AddrDfltGateway_Size = prop.SymbolSize;
                              currentRow.AddrDfltGateway_Type = prop.SymbolType;
                              currentRow.AddrDfltGateway_Data = value;                              

                              break;                        
                    }
               }
          }

          /// <summary>
          /// Slices the interface table per element in the same way. Rows[i] must exist for each
          /// element.
          /// </summary>
          private void Update_NetIF_Tbl(ControlUpdate update)
          {
               var structureSize = NetIF_Tbl_Symbol.SizeInBytes;

               for (var i = 0; i < NetIF_Tbl_Symbol.GetArrayTotalLength(); i++)
               {
                    var currentRow = Rows[i];

                    var tcbStructure = new byte[structureSize];

                    var elementoffset = i * structureSize;

                    Array.Copy(update.Value, elementoffset, tcbStructure, 0, structureSize);

                    UpdateRow_NetIF_Tbl(currentRow, tcbStructure, i);
               }
          }

          /// <summary>
          /// Stores size, type and raw bytes of the Type and Link fields only.
          /// </summary>
          private void UpdateRow_NetIF_Tbl(InterfaceRow currentRow, byte[] tcbStructure, int index)
          {
               currentRow.Index = index;

               foreach (var relatedSymbol in AwarenessObject_RelatedSymbols_NetIF_Tbl)
               {
                     var prop = AwarenessObject_Offsets_NetIF_Tbl.Find(s => s.SymbolName.Equals(relatedSymbol));
                    if (prop == null) continue;
                    var offset = prop.Offset;
                    var size = prop.SymbolSize;
                    var type = prop.SymbolType;

                    if (offset + size > tcbStructure.Length)
                    {
                         continue;
                    }
                    var value = new byte[size];
                    Array.Copy(tcbStructure, offset, value, 0, size);

                    switch (relatedSymbol)
                    {
                         case Type_Name:
                              currentRow.Type_Size = prop.SymbolSize;
                              currentRow.Type_Type = prop.SymbolType;
                              currentRow.Type_Data =value;
   
                              break;

                         case Link_Name:
                              currentRow.Link_Size = prop.SymbolSize;
                              currentRow.Link_Type = prop.SymbolType;
                              currentRow.Link_Data = value;
                                                       
                              break;
                    }
               }
          }

          /// <summary>
          /// Turns the pool table's member list into one clone of the table per array element.
          /// After loading members, it clones the table as a template and clears the original list.
          /// For each index it then clones the template, marks the clone as array element i, copies
          /// the struct and pointer flags, relocates nested addresses and adds it back. Row offsets
          /// are built only if any element was added.
          /// </summary>
          private void ConfigureNetBuf_PoolsTblSymbol()
          {
               if (NetBuf_PoolsTbl_Symbol.Load_Symbol_Properties_Command != null && NetBuf_PoolsTbl_Symbol.StructureMembers != null)
               {
                    foreach (var member in NetBuf_PoolsTbl_Symbol.StructureMembers)
                    {
                         NetBuf_PoolsTbl_Symbol.Load_Symbol_Properties_Command(member, false, true, member.Depth + 2);
                    }
               }

               // Read before the member list is cleared.
               var length = NetBuf_PoolsTbl_Symbol.GetArrayTotalLength();

               // The template is taken before Clear runs. Every element clone is made from this
               // template, not from the emptied original.
               var baseArraySymbol = NetBuf_PoolsTbl_Symbol.Clone() as ProbeSymbol;

               NetBuf_PoolsTbl_Symbol.StructureMembers.Clear();

               for (var i = 0; i < length; i++)
               {
                    var clonedBaseArraySymbol = baseArraySymbol.Clone() as ProbeSymbol;

                    if (clonedBaseArraySymbol != null)
                    {
                         // The index is passed as invariant-culture text, for example "3".
                         clonedBaseArraySymbol.SetArrayProperties(true, i.ToString(CultureInfo.InvariantCulture));

                         clonedBaseArraySymbol.IsStruct = NetBuf_PoolsTbl_Symbol.IsStruct;

                         clonedBaseArraySymbol.IsPointer = NetBuf_PoolsTbl_Symbol.IsPointer;

                         Definitions.SetDataStructureSymbolInSubSymbolsCollection(ref clonedBaseArraySymbol, baseArraySymbol);

                         ConfigureStructureMembers(clonedBaseArraySymbol, baseArraySymbol);

                         NetBuf_PoolsTbl_Symbol.StructureMembers.Add(clonedBaseArraySymbol);
                    }
               }

               // An array length of zero, or clones that failed the cast, leave the list empty,
               // and the rows then get no pool offsets.
               if (NetBuf_PoolsTbl_Symbol.StructureMembers.Any())
               {
                    SetOffSetsOnRequiredSymbols();
               }
          }

          /// <summary>
          /// Moves nested member addresses from the template's layout to this element's. For each
          /// non-pointer, non-array struct member, every sub-member gets element address plus its
          /// offset from the template. For example, template at 0x3000, sub-member at 0x3010 and
          /// element at 0x3060 give 0x3070. It then recurses with that struct member as the
          /// element.
          /// </summary>
          private void ConfigureStructureMembers(ProbeSymbol arrayElementSymbol, ProbeSymbol baseSymbol)
          {
               if(arrayElementSymbol.StructureMembers != null && arrayElementSymbol.StructureMembers.Any())
               {
                    foreach (var member in arrayElementSymbol.StructureMembers)
                    {
                         if (member.IsStruct && !member.IsPointer && !member.IsArray)
                         {
                              if (member.StructureMembers != null && member.StructureMembers.Any())
                              {
                                   foreach (var structMember in member.StructureMembers)
                                   {
                                        //calculate the offset, add to base address

                                        var memberOffset = structMember.MemoryAddress - baseSymbol.MemoryAddress;

                                        var newAddress = arrayElementSymbol.MemoryAddress + memberOffset;

                                        structMember.MemoryAddress = newAddress;

                                        // Substring match on the full path, so a member of that
                                        // name in any pool structure is collected for Reset.
                                        if (structMember.Path.Contains("EntriesUsedMax"))
                                        {
                                             _symbolsToResetStats.Add(structMember);
                                        }
                                   }
                              }

                              ConfigureStructureMembers(member, baseSymbol);
                         }
                    }
               }
          }

          /// <summary>
          /// Pairs pool element i with Rows[i], so Rows needs at least as many entries as the pool
          /// array. Each row gets a fresh offset list, its element symbol and the added flag. It
          /// then gets one Buffers_Symbols_Offsets per element member whose name contains a pool
          /// structure name. Members matching none are left out.
          /// </summary>
          private void SetOffSetsOnRequiredSymbols()
          {
               for (int i = 0; i < NetBuf_PoolsTbl_Symbol.StructureMembers.Count; i++)
               {
                    var symbol = NetBuf_PoolsTbl_Symbol.StructureMembers[i];

                    var currentRow = Rows[i];

                    currentRow.StructureOffsets =
                         new List<InterfaceStatistics_ViewModel.Buffers_Symbols_Offsets>();

                    currentRow.NetBuf_PoolsTbl_Symbol = symbol;

                    currentRow.NetBuf_PoolsTbl_SymbolAdded = true;

                    foreach (var member in symbol.StructureMembers)
                    {
                         var structure = new InterfaceStatistics_ViewModel.Buffers_Symbols_Offsets();

                         // Contains is used rather than equality. The four names do not contain
                         // one another, so the else-if order matters only for a member name
                         // holding two of them.
                         if (member.Name.Contains(NetBuf_PoolsTbl_NetBufStatPool_Structure_Name))
                         {
                              structure.StructureName = NetBuf_PoolsTbl_NetBufStatPool_Structure_Name;

                              structure.StructureMembersOffsets = ConfigureStructureOffsets(member);

                              currentRow.StructureOffsets.Add(structure);
                         }
                         else if (member.Name.Contains(NetBuf_PoolsTbl_RxBufLargeStatPool_Structure_Name))
                         {
                              structure.StructureName = NetBuf_PoolsTbl_RxBufLargeStatPool_Structure_Name;

                              structure.StructureMembersOffsets = ConfigureStructureOffsets(member);

                              currentRow.StructureOffsets.Add(structure);
                         }
                         else if (member.Name.Contains(NetBuf_PoolsTbl_TxBufLargeStatPool_Structure_Name))
                         {
                              structure.StructureName = NetBuf_PoolsTbl_TxBufLargeStatPool_Structure_Name;

                              structure.StructureMembersOffsets = ConfigureStructureOffsets(member);

                              currentRow.StructureOffsets.Add(structure);
                         }
                         else if (member.Name.Contains(NetBuf_PoolsTbl_TxBufSmallStatPool_Structure_Name))
                         {
                              structure.StructureName = NetBuf_PoolsTbl_TxBufSmallStatPool_Structure_Name;

                              structure.StructureMembersOffsets = ConfigureStructureOffsets(member);

                              currentRow.StructureOffsets.Add(structure);
                         }
                    }
               }
          }

          /// <summary>
          /// Offsets are measured from the whole table's address, not the element's, because the
          /// pool update value covers the whole table. For example, a table at 0x3000 with a
          /// relocated field at 0x3070 gives offset 0x70, read straight from update.Value. An empty
          /// list is returned when the structure has no members.
          /// </summary>
          private List<InterfaceStatistics_ViewModel.StructuredMemberProperties> ConfigureStructureOffsets(ProbeSymbol probeSymbol)
          {
               var result = new List<InterfaceStatistics_ViewModel.StructuredMemberProperties>();

               if (probeSymbol.StructureMembers != null && probeSymbol.StructureMembers.Any())
               {
                    foreach (var member in probeSymbol.StructureMembers)
                    {
                         var offset = member.MemoryAddress - NetBuf_PoolsTbl_Symbol.MemoryAddress;

                         result.Add(new InterfaceStatistics_ViewModel.StructuredMemberProperties
                         {
                              DataType = member.DataType,

                              Name = member.Name,

                              Offset = offset,

                              Size = member.SizeInBytes
                         });
                    }
               }

               return result;
          }

          /// <summary>
          /// Works in two passes per row. First every field of every pool structure is cut from the
          /// whole-table value at its stored offset and formatted into Value, skipping fields past
          /// the end. Then each structure is handed to the row, which sees all fields already
          /// refreshed. Rows without StructureOffsets are skipped.
          /// </summary>
          private void Update_NetBuf_PoolsTbl(ControlUpdate update)
          {
               foreach (var row in Rows)
               {
                     var structureOffsets = row.StructureOffsets;

                    if (structureOffsets != null)
                    {
                         foreach (var structure in structureOffsets)
                         {
                              foreach (var structuredMemberProperty in structure.StructureMembersOffsets)
                              {
                                   var size = structuredMemberProperty.Size;

                                   var type = structuredMemberProperty.DataType;

                                   var offset = structuredMemberProperty.Offset;

                                   if (offset + size > update.Value.Length)
                                   {
                                        continue;
                                   }

                                   var value = new byte[size];
                                   Array.Copy(update.Value, offset, value, 0, size);

                                   // Turns the raw bytes into a display value using the field's
                                   // type and size. The result overwrites the previous update's
                                   // value in place.
                                   structuredMemberProperty.Value = Definitions.GetFormattedValue((type), (size), value, false);

                              }
                         }

                         foreach (var structure in structureOffsets)
                         {
                              // All four cases make the same call. A StructureName outside the
                              // four constants is passed over.
                              switch (structure.StructureName)
                              {
                                   case NetBuf_PoolsTbl_NetBufStatPool_Structure_Name:

                                        row.Update_NetBufPools_Structure(structure);

                                        break;

                                   case NetBuf_PoolsTbl_RxBufLargeStatPool_Structure_Name:

                                        row.Update_NetBufPools_Structure(structure);

                                        break;

                                   case NetBuf_PoolsTbl_TxBufLargeStatPool_Structure_Name:

                                        row.Update_NetBufPools_Structure(structure);

                                        break;

                                   case NetBuf_PoolsTbl_TxBufSmallStatPool_Structure_Name:

                                        row.Update_NetBufPools_Structure(structure);

                                        break;

                              }
                         }
                    }
               }
          }

          /// <summary>
          /// Each row receives the full update and takes what it needs from it.
          /// </summary>
          private void Update_NetBuf_Errs(ControlUpdate update)
          {
               foreach (var row in Rows)
               {
                    row.OnUpdate_NetBuf_Errs(update);
               }
          }

         #endregion Update Component

          #region Adding Expressions

          /// <summary>
          /// Sends each resolved symbol for reading. The stat table and the pool table go to the
          /// group "AUX". Every other symbol goes to SymbolsGroup, the same group Reset writes to.
          /// </summary>
          private void AddExpressionsToDataSupervisor()
          {
               foreach (var symbol in AddedSymbols)
               {
                    if (symbol.Path.Equals(Net_StatCtrs_IFs_IF_Name) || symbol.Path.Equals(NetBuf_PoolsTbl_Name))
                    {
                        SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(symbol, this,
                            "AUX", TargetTaskType.TaskType.Read);
                    }
                    else
                    {
                        SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(symbol, this,
                            SymbolsGroup, TargetTaskType.TaskType.Read);
                    }
               }
          }

          #endregion Adding Expressions

          #region Nested Class

          /// <summary>
          /// One pool structure of one table element: its name and the offsets of its fields within
          /// the whole pool table value.
          /// </summary>
          [DebuggerDisplay("StructureName={StructureName}")]
          public class Buffers_Symbols_Offsets
          {
               public Buffers_Symbols_Offsets()
               {
                    // Defaults to an empty name and an empty list, so the members are never null
                    // before configuration fills them.
                    StructureName = string.Empty;

                    StructureMembersOffsets = new List<StructuredMemberProperties>();
               }

               internal string StructureName { get; set; }

               internal List<StructuredMemberProperties> StructureMembersOffsets { get; set; }
          }

          /// <summary>
          /// One field of a pool structure. Name, size and type come from the symbol, the offset
          /// points into the whole pool table, and Value is formatted on each update.
          /// </summary>
          [DebuggerDisplay("Name={Name}, Size={Size}, DataType={DataType}, Offset={Offset},Value={Value}")]
          internal class StructuredMemberProperties
          {
               internal string Name { get; set; }

               internal int Size { get; set; }

               internal string DataType { get; set; }

               internal uint Offset { get; set; }

               /// <summary>
               /// Null until the first pool update whose value covers this field.
               /// </summary>
               internal object Value { get; set; }
          }

          #endregion Nested Class
     }
}
