/*
 * Connects a toolbox module to the host by creating a ToolboxViewModel and passing host calls for
 * the view, command-state refresh and layout updates through to it. InitModule must run before the
 * other overrides, because each of them dereferences ViewModel and it is null until then. Version
 * queries call GetApplicationVersionCommand instead of computing a value here.
 */
using System.Windows;
using System.Globalization;

using Microsoft.Practices.Prism.Commands;
using Caltalix.Ucprobe.Infrastructure.Model.AppServices.Modules;
using Caltalix.Ucprobe.Modules.Docking.Toolbox.ViewModel;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;

namespace Caltalix.Ucprobe.Modules.Docking.Toolbox.Model
{
    public class ToolboxModel : ToolboxServices
    {
        private ToolboxViewModel ViewModel { get; set; }
             
        public override FrameworkElement GetModuleView()
        {
            return ViewModel.MainView;
        }

        /// <summary>
        /// Raise the CanExecuteChanged
        /// </summary>
        public override void RaiseCanExecuteChanged()
        {
            ViewModel.RaiseCanExecuteChanged();
        }

        public override void InitModule()
        {
            ViewModel = new ToolboxViewModel();
            if (ViewModel != null)
            {
                // The back-reference is set before the setup calls, so InitCommands,
                // AddViewsToTheModule and Init all run with ToolboxModel already assigned.
                ViewModel.ToolboxModel = this;
                ViewModel.InitCommands();
                ViewModel.AddViewsToTheModule();
                ViewModel.Init();
            }
        }

        /// <summary>
        /// Update Theme et Scale of the Dashboard
        /// </summary>
        /// <param name="state"></param>
        public override void UpdateLayout(ApplicationState state)
        {
            ViewModel.UpdateLayout(state);
        }

        /// <summary>
        /// Left empty, so a culture change is ignored by this module.
        /// </summary>
        public override void SetApplicationCultureInfo(CultureInfo value)
        {
        }

        public override ApplicationVersion GetApplicationVersion()
        {
            return GetApplicationVersionCommand.Invoke();
        }
    }
}
