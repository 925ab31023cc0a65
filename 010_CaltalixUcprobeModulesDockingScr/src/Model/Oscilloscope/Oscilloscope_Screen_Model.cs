/*
 * An oscilloscope screen. It first builds a graph control through a dispatcher, giving the
 * dispatcher this screen's symbol lookup, then creates a view model and hands it that control.
 * Activation and deactivation reach the control after the base class has handled them.
 * EnableUpdate resets the control through the view model. Saved XML comes from the control's own
 * view model rather than the screen's. Because InitScreen builds the control before the view
 * model, that order must be kept: AddViewsToTheModule needs a ready control.
 */
using System.Windows.Controls;
using System.Xml.Linq;
using Caltalix.Ucprobe.Controls.Common.Controls;
using Caltalix.Ucprobe.Controls.CustomControls.Graph.Oscilloscope.Model;
using Caltalix.Ucprobe.Infrastructure.View.Screen;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.Oscilloscope;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using Caltalix.Ucprobe.Infrastructure.Model;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.Model.Oscilloscope
{

    public class Oscilloscope_Screen_Model : UserScreen
    {
        public Oscilloscope_Screen_ViewModel ViewModelReference { get; set; }
        /// <summary>
        /// The dispatcher is held together with the control it produced, and both are created only
        /// in Init_OscilloscopeControl.
        /// </summary>
        GraphControlDispatcher Graphs_Dispatcher { get; set; }
        OscilloscopeModel OscilloscopeControl { get; set; }

        public override void InitScreen(XElement screenProperties = null)
        {
            // This must run before the view model is created, because AddViewsToTheModule receives
            // the control built here.
            Init_OscilloscopeControl();
            ViewModelReference = new  Oscilloscope_Screen_ViewModel();

            if (ViewModelReference != null)
            {
                ViewModelReference.OscilloscopeScreen_Model = this;
                ViewModelReference.AddViewsToTheModule(OscilloscopeControl, screenProperties);
            }
        }

        public override void EnableUpdate()
        {
            if (ViewModelReference != null)
            {
                // For this screen, enabling updates means resetting the oscilloscope control
                // rather than starting a view-model update.
                ViewModelReference.ResetInternalControl();
            }
        }

        public override UserControl GetScreenView()
        {
            return ViewModelReference.GetScreenView();
        }

        public override void SetScreenHeaderInView(string header)
        {
            ViewModelReference.ScreenHeader = header;
        }

        public XElement GetXmlStructure(string fileName, bool isSaveAsCall)
        {
            // This reads the control's view model, so it depends on InitScreen having built the
            // control.
            return OscilloscopeControl.ControlViewModel.GetXMLStructure(fileName, isSaveAsCall);
        }

        public override void On_Activate()
        {
            base.On_Activate();

            // The control is activated only once it exists, so activation before InitScreen just
            // runs the base behaviour.
            if (OscilloscopeControl != null)
            {
                OscilloscopeControl.ActivateControl();
            }
        }

        public override void On_Deactivate()
        {

            base.On_Deactivate();

            if (OscilloscopeControl != null)
            {
                OscilloscopeControl.DeactivateControl();
            }
        }

        void Init_OscilloscopeControl()
        {
            // The dispatcher receives this screen's lookup method, so symbols the graph resolves
            // go through this screen's inherited command.
            Graphs_Dispatcher = new GraphControlDispatcher(this.GetSymbolInformation);
            // The following lines assume the dispatcher returns an OscilloscopeModel for this key.
            // The screen id is taken from RegisteredName as it stands when InitScreen runs.
            OscilloscopeControl = Graphs_Dispatcher.GetGraphControl("Oscilloscope", null) as OscilloscopeModel;
            OscilloscopeControl.SetScreenId(this.RegisteredName);
            OscilloscopeControl.InitControl(true);
        }

        internal ProbeSymbol GetSymbolInformation(string name, bool hardCodedSymbol, bool searchByMemoryAddress)
        {
            // This is shared by the graph control, through the dispatcher, and by the view model,
            // through its back-reference.
            return GetSymbolInformationCommand.Invoke(name, hardCodedSymbol, searchByMemoryAddress);
        }
    }
}
