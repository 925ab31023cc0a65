/*
 * Defines, as an abstract class with no logic of its own, the contract of the module behind the
 * application menu and toolbar. It covers uVision interface selection and its screen, project,
 * debugger and execution commands, along with workspace file commands, full-screen mode, run and
 * stop, help, registration and update commands. Two mechanisms run side by side: abstract methods
 * that a concrete subclass implements, and delegate-typed properties through which other code
 * hands the module callbacks. Each delegate type matches the signature of one abstract method, so
 * every action has both a slot for a callback and a method to implement. The uVision actions pair
 * a void Execute with a bool CanExecute, the same split WPF's ICommand uses for enablement. No
 * member here calls another, so the subclass and its callers decide the order in which callbacks
 * are assigned and methods are used.
 */
namespace Caltalix.Ucprobe.Infrastructure.Model.AppServices.Modules
{
    using System.Globalization;
    using System.Windows;

    using Caltalix.Ucprobe.Infrastructure.View.Diagram;
    using Caltalix.Ucprobe.Infrastructure.ViewModel.Diagram;

    /// <summary>
    /// Abstract, so it cannot be instantiated, and a subclass must override every abstract member.
    /// Its only state is the backing storage of the callback properties, and each of those is null
    /// until something assigns it.
    /// </summary>
    public abstract class MenuToolbarServices
    {
        /// <summary>
        /// Like every delegate type declared here, this one has exactly the signature of an
        /// abstract method below (here InterfaceSelected_Default: no parameters, no result), so a
        /// method group of that shape can be assigned to its property.
        /// </summary>
        public delegate void InterfaceSelected_Default_Delegate();

        public delegate void InterfaceSelected_uVision_Delegate();

        public delegate void Execute_Show_uVisionScreen_Delegate();

        public delegate bool CanExecute_Show_uVisionScreen_Delegate();

        public delegate void Execute_Hide_uVisionScreen_Delegate();

        public delegate bool CanExecute_Hide_uVisionScreen_Delegate();

        public delegate void Execute_Exit_uVision_Delegate();

        public delegate bool CanExecute_Exit_uVision_Delegate();

        public delegate void Execute_Load_uVisionProject_Delegate();

        public delegate bool CanExecute_Load_uVisionProject_Delegate();

        public delegate void Execute_Close_uVisionProject_Delegate();

        public delegate bool CanExecute_Close_uVisionProject_Delegate();

        public delegate void Execute_Start_uVisionDebugger_Delegate();

        public delegate bool CanExecute_Start_uVisionDebugger_Delegate();

        public delegate void Execute_Stop_uVisionDebugger_Delegate();

        public delegate bool CanExecute_Stop_uVisionDebugger_Delegate();

        public delegate void Execute_Start_uVisionExecution_Delegate();

        public delegate bool CanExectute_Start_uVisionExecution_Delegate();

        public delegate void Execute_Stop_uVisionExecution_Delegate();

        public delegate bool CanExecute_Stop_uVisionExecution_Delegate();

        public delegate void Execute_Reset_uVisionExecution_Delegate();

        public delegate bool CanExecute_Reset_uVisionExecution_Delegate();

        /// <summary>
        /// Running the uVision interface has only a CanExecute delegate and no Execute counterpart
        /// in this class, matching the lone CanExecute_Run_uVisionInterface method.
        /// </summary>
        public delegate bool CanExecute_Run_uVisionInterface_Delegate();

        /// <summary>
        /// Reading and writing the cloud-workspace flag are split into two callback types, each
        /// stored in its own property, so nothing here keeps the getter and setter tied to the same
        /// underlying value.
        /// </summary>
        public delegate bool Get_IsCloudWorkspace();

        public delegate void Set_IsCloudWorkspace(bool value);

        public delegate void AddNewWorkspaceDelegate();

        public delegate void OpenWorkspaceDelegate();

        public delegate void CloseWorkspaceDelegate();

        public delegate void SaveWorkspaceDelegate();

        public delegate void SaveAsWorkspaceDelegate();

        public delegate void SaveAllWorkspacesDelegate();

        public delegate void CloseApplicationDelegate();

        /// <summary>
        /// Returns bool where the neighbouring workspace and application callbacks return void, and
        /// its property further down keeps a protected getter while those around it are public.
        /// </summary>
        public delegate bool FullScreenModeDelegate();

        public delegate void RunDelegate();

        public delegate void StopDelegate();

        public delegate void ShowOptionsDialogDelegate();

        public delegate void ShowUserManualDelegate();

