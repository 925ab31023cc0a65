/*
 * Shows a live table of kernel tasks by reading the task control block table and related values
 * from target memory and splitting each block into per-row fields. Init must run first, after
 * AwarenessModel is set: it builds the view, the row collection, the offset lists and the helper.
 * Start resolves the needed symbols, works out each block member's offset, and requests pointer
 * size, stack width, task count, block size and the table. Update then routes each reply by symbol
 * name. The count reply creates rows; the size reply sets the slice width; table replies are
 * sliced into rows, and task names and event details are fetched by follow-up requests.
 */
namespace Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.OS2.KA.Tasks {
    #region USINGS

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Controls;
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
    using Caltalix.Ucprobe.Modules.Docking.Screens.View.OS2.KA.Tasks;
    using Caltalix.Ucprobe.Symbols.Common.Definition;
    using static Caltalix.Ucprobe.Symbols.Common.Definition.SymbolsDefinitions;
    using System.Collections.ObjectModel;
    using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.OS2.KA.Common;
    #endregion USINGS
    
    public class OS2_KA_Tasks_ViewModel : CustomControl, IAwarenessScreenPart, INotifyPropertyChanged, IUpdate,
        IRunnableScreen, ITCPAwarenessScreenPart, IKernelAwarenessScreenPart {
        #region FIELDS

        /// <summary>
        /// Names of required symbols that could not be resolved; it is rebuilt only on a first-time
        /// Start and decides whether the screen is ready.
        /// </summary>
        private List<string> _missingSymbols;
        private bool isAwarenessObjectReadyToStart;

        #region AwarenessObject_Symbols
        private ProbeSymbol _awareness_Count_Symbol;

        private ProbeSymbol _awareness_Table_Symbol;

        private ProbeSymbol _awareness_Size_Symbol;
        #endregion

        //Task level
        private ProbeSymbol _tasks_StkWidth_Symbol;

        //Symbol for Name, we will nneed this to search for the offset
        private ProbeSymbol _symbolForName;

        private ProbeSymbol _symbolForWaitingOn;

        private ProbeSymbol _tasks_OSPtrSize_Symmbol;

        /// <summary>
        /// Last task count read from the target; UpdateAwarenessTable loops over this many rows, so
        /// it must not exceed Rows.Count.
        /// </summary>
        private int configuredRowsCount;

        /// <summary>
        /// False until the first count reply after Init or Stop; that reply builds the rows, and
        /// later replies only compare against it.
        /// </summary>
        private bool isRowsCountConfigured;

        /// <summary>
        /// Suffix placed on the paths of name requests so that Update can tell their replies apart
        /// from ordinary symbol replies.
        /// </summary>
        private const string Resolved_String = "Resolved_String";

        private const int StringLengthDefaultNumChars = 32;

        //Control Table
        private const string AwarenessObject_Count_SymbolName = "OSTaskCtr";

        private const string AwarenessObject_Table_SymbolName = "OSTCBTbl";

        private const string AwarenessObject_Size_SymbolName = "OSTCBSize";

        const string OSStkWidth = "OSStkWidth";

        const string OSPtrSize = "OSPtrSize";

        //OS_TCB members
        private const string OSTCBTaskName = "OSTCBTaskName";
        private const string OSTCBPrio = "OSTCBPrio";
        private const string OSTCBStat = "OSTCBStat";
        private const string OSTCBDly = "OSTCBDly";
        private const string OSTCBEventPtr = "OSTCBEventPtr";
        private const string OSTCBMsg = "OSTCBMsg";
        private const string OSTCBCtxSwCtr = "OSTCBCtxSwCtr";
        private const string OSTCBStkPtr = "OSTCBStkPtr";
        private const string OSTCBStkUsed = "OSTCBStkUsed";
        private const string OSTCBStkSize = "OSTCBStkSize";
        private const string OSTCBStkBottom = "OSTCBStkBottom";
        private const string OSTCBStkBase = "OSTCBStkBase";

        /// <summary>
        /// One row per task, indexed by task position in the table; created by AddRows and filled
        /// in place by UpdateRow and UpdateResolvedString.
        /// </summary>
        private ObservableCollection<OS2_KA_Tasks_Row> _rows;

        //Once we have found all the symbols we need from userland, let's auto fit the columns only once.
        private bool autoFittedColumns = false;
        #endregion FIELDS

        public OS2_KA_Tasks_ViewModel() {
            RegisteredName = NamingService.Register(this);
            UpdateWhenVisible = true;
        }
        #region PROPERTIES
        #region PRIVATE_PROPERTIES
        private OS2_KA_UtilMethods UtilMethods { get; set; }
        /// <summary>
        /// One entry per structure member of the table symbol, giving its byte offset within a
        /// single block, its size, its type and whether it is a pointer.
        /// </summary>
        private List<OS2_KA_Symbol_Offset> AwarenessObject_Offsets { get; set; }
        private List<string> AwarenessObject_RelatedSymbols { get; set; }
        #endregion

        #region PROTECTED_PROPERTIES
        /// <summary>
        /// Byte length of one control block, taken from the size symbol; the table reply is cut
        /// into slices of this length.
        /// </summary>
        protected int Awareness_Object_Size { get; set; }
        #endregion
        protected int StkWidthValue { get; set; }
        protected int OSPtrSizeValue { get; set; }
        #endregion

        #region IAwarenessScreenPart Properties

        public UserControl AwarenessView { get; set; }
        public KernelAwarenessPart KernelAwarenessPart { get { return KernelAwarenessPart.Tasks; } }

        public TCP_IP_Awareness_Part TcpIpAwarenessPart { get { return TCP_IP_Awareness_Part.Main; } }
        public IAwarenessScreen AwarenessModel { get; set; }

        public string AwarenessPartId { get { return RegisteredName; } }

        public bool IsEnabled { get; set; }

        private bool ThrowOnInvalidPropertyName { get; set; }

        /// <summary>
        /// Groups every request from this screen under the screen id plus "_Tasks", so the
        /// dispatcher can separate them from other screens' requests.
        /// </summary>
        private string SymbolsGroup {
            get { return AwarenessModel.ScreenId + "_Tasks"; }
        }

        private CommunicationSettings Settings { get; set; }

        #endregion XProperties



        #region PUBLIC_METHODS


        public ObservableCollection<OS2_KA_Tasks_Row> Rows { get { return _rows; } }

        #region ViewModelLinking
        public override string GetObjectPrefix() {
        return "OS2_KA_Tasks";
        }

        #endregion

        #region UpdateMethod
        /// <summary>
        /// The formatted value is computed for every reply because the branches below parse it as
        /// an integer; int.Parse throws if that text is not a plain integer.
        /// </summary>
        public override void Update(ControlUpdate update) {
            update.FormattedValue = Definitions.GetFormattedValue(update.Symbol.DataType, update.Symbol.SizeInBytes, update.Value, false); 

            ProbeSymbol symbol = update.Symbol;
            
            // The first count reply builds the rows and returns. A later count that differs from
            // the row count triggers Reset, which clears the configured flag so the next count
            // reply rebuilds the rows.
            if (symbol.Name.Equals(AwarenessObject_Count_SymbolName)) {
                if (!isRowsCountConfigured) {
                    isRowsCountConfigured = true;

                    configuredRowsCount = int.Parse(update.FormattedValue.ToString());

                    AddRows(configuredRowsCount);

                    return;
                } else {
                    int newCount = int.Parse(update.FormattedValue.ToString());

                    if (newCount != configuredRowsCount) {
                        configuredRowsCount = newCount;
                    }

                    if (Rows.Count != newCount) {
                        Reset();
                        return;
                    }
                }
            } else if (symbol.Name.Equals(AwarenessObject_Size_SymbolName)) {
                Awareness_Object_Size = int.Parse(update.FormattedValue.ToString());
                return;
            } else if (symbol.Name.Equals(OSStkWidth)) {
                StkWidthValue = int.Parse(update.FormattedValue.ToString());
                return;
            } else if (symbol.Name.Equals(OSPtrSize)) {
                OSPtrSizeValue = int.Parse(update.FormattedValue.ToString());
                return;
            } else if (symbol.Path.Contains(Resolved_String)) {
                UpdateResolvedString(update);
                return;
            } else if (symbol.Name.Equals(AwarenessObject_Table_SymbolName)) {
                UpdateAwarenessTable(update);
            }
        }
        #endregion

        #region Communicate with Control and Events

        public void Start(CommunicationSettings settings) {
            Start(settings, true);
        }

        /// <summary>
        /// Symbols are resolved only when isFirstTime is true, so a call with false needs an
        /// earlier first-time call, or _missingSymbols is null. Readiness is true only when no
        /// required symbol is missing.
        /// </summary>
        public void Start(CommunicationSettings settings, bool isFirstTime) {
            Settings = settings;

            autoFittedColumns = false;

            isAwarenessObjectReadyToStart = false;

            if (isFirstTime) {
                _missingSymbols = new List<string>();

                InitSymbols();
            }

            isAwarenessObjectReadyToStart = !_missingSymbols.Any();

            if (isFirstTime) {
                if (isAwarenessObjectReadyToStart) {
                    // The lists are cleared before being rebuilt so that a repeated first-time
                    // start does not add duplicate offsets or member names.
                    AwarenessObject_Offsets.Clear();
                    AwarenessObject_RelatedSymbols.Clear();
                    InitAwarenessRelatedSymbolsOffsets();
                    InitAwarenessRelatedSymbolsList();
                    HideErrorMessage();

                    // Pointer size and stack width are requested before the count because AddRows
                    // builds rows with whatever values have arrived by then. The table is
                    // requested last because slicing needs the count and block size.
                    AskForOSPtrSize();
                    AskForTaskStkWidth();
                    AskForAwarenessObjectCount();
                    AskForAwarenessObjectSize();
                    AskForAwarenessObjectTable();
                
                } else {
                    
                        ShowMessageErrorForMissingSymbols(_missingSymbols);
                    
                }
            } else {
                // A restart re-reads only the stack width and block size; the symbols, offsets and
                // other requests from the first start are kept.
                AskForTaskStkWidth();
                AskForAwarenessObjectSize();
            }

            // Cached event addresses and waiting-on text are cleared so each row's event details
            // are worked out again after the restart.
            foreach (OS2_KA_Tasks_Row row in Rows) {
                row.EventMemoryAddressToLook = 0x00;
                row.WaitingOnValue = System.String.Empty;
            }

            UtilMethods.Reset();
        }

        private void HideErrorMessage() {
            
        }

        /// <summary>
        /// Clearing the configured flag makes the next count reply rebuild all rows through AddRows
        /// instead of comparing against the old count.
        /// </summary>
        public void Stop() {
            autoFittedColumns = false;
            configuredRowsCount = 0;
            isRowsCountConfigured = false;

        }

        /// <summary>
        /// Does nothing unless the view is an OS2_KA_Tasks_View.
        /// </summary>
        public void ExecuteAutoFit() {
            OS2_KA_Tasks_View _view = AwarenessView as OS2_KA_Tasks_View;

            if (_view != null) {
                _view.AutoFitView();
            }
        }

        #endregion

        #region Init method
        public void Init() {
            OS2_KA_Tasks_View _view;

            // The view is built in either mode depending on whether the license flags include the
            // tasks feature; in both cases it keeps a reference back to this view model.
            if (!LicenseDefinitions.LicenseObjects.OS_II_KA_FEATURES.HasFlag(LicenseDefinitions.OS_II_KA_Features.uC_OSII_Tasks)) {
                _view = new OS2_KA_Tasks_View(false);
                _view.ViewModelReference = this;
            } else {
                _view = new OS2_KA_Tasks_View(true);
                _view.ViewModelReference = this;
            }

            AwarenessView = _view;

            _rows = new ObservableCollection<OS2_KA_Tasks_Row>();
            AwarenessObject_Offsets = new List<OS2_KA_Symbol_Offset>();
            AwarenessObject_RelatedSymbols = new List<string>();

            configuredRowsCount = 0;
            isRowsCountConfigured = false;
            // The helper receives the model's symbol lookup, so AwarenessModel must be assigned
            // before Init is called.
            UtilMethods = new OS2_KA_UtilMethods(AwarenessModel.GetSymbolInformation);

        }

        /// <summary>
        /// Does nothing until a first-time Start has found all symbols. Otherwise it stops and
        /// restarts without resolving symbols again.
        /// </summary>
        public void Reset() {
            if (isAwarenessObjectReadyToStart) {
                Stop();
                Start(Settings, false);
            }
        }

        #endregion

        #region View Methods
        public UserControl GetView() {
            return AwarenessView;
        }

        #endregion

        public void OnChangedFilepaths(SymbolBrowserGetChangedFilepathsCommandResponse command) {
        }

        public void Delete() {
        }
        #endregion PUBLIC_METHODS

        #region PRIVATE_METHODS
        /// <summary>
        /// Expects a path of the form built in AskForPointer, split on '-' into exactly three
        /// parts. For example, member path P and row 3 give "P-3-Resolved_String", so parts[1] is
        /// the row index 3. Any other part count is ignored, as is an index beyond the current
        /// rows.
        /// </summary>
        private void UpdateResolvedString(ControlUpdate update) {
            string fullPath = update.Symbol.Path;

            if (fullPath.Contains(Resolved_String)) {
                string[] parts = fullPath.Split('-');

                if (parts.Length == 3) {
                    //ResolvedString Part
                    string resolvedStringSymbol = parts[0];

                    //ItemNumberPart
                    int rowIndex = int.Parse(parts[1]);

                    //ResolvedString Part
                    {
                        if (rowIndex < Rows.Count) {
                            OS2_KA_Tasks_Row currentRow = Rows[rowIndex];

                            byte[] value = update.Value;

                            int symbolSize = update.Symbol.SizeInBytes;

                            string symbolType = update.Symbol.DataType;

                            // Only the task name member is handled here. Once the name is set,
                            // IsNameConfigured stops UpdateRow from requesting it again for this
                            // row.
                            if (resolvedStringSymbol.Contains(OSTCBTaskName)) {
                                currentRow.Name = value;
                                currentRow.NameSize = symbolSize;
                                currentRow.NameType = symbolType;
                                currentRow.IsNameConfigured = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The table reply holds configuredRowsCount blocks back to back. For example, with a block
        /// size of 88, row 2 takes bytes 176 to 263. The columns are auto-fitted once after the
        /// first table reply following each Start.
        /// </summary>
        private void UpdateAwarenessTable(ControlUpdate update) {
            
                for (int i = 0; i < configuredRowsCount; i++) {
                    OS2_KA_Tasks_Row currentRow = Rows[i];
                    //Each member have an offset in memory
                    byte[] tcbStructure = new byte[Awareness_Object_Size];
                    int startPositionInArray = i * Awareness_Object_Size;
                    Array.Copy(update.Value, startPositionInArray, tcbStructure, 0, Awareness_Object_Size);

                    UpdateRow(currentRow, tcbStructure, i);
                }
                if (!autoFittedColumns) {
                    ExecuteAutoFit();
                    autoFittedColumns = true;
                }
            
        }

        #region Awareness Object related methods

        /// <summary>
        /// Each listed member is cut from the block using its offset from
        /// InitAwarenessRelatedSymbolsOffsets. Pointer members take OSPtrSizeValue bytes, and all
        /// others take their declared size. A member whose bytes would run past the block, or that
        /// has no offset entry, is skipped.
        /// </summary>
        private void UpdateRow(OS2_KA_Tasks_Row currentRow, byte[] tcbStructure, int index) {
            //Evaluate if we do have all the information that we need from the awareness structure before requesting anything else.
            foreach (var relatedSymbol in AwarenessObject_RelatedSymbols) {
                OS2_KA_Symbol_Offset currentOffset = AwarenessObject_Offsets.Find(s => s.SymbolName.Equals(relatedSymbol));
                
                if (currentOffset != null) {
                    uint offset = currentOffset.Offset;
                    int size = currentOffset.IsPointer ? OSPtrSizeValue : currentOffset.SymbolSize;
                    string symbolType = currentOffset.SymbolType;
                   

                    //Be carefull not to get a indexoutofbound
                    if ((offset + size) <= tcbStructure.Length) {
                        byte[] currentValue = new byte[size];

                        //Now copy the bytes 
                        Array.Copy(tcbStructure, offset, currentValue, 0, size);

                        switch (relatedSymbol) {
                            case OSTCBTaskName:
                                // The name member holds an address, not text, so a separate read
                                // of the string at that address is requested. It is skipped once
                                // the name is known or if the structure had no name member.
                                if (currentRow.IsNameConfigured || _symbolForName==null ) {
                                    break;
                                }

                                // The address is read as 16 or 32 bits, matching the two
                                // pointer-size constants of the helper, using BitConverter's host
                                // byte order. For any other pointer size, no request is made.
                                if (OSPtrSizeValue == OS2_KA_UtilMethods.OSPtrSize2_ValueInBytes) {
                                    UInt16 memaddresTask = BitConverter.ToUInt16(currentValue, 0);

                                    AskForPointer(_symbolForName, memaddresTask, index);

                                } else if (OSPtrSizeValue == OS2_KA_UtilMethods.OSPtrSize4_ValueInBytes) {
                                    UInt32 memaddresTask = BitConverter.ToUInt32(currentValue, 0);
                                    AskForPointer(_symbolForName, memaddresTask, index);
                                } 
                                break;
                            case OSTCBPrio:
                                currentRow.Prio = currentValue;
                                currentRow.PrioSize = size;
                                currentRow.PrioType = symbolType;



                                break;
                            case OSTCBStat:
                                currentRow.State = currentValue;
                                currentRow.StateSize = size;
                                currentRow.StateType = symbolType;



                                break;
                            case OSTCBDly:
                                currentRow.Dly = currentValue;
                                currentRow.DlySize = size;
                                currentRow.DlyType = symbolType;



                                break;
                            case OSTCBEventPtr:
                                // The event pointer is decoded the same way as the name,
                                // defaulting to address 0 for an unmatched pointer size. The
                                // helper uses it to fill the row's event details.
                                if (_symbolForWaitingOn == null) {
                                    break;
                                }

                                UInt32 memoryAddress = 0x00;

                                if (OSPtrSizeValue == OS2_KA_UtilMethods.OSPtrSize2_ValueInBytes) {
                                    memoryAddress = BitConverter.ToUInt16(currentValue, 0);
                                } else if (OSPtrSizeValue == OS2_KA_UtilMethods.OSPtrSize4_ValueInBytes) {
                                    memoryAddress = BitConverter.ToUInt32(currentValue, 0);
                                }

                                //Get Event Information
                                UtilMethods.SearchForEvent(currentRow, memoryAddress, SymbolsGroup, OSPtrSizeValue, index);
                             
                                break;
                            case OSTCBMsg:
                                currentRow.Msg = currentValue;
                                currentRow.MsgSize = size;
                                currentRow.MsgType = symbolType;


                                break;
                            case OSTCBCtxSwCtr:
                                currentRow.CtxSw = currentValue;
                                currentRow.CtxSwSize = size;
                                currentRow.CtxSwType = symbolType;


                                break;
                            case OSTCBStkPtr:
                                currentRow.StkPtr = currentValue;
                                currentRow.StkPtrSize = size;
                                currentRow.StkPtrType = symbolType;
                                break;
                            case OSTCBStkBase:
                                currentRow.StkBase = currentValue;
                                currentRow.StkBaseSize = size;
                                currentRow.StkBaseType = symbolType;



                                break;
                            case OSTCBStkUsed:
                                currentRow.StkUsed = currentValue;
                                currentRow.StkUsedSize = size;
                                currentRow.StkUsedType = symbolType;




                                break;
                            case OSTCBStkSize:
                                currentRow.StkSize = currentValue;
                                currentRow.StkSize_Size = size;
                                currentRow.StkSizeType = symbolType;



                                break;
                            case OSTCBStkBottom:
                                currentRow.StkBottom = currentValue;
                                currentRow.StkBottomType = symbolType;
                                currentRow.StkBottomSize = size;
                                break;
                            default:
                                break;
                        }
                     }
                    }

            }

        }


        /// <summary>
        /// Every existing row is discarded. New rows are numbered 0 to count-1 and get the current
        /// stack width and pointer size. With a count of 0, the collection is left empty.
        /// </summary>
        private void AddRows(int count) {
            _rows.Clear();
            for (int i = 0; i < count; i++) {
                _rows.Add(new OS2_KA_Tasks_Row(StkWidthValue, OSPtrSizeValue) { ItemNum = i });
            }

            OnPropertyChanged("Rows");
        }

        #endregion


        #region Communication with Control

        /// <summary>
        /// Sends a request with an explicit task type and counter value; the overload below leaves
        /// these to the dispatcher's defaults.
        /// </summary>
        private void SendSymbolsToDataSupervisor(ProbeSymbol assignedSymbol, int count, Caltalix.Ucprobe.Common.Definitions.TargetTaskType.TaskType task) {
            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(assignedSymbol, this, SymbolsGroup, task, count);
        }

        private void SendSymbolsToDataSupervisor(ProbeSymbol assignedSymbol) {
            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(assignedSymbol, this, SymbolsGroup);
        }

        private void AskForAwarenessObjectCount() {
            SendSymbolsToDataSupervisor(_awareness_Count_Symbol);
        }

        /// <summary>
        /// Size and stack width are requested as counted reads with a counter of 1, while count,
        /// table and pointer size use the default request.
        /// </summary>
        private void AskForAwarenessObjectSize() {
            SendSymbolsToDataSupervisor(_awareness_Size_Symbol, 1, TaskType.ReadWithCounter);
        }

        private void AskForAwarenessObjectTable() {
            SendSymbolsToDataSupervisor(_awareness_Table_Symbol);
        }

        private void AskForTaskStkWidth() {
            SendSymbolsToDataSupervisor(_tasks_StkWidth_Symbol, 1, TaskType.ReadWithCounter);
        }

        private void AskForOSPtrSize() {
            SendSymbolsToDataSupervisor(_tasks_OSPtrSize_Symmbol);
        }

        /// <summary>
        /// Builds a temporary local symbol at the pointer's address that reads 32 bytes and keeps
        /// the member's data type and target identifiers. The row index is placed in the path so
        /// that UpdateResolvedString can route the reply to the right row.
        /// </summary>
        private void AskForPointer(ProbeSymbol symbol, UInt32 memoryAddressFromPointer, int index) {
            ProbeSymbol requestSingleFormattedSymbolService = new ProbeSymbol(SymbolType.TYPE_LOCAL_SYMBOL) {
                MemoryAddressInHex = memoryAddressFromPointer.ToString("X", System.Globalization.CultureInfo.InvariantCulture),
                SizeInBytes = 32,
                DataType = symbol.DataType,
                //Suffix is used to differentiate between pending request from OS2_KA_Symbol assigned to other diagrams.
                Path = symbol.Path + "-" + index + "-" + "Resolved_String",
                Processor_Id = symbol.Processor_Id,
                Device_Id = symbol.Device_Id,
                SelectedInterface = symbol.SelectedInterface,
            };

            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications
                (requestSingleFormattedSymbolService, this, SymbolsGroup, TaskType.ReadWithCounter, 1);
        }
        #endregion

        #region Search for the symbol names that we need to extract from the TCB structure.
        /// <summary>
        /// Each member's offset is its address minus the table's base address. For example, a table
        /// at 0x2000 and a member at 0x2010 give offset 0x10. The name and event-pointer members
        /// are also kept for the later pointer follow-ups; if either is absent, its field stays
        /// null.
        /// </summary>
        private void InitAwarenessRelatedSymbolsOffsets() {
            uint offset = _awareness_Table_Symbol.MemoryAddress;
            //Get the offset for each member of the OS_TCB block
            foreach (var member in _awareness_Table_Symbol.StructureMembers) {
                uint offsetFromStartOfObject = member.MemoryAddress - offset;
                string memberName = member.Name;
                int memberSize = member.SizeInBytes;
                string memberType = member.DataType;
                bool isPointer = member.IsPointer;
                AwarenessObject_Offsets.Add(new OS2_KA_Symbol_Offset() { Offset = offsetFromStartOfObject, SymbolName = memberName, SymbolSize = memberSize, SymbolType = memberType, IsPointer = isPointer });

                if (memberName.Equals(OSTCBTaskName)) {
                    _symbolForName = member;
                } else if (memberName.Equals(OSTCBEventPtr)) {
                    _symbolForWaitingOn = member;
                }
            }
        }

        //Init list of strings of the symbols that we do need from the OS_TCB structure..
        private void InitAwarenessRelatedSymbolsList() {
            AwarenessObject_RelatedSymbols.Add(OSTCBTaskName);
            AwarenessObject_RelatedSymbols.Add(OSTCBPrio);
            AwarenessObject_RelatedSymbols.Add(OSTCBStat);
            AwarenessObject_RelatedSymbols.Add(OSTCBDly);
            AwarenessObject_RelatedSymbols.Add(OSTCBEventPtr);
            AwarenessObject_RelatedSymbols.Add(OSTCBMsg);
            AwarenessObject_RelatedSymbols.Add(OSTCBCtxSwCtr);
            AwarenessObject_RelatedSymbols.Add(OSTCBStkPtr);
            AwarenessObject_RelatedSymbols.Add(OSTCBStkUsed);
            AwarenessObject_RelatedSymbols.Add(OSTCBStkSize);
            AwarenessObject_RelatedSymbols.Add(OSTCBStkBottom);
            AwarenessObject_RelatedSymbols.Add(OSTCBStkBase);
        }

        /// <summary>
        /// A symbol counts as missing if the lookup returns null or a symbol that is not valid;
        /// Start is not ready while any name is on the list.
        /// </summary>
        private void InitSymbols() {
            _awareness_Count_Symbol = AwarenessModel.GetSymbolInformation(AwarenessObject_Count_SymbolName, true);
            _awareness_Table_Symbol = AwarenessModel.GetSymbolInformation(AwarenessObject_Table_SymbolName, true);
            _awareness_Size_Symbol = AwarenessModel.GetSymbolInformation(AwarenessObject_Size_SymbolName, true);
            _tasks_StkWidth_Symbol = AwarenessModel.GetSymbolInformation(OSStkWidth, true);
            _tasks_OSPtrSize_Symmbol = AwarenessModel.GetSymbolInformation(OSPtrSize, true);

            if (_awareness_Count_Symbol == null || !_awareness_Count_Symbol.IsValid) {
                _missingSymbols.Add(AwarenessObject_Count_SymbolName);
            }

            if (_awareness_Table_Symbol == null || !_awareness_Table_Symbol.IsValid) {
                _missingSymbols.Add(AwarenessObject_Table_SymbolName);
            }

            if (_awareness_Size_Symbol == null || !_awareness_Size_Symbol.IsValid) {
                _missingSymbols.Add(AwarenessObject_Size_SymbolName);
            }

            if (_tasks_StkWidth_Symbol == null || !_tasks_StkWidth_Symbol.IsValid) {
                _missingSymbols.Add(OSStkWidth);
            }

            if (_tasks_OSPtrSize_Symmbol == null || !_tasks_OSPtrSize_Symmbol.IsValid) {
                _missingSymbols.Add(OSPtrSize);
            }
        }

        private void ShowMessageErrorForMissingSymbols(List<string> listOfsMissingSymbols) {
            
        }
        #endregion
        #endregion PRIVATE_METHODS

        #region Propertychanged
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName) {
            // The handler is copied to a local so that a subscriber removed between the null check
            // and the call cannot cause a null invocation.
            var handler = PropertyChanged;
            if (null != handler) {
                var args = new PropertyChangedEventArgs(propertyName);
                handler(this, args);
            }
        }
        /// <summary>
        /// Calls to this method are compiled only in DEBUG builds. An unknown property name throws
        /// only when ThrowOnInvalidPropertyName is set; otherwise nothing happens.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        [System.Diagnostics.DebuggerStepThrough] 
        private void VerifyPropertyName(string propertyName) {
            if (TypeDescriptor.GetProperties(this)[propertyName] == null) {
                string message = "Invalid property name: " + propertyName;

                if (this.ThrowOnInvalidPropertyName) {
                    throw new Exception(message);
                }
            }
        }
        #endregion Propertychanged
    }
}
