/*
 * Shows the target's kernel message queues as a table by walking a linked list in target memory
 * through repeated reads. Start resolves the list-head pointer and the queue structure symbols. If
 * a required symbol is missing it shows an error banner; otherwise it requests the queue count,
 * the structure size and the head pointer. Every reply comes back through Update, which dispatches
 * on symbol name: the count sizes the row collection, the pointer starts a walk, and each element
 * read fills the current row, gives the next address and may trigger string reads for names. A
 * null next address restarts the walk from the head, and the count is re-read after each count
 * reply, so the table keeps refreshing while is_Running is set; a count that no longer matches the
 * rows restarts everything through Reset.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using Caltalix.Ucprobe.Common;
using Caltalix.Ucprobe.Common.Definitions;
using Caltalix.Ucprobe.Common.Settings.Application;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Caltalix.Ucprobe.Infrastructure.View.Screen;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Modules.Docking.Screens.Model.Common;
using Caltalix.Ucprobe.Modules.Docking.Screens.Model.KernelAwarenessScreen.Common;
using static Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using Caltalix.Ucprobe.Modules.Docking.Screens.View.KernelAwarenessScreen.Queues;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.KernelAwarenessScreen.Queues
{
    /// <summary>
    /// AwarenessModel must be set and Init called before Start: Start resolves symbols through
    /// AwarenessModel, AddRows fills the collection Init creates, and the error banner is only
    /// shown once Init has built the view.
    /// </summary>
    public sealed class QueuesViewModel : CustomControl, IAwarenessScreenPart, INotifyPropertyChanged, IUpdate, IRunnableScreen, ITCPAwarenessScreenPart, IKernelAwarenessScreenPart
    {
        #region Private members

        /// <summary>
        /// Shown in place of the missing-symbol list whenever OSQDbgListPtr cannot be resolved.
        /// </summary>
        const string LinkedListPtrErrMessage = "In order to display OS variables in this screen, set the macro OS_CFG_Q_EN to 1 in your os_cfg.h file and rebuild the ELF file.";
        /// <summary>
        /// Passed as the count argument of every read request sent to the dispatcher.
        /// </summary>
        const int SymbolSchedulingNumber = 1;
        /// <summary>
        /// Returned by GetObjectPrefix.
        /// </summary>
        const string EventAggregatorRequesterId = "QueuesViewModel";
        const string AwarenessCount_SymbolName = "OSQQty";
        const string AwarenessStructureSize_SymbolName = "OSDbg_QSize";
        const string AwarenessLinkedListPointer = "OSQDbgListPtr";
        const string AwarenessGenericStructure_SymbolName = "OSDbg_Q";
        /// <summary>
        /// Names given to the string reads issued for the NamePtr and DbgNamePtr members, so
        /// SetUpdateForStructureMembers can tell the two replies apart.
        /// </summary>
        const string ResolvedName_SymbolName = "ResolvedName";
        const string ResolvedDbgName_SymbolName = "ResolvedDbgName";
        /// <summary>
        /// Number of bytes read from target memory for each name string.
        /// </summary>
        const int StringLengthDefaultNumChars = 32;
        const int StringLengthDefaultNumBytes = 4; //size of a ptr
        /// <summary>
        /// Name given to the synthetic symbol that reads one whole queue element; Update recognizes
        /// element replies by it.
        /// </summary>
        const string NextTCBRequestIdentifier = "NEXT_Q";
        // Correspond to the names of the members of the OS_Q structure used in the genericlinkedList
        const string NamePtr_SymbolName = "NamePtr";
        const string QueueEntries_SymbolName = "MsgQ.NbrEntries";
        const string QueueSize_SymbolName = "MsgQ.NbrEntriesSize";
        const string QueueEntriesMax_SymbolName = "MsgQ.NbrEntriesMax";
        const string PendListEntries_SymbolName = "PendList.NbrEntries";
        /// <summary>
        /// The row's HPTWaiting columns are filled from the string this member points to.
        /// </summary>
        const string HPTWaiting_SymbolName = "DbgNamePtr";
        /// <summary>
        /// Member holding the address of the next element; a zero value ends a walk.
        /// </summary>
        const string DbgNextPtr_SymbolName = "DbgNextPtr";
        /// <summary>
        /// Created by Init and rebuilt by AddRows when the count is first read or has changed by
        /// the end of a walk.
        /// </summary>
        ObservableCollection<QueueRow> rows;
        /// <summary>
        /// Holds the resolved symbols, structure size and current element address; replaced on
        /// every Start and Stop.
        /// </summary>
        GenericTargetLinkedList _genericLinkedList;
        /// <summary>
        /// True only when the last Start resolved every required symbol; Reset restarts nothing
        /// otherwise.
        /// </summary>
        bool isTasksReadyToStart;
        List<string> _missingSymbols;
        QueueRow currentRow;
        /// <summary>
        /// Index of the row that the current element's values are written to; advanced once per
        /// element and returned to 0 at the end of each walk.
        /// </summary>
        int currentRowIx;
        /// <summary>
        /// Last queue count read from the target.
        /// </summary>
        int configuredRowsCount;
        bool isRowsCountConfigured;
        /// <summary>
        /// Set when the count changed; AskForNextTCBTask rebuilds the rows when the walk next ends.
        /// </summary>
        bool semCountChanged;
        /// <summary>
        /// These three flags record which of the count, structure size and head pointer replies
        /// have arrived in the current run; all three must be set before element replies are
        /// processed.
        /// </summary>
        bool AwarenessCount_SymbolName_Configured;
        bool AwarenessStructureSize_SymbolName_Configured;
        bool AwarenessLinkedListPointer_Configured;
        /// <summary>
        /// Gates Update: replies that arrive while this is false are ignored.
        /// </summary>
        bool is_Running;
        /// <summary>
        /// True when DbgNamePtr resolved; then the DbgName string reply, rather than the name
        /// reply, ends each row.
        /// </summary>
        bool hptWaitingAvailable;

    #endregion
        #region Ctor

        /// <summary>
        /// AwarenessView is still null here, so HideMessageError has no effect until Init creates
        /// the view.
        /// </summary>
        public QueuesViewModel()
        {            
            RegisteredName = Definitions.NamingService.Register(this);
            UpdateWhenVisible = true;
            HideMessageError();
        }

        #endregion

        #region Private properties
        private bool ThrowOnInvalidPropertyName { get; set; }
        /// <summary>
        /// Kept so Stop and Reset can build a new linked list and restart with the same settings.
        /// </summary>
        private CommunicationSettings Settings { get; set; }
        /// <summary>
        /// Kept so Reset can pass the same flag back to Start.
        /// </summary>
        private bool New_OS_Code { get; set; }

        #endregion

        #region IAwarenessScreenPart implementation
        
        public event PropertyChangedEventHandler PropertyChanged;

        public Definitions.KernelAwarenessPart KernelAwarenessPart
        {
            get { return Definitions.KernelAwarenessPart.Queues; }
        }

        public Definitions.TCP_IP_Awareness_Part TcpIpAwarenessPart
        {
            // A new default value is returned on each call.
            get { return new Definitions.TCP_IP_Awareness_Part(); }
        }

        public System.Windows.Controls.UserControl AwarenessView
        {
            get; set;
        }

        public string AwarenessPartId { get { return RegisteredName; } }

        public bool IsEnabled { get; set; }

        public IAwarenessScreen AwarenessModel { get; set; }

        public ObservableCollection<QueueRow> Rows
        {
            get { return rows; }
        }
        public void ExecuteAutoFit()
        {
        }

        /// <summary>
        /// The view is built with a flag telling whether the licensed kernel-awareness features
        /// include message queues; the rows and run state are then reset.
        /// </summary>
        public void Init()
        {
            if (!LicenseObjects.OS_III_KA_FEATURES.HasFlag(OS_III_KA_Features.uC_OSIII_MessageQueues))
                AwarenessView = new QueuesView(false) { ViewModelReference = this };
            else
                AwarenessView = new QueuesView(true) { ViewModelReference = this };

            rows = new ObservableCollection<QueueRow>();            

            configuredRowsCount = 0;
            isRowsCountConfigured = false;
            is_Running = false;
        }

        public System.Windows.Controls.UserControl GetView()
        {
            return AwarenessView;
        }

        public void OnChangedFilepaths(SymbolBrowserGetChangedFilepathsCommandResponse command)
        {
        }

        /// <summary>
        /// Sole entry point for all replies; the symbol name picks the step.
        /// </summary>
        public override void Update(ControlUpdate update)
        {

            if (is_Running)
            {
                // Filled in first because the count and size branches parse it as an integer.
                update.FormattedValue = Definitions.GetFormattedValue(update.Symbol.DataType, update.Symbol.SizeInBytes, update.Value);
                if (update.Symbol.Name.Equals(AwarenessCount_SymbolName))
                {
                    AwarenessCount_SymbolName_Configured = true;
                    //First time we check the number of queues
                    if (isRowsCountConfigured == false)
                    {
                        isRowsCountConfigured = true;
                        // The empty-string concatenation turns the formatted value into a string
                        // for int.Parse.
                        configuredRowsCount = int.Parse("" + update.FormattedValue);
                        AddRows(configuredRowsCount);
                        semCountChanged = false;
                    }
                    else //Other updates check for new queues
                    {
                        int newCount = int.Parse("" + update.FormattedValue);
                        //In case a new queue is added
                        if (newCount != configuredRowsCount)
                        {
                            configuredRowsCount = newCount;
                            // The rows are not rebuilt here; AskForNextTCBTask does it at the end
                            // of the current walk.
                            semCountChanged = true;
                        }
                        // In case the count has not changed but queues have been deleted
                        if (Rows.Count != newCount)
                        {
                            // Rows.Count equals the last count used by AddRows, so any difference
                            // restarts the run: Stop clears isRowsCountConfigured and Start
                            // requests the count again, hence the return without re-asking.
                            // Example: 3 rows and a new count of 4 lead to Reset, and the next
                            // count reply builds 4 rows.
                            Reset();
                            return;
                        }
                    }

                    // Relaunch the OS feature count read;
                    AskForAwarenessFeatureCount();
                    // Reissuing the count read after each reply keeps the count polled for the
                    // whole run.
                    return;
                }
                else if (update.Symbol.Name.Equals(AwarenessStructureSize_SymbolName))
                {
                    //Update the structure size 
                    _genericLinkedList.StructureSize = int.Parse("" + update.FormattedValue);
                    AwarenessStructureSize_SymbolName_Configured = true;
                    return;
                }
                else if (update.Symbol.Name.Equals(AwarenessLinkedListPointer))
                {
                    AwarenessLinkedListPointer_Configured = true;
                    // A new head pointer begins a new walk, so row indexing restarts at the first
                    // row.
                    currentRowIx = 0;
                    // The first four bytes of the reply are taken as the address, in host byte
                    // order.
                    _genericLinkedList.CurrentElementMemoryAddress = BitConverter.ToUInt32(update.Value, 0);
                    // Before the structure size is known the element would be read with size 0 and never
                    // come back, so the pointer is asked for again. Before this run's count, the pointer
                    // is a reply left over from the run before a Reset and is not repeated.
                    if (AwarenessCount_SymbolName_Configured && !AwarenessStructureSize_SymbolName_Configured)
                        AskForInitialPointer();
                    else
                        AskForNextTCBTask(_genericLinkedList.CurrentElementMemoryAddress, update.Symbol.Device_Id, update.Symbol.Processor_Id);
                    return;
                }
                else if (update.Symbol.Name.Equals(NextTCBRequestIdentifier)) // Block to read the received structure + next TCB response
                {
                    // Element replies are dropped until count, structure size and head pointer
                    // have all arrived in this run.
                    if (IsReadyToProcessLinkedList())
                    {
                        UpdateReceivedTCB(update.Value, update.Symbol.Device_Id, update.Symbol.Processor_Id);
                        return;
                    }
                }
                else //Else means that a Name update was received
                {
                    // This branch receives the ResolvedName and ResolvedDbgName string replies as
                    // well as any other symbol.
                    if (IsReadyToProcessLinkedList())
                    {
                        SetUpdateForStructureMembers(update, update.Symbol.Device_Id, update.Symbol.Processor_Id);
                    }
                }
            }
        }



        public override  string GetObjectPrefix()
        {
            return EventAggregatorRequesterId;
        }



        #region INofifyPropertyChanged-related methods
        // Raise the PropertyChanged event
        public void OnPropertyChanged(string propertyName)
        {
            // Copying the handler first means a subscriber removed between the null check and the
            // call cannot cause a null invocation.
            var handler = PropertyChanged;
            if(handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
        #endregion

        #endregion



        #region IViewModelPart implementation

        public void Delete()
        {
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Restarts only after a Start that found all symbols; otherwise it does nothing.
        /// </summary>
        public void Reset()
        {
            if (isTasksReadyToStart == true)
            {
                Stop();
                Start(Settings, New_OS_Code);
            }
        }
        
        /// <summary>
        /// Settings must be stored before the linked list is built from it, and the symbols
        /// resolved before isTasksReadyToStart is judged. The three requests are sent together;
        /// Update matches their replies by symbol name, and the configured flags track which have
        /// arrived.
        /// </summary>
        public void Start(CommunicationSettings settings, bool newOS_NetCode)
        {                        
            New_OS_Code = newOS_NetCode;                  
            InitStructureFlags();
            Settings = settings;
            // A new linked list disposes of the old queue variables
            _genericLinkedList = new GenericTargetLinkedList(Settings);            
            _missingSymbols = new List<string>();
            InitSymbolsInGenericStructure();
            isTasksReadyToStart = !_missingSymbols.Any();
            if (isTasksReadyToStart == true)
            {
                is_Running = true;
                HideMessageError();                
                AskForAwarenessFeatureCount();
                AskForAwarenessStructureSize();
                AskForInitialPointer();
            }
            else
            {
                ShowMessageErrorForMissingSymbols(_missingSymbols);
            }
        }

        /// <summary>
        /// Clearing is_Running makes Update ignore replies still in flight; the rows stay on screen
        /// until the next count reply rebuilds them.
        /// </summary>
        public void Stop()
        {
            is_Running = false;
            _genericLinkedList = new GenericTargetLinkedList(Settings);
            configuredRowsCount = 0;
            isRowsCountConfigured = false;
            semCountChanged = false;
            currentRowIx = 0;
            InitStructureFlags();
        }

        private void InitStructureFlags()
        {
            AwarenessCount_SymbolName_Configured = false;
            AwarenessStructureSize_SymbolName_Configured = false;
            AwarenessLinkedListPointer_Configured = false;

        }

        private bool IsReadyToProcessLinkedList()
        {
            return AwarenessCount_SymbolName_Configured && AwarenessStructureSize_SymbolName_Configured && AwarenessLinkedListPointer_Configured;
        }

        /// <summary>
        /// Only OSQDbgListPtr and OSDbg_Q are required; a missing one stops the lookup and is
        /// recorded, so at most one name is recorded per Start. Each member symbol is optional and
        /// is simply not added when it cannot be resolved, which leaves its columns unfilled.
        /// </summary>
        private void InitSymbolsInGenericStructure()
        {            
            var symbol = AwarenessModel.GetSymbolInformation(AwarenessLinkedListPointer);            
            if ((symbol != null) && symbol.IsValid)
            {
                _genericLinkedList.InitialPointerSymbolName = AwarenessLinkedListPointer;
                _genericLinkedList.InitialPointerSymbol = symbol;
                symbol = AwarenessModel.GetSymbolInformation(AwarenessGenericStructure_SymbolName);                
                if ((symbol != null) && symbol.IsValid)
                {
                    _genericLinkedList.BaseSymbol = symbol;
                    _genericLinkedList.BaseSymboName = AwarenessGenericStructure_SymbolName;
                    // Members are looked up by dotted path, e.g. OSDbg_Q.MsgQ.NbrEntries, and
                    // registered under the shorter name that UpdateReceivedTCB compares member
                    // names against.
                    symbol = AwarenessModel.GetSymbolInformation(AwarenessGenericStructure_SymbolName + "." + QueueEntries_SymbolName);
                    if ((symbol != null) && symbol.IsValid)
                    {
                        _genericLinkedList.AddSymbol(symbol, QueueEntries_SymbolName);
                    }
                    symbol = AwarenessModel.GetSymbolInformation(AwarenessGenericStructure_SymbolName + "." + QueueSize_SymbolName);
                    if ((symbol != null) && symbol.IsValid)
                    {
                        _genericLinkedList.AddSymbol(symbol, QueueSize_SymbolName);
                    }
                    symbol = AwarenessModel.GetSymbolInformation(AwarenessGenericStructure_SymbolName + "." + QueueEntriesMax_SymbolName);
                    if ((symbol != null) && symbol.IsValid)
                    {
                        _genericLinkedList.AddSymbol(symbol, QueueEntriesMax_SymbolName);
                    }
                    symbol = AwarenessModel.GetSymbolInformation(AwarenessGenericStructure_SymbolName + "." + PendListEntries_SymbolName);
                    if ((symbol != null) && symbol.IsValid)
                    {
                        _genericLinkedList.AddSymbol(symbol, PendListEntries_SymbolName);
                    }
                    symbol = AwarenessModel.GetSymbolInformation(AwarenessGenericStructure_SymbolName + "." + NamePtr_SymbolName);
                    if ((symbol != null) && symbol.IsValid)
                    {
                        _genericLinkedList.AddSymbol(symbol, NamePtr_SymbolName);
                    }

                    symbol = AwarenessModel.GetSymbolInformation(AwarenessGenericStructure_SymbolName + "." + HPTWaiting_SymbolName);
                    // Recorded separately because it decides which reply advances to the next row.
                    hptWaitingAvailable = (symbol != null) && symbol.IsValid;
                    if (hptWaitingAvailable)
                    {
                        _genericLinkedList.AddSymbol(symbol, HPTWaiting_SymbolName);
                    }

                    symbol = AwarenessModel.GetSymbolInformation(AwarenessGenericStructure_SymbolName + "." + DbgNextPtr_SymbolName);
                    if ((symbol != null) && symbol.IsValid)
                    {
                        // Names the member whose value UpdateReceivedTCB takes as the next element
                        // address.
                        _genericLinkedList.SymbolContainingNextElement = DbgNextPtr_SymbolName;
                        _genericLinkedList.AddSymbol(symbol, DbgNextPtr_SymbolName);
                    }
                }
                else _missingSymbols.Add(AwarenessGenericStructure_SymbolName);
            }
            else _missingSymbols.Add(AwarenessLinkedListPointer);
        }

        /// <summary>
        /// Rebuilds the rows from scratch, numbering them 0 to count-1; a count of 0 leaves the
        /// collection empty and currentRow null. Raising Rows lets the view rebind to the refilled
        /// collection.
        /// </summary>
        private void AddRows(int count)
        {
            rows.Clear();
            for (int ii = 0; ii < count; ii++)
            {
                rows.Add(new QueueRow
                {
                    ItemNum = ii
                });
            }
            currentRow = rows.Any() ? rows.First() : null;
            OnPropertyChanged("Rows");
        }

        private void AskForInitialPointer()
        {
            SendSymbolsToDataSupervisor(_genericLinkedList.InitialPointerSymbol, SymbolSchedulingNumber, TargetTaskType.TaskType.ReadWithCounter);
        }

        /// <summary>
        /// Either ends the walk or issues one read covering a whole queue element plus its member
        /// symbols.
        /// </summary>
        private void AskForNextTCBTask(uint memoryAddress, CCES_Device_Id deviceId, CCES_Processor_Id processorId)
        {
            // A zero address marks the end of the list: pending row changes are applied, indexing
            // restarts and the head pointer is read again, which starts the next refresh cycle.
            if (memoryAddress == 0x0)
            {
                    if (semCountChanged == true)
                    {
                        AddRows(configuredRowsCount);
                        semCountChanged = false;
                    }
                    currentRowIx = 0;
                    AskForInitialPointer();
                    return;
            }

            // The read is sized by StructureSize from OSDbg_QSize; Update re-reads the pointer
            // while that size is still unknown.
            var nextTcb = new ProbeSymbol(SymbolsDefinitions.SymbolType.TYPE_RT_VALUE);
            // Example: address 0x20001000 is sent as "20001000".
            nextTcb.MemoryAddressInHex = memoryAddress.ToString("X");
            nextTcb.DataType = "os_q";
            nextTcb.SizeInBytes = _genericLinkedList.StructureSize;
            nextTcb.Name = NextTCBRequestIdentifier;
            nextTcb.IsStruct = true;
            nextTcb.IsArray = false;
            nextTcb.IsPointer = false;
            nextTcb.Processor_Id = processorId;                          
            nextTcb.Device_Id = deviceId;
            nextTcb.SelectedInterface = _genericLinkedList.BaseSymbol.SelectedInterface;

            if (nextTcb.StructureMembers == null)
                nextTcb.StructureMembers = new List<ProbeSymbol>();

            nextTcb.StructureMembers.Clear();

            foreach (var structureMember in _genericLinkedList.Symbols)
            {
                var originalSymbol = structureMember.OriginalSymbol;
                // Each member is read at the element address plus its offset, e.g. offset 0x10 in
                // an element at 0x20001000 gives 0x20001010.
                originalSymbol.MemoryAddress = nextTcb.MemoryAddress + structureMember.OffSet;
                originalSymbol.Processor_Id = processorId;
                originalSymbol.Device_Id = deviceId;
                originalSymbol.SelectedInterface = _genericLinkedList.BaseSymbol.SelectedInterface;
                nextTcb.StructureMembers.Add(originalSymbol);
            }

            SendSymbolsToDataSupervisor(nextTcb, SymbolSchedulingNumber, TargetTaskType.TaskType.ReadWithCounter);
        }

        /// <summary>
        /// Splits a received element into member values, writes plain members to the current row,
        /// stores the next address and issues string reads for name pointers. The row is advanced
        /// here only when no string read is pending; otherwise the string reply advances it in
        /// SetUpdateForStructureMembers, so the next element is requested only after the current
        /// row is filled.
        /// </summary>
        private void UpdateReceivedTCB(byte[] structure, CCES_Device_Id deviceId, CCES_Processor_Id processorId)
        {
            _genericLinkedList.CurrentStructureElement = structure;
            var structMembersUpdates = _genericLinkedList.GetStructureValues();
            var nameRequested = false;
            foreach (var member in structMembersUpdates)
            {
                var linkedListMemberUpdate = new ControlUpdate
                {
                    Symbol = member.OriginalSymbol,
                    Value = member.Value,
                    FormattedValue = Definitions.GetFormattedValue(member.OriginalSymbol.DataType, member.OriginalSymbol.SizeInBytes, member.Value)
                };
                // Update the following structure address in the list

                if (member.Name.Equals(DbgNextPtr_SymbolName))
                {                    
                    // Stored for whichever step advances the row; that step requests the element
                    // at this address.
                    _genericLinkedList.CurrentElementMemoryAddress = BitConverter.ToUInt32(member.Value, 0);
                }
                else if (member.Name.Equals(NamePtr_SymbolName))
                {
                    nameRequested = true;
                    AskForName(linkedListMemberUpdate, deviceId, processorId);
                }
                else if (member.Name.Equals(HPTWaiting_SymbolName))
                {
                    AskForDbgName(linkedListMemberUpdate, deviceId, processorId);
                }
                else
                {
                    SetUpdateForStructureMembers(linkedListMemberUpdate, deviceId, processorId);
                }
            }

            // Example: with both NamePtr and DbgNamePtr present, nothing advances here; the
            // ResolvedName reply fills the name and the ResolvedDbgName reply advances the row.
            if (!hptWaitingAvailable && !nameRequested)
            {
                currentRowIx++;
                AskForNextTCBTask(_genericLinkedList.CurrentElementMemoryAddress, deviceId, processorId);
            }
        }

        /// <summary>
        /// Reads StringLengthDefaultNumChars bytes at the address held in NamePtr, typed like the
        /// NamePtr member, and tags the read ResolvedName so its reply fills the row's name.
        /// </summary>
        private void AskForName(ControlUpdate update, CCES_Device_Id deviceId, CCES_Processor_Id processorId)
        {                        
            // The pointer is taken from the first four bytes of the member value.
            var ptrToName = BitConverter.ToUInt32(update.Value, 0);
            var osQType = AwarenessModel.GetSymbolInformation(AwarenessGenericStructure_SymbolName + "." + NamePtr_SymbolName); // To retrieve the type                  
            var name = new ProbeSymbol(SymbolsDefinitions.SymbolType.TYPE_RT_VALUE)
            {
                MemoryAddressInHex = ptrToName.ToString("X", System.Globalization.CultureInfo.InvariantCulture),
                SizeInBytes = StringLengthDefaultNumChars,
                DataType = osQType.DataType,
                Name = ResolvedName_SymbolName,
                Processor_Id = processorId,
                Device_Id = deviceId,
                SelectedInterface = update.Symbol.SelectedInterface,
            };
                                            
            SendSymbolsToDataSupervisor(name, SymbolSchedulingNumber, TargetTaskType.TaskType.ReadWithCounter);            
        }

        /// <summary>
        /// Same as AskForName for DbgNamePtr; its ResolvedDbgName reply fills the HPTWaiting
        /// columns and always advances the row.
        /// </summary>
        private void AskForDbgName(ControlUpdate update, CCES_Device_Id deviceId, CCES_Processor_Id processorId)
        {            
            var ptrToName = BitConverter.ToUInt32(update.Value, 0);
            var osQType = AwarenessModel.GetSymbolInformation(AwarenessGenericStructure_SymbolName + "." + HPTWaiting_SymbolName); // To retrieve the type         
            var name = new ProbeSymbol(SymbolsDefinitions.SymbolType.TYPE_RT_VALUE)
            {
                MemoryAddressInHex = ptrToName.ToString("X", System.Globalization.CultureInfo.InvariantCulture),
                SizeInBytes = StringLengthDefaultNumChars,
                DataType = osQType.DataType,
                Name = ResolvedDbgName_SymbolName,
                Processor_Id = processorId,
                Device_Id = deviceId,
                SelectedInterface = update.Symbol.SelectedInterface,
            };

            SendSymbolsToDataSupervisor(name, SymbolSchedulingNumber, TargetTaskType.TaskType.ReadWithCounter);
        }

        /// <summary>
        /// Writes one value into the row at currentRowIx, chosen by symbol name; names that match
        /// no case are ignored. The two string replies also move the walk on: ResolvedName only
        /// when DbgNamePtr is unavailable, ResolvedDbgName always.
        /// </summary>
        private void SetUpdateForStructureMembers(ControlUpdate update, CCES_Device_Id deviceId, CCES_Processor_Id processorId)
        {            
            if(Rows.Count > currentRowIx)
            {
                currentRow = Rows[currentRowIx];
                switch (update.Symbol.Name)
                {
                    case ResolvedName_SymbolName:
                        // The name columns get the fixed StringLengthDefaultNumBytes, not the
                        // number of bytes read.
                        currentRow.NameSize = StringLengthDefaultNumBytes;
                        currentRow.NameType = update.Symbol.DataType;
                        currentRow.Name = update.Value;
                        if (!hptWaitingAvailable)
                        {
                            currentRowIx++;
                            AskForNextTCBTask(_genericLinkedList.CurrentElementMemoryAddress, deviceId, processorId);
                        }
                        break;
                    case ResolvedDbgName_SymbolName:
                        currentRow.HPTWaitingSize = StringLengthDefaultNumBytes;
                        currentRow.HPTWaitingType = update.Symbol.DataType;
                        currentRow.HPTWaiting = update.Value;
                        currentRowIx++;
                        AskForNextTCBTask(_genericLinkedList.CurrentElementMemoryAddress, deviceId, processorId);
                        break;
                    case QueueEntries_SymbolName:
                        currentRow.QueueEntriesSize = update.Symbol.SizeInBytes;
                        currentRow.QueueEntriesType = update.Symbol.DataType;
                        currentRow.QueueEntries = update.Value;
                        break;
                    case QueueSize_SymbolName:
                        currentRow.QueueSizeSize = update.Symbol.SizeInBytes;
                        currentRow.QueueSizeType = update.Symbol.DataType;
                        currentRow.QueueSize = update.Value;
                        break;
                    case QueueEntriesMax_SymbolName:
                        currentRow.QueueEntriesMaxSize = update.Symbol.SizeInBytes;
                        currentRow.QueueEntriesMaxType = update.Symbol.DataType;
                        currentRow.QueueEntriesMax = update.Value;
                        break;
                    case PendListEntries_SymbolName:
                        currentRow.PendListEntriesSize = update.Symbol.SizeInBytes;
                        currentRow.PendListEntriesType = update.Symbol.DataType;
                        currentRow.PendListEntries = update.Value;
                        break;
                }
            }
            else
            {
                // An index past the last row, e.g. when the list holds more elements than the
                // count read earlier, drops the update and wraps indexing to the first row.
                currentRowIx = 0;
            }
        }

        private void AskForAwarenessFeatureCount()
        {
            var countSymbol = AwarenessModel.GetSymbolInformation(AwarenessCount_SymbolName);            
            SendSymbolsToDataSupervisor(countSymbol, SymbolSchedulingNumber, TargetTaskType.TaskType.ReadWithCounter);
        }

        private void AskForAwarenessStructureSize()
        {
            var structSymbol = AwarenessModel.GetSymbolInformation(AwarenessStructureSize_SymbolName);            
            SendSymbolsToDataSupervisor(structSymbol, SymbolSchedulingNumber, TargetTaskType.TaskType.ReadWithCounter);
        }

        /// <summary>
        /// All requests go through the symbols dispatcher with this instance as requester and an id
        /// built from ScreenId, and their replies come back to Update.
        /// </summary>
        private void SendSymbolsToDataSupervisor(ProbeSymbol assignedSymbol, int count, TargetTaskType.TaskType task)
        {
            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(assignedSymbol, this, AwarenessModel.ScreenId + "_Queues", task, count, null, false, false, true);
        }

        /// <summary>
        /// Calls are removed from builds without DEBUG; it throws only when
        /// ThrowOnInvalidPropertyName is true and TypeDescriptor finds no property of that name.
        /// </summary>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        void VerifyPropertyName(string propertyName)
        {
            // Verify that the property name matches a real, 
            // public, instance property on this object.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;

                if (ThrowOnInvalidPropertyName)
                    throw new Exception(msg);
            }
        }

        /// <summary>
        /// Collapses the error banner; nothing happens while the view is not a QueuesView, as
        /// before Init.
        /// </summary>
        void HideMessageError()
        {            
            if ((AwarenessView as QueuesView) != null)
            {
                (AwarenessView as QueuesView).grdError.Height = 0;
            }
        }

        /// <summary>
        /// Example: a missing OSDbg_Q yields the prefix followed by " - OSDbg_Q - "; a missing
        /// OSQDbgListPtr replaces the whole text with the configuration hint.
        /// </summary>
        void ShowMessageErrorForMissingSymbols(List<string> _missingSymbols)
        {
            string message = "uC/Probe was unable to find the following required symbols : ";
            var missings = string.Empty;
            foreach (var missingSymbol in _missingSymbols)
            {
                // Special case of OS_CFG_DBG_EN==0, OS Queues are not active
                if (missingSymbol.Equals(AwarenessLinkedListPointer))
                {
                    message = LinkedListPtrErrMessage;
                    missings = string.Empty;
                    break;
                }
                missings += " - " + missingSymbol + " - ";
            }
            message += missings;
            ShowMessageError(message);
        }

        /// <summary>
        /// Expands the error banner to a height of 50 and shows the text; like HideMessageError it
        /// does nothing before Init.
        /// </summary>
        void ShowMessageError(string message)
        {
            if ((AwarenessView as QueuesView) != null)
            {
                (AwarenessView as QueuesView).grdError.Height = 50;
                (AwarenessView as QueuesView).txtErrorMessage.Text = message;
            }
        }
        #endregion // Methods
    }
}
