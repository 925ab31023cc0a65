/*
 * Shows the kernel's software timers as a table by reading target memory through the symbol
 * dispatcher and handling every reply in Update. Start resolves the debug symbols and then sends
 * one-shot reads for the CPU frequency, three auxiliary counters, the timer count, the debug
 * structure size and the head pointer of the timer debug list. Update routes each reply by symbol
 * name and usually sends the next read, so this chain of replies is what keeps the screen
 * refreshing. The list is walked one element at a time: a pointer reply leads to a structure read,
 * its members fill the current row, its name pointer leads to a string read, and the name reply
 * moves on to the next row and element until a null pointer restarts from the head. Rows are
 * filled only after the count, structure size and head pointer have all been seen since the last
 * Start, and Stop clears that state so late replies are dropped.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Threading;
using Caltalix.Ucprobe.Common;
using Caltalix.Ucprobe.Common.Definitions;
using Caltalix.Ucprobe.Common.Settings.Application;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser;
using Caltalix.Ucprobe.Infrastructure.View.Screen;
using Caltalix.Ucprobe.Modules.Docking.Screens.Model.Common;
using Caltalix.Ucprobe.Modules.Docking.Screens.View.KernelAwarenessScreen.Timers;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using Definitions = Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using KernelAwarenessModel = Caltalix.Ucprobe.Modules.Docking.Screens.Model.KernelAwarenessScreen;
using KernelAwarenessModelViewScreen = Caltalix.Ucprobe.Modules.Docking.Screens.View.KernelAwarenessScreen;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.KernelAwarenessScreen.Timers
{
    /// <summary>
    /// Kernel awareness timers view model
    /// </summary>
    public sealed class TimersViewModel : Infrastructure.View.Diagram.CustomControl, IAwarenessScreenPart, INotifyPropertyChanged, Infrastructure.View.Diagram.Tools.Interfaces.IUpdate, IRunnableScreen, ITCPAwarenessScreenPart, IKernelAwarenessScreenPart
    {
        #region Private fields
        /// <summary>
        /// Shown in place of the missing-symbols list whenever the list head pointer symbol cannot
        /// be resolved, because without it no timer can be walked at all.
        /// </summary>
        private const string LinkedListPtrErrMessage = "In order to display OS variables in this screen, set the macro OS_CFG_TMR_EN to 1 in your os_cfg.h file and rebuild the ELF file.";


        /// <summary>
        /// Count passed with every read request; the head pointer request passes a literal 1, which
        /// is the same value.
        /// </summary>
        private const int SymbolSchedulingNumber = 1;
        private const string EventAggregatorRequesterId = "TimersViewModel";

        /// <summary>
        /// Timer count variable; its first reply after Start builds Rows, and every reply asks for
        /// it again so the count keeps being polled.
        /// </summary>
        private const string AwarenessCount_SymbolName = "OSTmrQty";
        /// <summary>
        /// Size of one debug timer structure; read once per Start and used as the byte length of
        /// each element read.
        /// </summary>
        private const string AwarenessStructureSize_SymbolName = "OSDbg_TmrSize";
        /// <summary>
        /// Head of the timer debug list; if it cannot be resolved, Start reports it and sends no
        /// reads.
        /// </summary>
        private const string AwarenessLinkedListPointer = "OSTmrDbgListPtr";

        /// <summary>
        /// Debug structure type; its members are looked up as this name followed by a dot and the
        /// member name.
        /// </summary>
        private const string AwarenessGenericStructure_SymbolName = "OSDbg_Tmr";
        /// <summary>
        /// Name given to the timer name string read, so SetUpdateForStructureMembers can tell that
        /// reply apart from the structure members.
        /// </summary>
        private const string ResolvedName_SymbolName = "ResolvedName";
        /// <summary>
        /// Number of bytes read at each timer's name pointer.
        /// </summary>
        private const int StringLengthDefaultNumChars = 32;
        /// <summary>
        /// Stored as the row's NameSize; it is not the length of the name read.
        /// </summary>
        private const int StringLengthDefaultNumBytes = 4;
        /// <summary>
        /// Name given to every element read, so Update can send those replies to UpdateReceivedTCB.
        /// </summary>
        private const string NextTCBRequestIdentifier = "NEXT_TMR";
        /// <summary>
        /// Divisor from Hz to MHz, e.g. 72,000,000 Hz gives 72 MHz.
        /// </summary>
        private const int MhzUnitConverter = 1000000;
        /// <summary>
        /// Frequency used until the frequency reply arrives, so the maximum timer task time is
        /// first shown as the raw count with one decimal.
        /// </summary>
        private const int DefaultCpuFrequency = 1;
        /// <summary>
        /// Preferred frequency symbol, given in Hz; GetCpuFreqSymbolName falls back to the next one
        /// when this one is not located.
        /// </summary>
        private const string CpuClockFreqInMhzSymbolName = "CPU_TS_TmrFreq_Hz";
        /// <summary>
        /// Fallback frequency symbol, already in MHz, so its value is used without division.
        /// </summary>
        private const string BspcpuClockFreqInMhzSymbolName = "BSP_CPU_ClkFreq_MHz";
        /// <summary>
        /// Address text of a symbol that was not located; compared against to decide whether a
        /// frequency symbol exists.
        /// </summary>
        private const string MemoryAddressZero = "N/A";

        
        
        
        /// <summary>
        /// Keys under which the structure members are registered in the linked list; the same
        /// strings are the cases in SetUpdateForStructureMembers.
        /// </summary>
        private const string NamePtr_SymbolName = "NamePtr";
        private const string Opt_SymbolName = "Opt";        
        private const string State_SymbolName = "State";
        private const string Remain_SymbolName = "Remain";
        private const string Dly_SymbolName = "Dly";
        private const string Period_SymbolName = "Period";
        private const string CallbackPtr_SymbolName = "CallbackPtr";
        private const string CallbackPtrArg_SymbolName = "CallbackPtrArg";        
        
        
        /// <summary>
        /// structure member for next ptr
        /// </summary>
        private const string DbgNextPtr_SymbolName = "DbgNextPtr";
            
        
        
        
        
        /// <summary>
        /// Used for auxiliary switch
        /// </summary>
        private const string AUX_Symbol_OSTmrTickCtr = "OSTmrTickCtr";
        /// <summary>
        /// Auxiliary counter shown divided by the CPU frequency rather than as a plain integer.
        /// </summary>
        private const string AUX_Symbol_OSTmrTaskTimeMax = "OSTmrTaskTimeMax";
        private const string AUX_Symbol_OSTmrListEntries = "OSTmrListEntries";


        /// <summary>
        /// Table rows; created in Init and cleared and refilled by AddRows, so the bound collection
        /// instance stays the same.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<KernelAwarenessModel.Common.TimerRow> rows;
        /// <summary>
        /// Holds the structure layout, its size and the address of the element being read; replaced
        /// at every Start and Stop, which drops the size learned before.
        /// </summary>
        private GenericTargetLinkedList _genericLinkedList;
        /// <summary>
        /// True only when the last Start found every required symbol; Reset does nothing otherwise.
        /// </summary>
        private bool isTasksReadyToStart;
        private List<string> _missingSymbols;
        /// <summary>
        /// Row being filled and its index; the index moves on only when a timer name reply arrives.
        /// </summary>
        private KernelAwarenessModel.Common.TimerRow currentRow;
        private int currentRowIx;
        /// <summary>
        /// Timer count from the last count reply, and whether the first count since Start has been
        /// taken.
        /// </summary>
        private int configuredRowsCount;
        private bool isRowsCountConfigured;
        /// <summary>
        /// Set when the count changes after rows were built; the rows are rebuilt when the walk
        /// reaches the end of the list.
        /// </summary>
        private bool semCountChanged;
        /// <summary>
        /// Each of these three flags is set by the first reply of its symbol after Start and
        /// cleared by InitStructureFlags; the walk runs only when all three are set.
        /// </summary>
        private bool AwarenessCount_SymbolName_Configured;
        private bool AwarenessStructureSize_SymbolName_Configured;
        private bool AwarenessLinkedListPointer_Configured;
        /// <summary>
        /// Frequency symbol chosen by GetCpuFreqSymbolName; Update compares each reply's name with
        /// it, and it starts empty so that comparison works before Start.
        /// </summary>
        private string assignedCpuFreqSymbolName;
        /// <summary>
        /// Whether the chosen frequency symbol was located; frequency replies are ignored when it
        /// is false.
        /// </summary>
        private bool cPuFrequencyInMhzAdded;
        private ProbeSymbol cPuFrequencySymbol;
        /// <summary>
        /// Frequency used to scale the maximum timer task time; zero shows the raw value instead.
        /// </summary>
        private float cpuFrequencyInMHz;
        /// <summary>
        /// Update ignores every reply while this is false.
        /// </summary>
        private bool is_Running;
        #endregion
        #region Init/Browse Symbols

        /// <summary>
        /// AwarenessView is not set yet at this point, so HideMessageError finds no view and
        /// changes nothing.
        /// </summary>
        public TimersViewModel()
        {
            RegisteredName = Infrastructure.Model.Definitions.NamingService.Register(this);
            UpdateWhenVisible = true;
            HideMessageError();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Auxiliary values bound by the view; the setters raise nothing, so Update calls
        /// OnPropertyChanged after setting each one.
        /// </summary>
        public string OSTmrTickCtr_Value { get; set; }

        public string OSTmrTaskTimeMax_Value { get; set; }

        public string OSTmrQty_Value { get; set; }

        public string OSTmrListEntries_Value { get; set; }

        public Definitions.KernelAwarenessPart KernelAwarenessPart
        {
            get { return Definitions.KernelAwarenessPart.TIMERS; }
        }


        public Definitions.TCP_IP_Awareness_Part TcpIpAwarenessPart
        {
            get { return Definitions.TCP_IP_Awareness_Part.IP_NBR; }
        }

        public UserControl AwarenessView { get; set; }

        public string AwarenessPartId
        {
            get { return RegisteredName; }
        }

        public bool IsEnabled { get; set; }

        public Infrastructure.View.Screen.IAwarenessScreen AwarenessModel { get; set; }

        /// <summary>
        /// Returns the collection created in Init; it is null before Init runs.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<KernelAwarenessModel.Common.TimerRow> Rows
        {
            get
            {
                return rows;
            }
        }

        /// <summary>
        /// Read only by VerifyPropertyName; when false, an invalid property name raises no
        /// exception.
        /// </summary>
        private bool ThrowOnInvalidPropertyName { get; set; }

        /// <summary>
        /// Kept so that Stop and Reset can rebuild the linked list and restart with the same
        /// settings.
        /// </summary>
        private CommunicationSettings Settings { get; set; }


        /// <summary>
        /// Kept only so that Reset can pass the same flag back to Start.
        /// </summary>
        private bool New_OS_Code { get; set; }

        public void ExecuteAutoFit()
        {
        }

        /// <summary>
        /// Must run before Start, because it creates the Rows collection that AddRows fills and the
        /// view that error messages are written to. The license flag only decides which view
        /// variant is built; the view model is wired to it the same way in both branches.
        /// </summary>
        public void Init()
        {
            KernelAwarenessModelViewScreen.Timers.TimersView timersview;
            
            if (!(LicenseDefinitions.LicenseObjects.OS_III_KA_FEATURES).HasFlag(LicenseDefinitions.OS_III_KA_Features.uC_OSIII_Timers))
            {
                 timersview = new KernelAwarenessModelViewScreen.Timers.TimersView(false);
                timersview.ViewModelReference = this;
                
            }
            else
            {
                 timersview = new KernelAwarenessModelViewScreen.Timers.TimersView(true);
                 timersview.ViewModelReference = this;
            }

            AwarenessView = timersview;
            
            // A new collection drops any rows from an earlier session; counters and the frequency
            // go back to their defaults.
            rows = new System.Collections.ObjectModel.ObservableCollection<KernelAwarenessModel.Common.TimerRow>();
            configuredRowsCount = 0;
            isRowsCountConfigured = false;
            assignedCpuFreqSymbolName = string.Empty;
            cpuFrequencyInMHz = DefaultCpuFrequency;
            is_Running = false;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public UserControl GetView()
        {
            return AwarenessView;
        }

        /// <summary>
        /// Not used (but required by the interface)
        /// </summary>
        /// <param name="command"></param>
        public void OnChangedFilepaths(SymbolBrowserGetChangedFilepathsCommandResponse command)
        {
        }

        #endregion

        #region Message management

        /// <summary>
        /// update
        /// </summary>        
        public override void Update(Infrastructure.Model.Common.ControlUpdate update)
        {
            // Called with each read reply. While running, replies are routed by symbol name, and
            // each branch returns after sending the follow-up read that keeps that value polled.
            if (is_Running)
            {
                // Formatted once for all branches; the count and size branches parse this text
                // with int.Parse, which throws on non-integer text.
                update.FormattedValue = Definitions.GetFormattedValue(update.Symbol.DataType, update.Symbol.SizeInBytes, update.Value, false);

                // A frequency reply skips the whole chain and goes to the else branch at the end.
                if (!assignedCpuFreqSymbolName.Equals(update.Symbol.Name))
                {
                    if (update.Symbol.Name.Equals(AwarenessCount_SymbolName))
                    {
                        AwarenessCount_SymbolName_Configured = true;

                        // First count since Start builds the rows, e.g. a count of 5 gives rows
                        // with ItemNum 0 to 4.
                        if (!isRowsCountConfigured)
                        {
                            isRowsCountConfigured = true;
                            configuredRowsCount = int.Parse(update.FormattedValue.ToString());
                            AddRows(configuredRowsCount);
                            semCountChanged = false;
                        }
                        else
                        {
                            // On later replies a changed count is noted; if the row count no
                            // longer matches, the screen restarts.
                            var newRowsCount = int.Parse(update.FormattedValue.ToString());
                            if (newRowsCount != configuredRowsCount)
                            {
                                configuredRowsCount = newRowsCount;
                                semCountChanged = true;
                            }

                            if (Rows.Count != newRowsCount)
                            {
                                // Reset stops and starts again, and Start asks for the count
                                // itself, so returning here avoids a second count poll.
                                Reset();
                                return;
                            }
                        }

                        this.OSTmrQty_Value = this.configuredRowsCount.ToString(CultureInfo.InvariantCulture);
                        OnPropertyChanged("OSTmrQty_Value");

                        // Asking again on each reply is what keeps the count refreshing.
                        AskForAwarenessFeatureCount();
                        return;
                    }

                    if (update.Symbol.Name.Equals(AwarenessStructureSize_SymbolName))
                    {
                        // Not asked for again, so the size stays fixed until the next Start.
                        _genericLinkedList.StructureSize = int.Parse(update.FormattedValue.ToString());
                        AwarenessStructureSize_SymbolName_Configured = true;
                        return;
                    }

                    if (update.Symbol.Name.Equals(AUX_Symbol_OSTmrTickCtr))
                    {
                        // Re-formatted as an unsigned integer before being shown.
                        object formattedValue = Definitions.GetFormattedValue(Definitions.Format.Unsigned_Integer, update.FormattedValue);
                        OSTmrTickCtr_Value = formattedValue.ToString();
                        OnPropertyChanged("OSTmrTickCtr_Value");
                        AskForAuxSymbols_OSTmrTickCtr();
                        return;
                    }

                    if (update.Symbol.Name.Equals(AUX_Symbol_OSTmrTaskTimeMax))
                    {
                        object formattedValue = Definitions.GetFormattedValue(Definitions.Format.Unsigned_Integer, update.FormattedValue);

                        if (this.cpuFrequencyInMHz != 0.0f)
                        {
                            uint maxCpuTime;

                            // If parsing fails, the previous text is kept but the change is still
                            // raised.
                            if (uint.TryParse(formattedValue.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out maxCpuTime))
                            {
                                // E.g. a raw value of 48000 with 48 MHz gives 1000, shown as
                                // 1,000.0 in an English culture.
                                object filteredValue = Convert.ToSingle(maxCpuTime) / this.cpuFrequencyInMHz;
                                OSTmrTaskTimeMax_Value = String.Format("{0:#,###,###,###0.0}", filteredValue);
                            }
                        }
                        else
                        {
                            OSTmrTaskTimeMax_Value = formattedValue.ToString();
                        }

                        OnPropertyChanged("OSTmrTaskTimeMax_Value");
                        AskForAuxSymbols_OSTmrTaskTimeMax();
                        return;
                    }

                    if (update.Symbol.Name.Equals(AUX_Symbol_OSTmrListEntries))
                    {
                        object formattedValue = Definitions.GetFormattedValue(Definitions.Format.Unsigned_Integer, update.FormattedValue);
                        OSTmrListEntries_Value = formattedValue.ToString();
                        OnPropertyChanged("OSTmrListEntries_Value");
                        AskForAuxSymbols_OSTmrListEntries();
                        return;
                    }


                    if (update.Symbol.Name.Equals(AwarenessLinkedListPointer))
                    {
                        AwarenessLinkedListPointer_Configured = true;
                        currentRowIx = 0;
                        // The first four reply bytes taken as a 32-bit address in the host's byte
                        // order.
                        _genericLinkedList.CurrentElementMemoryAddress = System.BitConverter.ToUInt32(update.Value, 0);
                        // Before the structure size is known the element would be read with size 0 and never
                        // come back, so the pointer is asked for again. Before this run's count, the pointer
                        // is a reply left over from the run before a Reset and is not repeated.
                        if (AwarenessCount_SymbolName_Configured && !AwarenessStructureSize_SymbolName_Configured)
                            AskForInitialPointer();
                        else
                            AskForNextTCBTask(_genericLinkedList.CurrentElementMemoryAddress, update.Symbol.Device_Id, update.Symbol.Processor_Id);
                        return;
                    }

                    // Element replies are dropped unless count, size and head pointer have all
                    // been seen since Start.
                    if (update.Symbol.Name.Equals(NextTCBRequestIdentifier))
                    {
                        if (IsReadyToProcessLinkedList())
                        {
                            UpdateReceivedTCB(update.Value, update.Symbol.Device_Id, update.Symbol.Processor_Id);
                        }
                    }
                    else
                    {
                        // Every other reply, including the timer name reply, goes to the row
                        // filler under the same gate.
                        if (IsReadyToProcessLinkedList())
                        {
                            SetUpdateForStructureMembers(update, update.Symbol.Device_Id, update.Symbol.Processor_Id);
                        }
                    }
                }
                else if (cPuFrequencyInMhzAdded)
                {
                    // The frequency is not asked for again, so it is read once per Start.
                    SetCpuFrequencyValue(update.FormattedValue);
                }
            }
        }

        /// <summary>
        /// Turns the frequency reply into MHz. Values from the Hz symbol are divided by 1,000,000;
        /// values from the MHz symbol are used as they are.
        /// </summary>
        private void SetCpuFrequencyValue(object value)
        {
            // Parsed with the current culture; on failure TryParse leaves the field at 0, which
            // the else branch replaces with 1.
            if (float.TryParse(value.ToString(), out cpuFrequencyInMHz))
            {
                if (this.assignedCpuFreqSymbolName.Equals(TimersViewModel.CpuClockFreqInMhzSymbolName))
                {
                    this.cpuFrequencyInMHz = this.cpuFrequencyInMHz / TimersViewModel.MhzUnitConverter;
                }
            }
            else
            {
                this.cpuFrequencyInMHz = 1.0f;
            }
        }

        public override string GetObjectPrefix()
        {
            return "TimersView";
        }
        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// 
        /// </summary>
        /// <param name="propertyName"></param>
        public void OnPropertyChanged(string propertyName)
        {
            // Copying the handler first means a handler removed between the check and the call
            // cannot cause a null call.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler == null) return;
            var e = new PropertyChangedEventArgs(propertyName);
            handler(this, e);
        }

        public void Delete()
        {
        }

        /// <summary>
        /// Restarts a running screen with the stored settings so rows and flags are rebuilt from
        /// fresh replies.
        /// </summary>
        public void Reset()
        {
            if (isTasksReadyToStart)
            {
                Stop();
                Start(Settings, New_OS_Code);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="settings"></param>
        /// <param name="newOS_NetCode"></param>
        public void Start(CommunicationSettings settings, bool newOS_NetCode)
        {
            // Order matters: flags are cleared and a new linked list is built before the symbol
            // lookups fill it, and the frequency symbol is chosen before any reads are sent.
            this.New_OS_Code = newOS_NetCode;
            InitStructureFlags();
            Settings = settings;
            _genericLinkedList = new GenericTargetLinkedList(Settings);
            _missingSymbols = new List<string>();
            CreateCommonSymbols();
            InitSymbolsInGenericStructure();
            
            // Only the head pointer and the debug structure can be missing; structure members that
            // are absent are simply not read.
            isTasksReadyToStart = !_missingSymbols.Any();
        
            if (isTasksReadyToStart)
            {                
                this.is_Running = true;
                HideMessageError();
                // The head pointer is asked for last, but the walk does not rely on reply order;
                // the three configured flags gate it.
                AskForFrequencySymbol();
                AskForAuxSymbols_OSTmrTickCtr();
                AskForAuxSymbols_OSTmrTaskTimeMax();
                AskForAuxSymbols_OSTmrListEntries();
                AskForAwarenessFeatureCount();
                AskForAwarenessStructureSize();
                AskForInitialPointer();
            }
            else
            {
                // Nothing is sent and is_Running stays false, so the screen shows only the error.
                ShowMessageErrorForMissingSymbols(_missingSymbols);
            }
        }

        /// <summary>
        /// Rows are kept; the first count reply after the next Start rebuilds them because
        /// isRowsCountConfigured is cleared here.
        /// </summary>
        public void Stop()
        {
            this.is_Running = false;
            this._genericLinkedList = new GenericTargetLinkedList(Settings);
            this.configuredRowsCount = 0;
            this.isRowsCountConfigured = false;
            this.semCountChanged = false;
            this.currentRowIx = 0;
            InitStructureFlags();
        }

        private void InitStructureFlags()
        {
            AwarenessCount_SymbolName_Configured = false;
            AwarenessStructureSize_SymbolName_Configured = false;
            AwarenessLinkedListPointer_Configured = false;
        }

        private bool IsReadyToProcessLinkedList()
        {
            return AwarenessCount_SymbolName_Configured && AwarenessStructureSize_SymbolName_Configured && AwarenessLinkedListPointer_Configured;
        }

        /// <summary>
        /// Registers the head pointer, the structure type and each member found in the symbol
        /// table; a missing head pointer or structure type is recorded as missing, and the other
        /// lookups are skipped.
        /// </summary>
        private void InitSymbolsInGenericStructure()
        {
            var startSymbol = AwarenessModel.GetSymbolInformation(AwarenessLinkedListPointer);
            if (startSymbol != null && startSymbol.IsValid)
            {
                _genericLinkedList.InitialPointerSymbolName = AwarenessLinkedListPointer;
                _genericLinkedList.InitialPointerSymbol = startSymbol;
                var generic = AwarenessModel.GetSymbolInformation(AwarenessGenericStructure_SymbolName);
                if (generic != null && generic.IsValid)
                {
                    _genericLinkedList.BaseSymbol = generic;
                    _genericLinkedList.BaseSymboName = AwarenessGenericStructure_SymbolName;
                    // Members are optional: one that is not found is not added and is never read
                    // or shown.
                    var member = AwarenessModel.GetSymbolInformation("OSDbg_Tmr.Opt");
                    if (member != null && member.IsValid)
                    {
                        _genericLinkedList.AddSymbol(member, Opt_SymbolName);
                    }
                    member = AwarenessModel.GetSymbolInformation("OSDbg_Tmr.State");
                    if (member != null && member.IsValid)
                    {
                        _genericLinkedList.AddSymbol(member, State_SymbolName);
                    }
                    member = AwarenessModel.GetSymbolInformation("OSDbg_Tmr.Remain");
                    if (member != null && member.IsValid)
                    {
                        _genericLinkedList.AddSymbol(member, Remain_SymbolName);
                    }
                    member = AwarenessModel.GetSymbolInformation("OSDbg_Tmr.NamePtr");
                    if (member != null && member.IsValid)
                    {
                        _genericLinkedList.AddSymbol(member, NamePtr_SymbolName);
                    }
                    member = AwarenessModel.GetSymbolInformation("OSDbg_Tmr.Dly");
                    if (member != null && member.IsValid)
                    {
                        _genericLinkedList.AddSymbol(member, Dly_SymbolName);
                    }
                    member = AwarenessModel.GetSymbolInformation("OSDbg_Tmr.Period");
                    if (member != null && member.IsValid)
                    {
                        _genericLinkedList.AddSymbol(member, Period_SymbolName);
                    }
                    member = AwarenessModel.GetSymbolInformation("OSDbg_Tmr.CallbackPtr");
                    if (member != null && member.IsValid)
                    {
                        _genericLinkedList.AddSymbol(member, CallbackPtr_SymbolName);
                    }
                    member = AwarenessModel.GetSymbolInformation("OSDbg_Tmr.CallbackPtrArg");
                    if (member != null && member.IsValid)
                    {
                        _genericLinkedList.AddSymbol(member, CallbackPtrArg_SymbolName);
                    }
                    member = AwarenessModel.GetSymbolInformation("OSDbg_Tmr.DbgNextPtr");
                    if (member != null && member.IsValid)
                    {
                        // Marks this member as the link to the next element, besides adding it
                        // like the others.
                        _genericLinkedList.SymbolContainingNextElement = DbgNextPtr_SymbolName;
                        _genericLinkedList.AddSymbol(member, DbgNextPtr_SymbolName);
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
        /// Replaces the row contents with count empty rows numbered from 0 and points currentRow at
        /// the first one.
        /// </summary>
        private void AddRows(int count)
        {
            rows.Clear();
            for (var i = 0; i < count; i++)
            {
                rows.Add(new KernelAwarenessModel.Common.TimerRow { ItemNum = i });
            }

            // A count of 0 leaves no rows and currentRow null.
            currentRow = rows.Any() ? rows.First() : null;
            OnPropertyChanged("Rows");
        }

        /// <summary>
        /// Looks up the chosen frequency symbol and records whether it was located, judged by its
        /// address text.
        /// </summary>
        private void CreateCommonSymbols()
        {
            string cpuFreqSymboleName = GetCpuFreqSymbolName();
            cPuFrequencySymbol = AwarenessModel.GetSymbolInformation(cpuFreqSymboleName);
            if (!cPuFrequencySymbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                cPuFrequencyInMhzAdded = true;
            }
            else
            {
                cPuFrequencyInMhzAdded = false;
            }
        }

        /// <summary>
        /// Uses the Hz symbol when it has an address, otherwise the MHz symbol, and records the
        /// choice so Update can recognise frequency replies.
        /// </summary>
        private string GetCpuFreqSymbolName()
        {
            string cpuFreqSymboleName = CpuClockFreqInMhzSymbolName;
            var symbol = AwarenessModel.GetSymbolInformation(CpuClockFreqInMhzSymbolName);

            if (symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                cpuFreqSymboleName = BspcpuClockFreqInMhzSymbolName;
            }

            this.assignedCpuFreqSymbolName = cpuFreqSymboleName;

            return cpuFreqSymboleName;
        }

        #endregion

        #region Ask For things

        /// <summary>
        /// Re-reading the head pointer is how every pass over the list begins.
        /// </summary>
        private void AskForInitialPointer()
        {
            SendSymbolsToDataSupervisor(_genericLinkedList.InitialPointerSymbol, 1, TargetTaskType.TaskType.ReadWithCounter);
        }

        /// <summary>
        /// Reads the element at memoryAddress, which comes from the head pointer reply or from the
        /// previous element's DbgNextPtr member.
        /// </summary>
        private void AskForNextTCBTask(uint memoryAddress, CCES_Device_Id deviceId, CCES_Processor_Id processorId)
        {
            // detect we are at the end of the list
            if (memoryAddress == 0)
            {
                // A count change seen during the pass is applied here, between passes, so rows are
                // not rebuilt while being filled.
                if (semCountChanged)
                {
                    AddRows(configuredRowsCount);
                    semCountChanged = false;
                }
                currentRowIx = 0;
                AskForInitialPointer();
                return;
            }
            // The address is sent as hex text, e.g. 0x20001000 becomes "20001000", and the read
            // length is the structure size from the target.
            var nextTCB = new ProbeSymbol(SymbolsDefinitions.SymbolType.AUTOMATIC)
            {
                MemoryAddressInHex = memoryAddress.ToString("X"),
                DataType = "os_tmr",
                SizeInBytes = _genericLinkedList.StructureSize,
                Name = NextTCBRequestIdentifier,
                IsStruct = true,
                IsArray = false,
                IsPointer = false,
                Processor_Id = processorId,
                Device_Id = deviceId,
                SelectedInterface = _genericLinkedList.BaseSymbol.SelectedInterface,
            };

            if (nextTCB.StructureMembers == null)
            {
                nextTCB.StructureMembers = new List<ProbeSymbol>();
            }
            // Members are rebuilt for every element so that their addresses follow this element.
            nextTCB.StructureMembers.Clear();
            foreach (var member in _genericLinkedList.Symbols)
            {
                var aux = member.OriginalSymbol;
                // Each member sits at the element address plus its offset, e.g. 0x20001000 plus 8
                // gives 0x20001008.
                aux.MemoryAddress = nextTCB.MemoryAddress + (uint)member.OffSet;
                aux.Processor_Id = processorId;
                aux.Device_Id = deviceId;
                aux.SelectedInterface = _genericLinkedList.BaseSymbol.SelectedInterface;
                nextTCB.StructureMembers.Add(aux);
            }

            SendSymbolsToDataSupervisor(nextTCB, SymbolSchedulingNumber, TargetTaskType.TaskType.ReadWithCounter);
        }

        /// <summary>
        /// Splits the element bytes into member values and sends each member to its handler.
        /// </summary>
        private void UpdateReceivedTCB(byte[] structure, CCES_Device_Id deviceId, CCES_Processor_Id processorId)
        {
            _genericLinkedList.CurrentStructureElement = structure;
            foreach (var member in _genericLinkedList.GetStructureValues())
            {
                var update = new ControlUpdate
                {
                    Symbol = member.OriginalSymbol,
                    Value = member.Value,
                    FormattedValue = Definitions.GetFormattedValue(member.OriginalSymbol.DataType, member.OriginalSymbol.SizeInBytes, member.Value, false)
                };
                if (member.Name.Equals(DbgNextPtr_SymbolName))
                {
                    // Stored before the name reply arrives, because that reply uses this address
                    // to ask for the next element.
                    _genericLinkedList.CurrentElementMemoryAddress = System.BitConverter.ToUInt32(member.Value, 0);
                }
                else if (member.Name.Equals(NamePtr_SymbolName))
                {
                    // The name pointer is not shown; the string it points to is read instead.
                    AskForName(update, deviceId, processorId);
                }
                else
                {
                    SetUpdateForStructureMembers(update, deviceId, processorId);
                }
            }            
        }

        /// <summary>
        /// Reads 32 bytes at the address held in the name pointer, with the pointer member's data
        /// type, under the ResolvedName name.
        /// </summary>
        private void AskForName(ControlUpdate update, CCES_Device_Id deviceId, CCES_Processor_Id processorId)
        {
            var address = BitConverter.ToUInt32(update.Value, 0);
            var namePtrSymbol = AwarenessModel.GetSymbolInformation("OSDbg_Tmr.NamePtr");
            var nameSymbol = new ProbeSymbol(SymbolsDefinitions.SymbolType.AUTOMATIC)
            {
                MemoryAddressInHex = address.ToString("X", CultureInfo.InvariantCulture),
                SizeInBytes = StringLengthDefaultNumChars,
                DataType = namePtrSymbol.DataType,
                Name = ResolvedName_SymbolName,
                Processor_Id = processorId,
                Device_Id = deviceId,
                SelectedInterface = update.Symbol.SelectedInterface,
            };
            SendSymbolsToDataSupervisor(nameSymbol, SymbolSchedulingNumber, TargetTaskType.TaskType.ReadWithCounter);
        }

        /// <summary>
        /// Writes one member value into the row at currentRowIx, keeping its size and type with it
        /// so the row can format the bytes.
        /// </summary>
        private void SetUpdateForStructureMembers(ControlUpdate update, CCES_Device_Id deviceId, CCES_Processor_Id processorId)
        {
            if (Rows.Count > currentRowIx)
            {
                currentRow = Rows[currentRowIx];
                switch (update.Symbol.Name)
                {
                    // The name reply completes the row, so the index moves on and the next element
                    // is asked for.
                    case ResolvedName_SymbolName:
                        currentRow.NameSize = StringLengthDefaultNumBytes;
                        currentRow.NameType = update.Symbol.DataType;
                        currentRow.Name = update.Value;
                        currentRowIx++;
                        AskForNextTCBTask(_genericLinkedList.CurrentElementMemoryAddress, deviceId, processorId);
                        break;
                    case Opt_SymbolName:
                        currentRow.TimerModeSize = update.Symbol.SizeInBytes;
                        currentRow.TimerModeType = update.Symbol.DataType;
                        currentRow.TimerMode = update.Value;
                        break;
                    case State_SymbolName:
                        currentRow.StateSize = update.Symbol.SizeInBytes;
                        currentRow.StateType = update.Symbol.DataType;
                        currentRow.State = update.Value;
                        break;
                    case Remain_SymbolName:
                        currentRow.RemainSize = update.Symbol.SizeInBytes;
                        currentRow.RemainType = update.Symbol.DataType;
                        currentRow.Remain = update.Value;
                        break;
                    case Dly_SymbolName:
                        currentRow.DlySize = update.Symbol.SizeInBytes;
                        currentRow.DlyType = update.Symbol.DataType;
                        currentRow.Dly = update.Value;
                        break;
                    case Period_SymbolName:
                        currentRow.PeriodSize = update.Symbol.SizeInBytes;
                        currentRow.PeriodType = update.Symbol.DataType;
                        currentRow.Period = update.Value;
                        break;
                    case CallbackPtr_SymbolName:
                        currentRow.CallbackPtrSize = update.Symbol.SizeInBytes;
                        currentRow.CallbackPtrType = update.Symbol.DataType;
                        currentRow.CallbackPtr = update.Value;
                        break;
                    case CallbackPtrArg_SymbolName:
                        currentRow.CallbackPtrArgSize = update.Symbol.SizeInBytes;
                        currentRow.CallbackPtrArgType = update.Symbol.DataType;
                        currentRow.CallbackPtrArg = update.Value;
                        break;
                }
            }
            else
            {
                // An index past the last row drops the update and starts again at the first row.
                currentRowIx = 0;
            }
        }


        /// <summary>
        /// Each of these requests sends one read; Update asks for the counters and the count again
        /// after each reply, so they keep polling.
        /// </summary>
        private void AskForFrequencySymbol()
        {
            SendSymbolsToDataSupervisor(cPuFrequencySymbol, SymbolSchedulingNumber, TargetTaskType.TaskType.ReadWithCounter);
        }

        private void AskForAuxSymbols_OSTmrTickCtr()
        {
            ProbeSymbol symbol = AwarenessModel.GetSymbolInformation(AUX_Symbol_OSTmrTickCtr);
            SendSymbolsToDataSupervisor(symbol, SymbolSchedulingNumber, TargetTaskType.TaskType.ReadWithCounter);
        }

        private void AskForAuxSymbols_OSTmrTaskTimeMax()
        {
            ProbeSymbol symbol = AwarenessModel.GetSymbolInformation(AUX_Symbol_OSTmrTaskTimeMax);
            SendSymbolsToDataSupervisor(symbol, SymbolSchedulingNumber, TargetTaskType.TaskType.ReadWithCounter);
        }

        private void AskForAuxSymbols_OSTmrListEntries()
        {
            ProbeSymbol symbol = AwarenessModel.GetSymbolInformation(AUX_Symbol_OSTmrListEntries);
            SendSymbolsToDataSupervisor(symbol, SymbolSchedulingNumber, TargetTaskType.TaskType.ReadWithCounter);
        }

        private void AskForAwarenessFeatureCount()
        {
            ProbeSymbol symbol = AwarenessModel.GetSymbolInformation(AwarenessCount_SymbolName);
            SendSymbolsToDataSupervisor(symbol, SymbolSchedulingNumber, TargetTaskType.TaskType.ReadWithCounter);
        }

        private void AskForAwarenessStructureSize()
        {
            var symbol = AwarenessModel.GetSymbolInformation(AwarenessStructureSize_SymbolName);
            SendSymbolsToDataSupervisor(symbol, SymbolSchedulingNumber, TargetTaskType.TaskType.ReadWithCounter);
        }

        /// <summary>
        /// All reads from this screen go out under the screen id followed by "_Timers", with this
        /// object named as the receiver of the replies.
        /// </summary>
        private void SendSymbolsToDataSupervisor(ProbeSymbol assignedSymbol, int count, TargetTaskType.TaskType task)
        {
            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(
                assignedSymbol,
                this,
                AwarenessModel.ScreenId + "_Timers",
                task,
                count,
                null,
                false,
                false,
                true);
        }

        /// <summary>
        /// The Conditional attribute removes calls in non-DEBUG builds; it checks that a name is a
        /// property of this object.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        [System.Diagnostics.DebuggerStepThrough]
        private void VerifyPropertyName(string propertyName)
        {
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                var msg = "Invalid property name: " + propertyName;

                if (ThrowOnInvalidPropertyName)
                    throw new System.Exception(msg);
            }
        }

        /// <summary>
        /// A grid height of 0 hides the error area; ShowMessageError opens it again.
        /// </summary>
        private void HideMessageError()
        {
            var view = AwarenessView as TimersView;
            if (view != null)
                view.grdError.Height = 0;
        }

        /// <summary>
        /// Builds the error text from the missing names. If the head pointer is among them, the
        /// whole text becomes LinkedListPtrErrMessage and no names are listed.
        /// </summary>
        private void ShowMessageErrorForMissingSymbols(List<string> _missingSymbols)
        {
            string firstMessage = "uC/Probe was unable to find the following required symbols : ";
            string secondMsg = string.Empty;
            foreach (var symbol in _missingSymbols)
            {
                if (symbol.Equals(AwarenessLinkedListPointer))
                {
                    firstMessage = LinkedListPtrErrMessage;
                    secondMsg = string.Empty;
                    break;
                }

                // E.g. a missing OSDbg_Tmr adds " - OSDbg_Tmr - " after the first message.
                secondMsg = secondMsg + " - " + symbol + " - ";
            }

            firstMessage += secondMsg;

            ShowMessageError(firstMessage);
        }

        /// <summary>
        /// Writes the text and sets the error area to 50 high; does nothing if no TimersView is
        /// set.
        /// </summary>
        private void ShowMessageError(string message)
        {
            var view = AwarenessView as TimersView;
            if (view != null)
            {
                view.grdError.Height = 50;
                view.txtErrorMessage.Text = message;
            }
        }

        #endregion
    }
}
