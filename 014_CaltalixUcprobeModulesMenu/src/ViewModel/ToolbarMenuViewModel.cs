/*
 * Builds the ribbon's commands and the state that enables them. Each command's action calls one
 * method on ToolBarMenuModel; its CanExecute test reads IsRunning, the uVision selection flag, or
 * a query on the model. InitCommands must run before Init_uVisionProperties, because InitCommands
 * creates the Commands list that Add appends to. UpdateLayout switches IsRunning when the
 * application starts or stops and then re-evaluates every registered command, so the workspace
 * commands turn off while running and Stop turns on. AddViewsToTheModule creates the menu view
 * that the layout switches call into.
 */
using System.Collections.Generic;
using System.Windows;
using Microsoft.Practices.Prism.Commands;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using Caltalix.Ucprobe.Infrastructure.ViewModel.Diagram;
using Caltalix.Ucprobe.Modules.Menu.Model;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;

namespace Caltalix.Ucprobe.Modules.Menu.ViewModel
{
    /// <summary>
    /// View model of the ribbon. Every command routes its action back through the model, whose
    /// host delegates do the work; the run state decides which commands are available.
    /// </summary>
    public class ToolbarMenuViewModel : ViewModelBase
    {
        /// <summary>
        /// Changed only by UpdateLayout; CanExecute of the workspace, Run and Stop commands reads
        /// it through IsRunning.
        /// </summary>
        private bool isRunning;
        private bool isInFullScreenMode;
        /// <summary>
        /// Set by InterfaceSelected_uVision and cleared by InterfaceSelected_Default; while it is
        /// true, CanRun also asks the model whether uVision can run.
        /// </summary>
        private bool is_uVisionSelected;
        private DiagramVM selectedDiagram;

        #region Properties

        /// <summary>
        /// Must be assigned before the commands execute or are tested and before IsCloudWorkspace
        /// is read, because those paths dereference it without a null check.
        /// </summary>
        internal ToolbarMenuModel ToolBarMenuModel { get; set; }

        /// <summary>
        /// Null until AddViewsToTheModule runs; MainMenuView, Set_uVision_Layout and
        /// Set_Default_Layout tolerate that by casting with as.
        /// </summary>
        private IView MainMenu { get; set; }

        /// <summary>
        /// Null while MainMenu is null or is not a FrameworkElement.
        /// </summary>
        internal FrameworkElement MainMenuView
        {
            get { return MainMenu as FrameworkElement; }
        }

        /// <summary>
        /// The diagram the snap and grid settings apply to; null until a screen becomes active.
        /// </summary>
        public DiagramVM SelectedDiagram
        {
            get { return selectedDiagram; }
            // Raises the change notification on every assignment, even when the same diagram is
            // set again.
            private set
            {
                selectedDiagram = value;
                OnPropertyChanged("SelectedDiagram");
            }
        }

        public bool IsRunning
        {
            get { return isRunning; }
            // Only UpdateLayout assigns this, and it calls RaiseCanExecuteChanged right after so
            // that bound buttons re-read their CanExecute.
            private set
            {
                isRunning = value;
                OnPropertyChanged("IsRunning");
            }
        }

        public bool IsInFullScreenMode
        {
            get { return isInFullScreenMode; }
            private set
            {
                isInFullScreenMode = value;
                OnPropertyChanged("IsInFullScreenMode");
            }
        }

        /// <summary>
        /// Read from and written to the host through the model.
        /// </summary>
        public bool IsCloudWorkspace
        {
            // Not cached here: each read asks the model, so a change made elsewhere in the host
            // shows on the next read, but raises no notification from this class.
            get { return ToolBarMenuModel.Get_IsCloudWorkspaceValue(); }
            set
            {
                // The model is written first, so a listener that reads the property on
                // notification gets the stored value back.
                ToolBarMenuModel.Set_IsCloudWorkspaceValue(value);
                OnPropertyChanged("IsCloudWorkspace");
            }
        }

        #endregion

        #region Commands

        public DelegateCommand<object> NewWorkspaceCommand { get; private set; }
        public DelegateCommand<object> OpenWorkspaceCommand { get; private set; }
        public DelegateCommand<object> CloseWorkspaceCommand { get; private set; }
        public DelegateCommand<object> SaveWorkspaceCommand { get; private set; }
        public DelegateCommand<object> SaveAsWorkspaceCommand { get; private set; }
        public DelegateCommand<object> SaveAllWorkspacesCommand { get; private set; }
        public DelegateCommand<object> CloseApplicationCommand { get; private set; }
        public DelegateCommand<object> FullScreenModeCommand { get; private set; }
        public DelegateCommand<object> RunCommand { get; private set; }
        public DelegateCommand<object> StopCommand { get; private set; }
        public DelegateCommand<object> ShowOptionsDialogCommand { get; private set; }
        public DelegateCommand<object> ShowUserManualCommand { get; private set; }
        public DelegateCommand<object> ShowTargetManualCommand { get; private set; }
        public DelegateCommand<object> ShowSamplesCommand { get; private set; }
        public DelegateCommand<object> ShowMqttSamplesCommand { get; private set; }
        public DelegateCommand<object> RegisterProductCommand { get; private set; }
        public DelegateCommand<object> CheckForUpdatesCommand { get; private set; }

