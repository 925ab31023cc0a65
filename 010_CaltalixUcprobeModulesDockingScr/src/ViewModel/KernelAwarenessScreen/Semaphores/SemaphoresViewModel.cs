/*
 * Shows the target's semaphores in a grid by walking a linked list in target memory through
 * repeated probe reads. Start resolves the list-head pointer, the generic structure and its member
 * symbols, then asks for the count, the structure size and the list head. Replies are handled in
 * Update, which routes them by symbol name. Each list element is read as one synthetic structure
 * whose members fill the row at currentRowIx; name pointers trigger string reads, and those
 * replies move the walk to the next element. A null next pointer ends a pass and the walk restarts
 * from the head. The count is polled continuously, and a changed row count resets the whole
 * sequence through Stop and Start.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Windows.Controls;
using Caltalix.Ucprobe.Common;
using Caltalix.Ucprobe.Common.Definitions;
using Caltalix.Ucprobe.Common.Settings.Application;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.View.Screen;
using Caltalix.Ucprobe.Modules.Docking.Screens.Model.Common;
using Caltalix.Ucprobe.Modules.Docking.Screens.Model.KernelAwarenessScreen.Common;
using Caltalix.Ucprobe.Modules.Docking.Screens.View.KernelAwarenessScreen.Semaphores;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using SciChart.Charting.Model.DataSeries;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Point = System.Windows.Point;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.KernelAwarenessScreen.Semaphores
{
    /// <summary>
    /// View model for the semaphore part of the kernel awareness screen; it owns the row collection
    /// the grid binds to and drives the read sequence that fills it.
    /// </summary>
    public sealed class SemaphoresViewModel : CustomControl, IAwarenessScreenPart, INotifyPropertyChanged, IUpdate, IRunnableScreen,
                                        ITCPAwarenessScreenPart, IKernelAwarenessScreenPart
    {
        #region Constructors

        /// <summary>
        /// Registration gives this instance the unique name that is exposed as AwarenessPartId.
        /// </summary>
        public SemaphoresViewModel()
        {
            RegisteredName = NamingService.Register(this);
            UpdateWhenVisible = true;
            HideMessageError();
        }
        #endregion

        #region Constants

        /// <summary>
        /// Shown instead of the symbol list when the list-head pointer symbol is missing, because
        /// the list cannot be walked at all without it.
        /// </summary>
        private const string LinkedListPtrErrMessage = "In order to display OS variables in this screen, set the macro OS_CFG_SEM_EN to 1 in your os_cfg.h file and rebuild the ELF file.";
        /// <summary>
        /// Passed as the count for every ReadWithCounter request, so each request asks for a single
        /// read; the code polls by issuing the next request when a reply arrives.
        /// </summary>
        private const int SymbolSchedulingNumber = 1;

        private const string EventAggregatorRequesterId = "SemaphoresViewModel";

        /*Linked list pointers for Semaphores*/
        private const string AwarenessCount_SymbolName = "OSSemQty";
        /// <summary>
        /// Gives the element size in bytes, which AskForNextTCBTask uses as the read size for each
        /// element.
        /// </summary>
        private const string AwarenessStructureSize_SymbolName = "OSDbg_SemSize";
        /// <summary>
        /// Holds the address of the first list element; a value of 0 means the list is empty.
        /// </summary>
        private const string AwarenessLinkedListPointer = "OSSemDbgListPtr";

        /// <summary>
        /// Generic structure whose members supply the types and offsets used to read every element.
        /// </summary>
        private const string AwarenessGenericStructure_SymbolName = "OSDbg_Sem";
        /// <summary>
        /// Names given to the synthetic string reads made for the name pointers, so that Update can
        /// route their replies to SetUpdateForStructureMembers.
        /// </summary>
        private const string ResolvedName_SymbolName = "ResolvedName";
        private const string ResolvedDbgName_SymbolName = "ResolvedDbgName";

        /// <summary>
        /// Number of bytes read at each name pointer, while the row records
        /// StringLengthDefaultNumBytes as the name size.
        /// </summary>
        private const int StringLengthDefaultNumChars = 32;
        private const int StringLengthDefaultNumBytes = 4;
        /// <summary>
        /// Name given to the synthetic whole-element read, so Update can tell its reply apart from
        /// member replies.
        /// </summary>
        private const string NextTCBRequestIdentifier = "NEXT_SEM";
        private const string NamePtr_SymbolName = "NamePtr";
        /// <summary>
        /// Keys under which the members are registered in the linked list; UpdateReceivedTCB and
        /// SetUpdateForStructureMembers switch on these same keys.
        /// </summary>
        private const string Counter_SymbolName = "Ctr";
        private const string TimeStamp_SymbolName = "TS";
        private const string PendListEntries_SymbolName = "PendList.NbrEntries";
        private const string HPTWaiting_SymbolName = "DbgNamePtr";
        private const string DbgNextPtr_SymbolName = "DbgNextPtr";

        #endregion

        #region Properties

        #region Implementation of IAwarenessScreenPart

        /// <summary>
        /// Fixed identity of this part within the kernel awareness screen.
        /// </summary>
        public KernelAwarenessPart KernelAwarenessPart
        {
            get { return KernelAwarenessPart.Semaphores; }
        }

        public TCP_IP_Awareness_Part TcpIpAwarenessPart
        {
            get { return TCP_IP_Awareness_Part.TCP_IP_Task; }
        }

        public UserControl AwarenessView { get; set; }
        public string AwarenessPartId
        {
            get { return RegisteredName; }
        }

        public bool IsEnabled { get; set; }
        public IAwarenessScreen AwarenessModel { get; set; }

        #endregion

        /// <summary>
        /// Created in Init, so Rows is null until Init has run and any count reply before that
        /// would fail in AddRows.
        /// </summary>
        private ObservableCollection<SemaphoreRow> rows;
        public ObservableCollection<SemaphoreRow> Rows
        {
            get { return rows; }
        }

        /// <summary>
        /// Indicates if the viewmodel should throw an exception when something wrong occurs
        /// </summary>
        private bool ThrowOnInvalidPropertyName { get; set; }
        #endregion

        #region Members

        /// <summary>
        /// This contains all the pointers information for Semaphore Fields
        /// </summary>
        GenericTargetLinkedList _genericLinkedList;

        /// <summary>
        /// This indicates if Tasks Grid is ready to receive data
        /// </summary>
        bool isTasksReadyToStart;

        /// <summary>
        /// Indicates if there is any Missing symbols on the Target
        /// </summary>
        List<string> _missingSymbols;

        /// <summary>
        /// Indicates the current task Row being rendered
        /// </summary>
        SemaphoreRow currentRow;

        /// <summary>
        /// Indicates the current row index
        /// </summary>
        int currentRowIx;

        private CommunicationSettings Settings { get; set; }

        /// <summary>
        /// Indicates the count of how many Feature are configured
        /// </summary>
        private int configuredRowsCount;
        /// <summary>
        /// Indicates if the Length has been asked for the first time to the target Feature.
        /// </summary>
        private bool isRowsCountConfigured;

        /// <summary>
        /// Indicates if the Count of Semaphores has changed and a new list has been received 
        /// from the target
        /// </summary>
        private bool semCountChanged;

        #region Flags for setting / reset all flags for START Structure Signal

        /// <summary>
        /// Three flags that record whether this run's count, structure size and head pointer have
        /// arrived; IsReadyToProcessLinkedList needs all three before element data is used.
        /// </summary>
        private bool AwarenessCount_SymbolName_Configured;

        private bool AwarenessStructureSize_SymbolName_Configured;

        private bool AwarenessLinkedListPointer_Configured;

        #endregion

        /// <summary>
        /// This indicates if the UCOS Version is new.
        /// </summary>
        private bool New_OS_Code { get; set; }

        /// <summary>
        /// Gate for Update: replies that arrive while this is false are ignored entirely, including
        /// late replies after Stop.
        /// </summary>
        bool is_Running;
        /// <summary>
        /// True when the element has a DbgNamePtr member; it decides which reply moves the walk on,
        /// the debug name reply when true and the name reply when false.
        /// </summary>
        bool hptWaitingAvailable;

        #endregion

        #region IAwarenessScreenPart Implementation

        /// <summary>
        /// CallbackMethod used to notify if the Awareness UI is been auto fitted.
        /// </summary>
        public void ExecuteAutoFit()
        {
        }

        /// <summary>
        /// Initialize the ViewModel. This method is called only once when the
        /// ViewModel is created
        /// </summary>
        public void Init()
        {
            // The license feature flag only selects the argument passed to the view's constructor;
            // the rest of the setup is identical in both branches.
            bool hasOsIiiFeatures = ((LicenseDefinitions.OS_III_KA_Features)LicenseDefinitions.LicenseObjects.OS_III_KA_FEATURES).HasFlag(LicenseDefinitions.OS_III_KA_Features.uC_OSIII_Semaphores);
            if (!hasOsIiiFeatures)
            {
                AwarenessView = new SemaphoresView(false);
                ((SemaphoresView)AwarenessView).ViewModelReference = this;
            }
            else
            {
                AwarenessView = new SemaphoresView(true);
                ((SemaphoresView)AwarenessView).ViewModelReference = this;
            }

            // A fresh, empty collection; rows are added only when the first count reply arrives.
            rows = new ObservableCollection<SemaphoreRow>();

            configuredRowsCount = 0;
            isRowsCountConfigured = false;
            is_Running = false;
        }
        /// <summary>
        /// This return the current Awareness UI that will be embedded in the uControl Probe Docking Container
        /// </summary>
        /// <returns>The current Awareness UI</returns>
        public UserControl GetView()
        {
            return AwarenessView;
        }

        public void OnChangedFilepaths(SymbolBrowserGetChangedFilepathsCommandResponse command)
        {
        }

        #region IUpdateImplementation

        public override void Update(ControlUpdate update)
        {
            // Replies are only processed while a run is active, which Start sets and Stop clears.
            if (is_Running) 
            {
                //Formats the raw data
                update.FormattedValue = Definitions.GetFormattedValue(update.Symbol.DataType, update.Symbol.SizeInBytes, update.Value, false);

                // Count reply: it sizes the rows and keeps the count polled.
                if (update.Symbol.Name.Equals(AwarenessCount_SymbolName))
                {
                    AwarenessCount_SymbolName_Configured = true;

                    // First count of this run: the rows are built to match it, e.g. a count of 3
                    // gives rows with ItemNum 0, 1 and 2.
                    if (!isRowsCountConfigured)
                    {
                        isRowsCountConfigured = true;
                        // The formatted text must parse as an integer, or int.Parse throws.
                        configuredRowsCount = int.Parse(update.FormattedValue.ToString());
                        AddRows(configuredRowsCount);

                        semCountChanged = false;
                    }
                    else
                    {
                        int num = int.Parse(update.FormattedValue.ToString());

                        // A changed count is remembered so that AskForNextTCBTask can rebuild the
                        // rows at the end of the current pass.
                        if (num != configuredRowsCount)
                        {
                            configuredRowsCount = num;
                            semCountChanged = true;
                        }

                        // When the row count no longer matches, the run restarts; Stop clears
                        // isRowsCountConfigured, so the new run's first count reply rebuilds the
                        // rows, e.g. 3 rows and a count of 4 give a restart and then AddRows(4).
                        if (Rows.Count != num)
                        {
                            Reset();
                            return;
                        }
                    }

                    // Asking again after each reply keeps the count polled for as long as the run
                    // is active.
                    AskForAwarenessFeatureCount();

                    return;
                }

                if (update.Symbol.Name.Equals(AwarenessStructureSize_SymbolName))
                {
                    // Stored on the linked list, where it becomes the read size for each element.
                    _genericLinkedList.StructureSize = int.Parse(update.FormattedValue.ToString());
                    AwarenessStructureSize_SymbolName_Configured = true;

                    return;
                }

                if (update.Symbol.Name.Equals(AwarenessLinkedListPointer))
                {
                    AwarenessLinkedListPointer_Configured = true;
                    currentRowIx = 0;
                    // The first four bytes of the reply are the address of the head element, read
                    // in the machine's byte order.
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

                if (update.Symbol.Name.Equals(NextTCBRequestIdentifier))
                {
                    // Element data is used only after the count, the size and the head pointer of
                    // this run have all arrived.
                    if (IsReadyToProcessLinkedList())
                    {
                        UpdateReceivedTCB(update.Value, update.Symbol.Device_Id, update.Symbol.Processor_Id);
                    }

                    return;
                }

                // Remaining names, which are the resolved name strings, fall through to the row
                // update for the element currently being walked.
                if (IsReadyToProcessLinkedList())
                {
                    SetUpdateForStructureMembers(update, update.Symbol.Device_Id, update.Symbol.Processor_Id);
                }
            }

        }

        #endregion Update
        #region GetPrefix

        public override string GetObjectPrefix()
        {
            // Prefix used to identify this object's requests.
            return EventAggregatorRequesterId;
        }

        #endregion GetPrefix

        #endregion

        #region Implementation of INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Debugging Aides
// ReSharper disable UnusedMember.Local
        /// <summary>
        ///     Warns the developer if this object does not have
        ///     a public property with the specified name. This
        ///     method does not exist in a Release build.
        /// </summary>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        private void VerifyPropertyName(string propertyName)
        {
            // Verify that the property name matches a real,
            // public, instance property on this object.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;

                if (ThrowOnInvalidPropertyName) throw new Exception(msg);
            }
        }
