/*
 * Reads the target's table of event control blocks through the symbol dispatcher and turns each
 * entry into a row for a message-queue awareness view. Start looks up the needed symbols and
 * builds a table of member offsets from the event table's structure. It then requests the pointer
 * size, task count, entry count, entry size, task table and event table. Update receives each
 * reply and routes it by symbol name or path: the count builds rows, the sizes are stored, and the
 * event table is cut into one slice per row. Each row's name is read in a second step through a
 * volatile symbol whose path carries the row index. Init must run before Start, because it creates
 * the row collection, the offset lists and the helper.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using static Caltalix.Ucprobe.Common.Definitions.TargetTaskType;
using Caltalix.Ucprobe.Common.Settings.Application;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.View.Screen;
using Caltalix.Ucprobe.Modules.Docking.Screens.View.OS2.KA.MsgQ;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.OS2.KA.Common;
using Caltalix.Ucprobe.Symbols.Common.Definition;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.OS2.KA.MsgQ
{
    /// <summary>
    /// View model for the message-queue part of the kernel awareness screen. It is also the target
    /// that the dispatcher reports symbol values back to, through Update.
    /// </summary>
    public class OS2_KA_MsgQ_ViewModel : CustomControl, IAwarenessScreenPart, INotifyPropertyChanged, IUpdate, IRunnableScreen, ITCPAwarenessScreenPart, IKernelAwarenessScreenPart
    {
        #region Properties and Attributes

        /// <summary>
        /// Marker appended to the path of the volatile symbols built by AskForPointer. Update and
        /// UpdateResolvedString use it to recognise name-string replies.
        /// </summary>
        private const string Resolved_String = "Resolved_String";
        /// <summary>
        /// Number of bytes read for each queue name string.
        /// </summary>
        private const int StringLengthDefaultNumChars = 32;
        private const string AwarenessObject_Count_SymbolName = "OSEventMax";
        private const string AwarenessObject_Table_SymbolName = "OSEventTbl";
        private const string AwarenessObject_Tasks_Table_SymbolName = "OSTCBTbl";
        private const string AwarenessObject_Size_SymbolName = "OSEventSize";
        private const string OSPtrSize = "OSPtrSize";

        // TCP Parameters Names
        private const string OSEventName = "OSEventName";
        private const string OSEventCnt = "OSEventCnt";
        private const string OSEventType = "OSEventType";
        private const string OSEventPtr = "OSEventPtr";
        private const string AwarenessObject_Tasks_Count_SymbolName = "OSTaskCtr";

        /// <summary>
        /// Names of required symbols that could not be resolved. It is filled only on a first-time
        /// Start, and any entry blocks the reads and Reset.
        /// </summary>
        private List<string> _missingSymbols;
        /// <summary>
        /// True only when every required symbol resolved. Reset does nothing while it is false.
        /// </summary>
        private bool isAwarenessObjectReadyToStart;

        private ProbeSymbol _awareness_Count_Symbol;
        private ProbeSymbol _awareness_Table_Symbol;
        private ProbeSymbol _awareness_Tasks_Table_Symbol;
        private ProbeSymbol _awareness_Size_Symbol;
        /// <summary>
        /// Structure member named OSEventName, taken from the event table. While it is null, no
        /// name strings are requested.
        /// </summary>
        private ProbeSymbol _symbolForName;

        private ProbeSymbol _tasks_OSPtrSize_Symmbol;
        private ProbeSymbol _tasks_OSTaskCtr_Symbol;

        private OS2_KA_UtilMethods UtilMethods { get; set; }

        /// <summary>
        /// Per-member offset, size, type and pointer flag inside one table entry, built from the
        /// table symbol's structure members.
        /// </summary>
        private List<OS2_KA_Symbol_Offset> AwarenessObject_Offsets { get; set; }
        /// <summary>
        /// Member names that UpdateRow decodes for each entry, in the order it processes them.
        /// </summary>
        private List<string> AwarenessObject_RelatedSymbols { get; set; }

        /// <summary>
        /// Bytes per table entry, taken from the OSEventSize reply. It stays 0 until that reply
        /// arrives.
        /// </summary>
        protected int Awareness_Object_Size { get; set; }

        /// <summary>
        /// Target pointer width in bytes. UpdateRow decodes only widths 2 and 4.
        /// </summary>
        protected int OSPtrSizeValue { get; set; }
        /// <summary>
        /// Number of entries to decode, taken from the OSEventMax reply.
        /// </summary>
        private int configuredRowsCount;
        private int TasksCount { get; set; }
        /// <summary>
        /// Set by the first count reply and cleared by Stop, so that the next count reply rebuilds
        /// the rows.
        /// </summary>
        private bool isRowsCountConfigured;

        /// <summary>
        /// Ensures the view's visibility status is set only once per Start.
        /// </summary>
        private bool setVisibilityStatus;

        private ObservableCollection<OS2_KA_Queues_Row> _rows;

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Constructors

        public OS2_KA_MsgQ_ViewModel()
        {
            // Registers the instance and keeps its registered name as AwarenessPartId.
            this.RegisteredName = NamingService.Register(this);
            UpdateWhenVisible = true;
        }

        #endregion

        #region IScreenPart Members

        public UserControl AwarenessView { get; set; }

        public KernelAwarenessPart KernelAwarenessPart
        {
            get { return KernelAwarenessPart.Message_Queues; }
        }

        public TCP_IP_Awareness_Part TcpIpAwarenessPart
        {
            get { return TCP_IP_Awareness_Part.DHCP_Reporter; }
        }

        public IAwarenessScreen AwarenessModel { get; set; }

        public string AwarenessPartId
        {
            get { return RegisteredName; }
        }

        public bool IsEnabled { get; set; }
        private bool ThrowOnInvalidPropertyName { get; set; }
        /// <summary>
        /// Group key for every read this part sends. For example, a ScreenId of "S1" gives
        /// "S1_MsgQ".
        /// </summary>
        private string SymbolsGroup
        {
            get
            {
                return AwarenessModel.ScreenId + "_MsgQ";
            }
        }

        public override string GetObjectPrefix()
        {
            return "OS2_KA_MsgQ";
        }

        /// <summary>
        /// Dispatches a reply by symbol name, in a fixed order. The path test for Resolved_String
        /// must run before the table-name tests, because name-string replies carry a derived path.
        /// int.Parse throws if a formatted count or size is not a plain integer.
        /// </summary>
        public override void Update(ControlUpdate update)
        {
            // Save formatted value of the symbol.
            update.FormattedValue = Definitions.GetFormattedValue(update.Symbol.DataType, update.Symbol.SizeInBytes, update.Value, false);

            ProbeSymbol symbolReceived = update.Symbol;

            if (symbolReceived.Name.Equals(AwarenessObject_Count_SymbolName))
            {
                // The first count reply creates that many rows. Later replies only adjust the
                // count.
                if (!isRowsCountConfigured)
                {
                    isRowsCountConfigured = true;
                    configuredRowsCount = int.Parse(update.FormattedValue.ToString());
                    AddRows(configuredRowsCount);
                }
                else
                {
                    int newNumOfElems = int.Parse(update.FormattedValue.ToString());

                    if (newNumOfElems != configuredRowsCount)
                    {
                        configuredRowsCount = newNumOfElems;
                    }

                    // When the row count no longer matches the count, Reset calls Stop. Stop
                    // clears isRowsCountConfigured, so the next count reply rebuilds the rows
                    // through AddRows.
                    if (Rows.Count != newNumOfElems)
                    {
                        Reset();
                    }
                }
            }
            else if (symbolReceived.Name.Equals(AwarenessObject_Tasks_Count_SymbolName))
            {
                TasksCount = int.Parse(update.FormattedValue.ToString());
            }
            else if (symbolReceived.Name.Equals(AwarenessObject_Size_SymbolName))
            {
                Awareness_Object_Size = int.Parse(update.FormattedValue.ToString());
            }
            else if (symbolReceived.Name.Equals(OSPtrSize))
            {
                OSPtrSizeValue = int.Parse(update.FormattedValue.ToString());
            }
            else if (symbolReceived.Path.Contains(Resolved_String))
            {
                UpdateResolvedString(update);
            }
            else if (symbolReceived.Name.Equals(AwarenessObject_Tasks_Table_SymbolName))
            {
                SetUpdateForTasksTable(update);
            }
            else if (symbolReceived.Name.Equals(AwarenessObject_Table_SymbolName))
            {
                UpdateAwarenessTable(update);
            }
        }

        public void Start(CommunicationSettings settings)
        {
            Start(settings, true);
        }

        /// <summary>
        /// On the first call, resolves symbols and starts every read. Later calls, made from Reset,
        /// only request the entry size again. A first-time call must come first, because
        /// _missingSymbols is created only there.
        /// </summary>
        public void Start(CommunicationSettings settings, bool isFirstTime)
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

            // On later calls this reuses the missing-symbol list from the first call, so readiness
            // always reflects the first lookup.
            isAwarenessObjectReadyToStart = !_missingSymbols.Any();

            if (isFirstTime)
            {
                if (isAwarenessObjectReadyToStart)
                {
                    // The lists are cleared before rebuilding, so repeated first-time starts do
                    // not add duplicate offsets or names.
                    AwarenessObject_Offsets.Clear();
                    AwarenessObject_RelatedSymbols.Clear();
                    InitAwarenessRelatedSymbolsOffsets();
                    InitAwarenessRelatedSymbolsList();

                    HideErrorMessage();

                    // The pointer size is requested first because row creation and pointer
                    // decoding both use OSPtrSizeValue.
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
                AskForAwarenessObjectSize();
            }

            // Clears each row's waiting-task information so that it is filled again from fresh
            // data.
            foreach (OS2_KA_Queues_Row kaQueuesRow in Rows)
            {
                kaQueuesRow.TaskMemoryAddressToLook = 0;
                kaQueuesRow.TaskWaitingValue = string.Empty;
            }

            UtilMethods.Reset();
        }

        /// <summary>
        /// Clears the flags so that the next replies rebuild the rows, auto-fit the columns and set
        /// visibility again.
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
            var view = AwarenessView as OS2_KA_MsgQ_View;
            if (view != null)
            {
                view.AutoFitView();
            }
        }
        
        /// <summary>
        /// Chooses the view variant from a license bit test: the feature counts as present only
        /// when its whole bit mask is set. AwarenessModel must already be assigned, because the
        /// helper is built from its symbol lookup.
        /// </summary>
        public void Init()
        {
            if ((LicenseDefinitions.LicenseObjects.OS_II_KA_FEATURES & LicenseDefinitions.OS_II_KA_Features.uC_OSII_MsgQ) != LicenseDefinitions.OS_II_KA_Features.uC_OSII_MsgQ)
            {
                var viewWithoutUpdateTask = new OS2_KA_MsgQ_View(false)
                {
                    ViewModelReference = this
                };
                AwarenessView = viewWithoutUpdateTask;
            }
            else
            {
                var viewWithUpdateTask = new OS2_KA_MsgQ_View(true)
                {
                    ViewModelReference = this
                };
                AwarenessView = viewWithUpdateTask;

            }

            _rows = new ObservableCollection<OS2_KA_Queues_Row>();
            
            AwarenessObject_Offsets = new List<OS2_KA_Symbol_Offset>();
            AwarenessObject_RelatedSymbols = new List<string>();

            configuredRowsCount = 0;
            isRowsCountConfigured = false;

            UtilMethods = new OS2_KA_UtilMethods(AwarenessModel.GetSymbolInformation);
        }

        /// <summary>
        /// Restarts without a new symbol lookup, and only when the first start found all symbols.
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

        /// <summary>
        /// Copies the handler into a local before the null check, so an unsubscribe between the
        /// check and the call cannot leave a null handler.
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
        #endregion

        #region Logic

        /// <summary>
        /// Handles the reply to a name read. Its path has the form "&lt;member path&gt;-&lt;row
        /// index&gt;-Resolved_String". For example, "Tbl.OSEventName-3-Resolved_String" splits into
        /// three parts and fills row 3. A member path that contains a hyphen splits into more than
        /// three parts and is ignored.
        /// </summary>
        private void UpdateResolvedString(ControlUpdate update)
        {
            string path = update.Symbol.Path;
            if (path.Contains(Resolved_String))
            {
                string[] sliptedPath = path.Split('-');
                if (sliptedPath.Length == 3)
                {
                    string symbolName = sliptedPath[0];
                    int index = int.Parse(sliptedPath[1]);

                    // Rows can be rebuilt between a request and its reply, so the index is checked
                    // against the current rows.
                    if (index < Rows.Count)
                    {
                        OS2_KA_Queues_Row current = Rows[index];

                        byte[] value = update.Value;
                        int size = update.Symbol.SizeInBytes;
                        string type = update.Symbol.DataType;

                        if (symbolName.Contains(OSEventName))
                        {
                            current.Name = value;
                            current.NameSize = size;
                            current.NameType = type;
                            // Marks the name as stored, which stops UpdateRow from requesting it
                            // again on later table replies.
                            current.IsNameConfigured = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Latest reply for the task table, passed to SearchForTask. It is null until that reply
        /// arrives.
        /// </summary>
        private ControlUpdate _lastUpdateForTaskTable;
        private bool autoFittedColumns;

        private void SetUpdateForTasksTable(ControlUpdate update)
        {
            _lastUpdateForTaskTable = update;
        }

        /// <summary>
        /// Cuts the table value into entries of Awareness_Object_Size bytes. For example, with a
        /// size of 16, row 2 takes bytes 32 to 47 at base address + 32. Array.Copy throws if the
        /// value is shorter than configuredRowsCount times the size.
        /// </summary>
        private void UpdateAwarenessTable(ControlUpdate update)
        {
            for (int j = 0; j < configuredRowsCount; j++)
            {
                OS2_KA_Queues_Row currentRow = Rows[j];
                byte[] tcbStructure = new byte[Awareness_Object_Size];
                
                int copyStartOffset = j*Awareness_Object_Size;
                long symbolsmemAddr = update.Symbol.MemoryAddress + copyStartOffset;
                // Truncates the computed address to the target pointer width. For example, with
                // 2-byte pointers, 0x20010020 becomes 0x0020.
                if (OSPtrSizeValue == OS2_KA_UtilMethods.OSPtrSize2_ValueInBytes)
                {
                    symbolsmemAddr = (ushort) symbolsmemAddr;
                }
                else if (OSPtrSizeValue == OS2_KA_UtilMethods.OSPtrSize4_ValueInBytes)
                {
                    symbolsmemAddr = (uint) symbolsmemAddr;
                }

                Array.Copy(update.Value, copyStartOffset, tcbStructure, 0, Awareness_Object_Size);
                UpdateRow(currentRow, tcbStructure, j, symbolsmemAddr);
            }

            // Auto-fit runs once after the first table reply of each Start, once rows have
            // content.
            if (!autoFittedColumns)
            {
                ExecuteAutoFit();
                autoFittedColumns = true;
            }

            if (!setVisibilityStatus)
            {
                setVisibilityStatus = true;
                var view = AwarenessView as OS2_KA_MsgQ_View;
                if (view != null)
                {
                    view.SetVisibilityStatus();
                }
            }
        }

        /// <summary>
        /// Decodes each related member from one entry's bytes, then records the entry's address and
        /// looks up the task that uses it. Pointer members take OSPtrSizeValue as their size
        /// instead of their declared size.
        /// </summary>
        private void UpdateRow(OS2_KA_Queues_Row currentRow, byte[] tcbStructure, int index, long symbolMemoryAddress)
        {
            foreach (var relatedSymbol in AwarenessObject_RelatedSymbols)
            {
                OS2_KA_Symbol_Offset offset = AwarenessObject_Offsets.Find(s => s.SymbolName.Equals(relatedSymbol));
                if (offset != null)
                {
                    uint innerOffset = offset.Offset;
                    int symbolSize = offset.IsPointer ? OSPtrSizeValue : offset.SymbolSize;
                    string symbolType = offset.SymbolType;

                    //secure copy
                    if (innerOffset + symbolSize <= tcbStructure.Length)
                    {
                        byte[] symbolValue = new byte[symbolSize];
                        Array.Copy(tcbStructure, innerOffset, symbolValue, 0, symbolSize);

                        switch (relatedSymbol)
                        {
                            case OSEventName:
                                // The name member holds a pointer to a string. The string is
                                // requested once per row, until UpdateResolvedString marks it as
                                // configured. With any pointer width other than 2 or 4, no request
                                // is sent.
                                if (!currentRow.IsNameConfigured && _symbolForName != null)
                                {
                                    if (OSPtrSizeValue == OS2_KA_UtilMethods.OSPtrSize2_ValueInBytes)
                                    {
                                        // BitConverter reads the bytes in the host's byte order.
                                        UInt16 percentPointer = BitConverter.ToUInt16(symbolValue, 0);
                                        AskForPointer(_symbolForName, (uint)percentPointer, index);
                                    }
                                    else if (OSPtrSizeValue == OS2_KA_UtilMethods.OSPtrSize4_ValueInBytes)
                                    {
                                        UInt32 percentPointer = BitConverter.ToUInt32(symbolValue, 0);
                                        AskForPointer(_symbolForName, (uint)percentPointer, index);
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

                            case OSEventPtr:
                                currentRow.OSEventPtrSize = symbolSize;
                                currentRow.OSEventPtrType = symbolType;
                                currentRow.OSEventPtr = symbolValue;

                                // Stays 0 when the pointer width is neither 2 nor 4, so
                                // SearchForQueue then receives a zero pointer.
                                uint auxPointer = 0;

                                if (OSPtrSizeValue == OS2_KA_UtilMethods.OSPtrSize2_ValueInBytes)
                                {
                                    auxPointer = BitConverter.ToUInt16(symbolValue, 0);
                                }
                                else if (OSPtrSizeValue == OS2_KA_UtilMethods.OSPtrSize4_ValueInBytes)
                                {
                                    auxPointer = BitConverter.ToUInt32(symbolValue, 0);
                                }
                                UtilMethods.SearchForQueue(currentRow, auxPointer, SymbolsGroup, OSPtrSizeValue, index);
                                break;
                        }
                    }
                }
            }

            currentRow.MemoryAddress = symbolMemoryAddress;   
            // The entry's own address is used to find tasks that refer to it, using the task count
            // and the latest task-table reply.
            UtilMethods.SearchForTask(currentRow, symbolMemoryAddress , SymbolsGroup, OSPtrSizeValue, TasksCount, index, _lastUpdateForTaskTable);
        }

        /// <summary>
        /// Replaces every row with count fresh rows numbered from 0, sized by the pointer width
        /// known at that moment. A count of 0 leaves the collection empty.
        /// </summary>
        private void AddRows(int count)
        {
            _rows.Clear();
            for (int i = 0; i < count; i++)
            {
                _rows.Add(new OS2_KA_Queues_Row(OSPtrSizeValue)
                {
                    ItemNum = i
                });
            }
            OnPropertyChanged("Rows");
        }

        #endregion

        #region Send Commands

        private void SendSymbolsToDataSupervisor(ProbeSymbol assignedSymbol, int count, TaskType task)
        {
            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(assignedSymbol, this, SymbolsGroup, task, count);
        }

        /// <summary>
        /// Plain read with a count of 0, used for every symbol except the entry size and the name
        /// strings.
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

        /// <summary>
        /// The entry size is requested as a counted read with a count of 1.
        /// </summary>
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
        /// Builds a volatile symbol at the address held in the name pointer. It reads
        /// StringLengthDefaultNumChars bytes and copies the data type and target identifiers from
        /// the member. For example, address 0x1234 with index 5 gives MemoryAddressInHex "1234" and
        /// the path "&lt;member path&gt;-5-Resolved_String".
        /// </summary>
        private void AskForPointer(ProbeSymbol symbol, uint memoryAddressFromPointer, int index)
        {
            var probeSymbol = new ProbeSymbol(SymbolsDefinitions.SymbolType.Volatile)
            {
                MemoryAddressInHex =
                    memoryAddressFromPointer.ToString("X", CultureInfo.InvariantCulture),
                SizeInBytes = StringLengthDefaultNumChars,
                DataType = symbol.DataType,
                Path = symbol.Path + "-" + index + "-" + Resolved_String,
                Processor_Id = symbol.Processor_Id,
                Device_Id = symbol.Device_Id,
                SelectedInterface = symbol.SelectedInterface
            };

            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(probeSymbol, this, SymbolsGroup, TaskType.ReadWithCounter, 1);
            }
        #endregion

        #region Init and Configure

        /// <summary>
        /// Derives each member's offset by subtracting the table's base address from the member's
        /// address. For example, base 0x20000100 and member 0x20000108 give an offset of 8. The
        /// name member is also kept for later string reads.
        /// </summary>
        private void InitAwarenessRelatedSymbolsOffsets()
        {
            uint tableAwarenessRelatedVariablesMemoryAddress = _awareness_Table_Symbol.MemoryAddress;
            foreach (var structMember in _awareness_Table_Symbol.StructureMembers)
            {
                // The subtraction is unsigned, so a member address below the base would wrap to a
                // large offset, which the bounds check in UpdateRow then skips.
                uint offset = structMember.MemoryAddress - tableAwarenessRelatedVariablesMemoryAddress;
                string symbolName = structMember.Name;

                int size = structMember.SizeInBytes;
                string type = structMember.DataType;
                bool _isPointer = structMember.IsPointer;

                AwarenessObject_Offsets.Add(
                    new OS2_KA_Symbol_Offset
                    {
                        Offset = offset,
                        SymbolName = symbolName,
                        SymbolSize = size,
                        SymbolType = type,
                        IsPointer = _isPointer
                    });

                if (symbolName.Equals(OSEventName))
                {
                    _symbolForName = structMember;
                }
            }
        }

        /// <summary>
        /// These four names set which members UpdateRow decodes and the order it decodes them in.
        /// </summary>
        private void InitAwarenessRelatedSymbolsList()
        {
            AwarenessObject_RelatedSymbols.Add(OSEventName);
            AwarenessObject_RelatedSymbols.Add(OSEventCnt);
            AwarenessObject_RelatedSymbols.Add(OSEventType);
            AwarenessObject_RelatedSymbols.Add(OSEventPtr);
        }

        /// <summary>
        /// Looks up each required symbol and records the name of every one that is null or invalid.
        /// Any recorded name stops Start from sending reads.
        /// </summary>
        private void InitSymbols()
        {
            _awareness_Count_Symbol = AwarenessModel.GetSymbolInformation(AwarenessObject_Count_SymbolName, true);
            _awareness_Table_Symbol = AwarenessModel.GetSymbolInformation(AwarenessObject_Table_SymbolName, true);
            _awareness_Size_Symbol = AwarenessModel.GetSymbolInformation(AwarenessObject_Size_SymbolName, true);
            _tasks_OSPtrSize_Symmbol = AwarenessModel.GetSymbolInformation(OSPtrSize, true);
            _tasks_OSTaskCtr_Symbol = AwarenessModel.GetSymbolInformation(AwarenessObject_Tasks_Count_SymbolName, true);
            _awareness_Tasks_Table_Symbol = AwarenessModel.GetSymbolInformation(AwarenessObject_Tasks_Table_SymbolName, true);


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
        #endregion

        /// <summary>
        /// Calls to this method are removed in builds without DEBUG. It throws only when
        /// ThrowOnInvalidPropertyName is set.
        /// </summary>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        private void VerifyPropertyName(string propertyName)
        {
            // Verify that the property name matches a real, public, instance property on this object.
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
        /// Communication settings from the last Start, reused when Reset calls Start again.
        /// </summary>
        private CommunicationSettings Settings { get; set; }

        #region Rows

        /// <summary>
        /// Rows bound to the view. The same collection instance is kept, and AddRows clears and
        /// refills it.
        /// </summary>
        public ObservableCollection<OS2_KA_Queues_Row> Rows
        {
            get { return _rows; }
        }

        #endregion
    }
}
