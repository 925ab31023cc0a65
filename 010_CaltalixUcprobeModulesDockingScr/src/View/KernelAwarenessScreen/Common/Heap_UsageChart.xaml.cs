/*
 * Walks a linked list of heap segment structures in target memory one read at a time and shows
 * each segment's usage plus heap totals. Start resolves the head pointer symbol, registers the
 * members of the structure it points to in a GenericTargetLinkedList, and requests the pointer's
 * value. Each reply comes back through Update, which routes it by symbol name: the head pointer
 * starts a pass, the raw structure bytes are split into members, and a name string fills the row's
 * name. A row is finished when its name arrives, or when its PaddingAlign arrives if the structure
 * has no NamePtr member; then the element at the stored next address is requested. A zero next
 * pointer ends the pass, sums the totals and requests the head pointer again, so polling repeats
 * until Stop clears is_Running. currentRowIx and the list's current address are shared across
 * callbacks, so replies must arrive in the order they were requested.
 */
namespace Caltalix.Ucprobe.Modules.Docking.Screens.View.KernelAwarenessScreen.Common
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;

    using Caltalix.Ucprobe.Common.Definitions;
    using Caltalix.Ucprobe.Common.Settings.Application;
    using Caltalix.Ucprobe.Infrastructure.Model;
    using Caltalix.Ucprobe.Infrastructure.Model.Common;
    using Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser;
    using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
    using Caltalix.Ucprobe.Modules.Docking.Screens.Model.Common;
    using Caltalix.Ucprobe.Symbols.Common.Definition;

    /// <summary>
    ///   Interaction logic for Heap_UsageChart.xaml.
    /// </summary>
    [CLSCompliant(false)]
    public partial class Heap_UsageChart : UserControl, IUpdate, System.ComponentModel.INotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// Symbol name looked up through the symbol-information delegate; its pointed-to structure
        /// defines the member layout for every list element.
        /// </summary>
        private const string Mem_SegHeadPtr_Name = "Mem_SegHeadPtr";

        private const string Resolved_Structure = "Resolved_Structure";

        /// <summary>
        /// Marker that SetSymbolsRelatedWithHeap compares against the resolved symbol's hex
        /// address; a match means the head pointer has no usable address and Start does not begin
        /// polling.
        /// </summary>
        private const string MemoryAddressZero = "N/A";

        /// <summary>
        /// Structure member whose value links to the next element; it is stored as the next address
        /// rather than shown.
        /// </summary>
        private const string DbgNextPtr_SymbolName = "NextPtr";

        /// <summary>
        /// Count passed with every ReadWithCounter request, so each request asks for a single read.
        /// </summary>
        private const int SymbolSchedulingNumber = 1;

        /// <summary>
        /// Number of bytes read from target memory for a segment name.
        /// </summary>
        private const int StringLengthDefaultNumChars = 32;

        private const int StringLengthDefaultNumBytes = 4;

        /// <summary>
        /// Name given to each element read request; Update treats any reply not named as the head
        /// pointer or ResolvedName as structure bytes.
        /// </summary>
        private const string NextTCBRequestIdentifier = "NEXT_MemSeg";

        private const string NamePtr_SymbolName = "NamePtr";

        private const string ResolvedName_SymbolName = "ResolvedName";

        private const string AddrBase_SymbolName = "AddrBase";

        private const string AddrEnd_SymbolName = "AddrEnd";

        private const string AddrNext_SymbolName = "AddrNext";

        private const string PaddingAlign_SymbolName = "PaddingAlign";

        private ProbeSymbol mem_SegHeadPtr_Symbol;

        /// <summary>
        /// Gates Update, so replies arriving after Stop, or after a failed Start, are ignored.
        /// </summary>
        private bool is_Running;

        /// <summary>
        /// Position in Mem_Segments of the row being filled; rows are addressed by position, not by
        /// memory address.
        /// </summary>
        private int currentRowIx;

        private Mem_Seg_Item currentItem;

        /// <summary>
        /// Chooses which member ends a row: the resolved name when the structure has NamePtr,
        /// otherwise PaddingAlign.
        /// </summary>
        private bool _namePtr_Added;

        /// <summary>
        /// Holds the member layout, the bytes of the element just read and the address of the next
        /// element.
        /// </summary>
        private GenericTargetLinkedList _genericLinkedList;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        ///   Initializes a new instance of the <see cref="Heap_UsageChart"/> class.
        /// </summary>
        public Heap_UsageChart()
        {
            this.InitializeComponent();
            this.Mem_Segments = new System.Collections.ObjectModel.ObservableCollection<Mem_Seg_Item>();

            this.is_Running = false;
            // The control binds to itself, so XAML bindings read Mem_Segments and the summary
            // properties directly.
            this.DataContext = this;
            this.Summary_Visibility = Visibility.Visible;
        }

        #endregion

        #region Public Properties

        /// <summary>
        ///   Gets or sets the Mem_Segments.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<Mem_Seg_Item> Mem_Segments { get; set; }

        public uint Summary_Heap_Total { get; set; }

        public uint Summary_Heap_Used { get; set; }

        public uint Summary_Heap_Remaining { get; set; }

        public Visibility Summary_Visibility { get; set; }

        public bool UpdateWhenVisible { get; set; }

        #endregion

        #region Properties

        /// <summary>
        ///   Gets or sets a value indicating whether the pointer size has been configured come from the context menu
        /// </summary>
        private bool PointerSize_Configured { get; set; }

        #endregion

        #region Implements IUpdate

        /// <summary>
        ///   The update.
        /// </summary>
        /// <param name="update"> The update. </param>
        public void Update(ControlUpdate update)
        {
            // Values are formatted before routing because SetUpdateForStructureMembers parses
            // FormattedValue for the name reply.
            if (this.is_Running)
            {
                update.FormattedValue = Definitions.GetFormattedValue(
                    update.Symbol.DataType, 
                    update.Symbol.SizeInBytes, 
                    update.Value, 
                    false);
                // Head pointer reply: restarts the pass at row 0 and walks from the first element.
                if (update.Symbol.Name.Equals(this.mem_SegHeadPtr_Symbol.Name))
                {
                    this.currentRowIx = 0;
                    // Only the first four bytes are read, so the pointer is taken as a 32-bit
                    // value in host byte order.
                    this._genericLinkedList.CurrentElementMemoryAddress = BitConverter.ToUInt32(update.Value, 0);
                    this.AskForNextTCBTask(this._genericLinkedList.CurrentElementMemoryAddress);
                }
                else if (update.Symbol.Name.Equals(ResolvedName_SymbolName))
                {
                    this.SetUpdateForStructureMembers(update);
                }
                else
                {
                    // Any other reply is the full structure requested by AskForNextTCBTask.
                    this.UpdateReceivedTCB(update.Value);
                }
            }
        }

        /// <summary>
        ///   Tell the screen that it will be running.
        /// </summary>
        /// <param name="settings"> Communication settings. </param>
        /// <param name="getSymbolInformation"> Parse symbol from browser brief. </param>
        internal void Start(
            CommunicationSettings settings, 
            Definitions.GetSymbolInformationDelegate getSymbolInformation)
        {
            // Initializes the session related variables
            this.Summary_Heap_Total = 0;
            // Mem_Segments and the summary properties raise no change events themselves, so the
            // notifications at the end of Start tell the bindings to reload.
            this.Summary_Heap_Remaining = 0;
            this.Summary_Heap_Used = 0;
            this.Mem_Segments = new System.Collections.ObjectModel.ObservableCollection<Mem_Seg_Item>();
            // A new list per session drops the layout and addresses of the previous one.
            this._genericLinkedList = new GenericTargetLinkedList(settings);
            this._namePtr_Added = false;
            this.Summary_Visibility = Visibility.Visible;
            // Both checks must pass before polling starts; otherwise the screen stays idle with
            // empty values.
            if (this.SetSymbolsRelatedWithHeap(getSymbolInformation))
            {
                if (this.InitSymbolsInGenericStructure())
                {
                    this.is_Running = true;
                    // First read of the polling loop; all later reads are chained from Update.
                    this.AskForInitialPointer();
                }
            }

            this.OnPropertyChanged("Summary_Heap_Total");
            this.OnPropertyChanged("Summary_Heap_Remaining");
            this.OnPropertyChanged("Summary_Heap_Used");
            this.OnPropertyChanged("Mem_Segments");
            this.OnPropertyChanged("Summary_Visibility");
        }

        /// <summary>
        ///   Tell the screen that it wont be running.
        /// </summary>
        internal void Stop()
        {
            // Cleared first so replies still in flight are ignored by Update.
            this.is_Running = false;

            // Initializes the session related variables
            this.Summary_Heap_Total = 0;
            this.Summary_Heap_Remaining = 0;
            this.Summary_Heap_Used = 0;
            this.Mem_Segments = new System.Collections.ObjectModel.ObservableCollection<Mem_Seg_Item>();
            this.OnPropertyChanged("Summary_Heap_Total");
            this.OnPropertyChanged("Summary_Heap_Remaining");
            this.OnPropertyChanged("Summary_Heap_Used");
            this.OnPropertyChanged("Mem_Segments");
            this.OnPropertyChanged("Summary_Visibility");
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns true only when the head pointer symbol resolved to an address other than the
        /// unresolved marker.
        /// </summary>
        private bool SetSymbolsRelatedWithHeap(Definitions.GetSymbolInformationDelegate getSymbolInformation)
        {
            if (getSymbolInformation != null)
            {
                // We should reset the properly the instance variables only when we processed the new symbol information
                this.mem_SegHeadPtr_Symbol = getSymbolInformation(Mem_SegHeadPtr_Name, true, false);

                // Compares the hex address text, not a number, against the marker.
                return !this.mem_SegHeadPtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero);
            }
            return false;
        }

        private bool InitSymbolsInGenericStructure()
        {
            // Requires a valid symbol whose pointed-to type is a structure; otherwise there is no
            // layout to walk and false is returned.
            if (this.mem_SegHeadPtr_Symbol != null && this.mem_SegHeadPtr_Symbol.IsValid)
            {
                this._genericLinkedList.InitialPointerSymbol = this.mem_SegHeadPtr_Symbol;
                this._genericLinkedList.InitialPointerSymbolName = this.mem_SegHeadPtr_Symbol.Name;
                if (this.mem_SegHeadPtr_Symbol.IsStruct)
                {
                    this._genericLinkedList.BaseSymbol = this.mem_SegHeadPtr_Symbol;
                    this._genericLinkedList.BaseSymboName = this.mem_SegHeadPtr_Symbol.Name;
                    // PointedSize is the byte size of one element, reused as the read size for
                    // every element request.
                    this._genericLinkedList.StructureSize = this.mem_SegHeadPtr_Symbol.PointedSize;
                    foreach (var structureMember in this.mem_SegHeadPtr_Symbol.StructureMembers)
                    {
                        if (structureMember.Name.Equals(DbgNextPtr_SymbolName))
                        {
                            this._genericLinkedList.SymbolContainingNextElement = DbgNextPtr_SymbolName;
                        }

                        if (structureMember.Name.Equals(NamePtr_SymbolName))
                        {
                            this._namePtr_Added = true;
                        }

                        // Every member is registered, including NextPtr and NamePtr, so each
                        // appears in GetStructureValues and is routed by name in
                        // UpdateReceivedTCB.
                        this._genericLinkedList.AddSymbol(structureMember, structureMember.Name);
                    }

                    return true;
                }
            }

            return false;
        }

        private void AskForInitialPointer()
        {
            // The head pointer is read through the dispatcher with this control as receiver, so
            // the reply lands in Update.
            this.SendSymbolsToDataSupervisor(
                this._genericLinkedList.InitialPointerSymbol, 
                SymbolSchedulingNumber, 
                TargetTaskType.TaskType.ReadWithCounter);
        }

        private void AskForNextTCBTask(uint memoryAddress)
        {
            // A zero address ends the pass: totals are summed and the walk restarts from the head
            // pointer. With an empty list the head pointer is zero at once and the summary is
            // skipped because no rows exist.
            if (memoryAddress == 0)
            {
                this.currentRowIx = 0;
                this.SetSummary_Values();
                this.AskForInitialPointer();
            }
            else
            {
                // SetUp Structure for next Task
                var clone = new ProbeSymbol(SymbolsDefinitions.SymbolType.GlobalOrFunctionStatic)
                                {
                                    MemoryAddressInHex = memoryAddress.ToString("X"), 
                                    DataType = "mem_seg", 
                                    SizeInBytes = this._genericLinkedList.StructureSize, 
                                    Name = NextTCBRequestIdentifier, 
                                    IsStruct = true, 
                                    IsArray = false, 
                                    IsPointer = false, 
                                    Processor_Id = this._genericLinkedList.BaseSymbol.Processor_Id, 
                                    Device_Id = this._genericLinkedList.BaseSymbol.Device_Id, 
                                    SelectedInterface = this._genericLinkedList.BaseSymbol.SelectedInterface
                                };
                if (clone.StructureMembers == null)
                {
                    clone.StructureMembers = new List<ProbeSymbol>();
                }

                // Members are rebuilt on every request so they carry this element's addresses.
                clone.StructureMembers.Clear();
                foreach (var linkedListSymbol in this._genericLinkedList.Symbols)
                {
                    var originalSymbol = linkedListSymbol.OriginalSymbol;
                   
                    // The registered member symbols are moved in place to this element: for
                    // example an element at 0x20001000 and a member at offset 8 gives 0x20001008.
                    originalSymbol.MemoryAddress = clone.MemoryAddress + linkedListSymbol.OffSet;
                    originalSymbol.Processor_Id = this._genericLinkedList.BaseSymbol.Processor_Id;
                    originalSymbol.Device_Id = this._genericLinkedList.BaseSymbol.Device_Id;
                    originalSymbol.SelectedInterface = this._genericLinkedList.BaseSymbol.SelectedInterface;
                    clone.StructureMembers.Add(originalSymbol);
                }

                // On later passes the row for this address already exists, so it is reused rather
                // than added again; Index keeps the position from the pass that created it.
                if (!this.Mem_Segments.Any(m => m.Memory_Address == memoryAddress))
                {
                    var new_item = new Mem_Seg_Item { Memory_Address = memoryAddress, Index = this.currentRowIx };
                    this.Mem_Segments.Add(new_item);
                }

                // The structure bytes come back through Update into UpdateReceivedTCB.
                this.SendSymbolsToDataSupervisor(clone, SymbolSchedulingNumber, TargetTaskType.TaskType.ReadWithCounter);
            }
        }

        private void SendSymbolsToDataSupervisor(
            ProbeSymbol assignedSymbol, 
            int count, 
            TargetTaskType.TaskType task)
        {
            // Replies for every request made here are delivered to this control's Update.
            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(
                assignedSymbol, 
                this, 
                "AUX", 
                task, 
                count, 
                null, 
                false, 
                false, 
                true);
        }

        private void UpdateReceivedTCB(byte[] structure)
        {
            this._genericLinkedList.CurrentStructureElement = structure;
            // Members are routed by name; the NextPtr value only updates the current address,
            // which the row-finishing member later uses to request the next element, so it must be
            // processed before that member.
            foreach (var item in this._genericLinkedList.GetStructureValues())
            {
                var update = new ControlUpdate()
                {
                    Symbol = item.OriginalSymbol, 
                    Value = item.Value, 
                    FormattedValue = Definitions.GetFormattedValue(item.OriginalSymbol.DataType, item.OriginalSymbol.SizeInBytes, item.Value, false)
                };

                if (item.Name.Equals(DbgNextPtr_SymbolName))
                {
                    this._genericLinkedList.CurrentElementMemoryAddress = BitConverter.ToUInt32(item.Value, 0);
                }
                else if (item.Name.Equals(NamePtr_SymbolName))
                {
                    // The pointer value is not shown; a second read fetches the string it points
                    // at.
                    this.AskForName(update);
                }
                else
                {
                    this.SetUpdateForStructureMembers(update);
                }
            }
        }

        private void AskForName(ControlUpdate update)
        {
            // The member value is taken as a 32-bit address in host byte order.
            var memoryAddress = BitConverter.ToUInt32(update.Value, 0);

            // SetUp the name string request
            var clone = new ProbeSymbol(SymbolsDefinitions.SymbolType.GlobalOrFunctionStatic)
                            {
                                MemoryAddressInHex = memoryAddress.ToString("X", CultureInfo.InvariantCulture), 
                                SizeInBytes = StringLengthDefaultNumChars, 
                                DataType = "char *", 
                                Name = ResolvedName_SymbolName, 
                                Processor_Id = this._genericLinkedList.BaseSymbol.Processor_Id, 
                                Device_Id = this._genericLinkedList.BaseSymbol.Device_Id, 
                                SelectedInterface = this._genericLinkedList.BaseSymbol.SelectedInterface
                            };
            // The reply is named ResolvedName, so Update sends it to SetUpdateForStructureMembers,
            // where it finishes the current row.
            this.SendSymbolsToDataSupervisor(clone, SymbolSchedulingNumber, TargetTaskType.TaskType.ReadWithCounter);
        }

        private void SetUpdateForStructureMembers(ControlUpdate update)
        {
            // A reply for a row index past the end of Mem_Segments resets the index to 0 instead
            // of writing.
            if (this.Mem_Segments.Count > this.currentRowIx)
            {
                this.currentItem = this.Mem_Segments[this.currentRowIx];
                uint value;
                // Values whose formatted text is not a plain unsigned decimal number become 0; for
                // example "4096" gives 4096, while text with a hex prefix fails to parse.
                var formattedValue = uint.TryParse(update.FormattedValue.ToString(), out value) ? value : 0;
                switch (update.Symbol.Name)
                {
                    case ResolvedName_SymbolName:
                        if (this._namePtr_Added)
                        {
                            // The name is set fresh before Perform_HeapOperations, which appends
                            // the base address to it, so the suffix is added once per pass.
                            this.currentItem.MemSeg_Name = CommonTools.ByteToString(update.Value, StringLengthDefaultNumBytes);
                            // The index is advanced before requesting the next element so its
                            // replies fill the next row.
                            this.currentRowIx++;
                            // Totals are computed once all address members of the row are set; for
                            // example base 0x1000, end 0x1FFF and next 0x1400 give total 4096,
                            // used 1024 and remaining 3072.
                            this.currentItem.Perform_HeapOperations();
                            this.AskForNextTCBTask(this._genericLinkedList.CurrentElementMemoryAddress);
                        }

                        break;
                    case AddrBase_SymbolName:
                        this.currentItem.Addr_Base_Value = formattedValue;
                        break;                        
                    case AddrEnd_SymbolName:
                        this.currentItem.Addr_End_Value = formattedValue;
                        break;
                    case AddrNext_SymbolName:
                        this.currentItem.Addr_Next_Value = formattedValue;
                        break;
                    case PaddingAlign_SymbolName:
                        this.currentItem.PaddingAlign = formattedValue;
                        // Without a NamePtr member this is the member that finishes the row, so
                        // all other members must have been processed before it.
                        if (!this._namePtr_Added)
                        {
                            // If current Memory segment has not a name it is stored as string.empty
                            this.currentItem.MemSeg_Name = string.Empty;
                            this.currentRowIx++;
                            this.currentItem.Perform_HeapOperations();
                            this.AskForNextTCBTask(this._genericLinkedList.CurrentElementMemoryAddress);
                        }
                        
                        break;
                }
            }
            else
            {
                this.currentRowIx = 0;
            }
        }

        /// <summary>
        /// Called only when a pass reaches the end of the list, so totals reflect the whole last
        /// pass.
        /// </summary>
        private void SetSummary_Values()
        {
            // Perform Summary operations
            if (this.Mem_Segments != null && this.Mem_Segments.Any())
            {
                // The uint values are summed as long and cast back to uint, so a total above
                // uint.MaxValue wraps.
                this.Summary_Heap_Total = (uint)this.Mem_Segments.Sum(Mem_SegmentHeap => Mem_SegmentHeap.Heap_Total);
                this.Summary_Heap_Remaining = (uint)this.Mem_Segments.Sum(Mem_SegmentHeap => Mem_SegmentHeap.Heap_Remaining);
                this.Summary_Heap_Used = (uint)this.Mem_Segments.Sum(Mem_SegmentHeap => Mem_SegmentHeap.Heap_Used);
                this.OnPropertyChanged("Summary_Heap_Total");
                this.OnPropertyChanged("Summary_Heap_Remaining");
                this.OnPropertyChanged("Summary_Heap_Used");
                // Visibility is unchanged here; notifying it refreshes any binding that depends on
                // it.
                this.OnPropertyChanged("Summary_Visibility");
            }
        }

        #endregion

        /// <summary>
        /// Raised when a property on this object has a new value.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises this object's PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">The property that has a new value.</param>
        private void OnPropertyChanged(string propertyName)
        {
            // Copying the handler to a local means the null check and the call use the same
            // delegate even if subscribers change between them.
            System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                var e = new System.ComponentModel.PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        /// <summary>
        /// Warns the developer if this object does not have
        /// a public property with the specified name. This 
        /// method does not exist in a Release build.
        /// </summary>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        private void VerifyPropertyName(string propertyName)
        {
            // Verify that the property name matches a real,
            // public, instance property on this object.
            if (System.ComponentModel.TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                // The message is built only when the name has no matching public property.
                string msg = "Invalid property name: " + propertyName;
    
                // Throws only when ThrowOnInvalidPropertyName is set; by default the mismatch is
                // ignored.
                if (this.ThrowOnInvalidPropertyName)
                    throw new Exception(msg);
            }
        }

        /// <summary>
        /// Returns whether an exception is thrown
        /// when an invalid property name is passed to the VerifyPropertyName method.
        /// The default value is false.
        /// </summary>
        private bool ThrowOnInvalidPropertyName { get; set; }
    }
}
