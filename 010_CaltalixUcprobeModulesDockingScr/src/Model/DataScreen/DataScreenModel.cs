using System;
using System.Collections.Generic;
using System.Windows;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using Caltalix.Ucprobe.Infrastructure.View.Screen;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.DataScreen;
using System.Windows.Controls;
using System.Xml.Linq;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Common.Mutual.ObjProperties;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using System.Windows.Media.Imaging;
using Caltalix.Ucprobe.Infrastructure.ViewModel.Diagram;
using System.Collections;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.Model.DataScreen
{
    /// <summary>
    /// A screen model that passes most of its work to its DataScreenViewModel, which acts as the
    /// diagram.
    /// </summary>
    [CLSCompliantAttribute(false)]
    public sealed class DataScreenModel : UserScreen, IDataScreenProperties
    {
        #region Properties
        /// <summary>
        /// Gets or sets the DataScreen  ViewModel class
        /// </summary>
        public DataScreenViewModel ViewModelReference { get; set; }

        #endregion

        #region IScreen implementation

        /// <summary>
        /// Get the initial definition of the Screen
        /// </summary>
        /// <param name="screenProperties">Screen properties such as radio button settings</param>
        public override void InitScreen(XElement screenProperties = null)
        {
            // The view model has to exist before any other override is called. Those overrides use
            // ViewModelReference without a null check.
            this.ViewModelReference = new DataScreenViewModel
            {
                DataScreenModel = this
            };
            
            // Views are added before the key is set, so the diagram has its views before it is
            // linked to this screen's registered name.
            this.ViewModelReference.AddViewsToTheModule();

            // The view model is used as a DiagramVM here. The key ties the diagram to
            // RegisteredName, which RequestToCustomDiagramNode also passes on.
            DiagramVM diagramVM = ViewModelReference;
            if (diagramVM != null)
            {
                diagramVM.Key = this.RegisteredName;
            }
        }

        /// <summary>
        /// Allow update on this screen
        /// </summary>
        public override void EnableUpdate()
        {
        }

        /// <summary>
        /// When this screen become active...
        /// </summary>
        public override void On_Activate()
        {
            base.On_Activate();

            DiagramVM diagramVM = ViewModelReference;
            if (diagramVM != null)
            {
                // The active diagram is set only after base activation has run, and nothing
                // happens if no handler is attached.
                base.SetActiveDiagramCommand?.Invoke(diagramVM);
            }
        }

        /// <summary>
        /// Gets the view of this screen
        /// </summary>
        /// <returns></returns>
        public override UserControl GetScreenView()
        {
            return ViewModelReference.GetScreenView();
        }

        /// <summary>
        /// Asigns a string header to a screen
        /// This functions is mainly to modifty at runtime the screen header
        /// </summary>
        /// <param name="header">Header</param>
        public override void SetScreenHeaderInView(string header)
        {
            this.ViewModelReference.ScreenHeader = header;
        }

        /// <summary>
        /// Get List of elments to Persist this screen
        /// </summary>
        /// <param name="fileName">name of the file to persist</param>
        /// <param name="isSaveAsCall">indicates if this call is a save as </param>
        /// <returns></returns>
        public override IEnumerable<XElement> GetPersistanceScreen(string fileName, bool isSaveAsCall)
        {
            return ViewModelReference.GetPersistanceScreen(fileName, isSaveAsCall);
        }

        /// <summary>
        /// Loads the persisted screen objects
        /// </summary>
        /// <param name="connXML">Persisted objects</param>
        /// <param name="nodeRelations">Screen Objects and diagram layout relations</param>
        /// <param name="operation">Operation done</param>
        public override void Load_ScreenObjects(IEnumerable<XElement> connXML, Dictionary<string, string> nodeRelations, PersistanceOperation operation)
        {
            ViewModelReference.Load_ScreenObjects(connXML, nodeRelations, operation);
        }

        /// <summary>
        /// This function is called when doing Paste operation
        /// </summary>
        /// <param name="root">Screen objects to persist</param>
        /// <param name="apply_offset">Indicates if the default offset should be applied</param>
        /// <param name="operation">Persistance operation</param>
        /// <param name="location">Location where the node will be added</param>
        public override void Paste_ScreenObjects(XElement root, bool apply_offset, PersistanceOperation operation, Point location)
        {
            // apply_offset is not passed on, so any paste offset is left to the command handler.
            Paste_ScreenObjectsCommand?.Invoke(root, operation, location);
        }

        #endregion

        #region Internal Methods

        internal Infrastructure.View.Diagram.CustomDiagramNode RequestToCustomDiagramNode(Point droppedPoint, string controlType, bool isDrawingShape, 
                                                                                       DrawingRibbonTool drawingRibbonTool, string imageExtension, 
                                                                                       BitmapSource imageSource, PersistanceOperation operation)
        {
            // This invokes the command without a null check, so it throws if no handler is
            // assigned.
            return RequestToCustomDiagramNodeCommand(this.RegisteredName, droppedPoint, controlType, isDrawingShape, drawingRibbonTool, imageExtension, imageSource, operation);
        }
        internal void AddCustomDiagramNodeToScreen(IEnumerable<Infrastructure.View.Diagram.CustomDiagramNode> nodes, string workspacePath, PersistanceOperation operation)
        {
            this.ViewModelReference.AddCustomDiagramNodeToScreen(nodes, workspacePath, operation);
        }
        #endregion

        #region Operation Execution
        #region Delete Node
        internal void DeleteCustomDiagramNodeFromScreen(Infrastructure.View.Diagram.CustomDiagramNode node)
        {
            // This also needs DeleteNodeFromScreenCommand to be assigned.
            DeleteNodeFromScreenCommand(node);
        }
        #endregion       

        #endregion

        #region UpdateLayout

        internal void UpdateLayout(ApplicationState state)
        {
            ViewModelReference.UpdateLayout(state);
        }

        #endregion

    }

}
