/*
 * Shows the rows of the target's OSEventTbl table on a kernel-awareness screen, decoding each row
 * from a fixed-size slice of the table's memory. Init builds the view and the empty collections.
 * Start then looks up six symbols and, if all are present, asks the dispatcher for the pointer
 * size, task count, table length, element size, task table and event table. Replies come back
 * through Update, which routes them by symbol name or path: the length builds the rows, scalar
 * values are stored, the task table is kept, and the event table is sliced into rows. Each row's
 * name pointer is followed by a separate read whose path carries the row index.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Resources;
using System.Windows.Controls;
using static Caltalix.Ucprobe.Common.Definitions.TargetTaskType;
using Caltalix.Ucprobe.Common.Settings.Application;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Infrastructure.Model;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Caltalix.Ucprobe.Infrastructure.View.Screen;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.OS2.KA.Common;
using Caltalix.Ucprobe.Modules.Docking.Screens.View.OS2.KA.Mutexes;
using Caltalix.Ucprobe.Symbols.Common.Definition;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.OS2.KA.Mutexes
{
    /// <summary>
    /// View Model of the application
    /// </summary>
    public class OS2_KA_Mutexes_ViewModel : CustomControl, IAwarenessScreenPart, INotifyPropertyChanged
    {
        #region Members

        /// <summary>
        /// Marker appended to the path of every pointer-follow read made by AskForPointer, so
        /// Update can recognise the reply and UpdateResolvedString can recover the row index from
        /// it.
        /// </summary>
        private const string Resolved_String = "Resolved_String";

        /// <summary>
        /// Number of bytes read at a row's name pointer; the name is taken from this fixed-size
        /// block, whatever the real string length is.
        /// </summary>
        private const int StringLengthDefaultNumChars = 32;

        private const string AwarenessObject_Count_SymbolName = "OSEventMax";

        private const string AwarenessObject_Table_SymbolName = "OSEventTbl";

        private const string AwarenessObject_Tasks_Table_SymbolName = "OSTCBTbl";

        private const string AwarenessObject_Size_SymbolName = "OSEventSize";

        private const string OSPtrSize = "OSPtrSize";

        private const string OSEventName = "OSEventName";

        private const string OSEventCnt = "OSEventCnt";

        private const string OSEventType = "OSEventType";

        private const string OSEventPtr = "OSEventPtr";

        private const string AwarenessObject_Tasks_Count_SymbolName = "OSTaskCtr";

        /// <summary>
        /// Names of required symbols that were null or invalid at the first Start; any entry blocks
        /// all requests. It is created only on a first-time Start, so a restart must come after
        /// one.
        /// </summary>
        private List<string> _missingSymbols;

        /// <summary>
        /// True only when the last first-time symbol lookup found every required symbol; Reset does
        /// nothing while it is false.
        /// </summary>
        private bool isAwarenessObjectReadyToStart;

        private ProbeSymbol _awareness_Count_Symbol;
        private ProbeSymbol _awareness_Table_Symbol;
        private ProbeSymbol _awareness_Tasks_Table_Symbol;
        private ProbeSymbol _awareness_Size_Symbol;
        private ProbeSymbol _symbolForName;
        private ProbeSymbol _tasks_OSPtrSize_Symmbol;
        private ProbeSymbol _tasks_OSTaskCtr_Symbol;
        /// <summary>
        /// Table length from the last OSEventMax reply. UpdateAwarenessTable slices this many rows,
        /// so it is 0 after Stop until the next count reply arrives.
        /// </summary>
        private int configuredRowsCount;
        /// <summary>
        /// False until the first OSEventMax reply after Init or Stop; that reply builds the rows
        /// through AddRows instead of being compared with the current count.
        /// </summary>
        private bool isRowsCountConfigured;
        /// <summary>
        /// Ensures the view's visibility update runs once per Start, on the first table reply.
        /// </summary>
        private bool setVisibilityStatus;
        private ObservableCollection<OS2_KA_Mutex_Row> _rows;
        /// <summary>
        /// Ensures the columns are auto-fitted once per Start, after the first table reply has
        /// filled the rows.
        /// </summary>
        private bool autoFittedColumns;

        /// <summary>
        /// Latest OSTCBTbl reply, passed to every task search. It is null until the first task
        /// table reply has been processed.
        /// </summary>
        private ControlUpdate _lastUpdateForTaskTable;

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Constructor
        /// <summary>
        /// Default constructor
        /// </summary>
        public OS2_KA_Mutexes_ViewModel()
        {
            // The registered name is also exposed as AwarenessPartId.
            RegisteredName = NamingService.Register(this);
            // This is a big table that means that the amount of retrieved data is big
            // so it's better to access all the symbols at one time so we are going to prevent
            // automatic update for these fields based on Timers and only will be updated if
            // a frame with update is received
            UpdateWhenVisible = true;
        }
        #endregion

        #region Properties

        private OS2_KA_UtilMethods UtilMethods { get; set; }

        private List<OS2_KA_Symbol_Offset> AwarenessObject_Offsets { get; set; }

        private List<string> AwarenessObject_RelatedSymbols { get; set; }

        protected int Awareness_Object_Size { get; set; }

        protected int OSPtrSizeValue { get; set; }

        private int TasksCount { get; set; }

        private string SymbolsGroup
        {
            // Group key used for every symbol request this screen sends and for every task search,
            // so replies and searches stay tied to this screen instance.
            get { return AwarenessModel.ScreenId + "_Mutexes"; }
        }

        /// <summary>
        /// Handle of the view of the application view
        /// </summary>
        public UserControl AwarenessView { get; set; }

        /// <summary>
        /// Kernel Awareness Part for which this Screen Part is registered
        /// </summary>
        public KernelAwarenessPart KernelAwarenessPart
        {
            get { return KernelAwarenessPart.OS2_KA_Mutexes; }
        }

        public TCP_IP_Awareness_Part TcpIpAwarenessPart
        {
            get { return TCP_IP_Awareness_Part.None; }
        }

        public IAwarenessScreen AwarenessModel { get; set; }


        public string AwarenessPartId
        {
            get { return RegisteredName; }
        }

        /// <summary>
        /// Flag to indicate if screen is enabled
        /// </summary>
        public bool IsEnabled { get; set; }

        private bool ThrowOnInvalidPropertyName { get; set; }

        private CommunicationSettings Settings { get; set; }

        public ObservableCollection<OS2_KA_Mutex_Row> Rows
        {
            get { return _rows; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Method used to retrieve the name of the object used
        /// in the Cache Packet so the answer can be routed
        /// to this control
        /// </summary>
        /// <returns></returns>
        public override String GetObjectPrefix()
        {
            return "OS2_KA_Mailboxes";
        }

        /// <summary>
        /// Method that update this control if device sends a control update
        /// that has a symbol address equal to the update address of
        /// this symbol
        /// </summary>
        /// <param name="update"></param>
        public override void Update(ControlUpdate update)
        {
            //Evaluate the FormattedValue;
            update.FormattedValue = Definitions.GetFormattedValue(update.Symbol.DataType,
                                                      update.Symbol.SizeInBytes,
                                                      update.Value);

            // The branch order matters. Pointer-follow reads made by AskForPointer carry
            // Resolved_String in their path and are sent only to UpdateResolvedString; the name
            // checks come first and route the fixed symbols.
            var symbol = update.Symbol;
            if (symbol.Name.Equals(AwarenessObject_Count_SymbolName))
            {
                // The first count after Init or Stop only builds the rows; table replies are then
                // sliced against this count.
                if (isRowsCountConfigured == false)
                {
                    isRowsCountConfigured = true;
                    // int.Parse throws if the formatted value is not plain integer text.
                    configuredRowsCount = int.Parse(update.FormattedValue.ToString());
                    AddRows(configuredRowsCount);
                    return;
                }

                // A later count that differs from the number of rows triggers Reset. Reset runs
                // Stop, which clears isRowsCountConfigured, so the next count reply rebuilds the
                // rows through AddRows. For example, with 10 rows and a count of 12, the rows are
                // rebuilt to 12 on the following count reply.
                var count = int.Parse(update.FormattedValue.ToString());
                if (count != configuredRowsCount)
                {
                    configuredRowsCount = count;
                }
                if (Rows.Count != count)
                {
                    Reset();
                }
            }
            else if (symbol.Name.Equals(AwarenessObject_Tasks_Count_SymbolName))
            {
                // Task count, passed to every task search in UpdateRow.
                TasksCount = int.Parse(update.FormattedValue.ToString());
            }
            else if (symbol.Name.Equals(AwarenessObject_Size_SymbolName))
            {
                // Byte size of one table element; UpdateAwarenessTable uses it as the stride. For
                // a size of 16, row 3 starts at byte 48.
                Awareness_Object_Size = int.Parse(update.FormattedValue.ToString());
            }
            else if (symbol.Name.Equals(OSPtrSize))
            {
                // Target pointer width in bytes. Only the 2- and 4-byte values change address
                // masking and name-pointer decoding.
                OSPtrSizeValue = int.Parse(update.FormattedValue.ToString());
            }
            else if (symbol.Path.Contains(Resolved_String))
            {
                UpdateResolvedString(update);
            }
            else if (symbol.Name.Equals(AwarenessObject_Tasks_Table_SymbolName))
            {
                // The task table is only stored here; it is used when the next event table reply
                // is sliced.
                SetUpdateForTasksTable(update);
            }
            else if (symbol.Name.Equals(AwarenessObject_Table_SymbolName))
            {
                UpdateAwarenessTable(update);
            }
        }

        /// <summary>
        /// This Start() method starts requesting the awareness information for the first time
        /// </summary>
        public void Start(CommunicationSettings settings)
        {
            // A plain Start is always a first-time start: the symbols are looked up again and
            // every request is sent.
            Start(settings, true);
        }

        /// <summary>
        /// It starts requesting for the awareness information related with scroll bar and the tasks list associated
        /// with the queues
        /// </summary>
        /// <param name="settings"></param>
        /// <param name="isFirstTime"></param>
        public void Start(CommunicationSettings settings, bool isFirstTime)
        {
            // These per-start flags are cleared so that the first table reply after this call
            // auto-fits the columns and updates visibility again.
            Settings = settings;
            autoFittedColumns = false;
            setVisibilityStatus = false;

            isAwarenessObjectReadyToStart = false;
            if (isFirstTime)
            {
                _missingSymbols = new List<string>();

                InitSymbols();
            }
            // The missing list is reused on a restart, so readiness reflects the last first-time
            // lookup.
            isAwarenessObjectReadyToStart = _missingSymbols.Any() == false;
            if (isFirstTime)
            {
                if (isAwarenessObjectReadyToStart)
                {
                    // The lists are cleared before they are refilled, so repeated first-time
                    // starts do not add duplicate offset entries or related names.
                    AwarenessObject_Offsets.Clear();
                    AwarenessObject_RelatedSymbols.Clear();
                    InitAwarenessRelatedSymbolsOffsets();
                    InitAwarenessRelatedSymbolsList();
                    HideErrorMessage();
                    // Pointer size, task count, table length and element size are requested before
                    // the two tables, because slicing and decoding the tables depend on these
                    // values.
                    AskForOSPtrSize();
                    AskForTaskCount();
                    AskForAwarenessObjectCount();
                    AskForAwarenessObjectSize();
                    AskForAwarenessObjectTable_Tasks();
                    AskForAwarenessObjectTable();
                }
                else
                {
                    ShowMessageErrorForMissingSymbols(_missingSymbols);
                }
            }
            else
            {
                // A restart only asks for the element size again; the other symbols stay
                // registered from the first start.
                AskForAwarenessObjectSize();
            }

            // Clears each row's task-lookup state so the next task search starts from scratch.
            foreach (OS2_KA_Mutex_Row currentRow in
                Rows)
            {
                currentRow.TaskMemoryAddressToLook = 0;
                currentRow.TaskWaitingValue = string.Empty;
            }

            UtilMethods.Reset();
        }

        /// <summary>
        /// Stop requesting for updates for this screen
        /// </summary>
        public void Stop()
        {
            // Clearing these fields makes the next count reply rebuild the rows, and makes
            // UpdateAwarenessTable slice zero rows until that reply arrives.
            autoFittedColumns = false;
            configuredRowsCount = 0;
            isRowsCountConfigured = false;
            setVisibilityStatus = false;
        }

        /// <summary>
        /// This method is called when the user press the auto fit button <see cref="AwarenessView"/>
        /// </summary>
        public void ExecuteAutoFit()
        {
            // Get the OSViewScreen reference so I can call the method AutoFitView
            var view = AwarenessView as OS2_KA_Mutexes_View;
            if (view != null)
            {
                view.AutoFitView();
            }
        }
        /// <summary>
        /// Method called when screen is created, and not register in MEF
        /// </summary>
        public void Init()
        {
            OS2_KA_Mutexes_View view;
            // The license flag for the mutex feature decides which variant of the view is built.
            if (
                LicenseDefinitions.LicenseObjects.OS_II_KA_FEATURES.HasFlag(
                                LicenseDefinitions.OS_II_KA_Features.uC_OSII_Mutexes))
            {
                view = new OS2_KA_Mutexes_View(true) { ViewModelReference = this };
            }
            else
            {
                view = new OS2_KA_Mutexes_View(false) { ViewModelReference = this };
            }
            
            AwarenessView = view;
            // Rows and lists are created here and not in the constructor, so Init must run before
            // Start or Update. AwarenessModel must already be set, because UtilMethods is built
            // from its lookup method.
            _rows = new ObservableCollection<OS2_KA_Mutex_Row>();
            AwarenessObject_Offsets = new List<OS2_KA_Symbol_Offset>();
            AwarenessObject_RelatedSymbols = new List<string>();
            configuredRowsCount = 0;
            isRowsCountConfigured = false;
            UtilMethods = new OS2_KA_UtilMethods(AwarenessModel.GetSymbolInformation);
        }

        /// <summary>
        /// Reset the symbols collection, but keeping the ones related with the queues
        /// </summary>
        public void Reset()
        {
            // Before a successful first-time start this does nothing, which also keeps
            // Start(settings, false) from running before _missingSymbols exists.
            if (isAwarenessObjectReadyToStart)
            {
                Stop();
                Start(Settings, false);
            }
        }

        /// <summary>
        /// The infrastructure call this method when it needs to send to a window a reference to 
        /// a method that creates the view
        /// </summary>
        /// <returns>The user control associated with the screen</returns>
        public UserControl GetView()
        {
            return AwarenessView;
        }

        /// <summary>
        /// The infrastructure call this method when a tool has done some changes that can affect a screen
        /// that has some symbols asociated
        /// </summary>
        /// <param name="command">The properties changed by the tool</param>
        public void OnChangedFilepaths(SymbolBrowserGetChangedFilepathsCommandResponse command)
        {
        }

        /// <summary>
        /// Method invoked when the screen is removed from the infrastructure
        /// due to a deselection of the screen in case it is a screen with
        /// a bundle associated
        /// </summary>
        public void Delete()
        {
        }
		public void OnPropertyChanged(string propertyName)
		{
			// The handler is copied to a local so an unsubscribe between the null check and the
			// call cannot leave a null delegate to invoke.
			var handler = PropertyChanged;
			if (handler == null)
			{
                return;
			}
            var e = new PropertyChangedEventArgs(propertyName);
            handler(this, e);
		}
        /// <summary>
        /// Method called when a symbol of the path type has been updated
        /// </summary>
        /// <param name="update"></param>
        private void UpdateResolvedString(ControlUpdate update)
        {
            var path = update.Symbol.Path;
            if (path.Contains(Resolved_String))
            {
                // The path must split on '-' into exactly three parts: prefix, row index and
                // marker. For "<path>-5-Resolved_String" row 5 is updated. A base path that itself
                // contains '-' gives more parts and the reply is ignored.
                string[] split = path.Split(new[] { '-' });
                if (split.Length == 3)
                {
                    var prefix = split[0];
                    // int.Parse throws if the middle part is not an integer.
                    int index = int.Parse(split[1]);
                    // Replies for a row index beyond the current rows, for example after the table
                    // shrank, are dropped.
                    if (index < Rows.Count)
                    {
                        var row = Rows[index];
                        byte[] value = update.Value;
                        int sizeInBytes = update.Symbol.SizeInBytes;
                        string dataType = update.Symbol.DataType;

                        if (prefix.Contains(OSEventName))
                        {
                            row.Name = value;
                            row.NameSize = sizeInBytes;
                            row.NameType = dataType;
                            // Once set, this flag makes UpdateRow stop asking for this row's name
                            // pointer on later table replies.
                            row.IsNameConfigured = true;
                        }
                    }
                }
            }
        }

        private void SetUpdateForTasksTable(ControlUpdate update)
        {
            _lastUpdateForTaskTable = update;
        }
        /// <summary>
        /// Requires at least configuredRowsCount rows and at least configuredRowsCount times
        /// Awareness_Object_Size bytes in the reply; otherwise Rows[i] or Array.Copy throws. For
        /// example, with a size of 16 and 4 rows, the reply needs 64 bytes.
        /// </summary>
        private void UpdateAwarenessTable(ControlUpdate update)
        {
            for (var i = 0; i < configuredRowsCount; i++)
            {
                var currentRow = Rows[i];
                var tcbStructure = new byte[Awareness_Object_Size];
                // The slice offset doubles as the address offset. Row i sits at the table address
                // plus i times the element size, for example base + 48 for row 3 with 16-byte
                // elements.
                var offset = i * Awareness_Object_Size;
                var symbolMemoryAddress = update.Symbol.MemoryAddress + offset;
                // Keeps the computed address within the target's pointer width. With 2-byte
                // pointers, 0x12345 becomes 0x2345. With 4 bytes the value is cast to UInt32, so
                // the low 32 bits are kept and stay non-negative after the cast to long. Any
                // other pointer size leaves the address unchanged.
                if (OSPtrSizeValue == OS2_KA_UtilMethods.OSPtrSize2_ValueInBytes)
                {
                    symbolMemoryAddress = (UInt16)symbolMemoryAddress;
                }
                else if (OSPtrSizeValue == OS2_KA_UtilMethods.OSPtrSize4_ValueInBytes)
                {
                    symbolMemoryAddress = (UInt32)symbolMemoryAddress;
                }
                Array.Copy(update.Value, offset, tcbStructure, 0, Awareness_Object_Size);

                UpdateRow(currentRow, tcbStructure, i, (long)symbolMemoryAddress);
            }

            // Auto-fit comes after all rows are filled so column widths match the decoded values.
            if (autoFittedColumns == false)
            {
                ExecuteAutoFit();
                autoFittedColumns = true;
            }
            if (setVisibilityStatus == false)
            {
                setVisibilityStatus = true;
                var view = AwarenessView as OS2_KA_Mutexes_View;
                if (view != null)
                {
                    view.SetVisibilityStatus();
                }
            }
        }

        private void UpdateRow(OS2_KA_Mutex_Row currentRow,
            byte[] tcbStructure, int index,
            long symbolMemoryAddress)
        {
            // Only the four names listed in InitAwarenessRelatedSymbolsList are decoded, each at
            // the offset recorded from the table symbol's structure members. A name with no
            // recorded offset is skipped.
            foreach (var relatedSymbol in AwarenessObject_RelatedSymbols)
            {
                var offset = AwarenessObject_Offsets.Find(s => s.SymbolName.Equals(relatedSymbol));
                if (offset != null)
                {
                    var addressOffset = offset.Offset;
                    // Pointer members are read with the target pointer width instead of their
                    // declared size. A member that would run past the end of the slice is skipped.
                    var symbolMemoryOffsetSize = offset.IsPointer ? OSPtrSizeValue : offset.SymbolSize;
                    var symbolType = offset.SymbolType;
                    if (addressOffset + symbolMemoryOffsetSize <= tcbStructure.Length)
                    {
                        var resultValue = new byte[symbolMemoryOffsetSize];
                        Array.Copy(tcbStructure, addressOffset, resultValue, 0, symbolMemoryOffsetSize);
                        switch (relatedSymbol)
                        {
                            case OSEventName:
                                // The name pointer is followed only once per row, and only when
                                // the structure has a name member. The continue moves on to the
                                // next related symbol.
                                if (currentRow.IsNameConfigured |
                                    _symbolForName == null)
                                {
                                    continue;
                                }
                                // The pointer is decoded in the host's byte order. With any
                                // pointer size other than 2 or 4, no name read is sent.
                                if (OSPtrSizeValue == OS2_KA_UtilMethods.OSPtrSize2_ValueInBytes)
                                {
                                    UInt16 memoryAddressFromPointer = BitConverter.ToUInt16(resultValue, 0);
                                    AskForPointer(_symbolForName, memoryAddressFromPointer, index);
                                }
                                else if (OSPtrSizeValue == OS2_KA_UtilMethods.OSPtrSize4_ValueInBytes)
                                {
                                    UInt32 memoryAddressFromPointer = BitConverter.ToUInt32(resultValue, 0);
                                    AskForPointer(_symbolForName, memoryAddressFromPointer, index);
                                }

                                break;

                            case OSEventCnt:
                                currentRow.Count = resultValue;
                                currentRow.CountSize = symbolMemoryOffsetSize;
                                currentRow.CountType = symbolType;

                                break;

                            case OSEventType:
                                currentRow.OSEventTypeSize = symbolMemoryOffsetSize;
                                currentRow.OSEventTypeType = symbolType;
                                currentRow.OSEventType = resultValue;

                                break;

                            case OSEventPtr:

                                currentRow.OSEventPtrSize = symbolMemoryOffsetSize;
                                currentRow.OSEventPtrType = symbolType;
                                currentRow.OSEventPtr = resultValue;

                                break;
                        }
                    }
                }
            }

            // The row keeps its own address so the task search can match task entries that refer
            // to this object.
            currentRow.MemoryAddress = symbolMemoryAddress;

            // The task search gets the latest task table reply, which is null if that reply has
            // not arrived yet.
            UtilMethods.SearchForTask(currentRow, symbolMemoryAddress, SymbolsGroup, OSPtrSizeValue, TasksCount, index, _lastUpdateForTaskTable);
        }

        /// <summary>
        /// Method to configure the rows count in the model
        /// representation
        /// </summary>
        private void AddRows(int count)
        {
            // The rows are rebuilt from scratch. Each row takes OSPtrSizeValue as it stands when
            // the count arrives, which is still 0 if the pointer size reply has not been processed
            // yet. A count of zero or less leaves the collection empty.
            _rows.Clear();
            for (var i = 0; i < count; i++)
            {
                _rows.Add(new OS2_KA_Mutex_Row(OSPtrSizeValue) { ItemNum = i });
            }

            OnPropertyChanged("Rows");
        }

        /// <summary>
        /// Registers a symbol with the shared dispatcher under this screen's group, with an
        /// explicit task type and count.
        /// </summary>
        private void SendSymbolsToDataSupervisor(ProbeSymbol assignedSymbol, int count, TaskType task)
        {
            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(assignedSymbol, this, SymbolsGroup, task, count);
        }
        private void SendSymbolsToDataSupervisor(ProbeSymbol assignedSymbol)
        {
            // This overload uses the default task type and a count of 0; only the element size and
            // the pointer-follow reads use ReadWithCounter with a count of 1.
            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(assignedSymbol,this, SymbolsGroup, default(TaskType), 0);
        }


        private void AskForTaskCount()
        {
            SendSymbolsToDataSupervisor(_tasks_OSTaskCtr_Symbol);
        }

        private void AskForAwarenessObjectCount()
        {
            SendSymbolsToDataSupervisor(_awareness_Count_Symbol);
        }

        private void AskForAwarenessObjectSize()
        {
            SendSymbolsToDataSupervisor(_awareness_Size_Symbol, 1, TaskType.ReadWithCounter);
        }

        private void AskForAwarenessObjectTable()
        {
            SendSymbolsToDataSupervisor(_awareness_Table_Symbol);
        }

        private void AskForAwarenessObjectTable_Tasks()
        {
            SendSymbolsToDataSupervisor(_awareness_Tasks_Table_Symbol);
        }

        private void AskForOSPtrSize()
        {
            SendSymbolsToDataSupervisor(_tasks_OSPtrSize_Symmbol);
        }

        /// <summary>
        /// Builds a one-off target-pointer symbol at the given address and tags it with the row
        /// index. For address 0x20001A40 and row 7, the symbol is at "20001A40" with path +
        /// "-7-Resolved_String". The 2-byte overload value widens to UInt32 without loss.
        /// </summary>
        private void AskForPointer(ProbeSymbol symbol, UInt32 memoryAddressFromPointer, int index)
        {
            //I create a new ProbeSymbol to set the new memory address
            var newProbeSymbol = new ProbeSymbol(SymbolsDefinitions.SymbolType.TargetPointer)
            {
                MemoryAddressInHex = memoryAddressFromPointer.ToString("X", CultureInfo.InvariantCulture),
                SizeInBytes = StringLengthDefaultNumChars,
                DataType = symbol.DataType,
                Path = symbol.Path + "-" + index + "-" + Resolved_String,
                Processor_Id = symbol.Processor_Id,
                Device_Id = symbol.Device_Id,
                SelectedInterface = symbol.SelectedInterface
            };

            SendSymbolsToDataSupervisor(newProbeSymbol, 1, TaskType.ReadWithCounter);
        }

        private void InitAwarenessRelatedSymbolsOffsets()
        {
            // Offsets are relative to the table's base address, using the member addresses of the
            // element at that base. For a base of 0x1000 and a member at 0x1004, the offset is 4.
            var baseMemoryAddressForAwarenessObjectStructureMembers = _awareness_Table_Symbol.MemoryAddress;
            foreach (ProbeSymbol structurePArtMemberSymbol in _awareness_Table_Symbol.StructureMembers)
            {
                var offset = structurePArtMemberSymbol.MemoryAddress - baseMemoryAddressForAwarenessObjectStructureMembers;
                var symbolName = structurePArtMemberSymbol.Name;
                var symbolMemoryOffsetSize = structurePArtMemberSymbol.SizeInBytes;
                var symbolType = structurePArtMemberSymbol.DataType;
                var isPointer = structurePArtMemberSymbol.IsPointer;

                AwarenessObject_Offsets.Add(new OS2_KA_Symbol_Offset
                { Offset = offset, SymbolName = symbolName, SymbolSize = symbolMemoryOffsetSize, SymbolType = symbolType, IsPointer = isPointer });

                if (symbolName.Equals(OSEventName))
                {
                    // This member is kept as the template (data type, processor, device and
                    // interface) for every name pointer read.
                    _symbolForName = structurePArtMemberSymbol;
                }

            }
        }

        private void InitAwarenessRelatedSymbolsList()
        {
            AwarenessObject_RelatedSymbols.Add(OSEventName);
            AwarenessObject_RelatedSymbols.Add(OSEventCnt);
            AwarenessObject_RelatedSymbols.Add(OSEventType);
            AwarenessObject_RelatedSymbols.Add(OSEventPtr);
        }

        /// <summary>
        /// Looks up the six required symbols. Any that is null or invalid is added to
        /// _missingSymbols, and one entry is enough to stop Start from sending requests.
        /// </summary>
        private void InitSymbols()
        {
            _awareness_Count_Symbol = AwarenessModel.GetSymbolInformation(AwarenessObject_Count_SymbolName, true, false);
            _awareness_Table_Symbol = AwarenessModel.GetSymbolInformation(AwarenessObject_Table_SymbolName, true, false);
            _awareness_Size_Symbol = AwarenessModel.GetSymbolInformation(AwarenessObject_Size_SymbolName, true, false);
            _tasks_OSPtrSize_Symmbol = AwarenessModel.GetSymbolInformation(OSPtrSize, true, false);
            _tasks_OSTaskCtr_Symbol = AwarenessModel.GetSymbolInformation(AwarenessObject_Tasks_Count_SymbolName, true, false);
            _awareness_Tasks_Table_Symbol = AwarenessModel.GetSymbolInformation(AwarenessObject_Tasks_Table_SymbolName, true, false);

            if (_awareness_Count_Symbol == null || _awareness_Count_Symbol.IsValid == false)
            {
                _missingSymbols.Add(AwarenessObject_Count_SymbolName);
            }
            if (_awareness_Table_Symbol == null || _awareness_Table_Symbol.IsValid == false)
            {
                _missingSymbols.Add(AwarenessObject_Table_SymbolName);
            }
            if (_awareness_Tasks_Table_Symbol == null || _awareness_Tasks_Table_Symbol.IsValid == false)
            {
                _missingSymbols.Add(AwarenessObject_Tasks_Table_SymbolName);
            }
            if (_awareness_Size_Symbol == null || _awareness_Size_Symbol.IsValid == false)
            {
                _missingSymbols.Add(AwarenessObject_Size_SymbolName);
            }
            if (_tasks_OSPtrSize_Symmbol == null || _tasks_OSPtrSize_Symmbol.IsValid == false)
            {
                _missingSymbols.Add(OSPtrSize);
            }
            if (_tasks_OSTaskCtr_Symbol == null || _tasks_OSTaskCtr_Symbol.IsValid == false)
            {
                _missingSymbols.Add(AwarenessObject_Tasks_Count_SymbolName);
            }
        }

        private void HideErrorMessage()
        {
        }

        private void ShowMessageErrorForMissingSymbols(List<string> listOfsMissingSymbols)
        {
        }

        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        private void VerifyPropertyName(string propertyName)
        {
            // Because of the Conditional attribute, calls to this method are compiled only in
            // DEBUG builds. An unknown property name throws only when ThrowOnInvalidPropertyName
            // is true; otherwise it is ignored.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                var message = "Invalid property name: " + propertyName;
                if (ThrowOnInvalidPropertyName)
                {
                    throw new Exception(message);
                }
            }
        }
        #endregion
    }
}
