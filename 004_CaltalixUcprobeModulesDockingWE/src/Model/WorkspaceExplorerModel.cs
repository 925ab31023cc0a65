/*
 * Connects the workspace explorer service interface to a WorkspaceExplorerViewModel. Most
 * overrides forward to either the view model or a command helper inherited from
 * WorkspaceExplorerServices, with no logic of their own. InitModule must run before anything else,
 * because it creates the view model that the node accessors, GetModuleView, UpdateLayout, screen
 * selection and XML export all read. Initialization gives the view model a back reference to this
 * model, then builds its commands, adds its views and runs its Init, in that order. Saving wraps
 * the view model's XML in an "explorer" element.
 */
#region Using Directives

using System.Windows; //Using System.Windows Library
using System.Windows.Controls; //Using System.Windows.Controls Library
using System.Windows.Input; //Using System.Windows.Input Library
using Caltalix.Ucprobe.Infrastructure.Model.WE.Interfaces;
using Caltalix.Ucprobe.Infrastructure.Model.AppServices.Modules; //Using Module Data Library
using System;
using System.Collections.ObjectModel;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using System.Globalization;
using System.Xml.Linq;
using Caltalix.Ucprobe.Modules.Docking.WE.ViewModel;


#endregion

namespace Caltalix.Ucprobe.Modules.Docking.WE.Model
{
    [CLSCompliant(false)]
    public class WorkspaceExplorerModel : WorkspaceExplorerServices
    {
        #region Model Accessors

        /// <summary>
        /// Reads the node collection straight from the view model, so callers see the tree the
        /// explorer view shows.
        /// </summary>
        public override ObservableCollection<INode> CurrentNodes
        {
            get
            {
                return ViewModel.Nodes;
            }
        }
        /// <summary>
        /// Reads and writes go to the view model's SelectedNode, so setting this changes the
        /// selection in the explorer.
        /// </summary>
        public override INode CurrentSelectedNode
        {
            get
            {
                return ViewModel.SelectedNode;
            }
            set
            {
                ViewModel.SelectedNode = value;
            }
        }

        /// <summary>
        /// Assigned only in InitModule and null until that call has run.
        /// </summary>
        WorkspaceExplorerViewModel ViewModel
        {
            get;
            set;
        }
        #endregion

        #region Public Methods

        public override FrameworkElement GetModuleView()
        {
            return ViewModel.MainView;
        }

