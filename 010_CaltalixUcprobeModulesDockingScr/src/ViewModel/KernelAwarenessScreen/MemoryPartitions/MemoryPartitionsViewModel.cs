/*
 * Shows the target's memory partitions as a table by walking a linked list kept in target memory.
 * Start resolves the list's head pointer and element layout, then asks for three values: the
 * partition count, which sizes the Rows collection, the element size, and the head pointer. Each
 * reply comes back through Update, which dispatches on the symbol name: the head pointer starts a
 * walk, each element is read as one block and split into members, and each name pointer triggers a
 * string read. The name reply fills the current row, advances the row index and requests the next
 * element, and a zero next pointer wraps the walk back to the head. Stop and Reset clear the
 * shared counters and flags so that a new Start begins from scratch.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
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
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.View.Screen;
using Caltalix.Ucprobe.Modules.Docking.Screens.Model.Common;
using Caltalix.Ucprobe.Modules.Docking.Screens.Model.KernelAwarenessScreen.Common;
using Caltalix.Ucprobe.Modules.Docking.Screens.View.KernelAwarenessScreen.MemoryPartitions;
using Caltalix.Ucprobe.Symbols.Common.Definition;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.KernelAwarenessScreen.MemoryPartitions
{
    /// <summary>
    /// Init must run before any count reply is handled, because Init creates the collection that
    /// AddRows clears and fills. AwarenessModel must be set before Start, since symbol lookups go
    /// through it.
    /// </summary>
    public sealed class MemoryPartitionsViewModel : CustomControl, IAwarenessScreenPart, INotifyPropertyChanged, IUpdate, IRunnableScreen, ITCPAwarenessScreenPart, IKernelAwarenessScreenPart
    {
        /// <summary>
        /// Backing list for Rows. Init creates it and AddRows refills it, with one entry per
        /// partition count.
        /// </summary>
        private ObservableCollection<MemoryPartitionRow> rows;

        //Target Structures
        private GenericTargetLinkedList _genericLinkedList;

        /// <summary>
        /// True only when the last Start found both required symbols, and Reset restarts only in
        /// that case.
        /// </summary>
        private bool isTasksReadyToStart;

        /// <summary>
        /// Names of required symbols that Start could not resolve. At most one is added: either the
        /// head pointer or the element structure.
        /// </summary>
        private List<string> _missingSymbols;

        /// <summary>
        /// Row that member values are written into, and its index in Rows. The index goes back to 0
        /// when a walk begins or wraps, and it advances once per name reply.
        /// </summary>
        private MemoryPartitionRow currentRow;
        private int currentRowIx;

        #region Awareness Symbol Names

        /// <summary>
        /// Shown instead of the symbol list when the head pointer symbol cannot be resolved.
        /// </summary>
        private const string LinkedListPtrErrMessage = "In order to display OS variables in this screen, set the macro OS_CFG_MEM_EN to 1 in your os_cfg.h file and rebuild the ELF file.";
        /// <summary>
        /// Passed as the count argument with every read request in this class.
        /// </summary>
        private const int SymbolSchedulingNumber = 1;
        private const string EventAggregatorRequesterId = "MemoryPartitionsViewModel";
        private const string AwarenessCount_SymbolName = "OSMemQty";
        private const string AwarenessStructureSize_SymbolName = "OSDbg_MemSize";
        private const string AwarenessLinkedListPointer = "OSMemDbgListPtr";
        private const string AwarenessGenericStructure_SymbolName = "OSDbg_Mem";
        /// <summary>
        /// Name given to the name-string read, so that Update can route its reply to the row
        /// writer.
        /// </summary>
        private const string ResolvedName_SymbolName = "ResolvedName";
        /// <summary>
        /// Number of bytes read at a partition's name pointer.
        /// </summary>
        private const int StringLengthDefaultNumChars = 32;
        /// <summary>
        /// Stored as the row's name size, separate from the 32 bytes that are read.
        /// </summary>
        private const int StringLengthDefaultNumBytes = 4;
        /// <summary>
        /// Name given to whole-element reads. Update routes replies with this name to
        /// UpdateReceivedTCB.
        /// </summary>
        private const string NextTCBRequestIdentifier = "NEXT_MEM";
        private const string NamePtr_SymbolName = "NamePtr";
        private const string BlkSize_SymbolName = "BlkSize";
        private const string NbrFree_SymbolName = "NbrFree";
        private const string NbrMax_SymbolName = "NbrMax";
        private const string DbgNextPtr_SymbolName = "DbgNextPtr";

        /// <summary>
        /// Last partition count read from the target.
        /// </summary>
        private int configuredRowsCount;
        /// <summary>
        /// False until the first count reply of a run builds the rows.
        /// </summary>
        private bool isRowsCountConfigured;
        /// <summary>
        /// Set when the count changes during a run. The walk then rebuilds the rows when it reaches
        /// the end of the list.
        /// </summary>
        private bool semCountChanged;

        /// <summary>
        /// These three flags gate element handling: element data is applied only after the count,
        /// the element size and the head pointer have each arrived in the current run.
        /// </summary>
        private bool AwarenessCount_SymbolName_Configured;
        private bool AwarenessStructureSize_SymbolName_Configured;
        private bool AwarenessLinkedListPointer_Configured;

        #endregion

        public MemoryPartitionsViewModel()
        {
            // The name returned here becomes the id reported by AwarenessPartId.
            RegisteredName = NamingService.Register(this);
            UpdateWhenVisible = true;
            // Before Init the view is normally unset, and in that case the cast in
            // HideMessageError yields null and nothing changes.
            HideMessageError();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public KernelAwarenessPart KernelAwarenessPart
        {
            get { return KernelAwarenessPart.MemoryPartitions; }
        }

        public TCP_IP_Awareness_Part TcpIpAwarenessPart
        {
            get { return TCP_IP_Awareness_Part.CreateFrame; }
        }

        public UserControl AwarenessView { get; set; }

        public string AwarenessPartId
        {
            get { return RegisteredName; }
        }

        public bool IsEnabled { get; set; }

        public IAwarenessScreen AwarenessModel { get; set; }

        public ObservableCollection<MemoryPartitionRow> Rows
        {
            get { return rows; }
        }

        private bool is_Running;


        private bool ThrowOnInvalidPropertyName { get; set; }

        private CommunicationSettings Settings { get; set; }

        /// <summary>
        /// Kept together with Settings so that Reset can call Start again with the same arguments.
        /// </summary>
        private bool New_OS_Code { get; set; }

        /// <summary>
        /// Executes autofit command
        /// </summary>
        /// <seealso cref="IAwarenessScreenPart" />
        public void ExecuteAutoFit()
        {
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        /// <seealso cref="IAwarenessScreenPart" />
        /// <seealso cref="IInstantiatable" />
        public void Init()
        {
            //Check License here. 
            if(!LicenseDefinitions.LicenseObjects.OS_III_KA_FEATURES.HasFlag(OS_III_KA_Features.uC_OSIII_MemoryPool))
            {
                //License does not have File System access.
                AwarenessView = new MemoryPartitionsView(false)
                {
                    ViewModelReference = this
                };
            }
            else
            {
                // The view gets true only when the license carries the memory pool feature;
                // otherwise it gets false.
                AwarenessView = new MemoryPartitionsView(true)
                {
                    ViewModelReference = this
                };
            }

            // Rows start empty. They are sized by the first count reply after Start.
            rows = new ObservableCollection<MemoryPartitionRow>();
            configuredRowsCount = 0;
            isRowsCountConfigured = false;
            is_Running = false;
        }

        /// <summary>
        /// Gets the view.
        /// </summary>
        /// <returns></returns>
        public UserControl GetView()
        {
            return AwarenessView;
        }

        public void OnChangedFilepaths(SymbolBrowserGetChangedFilepathsCommandResponse command)
        {

        }

        /// <summary>
        /// Updates the specified symbol.
        /// </summary>
        /// <param name="update">Control Update (Symbol and Value)</param>
        public override void Update(ControlUpdate update)
        {
            // Replies are ignored while the screen is stopped, including any that arrive after
            // Stop.
            if (is_Running)
            {
                // The count and size branches parse this formatted text with int.Parse, so for
                // those two symbols it must be a plain integer or the parse throws.
                update.FormattedValue = update.Symbol.DataType.GetFormattedValue(update.Symbol.SizeInBytes, update.Value);

                if (update.Symbol.Name.Equals(AwarenessCount_SymbolName))
                {
                    AwarenessCount_SymbolName_Configured = true;
                    if (!isRowsCountConfigured)
                    {
                        isRowsCountConfigured = true;
                        // First count of the run. For example, a count of 3 builds rows with
                        // ItemNum 0, 1 and 2 and makes row 0 the current row.
                        configuredRowsCount = int.Parse(update.FormattedValue.ToString());
                        AddRows(configuredRowsCount);
                        semCountChanged = false;
                    }
                    else
                    {
                        // Later counts only record the change. The rows are rebuilt when the walk
                        // reaches the end of the list.
                        int newRowsCount = int.Parse(update.FormattedValue.ToString());

                        if (newRowsCount != configuredRowsCount)
                        {
                            configuredRowsCount = newRowsCount;
                            semCountChanged = true;
                        }

                        // If the number of rows no longer matches the count, the whole run
                        // restarts. This reply then ends without polling the count again.
                        if (Rows.Count != newRowsCount)
                        {
                            Reset();
                            return;
                        }
                            
                    }
                    // Each count reply requests the next one, so the count keeps being read for
                    // the whole run.
                    AskForAwarenessFeatureCount();
                }
                else if (update.Symbol.Name.Equals(AwarenessStructureSize_SymbolName))
                {
                    // Element size in bytes, used as the read size of every element request.
                    _genericLinkedList.StructureSize = int.Parse(update.FormattedValue.ToString());
                    AwarenessStructureSize_SymbolName_Configured = true;
                }
                else if (update.Symbol.Name.Equals(AwarenessLinkedListPointer))
                {
                    AwarenessLinkedListPointer_Configured = true;
                    currentRowIx = 0;
                    // The first four bytes are read as a 32-bit address in host byte order. On a
                    // little-endian host, bytes 00 10 00 20 give 0x20001000.
                    _genericLinkedList.CurrentElementMemoryAddress = BitConverter.ToUInt32(update.Value, 0);
                    // The head pointer starts a new walk of the list: the row index goes back to 0
                    // and the first element's structure is requested from that address. A pointer
                    // that comes after this run's count but before the structure size is asked for
                    // again, since an element read with size 0 never comes back. Before the count,
                    // it is a reply left over from the run before a Reset and is not repeated.
                    if (AwarenessCount_SymbolName_Configured && !AwarenessStructureSize_SymbolName_Configured)
                        AskForInitialPointer();
                    else
                        AskForNextTCBTask(_genericLinkedList.CurrentElementMemoryAddress, update.Symbol.Device_Id, update.Symbol.Processor_Id);
                }
                else if (update.Symbol.Name.Equals(NextTCBRequestIdentifier))
                {
                    // Element replies are dropped until the count, the size and the head pointer
                    // have all arrived.
                    if (IsReadyToProcessLinkedList())
                        UpdateReceivedTCB(update.Value, update.Symbol.Device_Id, update.Symbol.Processor_Id);                    
                }
                else
                {
                    // Any other name, such as the ResolvedName string reply, goes straight to the
                    // row writer.
                    if (IsReadyToProcessLinkedList())
                        SetUpdateForStructureMembers(update, update.Symbol.Device_Id, update.Symbol.Processor_Id);                   
                }
            }
        }


        public override string GetObjectPrefix()
        {
            return EventAggregatorRequesterId;
        }

        /// <summary>
        /// Called when [property changed].
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        public void OnPropertyChanged(string propertyName)
        {
            // Copying the handler first means a subscriber removed between the check and the call
            // cannot cause a null call.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        /// <summary>
        /// Performs delete operations
        /// </summary>
        public void Delete()
        {
        }

        /// <summary>
        /// Restarts with the settings and flag from the last Start. Does nothing when that Start
        /// found symbols missing.
        /// </summary>
        public void Reset()
        {
            //Creates and clears the TCB list and starts to ask for all values again
            if (isTasksReadyToStart)
            {
                Stop();
                Start(Settings, New_OS_Code);
            }
        }

        public void Start(CommunicationSettings settings, bool newOS_NetCode)
        {
            New_OS_Code = newOS_NetCode;
            // The flags are cleared before any request goes out, so no reply in this run is judged
            // by the previous run's state.
            InitStructureFlags();
            Settings = settings;
            // A new list for each run, so no head pointer, size or element address carries over.
            _genericLinkedList = new GenericTargetLinkedList(Settings);
            _missingSymbols = new List<string>();
            InitSymbolsInGenericStructure();

            // Only the head pointer and the element structure decide this. A member symbol that
            // fails to resolve is skipped without any error.
            isTasksReadyToStart = !_missingSymbols.Any();

            if (isTasksReadyToStart)
            {
                is_Running = true;
                HideMessageError();
                // The three opening reads. The flags in Update decide what each reply may do,
                // depending on which of the others has already arrived.
                AskForAwarenessFeatureCount();
                AskForAwarenessStructureSize();
                AskForInitialPointer();
            }
            else
            {
                ShowMessageErrorForMissingSymbols(_missingSymbols);
            }
        }

        public void Stop()
        {
            // Clearing this first makes Update ignore replies from here on. The rows stay on
            // screen until the next count reply rebuilds them.
            is_Running = false;
            _genericLinkedList = new GenericTargetLinkedList(Settings);
            configuredRowsCount = 0;
            isRowsCountConfigured = false;
            semCountChanged = false;
            currentRowIx = 0;
            InitStructureFlags();
        }

        #region GenericLinkedList

        private void InitStructureFlags()
        {
            AwarenessCount_SymbolName_Configured = false;
            AwarenessStructureSize_SymbolName_Configured = false;
            AwarenessLinkedListPointer_Configured = false;
        }
    
        private bool IsReadyToProcessLinkedList()
        {
            return AwarenessCount_SymbolName_Configured &&
                AwarenessStructureSize_SymbolName_Configured &&
                AwarenessLinkedListPointer_Configured;
        }

        /// <summary>
        /// Resolves the head pointer, then the element structure, then each member as
        /// OSDbg_Mem.&lt;member&gt;. Only the first two are required; a member that does not
        /// resolve is left out of the list.
        /// </summary>
        private void InitSymbolsInGenericStructure()
        {
            // Read initial symbols.
            var pointerSymbol = AwarenessModel.GetSymbolInformation(AwarenessLinkedListPointer, true,false);

            if (pointerSymbol != null && pointerSymbol.IsValid)
            {
                _genericLinkedList.InitialPointerSymbolName = AwarenessLinkedListPointer;
                _genericLinkedList.InitialPointerSymbol = pointerSymbol;
                var baseSymbol = AwarenessModel.GetSymbolInformation(AwarenessGenericStructure_SymbolName, true, false);
                if (baseSymbol != null && baseSymbol.IsValid)
                {
                    _genericLinkedList.BaseSymbol = baseSymbol;
                    _genericLinkedList.BaseSymboName = AwarenessGenericStructure_SymbolName;
                    var symbol1 = AwarenessModel.GetSymbolInformation("OSDbg_Mem" + "." + BlkSize_SymbolName,  true,false);
                    if (symbol1 != null && symbol1.IsValid)
                        _genericLinkedList.AddSymbol(symbol1, BlkSize_SymbolName);

                    var symbol2 = AwarenessModel.GetSymbolInformation("OSDbg_Mem" + "." + NbrFree_SymbolName, true, false);
                    if (symbol2 != null && symbol2.IsValid)
                        _genericLinkedList.AddSymbol(symbol2, NbrFree_SymbolName);

                    var symbol3 = AwarenessModel.GetSymbolInformation("OSDbg_Mem" + "." + NbrMax_SymbolName, true,false);
                    if (symbol3 != null && symbol3.IsValid)
                        _genericLinkedList.AddSymbol(symbol3, NbrMax_SymbolName);

                    var symbol4 = AwarenessModel.GetSymbolInformation("OSDbg_Mem" + "." + NamePtr_SymbolName,  true, false);
                    if (symbol4 != null && symbol4.IsValid)
                        _genericLinkedList.AddSymbol(symbol4, NamePtr_SymbolName);

                    var nextPointerSymbol = AwarenessModel.GetSymbolInformation("OSDbg_Mem" + "." + DbgNextPtr_SymbolName, true,false);
                    if (nextPointerSymbol != null && nextPointerSymbol.IsValid)
                    {
                        // DbgNextPtr is marked as the next-element link and also added as a
                        // member, so that UpdateReceivedTCB sees it among the structure values.
                        _genericLinkedList.SymbolContainingNextElement = DbgNextPtr_SymbolName;
                        _genericLinkedList.AddSymbol(nextPointerSymbol, DbgNextPtr_SymbolName);
                    }
                }
                else
                {
                    _missingSymbols.Add(AwarenessGenericStructure_SymbolName);
                }
            }
            else
            {
                _missingSymbols.Add(AwarenessLinkedListPointer);
            }
        }

        /// <summary>
        /// Adds the rows based on a count.
        /// </summary>
        /// <param name="count">The count.</param>
        private void AddRows(int count)
        {
            // Clearing first means a new count replaces the rows rather than appending to them. A
            // count of 0 leaves no rows and no current row.
            rows.Clear();
            for (int i = 0; i < count; i++)
            {
                rows.Add(new MemoryPartitionRow() { ItemNum = i });
            }
            currentRow = rows.Any() ? rows.First() : null;
            OnPropertyChanged("Rows");
        }

        private void AskForInitialPointer()
        {
            SendSymbolsToDataSupervisor(_genericLinkedList.InitialPointerSymbol, SymbolSchedulingNumber, TargetTaskType.TaskType.ReadWithCounter);
        }

        //Routines to iterate through the linked list
        /// <summary>
        /// Asks for next TCB task.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        private void AskForNextTCBTask(uint memoryAddress, CCES_Device_Id deviceId, CCES_Processor_Id processorId)
        {
            // A zero address ends the walk. The rows are rebuilt if the count changed during the
            // pass, and the walk starts over from the head pointer, so the list is polled
            // continuously.
            if (memoryAddress == 0)
            {
                if (semCountChanged)
                {
                    AddRows(configuredRowsCount);
                    semCountChanged = false;
                }
                currentRowIx = 0;
                AskForInitialPointer();
            }
            else
            {
                //Update the value once for the entire structure
                var symbol = new ProbeSymbol(SymbolsDefinitions.SymbolType.OfflineMode)
                {
                    MemoryAddressInHex = memoryAddress.ToString("X"),
                    DataType = "os_mem",
                    SizeInBytes = _genericLinkedList.StructureSize,
                    Name = NextTCBRequestIdentifier,
                    IsStruct = true,
                    IsArray = false,
                    IsPointer = false,
                    Processor_Id = processorId,
                    Device_Id = deviceId,
                    SelectedInterface = _genericLinkedList.BaseSymbol.SelectedInterface
                };

                // The element is requested as one struct read of StructureSize bytes at
                // memoryAddress. For example, 0x20001000 is sent as "20001000". The member list
                // filled below goes with the request.
                if (symbol.StructureMembers == null)
                    symbol.StructureMembers = new List<ProbeSymbol>();

                symbol.StructureMembers.Clear();
                foreach (LinkedListSymbol linkedListSymbol in _genericLinkedList.Symbols)
                {
                    var symbolUpdate = linkedListSymbol.OriginalSymbol;
                    // Each member's address is the element's address plus the member's offset. For
                    // example, an offset of 8 from 0x20001000 gives 0x20001008.
                    symbolUpdate.MemoryAddress = symbol.MemoryAddress + linkedListSymbol.OffSet;
                    symbolUpdate.Processor_Id = processorId;
                    symbolUpdate.Device_Id = deviceId;
                    symbolUpdate.SelectedInterface = _genericLinkedList.BaseSymbol.SelectedInterface;
                    symbol.StructureMembers.Add(symbolUpdate);
                }
                SendSymbolsToDataSupervisor(symbol, SymbolSchedulingNumber, TargetTaskType.TaskType.ReadWithCounter);
            }
        }
        /// <summary>
        /// Splits one element's bytes into member values and handles each one: the next pointer is
        /// stored, the name pointer starts a string read, and the numeric members go to the current
        /// row.
        /// </summary>
        private void UpdateReceivedTCB(byte[] structure, CCES_Device_Id deviceId, CCES_Processor_Id processorId)
        {
            _genericLinkedList.CurrentStructureElement = structure;
   
            foreach (var symbolUpdatedValue in _genericLinkedList.GetStructureValues())
            {
                var controlUpdate = new ControlUpdate
                {
                    Symbol = symbolUpdatedValue.OriginalSymbol,
                    Value = symbolUpdatedValue.Value,
                    FormattedValue = symbolUpdatedValue.OriginalSymbol.DataType.GetFormattedValue(symbolUpdatedValue.OriginalSymbol.SizeInBytes, symbolUpdatedValue.Value)
                };

                //I have all I need to ask for the next one
                if (symbolUpdatedValue.Name.Equals(DbgNextPtr_SymbolName))
                {
                    // Stored for later use. The name reply in SetUpdateForStructureMembers
                    // requests the next element from this address, so the walk advances only after
                    // the name has come back.
                    _genericLinkedList.CurrentElementMemoryAddress = BitConverter.ToUInt32(symbolUpdatedValue.Value, 0);                                                        
                }
                else if (symbolUpdatedValue.Name.Equals(NamePtr_SymbolName))
                {                    
                    AskForName(controlUpdate, deviceId, processorId);                    
                }
                else
                {
                    SetUpdateForStructureMembers(controlUpdate, deviceId, processorId);
                }
            }
        }

        private void AskForName(ControlUpdate update, CCES_Device_Id deviceId, CCES_Processor_Id processorId)
        {
            // The name pointer's value is the target address of the name string. Bytes are read
            // there under the name ResolvedName, using the data type of the NamePtr member.
            uint address = BitConverter.ToUInt32(update.Value, 0);
            var originalSymb = AwarenessModel.GetSymbolInformation("OSDbg_Mem" + "." + NamePtr_SymbolName, true, false);
            var symbol = new ProbeSymbol(SymbolsDefinitions.SymbolType.OfflineMode)
            {
                MemoryAddressInHex = address.ToString("X", CultureInfo.InvariantCulture),
                SizeInBytes = StringLengthDefaultNumChars,
                DataType = originalSymb.DataType,
                Name = ResolvedName_SymbolName,
                Processor_Id = processorId,
                Device_Id = deviceId,
                SelectedInterface = update.Symbol.SelectedInterface
            };
            SendSymbolsToDataSupervisor(symbol, SymbolSchedulingNumber, TargetTaskType.TaskType.ReadWithCounter);
        }
        private void SetUpdateForStructureMembers(ControlUpdate update, CCES_Device_Id deviceId, CCES_Processor_Id processorId)
        {
            // An update for an index past the last row is not applied, and the index goes back to
            // 0. For example, with 2 rows an update at index 2 is dropped.
            if (Rows.Count > currentRowIx)
            {
                currentRow = Rows[currentRowIx];
                switch (update.Symbol.Name)
                {
                    case ResolvedName_SymbolName:
                        {
                            currentRow.NameSize = StringLengthDefaultNumBytes;
                            currentRow.NameType = update.Symbol.DataType;
                            currentRow.Name = update.Value;
                            // Only the name reply moves on to the next row and requests the next
                            // element, so it marks the end of each element's updates.
                            currentRowIx++;
                            AskForNextTCBTask(_genericLinkedList.CurrentElementMemoryAddress, deviceId, processorId);
                            break;
                        }
                    case BlkSize_SymbolName:
                        {
                            currentRow.BlockSizeSize = update.Symbol.SizeInBytes;
                            currentRow.BlockSizeType = update.Symbol.DataType;
                            currentRow.BlockSize = update.Value;
                            break;
                        }
                    case NbrFree_SymbolName:
                        {
                            currentRow.BlocksFreeSize = update.Symbol.SizeInBytes;
                            currentRow.BlocksFreeType = update.Symbol.DataType;
                            currentRow.BlocksFree = update.Value;
                            break;
                        }
                    case NbrMax_SymbolName:
                        {
                            currentRow.BlockTotalSize = update.Symbol.SizeInBytes;
                            currentRow.BlockTotalType = update.Symbol.DataType;
                            currentRow.BlockTotal = update.Value;
                            break;
                        }
                }
            }
            else
            {
                currentRowIx = 0;
            }

        }

        private void AskForAwarenessFeatureCount()
        {
            // The symbol is looked up again on each call rather than cached.
            var symb = AwarenessModel.GetSymbolInformation(AwarenessCount_SymbolName, true, false);
            SendSymbolsToDataSupervisor(symb, SymbolSchedulingNumber, TargetTaskType.TaskType.ReadWithCounter);
        }

        private void AskForAwarenessStructureSize()
        {
            var symb = AwarenessModel.GetSymbolInformation(AwarenessStructureSize_SymbolName, true, false);
            SendSymbolsToDataSupervisor(symb, SymbolSchedulingNumber, TargetTaskType.TaskType.ReadWithCounter);

        }

        #endregion

        /// <summary>
        /// Sends the symbols to data supervisor.
        /// </summary>
        /// <param name="assignedSymbol">The assigned symbol.</param>
        private void SendSymbolsToDataSupervisor(ProbeSymbol assignedSymbol, int count, TargetTaskType.TaskType task)
        {
            // Every request from this screen uses a group key made of the screen id followed by
            // "_MemoryPartitions". For example, an id of 3 gives "3_MemoryPartitions".
            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(assignedSymbol, this, AwarenessModel.ScreenId + "_" + "MemoryPartitions", task, count, null, false, false, true);
        }

        /// <summary>
        /// Because of the Conditional attribute, calls to this method exist only in DEBUG builds.
        /// It throws only when the name is not a property of this object and
        /// ThrowOnInvalidPropertyName is true.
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

        private void HideMessageError()
        {
            // The error strip is hidden by giving it zero height.
            MemoryPartitionsView view = AwarenessView as MemoryPartitionsView;
            if (view != null)
                view.grdError.Height = 0;
        }

        private void ShowMessageErrorForMissingSymbols(List<string> _missingSymbols)
        {
            string message = "uC/Probe was unable to find the following required symbols : ";
            string missingSymbols = string.Empty;
            foreach (string symb in _missingSymbols)
            {
                // A missing head pointer replaces the whole text with the configuration hint.
                // Otherwise each missing name is appended as " - name - ", for example " -
                // OSDbg_Mem - ".
                if (symb.Equals(AwarenessLinkedListPointer))
                {
                    message = LinkedListPtrErrMessage;
                    missingSymbols = string.Empty;
                    break;
                }
                else missingSymbols += " - " + symb + " - ";
            }
            message += missingSymbols;
            ShowMessageError(message);
        }

        private void ShowMessageError(string message)
        {
            MemoryPartitionsView view = AwarenessView as MemoryPartitionsView;
            if (view != null)
            {
                // A height of 50 shows the strip that HideMessageError collapses.
                view.grdError.Height = 50;
                view.txtErrorMessage.Text = message;
            }
        }
    }
}
