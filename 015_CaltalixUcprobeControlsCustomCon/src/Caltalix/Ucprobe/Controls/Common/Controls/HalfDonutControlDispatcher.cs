/*
 * Builds a half-donut gauge as a linked model, view model and view from a control-type string, and
 * records whether the current license enables it. GetHalfDonutControl creates the HalfDonut model
 * and its HalfDonutViewModel, gets the matching view from GetControlView, binds the view to the
 * view model and cross-links all three. The license result comes back through an out parameter and
 * is stored on the model's IsEnabledWithCurrentLicense.
 */
using System.Windows.Controls;
using System.Xml.Linq;
using Caltalix.Ucprobe.Controls.CustomControls.Common.Model;
using Caltalix.Ucprobe.Controls.CustomControls.Common.ViewModel;
using Caltalix.Ucprobe.Controls.CustomControls.Views.HalfDonut;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;

namespace Caltalix.Ucprobe.Controls.Common.Controls
{
    public sealed class HalfDonutControlDispatcher
    {
        /// <summary>
        /// Returns the model; the view is reachable through ControlViewModel.ControlView.
        /// </summary>
        internal CustomControl GetHalfDonutControl(string controlType, XElement node)
        {
            CustomControl halfDonutControlModel = new HalfDonut();

            HalfDonutViewModel halfDonutViewModel = new HalfDonutViewModel();

            UserControl donutView = null;
            bool status;
            // Every branch of GetControlView assigns status, so it is defined before it is copied
            // onto the model.
            donutView = GetControlView(controlType, out status);

            // DataContext makes the view's bindings read from this view model.
            donutView.DataContext = halfDonutViewModel;

            halfDonutViewModel.ControlView = donutView;
            halfDonutViewModel.ControlModel = halfDonutControlModel;

            halfDonutControlModel.ControlViewModel = halfDonutViewModel;
            halfDonutControlModel.ControlType = Infrastructure.Model.Definitions.ControlType.HalfDonut;
            halfDonutControlModel.IsEnabledWithCurrentLicense = status;

            return halfDonutControlModel;
        }

        private UserControl GetControlView(string controlType, out bool status)
        {
            UserControl controlView;

            // Each type string is tested against its own HalfDonuts flag, and that flag only sets
            // the constructor argument and status. For example, "HalfDonut2" with HalfDonut2
            // licensed yields HalfDonut2View(true) and status true.
            switch (controlType)
            {
                case "HalfDonut1":
                    if (!LicenseDefinitions.LicenseObjects.HalfDonuts.HasFlag(
                            LicenseDefinitions.HalfDonuts.HalfDonut1))
                    {
                        // The inline assignment sets the out parameter and passes the same value
                        // to the view.
                        controlView = new HalfDonut1View(status = false);
                    }
                    else
                    {
                        controlView = new HalfDonut1View(status = true);
                    }
                    break;
                case "HalfDonut2":
                    if (LicenseDefinitions.LicenseObjects.HalfDonuts.HasFlag(
                            LicenseDefinitions.HalfDonuts.HalfDonut2))
                    {
                        controlView = new HalfDonut2View(status = true);
                    }
                    else
                    {
                        controlView = new HalfDonut2View(status = false);
                    }
                    break;
                case "HalfDonut3":
                    if (LicenseDefinitions.LicenseObjects.HalfDonuts.HasFlag(
                            LicenseDefinitions.HalfDonuts.HalfDonut3))
                    {
                        controlView = new HalfDonut3View(status = true);
                    }
                    else
                    {
                        controlView = new HalfDonut3View(status = false);
                    }
                    break;
                // Unmatched strings, null included, get a HalfDonut1View that is enabled without
                // any license check.
                default:
                    controlView = new HalfDonut1View(status = true);
                    break;
            }

            return controlView;
        }
    }
}