// ReSharper restore UnusedMember.Local
        #endregion // Debugging Aides

        #region private methods

        public void OnPropertyChanged(string propertyName)
        {
            // Copying the handler to a local means a subscriber removed between the null check and
            // the call cannot cause a null invocation.
            var handler = PropertyChanged;

            if (handler == null) return;
            var args = new PropertyChangedEventArgs(propertyName);
            handler(this, args);
        }

        #endregion

        #region IKernelAwarenessScreenPart Members

        /// <summary>
        /// Delete Action for this block
        /// </summary>
        public void Delete()
        {
        }

        #endregion // IKernelAwarenessScreenPart Members


        #region Reset Method...

        /// <summary>
        /// Only a run that found all its required symbols is restarted; Start reads the settings
        /// and OS flag saved by the previous Start.
        /// </summary>
        public void Reset()
        {
            if (isTasksReadyToStart)
            {
                Stop();
                Start(Settings,New_OS_Code);
            }
        }

        #endregion Reset Method...

        /// <summary>
        /// This method will connect to every single Runnable Screen with the USB Driver to 
        /// be able to communicate make usage of the USB Driver.
        /// </summary>
        /// <param name="settings"></param>
        /// <param name="newOS_NetCode"></param>
        public void Start(CommunicationSettings settings, bool newOS_NetCode)
        {
            // The saved settings and flag let Reset repeat this call without its caller.
            New_OS_Code = newOS_NetCode;
            // Clearing the three flags first makes the element walk wait for fresh count, size and
            // pointer replies in this run.
            InitStructureFlags();
            Settings = settings;
            // A new linked list discards any structure size, head address and member symbols from
            // an earlier run.
            _genericLinkedList = new GenericTargetLinkedList(Settings);

            _missingSymbols = new List<string>();

            InitSymbolsInGenericStructure();

            // Only the list-head pointer and the generic structure are required; a missing member
            // symbol just leaves that member out.
            isTasksReadyToStart = !_missingSymbols.Any();

            if (isTasksReadyToStart)
            {
                is_Running = true;
                HideMessageError();
                // The three requests go out together; Update accepts their replies in any order,
                // and the pointer is asked again if it arrives before the size.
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
        /// This method will disconnect every  Runnable Screen with the USB Driver to 
        /// be able to communicate make usage of the USB Driver.
        /// </summary>
        public void Stop()
        {
            // Clearing is_Running first makes Update drop any replies still in flight.
            is_Running = false;
            // Settings from the last Start are reused, so the new list starts without structure
            // size, head address or symbols.
            _genericLinkedList = new GenericTargetLinkedList(Settings);
            configuredRowsCount = 0;
            isRowsCountConfigured = false;
            semCountChanged = false;
            currentRowIx = 0;
            InitStructureFlags();
        }

        /// <summary>
        /// This method will reset all structures tracking the state of the pointer in order
        /// to have a new sequence after calling Start()
        /// </summary>
        private void InitStructureFlags()
        {
            AwarenessCount_SymbolName_Configured = false;
            AwarenessStructureSize_SymbolName_Configured = false;
            AwarenessLinkedListPointer_Configured = false;
        }

        /// <summary>
        /// This method verify if the linked list should be processed or not.
        /// </summary>
        /// <returns></returns>
        private bool IsReadyToProcessLinkedList()
        {
            // All three must hold; Update and UpdateReceivedTCB use this check before touching
            // element data.
            return AwarenessCount_SymbolName_Configured && AwarenessStructureSize_SymbolName_Configured &&
                   AwarenessLinkedListPointer_Configured;
        }

        /// <summary>
        /// This method initializes the symbols in the generic linked list structure. 
        /// It verifies if symbols have been found on the ELF file and are present in the memory map
        /// </summary>
        private void InitSymbolsInGenericStructure()
        {
            // The generic structure is looked up only after the head pointer was found, so at most
            // one missing symbol is recorded in each run.
            ProbeSymbol initialPointerSymbol = AwarenessModel.GetSymbolInformation(AwarenessLinkedListPointer, true);
            if (initialPointerSymbol != null && initialPointerSymbol.IsValid)
            {
                _genericLinkedList.InitialPointerSymbolName = AwarenessLinkedListPointer;
                _genericLinkedList.InitialPointerSymbol = initialPointerSymbol;

                ProbeSymbol baseSymbol = AwarenessModel.GetSymbolInformation(AwarenessGenericStructure_SymbolName, true);
                if (baseSymbol != null && baseSymbol.IsValid)
                {
                    _genericLinkedList.BaseSymbol = baseSymbol;
                    _genericLinkedList.BaseSymboName = AwarenessGenericStructure_SymbolName;

                    // Each member is registered under its short key only when found and valid; the
                    // element read then carries just the members that were registered.
                    ProbeSymbol symbol = AwarenessModel.GetSymbolInformation("OSDbg_Sem.Ctr", true);
                    if (symbol != null && symbol.IsValid)
                    {
                        _genericLinkedList.AddSymbol(symbol, Counter_SymbolName);
                    }

                    symbol = AwarenessModel.GetSymbolInformation("OSDbg_Sem.TS", true);
                    if (symbol != null && symbol.IsValid)
                    {
                        _genericLinkedList.AddSymbol(symbol, TimeStamp_SymbolName);
                    }

                    symbol = AwarenessModel.GetSymbolInformation("OSDbg_Sem.PendList.NbrEntries", true);
                    if (symbol != null && symbol.IsValid)
                    {
                        _genericLinkedList.AddSymbol(symbol, PendListEntries_SymbolName);
                    }

                    symbol = AwarenessModel.GetSymbolInformation("OSDbg_Sem.NamePtr", true);
                    if (symbol != null && symbol.IsValid)
                    {
                        _genericLinkedList.AddSymbol(symbol, NamePtr_SymbolName);
                    }

                    symbol = AwarenessModel.GetSymbolInformation("OSDbg_Sem.DbgNamePtr", true);
                    // Availability of this member is kept, because it changes which reply advances
                    // the walk to the next row.
                    hptWaitingAvailable = symbol != null && symbol.IsValid;
                    if (hptWaitingAvailable)
                    {
                        _genericLinkedList.AddSymbol(symbol, HPTWaiting_SymbolName);
                    }

                    symbol = AwarenessModel.GetSymbolInformation("OSDbg_Sem.DbgNextPtr", true);
                    if (symbol != null && symbol.IsValid)
                    {
                        // Marks DbgNextPtr as the member that holds the next element's address.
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
        /// Adds Rows based on the count passed by
        /// </summary>
        private void AddRows(int count)
        {
            // Rows are rebuilt from scratch, so values shown for earlier rows are lost and ItemNum
            // runs from 0 to count minus one.
            rows.Clear();
            for (int i = 0; i < count; i++)
            {
                rows.Add(new SemaphoreRow
                {
                    ItemNum = i
                });
            }

            // An empty count leaves no current row.
            currentRow = rows.Any() ? rows.First() : null;

            // Raised explicitly for Rows, since the property returns the same collection object.
            OnPropertyChanged("Rows");
        }

        private void AskForInitialPointer()
        {
            // Re-reading the head starts a new pass over the list; the reply lands in the pointer
            // branch of Update.
            SendSymbolsToDataSupervisor(_genericLinkedList.InitialPointerSymbol, SymbolSchedulingNumber, TargetTaskType.TaskType.ReadWithCounter);
        }

        private void AskForNextTCBTask(uint memoryAddress, CCES_Device_Id deviceId, CCES_Processor_Id processorId)
        {
            // A zero address marks the end of the list: any pending count change is applied to the
            // rows now, between passes, and the walk restarts from the head.
            if (memoryAddress == 0)
            {
                if (semCountChanged)
                {
                    AddRows(configuredRowsCount);
                    semCountChanged = false;
                }

                currentRowIx = 0;
                AskForInitialPointer();
                return;
            }

            // The whole element is requested as one structure of StructureSize bytes at its
            // address, named so that its reply is routed to UpdateReceivedTCB.
            ProbeSymbol structureSymbol = new ProbeSymbol(SymbolsDefinitions.SymbolType.Scalar)
            {
                MemoryAddressInHex = memoryAddress.ToString("X"),
                DataType = "os_sem",
                SizeInBytes = _genericLinkedList.StructureSize,
                Name = NextTCBRequestIdentifier,
                IsStruct = true,
                IsArray = false,
                IsPointer = false,
                Processor_Id = processorId,
                Device_Id = deviceId,
                SelectedInterface = _genericLinkedList.BaseSymbol.SelectedInterface
            };

            if (structureSymbol.StructureMembers == null)
            {
                structureSymbol.StructureMembers = new List<ProbeSymbol>();
            }

            // The member list is cleared so that each request carries exactly the members
            // registered on the linked list.
            structureSymbol.StructureMembers.Clear();

            foreach (LinkedListSymbol symbol in _genericLinkedList.Symbols)
            {
                ProbeSymbol structureMemberSymbol = symbol.OriginalSymbol;
                // Each member's address is the element address plus its offset, e.g. offset 8 in
                // an element at 0x2000 gives 0x2008.
                structureMemberSymbol.MemoryAddress = structureSymbol.MemoryAddress + symbol.OffSet;

                structureMemberSymbol.Processor_Id = processorId;
                structureMemberSymbol.Device_Id = deviceId;
                structureMemberSymbol.SelectedInterface = _genericLinkedList.BaseSymbol.SelectedInterface;

                structureSymbol.StructureMembers.Add(structureMemberSymbol);
            }

            SendSymbolsToDataSupervisor(structureSymbol, SymbolSchedulingNumber, TargetTaskType.TaskType.ReadWithCounter);
        }

        private void UpdateReceivedTCB(byte[] structure, CCES_Device_Id deviceId, CCES_Processor_Id processorId)
        {
            // GetStructureValues reads the member values out of the raw bytes stored here.
            _genericLinkedList.CurrentStructureElement = structure;
            var originalSymbolValues = _genericLinkedList.GetStructureValues();

            var nameRequested = false;
            foreach (LinkedListSymbolUpdatedValue symbol in originalSymbolValues)
            {
                // update value
                ControlUpdate update = new ControlUpdate
                {
                    Symbol = symbol.OriginalSymbol,
                    Value = symbol.Value,
                    FormattedValue = Definitions.GetFormattedValue(symbol.OriginalSymbol.DataType, symbol.OriginalSymbol.SizeInBytes, symbol.Value, false)
                };

                if (symbol.Name.Equals(DbgNextPtr_SymbolName))
                {
                    // The next element's address is stored here, and the later request for the
                    // next element reads it back.
                    _genericLinkedList.CurrentElementMemoryAddress = BitConverter.ToUInt32(symbol.Value, 0);
                }
                else if (symbol.Name.Equals(NamePtr_SymbolName))
                {
                    nameRequested = true;
                    // The name is a pointer in target memory, so a second read fetches the string;
                    // the row advances when that reply arrives.
                    AskForName(update, deviceId, processorId);
                }
                else if (symbol.Name.Equals(HPTWaiting_SymbolName))
                {
                    // Handled like the name pointer, but the walk advances on this reply whenever
                    // hptWaitingAvailable is true.
                    AskForDbgName(update, deviceId, processorId);
                }
                else
                {
                    // time to update the symbols in specific structure position
                    SetUpdateForStructureMembers(update, deviceId, processorId);
                }
            }

            // With no string read pending, the row is complete, so the walk moves to the next
            // element at once, e.g. from row 0 to row 1.
            if (!hptWaitingAvailable && !nameRequested)
            {
                currentRowIx++;
                AskForNextTCBTask(_genericLinkedList.CurrentElementMemoryAddress, deviceId, processorId);
            }
        }

        private void AskForName(ControlUpdate update, CCES_Device_Id deviceId, CCES_Processor_Id processorId)
        {
            // The pointer's first four bytes give the address the string is read from.
            uint namePtr = BitConverter.ToUInt32(update.Value, 0);

            // Only the member's data type is taken from this lookup; the size comes from
            // StringLengthDefaultNumChars.
            ProbeSymbol namePtrSymbol = AwarenessModel.GetSymbolInformation("OSDbg_Sem.NamePtr", true);

            ProbeSymbol symbol = new ProbeSymbol(SymbolsDefinitions.SymbolType.Scalar)
            {
                MemoryAddressInHex = namePtr.ToString("X", CultureInfo.InvariantCulture),
                SizeInBytes = StringLengthDefaultNumChars,
                DataType = namePtrSymbol.DataType,
                Name = ResolvedName_SymbolName,
                Processor_Id = processorId,
                Device_Id = deviceId,
                SelectedInterface = update.Symbol.SelectedInterface
            };

            // The reply comes back named ResolvedName and is stored on the row at currentRowIx.
            SendSymbolsToDataSupervisor(symbol, SymbolSchedulingNumber, TargetTaskType.TaskType.ReadWithCounter);
        }

        private void AskForDbgName(ControlUpdate update, CCES_Device_Id deviceId, CCES_Processor_Id processorId)
        {
            // Same as AskForName, but the reply is tagged ResolvedDbgName so it fills the row's
            // HPTWaiting fields instead.
            uint namePtr = BitConverter.ToUInt32(update.Value, 0);

            ProbeSymbol namePtrSymbol = AwarenessModel.GetSymbolInformation("OSDbg_Sem.DbgNamePtr", true);

            ProbeSymbol symbol = new ProbeSymbol(SymbolsDefinitions.SymbolType.Scalar)
            {
                MemoryAddressInHex = namePtr.ToString("X", CultureInfo.InvariantCulture),
                SizeInBytes = StringLengthDefaultNumChars,
                DataType = namePtrSymbol.DataType,
                Name = ResolvedDbgName_SymbolName,
                Processor_Id = processorId,
                Device_Id = deviceId,
                SelectedInterface = update.Symbol.SelectedInterface
            };

            SendSymbolsToDataSupervisor(symbol, SymbolSchedulingNumber, TargetTaskType.TaskType.ReadWithCounter);
        }

        private void SetUpdateForStructureMembers(ControlUpdate update, CCES_Device_Id deviceId, CCES_Processor_Id processorId)
        {
            // Only indices inside the current rows are written, since the list can hold more
            // elements than the last counted total.
            if (Rows.Count > currentRowIx)
            {
                currentRow = Rows[currentRowIx];
                switch (update.Symbol.Name)
                {
                    case ResolvedName_SymbolName:
                        currentRow.NameSize = StringLengthDefaultNumBytes;
                        currentRow.NameType = update.Symbol.DataType;
                        currentRow.Name = update.Value;
                        // When a debug name read is also pending, its reply advances the walk
                        // instead, so the walk advances once per element.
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
                        // This reply is the last one for an element when the debug name member
                        // exists, so it always moves to the next element.
                        currentRowIx++;
                        AskForNextTCBTask(_genericLinkedList.CurrentElementMemoryAddress, deviceId, processorId);
                        break;
                    case Counter_SymbolName:
                        currentRow.CounterSize = update.Symbol.SizeInBytes;
                        currentRow.CounterType = update.Symbol.DataType;
                        currentRow.Counter = update.Value;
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
                // An out-of-range index is set back to 0 and the value is dropped; no request for
                // the next element is made here.
                currentRowIx = 0;
            }
        }

        private void AskForAwarenessFeatureCount()
        {
            // Read again after every count reply while the run is active.
            ProbeSymbol assignedSymbol = AwarenessModel.GetSymbolInformation(AwarenessCount_SymbolName, true);
            SendSymbolsToDataSupervisor(assignedSymbol, SymbolSchedulingNumber, TargetTaskType.TaskType.ReadWithCounter);
        }

        private void AskForAwarenessStructureSize()
        {
            // Requested once per run; the pointer branch in Update asks for the head again until
            // this reply has arrived.
            ProbeSymbol assignedSymbol = AwarenessModel.GetSymbolInformation(AwarenessStructureSize_SymbolName, true);
            SendSymbolsToDataSupervisor(assignedSymbol, SymbolSchedulingNumber, TargetTaskType.TaskType.ReadWithCounter);
        }

        private void SendSymbolsToDataSupervisor(ProbeSymbol assignedSymbol, int count, TargetTaskType.TaskType task)
        {
            // Requests carry this object as the requester and an identifier built from the screen
            // id plus "_Semaphores".
            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(assignedSymbol, this, 
                                                                                AwarenessModel.ScreenId + "_Semaphores", task, count, null, false, false, true);
        }

        private void HideMessageError()
        {
            // Nothing happens before Init has assigned the view.
            SemaphoresView view = AwarenessView as SemaphoresView;
            if (view != null)
            {
                // A zero height hides the error area; ShowMessageError gives it a height of 50.
                view.grdError.Height = 0;
            }
        }

        /// <summary>
        /// Shows the message when a wrong symbol is detected
        /// </summary>
        /// <param name="_missingSymbols"></param>
        private void ShowMessageErrorForMissingSymbols(List<string> _missingSymbols)
        {
            string message = "uC/Probe was unable to find the following required symbols : ";

            string symbolsMessage = string.Empty;
            
            // A missing list-head pointer replaces the generic text with the configuration hint
            // and lists no symbols; otherwise each name is added, e.g. "OSDbg_Sem" adds " -
            // OSDbg_Sem - ".
            foreach (string missingSymbol in _missingSymbols)
            {
                if (missingSymbol.Equals(AwarenessLinkedListPointer))
                {
                    message = LinkedListPtrErrMessage;
                    symbolsMessage = string.Empty;
                    break;
                }

                symbolsMessage += " - " + missingSymbol + " - ";
            }

            message += symbolsMessage;
            ShowMessageError(message);
        }

        /// <summary>
        /// Shows an error in the screen indicating why it is not working
        /// </summary>
        /// <param name="message"></param>
        private void ShowMessageError(string message)
        {
            SemaphoresView view = AwarenessView as SemaphoresView;
            if (view != null)
            {
                // Giving the error area a height makes it visible above the grid; HideMessageError
                // sets it back to 0.
                view.grdError.Height = 50;
                view.txtErrorMessage.Text = message;
            }
        }
    }
}
