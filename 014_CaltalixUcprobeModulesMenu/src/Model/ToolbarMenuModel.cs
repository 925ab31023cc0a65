/*
 * Connects the menu and toolbar module's contract from its base class to a view model and to a set
 * of delegate hooks that it inherits. InitModule must run first. It creates the
 * ToolbarMenuViewModel, gives the view model a back-reference to this model, builds its commands
 * and properties, and then attaches its views. Layout, full-screen and active-diagram requests
 * flow down into that view model. Menu actions flow outward through the inherited delegates, which
 * someone else assigns. Most hooks are null-checked, so an unassigned action does nothing and an
 * unassigned query answers false.
 */
using Caltalix.Ucprobe.Infrastructure.Model.AppServices.Modules;
using Caltalix.Ucprobe.Infrastructure.ViewModel.Diagram;
using Caltalix.Ucprobe.Modules.Menu.View;
using Caltalix.Ucprobe.Modules.Menu.ViewModel;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;

using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Globalization;

namespace Caltalix.Ucprobe.Modules.Menu.Model
{
    /// <summary>
    /// The type reaches many infrastructure, diagram and view types through its base class and view
    /// model, so the excessive-coupling rule is silenced for the whole class.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Reviewed. Suppression is OK here.")]
    public sealed class ToolbarMenuModel : MenuToolbarServices
    {
        /// <summary>
        /// Assigned only in InitModule and null before then. GetModuleView, RaiseCanExecuteChanged,
        /// UpdateLayout, SetFullScreenMode and SetActiveDiagram dereference it without a check, so
        /// they depend on InitModule having run; only the two layout setters guard against null.
        /// </summary>
        private ToolbarMenuViewModel ViewModel { get; set; }

        public override FrameworkElement GetModuleView()
        {
            // Returns an element owned by the view model, so the module has a visual only after
            // InitModule has built it.
            return ViewModel.MainMenuView;
        }

