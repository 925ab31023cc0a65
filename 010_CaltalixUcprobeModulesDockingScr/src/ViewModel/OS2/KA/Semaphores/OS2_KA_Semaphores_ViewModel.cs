/*
 * Shows the target kernel's table of event objects as semaphore rows by reading them from target
 * memory through symbol reads. Init builds the view, the row collection and the helper for task
 * lookups, and must run before Start. Start resolves six symbols by name and, only if every one is
 * valid, works out member offsets and queues reads for pointer size, task count, table length,
 * element size, the tasks table and the event table. Replies come back through Update, which
 * routes each one by symbol name or path into shared fields or row decoding. Each table element is
 * cut into name, count and type fields, and a name pointer triggers one more read whose reply
 * carries the row index in its path.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using Caltalix.Ucprobe.Common;
using static Caltalix.Ucprobe.Common.Definitions.TargetTaskType;
using Caltalix.Ucprobe.Common.Settings.Application;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Infrastructure.Model;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.View.Screen;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.OS2.KA.Common;
using Caltalix.Ucprobe.Modules.Docking.Screens.View.OS2.KA.Semaphores;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using static Caltalix.Ucprobe.Symbols.Common.Definition.SymbolsDefinitions;

#endregion

namespace Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.OS2.KA.Semaphores
{
    public class OS2_KA_Semaphores_ViewModel : CustomControl, IAwarenessScreenPart, INotifyPropertyChanged, IUpdate,
        IRunnableScreen, ITCPAwarenessScreenPart, IKernelAwarenessScreenPart
    {
        #region Public Events

        /// <summary>
        /// Raised by OnPropertyChanged; AddRows uses it to signal that Rows has been rebuilt.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// The registered name is also returned as AwarenessPartId, so each instance gets its own
        /// identity from NamingService.
        /// </summary>
        public OS2_KA_Semaphores_ViewModel()
        {
            RegisteredName = NamingService.Register(this);
            UpdateWhenVisible = true;
        }

        #endregion

        #region Properties

        private OS2_KA_UtilMethods UtilMethods { get; set; }
        private List<OS2_KA_Symbol_Offset> AwarenessObject_Offsets { get; set; }
        private List<string> AwarenessObject_RelatedSymbols { get; set; }

        protected Int32 Awareness_Object_Size { get; set; }
        protected Int32 OSPtrSizeValue { get; set; }

        private Int32 TasksCount { get; set; }

        /// <summary>
        /// Group tag passed with every read request, for example screen id "KA1" gives
        /// "KA1_Semaphores".
        /// </summary>
        private string SymbolsGroup
        {
            get { return AwarenessModel.ScreenId + "_Semaphores"; }
        }

        public UserControl AwarenessView { get; set; }

        public KernelAwarenessPart KernelAwarenessPart
        {
            get { return KernelAwarenessPart.Semaphores; }
        }

        public TCP_IP_Awareness_Part TcpIpAwarenessPart
        {
            get { return TCP_IP_Awareness_Part.NetArpCache; }
        }

        public IAwarenessScreen AwarenessModel { get; set; }

        public string AwarenessPartId
        {
            get { return RegisteredName; }
        }

        public bool IsEnabled { get; set; }

        #endregion

        #region Declarations

        /// <summary>
        /// Marker added to the path of each pointer-following read built by AskForPointer, so that
        /// Update can tell those replies apart from the named symbols.
        /// </summary>
        private const String Resolved_String = "Resolved_String";

        /// <summary>
        /// Number of bytes read for each semaphore name through its pointer.
        /// </summary>
        private const int StringLengthDefaultNumChars = 32;

        private const String AwarenessObject_Count_SymbolName = "OSEventMax";
        private const String AwarenessObject_Table_SymbolName = "OSEventTbl";
        private const String AwarenessObject_Tasks_Table_SymbolName = "OSTCBTbl";
        private const String AwarenessObject_Size_SymbolName = "OSEventSize";
        private const String OSPtrSize = "OSPtrSize";

        private const String OSEventName = "OSEventName";
        private const String OSEventCnt = "OSEventCnt";
        private const String OSEventType = "OSEventType";

        private const String AwarenessObject_Tasks_Count_SymbolName = "OSTaskCtr";

        /// <summary>
        /// Names of required symbols that were null or invalid; filled only on a first-time Start,
        /// and a non-empty list stops all reads.
        /// </summary>
        private List<String> _missingSymbols;

        /// <summary>
        /// True only when no required symbol is missing; Reset does nothing while it is false.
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
        /// Table length last read from the count symbol; UpdateAwarenessTable decodes exactly this
        /// many elements.
        /// </summary>
        private int configuredRowsCount;
        /// <summary>
        /// False until the first count reply arrives; that reply builds the rows, and Stop clears
        /// the flag so the next count reply rebuilds them.
        /// </summary>
        private bool isRowsCountConfigured;
        /// <summary>
        /// Makes sure the view's SetVisibilityStatus runs only once after each Start.
        /// </summary>
        private bool setVisibilityStatus;

        private ObservableCollection<OS2_KA_Semaphores_Row> _rows;

        private Boolean ThrowOnInvalidPropertyName { get; set; }

        private bool autoFittedColumns;
        private CommunicationSettings Settings { get; set; }

        /// <summary>
        /// Latest tasks table reply, passed to the task search for every row; it stays null until
        /// the first tasks table reply arrives.
        /// </summary>
        private ControlUpdate _lastUpdateForTaskTable;

        #endregion

        #region Accessors

        public ObservableCollection<OS2_KA_Semaphores_Row> Rows
        {
            get { return _rows; }
        }

        #endregion

        #region Public Methods

        public override string GetObjectPrefix()
        {
            return "OS2_KA_Semaphores";
        }

        /// <summary>
        /// Single entry for every read reply: the value is formatted first, then the symbol name or
        /// path picks the branch, and only the first match is handled.
        /// </summary>
        public override void Update(ControlUpdate update)
        {
            update.FormattedValue = Definitions.GetFormattedValue(update.Symbol.DataType, update.Symbol.SizeInBytes, update.Value, false);

            ProbeSymbol s = update.Symbol;
            if (s.Name.Equals(AwarenessObject_Count_SymbolName))
            {
                // The first count reply builds one row per element. Later replies compare the
                // count with Rows.Count, and a mismatch goes through Reset, which clears this flag
                // so the next count reply rebuilds the rows.
                if (!isRowsCountConfigured)
                {
                    isRowsCountConfigured = true;
                    // Int32.Parse needs the formatted value to be a plain decimal integer, so the
                    // count symbol must format as one.
                    configuredRowsCount = Int32.Parse(update.FormattedValue.ToString());
                    AddRows(configuredRowsCount);
                }
                else
                {
                    Int32 value = Int32.Parse(update.FormattedValue.ToString());
                    if (value != configuredRowsCount)
                    {
                        configuredRowsCount = value;
                    }
                    if (Rows.Count != value)
                    {
                        Reset();
                    } 
                }
            }
            else if (s.Name.Equals(AwarenessObject_Tasks_Count_SymbolName))
            {
                TasksCount = Int32.Parse(update.FormattedValue.ToString());
            }
            else if (s.Name.Equals(AwarenessObject_Size_SymbolName))
            {
                Awareness_Object_Size = Int32.Parse(update.FormattedValue.ToString());
            }
            else if (s.Name.Equals(OSPtrSize))
            {
               OSPtrSizeValue = Int32.Parse(update.FormattedValue.ToString());
            }
            else if (s.Path.Contains(Resolved_String))
            {
                UpdateResolvedString(update);
            }
            else if (s.Name.Equals(AwarenessObject_Tasks_Table_SymbolName))
            {
                // The tasks table is only cached here; it is used later while decoding each
                // semaphore row.
                SetUpdateForTasksTable(update);
            }
            else if (s.Name.Equals(AwarenessObject_Table_SymbolName))
            {
                UpdateAwarenessTable(update);
            }
        }

        public void Start(CommunicationSettings settings)
        {
            Start(settings, true);
        }

        /// <summary>
        /// Called with isFirstTime true the first time, because only that call creates
        /// _missingSymbols and resolves the symbols that later calls rely on.
        /// </summary>
        public void Start(CommunicationSettings settings, Boolean isFirstTime)
        {
            Settings = settings;
            autoFittedColumns = false;
            setVisibilityStatus = false;
            isAwarenessObjectReadyToStart = false;
            
            if (isFirstTime)
            {
                _missingSymbols = new List<string>();
                InitSymbols();
            }

            // A later call reuses the missing list from the first call, so a symbol that was
            // missing then still blocks every restart.
            isAwarenessObjectReadyToStart = !_missingSymbols.Any();
            if (isFirstTime)
            {
                if (isAwarenessObjectReadyToStart)
                {
                    // The lists are cleared first so that repeated first-time starts do not add
                    // offsets or names twice.
                    AwarenessObject_Offsets.Clear();
                    AwarenessObject_RelatedSymbols.Clear();
                    InitAwarenessRelatedSymbolsOffsets();
                    InitAwarenessRelatedSymbolsList();
                    HideErrorMessage();
                    // Pointer size, task count, element size and the tasks table are all requested
                    // before the table itself, because UpdateAwarenessTable and UpdateRow use the
                    // values these replies store.
                    AskForOSPtrSize();
                    AskForTaskCount();
                    AskForAwarenessObjectCount();
                    AskForAwarenessObjectSize();
                    AskForAwarenessObjectTable_Tasks();
                    AskForAwarenessObjectTable();
                }
                else
                {
                    // This handler and HideErrorMessage have empty bodies, so a missing symbol
                    // only leaves the screen without data.
                    ShowMessageErrorForMissingSymbols(_missingSymbols);
                }
            }
            else
            {
                // A restart only asks for the element size again; the other reads from the first
                // start are not sent again here.
                AskForAwarenessObjectSize();
            }

			// Clears the task link shown in each row, so task matches from an earlier run do not
			// carry over.
			foreach (OS2_KA_Semaphores_Row r in Rows)
            {
                r.TaskMemoryAddressToLook = 0;
                r.TaskWaitingValue = string.Empty;
            }

            UtilMethods.Reset();
        }

        /// <summary>
        /// Rows are kept as they are; only the count and one-time flags are cleared, so the next
        /// count reply rebuilds the rows and the next table reply autofits and sets visibility
        /// again.
        /// </summary>
        public void Stop()
        {
            autoFittedColumns = false;
            configuredRowsCount = 0;
            isRowsCountConfigured = false;
            setVisibilityStatus = false;
        }

        public void ExecuteAutoFit()
        {
            var v = AwarenessView as OS2_KA_Semaphores_View;
            if (v != null)
            {
                v.AutoFitView();
            }
        }

        /// <summary>
        /// AwarenessModel must already be set, because its GetSymbolInformation is handed to the
        /// helper. The license flag only picks the view's constructor argument.
        /// </summary>
        public void Init()
        {
            AwarenessView = LicenseDefinitions.LicenseObjects.OS_II_KA_FEATURES.HasFlag(LicenseDefinitions.OS_II_KA_Features.uC_OSII_Semaphores)
                ? (OS2_KA_Semaphores_View) new OS2_KA_Semaphores_View(true) {ViewModelReference = this}
                : new OS2_KA_Semaphores_View(false) {ViewModelReference = this};

            _rows = new ObservableCollection<OS2_KA_Semaphores_Row>();

            AwarenessObject_Offsets = new List<OS2_KA_Symbol_Offset>();
            AwarenessObject_RelatedSymbols = new List<string>();

            configuredRowsCount = 0;
            isRowsCountConfigured = false;

            UtilMethods = new OS2_KA_UtilMethods(AwarenessModel.GetSymbolInformation);
        }

        /// <summary>
        /// Runs Stop and then a restart that is not first-time, so the count is treated as
        /// unconfigured again and the element size is requested again.
        /// </summary>
        public void Reset()
        {
            if (isAwarenessObjectReadyToStart)
            {
                Stop();
                Start(Settings, false);
            }
        }

        public UserControl GetView()
        {
            return AwarenessView;
        }

        public void OnChangedFilepaths(SymbolBrowserGetChangedFilepathsCommandResponse command)
        {
        } 

        public void Delete()
        {
        }

        public void OnPropertyChanged(String propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler == null)
            {
                return;
            }
            var e = new PropertyChangedEventArgs(propertyName);
            handler(this, e);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Reply to an AskForPointer read. The path "&lt;symbol
        /// path&gt;-&lt;row&gt;-Resolved_String" is split on '-'; for example "P-3-Resolved_String"
        /// gives row 3. Any other number of parts, such as when the symbol path itself holds a '-',
        /// means the reply is ignored.
        /// </summary>
        private void UpdateResolvedString(ControlUpdate update)
        {
            String path = update.Symbol.Path;
            if (path.Contains(Resolved_String))
            {
                String[] values = path.Split('-');
                if (values.Length == 3)
                {
                    String symbolName = values[0];
                    int rowIndex = int.Parse(values[1]);
                    if (rowIndex < Rows.Count)
                    {
                        OS2_KA_Semaphores_Row row = Rows[rowIndex];
                        Byte[] value = update.Value;
                        Int32 size = update.Symbol.SizeInBytes;
                        String type = update.Symbol.DataType;
                        // Only the name field is resolved this way. IsNameConfigured stops
                        // UpdateRow from asking for the same pointer again.
                        if (symbolName.Contains(OSEventName))
                        {
                            row.Name = value;
                            row.NameSize = size;
                            row.NameType = type;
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
        /// The reply holds the whole table as one byte array, which is cut into configuredRowsCount
        /// slices of Awareness_Object_Size bytes each. For example, with element size 16, row 2
        /// copies bytes 32 to 47 and gets the table address plus 32.
        /// </summary>
        private void UpdateAwarenessTable(ControlUpdate update)
        {
            for (int i = 0; i < configuredRowsCount; i++)
            {
                OS2_KA_Semaphores_Row currentRow = Rows[i];
                Byte[] structure = new Byte[Awareness_Object_Size];
                int index = (i*Awareness_Object_Size);
                long awarenessObjectAddress = (update.Symbol.MemoryAddress + index);
                // With 2-byte pointers only the low 16 bits of the address are kept, so 0x20010020
                // becomes 0x0020, which keeps it comparable with 16-bit pointer values in target
                // data.
                if (OSPtrSizeValue == OS2_KA_UtilMethods.OSPtrSize2_ValueInBytes)
                {
                    awarenessObjectAddress = (UInt16)awarenessObjectAddress;
                }
                else if (OSPtrSizeValue == OS2_KA_UtilMethods.OSPtrSize4_ValueInBytes)
                {
                    // With 4-byte pointers the low 32 bits are kept and read as unsigned, so an
                    // address at or above 0x80000000 stays positive.
                    awarenessObjectAddress = (UInt32)awarenessObjectAddress;
                }
                Array.Copy(update.Value, index, structure, 0, Awareness_Object_Size);
                UpdateRow(currentRow, structure, i, awarenessObjectAddress);
            }

            // Autofit and visibility run once after the first decoded table following each Start
            // or Stop.
            if (!autoFittedColumns)
            {
                ExecuteAutoFit();
                autoFittedColumns = true;
            }

            if (!setVisibilityStatus)
            {
                setVisibilityStatus = true;
                var v = AwarenessView as OS2_KA_Semaphores_View;
                if (v != null)
                {
                    v.SetVisibilityStatus();
                }
            }
        }

        /// <summary>
        /// For each of the three related names, the matching offset entry gives where the field
        /// sits in the element slice. A pointer field uses OSPtrSizeValue as its width, and any
        /// field that would run past the slice is skipped. For example, offset 4 with 4-byte
        /// pointers reads bytes 4 to 7.
        /// </summary>
        private void UpdateRow(OS2_KA_Semaphores_Row currentRow, Byte[] tcbStructure, int index, long symbolMemoryAddress)
        {
            foreach (var relatedSymbol in AwarenessObject_RelatedSymbols)
            {
                OS2_KA_Symbol_Offset offset = AwarenessObject_Offsets.Find((s) => (s.SymbolName.Equals(relatedSymbol)));
                if (offset != null)
                {
                    UInt32 symbolOffset = offset.Offset;
                    Int32 symbolSize = offset.IsPointer ? OSPtrSizeValue : offset.SymbolSize;
                    String symbolType = offset.SymbolType;
                    if (symbolOffset + symbolSize <= tcbStructure.Length)
                    {
                        Byte[] symbolValue = new Byte[symbolSize];
                        Array.Copy(tcbStructure, symbolOffset, symbolValue, 0, symbolSize);             
                        switch (relatedSymbol)
                        {
                            case OSEventName:
                                // The name is a pointer on the target, so it is followed with a
                                // separate read unless the name is already known. If the pointer
                                // size is neither 2 nor 4, no read is made.
                                if (!currentRow.IsNameConfigured && _symbolForName != null)
                                {
                                    if (OSPtrSizeValue == OS2_KA_UtilMethods.OSPtrSize2_ValueInBytes)
                                    {
                                        UInt16 tcbNameValue = BitConverter.ToUInt16(symbolValue, 0);
                                        AskForPointer(_symbolForName, tcbNameValue, index);
                                    }
                                    else if (OSPtrSizeValue == OS2_KA_UtilMethods.OSPtrSize4_ValueInBytes)
                                    {
                                        UInt32 tcbNameValue = BitConverter.ToUInt32(symbolValue, 0);
                                        AskForPointer(_symbolForName, tcbNameValue, index);
                                    }  
                                }
                                break;
                            case OSEventCnt:
                                currentRow.Count = symbolValue;
                                currentRow.CountSize = symbolSize;
                                currentRow.CountType = symbolType;
                                break;
                            case OSEventType:
                                currentRow.OSEventTypeSize = symbolSize;
                                currentRow.OSEventTypeType = symbolType;
                                currentRow.OSEventType = symbolValue;
                                break;
                        }
                    }
                }
            }
            
            // The row address is set before the task search, which uses it together with the
            // cached tasks table and the task count to fill the row's task fields.
            currentRow.MemoryAddress = symbolMemoryAddress;
            UtilMethods.SearchForTask(currentRow, symbolMemoryAddress, SymbolsGroup, OSPtrSizeValue, TasksCount, index, _lastUpdateForTaskTable);
        }

        /// <summary>
        /// Rows are created with the pointer size known at that moment, so an OSPtrSize reply that
        /// arrives later does not change rows that already exist.
        /// </summary>
        private void AddRows(int count)
        {
            _rows.Clear();
            for (int i = 0; i < count; i++)
            {
                _rows.Add(new OS2_KA_Semaphores_Row(OSPtrSizeValue){ItemNum = i});
            }
            OnPropertyChanged("Rows");
        }

        /// <summary>
        /// Hands a symbol to the shared dispatcher with this screen as the receiver and the
        /// screen's group tag; the task type and counter are passed on unchanged.
        /// </summary>
        private void SendSymbolsToDataSupervisor(ProbeSymbol assignedSymbol, int count, TaskType task)
        {
            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(assignedSymbol, this, SymbolsGroup, task,
                count);
        }

        /// <summary>
        /// Plain read with a counter of 0, used for every request except the element size and the
        /// pointer targets.
        /// </summary>
        private void SendSymbolsToDataSupervisor(ProbeSymbol assignedSymbol)
        {
            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(assignedSymbol, this, SymbolsGroup, TaskType.Read, 0);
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
        /// Builds a general symbol at the pointed-to address, written as uppercase hex with no
        /// prefix (0x1F40 becomes "1F40"), reading 32 bytes. The path encodes the row index for
        /// UpdateResolvedString, and device, processor and interface are copied from the name
        /// member.
        /// </summary>
        private void AskForPointer(ProbeSymbol symbol, UInt32 memoryAddressFromPointer, int index)
        {
            ProbeSymbol symToSend = new ProbeSymbol(SymbolType.GENERAL)
                {
                    MemoryAddressInHex = memoryAddressFromPointer.ToString("X", CultureInfo.InvariantCulture),
                    SizeInBytes = StringLengthDefaultNumChars,
                    DataType = symbol.DataType,
                    Path = symbol.Path + "-" + index + "-" + Resolved_String,
                    Processor_Id = symbol.Processor_Id,
                    Device_Id = symbol.Device_Id,
                    SelectedInterface = symbol.SelectedInterface
                };
            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(symToSend, this, SymbolsGroup, TaskType.ReadWithCounter, 1);
        }

        /// <summary>
        /// Each member's offset is its address minus the table's address; for example a member at
        /// 0x20000108 in a table at 0x20000100 gets offset 8. These offsets are then applied to
        /// every element slice in UpdateRow. The name member is also kept, because AskForPointer
        /// copies its path and target settings.
        /// </summary>
        private void InitAwarenessRelatedSymbolsOffsets()
        {
            UInt32 awarenessTableMemoryAddress = _awareness_Table_Symbol.MemoryAddress;
            foreach (ProbeSymbol s in _awareness_Table_Symbol.StructureMembers)
            {
                UInt32 offset = s.MemoryAddress - awarenessTableMemoryAddress;
                string symbolName = s.Name;
                Int32 symbolSize = s.SizeInBytes;
                string symbolType = s.DataType;
                bool isPointer = s.IsPointer;
                AwarenessObject_Offsets.Add(new OS2_KA_Symbol_Offset(){Offset = offset, SymbolName = symbolName, SymbolSize = symbolSize, SymbolType = symbolType, IsPointer = isPointer});
                if (symbolName.Equals(OSEventName))
                {
                    _symbolForName = s;
                }
            }
        }

        /// <summary>
        /// Only these three fields are decoded into rows; any other structure member has an offset
        /// entry but is never read into a row.
        /// </summary>
        private void InitAwarenessRelatedSymbolsList()
        {
            AwarenessObject_RelatedSymbols.Add(OSEventName);
            AwarenessObject_RelatedSymbols.Add(OSEventCnt);
            AwarenessObject_RelatedSymbols.Add(OSEventType);
        }

        /// <summary>
        /// Each of the six symbols that resolves to null or to an invalid symbol is recorded by
        /// name. Any entry in the list blocks Start from sending reads.
        /// </summary>
        private void InitSymbols()
        {
            _awareness_Count_Symbol = AwarenessModel.GetSymbolInformation(AwarenessObject_Count_SymbolName);
            _awareness_Table_Symbol = AwarenessModel.GetSymbolInformation(AwarenessObject_Table_SymbolName);
            _awareness_Size_Symbol = AwarenessModel.GetSymbolInformation(AwarenessObject_Size_SymbolName);
            _tasks_OSPtrSize_Symmbol = AwarenessModel.GetSymbolInformation(OSPtrSize);
            _tasks_OSTaskCtr_Symbol = AwarenessModel.GetSymbolInformation(AwarenessObject_Tasks_Count_SymbolName);
            _awareness_Tasks_Table_Symbol = AwarenessModel.GetSymbolInformation(AwarenessObject_Tasks_Table_SymbolName);

            if (_awareness_Count_Symbol == null || !_awareness_Count_Symbol.IsValid)
            {
                _missingSymbols.Add(AwarenessObject_Count_SymbolName);
            }

            if (_awareness_Table_Symbol == null || !_awareness_Table_Symbol.IsValid)
            {
                _missingSymbols.Add(AwarenessObject_Table_SymbolName);
            }

            if (_awareness_Tasks_Table_Symbol == null || !_awareness_Tasks_Table_Symbol.IsValid)
            {
                _missingSymbols.Add(AwarenessObject_Tasks_Table_SymbolName);
            }

            if (_awareness_Size_Symbol == null || !_awareness_Size_Symbol.IsValid)
            {
                _missingSymbols.Add(AwarenessObject_Size_SymbolName);
            }

            if (_tasks_OSPtrSize_Symmbol == null || !_tasks_OSPtrSize_Symmbol.IsValid)
            {
                _missingSymbols.Add(OSPtrSize);
            }

            if (_tasks_OSTaskCtr_Symbol == null || !_tasks_OSTaskCtr_Symbol.IsValid)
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

        /// <summary>
        /// The Conditional attribute removes calls to this method outside DEBUG builds. Even in
        /// DEBUG, an unknown name only throws when ThrowOnInvalidPropertyName is true.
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

                if (ThrowOnInvalidPropertyName)
                    throw new Exception(msg);
            }
        }

        #endregion
    }
}