        public DelegateCommand<object> Show_uVisionScreenCommand { get; private set; }
        public DelegateCommand<object> Hide_uVisionScreenCommand { get; private set; }
        public DelegateCommand<object> Exit_uVisionCommand { get; private set; }
        public DelegateCommand<object> Load_uVisionProjectCommand { get; private set; }
        public DelegateCommand<object> Close_uVisionProjectCommand { get; private set; }
        public DelegateCommand<object> Start_uVisionDebuggerCommand { get; private set; }
        public DelegateCommand<object> Stop_uVisionDebuggerCommand { get; private set; }
        public DelegateCommand<object> Start_uVisionExecutionCommand { get; private set; }
        public DelegateCommand<object> Stop_uVisionExecutionCommand { get; private set; }
        public DelegateCommand<object> Reset_uVisionExecutionCommand { get; private set; }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Workspace commands are only available while the application is stopped; Run and Stop
        /// follow the run state, and with uVision selected Run also needs the model's uVision run
        /// check.
        /// </summary>
        internal void InitCommands()
        {
            // A fresh list replaces any earlier one; calling InitCommands after
            // Init_uVisionProperties would leave the uVision commands out of the new list.
            Commands = new List<DelegateCommand<object>>();

            NewWorkspaceCommand = Add(o => ToolBarMenuModel.AddNewWorkspace(), IsStopped);
            OpenWorkspaceCommand = Add(o => ToolBarMenuModel.OpenWorkspace(), IsStopped);
            CloseWorkspaceCommand = Add(o => ToolBarMenuModel.CloseWorkspace(), IsStopped);
            SaveWorkspaceCommand = Add(o => ToolBarMenuModel.SaveWorkspace(), IsStopped);
            SaveAsWorkspaceCommand = Add(o => ToolBarMenuModel.SaveAsWorkspace(), IsStopped);
            SaveAllWorkspacesCommand = Add(o => ToolBarMenuModel.SaveAllWorkspaces(), IsStopped);
            // Available in any run state, including while running.
            CloseApplicationCommand = Add(o => ToolBarMenuModel.CloseApplication(), Always);
            // The model toggles full screen and returns the resulting state, which is stored so
            // bindings match the window.
            FullScreenModeCommand = Add(o => IsInFullScreenMode = ToolBarMenuModel.FullScreenMode(), Always);
            // Example: stopped with uVision selected and the model's run check false gives CanRun
            // false, so Run stays disabled.
            RunCommand = Add(o => ToolBarMenuModel.Run(), CanRun);
            // The exact inverse of IsStopped: Stop is enabled only while running.
            StopCommand = Add(o => ToolBarMenuModel.Stop(), o => IsRunning);
            ShowOptionsDialogCommand = Add(o => ToolBarMenuModel.ShowOptionsDialog(), IsStopped);
            ShowUserManualCommand = Add(o => ToolBarMenuModel.ShowUserManual(), Always);
            ShowTargetManualCommand = Add(o => ToolBarMenuModel.ShowTargetManual(), Always);
            ShowSamplesCommand = Add(o => ToolBarMenuModel.ShowSamples(), Always);
            ShowMqttSamplesCommand = Add(o => ToolBarMenuModel.ShowMqttSamples(), Always);
            RegisterProductCommand = Add(o => ToolBarMenuModel.RegisterProduct(), IsStopped);
            CheckForUpdatesCommand = Add(o => ToolBarMenuModel.CheckForUpdates(), Always);
        }

