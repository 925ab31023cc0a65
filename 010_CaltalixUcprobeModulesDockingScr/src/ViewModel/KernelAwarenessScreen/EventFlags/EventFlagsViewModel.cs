using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Controls;

using Caltalix.Ucprobe.Common;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using Caltalix.Ucprobe.Common.Definitions;
using Caltalix.Ucprobe.Common.Settings.Application;
using Caltalix.Ucprobe.Infrastructure.View.Screen;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.License;
using static Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions;
using Caltalix.Ucprobe.Modules.Docking.Screens.View.KernelAwarenessScreen.EventFlags;
using Caltalix.Ucprobe.Modules.Docking.Screens.Model.Common;
using Caltalix.Ucprobe.Modules.Docking.Screens.Model.KernelAwarenessScreen.Common;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.KernelAwarenessScreen.EventFlags
{
    /// <summary>
    /// EventFlagsViewModel
    /// </summary>
    public sealed class EventFlagsViewModel : CustomControl, IAwarenessScreenPart, INotifyPropertyChanged, IUpdate, IRunnableScreen, ITCPAwarenessScreenPart, IKernelAwarenessScreenPart
    {
        #region Constants

        private const string LinkedListPtrErrMessage = "In order to display OS variables in this screen, set the macro OS_CFG_FLAG_EN to 1 in your os_cfg.h file and rebuild the ELF file.";
        private const int SymbolSchedulingNumber = 1;

        private const string EventAggregatorRequesterId = "EventFlagsViewModel";

        private const string AwarenessCount_SymbolName = "OSFlagQty";
        private const string AwarenessStructureSize_SymbolName = "OSDbg_FlagGrpSize";
        private const string AwarenessLinkedListPointer = "OSFlagDbgListPtr";
        private const string AwarenessGenericStructure_SymbolName = "OSDbg_FlagGrp";

        private const string ResolvedName_SymbolName = "ResolvedName";
        private const string ResolvedDbgName_SymbolName = "ResolvedDbgName";
        private const int StringLengthDefaultNumChars = 32;
        private const int StringLengthDefaultNumBytes = 4;
        #region Generic Structure Related Members

        private const string NextTCBRequestIdentifier = "NEXT_FLAG";

        private const string NamePtr_SymbolName = "NamePtr";
        private const string Flags_SymbolName = "Flags";
        private const string TimeStamp_SymbolName = "TS";
        private const string PendListEntries_SymbolName = "PendList.NbrEntries";
        private const string HPTWaiting_SymbolName = "DbgNamePtr";

        private const string DbgNextPtr_SymbolName = "DbgNextPtr";

        #endregion

        #endregion

        #region Fields

        /// <summary>
        /// Collection of event flag rows
        /// </summary>
        private ObservableCollection<EventFlagRow> rows;

        #region Generic Structure Related Memebers

        /// <summary>
        /// Used to manipulate generic structure
        /// </summary>
        private GenericTargetLinkedList _genericLinkedList;

        /// <summary>
        /// Inicates if tasks are ready to start
        /// </summary>
        private bool isTasksReadyToStart;

        /// <summary>
        /// List of missing mandatory symbols
        /// </summary>
        private List<string> _missingSymbols;

        private EventFlagRow currentRow; // Row that is being filled-out

        private int currentRowIx; // Current Row to fill-out, can be 0..nTasks

        private int configuredRowsCount;
        private bool isRowsCountConfigured;
        private bool semCountChanged;

        /// <summary>
        /// Indicates if a required symbol has been associated to this screen
        /// </summary>
        private bool AwarenessCount_SymbolName_Configured;

        /// <summary>
        /// Indicates if a required symbol has been associated to this screen
        /// </summary>
        private bool AwarenessStructureSize_SymbolName_Configured;

        /// <summary>
        /// Indicates if a required symbol has been associated to this screen
        /// </summary>
        private bool AwarenessLinkedListPointer_Configured;

        #endregion

        /// <summary>
        /// Is the model running updates?
        /// </summary>
        private bool is_Running;
        private bool hptWaitingAvailable;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the EventFlagsViewModel class
        /// </summary>
        public EventFlagsViewModel()
        {
            RegisteredName = NamingService.Register(this);
            UpdateWhenVisible = true;
            HideMessageError();
        }
        #endregion
        #region Events

        /// <summary>
        /// PropertyChangedEventHandler
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Properties

        #region IKernelAwarenessScreenPart

        public KernelAwarenessPart KernelAwarenessPart
        {
            get { return KernelAwarenessPart.Eventflags; }
        }

        #endregion

        #region ITCPAwarenessScreenPart

        public TCP_IP_Awareness_Part TcpIpAwarenessPart
        {
            get { return TCP_IP_Awareness_Part.Unknown; }
        }

        #endregion

        /// <summary>
        /// View
        /// </summary>
        public UserControl AwarenessView { get; set; }
        
        /// <summary>
        /// Gets the awareness part id
        /// </summary>
        public string AwarenessPartId
        {
            get
            {
                return RegisteredName;
            }
        }

        /// <summary>
        /// Gets or sets the screen part state
        /// </summary>
        public bool IsEnabled { get; set; }

        /// <summary>
        /// Gets or sets the model
        /// </summary>
        public IAwarenessScreen AwarenessModel { get; set; }

        #region Members for event flags screen part

        /// <summary>
        /// Gets the event flag rows
        /// </summary>
        public ObservableCollection<EventFlagRow> Rows
        {
            get
            {
                return rows;
            }
        }

        #endregion

        #region Private members

        /// <summary>
        /// Gets or sets a value which inficates whether to throw if a invalid property is used
        /// </summary>
        private bool ThrowOnInvalidPropertyName { get; set; }

        /// <summary>
        /// Gets or sets the communication settings
        /// </summary>
        private CommunicationSettings Settings { get; set; }

        /// <summary>
        /// Indicates If the OS running on the target is the new OS core. (The new network core)
        /// </summary>
        private bool New_OS_Code { get; set; }

        #endregion

        #endregion

        #region Public Methods
        /// <summary>
        /// Indicates the auto fit requested
        /// </summary>
        public void ExecuteAutoFit()
        {
            //no implementation needed
        }

        /// <summary>
        /// Init function
        /// </summary>
        public void Init()
        {

            // The named constant is only reused here as the feature value cast to the license
            // enum; the flag result picks which view variant is built.
            if (!LicenseDefinitions.LicenseObjects.OS_III_KA_FEATURES.HasFlag((LicenseDefinitions.OS_III_KA_Features)StringLengthDefaultNumChars))
            {
                AwarenessView = new EventFlagsView(false)
                {
                    ViewModelReference = this
                };
            }
            else
            {
                AwarenessView = new EventFlagsView(true)
                {
                    ViewModelReference = this
                };
            }

            rows = new ObservableCollection<EventFlagRow>();
            configuredRowsCount = 0;
            isRowsCountConfigured = false;
            is_Running = false;
        }

        /// <summary>
        /// Function to get the UI view
        /// </summary>
        /// <returns>UI object</returns>
        public UserControl GetView()
        {
            return AwarenessView;
        }

        /// <summary>
        /// Handle file updates
        /// </summary>
        /// <param name="command">Message info structure</param>
        public void OnChangedFilepaths(SymbolBrowserGetChangedFilepathsCommandResponse command)
        {
            //no implementation needed cause we don't have vars attached
        }

        /// <summary>
        /// Update as variable updated
        /// </summary>
        /// <param name="update">updated variable</param>
        public override void Update(ControlUpdate update)
        {
            if (is_Running)
            {
                update.FormattedValue = update.Symbol.DataType.GetFormattedValue(update.Symbol.SizeInBytes, update.Value);

                #region Generic Structure

                if (update.Symbol.Name.Equals(AwarenessCount_SymbolName))
                {
                    AwarenessCount_SymbolName_Configured = true;

                    // The first count received sizes the table at once. Later counts only record a
                    // change, which is applied at the end of the walk; a row total that differs
                    // from the new count forces a full Stop/Start instead.
                    if (!isRowsCountConfigured)
                    {
                        isRowsCountConfigured = true;
                        // int.Parse throws on a formatted value that is not a plain integer, so
                        // the count symbol must format as decimal digits.
                        configuredRowsCount =
                            int.Parse(update.FormattedValue.ToString());
                        AddRows(configuredRowsCount);
                        semCountChanged = false;
                    }
                    else
                    {
                        int newDetectedRowsCount =
                                            int.Parse(update.FormattedValue.ToString());
                        if (newDetectedRowsCount != configuredRowsCount)
                        {
                            configuredRowsCount = newDetectedRowsCount;

                            semCountChanged = true;
                        }

                        // Reset only restarts when Start found every required symbol; otherwise
                        // this does nothing.
                        if (Rows.Count != newDetectedRowsCount)
                        {
                            Reset();
                            return;
                        }
                    }

                    // The count is requested again after every reply, so it is polled as long as
                    // the screen runs.
                    AskForAwarenessFeatureCount();
                }
                else
                    if (update.Symbol.Name.Equals(AwarenessStructureSize_SymbolName))
                    {
                        _genericLinkedList.StructureSize = int.Parse(update.FormattedValue.ToString());
                        AwarenessStructureSize_SymbolName_Configured = true;
                    }
                    else
                        if (update.Symbol.Name.Equals(AwarenessLinkedListPointer))
                        {
                            // Every head-pointer update starts a new walk, so row filling always
                            // begins again at row 0.
                            AwarenessLinkedListPointer_Configured = true;

                            currentRowIx = 0;

                            // The pointer is read as 4 bytes, so this walk assumes 32-bit target
                            // addresses; an update shorter than 4 bytes makes BitConverter throw.
                            _genericLinkedList.CurrentElementMemoryAddress = BitConverter.ToUInt32(update.Value, 0);
                            // Before the structure size is known the element would be read with size 0 and never
                            // come back, so the pointer is asked for again. Before this run's count, the pointer
                            // is a reply left over from the run before a Reset and is not repeated.
                            if (AwarenessCount_SymbolName_Configured && !AwarenessStructureSize_SymbolName_Configured)
                                AskForInitialPointer();
                            else
                                AskForNextTCBTask(_genericLinkedList.CurrentElementMemoryAddress, update.Symbol.Device_Id,
                                                  update.Symbol.Processor_Id);
                        }
                        else
                            if (update.Symbol.Name.Equals(NextTCBRequestIdentifier))
                            {
                                // Element data is ignored until the count, the structure size and
                                // the head pointer have all been received since Start; before that
                                // the offsets and sizes are not known.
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

                #endregion
            }
        }

        /// <summary>
        /// Function to get specific object identifier
        /// </summary>
        /// <returns>string identifier</returns>
        public override string GetObjectPrefix()
        {
            return EventAggregatorRequesterId;
        }

        /// <summary>
        /// Function to invoke the property change event
        /// </summary>
        /// <param name="propertyName">property name</param>
        public void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (null == handler) return;
            var arguments = new PropertyChangedEventArgs(propertyName);
            handler(this, arguments);
        }

        /// <summary>
        /// Delete all registered symbols from the screen
        /// </summary>
        public void Delete()
        {
            //no implementation needed
        }

        /// <summary>
        /// Reset all registered symbols from the screen and ask them value a fresh value
        /// </summary>
        public void Reset()
        {
            if (isTasksReadyToStart)
            {
                #region Stop 
                Stop();
                Start(Settings, New_OS_Code);
                #endregion
            }
        }

        #region IRunnableScreen implementation

        /// <summary>
        /// Fun used to Start awarenes screen
        /// </summary>
        /// <param name="settings">Communication settings</param>
        /// <param name="newOS_NetCode">OS_Net Code version used</param>
        public void Start(CommunicationSettings settings, bool newOS_NetCode)
        {
            #region Initialize variables

            // Setup order matters: the flags are cleared and the settings stored before the linked
            // list is built from them, and the symbol lookup needs that list to exist.
            New_OS_Code = newOS_NetCode;
            InitStructureFlags();
            Settings = settings;

            #region Init symbols required for generic linked list

            _genericLinkedList = new GenericTargetLinkedList(Settings);

            _missingSymbols = new List<string>();

            InitSymbolsInGenericStructure();

            // Only the head pointer and the structure symbol are required; missing member symbols
            // do not block Start.
            isTasksReadyToStart = !_missingSymbols.Any();

            #endregion

            #endregion

            if (isTasksReadyToStart)
            {
                is_Running = true;

                HideMessageError();

                // These three replies set the flags checked by IsReadyToProcessLinkedList. The
                // head pointer reply starts the walk, but element data is processed only after all
                // three have been received.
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
        /// Fun used to Stop awarenes screen
        /// </summary>
        public void Stop()
        {
            // Clearing is_Running makes Update drop any replies still on their way. A new
            // linked-list object discards the structure size and the element address.
            is_Running = false;

            #region Reset
            _genericLinkedList = new GenericTargetLinkedList(Settings);

            configuredRowsCount = 0;
            isRowsCountConfigured = false;
            semCountChanged = false;
            currentRowIx = 0;
            InitStructureFlags();

            #endregion
        }

        #endregion

        #endregion

        #region Private Methods

        #region Overall Structure Members

        /// <summary>
        /// FUnction to Initialize flags for the structure
        /// </summary>
        private void InitStructureFlags()
        {
            AwarenessCount_SymbolName_Configured = false;
            AwarenessStructureSize_SymbolName_Configured = false;
            AwarenessLinkedListPointer_Configured = false;
        }

        /// <summary>
        /// Function used to check if overall structure is ready to get updated. 
        /// This will check if flags for required symbols are set to true
        /// </summary>
        /// <returns>True if ready, false if not</returns>
        private bool IsReadyToProcessLinkedList()
        {
            return AwarenessCount_SymbolName_Configured &&
                   AwarenessStructureSize_SymbolName_Configured &&
                   AwarenessLinkedListPointer_Configured;
        }

        #endregion

        #region Generic Structure Members

        /// <summary>
        /// Function used to initilized all symbols in the structure and populate the list of missing symbols
        /// </summary>
        private void InitSymbolsInGenericStructure()
        {
            #region Initialize Symbols

            #region Even to track

            //Symbols 
            ProbeSymbol originalInitialPointerSymbol = AwarenessModel.GetSymbolInformation(AwarenessLinkedListPointer,
                                                                                           true, false);

            // The head pointer is checked first; when it is missing, the structure symbol is not
            // looked up, so only that one symbol is reported.
            if ((originalInitialPointerSymbol != null) && (originalInitialPointerSymbol.IsValid))
            {
                _genericLinkedList.InitialPointerSymbolName = AwarenessLinkedListPointer;
                _genericLinkedList.InitialPointerSymbol = originalInitialPointerSymbol;

                ProbeSymbol originalSymbol =
                    AwarenessModel.GetSymbolInformation(AwarenessGenericStructure_SymbolName, true, false);

                if ((originalSymbol != null) && (originalSymbol.IsValid))
                {

                _genericLinkedList.BaseSymbol = originalSymbol;
                _genericLinkedList.BaseSymboName = AwarenessGenericStructure_SymbolName;


                    //Flags
                    ProbeSymbol originalFlags_Symbol =
                        AwarenessModel.GetSymbolInformation("OSDbg_FlagGrp.Flags", true, false);
                    if ((originalFlags_Symbol != null) && (originalFlags_Symbol.IsValid))
                    {
                        _genericLinkedList.AddSymbol(originalFlags_Symbol, Flags_SymbolName);
                    }

                    // TimeStamp
                    ProbeSymbol originalTS_Symbol = AwarenessModel.GetSymbolInformation("OSDbg_FlagGrp.TS", true, false);
                    if ((originalTS_Symbol != null) && (originalTS_Symbol.IsValid))
                    {
                        _genericLinkedList.AddSymbol(originalTS_Symbol, TimeStamp_SymbolName);
                    }

                    // # Tasks Waiting
                    ProbeSymbol originalTasksWaiting = AwarenessModel.GetSymbolInformation("OSDbg_FlagGrp.PendList.NbrEntries", true,false);
                    if ((originalTasksWaiting != null) && (originalTasksWaiting.IsValid))
                    {
                        _genericLinkedList.AddSymbol(originalTasksWaiting, PendListEntries_SymbolName);
                    }

                    // NamePtr
                    ProbeSymbol originalNamePtr_Symbol = AwarenessModel.GetSymbolInformation("OSDbg_FlagGrp.NamePtr", true, false);
                    if ((originalNamePtr_Symbol != null) && (originalNamePtr_Symbol.IsValid))
                    {
                        _genericLinkedList.AddSymbol(originalNamePtr_Symbol, NamePtr_SymbolName);
                    }

                    //HPTWaiting
                    ProbeSymbol originalHPTWating_Symbol = AwarenessModel.GetSymbolInformation("OSDbg_FlagGrp.DbgNamePtr", true,false);
                    hptWaitingAvailable = (originalHPTWating_Symbol != null) && (originalHPTWating_Symbol.IsValid);
                    if (hptWaitingAvailable)
                    {
                        _genericLinkedList.AddSymbol(originalHPTWating_Symbol, HPTWaiting_SymbolName);
                    }

                    //DbgNextPtr_Symbol
                    ProbeSymbol originalTCBNextPtr_Symbol = AwarenessModel.GetSymbolInformation("OSDbg_FlagGrp.DbgNextPtr", true, false);

                    // DbgNextPtr is marked as the member that links to the next element, and it is
                    // also added as a member so its value appears among the structure values.
                    if ((originalTCBNextPtr_Symbol != null) && (originalTCBNextPtr_Symbol.IsValid))
                    {
                        _genericLinkedList.SymbolContainingNextElement = DbgNextPtr_SymbolName;

                        _genericLinkedList.AddSymbol(originalTCBNextPtr_Symbol, DbgNextPtr_SymbolName);
                    }

                    #endregion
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

            #endregion
        }

        #region Tcb List Update

        /// <summary>
        /// Add rows for event flag groups to screen part
        /// </summary>
        /// <param name="count">The event flag groups count</param>
        private void AddRows(int count)
        {
            rows.Clear();

            for (int i = 0; i < count; i++)
            {
                rows.Add(new EventFlagRow { ItemNum = i });
            }
            if (rows.Any())
            {
                // currentRow is null when the count is zero, and then no rows are filled.
                currentRow = rows.First();
            }
            else
            {
                currentRow = null;
            }

            OnPropertyChanged("Rows");
        }

        #endregion

        private void AskForInitialPointer()
        {
            SendSymbolsToDataSupervisor(_genericLinkedList.InitialPointerSymbol, SymbolSchedulingNumber, TargetTaskType.TaskType.ReadWithCounter);
        }


        /// <summary>
        /// Ask to get next generic structure element
        /// </summary>
        /// <param name="memoryAddress">The memory address of element to get data</param>
        /// <param name="deviceId">the device id</param>
        /// <param name="processorId">the processor id</param>
        private void AskForNextTCBTask(uint memoryAddress, CCES_Device_Id deviceId, CCES_Processor_Id processorId)
        {
            //check if we finished getting all elements
            if (memoryAddress == 0) //ho are done
            {
                if (semCountChanged)
                {
                    AddRows(configuredRowsCount);
                    semCountChanged = false;
                }

                currentRowIx = 0;

                AskForInitialPointer();
            }
            else // We need to ask for more generic structure elements
            {
                //Request Symbol
                var nextSymbol = new ProbeSymbol(SymbolsDefinitions.SymbolType.Variable)
                {
                    MemoryAddressInHex = memoryAddress.ToString("X"),
                    DataType = "os_flag_grp",
                    SizeInBytes = _genericLinkedList.StructureSize,
                    Name = NextTCBRequestIdentifier,
                    IsStruct = true,
                    IsArray = false,
                    IsPointer = false,
                    Processor_Id = processorId,
                    Device_Id = deviceId,
                    SelectedInterface = _genericLinkedList.BaseSymbol.SelectedInterface,
                };
                //create structure meambers
                if (nextSymbol.StructureMembers == null)
                {
                    nextSymbol.StructureMembers = new List<ProbeSymbol>();
                }

                // Members are rebuilt from the linked-list symbols on every request, so none are
                // carried over from an earlier element.
                nextSymbol.StructureMembers.Clear();

                // Only members whose symbols were found at Start are read, so a missing optional
                // member simply leaves its column unfilled.
                foreach (var linkedListSymbol in _genericLinkedList.Symbols)
                {
                    var symbol = linkedListSymbol.OriginalSymbol;
                    // Each member is placed at the element's address plus its offset inside the
                    // structure. For example, an element at 0x20001000 with a member offset of 8
                    // puts that member at 0x20001008. The same symbol objects are changed in place
                    // for every element.
                    symbol.MemoryAddress = nextSymbol.MemoryAddress + linkedListSymbol.OffSet;
                    symbol.Processor_Id = processorId; // Add proper processors IDs
                    symbol.Device_Id = deviceId;
                    symbol.SelectedInterface = _genericLinkedList.BaseSymbol.SelectedInterface;
                    nextSymbol.StructureMembers.Add(symbol);
                }

                SendSymbolsToDataSupervisor(nextSymbol, SymbolSchedulingNumber, TargetTaskType.TaskType.ReadWithCounter);
            }
        }


        /// <summary>
        /// Updates the generic structure
        /// </summary>
        /// <param name="structure">support structure for linked list element</param>
        /// <param name="deviceId">devide id</param>
        /// <param name="processorId">processor id</param>
        private void UpdateReceivedTCB(byte[] structure, CCES_Device_Id deviceId, CCES_Processor_Id processorId)
        {
            //update structure with new element
            _genericLinkedList.CurrentStructureElement = structure;

            var nameRequested = false;
            //Updates contain symbol original name 
            foreach (var symbolUpdatedValue in _genericLinkedList.GetStructureValues())
            {
                //create update that mimics origianl update comming from communications
                var originalUpdate = new ControlUpdate
                {
                    Symbol = symbolUpdatedValue.OriginalSymbol,
                    Value = symbolUpdatedValue.Value,
                    FormattedValue = symbolUpdatedValue.OriginalSymbol.DataType.GetFormattedValue(
                        symbolUpdatedValue.OriginalSymbol.SizeInBytes,
                        symbolUpdatedValue.Value)
                };

                //Check if we have a newly obtained name ptr,
                // 
                //we are interested in getting it's value extracted from linked list structure to later pass it along to a request for actual name value
                if (symbolUpdatedValue.Name.Equals(DbgNextPtr_SymbolName))
                {
                    // Only saves the next element's address; the request for it is sent later,
                    // once the debug name of this element has been received, so one element is
                    // fully read before the next is fetched.
                    _genericLinkedList.CurrentElementMemoryAddress = BitConverter.ToUInt32(symbolUpdatedValue.Value, 0);
                }
                else
                    if (symbolUpdatedValue.Name.Equals(NamePtr_SymbolName))
                    {
                        nameRequested = true;
                        AskForName(originalUpdate, deviceId, processorId);
                    }
                    else
                        if (symbolUpdatedValue.Name.Equals(HPTWaiting_SymbolName))
                        {
                            AskForDbgName(originalUpdate, deviceId, processorId);
                        }
                        else
                        {
                            //check for all members of linked list, we dont need updates for next pointer element
                            SetUpdateForStructureMembers(originalUpdate, deviceId, processorId);
                        }
            }

            if (!hptWaitingAvailable && !nameRequested)
            {
                currentRowIx++;
                AskForNextTCBTask(_genericLinkedList.CurrentElementMemoryAddress, deviceId, processorId);
            }
        }

        /// <summary>
        /// Sends a request for name symbols
        /// </summary>
        /// <param name="update">the update</param>
        /// <param name="deviceId">device id</param>
        /// <param name="processorId">processor id</param>
        private void AskForName(ControlUpdate update, CCES_Device_Id deviceId, CCES_Processor_Id processorId)
        {
            // The pointer value is used as the address of the name string; a fixed 32 characters
            // are read from there.
            uint originalMemAddress = BitConverter.ToUInt32(update.Value, 0);
            //Get orginal namePtr Symbol to copy it's type
            var originalNamePtr = AwarenessModel.GetSymbolInformation("OSDbg_FlagGrp.NamePtr", true, false);

            ProbeSymbol nextSymbol = new ProbeSymbol(SymbolsDefinitions.SymbolType.Variable)
            {
                MemoryAddressInHex = originalMemAddress.ToString("X", CultureInfo.InvariantCulture),
                SizeInBytes = EventFlagsViewModel.StringLengthDefaultNumChars,
                DataType = originalNamePtr.DataType,
                Name = ResolvedName_SymbolName,
                Processor_Id = processorId,
                Device_Id = deviceId,
                SelectedInterface = update.Symbol.SelectedInterface,
            };

            SendSymbolsToDataSupervisor(nextSymbol, SymbolSchedulingNumber, TargetTaskType.TaskType.ReadWithCounter);
        }

        /// <summary>
        /// Sends a request for debug name
        /// </summary>
        /// <param name="update">support update structure</param>
        /// <param name="deviceId">device id</param>
        /// <param name="processorId">processor id</param>
        private void AskForDbgName(ControlUpdate update, CCES_Device_Id deviceId, CCES_Processor_Id processorId)
        {
            uint originalMemAddress = BitConverter.ToUInt32(update.Value, 0);
            //Get orginal namePtr Symbol to copy it's type
            var originalDbgNamePtr = AwarenessModel.GetSymbolInformation("OSDbg_FlagGrp.DbgNamePtr", true, false);

            ProbeSymbol nextSymbol = new ProbeSymbol(SymbolsDefinitions.SymbolType.Variable)
            {
                MemoryAddressInHex = originalMemAddress.ToString("X", CultureInfo.InvariantCulture),
                SizeInBytes = EventFlagsViewModel.StringLengthDefaultNumChars,
                DataType = originalDbgNamePtr.DataType,
                Name = ResolvedDbgName_SymbolName,
                Processor_Id = processorId,
                Device_Id = deviceId,
                SelectedInterface = update.Symbol.SelectedInterface,
            };

            SendSymbolsToDataSupervisor(nextSymbol, SymbolSchedulingNumber, TargetTaskType.TaskType.ReadWithCounter);
        }


        /// <summary>
        /// Updates the specific structure members values 
        /// </summary>
        /// <param name="update">support structure for linked list element</param>.
        /// <param name="deviceId">The Device Id</param>
        /// <param name="processorId">The Processor Id</param>
        private void SetUpdateForStructureMembers(ControlUpdate update, CCES_Device_Id deviceId, CCES_Processor_Id processorId)
        {
            // The row index is only trusted while it stays below Rows.Count; values for a missing
            // row fall through to the else branch.
            if (Rows.Count > currentRowIx)
            {
                currentRow = Rows[currentRowIx];

                switch (update.Symbol.Name)
                {
                    case ResolvedName_SymbolName:
                        //Name does not come with te property we must manually set it 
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
                    case Flags_SymbolName:
                        currentRow.FlagsSize = update.Symbol.SizeInBytes;
                        currentRow.FlagsType = update.Symbol.DataType;
                        currentRow.Flags = update.Value;
                        break;
                    case TimeStamp_SymbolName:
                        currentRow.TimeStampSize = update.Symbol.SizeInBytes;
                        currentRow.TimeStampType = update.Symbol.DataType;
                        currentRow.TimeStamp = update.Value;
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
                // An element arrived for an index beyond the known rows, for example when the list
                // grew before the count was read again; the index wraps to 0 instead of writing
                // past the collection.
                currentRowIx = 0;
            }
        }

        /// <summary>
        /// Ask For the configured event flag group count
        /// </summary>
        private void AskForAwarenessFeatureCount()
        {
            //Request the event flag group count:
            ProbeSymbol assignedSymbol = AwarenessModel.GetSymbolInformation(AwarenessCount_SymbolName, true, false);

            SendSymbolsToDataSupervisor(assignedSymbol, SymbolSchedulingNumber, TargetTaskType.TaskType.ReadWithCounter);
        }

        /// <summary>
        /// Request for the size of the Flags Struct
        /// </summary>
        private void AskForAwarenessStructureSize()
        {
            //Request the size of the object:
            ProbeSymbol assignedSymbol = AwarenessModel.GetSymbolInformation(AwarenessStructureSize_SymbolName, true,false);

            SendSymbolsToDataSupervisor(assignedSymbol, SymbolSchedulingNumber, TargetTaskType.TaskType.ReadWithCounter);
        }

        #endregion

        /// <summary>
        /// Common function to send request for symbols
        /// </summary>
        /// <param name="assignedSymbol">assigned symbol</param>
        /// <param name="count">count</param>
        /// <param name="task">request taks</param>
        private void SendSymbolsToDataSupervisor(ProbeSymbol assignedSymbol, int count, TargetTaskType.TaskType task)
        {
            // Requests are grouped under this screen's id plus "_EventFlags", so replies come back
            // to this view model through Update.
            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(assignedSymbol, this, AwarenessModel.ScreenId + "_EventFlags", task, count, null, false, false, true);
        }

        /// <summary>
        /// Checks if the property already exists.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        private void VerifyPropertyName(string propertyName)
        {
            //// Verify that the property name matches a real,  
            //// public, instance property on this object.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;
                if (ThrowOnInvalidPropertyName)
                {
                    throw new Exception(msg);
                }
            }
        }

        /// <summary>
        /// Hide message error
        /// </summary>
        private void HideMessageError()
        {
            var view = AwarenessView as EventFlagsView;
            if (view != null)
            {
                // Height 0 collapses the error area instead of removing it, so ShowMessageError
                // can open it again by setting a height.
                view.grdError.Height = 0;
            }
        }

        private void ShowMessageErrorForMissingSymbols(List<string> _missingSymbols)
        {
            var errMessage = "uC/Probe was unable to find the following required symbols : ";
            var missingSymbols = string.Empty;
            foreach (var missingSymbol in _missingSymbols)
            {
                // A missing head pointer replaces the whole message with the configuration hint
                // and drops any other names, because without it nothing can be listed.
                if (missingSymbol.Equals(EventFlagsViewModel.AwarenessLinkedListPointer))
                {
                    errMessage = EventFlagsViewModel.LinkedListPtrErrMessage;
                    missingSymbols = string.Empty;
                    break;
                }
                else
                {
                    // Each name is wrapped in dashes; two missing symbols read " - A -  - B - ".
                    missingSymbols = missingSymbols + " - " + missingSymbol + " - ";
                }
            }

            errMessage += missingSymbols;

            ShowMessageError(errMessage);
        }

        /// <summary>
        /// Show message error
        /// </summary>
        /// <param name="message">error message to show</param>
        private void ShowMessageError(string message)
        {
            var view = AwarenessView as EventFlagsView;
            if (view != null)
            {
                view.grdError.Height = 50;
                view.txtErrorMessage.Text = message;
            }
        }

        #endregion
    }
}