        public override void RaiseCanExecuteChanged()
        {
            // Lets callers ask the view model to refresh its commands' enabled state, for example
            // after the host's answers to the CanExecute queries below have changed.
            ViewModel.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// The culture value is ignored, so a culture change has no effect on this module.
        /// </summary>
        public override void SetApplicationCultureInfo(CultureInfo value)
        {
            //NOT USED HERE
        }

        public override void InitModule()
        {
            // Each call builds a fresh view model, which replaces any earlier one together with
            // its commands and views.
            ViewModel = new ToolbarMenuViewModel();
            if (ViewModel != null)
            {
                // The back-reference is set before the init calls below, so the view model has its
                // path back to this model while it builds commands, properties and views.
                ViewModel.ToolBarMenuModel = this;

                // Commands and properties are set up before AddViewsToTheModule, so the views are
                // attached to a view model whose commands already exist.
                ViewModel.InitCommands();
                ViewModel.Init_uVisionProperties();

                ViewModel.AddViewsToTheModule();

            }
        }

        public override void UpdateLayout(ApplicationState state)
        {
            // The application state passes through unchanged, and the view model decides how the
            // toolbar reacts to it.
            ViewModel.UpdateLayout(state);
        }

        public override void SetFullScreenMode(bool isInFullScreenMode)
        {
            ViewModel.SetFullScreenMode(isInFullScreenMode);
        }

        /// <summary>
        /// Unlike the overrides above, this setter and Set_Default_Layout tolerate a call before
        /// InitModule and then do nothing.
        /// </summary>
        public void Set_uVision_Layout()
        {
            if (ViewModel != null)
            {
                ViewModel.Set_uVision_Layout();
            }
        }

        public void Set_Default_Layout()
        {
            if (ViewModel != null)
            {
                ViewModel.Set_Default_Layout();
            }
        }

        public override void AddNewWorkspace()
        {
            // Workspace actions are raised outward: with a delegate assigned the call reaches its
            // target, and with none assigned the call is a no-op.
            if (null != this.AddNewWorkspaceCommand)
                this.AddNewWorkspaceCommand();
        }

        public override void OpenWorkspace()
        {
            if (null != this.OpenWorkspaceCommand)
                this.OpenWorkspaceCommand();
        }

        public override void CloseWorkspace()
        {
            if (null != this.CloseWorkspaceCommand)
                this.CloseWorkspaceCommand();
        }

        public override void SaveWorkspace()
        {
            if (null != this.SaveWorkspaceCommand)
                this.SaveWorkspaceCommand();
        }

        public override void SaveAsWorkspace()
        {
            if (null != this.SaveAsWorkspaceCommand)
                this.SaveAsWorkspaceCommand();
        }

        public override void SaveAllWorkspaces()
        {
            if (null != this.SaveAllWorkspacesCommand)
                this.SaveAllWorkspacesCommand();
        }

        public override void CloseApplication()
        {
            // Same guarded pattern as the workspace actions: nothing happens unless a close
            // delegate is assigned.
            if (null != CloseApplicationCommand)
                CloseApplicationCommand();
        }
        public override bool FullScreenMode()
        {
            // The && short-circuits, so an unassigned hook yields false instead of throwing.
            // Otherwise the delegate's own answer is returned.
            return FullScreenModeCommand != null && FullScreenModeCommand();
        }
        public override void Set_IsCloudWorkspaceValue(bool value)
        {
            // The flag is handed straight to the hook and nothing is stored here.
            // Get_IsCloudWorkspaceValue therefore reflects only what its own getter delegate
            // returns, not the last value set.
            if (null != Set_IsCloudWorkspaceCommand)
                Set_IsCloudWorkspaceCommand(value);
        }
        public override bool Get_IsCloudWorkspaceValue()
        {
            return Get_IsCloudWorkspaceCommand != null && Get_IsCloudWorkspaceCommand();
        }
        //*************************************************************************************************
        //*************************************************************************************************
        // Execution callbacks. from the menu items inside the toolbar
        //*************************************************************************************************
        //*************************************************************************************************
        public override void Run()
        {
            // The toolbar actions from here on repeat one shape: invoke the assigned delegate if
            // there is one, otherwise ignore the click.
            if (null != RunCommand)
                RunCommand();
        }

        public override void Stop()
        {
            if (null != StopCommand)
                StopCommand();
        }

        public override void ShowOptionsDialog()
        {
            if (null != ShowOptionsDialogCommand)
                ShowOptionsDialogCommand();
        }
        public override void ShowUserManual()
        {
            if (null != ShowUserManualCommand)
                ShowUserManualCommand();
        }
        public override void ShowTargetManual()
        {
            if (null != ShowTargetManualCommand)
                ShowTargetManualCommand();
        }
        public override void ShowSamples()
        {
            if (null != ShowSamplesCommand)
                ShowSamplesCommand();
        }
        public override void ShowMqttSamples()
        {
            if (null != ShowMqttSamplesCommand)
                ShowMqttSamplesCommand();
        }
        public override void RegisterProduct()
        {
            if (null != RegisterProductCommand)
                RegisterProductCommand();
        }

        /// <summary>
        /// With no update-check delegate assigned, this call returns without doing anything.
        /// </summary>
        public override void CheckForUpdates()
        {
            if (null != CheckForUpdatesCommand)
                CheckForUpdatesCommand();
        }

        public override void SetActiveDiagram(DiagramVM viewModel)
        {
            // Tells the view model which diagram is now active. Like the other view-model
            // forwards, it needs InitModule to have run.
            ViewModel.SetActiveDiagram (viewModel);
        }
       
        /// <summary>
        /// Forwards the choice of default interface to its hook. The alternate selection below has
        /// a separate hook of its own.
        /// </summary>
        public override void InterfaceSelected_Default()
        {
            this.InterfaceSelected_Default_Command();
        }
        public override void InterfaceSelected_uVision()
        {
            this.InterfaceSelected_uVision_Command();
        }
        /// <summary>
        /// The show and hide actions forward to their hooks directly. Their can-execute queries
        /// below are guarded and answer false when no query is assigned.
        /// </summary>
        public override void Execute_Show_uVisionScreenCommand()
        {
            this.Execute_Show_uVisionScreen();
        }
        public override bool CanExecute_Show_uVisionScreenCommand()
        {
            // Both operands are required: a missing query delegate and a delegate answering false
            // both report the action as unavailable.
            return ( (null != CanExecute_Show_uVisionScreen) && (CanExecute_Show_uVisionScreen()) );
        }
        public override void Execute_Hide_uVisionScreenCommand()
        {
            this.Execute_Hide_uVisionScreen();
        }
        public override bool CanExecute_Hide_uVisionScreenCommand()
        {
            return ( (null != CanExecute_Hide_uVisionScreen) && (CanExecute_Hide_uVisionScreen()) );
        }
        /// <summary>
        /// The exit, project load and close, debugger start and stop, and execution start, stop and
        /// reset pairs below all share this guarded-execute and guarded-query shape.
        /// </summary>
        public override void Execute_Exit_uVisionCommand()
        {
            if (null != Execute_Exit_uVision)
                Execute_Exit_uVision();
        }
        public override bool CanExecute_Exit_uVisionCommand()
        {
            return (null != CanExecute_Exit_uVision && CanExecute_Exit_uVision());
        }
        public override void Execute_Load_uVisionProjectCommand()
        {
            if (null != Execute_Load_uVisionProject)
                Execute_Load_uVisionProject();
        }
        public override bool CanExecute_Load_uVisionProjectCommand()
        {
            return CanExecute_Load_uVisionProject != null && CanExecute_Load_uVisionProject();
        }
        public override void Execute_Close_uVisionProjectCommand()
        {
            if (null != Execute_Close_uVisionProject)
                Execute_Close_uVisionProject();
        }
        public override bool CanExecute_Close_uVisionProjectCommand()
        {
            return CanExecute_Close_uVisionProject != null && CanExecute_Close_uVisionProject();
        }
        public override void Execute_Start_uVisionDebuggerCommand()
        {
            if (null != Execute_Start_uVisionDebugger)
                Execute_Start_uVisionDebugger();
        }
        public override bool CanExecute_Start_uVisionDebuggerCommand()
        {
            return CanExecute_Start_uVisionDebugger != null && CanExecute_Start_uVisionDebugger();
        }
        public override void Execute_Stop_uVisionDebuggerCommand()
        {
            if (null != Execute_Stop_uVisionDebugger)
                Execute_Stop_uVisionDebugger();
        }
        public override bool CanExecute_Stop_uVisionDebuggerCommand()
        {
            return CanExecute_Stop_uVisionDebugger != null && CanExecute_Stop_uVisionDebugger();
        }
        public override void Execute_Start_uVisionExecutionCommand()
        {
            if (null != Execute_Start_uVisionExecution)
                Execute_Start_uVisionExecution();
        }
        /// <summary>
        /// The override and its hook both use the CanExectute spelling. Renaming either one means
        /// renaming the base member it overrides or reads.
        /// </summary>
        public override bool CanExectute_Start_uVisionExecutionCommand()
        {
            return CanExectute_Start_uVisionExecution != null && CanExectute_Start_uVisionExecution();
        }
        public override void Execute_Stop_uVisionExecutionCommand()
        {
            if (null != Execute_Stop_uVisionExecution)
                Execute_Stop_uVisionExecution();
        }
        public override bool CanExecute_Stop_uVisionExecutionCommand()
        {
            return CanExecute_Stop_uVisionExecution != null && CanExecute_Stop_uVisionExecution();
        }
        public override void Execute_Reset_uVisionExecutionCommand()
        {
            if (null != Execute_Reset_uVisionExecution)
                Execute_Reset_uVisionExecution();
        }
        public override bool CanExecute_Reset_uVisionExecutionCommand()
        {
            return CanExecute_Reset_uVisionExecution != null && CanExecute_Reset_uVisionExecution();
        }
        /// <summary>
        /// Reports whether running the interface is allowed, and answers false whenever no query
        /// delegate has been assigned.
        /// </summary>
        public override bool CanExecute_Run_uVisionInterface()
        {
            return CanExecute_Run_uVisionInterface_Command != null && CanExecute_Run_uVisionInterface_Command();
        }
    }
}
