/*
 * Shows the target's mutexes as table rows by walking a kernel linked list in target memory
 * through a chain of read requests. Init builds the view and an empty row set. Start looks up the
 * required symbols and asks for three values: the mutex count, the element size and the list head.
 * Update routes every reply by symbol name. The count builds the rows, and each element is read
 * whole at its address with its members filled into the row at currentRowIx. Name strings are
 * fetched by further reads before the next element is requested. A zero next address reads the
 * head again, so the walk repeats for as long as the screen runs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using Caltalix.Ucprobe.Common.Definitions;
using Caltalix.Ucprobe.Common.Settings.Application;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser;
using Caltalix.Ucprobe.Infrastructure.View.Screen;
using Caltalix.Ucprobe.Modules.Docking.Screens.Model.Common;
using Caltalix.Ucprobe.Modules.Docking.Screens.Model.KernelAwarenessScreen.Common;
using Caltalix.Ucprobe.Modules.Docking.Screens.View.KernelAwarenessScreen.Mutexes;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Common;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.KernelAwarenessScreen.Mutexes
{
    /// <summary>
    /// Holds the bound rows and the state of one walk of the mutex list. The screen calls Init
    /// once, then Start and Stop, and passes every reply into Update.
    /// </summary>
    public sealed class MutexesViewModel : CustomControl,
                                            IAwarenessScreenPart,
                                            INotifyPropertyChanged,
                                            IUpdate,
                                            IRunnableScreen,
                                            ITCPAwarenessScreenPart,
                                            IKernelAwarenessScreenPart
    {
        #region Private members
        /// <summary>
        /// Shown instead of a list of names when the list head symbol is missing. Without the head,
        /// the base structure is never looked up at all.
        /// </summary>
        private const string LinkedListPtrErrMessage = "In order to display OS variables in this screen, set the macro OS_CFG_MUTEX_EN to 1 in your os_cfg.h file and rebuild the ELF file.";
        /// <summary>
        /// Passed as the count argument with every read request sent to the dispatcher.
        /// </summary>
        private const int SymbolSchedulingNumber = 1;
        private const string EventAggregatorRequesterId = "MutexesViewModel";
        private const string AwarenessCount_SymbolName = "OSMutexQty";
        private const string AwarenessStructureSize_SymbolName = "OSDbg_MutexSize";
        private const string AwarenessLinkedListPointer = "OSMutexDbgListPtr";
        private const string AwarenessGenericStructure_SymbolName = "OSDbg_Mutex";
        private const string ResolvedName_SymbolName = "ResolvedName";
        private const string ResolvedDbgName_SymbolName = "ResolvedDbgName";
        /// <summary>
        /// Number of bytes read at a name pointer for each name string.
        /// </summary>
        private const int StringLengthDefaultNumChars = 32;
        /// <summary>
        /// Written into the row's name size fields. It is kept apart from the number of bytes
        /// actually read.
        /// </summary>
        private const int StringLengthDefaultNumBytes = 4;
        /// <summary>
        /// Name given to the absolute symbol built for each list element, so Update can tell an
        /// element reply apart from member and name replies.
        /// </summary>
        private const string NextTCBRequestIdentifier = "NEXT_MUTEX";

        //These are the members of the generic linked list
        private const string NamePtr_SymbolName = "NamePtr";
        private const string OwnerNestingCounter_SymbolName = "OwnerNestingCtr";
        private const string TimeStamp_SymbolName = "TS";
        private const string OwnerOriginalPrio_SymbolName = "OwnerOriginalPrio";
        private const string PendListEntries_SymbolName = "PendList.NbrEntries";
        /// <summary>
        /// The HPTWaiting column is filled from the DbgNamePtr member.
        /// </summary>
        private const string HPTWaiting_SymbolName = "DbgNamePtr";
        /// <summary>
        /// Member whose value is the address of the next element; zero ends the list.
        /// </summary>
        private const string DbgNextPtr_SymbolName = "DbgNextPtr";

        /// <summary>
        /// One row per mutex counted on the target, rebuilt by AddRows whenever a count is applied.
        /// </summary>
        private ObservableCollection<MutexRow> rows;
        private GenericTargetLinkedList _genericLinkedList;
        /// <summary>
        /// True after a Start that found every required symbol; Reset restarts only when it is set.
        /// </summary>
        private bool isTasksReadyToStart = false;
        private List<string> _missingSymbols;

        private MutexRow currentRow;
        /// <summary>
        /// Row that the current element's replies are written into. It is set to 0 at the list head
        /// and advances after the last reply expected for each element.
        /// </summary>
        private int currentRowIx;
        /// <summary>
        /// Last count read from OSMutexQty.
        /// </summary>
        private int configuredRowsCount = 0;
        /// <summary>
        /// False until the first count reply after Start; that reply builds the rows.
        /// </summary>
        private bool isRowsCountConfigured = false;
        /// <summary>
        /// Set when a later count reply differs from the stored one. It is consumed at the end of a
        /// walk, where the rows are rebuilt.
        /// </summary>
        private bool semCountChanged = false;

        /// <summary>
        /// These three flags record which of the count, structure size and list head replies have
        /// arrived since Start. Element and member replies are ignored until all three are set.
        /// </summary>
        private bool AwarenessCount_SymbolName_Configured = false;
        private bool AwarenessStructureSize_SymbolName_Configured = false;
        private bool AwarenessLinkedListPointer_Configured = false;

        /// <summary>
        /// Gates Update, so replies arriving after Stop, or after a Start that failed, are dropped.
        /// </summary>
        private bool is_Running = false;
        /// <summary>
        /// True when the DbgNamePtr member was found. The debug name reply is then the last one for
        /// each element and the one that moves the walk on.
        /// </summary>
        private bool hptWaitingAvailable;
        #endregion

        #region constructors
        public MutexesViewModel()
        {
            // The registered name is also what AwarenessPartId returns.
            RegisteredName = NamingService.Register(this);
            UpdateWhenVisible = true;
            HideMessageError();
        }
        #endregion

        #region Public interface members

        #region Notify property changed
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        public KernelAwarenessPart KernelAwarenessPart
        {
            get { return KernelAwarenessPart.Mutexes; }
        }
        public TCP_IP_Awareness_Part TcpIpAwarenessPart
        {
            get { return TCP_IP_Awareness_Part.BSD_Sockets; }
        }

        public System.Windows.Controls.UserControl AwarenessView { get; set; }
        public String AwarenessPartId
        {
            get
            {
                return RegisteredName;
            }
        }

        public Boolean IsEnabled { get; set; }

        public IAwarenessScreen AwarenessModel { get; set; }

        #region MutexModel
        public ObservableCollection<MutexRow> Rows
        {
            get
            {
                return rows;
            }
        }
        #endregion

        #endregion

        #region Private & protected members
        private bool ThrowOnInvalidPropertyName { get; set; }
        private CommunicationSettings Settings { get; set; }
        private Boolean New_OS_Code { get; set; }
        #endregion

        #region Events
        #endregion

        #region public methods
        public void ExecuteAutoFit()
        {
        }

        /// <summary>
        /// Picks the view by whether the license includes the mutexes feature, passes that as the
        /// view's constructor flag, and links the view back here. Rows are created here, so Init
        /// must run before Start sends any request.
        /// </summary>
        public void Init()
        {
            UserControl mutexesView;
            if (!LicenseDefinitions.LicenseObjects.OS_III_KA_FEATURES.HasFlag(LicenseDefinitions.OS_III_KA_Features.uC_OSIII_Mutexes))
            {
                mutexesView = new MutexesView(false);
                ((MutexesView)mutexesView).ViewModelReference = this;
            }
            else
            {
                mutexesView = new MutexesView(true);
                ((MutexesView)mutexesView).ViewModelReference = this;
            }
            AwarenessView = mutexesView;

            rows = new ObservableCollection<MutexRow>();
            configuredRowsCount = 0;
            isRowsCountConfigured = false;
            is_Running = false;
        }

        public UserControl GetView()
        {
            return AwarenessView;
        }

        public void OnChangedFilepaths(SymbolBrowserGetChangedFilepathsCommandResponse command)
        {
        }

        /// <summary>
        /// Routes each reply by symbol name. Count replies re-request the count, and the list head
        /// reply starts a walk. Element replies go to UpdateReceivedTCB, and anything else, such as
        /// resolved names, goes to SetUpdateForStructureMembers.
        /// </summary>
        public override void Update(ControlUpdate update)
        {
            if (is_Running)
            {
                // Formatted once here; the count and size branches parse this text.
                update.FormattedValue = Caltalix.Ucprobe.Infrastructure.Model.Definitions.GetFormattedValue(update.Symbol.DataType, update.Symbol.SizeInBytes, update.Value, false);

                if (update.Symbol.Name.Equals(AwarenessCount_SymbolName))
                {
                    AwarenessCount_SymbolName_Configured = true;
                    if (!isRowsCountConfigured)
                    {
                        isRowsCountConfigured = true;
                        // int.Parse throws unless the formatted text is a plain integer. For
                        // example, a count of 3 builds rows with ItemNum 0, 1 and 2.
                        configuredRowsCount = int.Parse(update.FormattedValue.ToString());
                        AddRows(configuredRowsCount);
                        semCountChanged = false;
                    }
                    else
                    {
                        int updatedRowsCount = int.Parse(update.FormattedValue.ToString());
                        if (updatedRowsCount != configuredRowsCount)
                        {
                            configuredRowsCount = updatedRowsCount;
                            semCountChanged = true;
                        }
                        // A count that no longer matches the built rows restarts the whole screen.
                        // Stop and Start resolve the symbols again, and the next count reply
                        // rebuilds the rows.
                        if (Rows.Count != updatedRowsCount)
                        {
                            Reset();
                            return;
                        }
                    }
                    // Asking again after every count reply keeps the count polled while running.
                    AskForAwarenessFeatureCount();
                }
                else if (update.Symbol.Name.Equals(AwarenessStructureSize_SymbolName))
                {
                    // Used as the number of bytes read for each element.
                    _genericLinkedList.StructureSize = int.Parse(update.FormattedValue.ToString());
                    AwarenessStructureSize_SymbolName_Configured = true;
                }
                else if (update.Symbol.Name.Equals(AwarenessLinkedListPointer))
                {
                    AwarenessLinkedListPointer_Configured = true;
                    currentRowIx = 0;
                    // The first four bytes of the reply are taken as a 32-bit address.
                    _genericLinkedList.CurrentElementMemoryAddress = BitConverter.ToUInt32(update.Value, 0);
                    // The walk is a chain of requests. Each element is read at its address, its
                    // name strings are resolved, and only then is the next element asked for. See
                    // the ResolvedDbgName case in SetUpdateForStructureMembers.
                    // Before the structure size is known the element would be read with size 0 and never
                    // come back, so the pointer is asked for again. Before this run's count, the pointer
                    // is a reply left over from the run before a Reset and is not repeated.
                    if (AwarenessCount_SymbolName_Configured && !AwarenessStructureSize_SymbolName_Configured)
                        AskForInitialPointer();
                    else
                        AskForNextTCBTask(_genericLinkedList.CurrentElementMemoryAddress, update.Symbol.Device_Id, update.Symbol.Processor_Id);
                }
                else if (update.Symbol.Name.Equals(NextTCBRequestIdentifier))
                {
                    // Elements are handled only once the count, size and head replies have all
                    // arrived.
                    if (IsReadyToProcessLinkedList())
                    {
                        UpdateReceivedTCB(update.Value, update.Symbol.Device_Id, update.Symbol.Processor_Id);
                    }
                }
                else
                {
                    if (IsReadyToProcessLinkedList())
                    {
                        SetUpdateForStructureMembers(update, update.Symbol.Device_Id, update.Symbol.Processor_Id);
                    }
                }
            }
        }

        public override string GetObjectPrefix()
        {
            return EventAggregatorRequesterId;
        }

        /// <summary>
        /// Copying the event to a local first makes the null check and the call use the same
        /// handler list.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            var eh = PropertyChanged;
            if (eh != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                eh(this, e);
            }
        }
        #endregion

        #region Screen methods
        public void Delete()
        {
        }

        /// <summary>
        /// Does nothing unless the last Start found every required symbol. Otherwise it stops and
        /// starts again with the settings and flag saved by that Start.
        /// </summary>
        public void Reset()
        {
            if (isTasksReadyToStart)
            {
                Stop();
                Start(Settings, New_OS_Code);
            }
        }

        /// <summary>
        /// AwarenessModel must be set before this. The initial reads go out only when the list head
        /// and the OSDbg_Mutex structure are both found; otherwise the error is shown and
        /// is_Running stays false.
        /// </summary>
        public void Start(CommunicationSettings settings, Boolean newOS_NetCode)
        {
            New_OS_Code = newOS_NetCode;
            InitStructureFlags();
            Settings = settings;
            _genericLinkedList = new GenericTargetLinkedList(Settings);

            _missingSymbols = new List<string>();
            InitSymbolsInGenericStructure();

            // Only the list head and the base structure can land in _missingSymbols; missing
            // members never block the start.
            isTasksReadyToStart = !_missingSymbols.Any();
            if (isTasksReadyToStart)
            {
                is_Running = true;
                HideMessageError();
                // The three reads go out together and may be answered in any order; the configured
                // flags in Update cope with that.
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
        /// Clears the walk state and flags, and replaces the list object so the next Start begins
        /// with no members. Rows stay as they are until the next count reply rebuilds them.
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
        #endregion  

        #region helpers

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
        /// The base structure is looked up only when the list head was found, so at most one name
        /// is added to _missingSymbols. Every member is optional; one that is not found is left out
        /// of the element reads, and its column stays unfilled.
        /// </summary>
        private void InitSymbolsInGenericStructure()
        {
            ProbeSymbol symbol;

            symbol = AwarenessModel.GetSymbolInformation(AwarenessLinkedListPointer, true, false);
            if ((symbol != null) && symbol.IsValid)
            {
                _genericLinkedList.InitialPointerSymbolName = AwarenessLinkedListPointer;
                _genericLinkedList.InitialPointerSymbol = symbol;

                symbol = AwarenessModel.GetSymbolInformation(AwarenessGenericStructure_SymbolName, true, false);
                if ((symbol != null) && symbol.IsValid)
                {
                    _genericLinkedList.BaseSymbol = symbol;
                    _genericLinkedList.BaseSymboName = AwarenessGenericStructure_SymbolName;


                    symbol = AwarenessModel.GetSymbolInformation("OSDbg_Mutex.OwnerNestingCtr", true, false);
                    if ((symbol != null) && symbol.IsValid)
                    {
                        _genericLinkedList.AddSymbol(symbol, OwnerNestingCounter_SymbolName);
                    }
                    symbol = AwarenessModel.GetSymbolInformation("OSDbg_Mutex.TS", true, false);
                    if ((symbol != null) && symbol.IsValid)
                    {
                        _genericLinkedList.AddSymbol(symbol, TimeStamp_SymbolName);
                    }
                    symbol = AwarenessModel.GetSymbolInformation("OSDbg_Mutex.OwnerOriginalPrio", true, false);
                    if ((symbol != null) && symbol.IsValid)
                    {
                        _genericLinkedList.AddSymbol(symbol, OwnerOriginalPrio_SymbolName);
                    }
                    symbol = AwarenessModel.GetSymbolInformation("OSDbg_Mutex.PendList.NbrEntries", true, false);
                    if ((symbol != null) && symbol.IsValid)
                    {
                        _genericLinkedList.AddSymbol(symbol, PendListEntries_SymbolName);
                    }
                    symbol = AwarenessModel.GetSymbolInformation("OSDbg_Mutex.NamePtr", true, false);
                    if ((symbol != null) && symbol.IsValid)
                    {
                        _genericLinkedList.AddSymbol(symbol, NamePtr_SymbolName);
                    }
                    symbol = AwarenessModel.GetSymbolInformation("OSDbg_Mutex.DbgNamePtr", true, false);
                    // This flag also decides which reply advances the walk to the next element.
                    hptWaitingAvailable = (symbol != null) && symbol.IsValid;
                    if (hptWaitingAvailable)
                    {
                        _genericLinkedList.AddSymbol(symbol, HPTWaiting_SymbolName);
                    }

                    symbol = AwarenessModel.GetSymbolInformation("OSDbg_Mutex.DbgNextPtr", true, false);
                    if ((symbol != null) && symbol.IsValid)
                    {
                        // Tells the list object which member holds the next element's address.
                        _genericLinkedList.SymbolContainingNextElement = DbgNextPtr_SymbolName;
                        _genericLinkedList.AddSymbol(symbol, DbgNextPtr_SymbolName);                       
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
        /// Replaces all rows with count empty rows numbered from 0; for example, 2 gives ItemNum 0
        /// and 1. A count of 0 leaves currentRow null.
        /// </summary>
        private void AddRows(int count)
        {

            rows.Clear();
            for (int i = 0; i < count; i++)
            {
                rows.Add(new MutexRow() {ItemNum = i});
            }
            currentRow = rows.Any() ? rows.First() : null;
            OnPropertyChanged("Rows");
        }

        /// <summary>
        /// The reply to this read lands in Update's list head branch, which resets the row index
        /// and starts a new walk.
        /// </summary>
        private void AskForInitialPointer()
        {
            SendSymbolsToDataSupervisor(_genericLinkedList.InitialPointerSymbol, SymbolSchedulingNumber, Caltalix.Ucprobe.Common.Definitions.TargetTaskType.TaskType.ReadWithCounter);
        }

        /// <summary>
        /// A zero address marks the end of the list. A pending count change then rebuilds the rows,
        /// the index returns to the first row, and the head is read again. Any other address is
        /// read as one whole element of StructureSize bytes, with every known member attached.
        /// </summary>
        private void AskForNextTCBTask(uint memoryAddress, CCES_Device_Id deviceId, CCES_Processor_Id processorId)
        {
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
                // The address is sent as hex text; for example, 0x20001000 becomes "20001000".
                ProbeSymbol symbol = new ProbeSymbol(SymbolsDefinitions.SymbolType.Absolute)
                {
                    MemoryAddressInHex = memoryAddress.ToString("X"),
                    DataType = "os_mutex",
                    SizeInBytes = _genericLinkedList.StructureSize,
                    Name = NextTCBRequestIdentifier,
                    IsStruct = true,
                    IsArray = false,
                    IsPointer = false,
                    Processor_Id = processorId,
                    Device_Id = deviceId,
                    SelectedInterface = _genericLinkedList.BaseSymbol.SelectedInterface
                };
                if (symbol.StructureMembers == null) symbol.StructureMembers = new List<ProbeSymbol>();
                symbol.StructureMembers.Clear();

                foreach (LinkedListSymbol linkedListSymbol in _genericLinkedList.Symbols)
                {
                    ProbeSymbol clon = linkedListSymbol.OriginalSymbol;
                    // Each member sits at the element address plus its offset; for example, offset
                    // 8 in an element at 0x20001000 gives 0x20001008.
                    clon.MemoryAddress = symbol.MemoryAddress + linkedListSymbol.OffSet;
                    clon.Processor_Id = processorId;
                    clon.Device_Id = deviceId;
                    clon.SelectedInterface = _genericLinkedList.BaseSymbol.SelectedInterface;
                    symbol.StructureMembers.Add(clon);
                }
             
                SendSymbolsToDataSupervisor(symbol, SymbolSchedulingNumber, Caltalix.Ucprobe.Common.Definitions.TargetTaskType.TaskType.ReadWithCounter);
            }
        }

        /// <summary>
        /// Splits the element bytes into member values. The next address is stored for later, and
        /// name pointers trigger further reads whose replies finish the element. Other members are
        /// written straight into the current row.
        /// </summary>
        private void UpdateReceivedTCB(byte[] structure, CCES_Device_Id deviceId, CCES_Processor_Id processorId)
        {
            _genericLinkedList.CurrentStructureElement = structure;
            IEnumerable<LinkedListSymbolUpdatedValue> updatedValues = _genericLinkedList.GetStructureValues();
            var nameRequested = false;
            foreach (LinkedListSymbolUpdatedValue value in updatedValues)
            {
                ControlUpdate update = new ControlUpdate(){Symbol = value.OriginalSymbol, 
                    Value = value.Value, 
                    FormattedValue = Infrastructure.Model.Definitions.GetFormattedValue(value.OriginalSymbol.DataType, value.OriginalSymbol.SizeInBytes, value.Value, false)
                                                          };
                if (value.Name.Equals(DbgNextPtr_SymbolName))
                {
                    _genericLinkedList.CurrentElementMemoryAddress = BitConverter.ToUInt32(value.Value, 0);
                }
                else if (value.Name.Equals(NamePtr_SymbolName))
                {
                    nameRequested = true;
                    AskForName(update, deviceId, processorId);
                }
                else if (value.Name.Equals(HPTWaiting_SymbolName))
                {
                    AskForDbgName(update, deviceId, processorId);
                }
                else
                {
                    SetUpdateForStructureMembers(update, deviceId, processorId);
                }
            }

            // With no debug name member and no name requested, no further reply will come for this
            // element, so the walk advances here.
            if (!hptWaitingAvailable && !nameRequested)
            {
                currentRowIx++;
                AskForNextTCBTask(_genericLinkedList.CurrentElementMemoryAddress, deviceId, processorId);
            }
        }

        /// <summary>
        /// Reads StringLengthDefaultNumChars bytes at the address held in NamePtr, typed like the
        /// NamePtr member. The reply is named ResolvedName and reaches SetUpdateForStructureMembers
        /// through Update's last branch.
        /// </summary>
        private void AskForName(ControlUpdate update, CCES_Device_Id deviceId, CCES_Processor_Id processorId)
        {
            uint memoryAddress = BitConverter.ToUInt32(update.Value, 0);
            ProbeSymbol namePtrSymbol = AwarenessModel.GetSymbolInformation("OSDbg_Mutex.NamePtr", true, false);

            ProbeSymbol nameSymbol = new ProbeSymbol(SymbolsDefinitions.SymbolType.Absolute)
            {
                MemoryAddressInHex = memoryAddress.ToString("X", CultureInfo.InvariantCulture),
                SizeInBytes = MutexesViewModel.StringLengthDefaultNumChars,
                DataType = namePtrSymbol.DataType,
                Name = ResolvedName_SymbolName,
                Processor_Id = processorId,
                Device_Id = deviceId,
                SelectedInterface = update.Symbol.SelectedInterface
            };
            
            SendSymbolsToDataSupervisor(nameSymbol, SymbolSchedulingNumber, Caltalix.Ucprobe.Common.Definitions.TargetTaskType.TaskType.ReadWithCounter);
        }

        /// <summary>
        /// Same read for the DbgNamePtr member; its ResolvedDbgName reply finishes the element and
        /// requests the next one.
        /// </summary>
        private void AskForDbgName(ControlUpdate update, CCES_Device_Id deviceId, CCES_Processor_Id processorId)
        {
            uint memoryAddress = BitConverter.ToUInt32(update.Value, 0);
            ProbeSymbol namePtrSymbol = AwarenessModel.GetSymbolInformation("OSDbg_Mutex.DbgNamePtr", true, false);

            ProbeSymbol nameSymbol = new ProbeSymbol(SymbolsDefinitions.SymbolType.Absolute)
            {
                MemoryAddressInHex = memoryAddress.ToString("X", CultureInfo.InvariantCulture),
                SizeInBytes = MutexesViewModel.StringLengthDefaultNumChars,
                DataType = namePtrSymbol.DataType,
                Name = ResolvedDbgName_SymbolName,
                Processor_Id = processorId,
                Device_Id = deviceId,
                SelectedInterface = update.Symbol.SelectedInterface
            };

            SendSymbolsToDataSupervisor(nameSymbol, SymbolSchedulingNumber, TargetTaskType.TaskType.ReadWithCounter);
        }

        /// <summary>
        /// Writes a value into the row at currentRowIx, chosen by symbol name; names the switch
        /// does not list are ignored. When the index has run past the last row, nothing is stored
        /// and the index returns to 0.
        /// </summary>
        private void SetUpdateForStructureMembers(ControlUpdate update, CCES_Device_Id deviceId, CCES_Processor_Id processorId)
        {
            if (Rows.Count > currentRowIx)
            {
                currentRow = Rows[currentRowIx];
                switch (update.Symbol.Name)
                {
                    case ResolvedName_SymbolName:
                        // The stored size is StringLengthDefaultNumBytes, not the number of bytes
                        // read.
                        currentRow.NameSize = StringLengthDefaultNumBytes;
                        currentRow.NameType = update.Symbol.DataType;
                        currentRow.Name = update.Value;
                        // When a debug name is still to come, the walk waits for that reply
                        // instead.
                        if (!hptWaitingAvailable)
                        {
                            currentRowIx++;
                            AskForNextTCBTask(_genericLinkedList.CurrentElementMemoryAddress, deviceId, processorId);
                        }
                        break;
                    // The debug name is the last reply expected for an element. Receiving it moves
                    // to the next row and requests the element at the address taken from
                    // DbgNextPtr. If the DbgNamePtr member was not found in the symbols, the name
                    // reply, or the element itself when it has no name, moves the walk on instead.
                    case ResolvedDbgName_SymbolName:
                        currentRow.HPTWaitingSize = StringLengthDefaultNumBytes;
                        currentRow.HPTWaitingType = update.Symbol.DataType;
                        currentRow.HPTWaiting = update.Value;
                        currentRowIx++;
                        AskForNextTCBTask(_genericLinkedList.CurrentElementMemoryAddress, deviceId, processorId);
                        break;
                    case OwnerNestingCounter_SymbolName:
                        currentRow.CounterSize = update.Symbol.SizeInBytes;
                        currentRow.CounterType = update.Symbol.DataType;
                        currentRow.Counter = update.Value;
                        break;
                    case TimeStamp_SymbolName:
                        currentRow.TimeStampSize = update.Symbol.SizeInBytes;
                        currentRow.TimeStampType = update.Symbol.DataType;
                        currentRow.TimeStamp = update.Value;
                        break;
                    case OwnerOriginalPrio_SymbolName:
                        currentRow.OwnerOriginalPrioSize = update.Symbol.SizeInBytes;
                        currentRow.OwnerOriginalPrioType = update.Symbol.DataType;
                        currentRow.OwnerOriginalPrio = update.Value;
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
                currentRowIx = 0;
            }
        }

        /// <summary>
        /// Re-sent after every count reply, so the count is read repeatedly.
        /// </summary>
        private void AskForAwarenessFeatureCount()
        {
            ProbeSymbol symbol = AwarenessModel.GetSymbolInformation(AwarenessCount_SymbolName, true, false);
            SendSymbolsToDataSupervisor(symbol, SymbolSchedulingNumber, Caltalix.Ucprobe.Common.Definitions.TargetTaskType.TaskType.ReadWithCounter);
        }

        private void AskForAwarenessStructureSize()
        {
            ProbeSymbol symbol = AwarenessModel.GetSymbolInformation(AwarenessStructureSize_SymbolName, true, false);
            SendSymbolsToDataSupervisor(symbol, SymbolSchedulingNumber, Caltalix.Ucprobe.Common.Definitions.TargetTaskType.TaskType.ReadWithCounter);
        }

        /// <summary>
        /// Hands the symbol to the shared dispatcher with this object as the receiver, under a
        /// request group named from the screen id plus "_Mutexes".
        /// </summary>
        private void SendSymbolsToDataSupervisor(ProbeSymbol assignedSymbol, int count, TargetTaskType.TaskType task)
        {
            Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser.SendSymbolsToSymbolsDispatcher.Instance
                    .SendSymbolsToCommunications(assignedSymbol, this,
                    AwarenessModel.ScreenId + "_Mutexes", task, count, null, false, false, true);

        }

        /// <summary>
        /// Marked Conditional("DEBUG"), so calls to it are removed from builds without DEBUG
        /// defined. It checks that the name is a property of this object.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG"), System.Diagnostics.DebuggerStepThrough]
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
        /// Collapses the error strip by setting its height to 0; nothing happens while no
        /// MutexesView is attached.
        /// </summary>
        private void HideMessageError()
        {
            MutexesView view = AwarenessView as MutexesView;
            if (view != null)
            {
                view.grdError.Height = 0;
            }
        }

        /// <summary>
        /// If the list head is among the missing names, the configuration message replaces the
        /// list. Otherwise each name is wrapped in dashes; for example, ["OSDbg_Mutex"] appends " -
        /// OSDbg_Mutex - " to the prefix.
        /// </summary>
        private void ShowMessageErrorForMissingSymbols(List<string> _missingSymbols)
        {
            string message = "uC/Probe was unable to find the following required symbols : ";
            string missingSymbolsNames = string.Empty;
            foreach (string symbol in _missingSymbols)
            {
                if (symbol.Equals(AwarenessLinkedListPointer))
                {
                    message = LinkedListPtrErrMessage;
                    missingSymbolsNames = string.Empty;
                    break;
                }
                else
                {
                    missingSymbolsNames = missingSymbolsNames + " - " + symbol + " - ";
                }
            }
            message += missingSymbolsNames;

            ShowMessageError(message);
        }

        /// <summary>
        /// Opens the error strip to a height of 50 and shows the message; nothing happens while no
        /// MutexesView is attached.
        /// </summary>
        private void ShowMessageError(string message)
        {
            MutexesView view = AwarenessView as MutexesView;
            if (view != null)
            {
                view.grdError.Height = 50;
                view.txtErrorMessage.Text = message;
            }
        }
        #endregion
    }
}
