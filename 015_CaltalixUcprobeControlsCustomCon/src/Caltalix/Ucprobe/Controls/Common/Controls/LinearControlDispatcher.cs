/*
 * Builds a linear gauge, vertical or horizontal, as a linked model, view model and view from a
 * control-type string, and records whether the current license enables it. GetLinearControl
 * creates the Linear model and its LinearViewModel, gets the view matching the string from
 * GetControlView, binds the view through DataContext and cross-links the three objects. Both
 * orientations share the same model, view model and ControlType.Linear and differ only in the view
 * class. The license result comes back through an out parameter and lands on
 * IsEnabledWithCurrentLicense.
 */
using System.Windows.Controls;
using System.Xml.Linq;
using Caltalix.Ucprobe.Controls.CustomControls.Common.Model;
using Caltalix.Ucprobe.Controls.CustomControls.Common.ViewModel;
using Caltalix.Ucprobe.Controls.CustomControls.Views.Linear.Horizontal;
using Caltalix.Ucprobe.Controls.CustomControls.Views.Linear.Vertical;
using Caltalix.Ucprobe.Infrastructure.License;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;

namespace Caltalix.Ucprobe.Controls.Common.Controls
{
    public sealed class LinearControlDispatcher
    {
        /// <summary>
        /// Returns the model; callers reach the view through ControlViewModel.ControlView.
        /// </summary>
        internal CustomControl GetLinearControl(string controlType, XElement node)
        {
            CustomControl linearControlModel = new Linear();

            LinearViewModel linearViewModel = new LinearViewModel();

            UserControl linearView = null;
            bool status;
            // GetControlView assigns status on every branch, so it is always set before it is
            // copied to the model.
            linearView = GetControlView(controlType, out status);

            // DataContext makes the view's bindings resolve against this view model.
            linearView.DataContext = linearViewModel;

            linearViewModel.ControlView = linearView;
            linearViewModel.ControlModel = linearControlModel;

            linearControlModel.ControlViewModel = linearViewModel;
            linearControlModel.ControlType = ControlType.Linear;
            linearControlModel.IsEnabledWithCurrentLicense = status;

            return linearControlModel;
        }

        private UserControl GetControlView(string controlType, out bool status)
        {
            UserControl controlView;

            // Linear1 to Linear3 are checked against the LinearGauges flags, while HLinear1 to
            // HLinear3 are checked against the separate HorizontalLinearGauges flags. Vertical and
            // horizontal variants are therefore licensed independently.
            switch (controlType)
            {
                case "Linear1":
                    if (!LicenseDefinitions.LicenseObjects.LinearGauges.HasFlag(
                            LicenseDefinitions.LinearGauges.Linear1))
                    {
                        // The assignment inside the argument sets the out parameter and passes the
                        // same value to the view in one step.
                        controlView = new Linear1View(status = false);
                    }
                    else
                    {
                        controlView = new Linear1View(status = true);
                    }
                    break;
                case "Linear2":
                    if (LicenseDefinitions.LicenseObjects.LinearGauges.HasFlag(
                            LicenseDefinitions.LinearGauges.Linear2))
                    {
                        controlView = new Linear2View(status = true);
                    }
                    else
                    {
                        controlView = new Linear2View(status = false);
                    }
                    break;
                case "Linear3":
                    if (LicenseDefinitions.LicenseObjects.LinearGauges.HasFlag(
                            LicenseDefinitions.LinearGauges.Linear3))
                    {
                        controlView = new Linear3View(status = true);
                    }
                    else
                    {
                        controlView = new Linear3View(status = false);
                    }
                    break;
                // Example: "HLinear2" with HLinear2 missing from HorizontalLinearGauges builds
                // HLinear2View(false) and returns status false. GetLinearControl then copies that
                // to IsEnabledWithCurrentLicense.
                case "HLinear1":
                     if (
                        LicenseDefinitions.LicenseObjects.HorizontalLinearGauges.HasFlag(
                            LicenseDefinitions.HorizontalLinearGauges.HLinear1))
                    {
                        controlView = new HLinear1View(status = true);
                    }
                    else
                    {
                        controlView = new HLinear1View(status = false);
                    }
                    break;
                case "HLinear2":
                     if (
                        LicenseDefinitions.LicenseObjects.HorizontalLinearGauges.HasFlag(
                            LicenseDefinitions.HorizontalLinearGauges.HLinear2))
                    {
                        controlView = new HLinear2View(status = true);
                    }
                    else
                    {
                        controlView = new HLinear2View(status = false);
                    }
                    break;
                case "HLinear3":
                     if (
                        LicenseDefinitions.LicenseObjects.HorizontalLinearGauges.HasFlag(
                            LicenseDefinitions.HorizontalLinearGauges.HLinear3))
                    {
                        controlView = new HLinear3View(status = true);
                    }
                    else
                    {
                        controlView = new HLinear3View(status = false);
                    }
                    break;
                // Unmatched strings, null included, fall back to a vertical Linear1View that is
                // enabled without any license check.
                default:
                    controlView = new Linear1View(status = true);
                    break;
            }

            return controlView;
        }
    }
}
