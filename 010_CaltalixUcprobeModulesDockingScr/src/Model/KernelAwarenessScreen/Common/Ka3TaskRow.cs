/*
 * Holds one task's raw readings from target memory as byte arrays and turns them, on demand, into
 * the numbers and labels that a task table binds to. Each byte array comes with a Type string and
 * a Size, and all three are passed to Definitions.GetFormattedValue. The result is then parsed:
 * times are divided by CPUFrequencyInMHZ, CPU usage is scaled according to the OS debug version,
 * and state and pend-object codes are mapped to fixed labels. The byte-array setters store new
 * bytes and raise PropertyChanged under the derived *FormattedValue names, so a bound view
 * re-reads a getter that recomputes from the current Type, Size and bytes. Some getters have side
 * effects: reading CPU usage or stack usage sets a color property, and reading the stack base
 * pointer can set Referred_Var_Name through the GetSymbolInformation_Command lookup.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.Resources;
using Caltalix.Ucprobe.Infrastructure.Resources.Language;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using Caltalix.Ucprobe.Symbols.Common.Definition;

#endregion

namespace Caltalix.Ucprobe.Modules.Docking.Screens.Model.KernelAwarenessScreen.Common
{
    /// <summary>
    /// Represents a row in kernel awareness page panel 3 - "Tasks".
    /// </summary>
    [CLSCompliant(false)]
    public class Ka3TaskRow : ViewModelBase
    {
        /// <summary>
        /// Lookup used by Search_ReferredVar_Name to map an eight-digit hexadecimal address string
        /// to a symbol. While it is null, the stack base pointer still formats, but no
        /// Referred_Var_Name is produced.
        /// </summary>
        public Definitions.GetSymbolInformationDelegate GetSymbolInformation_Command { get; set; }

        /// <summary>
        /// Matched case-insensitively as a substring of NameFormattedValue. A match switches CPU
        /// usage coloring to the idle-task thresholds below, where a low share is colored red
        /// instead of green.
        /// </summary>
        private const string IdleTaskName = "Idle Task";

        /// <summary>
        /// Applied to raw CPU usage counts unless Definitions.OSDbg_VersionNumber is a non-zero
        /// value below 30201. Multiplying by 0.01 turns a raw count into a percentage with two
        /// decimals.
        /// </summary>
        private const double VersionMultiplier = 0.01;

        /// <summary>
        /// Level of CPU used by the task to start alerts, 10%
        /// </summary>
        private const int
            TenPercent = 10;

        /// <summary>
        /// Level of CPU used by the task to start alerts, 30%
        /// </summary>
        private const int
            ThirtyPercent = 30;

        /// <summary>
        /// Divisor for every time column: interrupt disable, scheduler lock, queue pend and
        /// semaphore signal times. While it is 0 those getters skip the division and return 0.
        /// Example: a raw 4800 with 48 here gives 100.
        /// </summary>
        public double CPUFrequencyInMHZ { get; set; }

        /// <summary>
        /// Raw byte images of the task's fields as assigned by the caller. Each one is interpreted
        /// only together with its matching Type and Size properties, at the moment its formatted
        /// getter runs.
        /// </summary>
        private byte[] cpuUsage;

        private byte[] ctxSwitchCounter;

        private byte[] interruptibleDisableTime;

        private int itemNum;

        private byte[] name;

        private byte[] pendingOn;

        private byte[] pendingOnObject;

        private byte[] priority;

        private byte[] queueEntries;

        private byte[] queueMaxEntries;

        private byte[] queueMessageMaxPendTime;

        private byte[] queueMessagePendTime;

        private byte[] queueSize;

        private byte[] schedulerLockTime;

        private byte[] semaphoreCounter;

        private byte[] semaphoreMaxSignalTime;

        private byte[] semaphoreSignalTime;

        private byte[] stackFree;

        private byte[] stackSize;

        private byte[] stackUsed;

        private byte[] state;

        private byte[] ticksRemaining;

        /// <summary>
        /// Written only as a side effect of reading CpuUsageFormattedValue and
        /// StackUsageFormattedValue; the byte setters never assign them directly.
        /// </summary>
        private Color colorStackUsage, colorCpuUsage;

        private string _currentElementMemoryAddress;

        /// <summary>
        /// Raises PropertyChanged on every assignment, even when the new string equals the stored
        /// one.
        /// </summary>
        public string CurrentElementMemoryAddress
        {
            get { return _currentElementMemoryAddress; }
            set
            {
                _currentElementMemoryAddress = value;
                OnPropertyChanged("CurrentElementMemoryAddress");
            }
        }

        /// <summary>
        /// Plain auto property: assigning it raises no PropertyChanged, so a bound view does not
        /// refresh on its own when this value changes.
        /// </summary>
        public string OSTCBCurPtr_Value { get; set; }

        public BitmapSource Column_OSTCBCurPtr_Image
        {
            get
            {
                // Resolved through ResourceLocator on every read. The property has no setter and
                // raises no notification, so the image is fixed for the row's lifetime.
                return ResourceLocator.GetBitmapSource(Infrastructure.Resources.Language.Infrastructure.GreenArrow);
            }
        }

        /// <summary>
        /// Starts as Hidden because of this initializer; the DefaultValue attribute on the property
        /// is metadata only and does not set the field.
        /// </summary>
        private Visibility _columnOstcbCurPtrVisibility = Visibility.Hidden;

        [DefaultValue(Visibility.Hidden)]
        public Visibility Column_OSTCBCurPtr_Visibility 
        { 
            get
            {
                return _columnOstcbCurPtrVisibility;
            }
            set
            {
                // Notifies only on an actual change, so assigning the same visibility again causes
                // no re-binding.
                if (_columnOstcbCurPtrVisibility != value)
                {
                    _columnOstcbCurPtrVisibility = value;
                    OnPropertyChanged("Column_OSTCBCurPtr_Visibility");
                }
            }
        }

        private byte[] cpuUsageMax;

        /// <summary>
        /// This field and _showWarningStatisticsMessage have no initializer, so both start as
        /// default(Visibility), which is Visible, whatever the DefaultValue attributes on their
        /// properties say.
        /// </summary>
        private Visibility _statisticsCheckingVisibility;

        [DefaultValue(Visibility.Hidden)]
        public Visibility ShowWarningStatisticsMessage
        {
            get
            {
                return _showWarningStatisticsMessage;
            }
            set
            {
                // Same change check as the other visibility setters; repeated equal assignments
                // are silent.
                if (_showWarningStatisticsMessage != value)
                {
                    _showWarningStatisticsMessage = value;
                    OnPropertyChanged("ShowWarningStatisticsMessage");
                }
            }
        }

        [DefaultValue(Visibility.Hidden)]
        public Visibility StatisticsCheckingVisibility
        {
            get
            {
                return _statisticsCheckingVisibility;
            }
            set
            {
                if (_statisticsCheckingVisibility != value)
                {
                    _statisticsCheckingVisibility = value;
                    OnPropertyChanged("StatisticsCheckingVisibility");
                }
            }
        }

        private Visibility _showWarningStatisticsMessage;
        
        /// <summary>
        /// Plain integer row number kept without byte conversion; its formatted counterpart returns
        /// it unchanged.
        /// </summary>
        public int ItemNum
        {
            get
            {
                return itemNum;
            }
            set
            {
                if (itemNum != value)
                {
                    itemNum = value;
                    // Notifies ItemNumFormattedValue, the name that views bind to, rather than
                    // ItemNum itself.
                    OnPropertyChanged("ItemNumFormattedValue");
                }
            }
        }

        public byte[] Name
        {
            get
            {
                return name;
            }
            set
            {
                // The first assignment always stores and notifies, even when the value is null.
                // Afterwards only content changes notify, compared byte by byte with
                // SequenceEqual. Once a non-null array is stored, assigning null throws
                // ArgumentNullException from SequenceEqual, so callers pass arrays only.
                if (name == null)
                {
                    name = value;
                    OnPropertyChanged("NameFormattedValue");
                }
                else
                {
                    if (!name.SequenceEqual(value))
                    {
                        name = value;
                        OnPropertyChanged("NameFormattedValue");
                    }
                }
            }
        }

        public string NameType { get; set; }

        /// <summary>
        /// Passed with Name to CommonTools.ByteToString when the name text is built.
        /// </summary>
        public int NameSize { get; set; }

        public byte[] Priority
        {
            get
            {
                return priority;
            }
            set
            {
                // Same first-assignment and SequenceEqual rule as Name. A change refreshes
                // PriorityFormattedValue, which re-parses the bytes through PriorityType and
                // PrioritySize.
                if (priority == null)
                {
                    priority = value;
                    OnPropertyChanged("PriorityFormattedValue");
                }
                else
                {
                    if (!priority.SequenceEqual(value))
                    {
                        priority = value;
                        OnPropertyChanged("PriorityFormattedValue");
                    }
                }
            }
        }

        /// <summary>
        /// PriorityType and PrioritySize are read whenever the formatted value is computed, not
        /// when Priority is assigned. If they are set after the bytes, the first refresh uses the
        /// old type and size; the same holds for every Type and Size pair in this class.
        /// </summary>
        public string PriorityType { get; set; }

        public int PrioritySize { get; set; }

        public byte[] State
        {
            get
            {
                return state;
            }
            set
            {
                // A change refreshes StateFormattedValue, which parses the bytes and maps the
                // number to a label through GetTaskStateMessage.
                if (state == null)
                {
                    state = value;
                    OnPropertyChanged("StateFormattedValue");
                }
                else
                {
                    if (!state.SequenceEqual(value))
                    {
                        state = value;
                        OnPropertyChanged("StateFormattedValue");
                    }
                }
            }
        }

        public string StateType { get; set; }

        public int StateSize { get; set; }

        public byte[] PendingOnObject
        {
            get
            {
                return pendingOnObject;
            }
            set
            {
                // A change refreshes PendingOnObjectFormattedValue, which maps the parsed code to
                // an object-kind label through GetPendingOnObjectMessage.
                if (pendingOnObject == null)
                {
                    pendingOnObject = value;
                    OnPropertyChanged("PendingOnObjectFormattedValue");
                }
                else
                {
                    if (!pendingOnObject.SequenceEqual(value))
                    {
                        pendingOnObject = value;
                        OnPropertyChanged("PendingOnObjectFormattedValue");
                    }
                }
            }
        }

        public string PendingOnObjectType { get; set; }

        public int PendingOnObjectSize { get; set; }

        public byte[] PendingOn
        {
            get
            {
                return pendingOn;
            }
            set
            {
                // Kept as text bytes: a change refreshes PendingOnFormattedValue, which converts
                // them with CommonTools.ByteToString and PendingOnSize instead of parsing a
                // number.
                if (pendingOn == null)
                {
                    pendingOn = value;
                    OnPropertyChanged("PendingOnFormattedValue");
                }
                else
                {
                    if (!pendingOn.SequenceEqual(value))
                    {
                        pendingOn = value;
                        OnPropertyChanged("PendingOnFormattedValue");
                    }
                }
            }
        }

        public string PendingOnType { get; set; }

        public int PendingOnSize { get; set; }

        public byte[] TicksRemaining
        {
            get
            {
                return ticksRemaining;
            }
            set
            {
                // A change refreshes TicksRemainingFormattedValue, which parses digits only and
                // shows 0 when parsing fails.
                if (ticksRemaining == null)
                {
                    ticksRemaining = value;
                    OnPropertyChanged("TicksRemainingFormattedValue");
                }
                else
                {
                    if (!ticksRemaining.SequenceEqual(value))
                    {
                        ticksRemaining = value;
                        OnPropertyChanged("TicksRemainingFormattedValue");
                    }
                }
            }
        }

        public string TicksRemainingType { get; set; }

        public int TicksRemainingSize { get; set; }

        public byte[] CpuUsage
        {
            get
            {
                return cpuUsage;
            }
            set
            {
                // Both branches store and notify, so every assignment, even of identical bytes,
                // refreshes CpuUsageFormattedValue and with it the ColorCpuUsage side effect.
                if (cpuUsage == null)
                {
                    cpuUsage = value;
                    OnPropertyChanged("CpuUsageFormattedValue");
                }
                else
                {
                    cpuUsage = value;
                    OnPropertyChanged("CpuUsageFormattedValue");
                }
            }
        }

        /// <summary>
        /// Declared apart from CpuUsageMax, but read only by GetCpuUsageMaxFormattedValue together
        /// with the CpuUsageMax bytes.
        /// </summary>
        public string CpuUsageMaxType { get; set; }

        public int CpuUsageMaxSize { get; set; }

        public byte[] CpuUsageMax
        {
            get
            {
                return cpuUsageMax;
            }
            set
            {
                if (cpuUsageMax == null)
                {
                    cpuUsageMax = value;
                    OnPropertyChanged("CpuUsageMaxFormattedValue");
                }
                else
                {
                    if (!cpuUsageMax.SequenceEqual(value))
                    {
                        cpuUsageMax = value;
                        OnPropertyChanged("CpuUsageMaxFormattedValue");
                    }
                }
            }
        }

        /// <summary>
        /// Read by GetCpuUsageFormattedValue each time CPU usage is formatted.
        /// </summary>
        public string CpuUsageType { get; set; }

        public int CpuUsageSize { get; set; }

        public byte[] CtxSwitchCounter
        {
            get
            {
                return ctxSwitchCounter;
            }
            set
            {
                // A change refreshes CtxSwitchCounterFormattedValue; values that do not parse as a
                // non-negative int show 0.
                if (ctxSwitchCounter == null)
                {
                    ctxSwitchCounter = value;
                    OnPropertyChanged("CtxSwitchCounterFormattedValue");
                }
                else
                {
                    if (!ctxSwitchCounter.SequenceEqual(value))
                    {
                        ctxSwitchCounter = value;
                        OnPropertyChanged("CtxSwitchCounterFormattedValue");
                    }
                }
            }
        }

        public string CtxSwitchCounterType { get; set; }

        public int CtxSwitchCounterSize { get; set; }

        public byte[] InterruptibleDisableTime
        {
            get
            {
                return interruptibleDisableTime;
            }
            set
            {
                // Formatted through InterruptDisableTimeType and InterruptDisableTimeSize, whose
                // names differ from this property's. A change refreshes the time value, which
                // depends on CPUFrequencyInMHZ.
                if (interruptibleDisableTime == null)
                {
                    interruptibleDisableTime = value;
                    OnPropertyChanged("InterruptibleDisableTimeFormattedValue");
                }
                else
                {
                    if (!interruptibleDisableTime.SequenceEqual(value))
                    {
                        interruptibleDisableTime = value;
                        OnPropertyChanged("InterruptibleDisableTimeFormattedValue");
                    }
                }
            }
        }

        public string InterruptDisableTimeType { get; set; }

        public int InterruptDisableTimeSize { get; set; }

        public byte[] SchedulerLockTime
        {
            get
            {
                return schedulerLockTime;
            }
            set
            {
                // A change refreshes SchedulerLockTimeFormattedValue, which divides the parsed
                // count by CPUFrequencyInMHZ.
                if (schedulerLockTime == null)
                {
                    schedulerLockTime = value;
                    OnPropertyChanged("SchedulerLockTimeFormattedValue");
                }
                else
                {
                    if (!schedulerLockTime.SequenceEqual(value))
                    {
                        schedulerLockTime = value;
                        OnPropertyChanged("SchedulerLockTimeFormattedValue");
                    }
                }
            }
        }

        public string SchedulerLockTimeType { get; set; }

        public int SchedulerLockTimeSize { get; set; }

        public byte[] StackUsed
        {
            get
            {
                return stackUsed;
            }
            set
            {
                // Compared by reference, not by content: any new array instance notifies even with
                // identical bytes, and assigning null after a value does not throw here. Both
                // formatted names are raised because the stack percentage is derived from these
                // bytes.
                if (stackUsed != value)
                {
                    stackUsed = value;
                    OnPropertyChanged("StackUsedFormattedValue");
                    OnPropertyChanged("StackUsageFormattedValue");
                }
            }
        }

        public string StackUsedType { get; set; }

        public int StackUsedSize { get; set; }

        public byte[] StackFree
        {
            get
            {
                return stackFree;
            }
            set
            {
                // Besides its own column, a change raises StackUsageFormattedValue, so the stack
                // percentage and ColorStackUsage are re-read whenever the free count changes.
                if (stackFree == null)
                {
                    stackFree = value;
                    OnPropertyChanged("StackFreeFormattedValue");
                    OnPropertyChanged("StackUsageFormattedValue");
                }
                else
                {
                    if (!stackFree.SequenceEqual(value))
                    {
                        stackFree = value;
                        OnPropertyChanged("StackFreeFormattedValue");
                        OnPropertyChanged("StackUsageFormattedValue");
                    }
                }
            }
        }

        public string StackFreeType { get; set; }

        public int StackFreeSize { get; set; }

        public byte[] StackSize
        {
            get
            {
                return stackSize;
            }
            set
            {
                // A change raises only StackSizeFormattedValue; the stack percentage is recomputed
                // on the next StackUsed or StackFree notification.
                if (stackSize == null)
                {
                    stackSize = value;
                    OnPropertyChanged("StackSizeFormattedValue");
                }
                else
                {
                    if (!stackSize.SequenceEqual(value))
                    {
                        stackSize = value;
                        OnPropertyChanged("StackSizeFormattedValue");
                    }
                }
            }
        }

        public string StackSizeType { get; set; }

        public int StackSizeSize { get; set; }

        /// <summary>
        /// The setters here and on StkPtrSize and StkPtrType are internal, so only code in the same
        /// assembly supplies the pointers' type and width.
        /// </summary>
        public int StkBasePtrSize { get; internal set; }

        public string StkBasePtrType { get; internal set; }

        private byte[] _stkBasePtr;

        /// <summary>
        /// Task Stack base address.
        /// </summary>
        public byte[] StkBasePtr
        {
            get
            {
                return this._stkBasePtr;
            }
            set
            {
                // A change refreshes StkBasePtr_FormattedValue. That getter also runs the symbol
                // lookup, so Referred_Var_Name can change on each read.
                if (this._stkBasePtr == null)
                {
                    this._stkBasePtr = value;
                    this.OnPropertyChanged("StkBasePtr_FormattedValue");
                }
                else
                {
                    if (!this._stkBasePtr.SequenceEqual(value))
                    {
                        this._stkBasePtr = value;
                        this.OnPropertyChanged("StkBasePtr_FormattedValue");
                    }
                }
            }
        }

        private string _referred_Var_Name;

        public string Referred_Var_Name
        {
            get { return _referred_Var_Name; }
            set
            {
                // Null or empty values are ignored rather than stored, so once a name is set it
                // cannot be cleared here. Get_StkBasePtr_FormattedValue relies on this: the empty
                // string it assigns leaves a name found by Search_ReferredVar_Name in place.
                if (!string.IsNullOrEmpty(value) && !value.Equals(_referred_Var_Name))
                {
                    _referred_Var_Name = value;
                    OnPropertyChanged("Referred_Var_Name");
                }
            }
        }

        public int StkPtrSize { get; internal set; }

        public string StkPtrType { get; internal set; }

        private byte[] _stkPtr;

        /// <summary>
        /// Task stack pointer.
        /// </summary>
        public byte[] StkPtr
        {
            get
            {
                return this._stkPtr;
            }
            set
            {
                // Same SequenceEqual rule as StkBasePtr. Its formatted value only renders the
                // address and triggers no symbol lookup.
                if (this._stkPtr == null)
                {
                    this._stkPtr = value;
                    this.OnPropertyChanged("StkPtr_FormattedValue");
                }
                else
                {
                    if (!this._stkPtr.SequenceEqual(value))
                    {
                        this._stkPtr = value;
                        this.OnPropertyChanged("StkPtr_FormattedValue");
                    }
                }
            }
        }

        public byte[] QueueEntries
        {
            get
            {
                return queueEntries;
            }
            set
            {
                // A change refreshes QueueEntriesFormattedValue; a failed digit-only parse shows
                // 0.
                if (queueEntries == null)
                {
                    queueEntries = value;
                    OnPropertyChanged("QueueEntriesFormattedValue");
                }
                else
                {
                    if (!queueEntries.SequenceEqual(value))
                    {
                        queueEntries = value;
                        OnPropertyChanged("QueueEntriesFormattedValue");
                    }
                }
            }
        }

        public string QueueEntriesType { get; set; }

        public int QueueEntriesSize { get; set; }

        public byte[] QueueMaxEntries
        {
            get
            {
                return queueMaxEntries;
            }
            set
            {
                // A change refreshes QueueMaxEntriesFormattedValue, parsed the same digit-only way
                // as the current entry count.
                if (queueMaxEntries == null)
                {
                    queueMaxEntries = value;
                    OnPropertyChanged("QueueMaxEntriesFormattedValue");
                }
                else
                {
                    if (!queueMaxEntries.SequenceEqual(value))
                    {
                        queueMaxEntries = value;
                        OnPropertyChanged("QueueMaxEntriesFormattedValue");
                    }
                }
            }
        }

        public string QueueMaxEntriesType { get; set; }

        public int QueueMaxEntriesSize { get; set; }

        public byte[] QueueSize
        {
            get
            {
                return queueSize;
            }
            set
            {
                // A change refreshes QueueSizeFormattedValue; a failed digit-only parse shows 0.
                if (queueSize == null)
                {
                    queueSize = value;
                    OnPropertyChanged("QueueSizeFormattedValue");
                }
                else
                {
                    if (!queueSize.SequenceEqual(value))
                    {
                        queueSize = value;
                        OnPropertyChanged("QueueSizeFormattedValue");
                    }
                }
            }
        }

        public string QueueSizeType { get; set; }

        public int QueueSizeSize { get; set; }

        public byte[] QueueMessagePendTime
        {
            get
            {
                return queueMessagePendTime;
            }
            set
            {
                // A change refreshes QueueMessagePendTimeFormattedValue, a count divided by
                // CPUFrequencyInMHZ.
                if (queueMessagePendTime == null)
                {
                    queueMessagePendTime = value;
                    OnPropertyChanged("QueueMessagePendTimeFormattedValue");
                }
                else
                {
                    if (!queueMessagePendTime.SequenceEqual(value))
                    {
                        queueMessagePendTime = value;
                        OnPropertyChanged("QueueMessagePendTimeFormattedValue");
                    }
                }
            }
        }

        public string QueueMessagePendTimeType { get; set; }

        public int QueueMessagePendTimeSize { get; set; }

        public byte[] QueueMessageMaxPendTime
        {
            get
            {
                return queueMessageMaxPendTime;
            }
            set
            {
                // A change refreshes QueueMessageMaxPendTimeFormattedValue, converted by the same
                // frequency division as the current pend time.
                if (queueMessageMaxPendTime == null)
                {
                    queueMessageMaxPendTime = value;
                    OnPropertyChanged("QueueMessageMaxPendTimeFormattedValue");
                }
                else
                {
                    if (!queueMessageMaxPendTime.SequenceEqual(value))
                    {
                        queueMessageMaxPendTime = value;
                        OnPropertyChanged("QueueMessageMaxPendTimeFormattedValue");
                    }
                }
            }
        }

        public string QueueMessageMaxPendTimeType { get; set; }

        public int QueueMessageMaxPendTimeSize { get; set; }

        public byte[] SemaphoreCounter
        {
            get
            {
                return semaphoreCounter;
            }
            set
            {
                // A change refreshes SemaphoreCounterFormattedValue; a failed digit-only parse
                // shows 0.
                if (semaphoreCounter == null)
                {
                    semaphoreCounter = value;
                    OnPropertyChanged("SemaphoreCounterFormattedValue");
                }
                else
                {
                    if (!semaphoreCounter.SequenceEqual(value))
                    {
                        semaphoreCounter = value;
                        OnPropertyChanged("SemaphoreCounterFormattedValue");
                    }
                }
            }
        }

        public string SemaphoreCounterType { get; set; }

        public int SemaphoreCounterSize { get; set; }

        public byte[] SemaphoreSignalTime
        {
            get
            {
                return semaphoreSignalTime;
            }
            set
            {
                // A change refreshes SemaphoreSignalTimeFormattedValue, a count divided by
                // CPUFrequencyInMHZ.
                if (semaphoreSignalTime == null)
                {
                    semaphoreSignalTime = value;
                    OnPropertyChanged("SemaphoreSignalTimeFormattedValue");
                }
                else
                {
                    if (!semaphoreSignalTime.SequenceEqual(value))
                    {
                        semaphoreSignalTime = value;
                        OnPropertyChanged("SemaphoreSignalTimeFormattedValue");
                    }
                }
            }
        }

        public string SemaphoreSignalTimeType { get; set; }

        public int SemaphoreSignalTimeSize { get; set; }

        public byte[] SemaphoreMaxSignalTime
        {
            get
            {
                return semaphoreMaxSignalTime;
            }
            set
            {
                // A change refreshes SemaphoreMaxSignalTimeFormattedValue, converted like the
                // current signal time.
                if (semaphoreMaxSignalTime == null)
                {
                    semaphoreMaxSignalTime = value;
                    OnPropertyChanged("SemaphoreMaxSignalTimeFormattedValue");
                }
                else
                {
                    if (!semaphoreMaxSignalTime.SequenceEqual(value))
                    {
                        semaphoreMaxSignalTime = value;
                        OnPropertyChanged("SemaphoreMaxSignalTimeFormattedValue");
                    }
                }
            }
        }

        public string SemaphoreMaxSignalTimeType { get; set; }

        public int SemaphoreMaxSignalTimeSize { get; set; }

        public int ItemNumFormattedValue
        {
            get
            {
                return GetItemNumFormattedValue();
            }
        }

        public string NameFormattedValue
        {
            get
            {
                // Empty while Name is null. This value also drives the idle-task test in
                // GetCpuUsageFormattedValue, so a row without a name is colored with the
                // normal-task thresholds.
                return Name != null ? GetNameFormattedValue() : string.Empty;
            }
        }

        public int PriorityFormattedValue
        {
            get
            {
                // Null bytes give 0, the same value a failed parse gives, so the view cannot tell
                // the two apart; the other numeric getters below follow the same rule.
                return Priority != null ? GetPriorityFormattedValue() : 0;
            }
        }

        public string StateFormattedValue
        {
            get
            {
                return State != null ? GetStateFormattedValue() : string.Empty;
            }
        }

        public string PendingOnObjectFormattedValue
        {
            get
            {
                return PendingOnObject != null ? GetPendingOnObjectFormattedValue() : string.Empty;
            }
        }

        public string PendingOnFormattedValue
        {
            get
            {
                return PendingOn != null ? GetPendingOnFormattedValue() : string.Empty;
            }
        }

        public int TicksRemainingFormattedValue
        {
            get
            {
                return TicksRemaining != null ? GetTicksRemainingFormattedValue() : 0;
            }
        }

        public double CpuUsageFormattedValue
        {
            get
            {
                // Reading this getter recolors ColorCpuUsage as a side effect. Null bytes return 0
                // without touching the color.
                return CpuUsage != null ? GetCpuUsageFormattedValue() : 0;
            }
        }

        public double CpuUsageMaxFormattedValue
        {
            get
            {
                // No color side effect; values come straight from the version-scaled conversion,
                // with no clamping.
                return CpuUsageMax != null ? GetCpuUsageMaxFormattedValue() : 0;
            }
        }

        public int CtxSwitchCounterFormattedValue
        {
            get
            {
                return CtxSwitchCounter != null ? GetCtxSwitchCounterFormattedValue() : 0;
            }
        }

        public double InterruptibleDisableTimeFormattedValue
        {
            get
            {
                // Null bytes, a zero frequency and a failed parse all give 0.
                return InterruptibleDisableTime != null ? GetInterruptibleDisableTimeFormattedValue() : 0;
            }
        }

        public double SchedulerLockTimeFormattedValue
        {
            get
            {
                return SchedulerLockTime != null ? GetSchedulerLockTimeFormattedValue() : 0;
            }
        }

        public int StackUsedFormattedValue
        {
            get
            {
                return StackUsed != null ? GetStackUsedFormattedValue() : 0;
            }
        }

        public int StackFreeFormattedValue
        {
            get
            {
                return StackFree != null ? GetStackFreeFormattedValue() : 0;
            }
        }

        public int StackSizeFormattedValue
        {
            get
            {
                return StackSize != null ? GetStackSizeFormattedValue() : 0;
            }
        }

        public double StackUsageFormattedValue
        {
            get
            {
                // Both StackUsed and StackSize must be non-null; otherwise the result is 0 and
                // ColorStackUsage keeps whatever color it had.
                return StackUsed != null && StackSize != null ? GetStackUsageFormattedValue() : 0;
            }
        }

        public string StkBasePtr_FormattedValue
        {
            get
            {
                // Reading this getter can update Referred_Var_Name through the symbol lookup; null
                // bytes skip it and give an empty string.
                return StkBasePtr != null ? Get_StkBasePtr_FormattedValue() : string.Empty;
            }
        }

        public string StkPtr_FormattedValue
        {
            get
            {
                // Empty while StkPtr is null or when its value does not parse as a non-negative
                // int.
                return StkPtr != null ? Get_StkPtr_FormattedValue() : string.Empty;
            }
        }

        public int QueueEntriesFormattedValue
        {
            get
            {
                return QueueEntries != null ? GetQueueEntriesFormattedValue() : 0;
            }
        }

        public int QueueMaxEntriesFormattedValue
        {
            get
            {
                return QueueMaxEntries != null ? GetQueueMaxEntriesFormattedValue() : 0;
            }
        }

        public int QueueSizeFormattedValue
        {
            get
            {
                return QueueSize != null ? GetQueueSizeFormattedValue() : 0;
            }
        }

        public double QueueMessagePendTimeFormattedValue
        {
            get
            {
                return QueueMessagePendTime != null ? GetQueueMessagePendTimeFormattedValue() : 0;
            }
        }

        public double QueueMessageMaxPendTimeFormattedValue
        {
            get
            {
                return QueueMessageMaxPendTime != null ? GetQueueMessageMaxPendTimeFormattedValue() : 0;
            }
        }

        public int SemaphoreCounterFormattedValue
        {
            get
            {
                return SemaphoreCounter != null ? GetSemaphoreCounterFormattedValue() : 0;
            }
        }

        public double SemaphoreSignalTimeFormattedValue
        {
            get
            {
                return SemaphoreSignalTime != null ? GetSemaphoreSignalTimeFormattedValue() : 0;
            }
        }

        public double SemaphoreMaxSignalTimeFormattedValue
        {
            get
            {
                return SemaphoreMaxSignalTime != null ? GetSemaphoreMaxSignalTimeFormattedValue() : 0;
            }
        }

        public Color ColorStackUsage
        {
            set
            {
                colorStackUsage = value;
                // Raises PropertyChanged on every assignment, so each recomputation of CPU or
                // stack usage re-notifies the color even when it is the same.
                OnPropertyChanged("ColorStackUsage");
            }
            get
            {
                return colorStackUsage;
            }
        }

        public Color ColorCpuUsage
        {
            set
            {
                colorCpuUsage = value;
                OnPropertyChanged("ColorCpuUsage");
            }
            get
            {
                return colorCpuUsage;
            }
        }

        public bool IsInterruptDisableTime_Max { get; set; }

        public bool IsSchedulerLockTime_Max { get; set; }

        private int GetItemNumFormattedValue()
        {
            return ItemNum;
        }

        private string GetNameFormattedValue()
        {
            // Uses NameSize rather than the array length to bound the text conversion.
            return CommonTools.ByteToString(Name, NameSize);
        }

        private int GetPriorityFormattedValue()
        {
            var priorityValue = 0;
            // NumberStyles.None accepts digits only: a sign, surrounding spaces or group
            // separators make the parse fail and the priority 0. Example: "-1" gives 0, "12" gives
            // 12, and anything above 2147483647 also gives 0.
            if (!int.TryParse(Definitions.GetFormattedValue(PriorityType, PrioritySize, Priority).ToString(), NumberStyles.None,
                CultureInfo.InvariantCulture, out priorityValue))
            {
                priorityValue = 0 ;
            }

            return priorityValue;
        }

        private string GetStateFormattedValue()
        {
            var formattedValue = string.Empty;
            var stateParameters = 0;
            // Parsed with the default integer style and the current culture, unlike the digit-only
            // parses elsewhere, so a leading sign is accepted. A failed parse leaves the label
            // empty.
            if (int.TryParse(Definitions.GetFormattedValue(StateType, StateSize, State).ToString(), out stateParameters))
            {
                formattedValue = GetTaskStateMessage(stateParameters);
            }

            return formattedValue;
        }

        private string GetTaskStateMessage(int stateParameters)
        {
            var message = string.Empty;
            // Only codes 0 to 7 have labels. For example, 6 gives "Pending + Suspended", while a
            // negative code or one of 8 or more gives an empty string, the same as a failed parse.
            switch (stateParameters)
            {
                case 0: // OS_STAT_RDY
                    message = "Ready";
                    break;
                case 1: // OS_STAT_TMR
                    message = "Delayed";
                    break;
                case 2: // OS_STAT_PEND_ANY
                    message = "Pending";
                    break;
                case 3: // OS_STAT_PEND_ANY + OS_STAT_PEND_TO
                    message = "Pending + Timeout";
                    break;
                case 4: // OS_STAT_SUSPENDED
                    message = "Suspended";
                    break;
                case 5: // OS_STAT_SUSPENDED + OS_STAT_TMR
                    message = "Delayed + Suspended";
                    break;
                case 6: // OS_STAT_SUSPENDED + OS_STAT_PEND_ANY
                    message = "Pending + Suspended";
                    break;
                case 7: // OS_STAT_SUSPENDED + OS_STAT_PEND_ANY + OS_STAT_TMR
                    message = "Pending + Delayed + Suspended";
                    break;
            }
            return message;
        }

        private string GetPendingOnObjectFormattedValue()
        {
            var formattedValue = string.Empty;
            var pendingOnObjectParameters = 0;
            // Default integer parse, as for State; a failed parse yields an empty label.
            if (int.TryParse(Definitions.GetFormattedValue(PendingOnObjectType, PendingOnObjectSize, PendingOnObject).ToString(),
                out pendingOnObjectParameters))
            {
                formattedValue = GetPendingOnObjectMessage(pendingOnObjectParameters);
            }
            return formattedValue;
        }

        private string GetPendingOnObjectMessage(int value)
        {
            var message = string.Empty;
            // Code 0 maps to an empty label, so a task pending on nothing shows a blank cell, as
            // do codes outside 0 to 7. Example: 6 shows "Semaphore".
            switch (value)
            {
                case 0:
                    message = ""; // OS_TASK_PEND_ON_NOTHING
                    break;
                case 1:
                    message = "Event Flag Group"; // OS_TASK_PEND_ON_FLAG
                    break;
                case 2:
                    message = "Task Message Queue"; // OS_TASK_PEND_ON_TASK_Q
                    break;
                case 3:
                    message = "Multiple Objects"; // OS_TASK_PEND_ON_TASK_Q + OS_TASK_PEND_ON_FLAG
                    break;
                case 4:
                    message = "Mutex"; // OS_TASK_PEND_ON_MUTEX
                    break;
                case 5:
                    message = "Message Queue"; // OS_TASK_PEND_ON_Q  
                    break;
                case 6:
                    message = "Semaphore"; // OS_TASK_PEND_ON_SEM
                    break;
                case 7:
                    message = "Task Semaphore"; // OS_TASK_PEND_ON_TASK_SEM
                    break;
            }
            return message;
        }

        private string GetPendingOnFormattedValue()
        {
            // Returns text, not a number: the bytes are converted with ByteToString, bounded by
            // PendingOnSize.
            return CommonTools.ByteToString(PendingOn, PendingOnSize);
        }

        private int GetTicksRemainingFormattedValue()
        {
            var ticksRemainingValue = 0;
            // Digit-only parse as for priority: negative or non-numeric text gives 0 ticks.
            if (!int.TryParse(Definitions.GetFormattedValue(TicksRemainingType, TicksRemainingSize, TicksRemaining).ToString(),
                NumberStyles.None, CultureInfo.InvariantCulture, out ticksRemainingValue))
            {
                ticksRemainingValue = 0;
            }
            return ticksRemainingValue;
        }

        private double GetCpuUsageFormattedValue()
        {
            var value = Definitions.GetFormattedValue(CpuUsageType, CpuUsageSize, CpuUsage);

            int cpuUsageValue;
            double result = 0;
            // A failed parse returns 0 and leaves ColorCpuUsage unchanged, since all coloring
            // happens inside this branch.
            if (int.TryParse(value.ToString(), out cpuUsageValue))
            {
                result = cpuUsageValue * VersionMultiplier;

                // A version reading of 0 is treated as unknown and keeps the scaling by
                // VersionMultiplier. Only a known version below 30201 keeps the raw whole percent.
                // With the multiply, a raw 4250 gives 42.5.
                if (Definitions.OSDbg_VersionNumber != 0 && Definitions.OSDbg_VersionNumber < 30201)
                {
                    result = cpuUsageValue;
                }

                // ToLower on both sides makes the match case-insensitive, and Contains matches
                // anywhere in the name. Idle-task colors run the other way: below 10 red, 10 to
                // under 30 yellow, 30 or more green. Example: 8.5 is red, 25 is yellow.
                if (NameFormattedValue.ToLower().Contains(IdleTaskName.ToLower()))
                {
                    if (result < TenPercent)
                    {
                        ColorCpuUsage = Definitions.RedSolidColor;
                    }
                    else if (result >= TenPercent && result < ThirtyPercent)
                    {
                        ColorCpuUsage = Definitions.YellowSolidColor;
                    }
                    else
                    {
                        ColorCpuUsage = Definitions.GreenSolidColor;
                    }
                }
                else
                {
                    // Tasks other than the idle task: under 70 green, 90 or more red, 70 to under
                    // 90 yellow. Example: 75.3 is yellow and 90 is red.
                    if (result < 70)
                    {
                        ColorCpuUsage = Definitions.GreenSolidColor;
                    }
                    else if (result >= 90)
                    {
                        ColorCpuUsage = Definitions.RedSolidColor;
                    }
                    else
                    {
                        ColorCpuUsage = Definitions.YellowSolidColor;
                    }
                }

                // Fixed CPU usage bigger than 100%
                if (result < 0 || result > 100)
                {
                    // The coloring above runs first, so an out-of-range value such as 150 has
                    // already set red before it is returned as -1. The view receives -1 for any
                    // value outside 0 to 100.
                    result = -1;
                }
            }

            return result;
        }

        private double GetCpuUsageMaxFormattedValue()
        {
            var value = Definitions.GetFormattedValue(CpuUsageMaxType, CpuUsageMaxSize, CpuUsageMax);

            int cpuUsageMaxValue;
            double result = 0;
            // Same version rule as CpuUsage, but with no coloring and no -1 clamp, so a scaled
            // value above 100 passes through as is.
            if (int.TryParse(value.ToString(), out cpuUsageMaxValue))
            {
                result = cpuUsageMaxValue * VersionMultiplier;

                if (Definitions.OSDbg_VersionNumber != 0 && Definitions.OSDbg_VersionNumber < 30201)
                {
                    result = cpuUsageMaxValue;
                }
            }

            return result;
        }

        private int GetCtxSwitchCounterFormattedValue()
        {
            var ctxSwitchValue = 0;
            // Digit-only parse; a count too large for int or containing a sign shows 0.
            if (!int.TryParse(Definitions.GetFormattedValue(CtxSwitchCounterType, CtxSwitchCounterSize, CtxSwitchCounter).ToString(),
                NumberStyles.None, CultureInfo.InvariantCulture, out ctxSwitchValue))
            {
                ctxSwitchValue = 0;
            }
            return ctxSwitchValue;
        }

        private double GetInterruptibleDisableTimeFormattedValue()
        {
            var value = Definitions.GetFormattedValue(InterruptDisableTimeType, InterruptDisableTimeSize, InterruptibleDisableTime);
            double result = 0;
            int timeValue;
            // The frequency is checked first, so an unset frequency returns 0; dividing an int by
            // a double 0 would otherwise give infinity rather than throw.
            if (CPUFrequencyInMHZ != 0 && int.TryParse(value.ToString(), out timeValue))
            {
                // An int divided by a double gives a fractional result, e.g. 100 at 48 MHz gives
                // about 2.083.
                result = timeValue / CPUFrequencyInMHZ;
            }

            return result;
        }

        private double GetSchedulerLockTimeFormattedValue()
        {
            var value = Definitions.GetFormattedValue(SchedulerLockTimeType, SchedulerLockTimeSize, SchedulerLockTime);
            double result = 0;
            int timeValue;
            // Same zero-frequency guard and division as the interrupt disable time; a raw 240 at
            // 120 MHz gives 2.
            if (CPUFrequencyInMHZ != 0 && int.TryParse(value.ToString(), out timeValue))
            {
                result = timeValue / CPUFrequencyInMHZ;
            }

            return result;
        }

        private int GetStackUsedFormattedValue()
        {
            var stackUsedValue = 0;
            // Digit-only parse of the used byte count; failure gives 0.
            if (!int.TryParse(Definitions.GetFormattedValue(StackUsedType, StackUsedSize, StackUsed).ToString(), NumberStyles.None,
                CultureInfo.InvariantCulture, out stackUsedValue))
            {
                stackUsedValue = 0;
            }

            return stackUsedValue;
        }

        private double GetStackUsageFormattedValue()
        {
            double stackUsage = 0;
            // Both values are parsed with double.TryParse, so signed or fractional text is
            // accepted here, while the separate StackUsed and StackSize columns use digit-only int
            // parsing.
            var usedStackValue = Definitions.GetFormattedValue(StackUsedType, StackUsedSize, StackUsed);
            var stackSizeValue = Definitions.GetFormattedValue(StackSizeType, StackSizeSize, StackSize);
            double usedStack;
            double stackSize;
            // A zero StackSize or a failed parse of either value leaves the ratio at 0, which then
            // shows as 0% in green.
            if (double.TryParse(usedStackValue.ToString(), out usedStack) && double.TryParse(stackSizeValue.ToString(), out stackSize) &&
                stackSize != 0)
            {
                stackUsage = usedStack/stackSize;
            }

            // The ratio becomes a percentage before coloring. Example: 768 used of 1024 gives
            // 0.75, then 75, which is yellow.
            stackUsage *= 100;
            if (stackUsage < 70)
            {
                ColorStackUsage = Definitions.GreenSolidColor;
            }
            else if (stackUsage >= 90)
            {
                ColorStackUsage = Definitions.RedSolidColor;
            }
            else
            {
                ColorStackUsage = Definitions.YellowSolidColor;
            }

            // Fixed StackUsage can be < 0
            if (stackUsage < 0 || stackUsage > 100)
            {
                // The color is already set before this range check, so 120% turns red and returns
                // -1; a negative ratio turns green and also returns -1.
                stackUsage = -1;
            }
            return stackUsage;
        }

        private int GetStackFreeFormattedValue()
        {
            var stackFreeValue = 0;
            // Digit-only parse of the free byte count; failure gives 0.
            if (!int.TryParse(Definitions.GetFormattedValue(StackFreeType, StackFreeSize, StackFree).ToString(), NumberStyles.None,
                CultureInfo.InvariantCulture, out stackFreeValue))
            {
                stackFreeValue = 0;
            }
            return stackFreeValue;
        }

        /// <summary>
        /// Formats this TCB's task Stack base address.
        /// </summary>
        /// <returns>
        /// The formatted value.
        /// </returns>
        private string Get_StkBasePtr_FormattedValue()
        {
            int stkBasePointerValue;

            // Digit-only int parse: a value above 2147483647 fails, and the cell is empty with no
            // symbol lookup.
            if (int.TryParse(
                Definitions.GetFormattedValue(this.StkBasePtrType, this.StkBasePtrSize, this.StkBasePtr).ToString(),
                NumberStyles.None, CultureInfo.InvariantCulture, out stkBasePointerValue))
            {
                // X8 gives eight uppercase hex digits with leading zeros, e.g. 4096 becomes
                // 00001000. This string is both the lookup key and the input to the display
                // format.
                var stkBasePtr_MemAddress = stkBasePointerValue.ToString("X8");

                // Search_ReferredVar_Name sets Referred_Var_Name itself when a symbol is found and
                // then returns an empty string. The setter ignores that empty string, so the found
                // name survives; without a match the previous name is kept.
                Referred_Var_Name = Search_ReferredVar_Name(stkBasePtr_MemAddress);

                // The displayed text comes from SymbolsDefinitions, not from the X8 string
                // directly.
                return SymbolsDefinitions.GetCustom_MemAddress_Format(stkBasePtr_MemAddress, false);
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Formats this TCB's task at pointer.
        /// </summary>
        /// <returns>
        /// The formatted value.
        /// </returns>
        private string Get_StkPtr_FormattedValue()
        {
            int stkPointerValue;

            if (int.TryParse(
                Definitions.GetFormattedValue(this.StkPtrType, this.StkPtrSize, this.StkPtr).ToString(),
                NumberStyles.None, CultureInfo.InvariantCulture, out stkPointerValue))
            {
                // Same X8 rendering as the base pointer, but with no symbol lookup and no change
                // to Referred_Var_Name.
                return SymbolsDefinitions.GetCustom_MemAddress_Format(stkPointerValue.ToString("X8"), false);
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Digit-only parse of the stack size in its own column; the percentage computation parses
        /// the same bytes separately as a double.
        /// </summary>
        private int GetStackSizeFormattedValue()
        {
            var stackSizeValue = 0;
            if (!int.TryParse(Definitions.GetFormattedValue(StackSizeType, StackSizeSize, StackSize).ToString(), NumberStyles.None,
                CultureInfo.InvariantCulture, out stackSizeValue))
            {
                stackSizeValue = 0;
            }
            return stackSizeValue;
        }

        private int GetQueueEntriesFormattedValue()
        {
            var queueEntriesValue = 0;
            // Digit-only parse; failure gives 0 entries.
            if (!int.TryParse(Definitions.GetFormattedValue(QueueEntriesType, QueueEntriesSize, QueueEntries).ToString(), NumberStyles.None,
                CultureInfo.InvariantCulture, out queueEntriesValue))
            {
                queueEntriesValue = 0;
            }
            return queueEntriesValue;
        }

        private int GetQueueMaxEntriesFormattedValue()
        {
            var queueMaxEntriesValue = 0;
            // Digit-only parse; failure gives 0.
            if (!int.TryParse(Definitions.GetFormattedValue(QueueMaxEntriesType, QueueMaxEntriesSize, QueueMaxEntries).ToString(), NumberStyles.None,
                CultureInfo.InvariantCulture, out queueMaxEntriesValue))
            {
                queueMaxEntriesValue = 0;
            }
            return queueMaxEntriesValue;
        }

        private int GetQueueSizeFormattedValue()
        {
            var queueSizeValue = 0;
            // Digit-only parse; failure gives 0.
            if (!int.TryParse(Definitions.GetFormattedValue(QueueSizeType, QueueSizeSize, QueueSize).ToString(), NumberStyles.None,
                CultureInfo.InvariantCulture, out queueSizeValue))
            {
                queueSizeValue = 0;
            }
            return queueSizeValue;
        }

        private double GetQueueMessagePendTimeFormattedValue()
        {
            var value = Definitions.GetFormattedValue(QueueMessagePendTimeType, QueueMessagePendTimeSize, QueueMessagePendTime);
            double result = 0;
            int timeValue;
            // Zero-frequency guard and division as in the other time getters; e.g. 960 at 96 MHz
            // gives 10.
            if (CPUFrequencyInMHZ != 0 && int.TryParse(value.ToString(), out timeValue))
            {
                result = timeValue / CPUFrequencyInMHZ;
            }

            return result;
        }

        private double GetQueueMessageMaxPendTimeFormattedValue()
        {
            var value = Definitions.GetFormattedValue(QueueMessageMaxPendTimeType, QueueMessageMaxPendTimeSize, QueueMessageMaxPendTime);
            double result = 0;
            int timeValue;
            // Same conversion as the current pend time, applied to the maximum bytes.
            if (CPUFrequencyInMHZ != 0 && int.TryParse(value.ToString(), out timeValue))
            {
                result = timeValue / CPUFrequencyInMHZ;
            }

            return result;
        }

        private int GetSemaphoreCounterFormattedValue()
        {
            var semaphoreCounterValue = 0;
            // Digit-only parse, so a negative count shows 0.
            if (!int.TryParse(Definitions.GetFormattedValue(SemaphoreCounterType, SemaphoreCounterSize, SemaphoreCounter).ToString(),
                NumberStyles.None, CultureInfo.InvariantCulture, out semaphoreCounterValue))
            {
                semaphoreCounterValue = 0;
            }
            return semaphoreCounterValue;
        }

        private double GetSemaphoreSignalTimeFormattedValue()
        {
            var value = Definitions.GetFormattedValue(SemaphoreSignalTimeType, SemaphoreSignalTimeSize, SemaphoreSignalTime);
            double result = 0;
            int timeValue;
            // Zero-frequency guard, then count divided by frequency; 0 when either step fails.
            if (CPUFrequencyInMHZ != 0 && int.TryParse(value.ToString(), out timeValue))
            {
                result = timeValue / CPUFrequencyInMHZ;
            }

            return result;
        }

        private double GetSemaphoreMaxSignalTimeFormattedValue()
        {
            var value = Definitions.GetFormattedValue(SemaphoreMaxSignalTimeType, SemaphoreMaxSignalTimeSize, SemaphoreMaxSignalTime);
            double result = 0;
            int timeValue;
            // Same conversion as the current signal time, applied to the maximum bytes.
            if (CPUFrequencyInMHZ != 0 && int.TryParse(value.ToString(), out timeValue))
            {
                result = timeValue / CPUFrequencyInMHZ;
            }

            return result;
        }

        /// <summary>
        /// Search for a possible referred symbol through its memory address.
        /// </summary>
        /// <param name="address">
        /// The memory address to use. 
        /// </param>
        /// <returns>
        /// The name of the referred symbol which memory address was informed.
        /// </returns>
        private string Search_ReferredVar_Name(string address)
        {
            // Skips the lookup when the address is empty or no delegate has been supplied; both
            // cases leave Referred_Var_Name as it was.
            if (!string.IsNullOrEmpty(address) && (GetSymbolInformation_Command != null))
            {
                // The two boolean arguments are passed as they stand; only a non-null result is
                // used.
                var probeSymbol = GetSymbolInformation_Command(address, false, true);

                if (probeSymbol != null)
                {
                    // Appends "[ ]" to the symbol name, e.g. a symbol named AppStk becomes
                    // "AppStk[ ]". Assigning through the property raises PropertyChanged when the
                    // text differs.
                    Referred_Var_Name = probeSymbol.Name + "[ ]";
                }
            }

            // Always returns empty; the result reaches callers only through Referred_Var_Name,
            // whose setter ignores this empty value when the caller assigns it.
            return string.Empty;
        }
    }
}