        /// <summary>
        /// The uVision commands ask the model, which asks the host, whether they can run.
        /// </summary>
        internal void Init_uVisionProperties()
        {
            // Each uVision command's enabled state comes entirely from the model, not from
            // IsRunning.
            Show_uVisionScreenCommand = Add(o => ToolBarMenuModel.Execute_Show_uVisionScreenCommand(), o => ToolBarMenuModel.CanExecute_Show_uVisionScreenCommand());
            Hide_uVisionScreenCommand = Add(o => ToolBarMenuModel.Execute_Hide_uVisionScreenCommand(), o => ToolBarMenuModel.CanExecute_Hide_uVisionScreenCommand());
            Exit_uVisionCommand = Add(o => ToolBarMenuModel.Execute_Exit_uVisionCommand(), o => ToolBarMenuModel.CanExecute_Exit_uVisionCommand());
            Load_uVisionProjectCommand = Add(o => ToolBarMenuModel.Execute_Load_uVisionProjectCommand(), o => ToolBarMenuModel.CanExecute_Load_uVisionProjectCommand());
            Close_uVisionProjectCommand = Add(o => ToolBarMenuModel.Execute_Close_uVisionProjectCommand(), o => ToolBarMenuModel.CanExecute_Close_uVisionProjectCommand());
            Start_uVisionDebuggerCommand = Add(o => ToolBarMenuModel.Execute_Start_uVisionDebuggerCommand(), o => ToolBarMenuModel.CanExecute_Start_uVisionDebuggerCommand());
            Stop_uVisionDebuggerCommand = Add(o => ToolBarMenuModel.Execute_Stop_uVisionDebuggerCommand(), o => ToolBarMenuModel.CanExecute_Stop_uVisionDebuggerCommand());
            // The model method name is used exactly as the model spells it.
            Start_uVisionExecutionCommand = Add(o => ToolBarMenuModel.Execute_Start_uVisionExecutionCommand(), o => ToolBarMenuModel.CanExectute_Start_uVisionExecutionCommand());
            Stop_uVisionExecutionCommand = Add(o => ToolBarMenuModel.Execute_Stop_uVisionExecutionCommand(), o => ToolBarMenuModel.CanExecute_Stop_uVisionExecutionCommand());
            Reset_uVisionExecutionCommand = Add(o => ToolBarMenuModel.Execute_Reset_uVisionExecutionCommand(), o => ToolBarMenuModel.CanExecute_Reset_uVisionExecutionCommand());
        }

        internal void AddViewsToTheModule()
        {
            // Sets the view's back reference to this view model so the menu can reach the commands
            // and properties.
            MainMenu = new View.Menu { ViewModelReference = this };
        }

        /// <summary>
        /// Started and Stopped switch the run state; other states leave it as it is.
        /// </summary>
        internal void UpdateLayout(ApplicationState state)
        {
            // Only Started and Stopped change anything; every other state leaves IsRunning and the
            // commands' enabled state untouched.
            switch (state)
            {
                case ApplicationState.Started:
                    IsRunning = true;
                    // Raised after IsRunning changes, so each CanExecute test sees the new value;
                    // e.g. Started turns off New and Save and turns on Stop.
                    RaiseCanExecuteChanged();
                    break;
                case ApplicationState.Stopped:
                    IsRunning = false;
                    RaiseCanExecuteChanged();
                    break;
            }
        }

        /// <summary>
        /// Updates only this view model's flag; unlike FullScreenModeCommand it does not call the
        /// model.
        /// </summary>
        internal void SetFullScreenMode(bool isInFullScreenMode)
        {
            IsInFullScreenMode = isInFullScreenMode;
        }

        internal void Set_uVision_Layout()
        {
            // Does nothing until AddViewsToTheModule has created the menu view.
            var view = MainMenu as View.Menu;
            if (view != null)
            {
                view.Set_uVision_Layout();
            }
        }

        internal void Set_Default_Layout()
        {
            // Does nothing until AddViewsToTheModule has created the menu view.
            var view = MainMenu as View.Menu;
            if (view != null)
            {
                view.Set_Default_Layout();
            }
        }

        internal void SetActiveDiagram(DiagramVM viewModel)
        {
            // Stored here and announced to bindings; nothing else in this class reads it.
            SelectedDiagram = viewModel;
        }

        internal void InterfaceSelected_uVision()
        {
            // The flag is set before the model is told; neither selection method raises
            // CanExecuteChanged itself, so Run's enabled state is re-evaluated on the next
            // refresh.
            is_uVisionSelected = true;
            ToolBarMenuModel.InterfaceSelected_uVision();
        }

        internal void InterfaceSelected_Default()
        {
            // Clearing the flag makes CanRun depend only on IsRunning again.
            is_uVisionSelected = false;
            ToolBarMenuModel.InterfaceSelected_Default();
        }

        #endregion

        #region Private Methods

        private DelegateCommand<object> Add(System.Action<object> execute, System.Func<object, bool> canExecute)
        {
            var command = new DelegateCommand<object>(execute, canExecute);
            // Registers every command in Commands, the list the run-state refresh re-evaluates.
            Commands.Add(command);
            return command;
        }

        private bool IsStopped(object arg)
        {
            return !IsRunning;
        }

        private bool CanRun(object arg)
        {
            // Run needs the application stopped and, when uVision is selected, the model's
            // approval; with uVision not selected the model is not consulted.
            return !IsRunning && (!is_uVisionSelected || ToolBarMenuModel.CanExecute_Run_uVisionInterface());
        }

        private bool Always(object arg)
        {
            // Used by commands that stay enabled in any run state.
            return true;
        }

        #endregion
    }
}