        public delegate void ShowTargetManualDelegate();

        public delegate void ShowSamplesDelegate();

        public delegate void ShowMqttSamplesDelegate();

        public delegate void RegisterProductDelegate();

        public delegate void CheckForUpdatesDelegate();

        /// <summary>
        /// Public setter and protected getter: any code may install the callback, but only subclass
        /// code can read it back or invoke it. Invoking it while it is still unassigned throws
        /// NullReferenceException, so a subclass has to check it or be sure it was set first.
        /// </summary>
        public InterfaceSelected_Default_Delegate InterfaceSelected_Default_Command { protected get; set; }

        public InterfaceSelected_uVision_Delegate InterfaceSelected_uVision_Command { protected get; set; }

        public Execute_Show_uVisionScreen_Delegate Execute_Show_uVisionScreen { protected get; set; }

        public CanExecute_Show_uVisionScreen_Delegate CanExecute_Show_uVisionScreen { protected get; set; }

        public Execute_Hide_uVisionScreen_Delegate Execute_Hide_uVisionScreen { protected get; set; }

        public CanExecute_Hide_uVisionScreen_Delegate CanExecute_Hide_uVisionScreen { protected get; set; }

        public Execute_Exit_uVision_Delegate Execute_Exit_uVision { protected get; set; }

        public CanExecute_Exit_uVision_Delegate CanExecute_Exit_uVision { protected get; set; }

        public Execute_Load_uVisionProject_Delegate Execute_Load_uVisionProject { protected get; set; }

        public CanExecute_Load_uVisionProject_Delegate CanExecute_Load_uVisionProject { protected get; set; }

        public Execute_Close_uVisionProject_Delegate Execute_Close_uVisionProject { protected get; set; }

        public CanExecute_Close_uVisionProject_Delegate CanExecute_Close_uVisionProject { protected get; set; }

        public Execute_Start_uVisionDebugger_Delegate Execute_Start_uVisionDebugger { protected get; set; }

        public CanExecute_Start_uVisionDebugger_Delegate CanExecute_Start_uVisionDebugger { protected get; set; }

        public Execute_Stop_uVisionDebugger_Delegate Execute_Stop_uVisionDebugger { protected get; set; }

        public CanExecute_Stop_uVisionDebugger_Delegate CanExecute_Stop_uVisionDebugger { protected get; set; }

        public Execute_Start_uVisionExecution_Delegate Execute_Start_uVisionExecution { protected get; set; }

        public CanExectute_Start_uVisionExecution_Delegate CanExectute_Start_uVisionExecution { protected get; set; }

        public Execute_Stop_uVisionExecution_Delegate Execute_Stop_uVisionExecution { protected get; set; }

        public CanExecute_Stop_uVisionExecution_Delegate CanExecute_Stop_uVisionExecution { protected get; set; }

        public Execute_Reset_uVisionExecution_Delegate Execute_Reset_uVisionExecution { protected get; set; }

        public CanExecute_Reset_uVisionExecution_Delegate CanExecute_Reset_uVisionExecution { protected get; set; }

        public CanExecute_Run_uVisionInterface_Delegate CanExecute_Run_uVisionInterface_Command { protected get; set; }

        /// <summary>
        /// From here on the getters are public as well, so any holder of the module can read and
        /// invoke these callbacks directly; FullScreenModeCommand is the one exception and keeps a
        /// protected getter.
        /// </summary>
        public Get_IsCloudWorkspace Get_IsCloudWorkspaceCommand { get; set; }
        public Set_IsCloudWorkspace Set_IsCloudWorkspaceCommand { get; set; }
        public AddNewWorkspaceDelegate AddNewWorkspaceCommand { get; set; }
        public OpenWorkspaceDelegate OpenWorkspaceCommand { get; set; }
        public CloseWorkspaceDelegate CloseWorkspaceCommand { get; set; }
        public SaveWorkspaceDelegate SaveWorkspaceCommand { get; set; }
        public SaveAsWorkspaceDelegate SaveAsWorkspaceCommand { get; set; }
        public SaveAllWorkspacesDelegate SaveAllWorkspacesCommand { get; set; }
        public CloseApplicationDelegate CloseApplicationCommand { get; set; }
        public FullScreenModeDelegate FullScreenModeCommand { protected get; set; }
        public RunDelegate RunCommand { get; set; }
        public StopDelegate StopCommand { get; set; }
        public ShowOptionsDialogDelegate ShowOptionsDialogCommand { get; set; }
        public ShowUserManualDelegate ShowUserManualCommand { get; set; }
        public ShowTargetManualDelegate ShowTargetManualCommand { get; set; }
        public ShowSamplesDelegate ShowSamplesCommand { get; set; }
        public ShowMqttSamplesDelegate ShowMqttSamplesCommand { get; set; }
        public RegisterProductDelegate RegisterProductCommand { get; set; }

