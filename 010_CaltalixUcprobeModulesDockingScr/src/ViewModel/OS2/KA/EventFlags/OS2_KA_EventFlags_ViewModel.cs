/*
 * Reads the kernel's event flag group table from target memory and shows one row per group. Init
 * creates the view and the lists, and a first-time Start looks up five required symbols. If all
 * five are valid, Start builds a member-offset table from the table symbol's structure and
 * requests the pointer size, flag width, group count, group size and table. Update receives each
 * reply and sorts it by symbol name or path: the count builds the rows, scalar values are stored,
 * and the table is cut into one block per row. A name pointer found in a block causes a further
 * read whose path carries the row index back to UpdateResolvedString. Reset, run when the target's
 * count changes, chains Stop and a partial Start so the next count reply rebuilds the rows.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Infrastructure.Model;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.View.Screen;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.OS2.KA.Common;
using Caltalix.Ucprobe.Modules.Docking.Screens.View.OS2.KA.EventFlags;
using Caltalix.Ucprobe.Common.Settings.Application;
using Caltalix.Ucprobe.Common.Definitions;
using Caltalix.Ucprobe.Symbols.Common.Definition;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.OS2.KA.EventFlags
{
    public class OS2_KA_EventFlags_ViewModel : CustomControl, IAwarenessScreenPart, INotifyPropertyChanged, IUpdate, IRunnableScreen, ITCPAwarenessScreenPart, IKernelAwarenessScreenPart
    {
        #region Constants

        /// <summary>
        /// Marker added to the path of name-pointer reads. Update sends any reply whose path
        /// contains it to UpdateResolvedString, which expects the path to split on '-' into exactly
        /// three parts.
        /// </summary>
        private const string Resolved_String = "Resolved_String";
        /// <summary>
        /// Number of bytes requested when reading a group's name through its pointer.
        /// </summary>
        private const int StringLengthDefaultNumChars = 32;

        /// <summary>
        /// Names of the target symbols that InitSymbols resolves; Update also matches replies
        /// against them by name.
        /// </summary>
        private const string AwarenessObject_Count_SymbolName = "OSFlagMax";
        private const string AwarenessObject_Table_SymbolName = "OSFlagTbl";
        private const string AwarenessObject_Size_SymbolName = "OSFlagGrpSize";

        private const string OSPtrSize = "OSPtrSize";
        private const string OSFlagWidth = "OSFlagWidth";

        /// <summary>
        /// Structure member names that UpdateRow looks up in the offset table and handles in its
        /// switch.
        /// </summary>
        private const string OSFlagName = "OSFlagName";
        private const string OSFlagsFlags = "OSFlagFlags";
        private const string OSFlagWaitList = "OSFlagWaitList";
        private const string OsFlagType = "OSFlagType";

        #endregion

        #region Variables and properties

        /// <summary>
        /// Filled by InitSymbols on a first-time Start and reused by later partial Starts; an empty
        /// list means every required symbol was found.
        /// </summary>
        List<string> _missingSymbols;

        /// <summary>
        /// One entry per structure member of the table symbol, with its offset inside a single
        /// table entry.
        /// </summary>
        List<OS2_KA_Symbol_Offset> AwarenessObject_Offsets { get; set; }
        /// <summary>
        /// Member names UpdateRow visits for each row, in the order added by
        /// InitAwarenessRelatedSymbolsList.
        /// </summary>
        List<string> AwarenessObject_RelatedSymbols { get; set; }

        /// <summary>
        /// Recomputed on every Start from _missingSymbols; Reset does nothing while it is false.
        /// </summary>
        private bool isAwarenessObjectReadyToStart = false;

        private ProbeSymbol _awareness_Count_Symbol;
        private ProbeSymbol _awareness_Table_Symbol;
        private ProbeSymbol _awareness_Size_Symbol;

        private ProbeSymbol _flags_FlagsWidth_Symbol;
        /// <summary>
        /// The name member of the table structure, used as a template for name-pointer reads; while
        /// it is null, names are never requested.
        /// </summary>
        private ProbeSymbol _symbolForName;

        private ProbeSymbol _tasks_OSPtrSize_Symmbol;

        /// <summary>
        /// Byte size of one table entry: entry i starts at byte i times this value of the table
        /// reply.
        /// </summary>
        protected int Awareness_Object_Size { get; set; }

        /// <summary>
        /// Target pointer width in bytes; it selects address truncation and the width of pointer
        /// members.
        /// </summary>
        protected int OSPtrSizeValue { get; set; }
        protected int OSFlagWidthValue { get; set; }

        /// <summary>
        /// Row count taken from the first count reply after Start or Stop; UpdateAwarenessTable
        /// loops over exactly this many entries.
        /// </summary>
        private int configuredRowsCount;
        private bool isRowsCountConfigured;

        /// <summary>
        /// One-shot flags cleared by Start and Stop so the view is fitted and its visibility set
        /// once per run.
        /// </summary>
        private bool setVisibilityStatus;

        private ObservableCollection<OS2_KA_EventFlag_Row> _rows;
        private bool autoFittedColumns;

        /// <summary>
        /// Group key sent with every request, e.g. a ScreenId of "S1" gives "S1_EventFlags".
        /// </summary>
        private string SymbolsGroup
        {
            get
            {
                return AwarenessModel.ScreenId + "_EventFlags";
            }
        }

        public UserControl AwarenessView { get; set; }

        public KernelAwarenessPart KernelAwarenessPart
        {
            get { return KernelAwarenessPart.OS2_KA_EventFlags; }
        }
        public TCP_IP_Awareness_Part TcpIpAwarenessPart
        {
            get { return TCP_IP_Awareness_Part.KA_NONE; }
        }
        public IAwarenessScreen AwarenessModel { get; set; }
        public string AwarenessPartId
        {
            get
            {
                return RegisteredName;
            }
        }
        public bool IsEnabled { get; set; }

        private bool ThrowOnInvalidPropertyName { get; set; }
        private CommunicationSettings Settings { get; set; }

        public ObservableCollection<OS2_KA_EventFlag_Row> Rows
        {
            get
            {
                return _rows;
            }
        }
        #endregion

        #region Other

        public OS2_KA_EventFlags_ViewModel()
        {
            RegisteredName = NamingService.Register(this);
            UpdateWhenVisible = true;
        }

        public override string GetObjectPrefix()
        {
            return "OS2_KA_EventFlags";
        }

        /// <summary>
        /// Dispatches a reply after formatting its value; name matches are checked first, then the
        /// resolved-string path, and the table last.
        /// </summary>
        public override void Update(ControlUpdate update)
        {
            // Update the value
            update.FormattedValue = Definitions.GetFormattedValue(update.Symbol.DataType, update.Symbol.SizeInBytes, update.Value, false);

            ProbeSymbol symbol = update.Symbol;

            if (symbol.Name.Equals(AwarenessObject_Count_SymbolName)) 
            {
                if (!isRowsCountConfigured)
                {
                    isRowsCountConfigured = true;
                    
                    // The count arrives as formatted text; int.Parse throws if it is not an
                    // integer. A count of 5 builds rows 0 to 4.
                    configuredRowsCount = int.Parse(update.FormattedValue.ToString());

                    AddRows(configuredRowsCount);
                }
                else
                { 
                    // A later count that differs from the row count triggers Reset; Stop then
                    // clears isRowsCountConfigured, so the next count reply rebuilds the rows.
                    int count = int.Parse(update.FormattedValue.ToString());
                    if(count != configuredRowsCount)
                    {
                        configuredRowsCount = count;
                    }
                    if (Rows.Count != count)
                    {
                        Reset();
                    }
                }
                return;               
            }
            else
            if (symbol.Name.Equals(AwarenessObject_Size_SymbolName))
            {
                // Stored for slicing the table; until it arrives, UpdateAwarenessTable cuts
                // zero-byte blocks.
                Awareness_Object_Size = int.Parse(update.FormattedValue.ToString());
                return;             
            }
            else if (symbol.Name.Equals(OSFlagWidth))
            {
                OSFlagWidthValue = int.Parse(update.FormattedValue.ToString());
                return;
            }
            else if (symbol.Name.Equals(OSPtrSize))
            {
                OSPtrSizeValue = int.Parse(update.FormattedValue.ToString());
                return;
            }
            else if (symbol.Path.Contains(Resolved_String))
            {
                UpdateResolvedString(update);
                return;
            }
            else
            if (symbol.Name.Equals(AwarenessObject_Table_SymbolName))
            {
                UpdateAwarenessTable(update);
            }
        }

        private void UpdateResolvedString(ControlUpdate update)
        {
            string symbolPath = update.Symbol.Path;

            if (symbolPath.Contains(Resolved_String))
            {
                // A path such as "P-3-Resolved_String" gives row 3; a base path that already holds
                // a hyphen yields more than three parts, and the reply is ignored.
                string[] symbolInformation = symbolPath.Split('-');
                if (symbolInformation.Length == 3)
                {
                    string relatedSymbol = symbolInformation[0];
                    int rowPosition = int.Parse(symbolInformation[1]);

                    // Rows may have been rebuilt smaller since the pointer read was sent; replies
                    // for rows that no longer exist are dropped.
                    if (rowPosition < Rows.Count)
                    {
                        OS2_KA_EventFlag_Row currentRow = Rows[rowPosition];

                        byte[] value = update.Value;
                        int size = update.Symbol.SizeInBytes;
                        string type = update.Symbol.DataType;

                        if (relatedSymbol.Contains(OSFlagName))
                        {
                            currentRow.Name = value;
                            currentRow.NameSize = size;
                            currentRow.NameType = type;
                            // Marks the name as resolved so UpdateRow stops sending pointer reads
                            // for this row.
                            currentRow.IsNameConfigured = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Slices the table reply into entries, fills each row, then fits the columns and sets view
        /// visibility, once each per run.
        /// </summary>
        private void UpdateAwarenessTable(ControlUpdate update)
        {
            // update.Value must hold configuredRowsCount times Awareness_Object_Size bytes, or
            // Array.Copy throws.
            for (int index = 0; index < configuredRowsCount; index++)
            {
                OS2_KA_EventFlag_Row currentRow = Rows[index];

                byte[] OS2_KA_Event_Flag_Structure_Values = new byte[this.Awareness_Object_Size];
                // With a 24-byte entry, index 2 starts at byte 48 of the reply and at the table
                // address plus 48.
                int startingIndex = index * this.Awareness_Object_Size;
                long symbolMemoryAddress = (long)update.Symbol.MemoryAddress + startingIndex; //The address of the table + the offset calculated in the control value

                // The address is cut to the target pointer width, e.g. with 2-byte pointers
                // 0x12345 becomes 0x2345.
                if (OSPtrSizeValue == OS2_KA_UtilMethods.OSPtrSize2_ValueInBytes)
                {
                    symbolMemoryAddress = (ushort)symbolMemoryAddress;
                }
                else if (OSPtrSizeValue == OS2_KA_UtilMethods.OSPtrSize4_ValueInBytes)
                {
                    // On a 32-bit target the address is cut to 32 bits. A value at or above
                    // 0x80000000 stays positive after this cast.
                    symbolMemoryAddress = (uint)symbolMemoryAddress;
                }

                Array.Copy(update.Value, startingIndex, OS2_KA_Event_Flag_Structure_Values, 0, this.Awareness_Object_Size);

                // The index is passed along so any name-pointer read can tag its path with this
                // row.
                UpdateRow(currentRow, OS2_KA_Event_Flag_Structure_Values, index, symbolMemoryAddress);
            }

            if(!autoFittedColumns)
            {
                ExecuteAutoFit();

                autoFittedColumns = true;
            }

            if(!setVisibilityStatus)
            {
                setVisibilityStatus = true;

                if (this.AwarenessView as OS2_KA_EventFlags_View != null)
                {
                    (this.AwarenessView as OS2_KA_EventFlags_View).SetVisibilityStatus();
                }
            }
        }

        //-------------------------------------------------------------

        private void UpdateRow(OS2_KA_EventFlag_Row currentRow, byte[] tcbStructure, int index, long symbolMemoryAddress)
        {
            // Each member name is looked up in the offset table; names with no entry, or whose
            // bytes fall outside the block, are skipped. A member at offset 22 with size 4 is
            // dropped from a 24-byte block.
            foreach (string relatedSymbol in AwarenessObject_RelatedSymbols)
            {
                OS2_KA_Symbol_Offset symbolInfo = AwarenessObject_Offsets.Find(s => s.SymbolName.Equals(relatedSymbol));
                if (symbolInfo != null)
                {
                    uint offset = symbolInfo.Offset;
                    // Pointer members take the target pointer width rather than the symbol's own
                    // size.
                    int size = symbolInfo.IsPointer ? OSPtrSizeValue : symbolInfo.SymbolSize;
                    string type = symbolInfo.SymbolType;

                    // uint plus int is computed as long, so this sum cannot wrap.
                    if ((offset + size) <= tcbStructure.Length)
                    {
                        byte[] value = new byte[size];
                        Array.Copy(tcbStructure, offset, value, 0, size);

                        switch (relatedSymbol)
                        {
                            case OSFlagName:
                                {
                                    // Asked again on every table reply until the name reply
                                    // arrives and sets IsNameConfigured. BitConverter reads the
                                    // pointer bytes in host byte order.
                                    if (!currentRow.IsNameConfigured && _symbolForName != null)
                                    {
                                        if (OSPtrSizeValue == OS2_KA_UtilMethods.OSPtrSize2_ValueInBytes)
                                        {
                                            ushort pointer = BitConverter.ToUInt16(value, 0);
                                            // The 16-bit pointer widens to the uint parameter of
                                            // AskForPointer.
                                            AskForPointer(_symbolForName, pointer, index);

                                        }
                                        else if (OSPtrSizeValue == OS2_KA_UtilMethods.OSPtrSize4_ValueInBytes)
                                        {
                                            uint pointer = BitConverter.ToUInt32(value, 0);
                                            AskForPointer(_symbolForName, pointer, index);
                                        }
                                    }
                                    break;
                                }
                            case OSFlagsFlags:
                                {
                                    // Size and type are set before the raw bytes, so the row holds
                                    // its format when the value lands.
                                    currentRow.FlagsSize = size;
                                    currentRow.FlagsType = type;
                                    currentRow.Flags = value;
                                    break;
                                }
                            case OsFlagType:
                                {
                                    currentRow.OSFlagTypeSize = size;
                                    currentRow.OSFlagTypeType = type;
                                    currentRow.OSFlagType = value;
                                }
                                break;
                        }
                    }
                }
            }

            // Set even when every member was skipped, so the address column tracks the entry.
            currentRow.MemoryAddress = symbolMemoryAddress;

            currentRow.SetVisibilityVariable();
        }

        //-------------------------------------------------------------

        private void AddRows(int count)
        {
            // Clears existing rows first; each new row receives the pointer size and flag width
            // known at this moment, which are 0 if those replies have not yet arrived.
            _rows.Clear();

            for (int index = 0; index < count; index++)
            {
                _rows.Add(new OS2_KA_EventFlag_Row(OSPtrSizeValue, OSFlagWidthValue) { ItemNum = index });
            }

            // Notifies bindings that hold the Rows property itself, in addition to the
            // collection's own change events.
            OnPropertyChanged("Rows");
        }

        //-------------------------------------------------------------

        public void Start(CommunicationSettings settings)
        {
            Start(settings, true);
        }

        /// <summary>
        /// A first-time call resolves symbols and sends every request. A later call, made by Reset,
        /// reuses the earlier lookup and only re-requests the entry size, so it needs a prior
        /// first-time Start for _missingSymbols to exist.
        /// </summary>
        public void Start(CommunicationSettings settings, bool isFirstTime)
        {
            Settings = settings;
            this.autoFittedColumns = false;
            this.setVisibilityStatus = false;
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
                    // Cleared first so a repeated first-time Start does not duplicate offset
                    // entries or member names.
                    AwarenessObject_Offsets.Clear();
                    AwarenessObject_RelatedSymbols.Clear();

                    InitAwarenessRelatedSymbolsOffsets();
                    InitAwarenessRelatedSymbolsList();

                    HideErrorMessage();

                    // Requests are sent in this order; each reply is handled independently in
                    // Update as it arrives.
                    AskForOSPtrSize();
                    AskForFlagsWidth();
                    AskForAwarenessObjectCount();
                    AskForAwarenessObjectSize();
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
        }

        /// <summary>
        /// Keeps the rows; only the count state is cleared, so the next count reply rebuilds them
        /// through AddRows.
        /// </summary>
        public void Stop()
        {
            this.autoFittedColumns = false;

            this.configuredRowsCount = 0;
            this.isRowsCountConfigured = false;
            this.setVisibilityStatus = false;
        }

        public void ExecuteAutoFit()
        {
            if (this.AwarenessView as OS2_KA_EventFlags_View != null)
            {
                (this.AwarenessView as OS2_KA_EventFlags_View).AutoFitView();
            }
        }

        /// <summary>
        /// Must run before Start, because Start and AddRows use the lists created here. The license
        /// feature flag decides the argument passed to the view.
        /// </summary>
        public void Init()
        {
            if (!LicenseDefinitions.LicenseObjects.OS_II_KA_FEATURES.HasFlag(LicenseDefinitions.OS_II_KA_Features.uC_OSII_EventFlags))
            {
                var v = new OS2_KA_EventFlags_View(false);
                v.ViewModelReference = this;
                this.AwarenessView = v;
            }
            else
            {
                var v = new OS2_KA_EventFlags_View(true);
                v.ViewModelReference = this;
                this.AwarenessView = v;
            }

            _rows = new ObservableCollection<OS2_KA_EventFlag_Row>();
            AwarenessObject_Offsets = new List<OS2_KA_Symbol_Offset>();
            AwarenessObject_RelatedSymbols = new List<string>();

            this.configuredRowsCount = 0;
            this.isRowsCountConfigured = false;
        }

        #endregion

        #region Diagram control

        /// <summary>
        /// Reset the diagram.
        /// </summary>
        public void Reset()
        {
            // Runs only when the last Start found every symbol; otherwise Settings may be unset
            // and the run is left as it is.
            if (isAwarenessObjectReadyToStart)
            {
                Stop();
                Start(Settings, false);
            }
        }

        /// <summary>
        /// Return the view that contains the diagram and tools.
        /// </summary>
        public UserControl GetView()
        {
            return this.AwarenessView;
        }

        public void OnChangedFilepaths(SymbolBrowserGetChangedFilepathsCommandResponse command)
        {
            // NOP
        }

        public void Delete()
        {

        }

        #endregion

        #region Communications
        
        #region Get Symbols

        private void AskForAwarenessObjectCount()
        {
            SendSymbolsToDataSupervisor(_awareness_Count_Symbol);
        }

        private void AskForAwarenessObjectSize()
        {
            // The entry size alone is sent as ReadWithCounter with a count of 1; the other
            // requests use Read with a count of 0.
            SendSymbolsToDataSupervisor(_awareness_Size_Symbol, 1, TargetTaskType.TaskType.ReadWithCounter);
        }

        private void AskForAwarenessObjectTable()
        {
            SendSymbolsToDataSupervisor(_awareness_Table_Symbol);
        }

        private void AskForFlagsWidth()
        {
            SendSymbolsToDataSupervisor(_flags_FlagsWidth_Symbol);
        }

        private void AskForOSPtrSize()
        {
            SendSymbolsToDataSupervisor(_tasks_OSPtrSize_Symmbol);
        }

        #endregion

        #region Internal symbol

        /// <summary>
        /// Builds a pointer symbol at the address read from the entry, reusing the name member's
        /// type and target identifiers. A pointer of 0x2000A10 gives the hex address "2000A10", and
        /// a read of StringLengthDefaultNumChars bytes is requested.
        /// </summary>
        private void AskForPointer(ProbeSymbol symbol, uint memoryAddressFromPointer, int index)
        {
            ProbeSymbol symbolNamePointer = new ProbeSymbol(SymbolsDefinitions.SymbolType.Ptr)
            {
                MemoryAddressInHex = memoryAddressFromPointer.ToString("X", CultureInfo.InvariantCulture),
                SizeInBytes = StringLengthDefaultNumChars,
                DataType = symbol.DataType,
                Path = symbol.Path + "-" + index + "-" + Resolved_String,
                Processor_Id = symbol.Processor_Id,
                Device_Id = symbol.Device_Id,
                SelectedInterface = symbol.SelectedInterface
            };

            SendSymbolsToDataSupervisor(symbolNamePointer, 1, TargetTaskType.TaskType.ReadWithCounter);
        }

        //-------------------------------------------------------------

        private void InitAwarenessRelatedSymbolsOffsets()
        {
            // Offsets are member addresses minus the table base, e.g. base 0x1000 and member
            // 0x1008 give offset 8 into each entry.
            uint base_Address_Table = this._awareness_Table_Symbol.MemoryAddress;

            foreach (var relatedSymbol in this._awareness_Table_Symbol.StructureMembers)
            {
                uint offset = relatedSymbol.MemoryAddress - base_Address_Table;
                string Name = relatedSymbol.Name;
                int Size = relatedSymbol.SizeInBytes;
                string Type = relatedSymbol.DataType;
                bool pointer = relatedSymbol.IsPointer;

                AwarenessObject_Offsets.Add(new OS2_KA_Symbol_Offset()
                {
                    Offset = offset,
                    SymbolName = Name,
                    SymbolSize = Size,
                    SymbolType = Type,
                    IsPointer = pointer
                });

                // If several members share this name, the last one becomes the template.
                if (Name.Equals(OSFlagName))
                {
                    _symbolForName = relatedSymbol;
                }
            }
        }

        private void InitAwarenessRelatedSymbolsList()
        {
            AwarenessObject_RelatedSymbols.Add(OSFlagName);
            AwarenessObject_RelatedSymbols.Add(OSFlagsFlags);
            AwarenessObject_RelatedSymbols.Add(OSFlagWaitList);
            AwarenessObject_RelatedSymbols.Add(OsFlagType);
        }
        #endregion

        #region Binary symbols

        /// <summary>
        /// Any required symbol that is null or invalid is listed as missing, and one missing symbol
        /// is enough to block the whole screen from starting.
        /// </summary>
        private void InitSymbols()
        {
            _awareness_Count_Symbol = AwarenessModel.GetSymbolInformation(AwarenessObject_Count_SymbolName, true, false);
            _awareness_Table_Symbol = AwarenessModel.GetSymbolInformation(AwarenessObject_Table_SymbolName, true, false);

            _awareness_Size_Symbol = AwarenessModel.GetSymbolInformation(AwarenessObject_Size_SymbolName, true, false);

            _flags_FlagsWidth_Symbol = AwarenessModel.GetSymbolInformation(OSFlagWidth, true, false);

            _tasks_OSPtrSize_Symmbol = AwarenessModel.GetSymbolInformation(OSPtrSize, true, false);

            if (_awareness_Count_Symbol == null || !_awareness_Count_Symbol.IsValid)
            {
                _missingSymbols.Add(AwarenessObject_Count_SymbolName);
            }

            if (_awareness_Table_Symbol == null || !_awareness_Table_Symbol.IsValid)
            {
                _missingSymbols.Add(AwarenessObject_Table_SymbolName);
            }

            if (_awareness_Size_Symbol == null || !_awareness_Size_Symbol.IsValid)
            {
                _missingSymbols.Add(AwarenessObject_Size_SymbolName);
            }

            if (_flags_FlagsWidth_Symbol == null || !_flags_FlagsWidth_Symbol.IsValid)
            {
                _missingSymbols.Add(OSFlagWidth);
            }

            if (_tasks_OSPtrSize_Symmbol == null || !_tasks_OSPtrSize_Symmbol.IsValid)
            {
                _missingSymbols.Add(OSPtrSize);
            }
        }

        #endregion

        /// <summary>
        /// Both overloads pass this object as the receiver and SymbolsGroup as the group, so
        /// replies come back through Update.
        /// </summary>
        private void SendSymbolsToDataSupervisor(ProbeSymbol assignedSymbol, int count, TargetTaskType.TaskType task)
        {
            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(assignedSymbol, this, SymbolsGroup, task, count, null, false, false, true);
        }

        private void SendSymbolsToDataSupervisor(ProbeSymbol assignedSymbol)
        {
            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(assignedSymbol, this, SymbolsGroup, TargetTaskType.TaskType.Read, 0, null, false, false, true);
        }

        #endregion

        #region Auxiliary methods
        
        void HideErrorMessage()
        {

        }

        void ShowMessageErrorForMissingSymbols(List<string> listOfsMissingSymbols)
        {

        }

        #region Properties

        /// <summary>
        /// This event is running when a property is changed
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Execute the method to warn that a property has been changed and pass the name.
        /// </summary>
        /// <param name="propertyName">Name of the property changed because of the event go get notified.</param>
        public void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local so an unsubscribe between the null check and the
            // call cannot make it null.
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        #endregion

        /// <summary>
        /// Warns when you try to set an attribute that does not exist.
        /// </summary>
        /// [Conditional ("DEBUG")] ensures that the method is called when the program is compiled with the DEBUG symbol. You can perform expensive
        /// validations of data that should be done only during development.
        /// <param name="PropertyName">property name to be checked.</param>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        private void VerifyPropertyName(string propertyName)
        {
            // Check if a property with the name passed exists
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                // When ThrowOnInvalidPropertyName is false, an unknown name has no effect; calls
                // are removed entirely unless DEBUG is defined.
                string msg = "Invalid property name: " + propertyName;

                if (this.ThrowOnInvalidPropertyName)
                {
                    throw new Exception(msg);
                }
            }
        }
        #endregion
    }
}
