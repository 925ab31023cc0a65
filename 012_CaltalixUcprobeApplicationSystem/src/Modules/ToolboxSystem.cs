/*
 * Adapts a ToolboxModel to the ToolboxServices contract. The constructor creates the model, and
 * each override forwards straight to it. Version lookups flow the other way: InitModule hands the
 * model a delegate to GetApplicationVersion, which reads the version through ApplicationSystem.
 * ApplicationSystem must therefore be assigned before the model invokes that delegate.
 */
using System.Globalization;
using System.Windows;
using Caltalix.Ucprobe.ApplicationSystem.Application;
using Caltalix.Ucprobe.Infrastructure.Model.AppServices.Modules;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using Caltalix.Ucprobe.Modules.Docking.Toolbox.Model;

namespace Caltalix.Ucprobe.ApplicationSystem.Modules
{
    public class ToolboxSystem : ToolboxServices
    {

        public ToolboxSystem()
        {
            InitProperties();
        }
        public AppSystem ApplicationSystem { get; set; }
        private ToolboxModel ToolboxModel { get; set; }
        public override FrameworkElement GetModuleView()
        {
            return ToolboxModel.GetModuleView();
        }
        public override void RaiseCanExecuteChanged()
        {
            ToolboxModel.RaiseCanExecuteChanged();
        }
        public override void InitModule()
        {
            // The delegate is wired before the model's own InitModule runs, so the model already
            // has GetApplicationVersionCommand during its initialization.
            InitModelDelegates(ToolboxModel);
            ToolboxModel.InitModule();
        }
        public override void UpdateLayout(ApplicationState state)
        {
            ToolboxModel.UpdateLayout(state);
        }
        public override void SetApplicationCultureInfo(CultureInfo value)
        {
            ToolboxModel.SetApplicationCultureInfo(value);
        }

        public override ApplicationVersion GetApplicationVersion()
        {
            // Dereferences ApplicationSystem, so a call made before that property is set throws
            // NullReferenceException.
            return ApplicationSystem.GetApplicationVersion();
        }
        private void InitProperties()
        {
            ToolboxModel = new ToolboxModel();
        }
        private void InitModelDelegates(ToolboxModel model)
        {
            model.GetApplicationVersionCommand = GetApplicationVersion;
        }
    }
}
