using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Caltalix.Ucprobe.Common.Definitions;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.OS2.KA.Common.Interfaces;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using System.Globalization;
using System.Threading.Tasks;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.OS2.KA.Common
{
    /// <summary>
    /// These are the methods that are shared by two or more Screens in the software...
    /// </summary>
    public sealed class OS2_KA_UtilMethods : CustomControl
    {
        #region Constants

        /// <summary>
        /// This string constant marks the symbol path of a resolved string request.
        /// </summary>
        private const string Resolved_String                        = "Resolved_String";

        /// <summary>
        /// This constant represents the number of elements (chars) in a string...
        /// </summary>
        private const int    StringLengthDefaultNumChars = 32;

        /// <summary>
        /// The target pointer widths (OSPtrSize) the awareness parts handle, in bytes.
        /// </summary>
        public const int OSPtrSize2_ValueInBytes = 2;
        public const int OSPtrSize4_ValueInBytes = 4;

        /// <summary>
        /// This constant represents to which variable in target memory we are referencing to...
        /// </summary>
        private const string AwarenessObject_Tasks_Table_SymbolName = "OSTCBTbl";

        /// <summary>
        /// This constant represents to which variable in target memory we are referencing to...
        /// </summary>
        private const string OSTCBEventPtr                          = "OSTCBEventPtr";

        /// <summary>
        /// This constant represents to which variable in target memory we are referencing to...
        /// </summary>
        private const string OSTCBTaskName                          = "OSTCBTaskName";

        /// <summary>
        /// This constant represents to which variable in target memory we are referencing to...
        /// </summary>
        private const string OSTCBPrio                              = "OSTCBPrio";

        /// <summary>
        /// This constant represents to which variable in target memory we are referencing to...
        /// </summary>
        private const string AwarenessObject_Events_Table_SymbolName = "OSEventTbl";

        /// <summary>
        /// This constant represents to which variable in target memory we are referencing to...
        /// </summary>
        private const string OSEventName                            = "OSEventName";

        /// <summary>
        /// This constant represents to which variable in target memory we are referencing to...
        /// </summary>
        private const string OSEventType                            = "OSEventType";

        /// <summary>
        /// This constant represents to which variable in target memory we are referencing to...
        /// </summary>
        private const string AwarenessObject_Queues_Table_SymbolName = "OSQTbl";

        /// <summary>
        /// This constant represents to which variable in target memory we are referencing to...
        /// </summary>
        private const string OSQEntries                             = "OSQEntries";

        /// <summary>
        /// This constant represents to which variable in target memory we are referencing to...
        /// </summary>
        private const string OSQSize                                = "OSQSize";

        /// <summary>
        /// This constant represents to which variable in target memory we are referencing to...
        /// </summary>
        private const string OSQOut                                 = "OSQOut";


        #endregion


        #region Properties declarations

        /// <summary>
        /// This is the symbol to the AwarenessObject_Tasks_Table_SymbolName...
        /// </summary>
        private ProbeSymbol _awareness_Tasks_Table_Symbol;

        /// <summary>
        /// This is the symbol to the AwarenessObject_Events_Table_SymbolName...
        /// </summary>
        private ProbeSymbol _awareness_Events_Table_Symbol;

        /// <summary>
        /// This is the symbol to the AwarenessObject_Queues_Table_SymbolName...
        /// </summary>
        private ProbeSymbol _awareness_Queues_Table_Symbol;

        /// <summary>
        /// This is the result from looking up the OSTCBTaskName symbol...
        /// </summary>
        private ProbeSymbol _symbolForName_Tasks;

        /// <summary>
        /// This is the result from looking up the OSEventName symbol...
        /// </summary>
        private ProbeSymbol _symbolForName_Events;


        /// <summary>
        /// This is the symbols that we need in order to show the data in the Awareness Events screen...
        /// </summary>
        private List<string> AwarenessObject_RelatedSymbols_Events { get; set; }

        /// <summary>
        /// This is the symbols that we need in order to show the data in the Awareness Tasks screen...
        /// </summary>
        private List<string> AwarenessObject_RelatedSymbols_Tasks { get; set; }

        /// <summary>
        /// This is the symbols that we need in order to show the data in the Awareness Queues screen...
        /// </summary>
        private List<string> AwarenessObject_RelatedSymbols_Queues { get; set; }


        /// <summary>
        /// This is the list of symbol offsets (from the begin of AwarenessObject_Tasks_SymbolName) for those
        /// symbols members that we selected...
        /// </summary>
        private List<OS2_KA_Symbol_Offset> AwarenessObject_Offsets_Tasks { get; set; }

        /// <summary>
        /// This is the list of symbol offsets (from the begin of AwarenessObject_Events_SymbolName) for those
        /// symbols members that we selected...
        /// </summary>
        private List<OS2_KA_Symbol_Offset> AwarenessObject_Offsets_Events { get; set; }

        /// <summary>
        /// This is the list of symbol offsets (from the begin of AwarenessObject_Queues_SymbolName) for those
        /// symbols members that we selected...
        /// </summary>
        private List<OS2_KA_Symbol_Offset> AwarenessObject_Offsets_Queues { get; set; }


        /// <summary>
        /// This is a dictionary to store the relation between the position in the list of the row of the event widget that
        /// called to this judge and the actual object so in Update() we can update the correct ProbeWidget in the Awareness Events view model...
        /// </summary>
        private Dictionary<int, IEventSearchable> RowsLockingForAnEvent { get; set; }

        /// <summary>
        /// This is a dictionary to store the relation between the position in the list of the row of the event widget that
        /// called to this judge and the actual object so in Update() we can update the correct ProbeWidget in the Awareness Queues view model...
        /// </summary>
        private Dictionary<int, IMsgQueueSearchable> RowsLockingForAQueue { get; set; }

        /// <summary>
        /// This is a dictionary to store the relation between the position in the list of the row of the event widget that
        /// called to this judge and the actual object so in Update() we can update the correct ProbeWidget in the Awareness Tasks view model...
        /// </summary>
        private Dictionary<int, ITaskSearchable> RowsLockingForATask { get; set; }


        /// <summary>
        /// This is the GetSymbolInformation command that we need inside the widgets that we create 
        /// inside the UtilMethods to search for specific symbols during program execution by the user...
        /// </summary>
        public Definitions.GetSymbolInformationDelegate GetSymbolInformationCommand { get; set; }


        /// <summary>
        /// This is the actual symbols group selected by the user at the moment...
        /// </summary>
        internal string ActiveSymbolsGroup { get; set; }


        /// <summary>
        /// This is the currwnt OS handling pointer size in the app...
        /// </summary>
        internal int OSPtrSizeValue { get; set; }

        /// <summary>
        /// This is the number of tasks currently in use by the OS...
        /// </summary>
        internal int TasksCount { get; set; }


        /// <summary>
        /// This is the string that we used to build the whole string result to which the user asked for when selecting "Tasks" as symbol to search for in the Awareness objects...
        /// </summary>
        private readonly StringBuilder lastUpdatedForTasksValue = new StringBuilder();
        #endregion

        #region Constructor

        /// <summary>
        /// This is the constructor of this class for this DLL...
        /// </summary>
        /// <param name="getSymbolInformation"> Represents the command used for search variables to the target symbol table. </param>
        public OS2_KA_UtilMethods(Definitions.GetSymbolInformationDelegate getSymbolInformation)
        {
            ///
            /// Save the receiving parameters...
            /// 
            GetSymbolInformationCommand                 = getSymbolInformation;

            ///
            /// Get some data for the Tasks awareness information to look...
            /// 
            InitSymbols();

            ///
            /// Set the offsets in the main Tasks symbol to easily get those members that we need to show for Tasks...
            /// 
            InitSymbolsStructuresOffsets();

            ///
            /// Set all symbols needed by this widget...
            /// 
            InitSymbolsRelatedFields();


            ///
            /// Build these dictionaries to better hold information...
            /// 
            RowsLockingForAnEvent                       = new Dictionary<int, IEventSearchable>();
            RowsLockingForATask                         = new Dictionary<int, ITaskSearchable>();
            RowsLockingForAQueue                        = new Dictionary<int, IMsgQueueSearchable>();
        }

        #endregion

        #region Overrided methods...

        /// <summary>
        /// This is a virtual method that either a descendant or parent class can override to get a string that's used to look up respective 
        /// symbol table entries of those parent and child controls...
        /// </summary>
        /// <returns>
        /// This method returns the object prefix (if any is needed) or just an empty string...
        /// </returns>
        public override string GetObjectPrefix()
        {
            return string.Empty;
        }


        /// <summary>
        /// This method is where the Notifier (see Notifier class) sends its symbols in order to update the Widget...
        /// </summary>
        /// <param name="update"> Represents the value that we have received from target and we need to update to view. </param>
        public override void Update(ControlUpdate update)
        {
            ///
            /// Get the symbol information...
            /// 
            ProbeSymbol symbol              = update.Symbol;


            // Resolved strings are checked first because their paths also contain dashes and would
            // otherwise be split as table updates.
            if (symbol.Path.Contains(Resolved_String))
            {
                UpdateResolvedString(update);
            }
            else
            {
                ///
                /// Parse the path string to look for the specific table that we need to update...
                /// 
                string[] tokens             = symbol.Path.Split('-');
                // Only paths of exactly two tokens come from a table request; any other shape is
                // ignored.
                if(tokens.Length == 2)
                {
                    ///
                    /// Parse the string to get the source variable and a possible index...
                    /// 
                    string sourceSymbol     = tokens[0];
                    // The path is "<symbol name>-<row index>", as built by
                    // SendSymbolsToDataSupervisor; int.Parse throws if the part after the dash is
                    // not a plain integer, so no other two-token path may reach this branch.
                    int    index            = int.Parse(tokens[1]);

                    ///
                    /// Check whether the source for this update was OSEventTbl...
                    /// 
                    if (sourceSymbol == AwarenessObject_Events_Table_SymbolName)
                    {
                        ///
                        /// Read the event members and ask for the event name...
                        /// 
                        CheckUpdate_Events(update, index);

                    }

                    else
                    {
                        // Updates from any other table are dropped without touching the view.
                        if (sourceSymbol == AwarenessObject_Queues_Table_SymbolName)
                        {
                            ///
                            /// Read the queue members and show them in the requesting row...
                            /// 
                            CheckUpdate_Queues(update, index);

                        }
                        else  // Not the table we want
                        {
                            return;               
                        }

                    }
                }
                
            }
        }

        #endregion



        /// <summary>
        /// Reset the private members of this class...
        /// </summary>
        internal void Reset()
        {
            // Clearing lets new rows use indexes that older rows took; rows still remember their
            // last address, so an unchanged one will not ask again.
            RowsLockingForAnEvent.Clear();
            RowsLockingForATask.Clear();
            RowsLockingForAQueue.Clear();
        }


        /// <summary>
        /// This is the method that all the Awareness views use to search a string name for a specific symbol...
        /// </summary>
        /// <param name="currentRow"> This is the row (maybe a ProbeWidget) for which we want to display the event name. </param>
        /// <param name="memoryAddressToAnEvent"> This memory address is the one to which a Event_t (in OS_EVENT (Event_t) structure) 
        ///                                   data type points. 
        ///                               It is used here to update values if we go for a different event...</param>
        /// <param name="activeSymbolsGroup"> This is the symbols group that is currently in use with target...
        /// This parameter is used to contest the SendSymbolsToSymbolsDispatcher...</param>
        /// <param name="ptrSize"> This is the size of a pointer in the OS running in target. </param>
        /// <param name="index"> This is the index (row, for practical reasons) in the ListOfPages that boxes its Items) for which we want to take care of the current iteration over this method... </param>
        internal void SearchForEvent(IEventSearchable currentRow, uint memoryAddressToAnEvent, string activeSymbolsGroup, int ptrSize, int index)
        {
            // A row asks again only when its address has changed, so repeated refreshes with the
            // same address send no new request to target.
            if (currentRow.EventMemoryAddressToLook != memoryAddressToAnEvent)
            {
                ActiveSymbolsGroup                  = activeSymbolsGroup;
                OSPtrSizeValue                      = ptrSize;

                ///
                /// Hold an entry for this row in the dictionary...
                /// 
                SetEventSearchableDictionary(currentRow, index);


                ///
                /// The to look for memory address is different from the last one that we looked for...
                /// 
                currentRow.EventMemoryAddressToLook = memoryAddressToAnEvent;


                // A null event pointer needs no request; the row is cleared instead.
                if (memoryAddressToAnEvent != 0x0)
                {
                    ///
                    /// Get a digital copy of our target symbol (OSEventTbl) to replace any information of that we have as a parsed value...
                    /// 
                    ProbeSymbol assignedSymbol      = (ProbeSymbol)_awareness_Events_Table_Symbol.Clone();


                    ///
                    /// Modify this symbol memory address to look for 'a' specific event...
                    /// 
                    assignedSymbol.MemoryAddress    = memoryAddressToAnEvent;


                    ///
                    /// Send symbols to target with a variation on path to distinguish where the answer is coming from...
                    /// 
                    SendSymbolsToDataSupervisor(assignedSymbol, 1, TargetTaskType.TaskType.ReadWithCounter, index);
                }
                else
                {
                    currentRow.WaitingOnValue = string.Empty;
                }
            }
        }

        /// <summary>
        /// This is the method that all the Awareness views use to search a string name for a specific symbol...
        /// </summary>
        /// <param name="currentRow"> This is the row (maybe a ProbeWidget) for which we want to display the event name. </param>
        /// <param name="memoryAddressToAnEvent"> This memory address is the one to which a Event_t (in OS_EVENT (Event_t) structure) 
        ///                                   data type points. 
        ///                               It is used here to update values if we go for a different event...</param>
        /// <param name="activeSymbolsGroup"> This is the symbols group that is currently in use with target...
        /// This parameter is used to contest the SendSymbolsToSymbolsDispatcher...</param>
        /// <param name="ptrSize"> This is the size of a pointer in the OS running in target. </param>
        /// <param name="index"> This is the index (row, for practical reasons) in the ListOfPages that boxes its Items) for which we want to take care of the current iteration over this method... </param>
        internal void SearchForQueue(IMsgQueueSearchable currentRow, uint memoryAddressToAnEvent, string activeSymbolsGroup, int ptrSize, int index)
        {
            // As with events, a row is queried again only after its queue address changes.
            if (currentRow.QueueMemoryAddressToLook != memoryAddressToAnEvent)
            {
                ActiveSymbolsGroup = activeSymbolsGroup;
                OSPtrSizeValue = ptrSize;


                ///
                /// Hold an entry for this row in the dictionary...
                /// 
                SetQueueSearchableDictionary(currentRow, index);


                ///
                /// The to look for memory address is different from the last one that we looked for...
                /// 
                currentRow.QueueMemoryAddressToLook = memoryAddressToAnEvent;


                // A zero address sends nothing and, unlike events, leaves the row's previous
                // values on screen.
                if (memoryAddressToAnEvent != 0x0)
                {
                    ///
                    /// Modify a copy of this symbol's memory address to look for 'a' specific queue...
                    /// 
                    ProbeSymbol assignedSymbol = (ProbeSymbol)_awareness_Queues_Table_Symbol.Clone();
                    assignedSymbol.MemoryAddress = memoryAddressToAnEvent;


                    ///
                    /// Send symbols to target with a variation on path to distinguish where the answer is coming from...
                    /// 
                    this.SendSymbolsToDataSupervisor(assignedSymbol, 1, TargetTaskType.TaskType.ReadWithCounter, index);
                }
            }
        }


        /// <summary>
        /// This is the method that all the Awareness views use to search a string name for a specific symbol...
        /// </summary>
        /// <param name="currentRow"> This is the row (maybe a ProbeWidget) for which we want to display the event name. </param>
        /// <param name="eventMemoryAddress"> This is the memory address of the event for which we look for the waiting tasks...</param>
        /// <param name="activeSymbolsGroup"> This is the symbols group that is currently in use with target...
        /// This parameter is used to contest the SendSymbolsToSymbolsDispatcher...</param>
        /// <param name="ptrSize"> This is the size of a pointer in the OS running in target. </param>
        /// <param name="tasksCount"> This is the number of tasks currently in use by the OS... </param>
        internal void SearchForTask(ITaskSearchable currentRow, long eventMemoryAddress, string activeSymbolsGroup, int ptrSize, int tasksCount, int index, ControlUpdate taskTable /* Can Be Null */)
        {
            ActiveSymbolsGroup = activeSymbolsGroup;
            OSPtrSizeValue = ptrSize;
            TasksCount = tasksCount;


            ///
            /// The to look for memory address is different from the last one that we looked for...
            /// 
            currentRow.TaskMemoryAddressToLook = eventMemoryAddress;


            // A zero event address means the row waits on nothing, so its waiting-tasks text is
            // cleared.
            if (eventMemoryAddress != 0x0)
            {
                // Without a task table snapshot there is nothing to scan, and the row keeps what
                // it last showed.
                if (taskTable != null)
                {
                    CheckUpdate_Tasks(taskTable, index, currentRow, eventMemoryAddress);
                }
            }
            else
            {
                currentRow.TaskWaitingValue = string.Empty;
            }
        }

        #region Init methods...

        /// <summary>
        /// This method initializes the list of symbols required by this Widget...
        /// </summary>
        private void InitSymbols()
        {
            ///
            /// Retrieve the respective symbols from target...
            /// 
            _awareness_Tasks_Table_Symbol          = GetSymbolInformationCommand(AwarenessObject_Tasks_Table_SymbolName, true, false);
            _awareness_Events_Table_Symbol         = GetSymbolInformationCommand(AwarenessObject_Events_Table_SymbolName, true, false);
            _awareness_Queues_Table_Symbol         = GetSymbolInformationCommand(AwarenessObject_Queues_Table_SymbolName, true, false);

            ///
            /// Even though OSEventTbl and OSQTbl are arrays, this specific information that we need looks at one element only, which
            /// demands that we should forget about the fact its parent symbol is an array...
            /// 
            _awareness_Events_Table_Symbol.IsArray  = false;


            _awareness_Queues_Table_Symbol.IsArray  = false;
        }
        
        /// <summary>
        /// Initialize the offsets of the members of TCB used in the list view of tasks...
        /// </summary>
        private void InitSymbolsStructuresOffsets()
        {
            AwarenessObject_Offsets_Tasks   = new List<OS2_KA_Symbol_Offset>();
            InitAwarenessRelatedSymbolsOffsets_ForTasks();

            AwarenessObject_Offsets_Events  = new List<OS2_KA_Symbol_Offset>();
            InitAwarenessRelatedSymbolsOffsets_ForEvents();

            AwarenessObject_Offsets_Queues  = new List<OS2_KA_Symbol_Offset>();
            InitAwarenessRelatedSymbolsOffsets_ForQueues();
        }

        /// <summary>
        /// Initialize the list of symbols needed in our setup...
        /// </summary>
        private void InitSymbolsRelatedFields()
        {
            AwarenessObject_RelatedSymbols_Tasks    = new List<string>();
            this.InitAwarenessRelatedSymbolsList_ForTasks();

            AwarenessObject_RelatedSymbols_Events   = new List<string>();
            this.InitAwarenessRelatedSymbolsList_ForEvents();

            AwarenessObject_RelatedSymbols_Queues   = new List<string>();
            this.InitAwarenessRelatedSymbolsList_ForQueues();
        }


        /// <summary>
        /// Set the offsets from the beginning of the TCB to let us know the definitive location of vars...
        /// </summary>
        private void InitAwarenessRelatedSymbolsOffsets_ForTasks()
        {
            // If the table symbol could not be resolved, the offset list stays empty and every
            // later Find of a member returns null, so nothing is decoded.
            if(_awareness_Tasks_Table_Symbol.IsValid)
            {
                ///
                /// Get the relative offset of a selected member...
                /// 
                uint   parentOffset            = _awareness_Tasks_Table_Symbol.MemoryAddress;


                ///
                /// For now we'll loop until all members have been processed - all parent symbol inherits from base symbol...
                /// 
                foreach(ProbeSymbol structureMember in _awareness_Tasks_Table_Symbol.StructureMembers)
                {
                    ///
                    /// Calculate the offset for this variable given its base address...
                    /// 
                    uint    offset                 = structureMember.MemoryAddress - parentOffset;
                    string  symbolName             = structureMember.Name;
                    int     symbolSize             = structureMember.SizeInBytes;
                    string  symbolType             = structureMember.DataType;
                    bool    symbolIsPointer        = structureMember.IsPointer;

                    ///
                    /// Save to our list of required symbol offsets...
                    /// 
                    AwarenessObject_Offsets_Tasks.Add(new OS2_KA_Symbol_Offset { Offset = offset, SymbolName = symbolName, SymbolSize = symbolSize, SymbolType = symbolType, IsPointer=symbolIsPointer });


                    // The name member is kept so that later string reads can copy its DataType and
                    // target ids.
                    if(symbolName.Equals(OSTCBTaskName))
                    {
                        _symbolForName_Tasks = structureMember;
                    }
                }
            }
        }

        /// <summary>
        /// Get a list with the symbols that we need to update in our symbol information panel to help refresh what we see in the Awareness - Tasks list view...
        /// </summary>
        private void InitAwarenessRelatedSymbolsList_ForTasks()
        {
            AwarenessObject_RelatedSymbols_Tasks.Add(OSTCBTaskName);

            AwarenessObject_RelatedSymbols_Tasks.Add(OSTCBEventPtr);

            AwarenessObject_RelatedSymbols_Tasks.Add(OSTCBPrio);
        }

        /// <summary>
        /// Set the offsets from the beginning of the Event_t to let us know the definitive location of vars...
        /// </summary>
        private void InitAwarenessRelatedSymbolsOffsets_ForEvents()
        {
            if (_awareness_Events_Table_Symbol.IsValid)
            {
                ///
                /// Get the relative offset of a selected member...
                /// 
                uint parentOffset = _awareness_Events_Table_Symbol.MemoryAddress;


                ///
                /// For now we'll loop until all members have been processed - all parent symbol inherits from base symbol...
                /// 
                foreach (ProbeSymbol structureMember in _awareness_Events_Table_Symbol.StructureMembers)
                {
                    ///
                    /// Calculate the offset for this variable given its base address...
                    /// 
                    uint offset = structureMember.MemoryAddress - parentOffset;
                    string symbolName = structureMember.Name;
                    int symbolSize = structureMember.SizeInBytes;
                    string symbolType = structureMember.DataType;
                    bool symbolIsPointer = structureMember.IsPointer;

                    ///
                    /// Save to our list of required symbol offsets...
                    /// 
                    AwarenessObject_Offsets_Events.Add(new OS2_KA_Symbol_Offset { Offset = offset, SymbolName = symbolName, SymbolSize = symbolSize, SymbolType = symbolType, IsPointer = symbolIsPointer });


                    if (symbolName.Equals(OSEventName))
                    {
                        _symbolForName_Events = structureMember;
                    }
                }
            }
        }

        /// <summary>
        /// Get a list with the symbols that we need to update in our symbol information panel to help refresh what we see in the Awareness - Events list view...
        /// </summary>
        private void InitAwarenessRelatedSymbolsList_ForEvents()
        {
            AwarenessObject_RelatedSymbols_Events.Add(OSEventName);
            AwarenessObject_RelatedSymbols_Events.Add(OSEventType);
        }
        
        /// <summary>
        /// Set the offsets from the beginning of the OSQ to let us know the definitive location of vars...
        /// </summary>
        private void InitAwarenessRelatedSymbolsOffsets_ForQueues()
        {
            if (_awareness_Queues_Table_Symbol.IsValid)
            {
                ///
                /// Get the relative offset of a selected member...
                /// 
                uint parentOffset = _awareness_Queues_Table_Symbol.MemoryAddress;


                ///
                /// For now we'll loop until all members have been processed - all parent symbol inherits from base symbol...
                /// 
                foreach (ProbeSymbol structureMember in _awareness_Queues_Table_Symbol.StructureMembers)
                {
                    ///
                    /// Calculate the offset for this variable given its base address...
                    /// 
                    uint offset = structureMember.MemoryAddress - parentOffset;
                    string symbolName = structureMember.Name;
                    int symbolSize = structureMember.SizeInBytes;
                    string symbolType = structureMember.DataType;
                    bool symbolIsPointer = structureMember.IsPointer;

                    ///
                    /// Save to our list of required symbol offsets...
                    /// 
                    AwarenessObject_Offsets_Queues.Add(new OS2_KA_Symbol_Offset { Offset = offset, SymbolName = symbolName, SymbolSize = symbolSize, SymbolType = symbolType, IsPointer = symbolIsPointer });

                }
            }
        }

        /// <summary>
        /// Get a list with the symbols that we need to update in our symbol information panel to help refresh what we see in the Awareness - Queues list view...
        /// </summary>
        private void InitAwarenessRelatedSymbolsList_ForQueues()
        {
            AwarenessObject_RelatedSymbols_Queues.Add(OSQEntries);
            AwarenessObject_RelatedSymbols_Queues.Add(OSQSize);
            AwarenessObject_RelatedSymbols_Queues.Add(OSQOut);
        }

        #endregion


        #region Symbols request...


        #region Regular symbols init...

        /// <summary>
        /// Send the symbols to target to get a copy of the requested structure...
        /// </summary>
        private void SendSymbolsToDataSupervisor(ProbeSymbol assignedSymbol, int count, TargetTaskType.TaskType task, int index)
        {
            ///
            /// Assign the row that this update refers to in the view...
            /// 
            assignedSymbol.Path = assignedSymbol.Name + "-" + index;

            ///
            /// At last, send the symbol to target...
            /// 
            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(assignedSymbol, this, ActiveSymbolsGroup, task, count, null, false, false, true);
        }

        #endregion

        #region Pointers symbols init...

        /// <summary>
        /// Send the symbols to target to build the symbol for Task Name.../
        /// </summary>
        private void AskForPointer_TaskName(ProbeSymbol symbol, long memoryAddressFromPointer, long priority, int index, int tasksCount, int taskIndex)
        {
            ///
            /// Build a symbol to read the task name string from target...
            /// 
            ProbeSymbol symbolForMemory = new ProbeSymbol(SymbolsDefinitions.SymbolType.Primitive);
            // The name is read as a fixed block of StringLengthDefaultNumChars bytes from the
            // pointer's address, whatever the actual string length is.
            symbolForMemory.MemoryAddressInHex = memoryAddressFromPointer.ToString("X", CultureInfo.InvariantCulture);
            symbolForMemory.SizeInBytes = StringLengthDefaultNumChars;
            symbolForMemory.DataType = symbol.DataType;
            // The path carries six dash-separated tokens, for example
            // "OSTCBTaskName-3-2-0-5-Resolved_String" for row 3, match 0 of 2, priority 5;
            // UpdateResolvedString relies on exactly six tokens, so the symbol path and every
            // field must stay free of dashes.
            symbolForMemory.Path = symbol.Path + "-" + index + "-" + tasksCount + "-" + taskIndex + "-" + priority + "-" + Resolved_String;
            symbolForMemory.Processor_Id = symbol.Processor_Id;
            symbolForMemory.Device_Id = symbol.Device_Id;
            symbolForMemory.SelectedInterface = symbol.SelectedInterface;

            ///
            /// Send the symbol to target...
            /// 
            ProbeSymbol symbolToSend = symbolForMemory;
            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(symbolToSend, this, ActiveSymbolsGroup, TargetTaskType.TaskType.ReadWithCounter, 1, null, false, false, true);
        }

        /// <summary>
        /// Send the symbols to target to build the symbol for OSEventName...
        /// </summary>
        private void AskForPointer(ProbeSymbol symbol, long memoryAddressFromPointer, int index)
        {
            ///
            /// Build a symbol to read the OSEventName string from target...
            /// 
            ProbeSymbol symbolForMemory                 = new ProbeSymbol(SymbolsDefinitions.SymbolType.Primitive);
            symbolForMemory.MemoryAddressInHex          = memoryAddressFromPointer.ToString("X", CultureInfo.InvariantCulture);
            symbolForMemory.SizeInBytes                 = StringLengthDefaultNumChars;
            symbolForMemory.DataType                    = symbol.DataType;
            // Three tokens, "<path>-<row>-Resolved_String", which is how UpdateResolvedString
            // tells an event name apart from a task name that has six tokens.
            symbolForMemory.Path                        = string.Concat(symbol.Path, "-", index, "-", Resolved_String);
            symbolForMemory.Processor_Id                = symbol.Processor_Id;
            symbolForMemory.Device_Id                   = symbol.Device_Id;
            symbolForMemory.SelectedInterface           = symbol.SelectedInterface;
            
            ///
            /// Send the symbol to target...
            /// 
            ProbeSymbol symbolToSend                    = symbolForMemory;
            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(symbolToSend, this, ActiveSymbolsGroup, TargetTaskType.TaskType.ReadWithCounter, 1, null, false, false, true);
        }

        #endregion

        #endregion


        #region Update methods...

        /// <summary>
        /// Check whether this update from target is the information that were expecting about the Task symbols...
        /// </summary>
        /// <param name="update"> Represents the value that we received from target. </param>
        private void CheckUpdate_Tasks(ControlUpdate update, int rowIxThatDidTheRequest, ITaskSearchable currentRow, long eventMemoryAddress)
        {
            // The update is taken to hold TasksCount consecutive TCBs, each SizeInBytes long; task
            // i begins at i * tcbSize, for example byte 3 * 64 = 192 for i = 3 with 64-byte TCBs.
            int tcbSize = update.Symbol.SizeInBytes;

            ///
            /// This variable is used to hold all matches...
            /// 
            List<TaskMatch> allMatches = new List<TaskMatch>();

            for (int i = 0; i < TasksCount; i++)
            {
                byte[] structure = new byte[tcbSize];

                int structureIndex = i * tcbSize;

                // Array.Copy throws if update.Value holds fewer than TasksCount * tcbSize bytes.
                System.Array.Copy(update.Value, structureIndex, structure, 0, tcbSize);

                bool isMatch;
                long memoryAddressToATaskName;
                int priority;
                CheckTCBStructure(structure, rowIxThatDidTheRequest, currentRow, eventMemoryAddress, out isMatch, out memoryAddressToATaskName, out priority);

                if (isMatch)
                {
                    allMatches.Add(new TaskMatch(memoryAddressToATaskName, priority));
                }
            }

            if (allMatches.Count > 0)
            {
                int allMatchesCount = allMatches.Count;
                // Every match is sent with its position and the total count, so
                // SetRequestedStringInView_Tasks knows when the last name has arrived.
                for (int i = 0; i < allMatchesCount; i++)
                {
                    TaskMatch matchResult = allMatches[i];

                    long memoryAddress = matchResult.MemoryAddress;

                    int priority = matchResult.Priority;


                    AskForPointer_TaskName(_symbolForName_Tasks, memoryAddress, priority, rowIxThatDidTheRequest, allMatchesCount, i);
                }
            }
            else
            {
                // No task waits on this event, so the row is cleared at once with no name
                // requests.
                currentRow.TaskWaitingValue = string.Empty;
            }
        }

        /// <summary>
        /// Check whether this structure matches the condition set by the user...
        /// </summary>
        /// <param name="tcbStructure"> This is the received TCB symbol structure that we want to check. </param>
        /// <param name="rowIxThatDidTheRequest"> This is the row of the observer in the dictionary of observers...</param>
        /// <param name="currentRow"> This is the row in the dictionary of observers...</param>
        /// <param name="eventMemoryAddress"> The event memory address that the user want to look for that we need to check against...</param>
        /// <param name="isMatch"> This is the variable that will tell whether we have a Task match...</param>
        private void CheckTCBStructure(byte[] tcbStructure, int rowIxThatDidTheRequest, ITaskSearchable currentRow, long eventMemoryAddress, out bool isMatch, out long memoryAddressToATaskName, out int priority)
        {
            isMatch = false;
            memoryAddressToATaskName = 0;
            priority = 0;


            OS2_KA_Symbol_Offset eventPtr = AwarenessObject_Offsets_Tasks.Find(s => s.SymbolName.Equals(OSTCBEventPtr));
            if(eventPtr != null)
            {
                ///
                /// Get the offset...
                /// 
                uint offsetFromStructureBegin = eventPtr.Offset;

                ///
                /// Pointers take the size of a pointer in the OS...
                /// 
                int opSizeOffsetInBytes = eventPtr.IsPointer ? OSPtrSizeValue : eventPtr.SymbolSize;

                // A member that would run past the end of the structure is skipped, and the task
                // counts as no match.
                if (offsetFromStructureBegin + opSizeOffsetInBytes <= tcbStructure.Length)
                {
                    ///
                    /// Get the array of bytes with the size specified...
                    /// 
                    byte[] tcbEvent = new byte[opSizeOffsetInBytes];


                    ///
                    /// Copy the portion of the struct that we want to process...
                    /// 
                    System.Array.Copy(tcbStructure, offsetFromStructureBegin, tcbEvent, 0, opSizeOffsetInBytes);


                    long ptrToEventControlBlock = 0;
                    // Only 2- and 4-byte pointers are decoded; for any other size the pointer
                    // stays 0 and only matches an event address of 0, which SearchForTask never
                    // passes in.
                    if (OSPtrSizeValue == sizeof(UInt16))
                    {
                        ptrToEventControlBlock = BitConverter.ToUInt16(tcbEvent, 0);
                    }
                    else if (OSPtrSizeValue == sizeof(UInt32))
                    {
                        ptrToEventControlBlock = BitConverter.ToUInt32(tcbEvent, 0);
                    }


                    ///
                    /// Get the priority of this task...
                    /// 
                    priority = GetTCBPrio(tcbStructure);


                    ///
                    /// Check now if this particular OSTCBEventPtr points to the event that the user wants to see...
                    /// 
                    CheckIf_OSTCBEventPtr_IsRequested(ptrToEventControlBlock, tcbStructure, rowIxThatDidTheRequest, currentRow, eventMemoryAddress, out isMatch, out memoryAddressToATaskName);
                }

            }
        }

        /// <summary>
        /// Get the priority of this task...
        /// </summary>
        /// <param name="tcbStructure"> This is the received TCB symbol structure that we want to check. </param>
        /// <returns> This method returns the priority of the task that represents the TCB structure sent... </returns>
        private int GetTCBPrio(byte[] tcbStructure)
        {
            int prio = 0;


            OS2_KA_Symbol_Offset eventPtr = AwarenessObject_Offsets_Tasks.Find(s => s.SymbolName.Equals(OSTCBPrio));
            if (eventPtr != null)
            {
                ///
                /// Get the offset...
                /// 
                uint offsetFromStructureBegin = eventPtr.Offset;

                ///
                /// Pointers take the size of a pointer in the OS...
                /// 
                int opSizeOffsetInBytes = eventPtr.IsPointer ? OSPtrSizeValue : eventPtr.SymbolSize;

                ///
                /// Check the data type of the symbol...
                /// 
                string symbolType = eventPtr.SymbolType;

                if (offsetFromStructureBegin + opSizeOffsetInBytes <= tcbStructure.Length)
                {
                    ///
                    /// Get the array of bytes with the size specified...
                    /// 
                    byte[] tcbEvent = new byte[opSizeOffsetInBytes];


                    ///
                    /// Copy the portion of the struct that we want to process...
                    /// 
                    System.Array.Copy(tcbStructure, offsetFromStructureBegin, tcbEvent, 0, opSizeOffsetInBytes);


                    ///
                    /// Get the formatted version of the byte array...
                    /// 
                    if(!int.TryParse(Definitions.GetFormattedValue(symbolType, opSizeOffsetInBytes, tcbEvent, false).ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out prio))
                    {
                        prio = 0;
                    }
                }

            }


            return prio;
        }


        /// <summary>
        /// This method checks whether this current OSTCBEventPtr structure member matches the structure address memory location specified...
        /// </summary>
        /// <param name="currentEventPtrAddress"> This is the address of a Task that we have parsed from its structure ptr OSTCBEventPtr... </param>
        /// <param name="tcbStructure"> This parameter represents the entire TCB structure where we have found the address described on "currentEventPtrAddress"... </param>
        /// <param name="rowIxThatDidTheRequest"> This is the index of the observer that did the request of information to awareness widgets. 
        /// We use it here to asynchronously update a specific observer on page as required... </param>
        /// <param name="currentRow"> This is the control that we use to update the task waiting look up view... </param>
        /// <param name="eventMemoryAddressToLook"> The event memory address that the user want to look for that we need to check against...</param>
        /// <param name="isMatch"> This value tells whether we have a Task match...</param>
        /// <param name="memoryAddressToATaskName"> This value tell us what the memory address to OSTCBTaskName we are. </param>
        private void CheckIf_OSTCBEventPtr_IsRequested(long currentEventPtrAddress, byte[] tcbStructure, int rowIxThatDidTheRequest, ITaskSearchable currentRow, long eventMemoryAddressToLook, out bool isMatch, out long memoryAddressToATaskName)
        {
            ///
            /// Default initialization in case we don't get anything valid or true condition for this method...
            /// 
            isMatch = false;
            memoryAddressToATaskName = 0;


            // A task is waiting on the event when its OSTCBEventPtr equals the event's address.
            if(currentEventPtrAddress == eventMemoryAddressToLook)
            {
                ///
                /// If we go inside here it means we have a match, so we hold an entry for this row in the dictionary so that we can update the match in the properly view row...
                /// 
                SetTaskSearchableDictionary(currentRow, rowIxThatDidTheRequest);



                ///
                /// There is a match so go out in search for the OSTCBTaskName...
                /// 
                OS2_KA_Symbol_Offset taskName = AwarenessObject_Offsets_Tasks.Find(s => s.SymbolName.Equals(OSTCBTaskName));
                if (taskName != null)
                {
                    ///
                    /// Get the offset...
                    /// 
                    uint offsetFromStructureBegin = taskName.Offset;

                    ///
                    /// Pointers take the size of a pointer in the OS...
                    /// 
                    int opSizeOffsetInBytes = taskName.IsPointer ? OSPtrSizeValue : taskName.SymbolSize;


                    if (offsetFromStructureBegin + opSizeOffsetInBytes <= tcbStructure.Length)
                    {
                        byte[] tcbEvent = new byte[opSizeOffsetInBytes];


                        ///
                        /// Copy the portion of the struct that we want to process...
                        /// 
                        System.Array.Copy(tcbStructure, offsetFromStructureBegin, tcbEvent, 0, opSizeOffsetInBytes);




                        // Without the resolved name member there is no DataType to build the
                        // string read from, so the task is not counted as a match.
                        if (_symbolForName_Tasks != null)
                        {
                            // For pointer sizes other than 2 or 4 the task is not reported, even
                            // though its event pointer matched.
                            if (OSPtrSizeValue == sizeof(UInt16))
                            {
                                UInt16 memoryAddressToTaskName = BitConverter.ToUInt16(tcbEvent, 0);


                                isMatch = true;
                                memoryAddressToATaskName = memoryAddressToTaskName;
                            }
                            else if (OSPtrSizeValue == sizeof(UInt32))
                            {

                                UInt32 memoryAddressToTaskName = BitConverter.ToUInt32(tcbEvent, 0);


                                isMatch = true;
                                memoryAddressToATaskName = memoryAddressToTaskName;
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Check whether this update from target is the information that were expecting about the Event symbols...
        /// </summary>
        /// <param name="update"> Represents the value that we received from target. </param>
        /// <param name="index"> This is the row index inside the of RowsLockingForEvent...</param>
        private void CheckUpdate_Events(ControlUpdate update, int index)
        {
            foreach (string relatedSymbol in AwarenessObject_RelatedSymbols_Events)
            {
				OS2_KA_Symbol_Offset symbolFound = AwarenessObject_Offsets_Events.Find(s => s.SymbolName.Equals(relatedSymbol));
                if (symbolFound != null)
                {
                    uint offsetFromStructureBegin = symbolFound.Offset;

                    ///
                    /// Pointers take the size of a pointer in the OS...
                    /// 
                    int opSizeOffsetInBytes = symbolFound.IsPointer ? OSPtrSizeValue : symbolFound.SymbolSize;

                    // Offsets come from the table symbol's members, so a reply shorter than the
                    // structure skips those members.
                    if (offsetFromStructureBegin + opSizeOffsetInBytes <= update.Value.Length)
                    {

                        byte[] tcbEvent = new byte[opSizeOffsetInBytes];



                        ///
                        /// Copy the portion of the struct that we want to process...
                        /// 
                        System.Array.Copy(update.Value, offsetFromStructureBegin, tcbEvent, 0, opSizeOffsetInBytes);



                        ///
                        /// Assign the value for this symbol...
                        /// 
                        switch (relatedSymbol)
                        {
                            case OSEventName:
                                {
                                    {
                                        if (_symbolForName_Events != null)
                                        {
                                            // The name pointer is widened to long; for 2-byte
                                            // pointers, 0x1234 gives address 0x1234.
                                            if (OSPtrSizeValue == OSPtrSize2_ValueInBytes)
                                            {
                                                UInt16 memoryAddressToName = BitConverter.ToUInt16(tcbEvent, 0);
                                                this.AskForPointer(_symbolForName_Events, memoryAddressToName, index);
                                            }
                                            else if (OSPtrSizeValue == OSPtrSize4_ValueInBytes)
                                            {

                                                UInt32 memoryAddressToName = BitConverter.ToUInt32(tcbEvent, 0);
                                                this.AskForPointer(_symbolForName_Events, memoryAddressToName, index);
                                            }
                                        }
                                    }
                                }
                                break;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Check whether this update from target is the information that were expecting about the Queue symbols...
        /// </summary>
        /// <param name="update"> Represents the value that we received from target. </param>
        /// <param name="index"> This is the row index inside the of RowsLockingForAQueue...</param>
        private void CheckUpdate_Queues(ControlUpdate update, int index)
        {
            ///
            /// Get the row to look at in the list of rows in the view...
            /// 
            if (RowsLockingForAQueue.ContainsKey(index))
            {
                IMsgQueueSearchable currentRow = RowsLockingForAQueue[index];


                foreach (string relatedSymbol in AwarenessObject_RelatedSymbols_Queues)
                {
					OS2_KA_Symbol_Offset symbolFound = AwarenessObject_Offsets_Queues.Find(s => s.SymbolName.Equals(relatedSymbol));
                    if (symbolFound != null)
                    {
                        uint offsetFromStructureBegin = symbolFound.Offset;


                        ///
                        /// Pointers take the size of a pointer in the OS...
                        /// 
                        int opSizeOffsetInBytes = symbolFound.IsPointer ? OSPtrSizeValue : symbolFound.SymbolSize;

                        if (offsetFromStructureBegin + opSizeOffsetInBytes <= update.Value.Length)
                        {

                            byte[] osqMember = new byte[opSizeOffsetInBytes];



                            ///
                            /// Copy the portion of the struct that we want to process...
                            /// 
                            System.Array.Copy(update.Value, offsetFromStructureBegin, osqMember, 0, opSizeOffsetInBytes);



                            ///
                            /// Assign the value for this symbol...
                            /// 
                            switch (relatedSymbol)
                            {
                                case OSQEntries:
                                    {
                                        // Counters are decoded by their own width; a width other
                                        // than 2 or 4 leaves the row's value unchanged.
                                        switch(opSizeOffsetInBytes)
                                        {
                                            case 2:
                                                {
                                                    UInt16 val = BitConverter.ToUInt16(osqMember, 0);
                                                    currentRow.EntriesFormattedValue = val;
                                                }
                                                break;

                                            case 4:
                                                {
                                                    UInt32 val = BitConverter.ToUInt32(osqMember, 0);
                                                    currentRow.EntriesFormattedValue = val;
                                                }
                                                break;
                                        }
                                    }
                                    break;

                                case OSQSize:
                                {
                                    switch(opSizeOffsetInBytes)
                                    {
                                        case 2:
                                            {
                                                UInt16 val = BitConverter.ToUInt16(osqMember, 0);
                                                currentRow.SizeFormattedValue = val;
                                            }
                                            break;

                                        case 4:
                                            {
                                                UInt32 val = BitConverter.ToUInt32(osqMember, 0);
                                                currentRow.SizeFormattedValue = val;
                                            }
                                            break;
                                    }
                                }
                                    break;

                                case OSQOut:
                                {
                                    // OSQOut is a pointer and is shown as fixed-width hex by
                                    // pointer size, for example 0x00401A2C for 4 bytes.
                                    switch(OSPtrSizeValue)
                                    {
                                        case 2:
                                            {
                                                UInt16 val = BitConverter.ToUInt16(osqMember, 0);
                                                currentRow.NextMsgFormattedValue = "0x"+ val.ToString("X4");
                                            }
                                            break;

                                        case 4:
                                            {
                                                UInt32 val = BitConverter.ToUInt32(osqMember, 0);
                                                currentRow.NextMsgFormattedValue = "0x" + val.ToString("X8");
                                            }
                                            break;
                                    }
                                }
                                    break;
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// This method handles the Name string symbol from target for the Awareness - Events and Tasks views...
        /// </summary>
        /// <param name="update"> This is the actual value that we receive (ControlUpdate) object. </param>
        private void UpdateResolvedString(ControlUpdate update)
        {
            string path = update.Symbol.Path;
            if (path.Contains(Resolved_String))
            {
                string[] tokens = path.Split('-');

                // Three tokens means an event name and six a task name, matching AskForPointer and
                // AskForPointer_TaskName.
                if (tokens.Length == 3)
                {
                    string symbolPath = tokens[0];
                    int index = int.Parse(tokens[1]);

                    byte[] content = update.Value;
                    int sizeInBytes = update.Symbol.SizeInBytes;

                    // Only SizeInBytes bytes of the reply are turned into text.
                    string result = CommonTools.ByteToString(content, sizeInBytes);


                    if (symbolPath.Contains(OSEventName))
                    {
                        SetRequestedStringInView_Events(result, index);
                    }

                }
                else if (tokens.Length == 6)
                {
                    string symbolPath = tokens[0];
                    int index = int.Parse(tokens[1]);
                    int tasksCount = int.Parse(tokens[2]);
                    int taskIndex = int.Parse(tokens[3]);
                    int taskPrio = int.Parse(tokens[4]);

                    byte[] content = update.Value;
                    int sizeInBytes = update.Symbol.SizeInBytes;

                    string result = CommonTools.ByteToString(content, sizeInBytes);


                    if (symbolPath.Contains(OSTCBTaskName))
                    {
                        SetRequestedStringInView_Tasks(result, index, tasksCount, taskIndex, taskPrio);
                    }
                }
            }
        }


        /// <summary>
        /// Hold an entry for this row in the event dictionary to known newcomers...
        /// </summary>
        /// <param name="currentRow"> This is the current row being adjusted at any point in time in this dictionary... </param>
        /// <param name="index"> This is the index of the row that was adjusted... </param>
        private void SetEventSearchableDictionary(IEventSearchable currentRow, int index)
        {
            // The first row registered for an index is kept; later calls with the same index do
            // not replace it until Reset.
            if (!RowsLockingForAnEvent.ContainsKey(index))
            {
                RowsLockingForAnEvent.Add(index, currentRow);
            }
        }

        /// <summary>
        /// Hold an entry for this row in the queue dictionary to known newcomers...
        /// </summary>
        /// <param name="currentRow"> This is the current row being adjusted at any point in time in this dictionary... </param>
        /// <param name="index"> This is the index of the row that was adjusted... </param>
        private void SetQueueSearchableDictionary(IMsgQueueSearchable currentRow, int index)
        {
            if (!RowsLockingForAQueue.ContainsKey(index))
            {
                RowsLockingForAQueue.Add(index, currentRow);
            }
        }

        /// <summary>
        /// Hold an entry for this row in the task dictionary to known newcomers...
        /// </summary>
        /// <param name="currentRow"> This is the current row being adjusted at any point in time in this dictionary... </param>
        /// <param name="index"> This is the index of the row that was adjusted... </param>
        private void SetTaskSearchableDictionary(ITaskSearchable currentRow, int index)
        {
            if (!RowsLockingForATask.ContainsKey(index))
            {
                RowsLockingForATask.Add(index, currentRow);
            }
        }


        /// <summary>
        /// Search refer to the string for the Event and update the corresponding line in the list view...
        /// </summary>
        /// <param name="result"> This is the result from requesting from target the information for the OSEventName... </param>
        /// <param name="index"> This is the row inside the RowsLockingForAnEvent...</param>
        private void SetRequestedStringInView_Events(string result, int index)
        {
            ///
            /// An object named "?" is shown as an unnamed event...
            /// 
            if (result.Equals("?"))
            {
                result = "Unnamed Event";
            }



            ///
            /// Get the row to look at in the list of rows in the view...
            /// 
            if (RowsLockingForAnEvent.ContainsKey(index))
            {
                IEventSearchable currentRow = RowsLockingForAnEvent[index];

                ///
                /// Update the event waiting value in the view...
                /// 
                currentRow.WaitingOnValue = result;
            }
        }

        /// <summary>
        /// Search refer to the string for the Task and update the corresponding line in the list view...
        /// </summary>
        /// <param name="result"> This is the result from requesting from target the information for the OSTCBTaskName... </param>
        /// <param name="index"> This is the row inside the RowsLockingForATask...</param>
        /// <param name="tasksCount"> This  is the number of task currently in the list of tasks </param>
        /// <param name="indexThisUpdate"> This is the relative index of this update in the scope of the number of tasks sent... </param>
        /// <param name="taskPrio"> This is the priority of the task... </param>
        private void SetRequestedStringInView_Tasks(string result, int index, int tasksCount, int indexThisUpdate, int taskPrio)
        {
            if (result.Equals("?"))
            {
                result = "Unnamed Task";
            }



            ///
            /// Append priority to the result...
            /// 
            result = taskPrio + " - " + result;

            // Names are collected in a single shared builder, so replies for different rows that
            // overlap are mixed into one text, and the text is only complete when replies come
            // back in order.
            lastUpdatedForTasksValue.Append(result);


            // The text is pushed to the row only when the last match arrives, for example "5 -
            // TaskA\n7 - TaskB" for two matches.
            if (indexThisUpdate == (tasksCount - 1))
            {
                ///
                /// Get the row to look at in the list of rows in the view...
                /// 
                if (RowsLockingForATask.ContainsKey(index))
                {
                    ITaskSearchable currentRow = RowsLockingForATask[index];

                    ///
                    /// Update the event waiting value in the view...
                    /// 
                    currentRow.TaskWaitingValue = lastUpdatedForTasksValue.ToString();

                    // Clear it now...
                    lastUpdatedForTasksValue.Clear();
                }
            }
            else
            {
                // The separator goes after each name except the last, so the text ends without a
                // trailing newline.
                lastUpdatedForTasksValue.Append("\n");
            }
        }

        /// <summary>
        /// This method is used when no regular StringBuilder is needed...
        /// </summary>
        /// <param name="result"> Represents the value that we received from target and we need to update to view. </param>
        /// <param name="index"> This is the row inside the RowsLockingForATask...</param>
        private void SetRequestedStringInView_Tasks(string result, int index)
        {
            ///
            /// Get the row to look at in the list of rows in the view...
            /// 
            if (RowsLockingForATask.ContainsKey(index))
            {
                ITaskSearchable currentRow = RowsLockingForATask[index];

                ///
                /// Update the event waiting value in the view...
                /// 
                currentRow.TaskWaitingValue = result;
            }
        }



        #endregion
    }



    /// <summary>
    /// This is the match result for a Task search...
    /// </summary>
    internal sealed class TaskMatch
    {
        /// <summary>
        /// This allows us to construct our match result...
        /// </summary>
        /// <param name="memoryAddress"> We need the memory address for when we ask for the OSTCBName Task name... </param>
        /// <param name="priority"> This is the Task priority that we want to show after we parse... </param>
        internal TaskMatch(long memoryAddress, int priority)
        {
            MemoryAddress = memoryAddress;
            Priority = priority;
        }

        /// <summary>
        /// We need the memory address for when we ask for the OSTCBName Task name...
        /// </summary>
        internal long MemoryAddress { get; set; }

        /// <summary>
        /// This is the Task priority that we want to show after we parse...
        /// </summary>
        internal int Priority { get; set; }
    }
}