        public override void RaiseCanExecuteChanged()
        {
            ViewModel.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Each Can* method returns the result of the matching inherited *Command helper, so
        /// availability rules live in the base class and not here.
        /// </summary>
        public override bool CanAddProject()
        {
            return CanAddProjectCommand();
        }

        public override bool CanAddDataNode()
        {
            return CanAddDataNodeCommand();
        }

        /// <summary>
        /// Forwards all three arguments unchanged to the view model, which creates the screen entry
        /// of the given type.
        /// </summary>
        public override void AddScreen(ScreenType type, string registeredName, string screenHeader)
        {
            ViewModel.AddScreen(type, registeredName, screenHeader);
        }

        public override void AddDataScreen()
        {
            AddDataScreenCommand();
        }

        public override bool CanAddDataScreen()
        {
            return CanAddDataScreenCommand();
        }

        public override void AddMemoryDumpScreen()
        {
            AddMemoryDumpScreenCommand();
        }

        public override bool CanAddMemoryDumpScreen()
        {
            return CanAddMemoryDumpScreenCommand();
        }

        /// <summary>
        /// The screen type picks which kernel awareness screen the inherited helper adds.
        /// </summary>
        public override void AddKernelAwarenessScreen(ScreenType type)
        {
            AddKernelAwarenessScreenCommand(type);
        }

        public override bool CanAddKernelAwarenessScreen()
        {
            return CanAddKernelAwarenessScreenCommand();
        }

        public override void AddOS2KernelAwarenessScreen()
        {
            AddOS2KernelAwarenessScreenCommand();
        }

        public override bool CanAddOS2KernelAwarenessScreen()
        {
            return CanAddOS2KernelAwarenessScreenCommand();
        }

        public override void AddTCP_IP_AwarenessScreen(ScreenType type)
        {
            Add_TCP_IP_ScreenCommand(type);
        }

        public override bool CanAddTCP_IP_AwarenessScreen()
        {
            return CanAdd_TCP_IP_ScreenCommand();
        }

        public override void AddUSB_AwarenessScreen()
        {
            AddUSBScreenCommand();
        }

        public override bool CanAddUSB_AwarenessScreen()
        {
            return CanAddUSBScreenCommand();
        }

        public override void AddLib_AwarenessScreen()
        {
            AddLibScreenCommand();
        }

        public override bool CanAddLib_AwarenessScreen()
        {
            return CanAddLibScreenCommand();
        }

        public override bool CanAddOscilloscope_Screen()
        {
            return CanAddOscilloscope_ScreenCommand();
        }

        public override void AddOscilloscope_Screen()
        {
            AddOscilloscope_ScreenCommand();
        }

        /// <summary>
        /// The screen key selects which screen the inherited delete helper removes.
        /// </summary>
        public override void Delete(string screenKey)
        {
            DeleteCommand(screenKey);
        }

        public override void ImportScreen()
        {
            ImportScreenCommand();
        }
        /// <summary>
        /// The screen id selects which screen the inherited export helper writes out.
        /// </summary>
        public override void ExportScreen(string screenId)
        {
            ExportScreenCommand(screenId);
        }

        public override bool CanDelete()
        {
            return CanDeleteCommand();
        }

        public override bool CanIndent()
        {
            return CanIndentCommand();
        }

        public override bool CanOutdent()
        {
            return CanOutdentCommand();
        }

        public override void SetApplicationCultureInfo(CultureInfo value)
        {
        }

        #endregion

        public override void InitModule() {
            //Init View Model
            ViewModel = new WorkspaceExplorerViewModel();
            if (ViewModel != null) {
                // This is set before the steps below, so the view model already holds its model
                // reference while it builds commands, adds views and initializes.
                ViewModel.WorkspaceExplorerModel = this;

                //Init Commands
                ViewModel.InitCommands();

                //Add Views to the module
                ViewModel.AddViewsToTheModule();

                //Initialize View Model
                ViewModel.Init();
            }
        }


        /// <summary>
        /// The application state passes unchanged to the view model, which adjusts its own layout.
        /// </summary>
        public override void UpdateLayout(ApplicationState state)
        {
            ViewModel.UpdateLayout(state);
        }

        /// <summary>
        /// Goes through the inherited switch command, while SwitchToScreenInWe below only changes
        /// the selected node in the explorer tree.
        /// </summary>
        public override void SwitchToScreen(string key)
        {
            SwitchToScreenCommand(key);
        }

        public override void SwitchToScreenInWe(string key)
        {
            ViewModel.SetSelectedNode(key);
        }


        /// <summary>
        /// The key selects the screen and newHeader replaces its header, by way of the inherited
        /// helper.
        /// </summary>
        public override void ChangeScreenHeader(string key, string newHeader)
        {
            ChangeScreenHeaderCommand(key, newHeader);
        }


        public override XElement GetXMLStructure(string fileName, bool isSaveAsCall)
        {
            // The element name "explorer" wraps the view model's XML, so readers of the saved
            // workspace must expect this outer element.
            XElement moduleElement = new XElement("explorer");
            moduleElement.Add(ViewModel.GetXmlStructure());

            return moduleElement;
        }
        public override void SetXMLStructure(XElement node)
        {

        }

        /// <summary>
        /// Runs the existing view model's Init again without creating a new one, so InitModule must
        /// already have run.
        /// </summary>
        public override void InitDefaultWorkspace()
        {
            ViewModel.Init();

            return;
        }
    }
}
