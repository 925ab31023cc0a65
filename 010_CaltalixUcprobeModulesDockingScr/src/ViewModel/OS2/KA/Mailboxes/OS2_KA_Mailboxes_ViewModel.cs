/*
 * Reads a real-time kernel's event table from a target and turns each fixed-size event structure
 * into a row of a mailbox grid. Start looks up six global symbols, and if all are found it builds
 * member offsets from the table symbol's structure and queues reads for pointer size, task count,
 * event count, event size, the task table and the event table. Update gets each read result and
 * routes it by symbol name or path: the count builds the rows once, sizes are stored, the task
 * table is kept, and the event table is sliced into one structure per row. A name pointer found in
 * a slice starts one more read whose path carries the row index, and that result fills the row's
 * name. Init must run before Start, and each table slice uses whatever size, pointer size and row
 * count Update has stored by then.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using Caltalix.Ucprobe.Common;
using Caltalix.Ucprobe.Common.Definitions;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Infrastructure.Model;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.View.Screen;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.OS2.KA.Common;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using System.Windows.Controls;
using Caltalix.Ucprobe.Common.Settings.Application;
using static Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions;
using Caltalix.Ucprobe.Modules.Docking.Screens.View.OS2.KA.Mailboxes;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.OS2.KA.Mailboxes
{
    public class OS2_KA_Mailboxes_ViewModel : CustomControl, IAwarenessScreenPart, INotifyPropertyChanged, IUpdate, IRunnableScreen, ITCPAwarenessScreenPart, IKernelAwarenessScreenPart
    {
        #region Fields        

        //used to display string name
        private const string Resolved_String = "Resolved_String";
        /// <summary>
        /// Byte length requested for every name read in AskForPointer, so a name is read only up to
        /// 32 bytes.
        /// </summary>
        private const int StringLengthDefaultNumChars = 32;

        //Symbol names of global objects
        private const string AwarenessObject_Count_SymbolName = "OSEventMax";
        /// <summary>
        /// Global symbols looked up in InitSymbols; any that is null or invalid goes into
        /// _missingSymbols and keeps the screen from starting.
        /// </summary>
        private const string AwarenessObject_Table_SymbolName = "OSEventTbl";
        private const string AwarenessObject_Tasks_Table_SymbolName = "OSTCBTbl";
        private const string AwarenessObject_Size_SymbolName = "OSEventSize";
        private const string OSPtrSize = "OSPtrSize";

        //Names of the symbols that are part of the event structure
        private const string OSEventName = "OSEventName";
        /// <summary>
        /// The four event members copied out of each structure; InitAwarenessRelatedSymbolsList
        /// lists them and UpdateRow switches on them, matching them by name against the offsets
        /// table.
        /// </summary>
        private const string OSEventCnt = "OSEventCnt";
        private const string OSEventType = "OSEventType";
        private const string OSEventPtr = "OSEventPtr";

        //Name of symbol that contains the count of the tasks
        private const string AwarenessObject_Tasks_Count_SymbolName = "OSTaskCtr";

        /// <summary>
        /// Filled only on a first-time Start; later Starts reuse it, so readiness always comes from
        /// the first lookup.
        /// </summary>
        private List<string> _missingSymbols;

        //If this flag is true, all symbols exists and the awareness object can start its work
        private bool isAwarenessObjectReadyToStart;

        //These symbols are global ones
        private ProbeSymbol _awareness_Count_Symbol;
        private ProbeSymbol _awareness_Table_Symbol;
        private ProbeSymbol _awareness_Tasks_Table_Symbol;
        private ProbeSymbol _awareness_Size_Symbol;
        private ProbeSymbol _symbolForName;
        private ProbeSymbol _tasks_OSPtrSize_Symmbol;
        private ProbeSymbol _tasks_OSTaskCtr_Symbol;

        /// <summary>
        /// Row count from the latest count read; UpdateAwarenessTable loops this many times and
        /// indexes Rows with each value, so Rows must hold at least this many entries.
        /// </summary>
        private int configuredRowsCount;
        /// <summary>
        /// Cleared by Init and Stop so that the next count read takes the first-time branch in
        /// Update and rebuilds Rows.
        /// </summary>
        private bool isRowsCountConfigured;
        /// <summary>
        /// Makes view.SetVisibilityStatus run once per Start, on the first table update.
        /// </summary>
        private bool setVisibilityStatus;

        private ObservableCollection<OS2_KA_Mailboxes_Row> _rows;
        private bool autoFittedColumns;
        /// <summary>
        /// Latest task table read, handed to SearchForTask for every row; it stays null until the
        /// first task table update arrives.
        /// </summary>
        private ControlUpdate _lastUpdateForTaskTable;

        #endregion

        #region Properties

        private OS2_KA_UtilMethods UtilMethods { get; set; }

        //internal collections - awareness symbols
        //Start        
        private List<OS2_KA_Symbol_Offset> AwarenessObject_Offsets { get; set; }
        private List<string> AwarenessObject_RelatedSymbols { get; set; }
        /// <summary>
        /// Byte size of one event structure, used as the stride when slicing the table.
        /// </summary>
        protected int Awareness_Object_Size { get; set; }
        /// <summary>
        /// Compared with the 2-byte and 4-byte constants of OS2_KA_UtilMethods; any other value
        /// leaves addresses untruncated and skips name reads.
        /// </summary>
        protected int OSPtrSizeValue { get; set; }
        private int TasksCount { get; set; }
        //end        

        public UserControl AwarenessView { get; set; }
        /// <summary>
        /// Both parts return fixed values and do not depend on any state.
        /// </summary>
        public KernelAwarenessPart KernelAwarenessPart { get { return KernelAwarenessPart.Tools; } }
        public TCP_IP_Awareness_Part TcpIpAwarenessPart { get { return TCP_IP_Awareness_Part.HTTPServer; } }
        public IAwarenessScreen AwarenessModel { get; set; }

        public string AwarenessPartId
        {
            // The name given by NamingService.Register in the constructor.
            get { return RegisteredName; }
        }

        public bool IsEnabled { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
        private bool ThrowOnInvalidPropertyName { get; set; }
        private CommunicationSettings Settings { get; set; }

        public ObservableCollection<OS2_KA_Mailboxes_Row> Rows
        {
            get
            {
                return _rows;
            }
        }

        #endregion

        #region IToUpdate

        public override string GetObjectPrefix()
        {
            return "OS2_KA_Mailboxes";
        }

        /// <summary>
        /// Formats the raw bytes first so every branch can parse FormattedValue; the branches are
        /// tested in order and only the first match runs.
        /// </summary>
        public override void Update(ControlUpdate update)
        {
            update.FormattedValue = Definitions.GetFormattedValue(update.Symbol.DataType, update.Symbol.SizeInBytes, update.Value, false);

            var symbol = update.Symbol;
            if (symbol.Name.Equals(AwarenessObject_Count_SymbolName))
            {
                if (!isRowsCountConfigured)
                {
                    isRowsCountConfigured = true;
                    // The first count read builds the rows, e.g. a value of 10 gives rows with
                    // ItemNum 0 to 9; a formatted value that is not an integer makes int.Parse
                    // throw.
                    configuredRowsCount = int.Parse(update.FormattedValue.ToString());
                    AddRows(configuredRowsCount);
                }
                else
                {
                    int updatedRowsCount = int.Parse(update.FormattedValue.ToString());
                    if (updatedRowsCount != configuredRowsCount)
                    {
                        configuredRowsCount = updatedRowsCount;
                    }

                    // If Rows was built for 10 and the target now reports 12, Reset runs Stop,
                    // which clears isRowsCountConfigured, so the next count update rebuilds Rows
                    // to the new size.
                    if (Rows.Count != updatedRowsCount)
                    {
                        Reset();
                    }
                }
            }
            else if (symbol.Name.Equals(AwarenessObject_Tasks_Count_SymbolName))
            {
                // Stored only; it is passed to SearchForTask on later table updates.
                TasksCount = int.Parse(update.FormattedValue.ToString());
            }
            else if (symbol.Name.Equals(AwarenessObject_Size_SymbolName))
            {
                Awareness_Object_Size = int.Parse(update.FormattedValue.ToString());
            }
            else if (symbol.Name.Equals(OSPtrSize))
            {
                OSPtrSizeValue = int.Parse(update.FormattedValue.ToString());
            }
            else if (symbol.Path.Contains(Resolved_String))
            {
                UpdateResolvedString(update);
            }
            else if (symbol.Name.Equals(AwarenessObject_Tasks_Table_SymbolName))
            {
                // Only kept here; it is used when the event table arrives and UpdateRow runs.
                SetUpdateForTasksTable(update);
            }
            else if (symbol.Name.Equals(AwarenessObject_Table_SymbolName))
            {
                // Slices the event table using the count, size and pointer size stored by the
                // earlier branches.
                UpdateAwarenessTable(update);
            }
        }

        #endregion

        #region IAwareness

        public void Start(CommunicationSettings settings)
        {
            Start(settings, true);
        }

        /// <summary>
        /// With isFirstTime false, the symbol lookups, offsets and missing list are reused and only
        /// the size read is requested again.
        /// </summary>
        public void Start(CommunicationSettings settings, bool isFirstTime)
        {
            Settings = settings;
            autoFittedColumns = false;
            setVisibilityStatus = false;
            // Cleared first so the flag reflects this run until it is recomputed from
            // _missingSymbols below.
            isAwarenessObjectReadyToStart = false;            

            if (isFirstTime)
            {
                _missingSymbols = new List<string>();
                InitSymbols();
            }

            isAwarenessObjectReadyToStart = !_missingSymbols.Any();

            if (isFirstTime)
            {
                if (isAwarenessObjectReadyToStart)
                {
                    // Cleared before rebuilding so a repeated first-time Start does not add
                    // duplicate offsets or member names.
                    AwarenessObject_Offsets.Clear();
                    AwarenessObject_RelatedSymbols.Clear();

                    InitAwarenessRelatedSymbolsOffsets();
                    InitAwarenessRelatedSymbolsList();

                    // Reads are queued in this order: pointer size, task count, event count, event
                    // size, task table, then event table.
                    HideErrorMessage();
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

            // Clears each row's task link fields and the UtilMethods state so values from before
            // the restart are not kept; Rows and UtilMethods come from Init, so Start needs Init
            // to have run.
            foreach (var row in Rows)
            {
                row.TaskMemoryAddressToLook = 0;
                row.TaskWaitingValue = string.Empty;
            }

            UtilMethods.Reset();            
        }

        /// <summary>
        /// Clears per-run flags only; rows and symbols stay, and the next count read rebuilds Rows.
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
            var view = AwarenessView as OS2_KA_Mailboxes_View;
            if (view != null)
            {
                view.AutoFitView();
            }
        }

        public void Init()
        {
            // The view is built with true when the license has the mailboxes feature and with
            // false otherwise.
            if (!LicenseObjects.OS_II_KA_FEATURES.HasFlag(OS_II_KA_Features.uC_OSII_Mailboxes))
            {
                AwarenessView = new OS2_KA_Mailboxes_View(false) { ViewModelReference = this };
            }
            else
            {
                AwarenessView = new OS2_KA_Mailboxes_View(true) { ViewModelReference = this };
            }

            _rows = new ObservableCollection<OS2_KA_Mailboxes_Row>();

            AwarenessObject_Offsets = new List<OS2_KA_Symbol_Offset>();
            AwarenessObject_RelatedSymbols = new List<string>();

            configuredRowsCount = 0;
            isRowsCountConfigured = false;
            // Takes the model's symbol lookup, so AwarenessModel must be set before Init is
            // called.
            UtilMethods = new OS2_KA_UtilMethods(AwarenessModel.GetSymbolInformation);
        }

        public void Reset()
        {
            // Does nothing when the first Start found missing symbols, so a screen that is not
            // ready is never restarted.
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
            return;
        }

        #endregion

        #region PrivateMethods        

        public void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local so an unsubscribe between the null check and the
            // call cannot cause a null invocation.
            var handler = PropertyChanged;
            if (handler == null) 
                return;

            var e = new PropertyChangedEventArgs(propertyName);
            handler(this, e);
        }

        /// <summary>
        /// Handles name reads started by AskForPointer, whose path is the name member's path, a
        /// dash, the row index, a dash and the Resolved_String marker.
        /// </summary>
        private void UpdateResolvedString(ControlUpdate update)
        {
            var symbolPath = update.Symbol.Path;
            if (!symbolPath.Contains(Resolved_String))
            {
                return;
            }
            var split = symbolPath.Split('-');
            // A path that splits into anything other than exactly three parts, such as a member
            // path that itself has a dash, is ignored.
            if (split.Length != 3)//OSEventName, index, Resolved_String
            {
                return;   
            }
            var memberName = split[0];
            // For a path of the form "<member path>-3-Resolved_String" the middle part gives row
            // 3.
            var rowIndex = int.Parse(split[1]);
            // Rows may have been rebuilt smaller since the read was requested, so an index past
            // the end is dropped.
            if (rowIndex >= Rows.Count)
            {
                return;
            }
            var currentRow = Rows[rowIndex];
            var valueBytes = update.Value;
            var symbolSize = update.Symbol.SizeInBytes;
            var symbolDataType = update.Symbol.DataType;
            if (memberName.Contains(OSEventName))
            {
                currentRow.Name = valueBytes;
                currentRow.NameSize = symbolSize;
                currentRow.NameType = symbolDataType;
                // Once set, UpdateRow stops asking for this row's name.
                currentRow.IsNameConfigured = true;
            }            
        }       
        
        private void SetUpdateForTasksTable(ControlUpdate update)
        {
            _lastUpdateForTaskTable = update;
        }

        /// <summary>
        /// Each row's structure sits at index times size within the table bytes; e.g. with size 16,
        /// row 2 uses bytes 32 to 47 and the table address plus 32.
        /// </summary>
        private void UpdateAwarenessTable(ControlUpdate update)
        {
            //Iterate through all awareness rows
            for (int i = 0; i < configuredRowsCount; i++)
            {
                var currentRow = Rows[i];
                var objectStructureBytes = new byte[Awareness_Object_Size];
                var symbolStructureAddressOffset = i * Awareness_Object_Size;
                var symbolMemoryAddress = update.Symbol.MemoryAddress + symbolStructureAddressOffset;
                // The address is cut to the target pointer width, so with 2-byte pointers only the
                // low 16 bits are kept.
                if (OSPtrSizeValue == OS2_KA_UtilMethods.OSPtrSize2_ValueInBytes)
                {
                    symbolMemoryAddress = (ushort) symbolMemoryAddress;
                }
                else if (OSPtrSizeValue == OS2_KA_UtilMethods.OSPtrSize4_ValueInBytes)
                {
                    symbolMemoryAddress = (uint) symbolMemoryAddress;
                }

                // The table value must hold at least configuredRowsCount times
                // Awareness_Object_Size bytes, or Array.Copy throws.
                Array.Copy(update.Value, symbolStructureAddressOffset, objectStructureBytes, 0, Awareness_Object_Size);
                UpdateRow(currentRow, objectStructureBytes, i, symbolMemoryAddress);
            }

            // Columns are auto-fitted once per Start, after the first table has filled the rows.
            if (!autoFittedColumns)
            {
                ExecuteAutoFit();
                autoFittedColumns = true;
            }

            if (!setVisibilityStatus)
            {
                setVisibilityStatus = true;
                var view = AwarenessView as OS2_KA_Mailboxes_View;
                if (view != null)
                {
                    view.SetVisibilityStatus();
                }
            }
        }

        /// <summary>
        /// For each of the four event members, looks up its offset and copies its bytes out of the
        /// structure into the row, then stores the row address and lets SearchForTask link tasks to
        /// it.
        /// </summary>
        private void UpdateRow(OS2_KA_Mailboxes_Row currentRow, byte[] tcbStructure, int index, long symbolMemoryAddress)
        {
            foreach (string relatedSymbol in AwarenessObject_RelatedSymbols)
            {
                //Find the table from this symbol
                OS2_KA_Symbol_Offset dataTableOffset = AwarenessObject_Offsets.Find(s => s.SymbolName.Equals(relatedSymbol));
                if (dataTableOffset != null)
                {
                    //Get the offset
                    var offset = dataTableOffset.Offset;
                    // Pointer members take the target pointer size instead of their declared size.
                    var symboSize = dataTableOffset.IsPointer ? OSPtrSizeValue : dataTableOffset.SymbolSize;
                    var symbolType = dataTableOffset.SymbolType;

                    // Members that would run past the structure are skipped; e.g. offset 12 with
                    // size 4 fits a 16-byte structure, offset 14 with size 4 does not.
                    if (offset + symboSize <= tcbStructure.Length)
                    {
                        //Copy it in a new array
                        byte[] symbolBytes = new byte[symboSize];
                        Array.Copy(tcbStructure, offset, symbolBytes, 0, symboSize);
                        switch (relatedSymbol)
                        {
                            case OSEventName:
                                {
                                    // The name is requested only until the row's name has arrived,
                                    // and only when the name member was found in the table
                                    // structure.
                                    if (currentRow.IsNameConfigured || _symbolForName == null)
                                    {
                                        break;
                                    }
                                    // The pointer is decoded with BitConverter, which uses the
                                    // host byte order.
                                    if (OSPtrSizeValue == OS2_KA_UtilMethods.OSPtrSize2_ValueInBytes)
                                    {
                                        var pointerOSEventName = BitConverter.ToUInt16(symbolBytes, 0);
                                        AskForPointer(_symbolForName, pointerOSEventName, index);
                                    }
                                    else if (OSPtrSizeValue == OS2_KA_UtilMethods.OSPtrSize4_ValueInBytes)
                                    {
                                        var pointerOSEventName = BitConverter.ToUInt32(symbolBytes, 0);
                                        AskForPointer(_symbolForName, pointerOSEventName, index);
                                    }

                                    break;
                                }
                            case OSEventCnt:
                                {
                                    currentRow.Count = symbolBytes;
                                    currentRow.CountSize = symboSize;
                                    currentRow.CountType = symbolType;
                                    break;
                                }
                            case OSEventType:
                                {
                                    currentRow.OSEventTypeSize = symboSize;
                                    currentRow.OSEventTypeType = symbolType;
                                    currentRow.OSEventType = symbolBytes;
                                    break;
                                }
                            case OSEventPtr:
                                {
                                    currentRow.OSEventPtrSize = symboSize;
                                    currentRow.OSEventPtrType = symbolType;
                                    currentRow.OSEventPtr = symbolBytes;
                                    break;
                                }
                        }
                    }
                }
            }
            // The row address is set before SearchForTask runs, and the last task table update is
            // passed along.
            currentRow.MemoryAddress = symbolMemoryAddress;
            UtilMethods.SearchForTask(currentRow, symbolMemoryAddress, SymbolsGroup, OSPtrSizeValue, TasksCount, index, _lastUpdateForTaskTable);
        }

        /// <summary>
        /// Rows take the OSPtrSizeValue current when they are created, so a pointer size that
        /// arrives later is not applied to them.
        /// </summary>
        private void AddRows(int count)
        {
            _rows.Clear();
            for (int i = 0; i < count; i++)
            {
                _rows.Add(new OS2_KA_Mailboxes_Row(OSPtrSizeValue) { ItemNum = i });
            }
            OnPropertyChanged("Rows");
        }

        private void SendSymbolsToDataSupervisor(ProbeSymbol assignedSymbol, int count, TargetTaskType.TaskType task)
        {
            // All reads from this screen share the SymbolsGroup name, which is built from the
            // screen id.
            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(assignedSymbol, this, SymbolsGroup, task, count, null, false, false, true);
        }

        private void SendSymbolsToDataSupervisor(ProbeSymbol assignedSymbol)
        {
            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(assignedSymbol, this, SymbolsGroup, TargetTaskType.TaskType.Read, 0, null, false, false, true);
        }

        private string SymbolsGroup
        {
            get
            {
                return AwarenessModel.ScreenId + "_Mailboxes";
            }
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
        /// Requested as ReadWithCounter with a count of 1, while the other global symbols use a
        /// plain Read with a count of 0.
        /// </summary>
        private void AskForAwarenessObjectSize()
        {
            SendSymbolsToDataSupervisor(_awareness_Size_Symbol, 1, TargetTaskType.TaskType.ReadWithCounter);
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
        /// Builds a pointer symbol at the address found in the structure, written in invariant hex,
        /// with the name member's data type and device settings; the row index in its path lets
        /// UpdateResolvedString find the row when the bytes come back.
        /// </summary>
        private void AskForPointer(ProbeSymbol symbol, uint memoryAddressFromPointer, int index)
        {
            var symbolToSend = new ProbeSymbol(SymbolsDefinitions.SymbolType.Pointer)
                {
                    MemoryAddressInHex = memoryAddressFromPointer.ToString("X", CultureInfo.InvariantCulture),
                    SizeInBytes = StringLengthDefaultNumChars,
                    DataType = symbol.DataType,
                    Path = symbol.Path + "-" + index + "-" + Resolved_String,
                    Processor_Id = symbol.Processor_Id,
                    Device_Id = symbol.Device_Id,
                    SelectedInterface = symbol.SelectedInterface
                };
            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(symbolToSend, this, SymbolsGroup, TargetTaskType.TaskType.ReadWithCounter, 1, null, false, false, true);
        }
        #endregion

        #region Init_Method & Symbol_Method        

        /// <summary>
        /// Offsets are taken relative to the table symbol's address, e.g. a table at 0x2000 and a
        /// member at 0x2004 give offset 4; the OSEventName member is also kept as the template for
        /// name reads.
        /// </summary>
        private void InitAwarenessRelatedSymbolsOffsets()
        {
            var firstMemoryAddress = _awareness_Table_Symbol.MemoryAddress;
            foreach (ProbeSymbol awarenessMember in _awareness_Table_Symbol.StructureMembers)
            {
                var symbolOffset = awarenessMember.MemoryAddress - firstMemoryAddress;
                var symbolName = awarenessMember.Name;
                var symbolSize = awarenessMember.SizeInBytes;
                var symbolType = awarenessMember.DataType;
                var isPointer = awarenessMember.IsPointer;
                AwarenessObject_Offsets.Add(new OS2_KA_Symbol_Offset
                    {
                        Offset = (uint) symbolOffset,
                        SymbolName = symbolName,
                        SymbolSize = symbolSize,
                        SymbolType = symbolType,
                        IsPointer = isPointer
                    }
                );

                if (symbolName.Equals(OSEventName))
                {
                    _symbolForName = awarenessMember;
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
        /// Each symbol is looked up with the same flags, and every one that is null or not valid is
        /// added by name to _missingSymbols.
        /// </summary>
        private void InitSymbols()
        {
            _awareness_Count_Symbol = AwarenessModel.GetSymbolInformation(AwarenessObject_Count_SymbolName, true, false);
            _awareness_Table_Symbol = AwarenessModel.GetSymbolInformation(AwarenessObject_Table_SymbolName, true, false);
            _awareness_Size_Symbol = AwarenessModel.GetSymbolInformation(AwarenessObject_Size_SymbolName, true, false);
            _tasks_OSPtrSize_Symmbol = AwarenessModel.GetSymbolInformation(OSPtrSize, true, false);
            _tasks_OSTaskCtr_Symbol = AwarenessModel.GetSymbolInformation(AwarenessObject_Tasks_Count_SymbolName, true, false);
            _awareness_Tasks_Table_Symbol = AwarenessModel.GetSymbolInformation(AwarenessObject_Tasks_Table_SymbolName, true, false);

            //verify missing symbols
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

        #region Debug
        /// <summary>
        /// Calls to this method are removed by the compiler outside DEBUG builds, and it throws
        /// only when ThrowOnInvalidPropertyName is set.
        /// </summary>
        [Conditional("DEBUG"), DebuggerStepThrough]
        private void VerifyPropertyName(string propertyName)
        {
            // Verify that the property name matches a real, public, instance property on this object.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;

                if (this.ThrowOnInvalidPropertyName)
                    throw new System.Exception(msg);
            }
        }
        #endregion

        /// <summary>
        /// Registers with NamingService to get the name used as AwarenessPartId, and sets updates
        /// to arrive only while visible.
        /// </summary>
        public OS2_KA_Mailboxes_ViewModel()
        {
            RegisteredName = NamingService.Register(this);
            UpdateWhenVisible = true;

        }
    }
}
