/*
 * Runs a kernel awareness screen built from nine sub-parts: constants, event flags, mailboxes,
 * memory partitions, message queues, mutexes, semaphores, tasks and timers. Each part is an
 * IAwarenessScreenPart created here and pointed back to this object through AwarenessModel. Setup
 * goes through AddViewsToTheModule: the screen view first, then the parts and shared state, then
 * each part's Init and the registration of its view. Start and Stop pass on to every part and also
 * handle a toolbar version symbol, whose values come back through Update. Symbol-file change
 * notices reach the parts at once while stopped, but are queued while running and replayed by
 * Stop.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using Caltalix.Ucprobe.Common.Definitions;
using Caltalix.Ucprobe.Common.Settings.Application;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Infrastructure.Model;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser;
using Caltalix.Ucprobe.Infrastructure.View.Screen;
using Caltalix.Ucprobe.Modules.Docking.Screens.Model.OS2.KA;
using Caltalix.Ucprobe.Modules.Docking.Screens.View.OS2.KA;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.OS2.KA.Constants;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.OS2.KA.EventFlags;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.OS2.KA.Mailboxes;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.OS2.KA.MemoryPartitions;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.OS2.KA.MsgQ;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.OS2.KA.Mutexes;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.OS2.KA.Semaphores;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.OS2.KA.Tasks;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.OS2.KA.Timers;
using Microsoft.Practices.Prism.Commands;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.OS2.KA
{
    /// <summary>
    /// InitProperties must run before most members are used, because the nine parts,
    /// AutoFitCommand, changedSymbolFiles and AddedSymbols are all null until it does.
    /// </summary>
    public class OS2_KA_ViewModel : ViewModelBase, IAwarenessScreen, IUpdate, IRunnableScreen, ILicenseableObject
    {
        #region Constants
        // ReSharper disable once InconsistentNaming
        private const string VersionNbr_Name = "OSVersionNbr";

        /// <summary>
        /// Compared with a symbol's MemoryAddressInHex text; a symbol whose address equals this is
        /// not added to the toolbar read list.
        /// </summary>
        private const string MemoryAddressZero = "N/A"; 
        #endregion Constants

        #region Enum Constants
        #region Public Enum Types
        /// <summary>
        /// Numbered 0 to 5, with Unused as 0.
        /// </summary>
        public enum EventType
        {
            Unused = 0x00,
            Mailbox = 1,
            Queue = 2,
            Semaphore = 3,
            Mutex = 4,
            EventFlag = 5
        }  
        #endregion Public Enum Types
        #endregion Enum Constants

        #region Private Attributes
        /// <summary>
        /// True between Start and Stop. It decides whether symbol-file changes go to the parts at
        /// once or wait for Stop, and whether SetActiveScreenId resets the selected part.
        /// </summary>
        private bool isTheApplicationStarted;
        /// <summary>
        /// Set only when a change notice arrives while running. Stop replays the queue only when
        /// this is set, and only Start and InitProperties clear it.
        /// </summary>
        private bool symbolFilesChanged;
        /// <summary>
        /// Notices deferred while running, kept in arrival order and with duplicates. Stop replays
        /// them but does not empty the list; the next Start does that.
        /// </summary>
        private List<SymbolBrowserGetChangedFilepathsCommandResponse> changedSymbolFiles;
        private string _versionNbr;
        /// <summary>
        /// Result of the latest lookup in SetSymbolsUsedOnTheStrip; it is null when the symbol was
        /// not found.
        /// </summary>
        private ProbeSymbol versionNbrSymbol;
        #endregion Private Attributes

        #region Outbound Properties
        /// <summary>
        /// Symbols sent for reading when Start runs and emptied by Stop; in this class it only ever
        /// receives the version symbol.
        /// </summary>
        private Collection<ProbeSymbol> AddedSymbols { get; set; } 

        /// <summary>
        /// Toolbar text produced by GetVersionNumber from the formatted value of the version
        /// symbol.
        /// </summary>
        public string Version_Nbr
        {
            // ReSharper disable once ConvertPropertyToExpressionBody
            get { return _versionNbr; }
            // Unlike ScreenHeader, this setter raises the change notification even when the value
            // is unchanged.
            set
            {
                _versionNbr = value;
                OnPropertyChanged("Version_Nbr");
            }
        } 
        #endregion Outbound Properties

        #region Commands Properties
        /// <summary>
        /// Always executable; Start and Stop raise CanExecuteChanged so bound controls query it
        /// again.
        /// </summary>
        public DelegateCommand<object> AutoFitCommand { get; private set; }
        #endregion Commands Properties

        #region Properties
        /// <summary>
        /// Set by InitViews. GetScreenView and every Add*View method cast it, so the cast type
        /// decides whether they do any work.
        /// </summary>
        internal IView ScreenView { get; set; }

        /// <summary>
        /// Not assigned in this class, so it must be set from outside before ScreenId,
        /// ScreenHeader, GetSymbolInformation or SetActiveScreenId is used.
        /// </summary>
        public OS2_KAScreen_Model KernelAwarenessScreenModel { get; set; }

        /// <summary>
        /// Set to true by InitProperties.
        /// </summary>
        public bool UpdateWhenVisible { get; set; }

        public LicenseObjects LicenseObject { get; private set; }

        public bool IsEnabledWithCurrentLicense { get; set; }
        #endregion Properties

        #region Inbound Properties

        /// <summary>
        /// Always reports a kernel awareness screen.
        /// </summary>
        public AwarenessType AwarenessScreenType
        {
            get { return AwarenessType.Kernel; }
        }

        /// <summary>
        /// Read from the model each time, so it follows changes to RegisteredName.
        /// </summary>
        public string ScreenId
        {
            get { return KernelAwarenessScreenModel.RegisteredName; }
        }

        public string ScreenHeader
        {
            // ReSharper disable once ConvertPropertyToExpressionBody
            get { return KernelAwarenessScreenModel.ScreenHeader; }
            // Returning early on an equal value avoids a redundant change notification.
            set
            {
                if (value == KernelAwarenessScreenModel.ScreenHeader)
                {
                    return;
                }
                KernelAwarenessScreenModel.ScreenHeader = value;
                OnPropertyChanged("ScreenHeader");
            }
        }

        /// <summary>
        /// Starts as Task. It chooses the screen id suffix and the part that SetActiveScreenId
        /// resets.
        /// </summary>
        public KernelAwarenessPart CurrentEnabledFeature { get; set; }

        /// <summary>
        /// Each part property is filled by InitProperties. Each object must also implement
        /// IRunnableScreen and IKernelAwarenessScreenPart, because Start, Stop and the Add*View
        /// methods cast to those interfaces and a failed cast throws InvalidCastException.
        /// </summary>
        public IAwarenessScreenPart ConstantsPart { get; set; }
        
        public IAwarenessScreenPart EventFlagsPart { get; set; }
        
        public IAwarenessScreenPart MailboxesPart { get; set; }
        
        public IAwarenessScreenPart MemoryPartitionsPart { get; set; }

        public IAwarenessScreenPart MessageQueuePart { get; set; }
        
        public IAwarenessScreenPart MutexesPart { get; set; }
        
        public IAwarenessScreenPart SemaphoresPart { get; set; }
        
        public IAwarenessScreenPart TasksPart { get; set; }
        
        public IAwarenessScreenPart TimersPart { get; set; }
        #endregion Inbound Properties

        #region Inbound Interface Implementation Methods
        /// <summary>
        /// Formats the raw value from the symbol's data type and byte size, then passes the update
        /// on; only the version symbol changes anything visible.
        /// </summary>
        public void Update(ControlUpdate update)
        {
            update.FormattedValue = Definitions.GetFormattedValue(update.Symbol.DataType, update.Symbol.SizeInBytes,
                update.Value, false);
            UpdateToolbarSymbols(update);
        }

        /// <summary>
        /// Clears the deferred-change state before the parts start, so notices from an earlier run
        /// are not replayed. Every part receives true as its second argument, whatever value
        /// newOS_NetCode holds.
        /// </summary>
        public void Start(CommunicationSettings settings, bool newOS_NetCode)
        {
            isTheApplicationStarted = true;
            symbolFilesChanged = false;
            changedSymbolFiles.Clear();
            ((IRunnableScreen)TasksPart).Start(settings, true);
            ((IRunnableScreen)SemaphoresPart).Start(settings, true);
            ((IRunnableScreen)MailboxesPart).Start(settings, true);
            ((IRunnableScreen)MutexesPart).Start(settings, true);
            ((IRunnableScreen)MessageQueuePart).Start(settings, true);
            ((IRunnableScreen)MemoryPartitionsPart).Start(settings, true);
            ((IRunnableScreen)TimersPart).Start(settings, true);
            ((IRunnableScreen)EventFlagsPart).Start(settings, true);
            ((IRunnableScreen)ConstantsPart).Start(settings, true);
            // Runs after the parts have started. It looks up the version symbol and queues its
            // read request.
            StartKernelAwarenessToolbarSymbols();
            AutoFitCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Queued changes are replayed while the parts are still running and before any of them is
        /// stopped. The flag is still true at this point, but UpdateChangedSymbolFile does not
        /// check it.
        /// </summary>
        public void Stop()
        {
            if (symbolFilesChanged)
            {
                foreach (var changedSymbolFile in changedSymbolFiles)
                {
                    UpdateChangedSymbolFile(changedSymbolFile);
                }
            }
            // From here on, incoming change notices go straight to the parts instead of the queue.
            isTheApplicationStarted = false;
            ((IRunnableScreen)TasksPart).Stop();
            ((IRunnableScreen)SemaphoresPart).Stop();
            ((IRunnableScreen)MailboxesPart).Stop();
            ((IRunnableScreen)MutexesPart).Stop();
            ((IRunnableScreen)MessageQueuePart).Stop();
            ((IRunnableScreen)MemoryPartitionsPart).Stop();
            ((IRunnableScreen)TimersPart).Stop();
            ((IRunnableScreen)EventFlagsPart).Stop();
            ((IRunnableScreen)ConstantsPart).Stop();
            // Emptying AddedSymbols makes the next Start rebuild the read list from a fresh
            // lookup.
            StopKernelAwarenessToolbarSymbols();
            AutoFitCommand.RaiseCanExecuteChanged();
        }
        #endregion Inbound Interface Implementation Methods

        #region Operational Methods _ PUBLIC _

        /// <summary>
        /// The order of these calls is also the order in which the parts' views are added to the
        /// screen.
        /// </summary>
        public void InitAwarenessFeatures()
        {
            InitConstants();
            InitEventFlags();
            InitMailboxes();            
            InitMemoryPartitions();            
            InitMessageQueues();            
            InitMutexes();            
            InitSemaphores();            
            InitTasks();            
            InitTimers();
        }

        /// <summary>
        /// Builds the parts, links each one back to this object, creates the command and resets the
        /// shared state. The subscription comes last, so no change notice can arrive before
        /// changedSymbolFiles exists.
        /// </summary>
        public void InitProperties()
        {
            ConstantsPart = new OS2_KA_Constants_ViewModel();
            EventFlagsPart = new OS2_KA_EventFlags_ViewModel();
            MailboxesPart = new OS2_KA_Mailboxes_ViewModel();
            MemoryPartitionsPart = new OS2_KA_MemoryPartitions_ViewModel();
            MessageQueuePart = new OS2_KA_MsgQ_ViewModel();
            MutexesPart = new OS2_KA_Mutexes_ViewModel();
            SemaphoresPart = new OS2_KA_Semaphores_ViewModel();
            TasksPart = new OS2_KA_Tasks_ViewModel();
            TimersPart = new OS2_KA_Timers_ViewModel();
            
            // Gives each part access to this object, for example for GetSymbolInformation.
            ConstantsPart.AwarenessModel = this;
            EventFlagsPart.AwarenessModel = this;
            MailboxesPart.AwarenessModel = this;
            MemoryPartitionsPart.AwarenessModel = this;
            MessageQueuePart.AwarenessModel = this;
            MutexesPart.AwarenessModel = this;
            SemaphoresPart.AwarenessModel = this;
            TasksPart.AwarenessModel = this;
            TimersPart.AwarenessModel = this;
            
            isTheApplicationStarted = false;
            // The command must exist before Start or Stop, because both call
            // RaiseCanExecuteChanged on it.
            AutoFitCommand = new DelegateCommand<object>(ExecuteAutoFitCommand, CanExecuteAutoFitCommand);

            symbolFilesChanged = false;
            changedSymbolFiles = new List<SymbolBrowserGetChangedFilepathsCommandResponse>();
            UpdateWhenVisible = true;
            // The Tasks part is the default selection until SetEnabledFeature is called.
            CurrentEnabledFeature = KernelAwarenessPart.Task;
            AddedSymbols = new Collection<ProbeSymbol>();
            SubscribeToCommands();
        }

        private bool CanExecuteAutoFitCommand(object arg)
        {
            return true;
        }

        /// <summary>
        /// Auto-fits all nine parts, not only the one that is enabled.
        /// </summary>
        private void ExecuteAutoFitCommand(object obj)
        {
            ConstantsPart.ExecuteAutoFit();
            EventFlagsPart.ExecuteAutoFit();
            MailboxesPart.ExecuteAutoFit();
            MemoryPartitionsPart.ExecuteAutoFit();
            MessageQueuePart.ExecuteAutoFit();
            MutexesPart.ExecuteAutoFit();
            SemaphoresPart.ExecuteAutoFit();
            TasksPart.ExecuteAutoFit();
            TimersPart.ExecuteAutoFit();
        }

        /// <summary>
        /// Passes the lookup straight to the screen model; the return value is null when the symbol
        /// is not found, and SetSymbolsUsedOnTheStrip checks for that.
        /// </summary>
        public ProbeSymbol GetSymbolInformation(string name, bool hardCodedSymbol, bool searchByMemoryAddress)
        {
            return KernelAwarenessScreenModel.GetSymbolInformation(name, hardCodedSymbol, searchByMemoryAddress);
        }

        /// <summary>
        /// Deletes every part and then removes the change-notice handler that SubscribeToCommands
        /// added.
        /// </summary>
        public void DeleteScreen()
        {
            ConstantsPart.Delete();
            EventFlagsPart.Delete();
            MailboxesPart.Delete();
            MemoryPartitionsPart.Delete();
            MessageQueuePart.Delete();
            MutexesPart.Delete();
            SemaphoresPart.Delete();
            TasksPart.Delete();
            TimersPart.Delete();
            EventAggregator.Unsubscribe<SymbolBrowserGetChangedFilepathsCommandResponse>(OnChangedFilepaths);
        }

        /// <summary>
        /// Does nothing; teardown of the parts happens in DeleteScreen.
        /// </summary>
        public void Close()
        {

        }

        public void EnableUpdates()
        {
            
        }

        /// <summary>
        /// Uses an as-cast, so the result is null when ScreenView is not a UserControl.
        /// </summary>
        public System.Windows.Controls.UserControl GetScreenView()
        {
            return ScreenView as System.Windows.Controls.UserControl;
        }

        /// <summary>
        /// Builds the id as RegisteredName, an underscore and a part suffix. For example,
        /// RegisteredName "KA1" with Mutex selected gives "KA1_Mutexes". An unknown part throws
        /// before the model is changed.
        /// </summary>
        public void SetActiveScreenId()
        {
            string newScreenDefinition = KernelAwarenessScreenModel.RegisteredName + "_"; 
            switch (CurrentEnabledFeature)
            {
                case KernelAwarenessPart.Constant:
                    newScreenDefinition += "Constants";
                    break;                
                case KernelAwarenessPart.EventFlag:
                    newScreenDefinition += "EventFlags";
                    break;
                case KernelAwarenessPart.Mailbox:
                    newScreenDefinition += "Mailboxes";
                    break;                
                case KernelAwarenessPart.MemoryPartition:
                    newScreenDefinition += "MemoryPartitions";
                    break;                
                case KernelAwarenessPart.MessageQueue:
                    newScreenDefinition += "MsgQ";
                    break;                
                case KernelAwarenessPart.Mutex:
                    newScreenDefinition += "Mutexes";
                    break;                
                case KernelAwarenessPart.Semaphore:
                    newScreenDefinition += "Semaphores";
                    break;                
                case KernelAwarenessPart.Task:
                    newScreenDefinition += "Tasks";
                    break;                
                case KernelAwarenessPart.Timer:
                    newScreenDefinition += "Timers";
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // The old section is read before it is overwritten, so the command receives both the
            // previous and the new id.
            var oldScreenDefinition = KernelAwarenessScreenModel.CurrentActiveScreenIdSection;
            // Override the current active screen id section with the currently selected one.
            KernelAwarenessScreenModel.CurrentActiveScreenIdSection = newScreenDefinition;
            KernelAwarenessScreenModel.SetActiveSymbolsCommand.Invoke(oldScreenDefinition, newScreenDefinition);

            // The selected part is reset only while running. This switch has no default case, but
            // an unknown value has already thrown above.
            if (isTheApplicationStarted)
            {
                switch (CurrentEnabledFeature)
                {
                    case KernelAwarenessPart.Constant:
                        ConstantsPart.Reset();
                        break;
                    case KernelAwarenessPart.EventFlag:
                        EventFlagsPart.Reset();
                        break;                    
                    case KernelAwarenessPart.Mailbox:
                        MailboxesPart.Reset();
                        break;                    
                    case KernelAwarenessPart.MemoryPartition:
                        MemoryPartitionsPart.Reset();
                        break;                    
                    case KernelAwarenessPart.MessageQueue:
                        MessageQueuePart.Reset();
                        break;                    
                    case KernelAwarenessPart.Mutex:
                        MutexesPart.Reset();
                        break;                    
                    case KernelAwarenessPart.Semaphore:
                        SemaphoresPart.Reset();
                        break;                    
                    case KernelAwarenessPart.Task:
                        TasksPart.Reset();
                        break;                    
                    case KernelAwarenessPart.Timer:
                        TimersPart.Reset();
                        break;                    
                }                                
            }            
        }
        #endregion Operational Methods _ PUBLIC _

        #region Operational Methods _ INTERNAL _
        /// <summary>
        /// InitViews must run first, because each Add*View casts ScreenView and silently skips
        /// registration when the view is missing. InitProperties must run before
        /// InitAwarenessFeatures, because that method calls Init on the parts.
        /// </summary>
        internal void AddViewsToTheModule()
        {
            InitViews();
            InitProperties();
            InitAwarenessFeatures();
        }
        /// <summary>
        /// Disables all nine parts and then enables only the chosen one. For an unknown value, all
        /// parts stay disabled and CurrentEnabledFeature is stored anyway, after which
        /// SetActiveScreenId throws.
        /// </summary>
        internal void SetEnabledFeature(KernelAwarenessPart enabledPart)
        {
            ConstantsPart.IsEnabled = false;
            EventFlagsPart.IsEnabled = false;
            MailboxesPart.IsEnabled = false;
            MemoryPartitionsPart.IsEnabled = false;
            MessageQueuePart.IsEnabled = false;
            MutexesPart.IsEnabled = false;
            SemaphoresPart.IsEnabled = false;
            TasksPart.IsEnabled = false;
            TimersPart.IsEnabled = false;


            CurrentEnabledFeature = enabledPart;
            switch (enabledPart)
            {
                case KernelAwarenessPart.Constant:
                    ConstantsPart.IsEnabled = true;
                    break;
                case KernelAwarenessPart.EventFlag:
                    EventFlagsPart.IsEnabled = true;
                    break;
                case KernelAwarenessPart.Mailbox:
                    MailboxesPart.IsEnabled = true;
                    break;
                case KernelAwarenessPart.MemoryPartition:
                    MemoryPartitionsPart.IsEnabled = true;
                    break;
                case KernelAwarenessPart.MessageQueue:
                    MessageQueuePart.IsEnabled = true;
                    break;
                case KernelAwarenessPart.Mutex:
                    MutexesPart.IsEnabled = true;
                    break;
                case KernelAwarenessPart.Semaphore:
                    SemaphoresPart.IsEnabled = true;
                    break;
                case KernelAwarenessPart.Task:
                    TasksPart.IsEnabled = true;
                    break;
                case KernelAwarenessPart.Timer:
                    TimersPart.IsEnabled = true;
                    break;                              
            }
            SetActiveScreenId();
        }
        #endregion Operational Methods _ INTERNAL _

        #region Operational Methods _ PRIVATE _
        /// <summary>
        /// Pairs with the Unsubscribe in DeleteScreen; OnChangedFilepaths is the only handler this
        /// class registers.
        /// </summary>
        private void SubscribeToCommands()
        {
            EventAggregator.Unsubscribe<SymbolBrowserGetChangedFilepathsCommandResponse>(OnChangedFilepaths);
            EventAggregator.Subscribe<SymbolBrowserGetChangedFilepathsCommandResponse>(OnChangedFilepaths);
        }

        /// <summary>
        /// While stopped, a notice goes to the parts at once. While running, it is flagged and
        /// queued for Stop, and repeated notices are all kept.
        /// </summary>
        private void OnChangedFilepaths(SymbolBrowserGetChangedFilepathsCommandResponse command)
        {
            if (!isTheApplicationStarted)
            {
                UpdateChangedSymbolFile(command);    
                return;
            }
            symbolFilesChanged = true;
            EnqueueChangedSymbolFile(command);            
        }

        /// <summary>
        /// Passes the same notice to all nine parts, in a fixed order.
        /// </summary>
        private void UpdateChangedSymbolFile(SymbolBrowserGetChangedFilepathsCommandResponse command)
        {
            ConstantsPart.OnChangedFilepaths(command);
            EventFlagsPart.OnChangedFilepaths(command);
            MailboxesPart.OnChangedFilepaths(command);
            MemoryPartitionsPart.OnChangedFilepaths(command);
            MessageQueuePart.OnChangedFilepaths(command);
            MutexesPart.OnChangedFilepaths(command);
            SemaphoresPart.OnChangedFilepaths(command);
            TasksPart.OnChangedFilepaths(command);
            TimersPart.OnChangedFilepaths(command);
        }

        /// <summary>
        /// Appends without checking for duplicates, so Stop replays each notice once for every time
        /// it arrived.
        /// </summary>
        private void EnqueueChangedSymbolFile(SymbolBrowserGetChangedFilepathsCommandResponse command)
        {
            changedSymbolFiles.Add(command);
        }

        /// <summary>
        /// The view holds a reference back to this view model.
        /// </summary>
        private void InitViews()
        {
            ScreenView = new OS2_KernelAwareness_ScreenView {ViewModelReference = this};
        }

        #region AwarenessPart
        #region Constants
        /// <summary>
        /// Init runs before GetView is called while adding the view.
        /// </summary>
        private void InitConstants()
        {
            ConstantsPart.Init();
            AddConstantsView();
        }

        /// <summary>
        /// Registration only happens when ScreenView is the kernel awareness screen view. The key
        /// comes from the part's KernelAwarenessPart through the IKernelAwarenessScreenPart cast.
        /// The other Add*View methods below follow the same pattern.
        /// </summary>
        private void AddConstantsView()
        {
            var koScreenView = ScreenView as OS2_KernelAwareness_ScreenView;
            if (koScreenView != null)
            {
                koScreenView.AddAwarenessPart(((IKernelAwarenessScreenPart)ConstantsPart).KernelAwarenessPart, ConstantsPart.GetView());
            }
        }        
        #endregion Constants

        #region  EventFlags
        /// <summary>
        /// Same two steps for the event-flags part: Init, then view registration.
        /// </summary>
        private void InitEventFlags()
        {
            EventFlagsPart.Init();
            AddEventFlagsView();
        }

        private void AddEventFlagsView()
        {
            var koScreenView = ScreenView as OS2_KernelAwareness_ScreenView;
            if (koScreenView != null)
            {
                koScreenView.AddAwarenessPart(((IKernelAwarenessScreenPart)EventFlagsPart).KernelAwarenessPart, EventFlagsPart.GetView());
            }
        }        
        #endregion  EventFlags

        #region Mailboxes
        /// <summary>
        /// Same two steps for the mailboxes part.
        /// </summary>
        private void InitMailboxes()
        {
            MailboxesPart.Init();
            AddMailboxesView();
        }

        private void AddMailboxesView()
        {
            var koScreenView = ScreenView as OS2_KernelAwareness_ScreenView;
            if (koScreenView != null)
            {
                koScreenView.AddAwarenessPart(((IKernelAwarenessScreenPart)MailboxesPart).KernelAwarenessPart, MailboxesPart.GetView());
            }
        }        
        #endregion Mailboxes
        
        #region MemoryPartitions
        /// <summary>
        /// Same two steps for the memory-partitions part.
        /// </summary>
        private void InitMemoryPartitions()
        {
            MemoryPartitionsPart.Init();
            AddMemoryPartitionsView();
        }

        private void AddMemoryPartitionsView()
        {
            var koScreenView = ScreenView as OS2_KernelAwareness_ScreenView;
            if (koScreenView != null)
            {
                koScreenView.AddAwarenessPart(((IKernelAwarenessScreenPart)MemoryPartitionsPart).KernelAwarenessPart, MemoryPartitionsPart.GetView());
            }
        }        
        #endregion MemoryPartitions
                        
        #region MessageQueues
        /// <summary>
        /// Same two steps for the message-queue part.
        /// </summary>
        private void InitMessageQueues()
        {
            MessageQueuePart.Init();
            AddMessageQueuesView();
        }

        private void AddMessageQueuesView()
        {
            var koScreenView = ScreenView as OS2_KernelAwareness_ScreenView;
            if (koScreenView != null)
            {
                koScreenView.AddAwarenessPart(((IKernelAwarenessScreenPart)MessageQueuePart).KernelAwarenessPart, MessageQueuePart.GetView());
            }
        }        
        #endregion MessageQueues
        
        #region Mutexes
        /// <summary>
        /// Same two steps for the mutexes part.
        /// </summary>
        private void InitMutexes()
        {
            MutexesPart.Init();
            AddMutexesView();
        }

        private void AddMutexesView()
        {
            var koScreenView = ScreenView as OS2_KernelAwareness_ScreenView;
            if (koScreenView != null)
            {
                koScreenView.AddAwarenessPart(((IKernelAwarenessScreenPart)MutexesPart).KernelAwarenessPart, MutexesPart.GetView());
            }
        }        
        #endregion Mutexes
        
        #region Semaphores
        /// <summary>
        /// Same two steps for the semaphores part.
        /// </summary>
        private void InitSemaphores()
        {
            SemaphoresPart.Init();
            AddSemaphoresView();
        }

        private void AddSemaphoresView()
        {
            var koScreenView = ScreenView as OS2_KernelAwareness_ScreenView;
            if (koScreenView != null)
            {
                koScreenView.AddAwarenessPart(((IKernelAwarenessScreenPart)SemaphoresPart).KernelAwarenessPart, SemaphoresPart.GetView());
            }
        }        
        #endregion Semaphores
        
        #region Tasks
        /// <summary>
        /// Same two steps for the tasks part, which is the default selection.
        /// </summary>
        private void InitTasks()
        {
            TasksPart.Init();
            AddTasksView();
        }

        private void AddTasksView()
        {
            var koScreenView = ScreenView as OS2_KernelAwareness_ScreenView;
            if (koScreenView != null)
            {
                koScreenView.AddAwarenessPart(((IKernelAwarenessScreenPart)TasksPart).KernelAwarenessPart, TasksPart.GetView());
            }
        }        
        #endregion Tasks
        
        #region Timers
        /// <summary>
        /// Same two steps for the timers part; this is the last view added to the screen.
        /// </summary>
        private void InitTimers()
        {
            TimersPart.Init();
            AddTimersView();
        }

        private void AddTimersView()
        {
            var koScreenView = ScreenView as OS2_KernelAwareness_ScreenView;
            if (koScreenView != null)
            {
                koScreenView.AddAwarenessPart(((IKernelAwarenessScreenPart)TimersPart).KernelAwarenessPart, TimersPart.GetView());
            }
        }        
        #endregion Timers
        #endregion AwarenessPart

        #region Check Strip Symbols
        /// <summary>
        /// The lookup must fill AddedSymbols before the read requests are sent, because sending
        /// walks that collection.
        /// </summary>
        private void StartKernelAwarenessToolbarSymbols()
        {
            SetSymbolsUsedOnTheStrip();
            AddExpressionsToDataSupervisor();
        }
        
        /// <summary>
        /// Only the list is cleared; versionNbrSymbol and Version_Nbr keep their last values.
        /// </summary>
        private void StopKernelAwarenessToolbarSymbols()
        {
            AddedSymbols.Clear();
        }

        /// <summary>
        /// Updates for any other symbol name are ignored.
        /// </summary>
        private void UpdateToolbarSymbols(ControlUpdate update)
        {
            var symbolName = update.Symbol.Name;
            // ReSharper disable once ConvertIfStatementToSwitchStatement
            if (symbolName == VersionNbr_Name)
            {
                Version_Nbr = GetVersionNumber(update.FormattedValue);
            }         
        }

        /// <summary>
        /// Parses the formatted value as an integer, formats it with the pattern "#-##-##" and
        /// turns the dashes into dots. For example, 30102 gives "3-01-02" and then "Version
        /// 3.01.02". Text that does not parse gives just "Version ".
        /// </summary>
        private string GetVersionNumber(object value)
        {
            var stringValue = value.ToString();
            int decimalValue;
            var versionNbr = string.Empty;
            if (int.TryParse(stringValue, out decimalValue))
            {
                versionNbr = decimalValue.ToString("#-##-##");
                versionNbr = versionNbr.Replace("-", ".");
            }
            return "Version " + versionNbr;
        }

        /// <summary>
        /// The symbol is added only when it was found and its address text differs from
        /// MemoryAddressZero. Otherwise no read is requested and Version_Nbr keeps its previous
        /// text.
        /// </summary>
        private void SetSymbolsUsedOnTheStrip()
        {
            versionNbrSymbol = GetSymbolInformation(VersionNbr_Name, true, false);
            // A symbol that is not found in the loaded symbol files is skipped as well.
            if (versionNbrSymbol != null && !versionNbrSymbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                if (versionNbrSymbol != null) AddedSymbols.Add(versionNbrSymbol);
            }
        }

        /// <summary>
        /// Each added symbol is sent as a read task on the "AUX" channel with a count of 0 and this
        /// object as the receiver; the values come back through Update.
        /// </summary>
        private void AddExpressionsToDataSupervisor()
        {
            foreach (var addedSymbol in AddedSymbols)
            {
                SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(addedSymbol, this,
                    "AUX", TargetTaskType.TaskType.Read,
                    0, null, false,false, true);
            }
        }

        /// <summary>
        /// The same dispatcher call as in AddExpressionsToDataSupervisor, except that the caller
        /// chooses the task type and the count.
        /// </summary>
        private void SendSymbolsToDataSupervisor(ProbeSymbol assignedSymbol, int count, TargetTaskType.TaskType task)
        {
            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(assignedSymbol, this,
                "AUX", task,
                count, null,false,false, true);
        }
        #endregion Check Strip Symbols
        #endregion Operational Methods _ PRIVATE _
    }
}