        public CheckForUpdatesDelegate CheckForUpdatesCommand { get; set; }

        /// <summary>
        /// These abstract methods mirror the delegates above one for one and are left entirely to
        /// the subclass. This class never invokes them or the stored callbacks itself.
        /// </summary>
        public abstract void InterfaceSelected_Default();

        public abstract void InterfaceSelected_uVision();

        public abstract void Execute_Show_uVisionScreenCommand();

        public abstract bool CanExecute_Show_uVisionScreenCommand();

        public abstract void Execute_Hide_uVisionScreenCommand();

        public abstract bool CanExecute_Hide_uVisionScreenCommand();

        public abstract void Execute_Exit_uVisionCommand();

        public abstract bool CanExecute_Exit_uVisionCommand();

        public abstract void Execute_Load_uVisionProjectCommand();

        public abstract bool CanExecute_Load_uVisionProjectCommand();

        public abstract void Execute_Close_uVisionProjectCommand();

        public abstract bool CanExecute_Close_uVisionProjectCommand();

        public abstract void Execute_Start_uVisionDebuggerCommand();

        public abstract bool CanExecute_Start_uVisionDebuggerCommand();

        public abstract void Execute_Stop_uVisionDebuggerCommand();

        public abstract bool CanExecute_Stop_uVisionDebuggerCommand();

        public abstract void Execute_Start_uVisionExecutionCommand();

        public abstract bool CanExectute_Start_uVisionExecutionCommand();

        public abstract void Execute_Stop_uVisionExecutionCommand();

        public abstract bool CanExecute_Stop_uVisionExecutionCommand();

        public abstract void Execute_Reset_uVisionExecutionCommand();

        public abstract bool CanExecute_Reset_uVisionExecutionCommand();

        /// <summary>
        /// Indicates whether the command of "Run uVision Interface" is executable
        /// </summary>
        /// <returns>true, if the command is executable, false otherwise.</returns>
        public abstract bool CanExecute_Run_uVisionInterface();

        /// <summary>
        /// This function will return the view of the module
        /// </summary>
        /// <returns>The view associated with the type of the module</returns>
        public abstract FrameworkElement GetModuleView();

        /// <summary>
        /// Used to raise the CanEXecutechanged event for all properties
        /// </summary>
        public abstract void RaiseCanExecuteChanged();

        /// <summary>
        /// Used to initialize the module
        /// </summary>
        public abstract void InitModule();

        /// <summary>
        /// Spells out Definitions.ApplicationState because, unlike the other module contracts, this
        /// file has no static import of Definitions.
        /// </summary>
        public abstract void UpdateLayout(Definitions.ApplicationState state);

        /// <summary>
        /// Takes the full-screen state as input, while FullScreenMode returns a bool and takes no
        /// input; how the two relate is left to the subclass.
        /// </summary>
        public abstract void SetFullScreenMode(bool isInFullScreenMode);

        /// <summary>
        /// These two are the concrete counterparts of the Set_IsCloudWorkspace and
        /// Get_IsCloudWorkspace callback types, with the same bool-in and bool-out shapes.
        /// </summary>
        public abstract void Set_IsCloudWorkspaceValue(bool value);
        public abstract bool Get_IsCloudWorkspaceValue();

        public abstract void AddNewWorkspace();

        public abstract void OpenWorkspace();

        public abstract void CloseWorkspace();

        public abstract void SaveWorkspace();

        public abstract void SaveAsWorkspace();

        public abstract void SaveAllWorkspaces();

        public abstract void CloseApplication();

        public abstract bool FullScreenMode();

        public abstract void Run();

        public abstract void Stop();

        public abstract void ShowOptionsDialog();

        public abstract void ShowUserManual();

        public abstract void ShowTargetManual();

        public abstract void ShowSamples();

        public abstract void ShowMqttSamples();

        public abstract void RegisterProduct();

        public abstract void CheckForUpdates();

        public abstract void SetApplicationCultureInfo(CultureInfo value);

        /// <summary>
        /// Receives a DiagramVM, the only type this class takes from the ViewModel.Diagram import.
        /// </summary>
        public abstract void SetActiveDiagram(DiagramVM viewModel);
    }
}
