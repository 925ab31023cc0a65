/*
 * Drives a kernel-awareness screen that owns ten part view models (tasks, semaphores, queues,
 * mutexes, event flags, memory partitions, miscellaneous, constants, timers, tick lists) and
 * passes each lifecycle call on to all of them. It also runs a toolbar strip that reads CPU usage,
 * peak usage, OS version and a statistics-enable flag from the target. AddViewsToTheModule must
 * run first: it builds the view, creates the parts, initializes them and places their views in the
 * screen. Start and Stop bracket a running session through isTheApplicationStarted. That flag
 * gates part resets, core-change handling, whether reset-statistics can run, and whether
 * symbol-file changes apply at once or wait until Stop. Target values arrive through Update, are
 * formatted, and are routed by symbol name to properties and charts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Caltalix.Ucprobe.Common.Definitions;
using Caltalix.Ucprobe.Common.Settings.Application;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.View.Screen;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using System.Collections.Concurrent;
using System.Windows.Controls;
using System.Xml.Linq;
using Caltalix.Ucprobe.Modules.Docking.Screens.View.KernelAwarenessScreen;
using Caltalix.Ucprobe.Modules.Docking.Screens.View.KernelAwarenessScreen.Common;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.KernelAwarenessScreen.Common;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using Microsoft.Practices.Prism.Commands;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Modules.Docking.Screens.Model.KernelAwarenessScreen;
using Caltalix.Ucprobe.Common.Settings;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.KernelAwarenessScreen
{
  /// <summary>
  /// Screen view model that coordinates the part view models, the toolbar strip symbols and the
  /// CPU, heap and ISR charts of one kernel-awareness screen; the parts hold a back reference to it
  /// through AwarenessModel.
  /// </summary>
  [CLSCompliant(false)]
  public class KernelAwarenessScreenViewModel: ViewModelBase, IAwarenessScreen, IUpdate, IRunnableScreen, ILicenseableObject
  {
    /// <summary>
    /// Value CpuUsageValue gets in InitProperties, before any reading arrives.
    /// </summary>
    private const double DefaulCpuUsageValue = 0.0;
    /// <summary>
    /// Value written to the reset-flag symbol by ExecuteResetStatisticsCommand.
    /// </summary>
    private const double ValueToResetTheStatistics = 1.0;
    /// <summary>
    /// Value of the statistics-enable symbol that makes UpdateToolbarSymbols start the charts; any
    /// other parsed integer stops them.
    /// </summary>
    private const int SymbolSchedulingNumber = 1;

    /// <summary>
    /// Text a resolved symbol carries in MemoryAddressInHex when it has no address; every symbol
    /// lookup here compares against it and skips the symbol on a match.
    /// </summary>
    private const String MemoryAddressZero = "N/A";
    private const String OsStatTaskCpuUsageName = "OSStatTaskCPUUsage";
    private const String OsStatTaskCpuUsageMaxName = "OSStatTaskCPUUsageMax";
    private const String OsDbgVersionNbrSymbolName = "OSDbg_VersionNbr";
    private const String ResetStatisticsSymbolName = "OSStatResetFlag";
    private const String OSDbg_StatTaskEn_SymbolName = "OSDbg_StatTaskEn";

    /// <summary>
    /// Symbol names checked by Check_ISR_StatusVars to decide whether the ISR viewer is enabled.
    /// </summary>
    private const String OS_CFG_ISR_STK_FREE = "OSISRStkFree";
    private const String OS_CFG_ISR_STK_USED = "OSISRStkUsed";

    /// <summary>
    /// True between Start and Stop. It decides whether part resets run, whether core changes
    /// refresh the screen id, whether reset-statistics can execute, and whether changed symbol
    /// files are applied now or queued.
    /// </summary>
    private bool isTheApplicationStarted = false;

    /// <summary>
    /// Toolbar symbols resolved by SetSymbolsUsedOnTheStrip on each Start.
    /// </summary>
    ProbeSymbol oSStatTaskCpuUsageSymbol;
    ProbeSymbol oSStatTaskCpuUsageMaxSymbol;
    ProbeSymbol oSDbgVersionNbrSymbol;

    /// <summary>
    /// Record whether the two CPU usage symbols resolved to an address; they feed IsCpuUsageEnabled
    /// and IsCpuUsageMaxEnabled.
    /// </summary>
    bool oSStatTaskCpuUsageSymbolAdded;
    bool oSStatTaskCpuUsageMaxSymbolAdded;

    bool isCpuUsageEnabled;
    bool isCpuUsageMaxEnabled;
    String cPuUsageSymbolName;

    /// <summary>
    /// Set when a symbol-file change arrives during a session; Stop then replays changedSymbolFiles
    /// to the parts, and Start clears both.
    /// </summary>
    bool symbolFilesChanged = false;
    List<SymbolBrowserGetChangedFilepathsCommandResponse> changedSymbolFiles;

    double _cpuUsageValue;
    double _cpuUsageMaxValue;
    String _versionNbr;
    /// <summary>
    /// Device and core used for symbol lookups under the AnalogDevices settings type and saved to
    /// the workspace XML.
    /// </summary>
    CCES_Device_Id _selectedDevice;
    CCES_Processor_Id _selectedCore;
    Visibility _coreDevice_Visibility;
    bool _coreDevice_Enabled;

    /// <summary>
    /// License object set for this screen, taken from LicenseDefinitions.
    /// </summary>
    public LicenseObjects LicenseObject
    {
      get {return LicenseDefinitions.LicenseObjects;}
    }

    public bool IsEnabledWithCurrentLicense { get; set; }

    /// <summary>
    /// Construction does nothing; the screen is usable only after AddViewsToTheModule has run.
    /// </summary>
    public KernelAwarenessScreenViewModel()
    {        
    }

    /// <summary>
    /// Returns null when ScreenView is not a UserControl, for example before InitViews has run.
    /// </summary>
    public UserControl GetScreenView()
    {
      return ScreenView as UserControl;
    }

    /// <summary>
    /// Each Init method initializes one part and then adds its view to the screen view, so
    /// ScreenView and the parts must already exist.
    /// </summary>
    public void InitAwarenessFeatures()
    {
      InitTasks();
      InitSemaphores();
      InitQueues();
      InitMutexes();
      InitEventFlags();
      InitMemoryPartitions();
      InitMiscellaneous();
      InitConstants();
      InitTimers();
      InitTickLists();
    }

    /// <summary>
    /// Deletes every part and stops listening for symbol-file change events.
    /// </summary>
    public void DeleteScreen()
    {
      TasksFeature.Delete();
      SemaphoresFeature.Delete();
      QueuesFeature.Delete();
      MutexesFeature.Delete();
      EventFlagsFeature.Delete();
      MemoryPartitionsFeature.Delete();
      MiscellaneousFeature.Delete();
      ConstantsFeature.Delete();
      TimersFeature.Delete();
      TickListsFeature.Delete();

      //Unsubscribing from the event changed file updates
      EventAggregator.Unsubscribe<SymbolBrowserGetChangedFilepathsCommandResponse>(OnChangedFilepaths);
    }


    public void Close()
    {        
    }

    CommunicationSettings Settings { get; set; }
    /// <summary>
    /// Needs InitProperties to have run, since changedSymbolFiles is created there. Settings is
    /// stored first because the ISR viewer and heap chart started later read it.
    /// </summary>
    public void Start(CommunicationSettings settings, Boolean newOS_NetCode)
    {
      Settings = settings;

      isTheApplicationStarted = true;

      // The device and core selection is disabled for the length of the session; Stop enables it
      // again.
      CoreDevice_Enabled = false;

      // Changes queued in a previous session are dropped here; Stop has already applied them to
      // the parts.
      symbolFilesChanged = false;
      changedSymbolFiles.Clear();

      TasksFeature.Start(settings, newOS_NetCode);
      MiscellaneousFeature.Start(settings, newOS_NetCode);
      SemaphoresFeature.Start(settings, newOS_NetCode);
      MutexesFeature.Start(settings, newOS_NetCode);
      EventFlagsFeature.Start(settings, newOS_NetCode);
      QueuesFeature.Start(settings, newOS_NetCode);
      MemoryPartitionsFeature.Start(settings, newOS_NetCode);
      ConstantsFeature.Start(settings, newOS_NetCode);
      TimersFeature.Start(settings, newOS_NetCode);
      TickListsFeature.Start(settings, newOS_NetCode);

      // Resolves the toolbar symbols, queues their reads, asks for the statistics-enable flag and
      // starts the ISR viewer.
      StartKernelAwarenessToolbarSymbols();

      // Command States
      ResetStatisticsCommand.RaiseCanExecuteChanged();
      // The reset command's CanExecute reads isTheApplicationStarted, so it is refreshed after the
      // flag changes.
      AutoFitCommand.RaiseCanExecuteChanged();
    }

    /// <summary>
    /// Ends a session: symbol-file changes that arrived while running are passed to the parts
    /// before they stop, then charts, parts, toolbar symbols and ISR viewer are stopped.
    /// </summary>
    public void Stop()
    {
      //Take care of new changed symbol files before.
      //Take care of new changed symbol files
      if (symbolFilesChanged)
      {
        // The queued list and flag are not cleared here; Start clears them.
        foreach (var eventFlagsChangedFile in changedSymbolFiles)
        {
          UpdateChangedSymbolFile(eventFlagsChangedFile);
        }
      }

      // Clearing the flag first means later symbol-file events are applied at once instead of
      // queued.
      isTheApplicationStarted = false;

      CoreDevice_Enabled = true;

      // Stops the CPU and heap charts whatever the statistics-enable flag last said.
      StopChart();

      TasksFeature.Stop();
      MiscellaneousFeature.Stop();
      SemaphoresFeature.Stop();
      MutexesFeature.Stop();
      EventFlagsFeature.Stop();
      QueuesFeature.Stop();
      MemoryPartitionsFeature.Stop();
      ConstantsFeature.Stop();
      TimersFeature.Stop();
      TickListsFeature.Stop();

      // Empties AddedSymbols so the next Start does not add the strip symbols twice.
      StopKernelAwarenessToolbarSymbols();

      // Command States
      ResetStatisticsCommand.RaiseCanExecuteChanged();
      AutoFitCommand.RaiseCanExecuteChanged();
    }

    /// <summary>
    /// Inits this instance > ViewModel properties.
    /// </summary>
    public void InitProperties()
    {
      //Add the new Screen Part VMs
      EventFlagsFeature = new EventFlags.EventFlagsViewModel();
      // The parts are created before their AwarenessModel back references are set, and both happen
      // before any Init call in InitAwarenessFeatures.
      MemoryPartitionsFeature = new MemoryPartitions.MemoryPartitionsViewModel();
      MiscellaneousFeature = new Miscellaneous.MiscellaneousViewModel();
      MutexesFeature = new Mutexes.MutexesViewModel();
      QueuesFeature = new Queues.QueuesViewModel();
      SemaphoresFeature = new Semaphores.SemaphoresViewModel();
      TasksFeature = new Tasks.TasksViewModel();
      ConstantsFeature = new Constants.ConstantsViewModel();
      TimersFeature = new Timers.TimersViewModel();
      TickListsFeature = new TickLists.TickListsViewModel();

      EventFlagsFeature.AwarenessModel = this;
      MemoryPartitionsFeature.AwarenessModel = this;
      MiscellaneousFeature.AwarenessModel = this;
      MutexesFeature.AwarenessModel = this;
      QueuesFeature.AwarenessModel = this;
      SemaphoresFeature.AwarenessModel = this;
      TasksFeature.AwarenessModel = this;
      ConstantsFeature.AwarenessModel = this;
      TimersFeature.AwarenessModel = this;
      TickListsFeature.AwarenessModel = this;


      // Commands, CPU usage state, symbol lists and selection are reset to their starting values
      // below.
      isTheApplicationStarted = false;

      // Reset-statistics can run only during a session; auto-fit can always run.
      ResetStatisticsCommand = new DelegateCommand<object>(ExecuteResetStatisticsCommand, CanExecuteResetStatisticsCommand);
      AutoFitCommand = new DelegateCommand<object>(ExecuteAutoFitCommand, CanExecuteAutoFitCommand);

      CpuUsageValue = DefaulCpuUsageValue;
      IsCpuUsageEnabled = false;
      isCpuUsageMaxEnabled = false;
      CpuUsageSymbolName = String.Empty;

      // AddedSymbols holds the strip symbols that resolved to an address on the last Start.
      AddedSymbols = new Collection<ProbeSymbol>();
      symbolFilesChanged = false;
      changedSymbolFiles = new List<SymbolBrowserGetChangedFilepathsCommandResponse>();

      UpdateWhenVisible = true;

      // Tasks is the part recorded as active until SetEnabledFeature chooses another.
      CurrentEnabledFeature = KernelAwarenessPart.Tasks;

      // If this differs from the field's current value, the setter runs SetActiveScreenId, which
      // uses KernelAwarenessScreenModel and the parts created above.
      Selected_Device = CCES_Device_Id.Device0;
      // Selected_Core only refreshes the screen id during a session, so this assignment just
      // stores the value.
      Selected_Core = CCES_Processor_Id.NoCore_NoProcessor;

      CoreDevice_Enabled = true;

      // Registers OnChangedFilepaths for symbol-file change events.
      SubscribeToCommands();
    }

    /// <summary>
    /// Display text built by GetVersionNumber, such as "Version 3.02.01".
    /// </summary>
    public String Version_Nbr
    {
      get { return _versionNbr; }
      set
      {
        _versionNbr = value;
        OnPropertyChanged("Version_Nbr");
      }
    }

    /// <summary>
    /// Holds the current Screen Part enabled.
    /// </summary>
    public KernelAwarenessPart CurrentEnabledFeature { get; set; }

    /// <summary>
    /// Reads and writes through KernelAwarenessScreenModel, raising a change notification only when
    /// the text differs.
    /// </summary>
    public string ScreenHeader
    {
      get { return KernelAwarenessScreenModel.ScreenHeader; }
      set
      {
        if (value == KernelAwarenessScreenModel.ScreenHeader)
          return;

        KernelAwarenessScreenModel.ScreenHeader = value;
        OnPropertyChanged("ScreenHeader");
      }
    }

    /// <summary>
    /// Current CPU usage after the version-dependent scaling in UpdateToolbarSymbols; notifies only
    /// on change.
    /// </summary>
    public double CpuUsageValue
    {
      get { return _cpuUsageValue; }
      set
      {
        if (_cpuUsageValue != value)
        {
          _cpuUsageValue = value;
          OnPropertyChanged("CpuUsageValue");
        }
      }
    }

    /// <summary>
    /// Peak CPU usage, scaled the same way as CpuUsageValue.
    /// </summary>
    public double CpuUsageMaxValue
    {
      get { return _cpuUsageMaxValue; }
      set
      {
        if (_cpuUsageMaxValue != value)
        {
          _cpuUsageMaxValue = value;
          OnPropertyChanged("CpuUsageMaxValue");
        }
      }
    }

    /// <summary>
    /// True when the current CPU usage symbol resolved to an address on the last Start.
    /// </summary>
    public bool IsCpuUsageEnabled
    {
      get
      {
        return isCpuUsageEnabled;
      }
      set
      {
        if (isCpuUsageEnabled == value)
          return;

        isCpuUsageEnabled = value;
        OnPropertyChanged("IsCpuUsageEnabled");
      }
    }

    /// <summary>
    /// True when the peak CPU usage symbol resolved to an address on the last Start.
    /// </summary>
    public bool IsCpuUsageMaxEnabled
    {
      get
      {
        return isCpuUsageMaxEnabled;
      }
      set
      {
        if (isCpuUsageMaxEnabled == value)
          return;

        isCpuUsageMaxEnabled = value;
        OnPropertyChanged("IsCpuUsageMaxEnabled");
      }
    }

    /// <summary>
    /// Name of the CPU usage symbol, set by SetSymbolsUsedOnTheStrip on every Start whether or not
    /// the symbol resolved.
    /// </summary>
    public String CpuUsageSymbolName
    {
      get
      {
        return cPuUsageSymbolName;
      }
      set
      {
        if (cPuUsageSymbolName == value)
          return;

        cPuUsageSymbolName = value;
        OnPropertyChanged("CpuUsageSymbolName");
      }
    }

    /// <summary>
    /// Created in InitProperties; null before it runs.
    /// </summary>
    public DelegateCommand<object> ResetStatisticsCommand { get; private set; }
    public DelegateCommand<object> AutoFitCommand { get; private set; }

    public KernelAwarenessScreenModel KernelAwarenessScreenModel { get; set; }
    public AwarenessType AwarenessScreenType { get { return AwarenessType.KernelAwarenessScreen; } }
    /// <summary>
    /// Used as the owner id when ExecuteResetStatisticsCommand sends writes.
    /// </summary>
    public String ScreenId { get { return KernelAwarenessScreenModel.RegisteredName; } }

    /// <summary>
    /// Each of these three accessors returns null unless ScreenView is a KernelAwarenessScreenView,
    /// so callers check before use.
    /// </summary>
    private CPUUsageChart MainChart
    {
      get
      {
        var view = ScreenView as KernelAwarenessScreenView;
        return view != null ? view.MainChart : null;
      }
    }

    private Heap_UsageChart HeapChart
    {
      get
      {
        var view = ScreenView as KernelAwarenessScreenView;
        return view != null ? view.HeapChart : null;
      }
    }

    private ISR_UsageViewer ISR_Viewer
    {
      get 
      {
        var view = ScreenView as KernelAwarenessScreenView;
        return view != null ? view.isrViewer : null;
      }
    }


    /// <summary>
    /// Any change here refreshes the active screen id, even outside a session, so the model's
    /// active symbol set follows the device.
    /// </summary>
    public CCES_Device_Id Selected_Device
    {
      get { return _selectedDevice; }
      set 
      {
        if (_selectedDevice != value)
        {
          _selectedDevice = value;
          OnDevice_Core_Changed();

          OnPropertyChanged("Selected_Device");        
        }
      }
    }

    /// <summary>
    /// Unlike Selected_Device, a core change refreshes the screen id only during a session.
    /// </summary>
    public CCES_Processor_Id Selected_Core
    {
      get { return _selectedCore; }
      set
      {
        if (_selectedCore != value)
        {
          _selectedCore = value;
          if (isTheApplicationStarted)
            OnDevice_Core_Changed();

          OnPropertyChanged("Selected_Core");
        }
      }
    }

    /// <summary>
    /// Set by Set_Screen_Layout; visible only for the AnalogDevices settings type.
    /// </summary>
    public Visibility CoreDevice_Visibility
    {
      get { return _coreDevice_Visibility; }
      set { _coreDevice_Visibility = value; OnPropertyChanged("CoreDevice_Visibility"); }
    }

    /// <summary>
    /// False during a session and true otherwise; the setter notifies even when the value is
    /// unchanged.
    /// </summary>
    public Boolean CoreDevice_Enabled
    {
      get { return _coreDevice_Enabled; }
      set { _coreDevice_Enabled = value; OnPropertyChanged("CoreDevice_Enabled"); }
    }


    /// <summary>
    /// One part view model per kernel object kind; all are assigned in InitProperties and each
    /// lifecycle call here goes to all ten.
    /// </summary>
    public IAwarenessScreenPart EventFlagsFeature { get; set; }
    public IAwarenessScreenPart MemoryPartitionsFeature { get; set; }
    public IAwarenessScreenPart MiscellaneousFeature { get; set; }
    public IAwarenessScreenPart MutexesFeature { get; set; }
    public IAwarenessScreenPart QueuesFeature { get; set; }
    public IAwarenessScreenPart SemaphoresFeature { get; set; }
    public IAwarenessScreenPart TasksFeature { get; set; }
    public IAwarenessScreenPart ConstantsFeature { get; set; }
    public IAwarenessScreenPart TimersFeature { get; set; }
    public IAwarenessScreenPart TickListsFeature { get; set; }

    /// <summary>
    /// Created by InitViews as a KernelAwarenessScreenView bound back to this view model.
    /// </summary>
    internal IView ScreenView { get; set; }

    /// <summary>
    /// Strip symbols that resolved on Start; each is queued for reading under the "AUX" id and
    /// cleared on Stop.
    /// </summary>
    private Collection<ProbeSymbol> AddedSymbols { get; set; }
    /// <summary>
    /// Looks up a symbol through the screen model. Under the AnalogDevices settings type the
    /// selected device and core are passed too, so the same name can resolve differently per core.
    /// </summary>
    public ProbeSymbol GetSymbolInformation(string name, Boolean hardCodedSymbol, Boolean searchByMemoryAddress)
    {
      if (_current_Selected_Interface == SettingsType.AnalogDevices_Settings)
      {
        return KernelAwarenessScreenModel.GetSymbolInformation(name, hardCodedSymbol, searchByMemoryAddress, Selected_Device, Selected_Core);
      }

      return KernelAwarenessScreenModel.GetSymbolInformation(name, hardCodedSymbol, searchByMemoryAddress);
    }

    /// <summary>
    /// Formats the raw value with the symbol's data type and size, then hands the update to the
    /// strip handler, which ignores symbols it does not know.
    /// </summary>
    public void Update(ControlUpdate update)
    {
      update.FormattedValue = update.Symbol.DataType.GetFormattedValue(update.Symbol.SizeInBytes, update.Value);
      UpdateToolbarSymbols(update);
    }

    public Boolean UpdateWhenVisible { get; set; }

    /// <summary>
    /// Builds the id of the visible section as the registered name, an underscore and the part
    /// name; for a registered name "KA1" with Queues active this gives "KA1_Queues". An unlisted
    /// part leaves just "KA1_".
    /// </summary>
    internal void SetActiveScreenId()
    {
      var screenId = KernelAwarenessScreenModel.RegisteredName + "_";
      switch (CurrentEnabledFeature)
      {
        case KernelAwarenessPart.Tasks:
          {
            screenId += "Tasks";
            break;
          }
        case KernelAwarenessPart.Semaphores:
          {
            screenId += "Semaphores";
            break;
          }
        case KernelAwarenessPart.Queues:
          {
            screenId += "Queues";
            break;
          }
        case KernelAwarenessPart.Mutexes:
          {
            screenId += "Mutexes";
            break;
          }
        case KernelAwarenessPart.EventFlags:
          {
            screenId += "EventFlags";
            break;
          }
        case KernelAwarenessPart.MemoryPartitions:
          {
            screenId += "MemoryPartitions";
            break;
          }
        case KernelAwarenessPart.Miscellaneous:
          {
            screenId += "Miscellaneous";
            break;
          }
        case KernelAwarenessPart.Constants:
          {
            screenId += "Constants";
            break;
          }
        case KernelAwarenessPart.Timers:
          {
            screenId += "Timers";
            break;
          }
        case KernelAwarenessPart.TickLists:
          {
            screenId += "TickLists";
            break;
          }
      }

      // The previous id is read before it is overwritten so the model can swap the symbols of the
      // old section for those of the new one.
      var previousValue = KernelAwarenessScreenModel.CurrentActiveScreenIdSection;
      KernelAwarenessScreenModel.CurrentActiveScreenIdSection = screenId;

      //This will remove the symbols associated to the previous screen part.
      KernelAwarenessScreenModel.SetActiveSymbolsCommand(previousValue, screenId);


      // Update symbols only if the application is started
      if (isTheApplicationStarted)
      switch (CurrentEnabledFeature)
      {
        case KernelAwarenessPart.Tasks:
          {
            TasksFeature.Reset();
            break;
          }
        case KernelAwarenessPart.Semaphores:
          {
            SemaphoresFeature.Reset();
            break;
          }
        case KernelAwarenessPart.Queues:
          {
            QueuesFeature.Reset();
            break;
          }
        case KernelAwarenessPart.Mutexes:
          {
            MutexesFeature.Reset();
            break;
          }
        case KernelAwarenessPart.EventFlags:
          {
            EventFlagsFeature.Reset();
            break;
          }
        case KernelAwarenessPart.MemoryPartitions:
          {
            MemoryPartitionsFeature.Reset();
            break;
          }
        case KernelAwarenessPart.Miscellaneous:
          {
            MiscellaneousFeature.Reset();
            break;
          }
        case KernelAwarenessPart.Constants:
          {
            ConstantsFeature.Reset();
            break;
          }
        case KernelAwarenessPart.Timers:
          {
            TimersFeature.Reset();
            break;
          }
        case KernelAwarenessPart.TickLists:
          {
            TickListsFeature.Reset();
            break;
          }
      }
    }

    /// <summary>
    /// Produces a configuration element with one properties child holding the device and core as
    /// enum names, e.g. deviceId="Device0".
    /// </summary>
    internal XElement GetXMLStructure(String fileName, Boolean isSaveAsCall)
    {
      var node = new XElement("configuration");
      var prop = new XElement("properties");
      prop.SetAttributeValue("deviceId", Selected_Device);
      prop.SetAttributeValue("coreID", Selected_Core);
      node.Add(prop);

      return node;
    }

    /// <summary>
    /// Expects the node that contains the configuration element, not the configuration element
    /// itself. Missing parts or unparsable names leave the current selection as it is, and any
    /// exception is swallowed.
    /// </summary>
    internal void SetXMLStructure(XElement node, String workspacePath)
    {
      try
      {
        if (node != null)
        {
          var config = node.Element("configuration");
          if (config != null)
          {
            var prop = config.Element("properties");
            if (prop != null)
            {
              var deviceId = prop.Attribute("deviceId");
              var core_id = prop.Attribute("coreID");

              //set it back to the previous value
              CCES_Device_Id device_Id;
              // Names are matched ignoring case; the device is restored before the core.
              if (deviceId != null && Enum.TryParse(deviceId.Value, true, out device_Id))
                Selected_Device = device_Id;

              CCES_Processor_Id core_Id;
              if (core_id != null && Enum.TryParse(core_id.Value, true, out core_Id))
                Selected_Core = core_Id;
            }
          }
        }
      }
      catch
      { }
    }

    /// <summary>
    /// Settings type last given to Set_Screen_Layout; GetSymbolInformation uses it to decide
    /// whether device and core go into the lookup.
    /// </summary>
    SettingsType _current_Selected_Interface;
    /// <summary>
    /// Records the settings type and shows the device and core selectors only for AnalogDevices
    /// settings.
    /// </summary>
    internal void Set_Screen_Layout(SettingsType settings)
    {
      _current_Selected_Interface = settings;
      if (settings == SettingsType.AnalogDevices_Settings)
        CoreDevice_Visibility = Visibility.Visible;
      else
        CoreDevice_Visibility = Visibility.Collapsed;
    }

    internal void EnableUpdates()
    {
    }

    /// <summary>
    /// This method is called only after creation and setting up of the IAwarenessScreenPart.
    /// It subscribes only some of the available configurations.
    /// </summary>
    internal void AddViewsToTheModule(XElement screenProperties = null)
    {
      // Order matters: the view must exist before the parts add their views to it, and the parts
      // must exist before they are initialized. The ISR check needs the view's ISR viewer, and the
      // saved device and core are restored last.
      InitViews();
      InitProperties();
      InitAwarenessFeatures();

      Check_ISR_StatusVars();

      SetXMLStructure(screenProperties, String.Empty);
    }

    /// <summary>
    /// Disables every part, then enables just the requested one; an unlisted part leaves all
    /// disabled. Afterwards the screen id and active symbols are refreshed.
    /// </summary>
    internal void SetEnabledFeature(KernelAwarenessPart enabledPart)
    {
      EventFlagsFeature.IsEnabled = false;
      MemoryPartitionsFeature.IsEnabled = false;
      MiscellaneousFeature.IsEnabled = false;
      MutexesFeature.IsEnabled = false;
      QueuesFeature.IsEnabled = false;
      SemaphoresFeature.IsEnabled = false;
      TasksFeature.IsEnabled = false;
      ConstantsFeature.IsEnabled = false;
      TimersFeature.IsEnabled = false;
      TickListsFeature.IsEnabled = false;

      CurrentEnabledFeature = enabledPart;
      switch (enabledPart)
      {
        case KernelAwarenessPart.EventFlags:
          {
            EventFlagsFeature.IsEnabled = true;
            break;
          }
        case KernelAwarenessPart.MemoryPartitions:
          {
            MemoryPartitionsFeature.IsEnabled = true;
            break;
          }
        case KernelAwarenessPart.Miscellaneous:
          {
            MiscellaneousFeature.IsEnabled = true;
            break;
          }
        case KernelAwarenessPart.Mutexes:
          {
            MutexesFeature.IsEnabled = true;
            break;
          }
        case KernelAwarenessPart.Queues:
          {
            QueuesFeature.IsEnabled = true;
            break;
          }
        case KernelAwarenessPart.Semaphores:
          {
            SemaphoresFeature.IsEnabled = true;
            break;
          }
        case KernelAwarenessPart.Tasks:
          {
            TasksFeature.IsEnabled = true;
            break;
          }
        case KernelAwarenessPart.Constants:
          {
            ConstantsFeature.IsEnabled = true;
            break;
          }
        case KernelAwarenessPart.Timers:
          {
            TimersFeature.IsEnabled = true;
            break;
          }
        case KernelAwarenessPart.TickLists:
          {
            TickListsFeature.IsEnabled = true;
            break;
          }
      }

      SetActiveScreenId();
    }

    /// <summary>
    /// Refreshes the active screen id when the device or the core changes
    /// </summary>
    void OnDevice_Core_Changed()
    {
      // Refreshes the screen id, which also resets the active part during a session.
      SetActiveScreenId();
    }

    #region Subscribe to Commands

    /// <summary>
    /// Subscribes only some of the available configurations.
    /// </summary>
    private void SubscribeToCommands()
    {
      //Subscribing to the event changed file updates
      EventAggregator.Unsubscribe<SymbolBrowserGetChangedFilepathsCommandResponse>(OnChangedFilepaths);
      // The unsubscribe just before this line pairs with the one in DeleteScreen.
      EventAggregator.Subscribe<SymbolBrowserGetChangedFilepathsCommandResponse>(OnChangedFilepaths);
    }

    #endregion

    #region SymbolBrowserGetChangedFilepathsCommand Event Triggered

    /// <summary>
    /// Outside a session a change goes to the parts at once. During a session it is queued and
    /// applied by Stop, so running parts keep their symbol references until then.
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
    /// Updates the the files that have changed
    /// </summary>
    /// <param name="command"></param>
    private void UpdateChangedSymbolFile(SymbolBrowserGetChangedFilepathsCommandResponse command)
    {
      //Call 'OnChangedFilepaths' on every Kernel Screen Part VM in order to update those references if needed
      TasksFeature.OnChangedFilepaths(command);
      // Every part gets the same change response and decides for itself whether any of its
      // references are affected.
      SemaphoresFeature.OnChangedFilepaths(command);
      QueuesFeature.OnChangedFilepaths(command);
      MutexesFeature.OnChangedFilepaths(command);
      EventFlagsFeature.OnChangedFilepaths(command);
      MemoryPartitionsFeature.OnChangedFilepaths(command);
      MiscellaneousFeature.OnChangedFilepaths(command);
      ConstantsFeature.OnChangedFilepaths(command);
      TimersFeature.OnChangedFilepaths(command);
      TickListsFeature.OnChangedFilepaths(command);
    }

    /// <summary>
    /// Enqueues the changed symbol file.
    /// </summary>
    /// <param name="command">The command.</param>
    private void EnqueueChangedSymbolFile(SymbolBrowserGetChangedFilepathsCommandResponse command)
    {
      // Responses pile up in arrival order until Stop replays them; Start clears them.
      changedSymbolFiles.Add(command);
    }

    #endregion

    /// <summary>
    /// Inits the views
    /// </summary>
    void InitViews()
    {
      // The view is built for the model's screen type and keeps a reference back to this view
      // model.
      ScreenView = new KernelAwarenessScreenView(KernelAwarenessScreenModel.ScreenType)
      {
        ViewModelReference = this
      };
    }

    #region Init Awareness Features

    /// <summary>
    /// Init the Tasks Feature
    /// </summary>
    private void InitTasks()
    {
      // Each InitX method initializes the part before adding its view, so the view added comes
      // from the initialized part.
      TasksFeature.Init();
      AddTasksView();
    }


    /// <summary>
    /// Init the Semaphore Feature
    /// </summary>
    private void InitSemaphores()
    {
      SemaphoresFeature.Init();
      AddSemaphoresView();
    }

    /// <summary>
    /// Init the Queue Feature
    /// </summary>
    private void InitQueues()
    {
      QueuesFeature.Init();
      AddQueuesView();
    }

    /// <summary>
    /// Init the Mutex Feature
    /// </summary>
    private void InitMutexes()
    {
      MutexesFeature.Init();
      AddMutexesView();
    }

    /// <summary>
    /// Init the EventFlags Feature
    /// </summary>
    private void InitEventFlags()
    {
      EventFlagsFeature.Init();
      AddEventFlagsView();
    }

    /// <summary>
    /// Init the MemoryPartition Feature
    /// </summary>
    private void InitMemoryPartitions()
    {
      MemoryPartitionsFeature.Init();
      AddMemoryPartitionsView();
    }

    /// <summary>
    /// Init the Miscellaneous Feature
    /// </summary>
    private void InitMiscellaneous()
    {
      MiscellaneousFeature.Init();
      AddMiscellaneousView();
    }

    /// <summary>
    /// Init the Constants Feature
    /// </summary>
    private void InitConstants()
    {
      ConstantsFeature.Init();
      AddConstantsView();
    }

    /// <summary>
    /// Init the Timers Feature
    /// </summary>
    private void InitTimers()
    {
      TimersFeature.Init();
      AddTimersView();
    }

    /// <summary>
    /// Init the Tick Lists Feature
    /// </summary>
    private void InitTickLists()
    {
      TickListsFeature.Init();
      AddTickListsView();
    }


    #endregion

    #region AddViews

    /// <summary>
    /// Add Tasks View to the Screen view
    /// </summary>
    private void AddTasksView()
    {
      // Each AddXView method puts the part's view under its KernelAwarenessPart key and does
      // nothing when ScreenView is not a KernelAwarenessScreenView.
      var view = ScreenView as KernelAwarenessScreenView;
      if (view != null) view.AddAwarenessPart(TasksFeature.KernelAwarenessPart, TasksFeature.GetView());
    }

    /// <summary>
    /// Add Semaphores View to the Screen view
    /// </summary>
    private void AddSemaphoresView()
    {
      var view = ScreenView as KernelAwarenessScreenView;
      if (view != null) view.AddAwarenessPart(SemaphoresFeature.KernelAwarenessPart, SemaphoresFeature.GetView());
    }

    /// <summary>
    /// Add Queues View to the Screen view
    /// </summary>
    private void AddQueuesView()
    {
      var view = ScreenView as KernelAwarenessScreenView;
      if (view != null) view.AddAwarenessPart(QueuesFeature.KernelAwarenessPart, QueuesFeature.GetView());
    }

    /// <summary>
    /// Add Mutexes View to the Screen view
    /// </summary>
    private void AddMutexesView()
    {
      var view = ScreenView as KernelAwarenessScreenView;
      if (view != null) view.AddAwarenessPart(MutexesFeature.KernelAwarenessPart, MutexesFeature.GetView());
    }

    /// <summary>
    /// Add EventFlags View to the Screen view
    /// </summary>
    private void AddEventFlagsView()
    {
      var view = ScreenView as KernelAwarenessScreenView;
      if (view != null) view.AddAwarenessPart(EventFlagsFeature.KernelAwarenessPart, EventFlagsFeature.GetView());
    }

    /// <summary>
    /// Add MemoryPartitions View to the Screen view
    /// </summary>
    private void AddMemoryPartitionsView()
    {
      var view = ScreenView as KernelAwarenessScreenView;
      if (view != null) view.AddAwarenessPart(MemoryPartitionsFeature.KernelAwarenessPart, MemoryPartitionsFeature.GetView());
    }

    /// <summary>
    /// Add Miscellaneous View to the Screen view
    /// </summary>
    private void AddMiscellaneousView()
    {
      var view = ScreenView as KernelAwarenessScreenView;
      if (view != null) view.AddAwarenessPart(MiscellaneousFeature.KernelAwarenessPart, MiscellaneousFeature.GetView());
    }

    /// <summary>
    /// Adds the constants view.
    /// </summary>
    private void AddConstantsView()
    {
      var view = ScreenView as KernelAwarenessScreenView;
      if (view != null) view.AddAwarenessPart(ConstantsFeature.KernelAwarenessPart, ConstantsFeature.GetView());
    }

    /// <summary>
    /// Adds the timers view.
    /// </summary>
    private void AddTimersView()
    {
      var view = ScreenView as KernelAwarenessScreenView;
      if (view != null) view.AddAwarenessPart(TimersFeature.KernelAwarenessPart, TimersFeature.GetView());
    }

    /// <summary>
    /// Adds the tick lists view.
    /// </summary>
    private void AddTickListsView()
    {
      var view = ScreenView as KernelAwarenessScreenView;
      if (view != null) view.AddAwarenessPart(TickListsFeature.KernelAwarenessPart, TickListsFeature.GetView());
    }
    #endregion

    #region Pin, Unpin and Auto Fit Column Width

    /// <summary>
    /// Auto-fit is always available, in or out of a session.
    /// </summary>
    private Boolean CanExecuteAutoFitCommand(Object arg)
    {
      return true;
    }

    /// <summary>
    /// Runs auto-fit on every part, not just the visible one.
    /// </summary>
    private void ExecuteAutoFitCommand(Object obj)
    {
      EventFlagsFeature.ExecuteAutoFit();
      MemoryPartitionsFeature.ExecuteAutoFit();
      MiscellaneousFeature.ExecuteAutoFit();
      MutexesFeature.ExecuteAutoFit();
      QueuesFeature.ExecuteAutoFit();
      SemaphoresFeature.ExecuteAutoFit();
      TasksFeature.ExecuteAutoFit();
      ConstantsFeature.ExecuteAutoFit();
      TimersFeature.ExecuteAutoFit();
      TickListsFeature.ExecuteAutoFit();
    }

    #endregion

    #region Toolbar commands

    /// <summary>
    /// Writes the reset value to the reset-flag symbol and zero to the interrupt-disable maximum
    /// count symbol. Each write happens only when that symbol resolved to an address.
    /// </summary>
    private void ExecuteResetStatisticsCommand(object arg)
    {
      var toolbarSymbol = GetSymbolInformation(ResetStatisticsSymbolName, true, false);
      if (!toolbarSymbol.MemoryAddressInHex.Equals(MemoryAddressZero))
      {
        var valueToSend = GetByteInformation(toolbarSymbol, ValueToResetTheStatistics);
        SendSymbolsToDataSupervisor(toolbarSymbol, valueToSend);
      }
      var toolbarSymbol_CPU_usage = GetSymbolInformation("CPU_IntDisMeasMax_cnts", true, false);
      if (!toolbarSymbol_CPU_usage.MemoryAddressInHex.Equals(MemoryAddressZero))
      {
        var valueToSend = GetByteInformation(toolbarSymbol_CPU_usage, 0);
        SendSymbolsToDataSupervisor(toolbarSymbol_CPU_usage, valueToSend);
      }
    }

    /// <summary>
    /// Sends a write of the given bytes under this screen's id.
    /// </summary>
    private void SendSymbolsToDataSupervisor(ProbeSymbol assignedSymbol, Byte[] valueToWrite)
    {
      SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(assignedSymbol, this, ScreenId,
        TargetTaskType.TaskType.Write, 0, valueToWrite, false, false, true);
    }

    /// <summary>
    /// Sends a request of the given task type and count under the "AUX" id, with no data.
    /// </summary>
    private void SendSymbolsToDataSupervisor(ProbeSymbol assignedSymbol, int count, TargetTaskType.TaskType task)
    {
      SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(assignedSymbol, this, "AUX",
        task, count, null, false, false, true);
    }

    /// <summary>
    /// Queues a plain read under the "AUX" id for every strip symbol that resolved on this Start.
    /// </summary>
    private void AddExpressionsToDataSupervisor()
    {
      foreach (var symbol in AddedSymbols)
      {
        SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(symbol, this, "AUX",
          TargetTaskType.TaskType.Read, 0, null, false, false, true);
      }
    }

    private Boolean CanExecuteResetStatisticsCommand(object arg)
    {
      return isTheApplicationStarted;
    }

    #endregion

    #region Kernel Awareness Toolbar

    /// <summary>
    /// Resolves the strip symbols before queuing their reads; AddExpressionsToDataSupervisor sends
    /// whatever AddedSymbols holds at that moment.
    /// </summary>
    private void StartKernelAwarenessToolbarSymbols()
    {
      SetSymbolsUsedOnTheStrip();
      AddExpressionsToDataSupervisor();

      // The answer, once it reaches Update, lands in the OSDbg_StatTaskEn case, which starts or
      // stops the charts.
      AskForStatisticsCheck();

      //Initialize the symbols defined on the ISR strip device; 
      Start_ISR_Viewer();
    }

    private void StopKernelAwarenessToolbarSymbols()
    {
      AddedSymbols.Clear();

      Stop_ISR_Viewer();
    }

    /// <summary>
    /// Requests the statistics-enable flag as a read-with-counter with a count of one, without
    /// checking whether it resolved.
    /// </summary>
    private void AskForStatisticsCheck()
    {
      var checkForStatSym = GetSymbolInformation(OSDbg_StatTaskEn_SymbolName, true, false);
      SendSymbolsToDataSupervisor(checkForStatSym, 1, TargetTaskType.TaskType.ReadWithCounter);
    }

    /// <summary>
    /// Routes a formatted value by symbol name. The CPU usage cases divide by 100 unless a known
    /// version is below 30201. A reading of "4550" gives 45.5 at version 30300 but stays 4550 at
    /// version 30000; while the version number is still zero the division always applies.
    /// </summary>
    private void UpdateToolbarSymbols(ControlUpdate update)
    {
      switch (update.Symbol.Name)
      {
        case OsStatTaskCpuUsageName:
          {            
            double value;
            if (Double.TryParse(update.FormattedValue.ToString(), out value))
            {
              value /= 100;
              if (OSDbg_VersionNumber != 0)
              if (OSDbg_VersionNumber < 30201)
                value *= 100;

              CpuUsageValue = value;

              // Update the CPUUsage chart
              if (MainChart != null)
                MainChart.OnCpuUsageValueChanged(CpuUsageValue);
            }
            break;
          }

        // The version is parsed as a number for the scaling checks and also formatted for display.
        case OsDbgVersionNbrSymbolName:
          {
            double version;
            if (Double.TryParse(update.FormattedValue.ToString(), out version))
              OSDbg_VersionNumber = version;
            // Version_Nbr is set even when the value does not parse as a number. In that case it
            // reads only "Version ", and OSDbg_VersionNumber keeps its previous value.
            Version_Nbr = GetVersionNumber(update.FormattedValue);
            break;
          }

        case OsStatTaskCpuUsageMaxName:
          {
            double value;
            if (Double.TryParse(update.FormattedValue.ToString(), out value))
            {
              // The peak value is scaled with the same version check that is applied to the
              // current usage, so both values are shown in the same scale.
              value /= 100;
              if (OSDbg_VersionNumber != 0)
              if (OSDbg_VersionNumber < 30201)
                value *= 100;
              CpuUsageMaxValue = value;

              // Update the CPUUsage chart
              if (MainChart != null)
                MainChart.OnPeakValueChanged(CpuUsageMaxValue);
            }
          }
          break;
        // A parsed value equal to SymbolSchedulingNumber starts the CPU and heap charts; any other
        // parsed value stops them, and unparsable text changes nothing.
        case OSDbg_StatTaskEn_SymbolName:
          {
            Int32 value;
            if (Int32.TryParse(update.FormattedValue.ToString(), out value))
            {
              if (value == SymbolSchedulingNumber)
              {
                StartChart();
              }
              else
              {
                StopChart();                                                
              }
            }
            break;
          }
      }
    }

    /// <summary>
    /// Formats an integer version with "#-##-##" and turns the dashes into dots, so 30201 becomes
    /// "3-02-01" and then "Version 3.02.01". Non-integer text yields just "Version ".
    /// </summary>
    private String GetVersionNumber(Object value)
    {
      var versionString = value.ToString();

      int version;
      var versionStr = String.Empty;

      if (Int32.TryParse(versionString, out version))
      {
        versionStr = version.ToString("#-##-##");
        versionStr = versionStr.Replace("-", ".");
      }
      return "Version " + versionStr;
    }

    #region ISR_Strip commands

    /// <summary>
    /// Starts the ISR viewer with the settings stored by Start, if the view provides one.
    /// </summary>
    private void Start_ISR_Viewer()
    {
      if (ISR_Viewer != null)
        ISR_Viewer.Start(Settings);
    }

    private void Stop_ISR_Viewer()
    {
      if (ISR_Viewer != null)
        ISR_Viewer.Stop();
    }

    #endregion

    #region Heap Usage

    /// <summary>
    /// Starts the CPU chart and the heap chart; the heap chart gets the stored settings and
    /// GetSymbolInformation for its own lookups.
    /// </summary>
    private void StartChart()
    {
      if (MainChart != null)
      MainChart.Start();

      if (HeapChart != null)
      HeapChart.Start(Settings, GetSymbolInformation);
    }

    /// <summary>
    /// Stops both charts when present; called from Stop and when the statistics-enable flag is not
    /// one.
    /// </summary>
    private void StopChart()
    {
      if (MainChart != null)
      MainChart.Stop();

      if (HeapChart != null)
      HeapChart.Stop();
    }

    #endregion

    /// <summary>
    /// Sets the ISR stack vars status.
    /// The OS data structure does not provide the OSISRUsed  or OSISRFree statuses. To avoid erroneous values it is left as a 
    /// debug feature. The line styles for the ISR Stack will only be visible once the 'OS_CFG_ISR_STK_USED' and the 'OS_CFG_ISR_STK_FREE' symbols are added.
    /// </summary>
    void Check_ISR_StatusVars()
    {
      // Both symbols are looked up whether or not the ISR viewer exists.
      var symbol_ISR_Free = GetSymbolInformation(OS_CFG_ISR_STK_FREE, true, false);
      var symbol_ISR_Used = GetSymbolInformation(OS_CFG_ISR_STK_USED, true, false);
      if (ISR_Viewer != null)
      {
        // This local is true only when neither symbol resolved, so the viewer is enabled when at
        // least one of the two has an address.
        var isEnabled = symbol_ISR_Free.MemoryAddressInHex.Equals(MemoryAddressZero) && symbol_ISR_Used.MemoryAddressInHex.Equals(MemoryAddressZero);
        ISR_Viewer.Set_EnabledStatus(!isEnabled, GetSymbolInformation);
      }
    }
    #endregion

    /// <summary>
    /// Resolves the three strip symbols and adds each resolved one to AddedSymbols. Only the two
    /// CPU usage symbols set enable flags; the version symbol is added without one.
    /// </summary>
    private void SetSymbolsUsedOnTheStrip()
    {
      oSStatTaskCpuUsageSymbol = GetSymbolInformation(OsStatTaskCpuUsageName, true, false);
      oSDbgVersionNbrSymbol = GetSymbolInformation(OsDbgVersionNbrSymbolName, true, false);
      oSStatTaskCpuUsageMaxSymbol = GetSymbolInformation(OsStatTaskCpuUsageMaxName, true, false);

      if (!oSStatTaskCpuUsageSymbol.MemoryAddressInHex.Equals(MemoryAddressZero))
      {
        oSStatTaskCpuUsageSymbolAdded = true;
        AddedSymbols.Add(oSStatTaskCpuUsageSymbol);
      }
      else
      {
        oSStatTaskCpuUsageSymbolAdded = false;
      }

      if (!oSStatTaskCpuUsageMaxSymbol.MemoryAddressInHex.Equals(MemoryAddressZero))
      {
        oSStatTaskCpuUsageMaxSymbolAdded = true;
        AddedSymbols.Add(oSStatTaskCpuUsageMaxSymbol);
      }
      else
      {
        oSStatTaskCpuUsageMaxSymbolAdded = false;
      }

      if (!oSDbgVersionNbrSymbol.MemoryAddressInHex.Equals(MemoryAddressZero))
      {
        AddedSymbols.Add(oSDbgVersionNbrSymbol);
      }

      // These flags come from the lookups above, so a symbol that did not resolve leaves its
      // display disabled for the session.
      IsCpuUsageEnabled = oSStatTaskCpuUsageSymbolAdded;
      IsCpuUsageMaxEnabled = oSStatTaskCpuUsageMaxSymbolAdded;
      CpuUsageSymbolName = OsStatTaskCpuUsageName;
    }
  }
}
