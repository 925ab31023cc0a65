/*
 * Adapts an oscilloscope view model to the custom control lifecycle. Activation, deactivation and
 * screen-id assignment are forwarded to the view model only when it is an OscilloscopeViewModel,
 * and are silently skipped otherwise. Initialization resets the default graphical layout whatever
 * initColors says.
 */
using Caltalix.Ucprobe.Controls.CustomControls.Graph.Oscilloscope.ViewModel;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;

namespace Caltalix.Ucprobe.Controls.CustomControls.Graph.Oscilloscope.Model
{
    public sealed class OscilloscopeModel : CustomControl
    {
        /// <summary>
        /// The as cast yields null when ControlViewModel is null or of another type.
        /// </summary>
        private OscilloscopeViewModel ViewModel
        {
            get { return ControlViewModel as OscilloscopeViewModel; }
        }

        public override void InitControl(bool initColors)
        {
            // initColors is not consulted, so the layout is reset either way.
            ControlViewModel.InitDefaultGraphicalLayout();
        }

        public override string GetObjectPrefix()
        {
            return "_Oscilloscope";
        }

        public override void ActivateControl()
        {
            // The base activation runs before the view model is notified.
            base.ActivateControl();
            if (ControlViewModel != null && ControlViewModel is OscilloscopeViewModel)
            {
                (ControlViewModel as OscilloscopeViewModel).On_Activate();
            }
        }

        public override void DeactivateControl()
        {
            base.DeactivateControl();
            if (ControlViewModel != null && ControlViewModel is OscilloscopeViewModel)
            {
                (ControlViewModel as OscilloscopeViewModel).On_Deactivate();
            }
        }

        public void SetScreenId(string registeredName)
        {
            // Without an oscilloscope view model, the name is dropped.
            if (ControlViewModel != null && ControlViewModel is OscilloscopeViewModel)
            {
                (ControlViewModel as OscilloscopeViewModel).SetScreenId(registeredName);
            }

        }

    }
}
