/*
 * Links a spreadsheet control on the diagram to its SpreadsheetViewModel. The constructor stores a
 * delegate for looking up symbol information and the id of the screen the control belongs to.
 * Loading from file hands the XML node and workspace path to the view model. The load, delete,
 * activate and deactivate events are passed on to the view model. Load runs three Excel steps in a
 * fixed order: show the window, check the install, then set always-on-top.
 */
using System.Xml.Linq;
using Caltalix.Ucprobe.Controls.Spreadsheet.ViewModel;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Syncfusion.UI.Xaml.Diagram;


namespace Caltalix.Ucprobe.Controls.Spreadsheet.Model
{
    public class SpreadsheetModel : CustomControl
    {
        #region Custom Control Interface

        public SpreadsheetModel(GetSymbolInformationDelegate getSymbolInformationDelegate, string screenId)
        {
            GetSymbolInformationCommand = getSymbolInformationDelegate;
            ScreenId = screenId;
        }

        public GetSymbolInformationDelegate GetSymbolInformationCommand { get; set; }
 
        /// <summary>
        /// The 'as' cast gives null when ControlViewModel is any other view-model type.
        /// </summary>
        private SpreadsheetViewModel ViewModel
        {
            get { return ControlViewModel as SpreadsheetViewModel; }
        }   

        public string ScreenId { get; set; }

        public override string GetObjectPrefix()
        {
            return "Spreadsheet";
        }
        public void InitPropertiesFromFile(XElement node, string workspacePath)
        {
            // A null node skips loading, so the view model keeps its current properties.
            if (node != null)
                ControlViewModel.SetXMLStructure(node, workspacePath);
        }
        
        public override void OnControlLoaded(XElement node)
        {
            // Returns without starting Excel unless the view model is a SpreadsheetViewModel.
            if ((ControlViewModel is SpreadsheetViewModel) == false)
                return;

            var viewModel = ControlViewModel as SpreadsheetViewModel;

            // Create minimized Excel window
            viewModel.ShowExcelWindow();

            // Check for Excel installed on PC
            viewModel.CheckForExcelInstalled();

            // Set 'AlwaysOnTop' property of Excel window
            viewModel.SetExcelAlwaysOnTopProperty();
        }
        
        public override void OnControlDeleted()
        {
            ViewModel.Close();
        }       

        public override void ActivateControl()
        {
            // GetNode is a delegate, so it is checked for null before it is called; the diagram
            // node is selected before the view model is activated.
            if (GetNode != null)
                GetNode().IsSelected = true;
            ViewModel.ActivateControl();
        }

        public override void DeactivateControl()
        {
            if (GetNode != null)
                GetNode().IsSelected = false;
            ViewModel.DeactivateControl();
        }
        #endregion
    }
}
