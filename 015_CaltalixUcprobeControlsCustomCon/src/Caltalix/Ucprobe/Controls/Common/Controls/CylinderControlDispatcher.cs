/*
 * Builds a cylinder gauge as a linked model, view model and view from a control-type string, and
 * records whether the current license enables it. GetCylinderControl creates the Cylinder model
 * and its CylinderViewModel, asks GetControlView for the view that matches the type string, then
 * points each object at the others so any one of them can reach the rest. The license result comes
 * out of GetControlView through an out parameter and ends up on the model's
 * IsEnabledWithCurrentLicense.
 */
using System.Windows.Controls;
using System.Xml.Linq;
using Caltalix.Ucprobe.Controls.CustomControls.Common.Model;
using Caltalix.Ucprobe.Controls.CustomControls.Common.ViewModel;
using Caltalix.Ucprobe.Controls.CustomControls.Views.Cylinder;
using Caltalix.Ucprobe.Infrastructure.License;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;

namespace Caltalix.Ucprobe.Controls.Common.Controls
{
    public sealed class CylinderControlDispatcher
    {
        /// <summary>
        /// Returns the model, not the view; callers reach the view through
        /// ControlViewModel.ControlView.
        /// </summary>
        internal CustomControl GetCylinderControl(string controlType, XElement node)
        {
            CustomControl cylinderControlModel = new Cylinder();

            CylinderViewModel cylinderViewModel = new CylinderViewModel();

            UserControl cylinderView = null;
            bool status;
            // GetControlView assigns status on every branch, so it is always set before it is
            // copied onto the model below.
            cylinderView = GetControlView(controlType, out status);

            // Setting DataContext makes the view's bindings resolve against this view model.
            cylinderView.DataContext = cylinderViewModel;

            cylinderViewModel.ControlView = cylinderView;
            cylinderViewModel.ControlModel = cylinderControlModel;

            cylinderControlModel.ControlViewModel = cylinderViewModel;
            cylinderControlModel.ControlType = ControlType.Cylinder;
            cylinderControlModel.IsEnabledWithCurrentLicense = status;

            return cylinderControlModel;
        }

        private UserControl GetControlView(string controlType, out bool status)
        {
            UserControl controlView;

            // The type string picks the view class. The license flag only decides the constructor
            // argument and the status passed back. For example, "Cylinder1" with the flag missing
            // yields Cylinder1View(false) and status false.
            switch (controlType)
            {
                case "Cylinder1":
                    if (!LicenseDefinitions.LicenseObjects.Cylinders.HasFlag(
                            LicenseDefinitions.Cylinders.Cylinder1))
                    {
                        // The assignment inside the argument sets the out parameter and passes the
                        // same value to the view in one step.
                        controlView = new Cylinder1View(status = false);
                    }
                    else
                    {
                        controlView = new Cylinder1View(status = true);
                    }
                    break;
                case "Cylinder2":
                    if (LicenseDefinitions.LicenseObjects.Cylinders.HasFlag(
                            LicenseDefinitions.Cylinders.Cylinder1)
                        )
                    {
                        controlView = new Cylinder2View(status = true);
                    }
                    else
                    {
                        controlView = new Cylinder2View(status = false);
                    }
                    break;
                case "Cylinder3":
                    if (LicenseDefinitions.LicenseObjects.Cylinders.HasFlag(
                            LicenseDefinitions.Cylinders.Cylinder1))
                    {
                        controlView = new Cylinder3View(status = true);
                    }
                    else
                    {
                        controlView = new Cylinder3View(status = false);
                    }
                    break;
                // A type string that matches no case, null included, gets a Cylinder1View that is
                // enabled without any license check.
                default:
                    controlView = new Cylinder1View(status = true);
                    break;
            }

            return controlView;
        }
    }
}
