namespace Caltalix.Ucprobe.Controls.Common.Controls {
    using Caltalix.Ucprobe.Controls.CustomControls.Common.Model;
    using Caltalix.Ucprobe.Controls.CustomControls.Common.ViewModel;
    using Caltalix.Ucprobe.Controls.CustomControls.Views.Numeric;
    using Caltalix.Ucprobe.Infrastructure.License;
    using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
    using Caltalix.Ucprobe.Infrastructure.View.Diagram;
    using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Xml.Linq;

    /// <summary>
    /// Numeric dispatcher
    /// </summary>
    public sealed class NumericControlDispatcher {
        #region INTERNAL METHODS
        /// <summary>
        /// Method to get a Numeric control
        /// </summary>
        /// <param name="controlType">Type of control to get</param>
        /// <param name="node">Node that will contain the built control (Contains properties)</param>
        /// <returns>Symbol object which represents a Numeric control</returns>
        internal CustomControl GetNumericControl(string controlType, XElement node) {
            // The node argument is not read here; only controlType decides which view is built.
            CustomControl currentControl = new Numeric();
            IControlViewModel viewModelForControl = new NumericViewModel();
            UserControl view = null;            
            bool isEnabledWithCurrentLicense;

            // Get the view of the control according to its type
            view = this.GetControlView(controlType, out isEnabledWithCurrentLicense, (NumericViewModel)viewModelForControl);

            // Assign view-model as data context of the view
            view.DataContext = viewModelForControl;

            // Make a link between the objects
            ((NumericViewModel)viewModelForControl).ControlView = view;
            ((NumericViewModel)viewModelForControl).ControlModel = currentControl;

            // Link control view-model to symbol
            currentControl.ControlViewModel = ((IControlViewModel)viewModelForControl);

            // Set control type in control model
            currentControl.ControlType = ControlType.Numeric;

            // Set status of license in control model
            currentControl.IsEnabledWithCurrentLicense = isEnabledWithCurrentLicense;

            // Return symbol
            return currentControl;
        }
        #endregion INTERNAL METHODS
        #region PRIVATE METHODS
        /// <summary>
        /// Picks a view for controlType and reports through status whether the user's licence
        /// enables it. The view is built either way, with the flag passed in, so an unlicensed
        /// gauge can still be placed and shown in its disabled state.
        /// </summary>
        private UserControl GetControlView(string controlType, out bool status, NumericViewModel viewModel) {
            UserControl result = null;
            switch (controlType) {
                case "Numeric1":
                    // The licence field is a bit mask; the gauge is licensed only when its own
                    // flag bit is set in NumericIndicators, whatever other bits are present.
                    if ((LicenseDefinitions.LicenseObjects.NumericIndicators & LicenseDefinitions.NumericIndicators.Numeric1) == LicenseDefinitions.NumericIndicators.Numeric1) {
                        // status is assigned inside the argument, so the out value and the flag
                        // given to the view always agree.
                        result = new Numeric1View(status = true);
                    }
                    else {
                        result = new Numeric1View(status = false);
                    }
                    // Numeric1 gets a white foreground while Numeric2 and Numeric3 get black, so
                    // this must stay in step with the background each view draws.
                    viewModel.NumericForegroundValue = Brushes.White;
                    break;

                case "Numeric2":
                    if ((LicenseDefinitions.LicenseObjects.NumericIndicators & LicenseDefinitions.NumericIndicators.Numeric2) == LicenseDefinitions.NumericIndicators.Numeric2) {
                        result = new Numeric2View(status = true);
                    }
                    else {
                        result = new Numeric2View(status = false);
                    }
                    viewModel.NumericForegroundValue = Brushes.Black;
                    break;

                case "Numeric3":
                    if ((LicenseDefinitions.LicenseObjects.NumericIndicators & LicenseDefinitions.NumericIndicators.Numeric3) == LicenseDefinitions.NumericIndicators.Numeric3) {
                        result = new Numeric3View(status = true);
                    }
                    else {
                        result = new Numeric3View(status = false);
                    }
                    viewModel.NumericForegroundValue = Brushes.Black;
                    break;

                // An unknown or null controlType falls back to Numeric1, reported as enabled
                // without checking the licence, and leaves NumericForegroundValue untouched.
                default:
                    result = new Numeric1View(status = true);
                    break;
            }
            return result;
        }
        #endregion PRIVATE METHODS
    }
}

namespace Caltalix.Ucprobe.Controls.Common.Controls {
    using Caltalix.Ucprobe.Controls.CustomControls.Common.Model;
    using Caltalix.Ucprobe.Controls.CustomControls.Common.ViewModel;
    using Caltalix.Ucprobe.Controls.CustomControls.Views.Quadrant;
    using Caltalix.Ucprobe.Infrastructure.License;
    using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
    using Caltalix.Ucprobe.Infrastructure.View.Diagram;
    using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
    using System.Windows.Controls;
    using System.Xml.Linq;

    /// <summary>
    /// Quadrant dispatcher
    /// </summary>
    public sealed class QuadrantControlDispatcher {

        #region INTERNAL METHODS
        /// <summary>
        /// Method to get a Quadrant control
        /// </summary>
        /// <param name="controlType">Type of control to get</param>
        /// <param name="node">Node that will contain the built control (Contains properties)</param>
        /// <returns>Symbol object which represents a Quadrant</returns>
        internal CustomControl GetQuadrantControl(string controlType, XElement node) {
            // Same build order as the numeric dispatcher: the view is created first so the
            // view-model can hold it, then the model is linked both ways.
            CustomControl       currentControl = new Quadrant();
            IControlViewModel   viewModelForControl = new QuadrantViewModel();
            UserControl         view = null;
            bool                isEnabledWithCurrentLicense;

            // Get the view of the control according to its type
            view = this.GetControlView(controlType, out isEnabledWithCurrentLicense);

            // Assign view-model as data context of the view
            view.DataContext = viewModelForControl;

            // Make a link between the objects
            ((QuadrantViewModel)viewModelForControl).ControlView  = view;
            ((QuadrantViewModel)viewModelForControl).ControlModel = currentControl;

            // Link control view-model to symbol
            currentControl.ControlViewModel = ((IControlViewModel)viewModelForControl);

            // Set control type in control model
            currentControl.ControlType = ControlType.Quadrant;

            // Set status of license in control model
            currentControl.IsEnabledWithCurrentLicense = isEnabledWithCurrentLicense;

            // Return symbol
            return currentControl;
        }
        #endregion INTERNAL METHODS

        #region PRIVATE METHODS
        /// <summary>
        /// Each case tests one QuadrantGauges flag against the licence mask and builds the matching
        /// view with the result, so a disabled gauge still gets a view.
        /// </summary>
        private UserControl GetControlView(string controlType, out bool status) {
            UserControl result = null;
            switch (controlType) {
                case "Quadrant1":
                    if ((LicenseDefinitions.LicenseObjects.QuadrantGauges & LicenseDefinitions.QuadrantGauges.Quadrant1) == LicenseDefinitions.QuadrantGauges.Quadrant1) {
                        result = new Quadrant1View(status = true);
                    }
                    else {
                        result = new Quadrant1View(status = false);
                    }
                    break;

                case "Quadrant2":
                    if ((LicenseDefinitions.LicenseObjects.QuadrantGauges & LicenseDefinitions.QuadrantGauges.Quadrant2) == LicenseDefinitions.QuadrantGauges.Quadrant2) {
                        result = new Quadrant2View(status = true);
                    }
                    else {
                        result = new Quadrant2View(status = false);
                    }
                    break;

                case "Quadrant3":
                    if ((LicenseDefinitions.LicenseObjects.QuadrantGauges & LicenseDefinitions.QuadrantGauges.Quadrant3) == LicenseDefinitions.QuadrantGauges.Quadrant3) {
                        result = new Quadrant3View(status = true);
                    }
                    else {
                        result = new Quadrant3View(status = false);
                    }
                    break;

                // Any other controlType, including null, yields Quadrant1 marked as enabled with
                // no licence check.
                default:
                    result = new Quadrant1View(status = true);
                    break;
            }
            return result;
        }
        #endregion PRIVATE METHODS
    }
}

namespace Caltalix.Ucprobe.Controls.Common.Controls
{
    using Caltalix.Ucprobe.Controls.CustomControls.Common.Model;
    using Caltalix.Ucprobe.Controls.CustomControls.Common.ViewModel;
    using Caltalix.Ucprobe.Controls.CustomControls.Views.Radial;
    using Caltalix.Ucprobe.Infrastructure.License;
    using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
    using Caltalix.Ucprobe.Infrastructure.View.Diagram;
    using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
    using System.Windows.Controls;
    using System.Xml.Linq;

    /// <summary>
    /// Radial dispatcher
    /// </summary>
    public sealed class RadialControlDispatcher {
        #region INTERNAL METHODS
        /// <summary>
        /// Method to get a Radial control
        /// </summary>
        /// <param name="controlType">Type of control to get</param>
        /// <param name="node">Node that will contain the built control (Contains properties)</param>
        /// <returns>Symbol object which represents a Radial</returns>
        internal CustomControl GetRadialControl(string controlType, XElement node)
        {
            // The node argument is not read; controlType alone selects the view.
            CustomControl       currentControl = new Radial();
            IControlViewModel   viewModelForControl = new RadialViewModel();
            UserControl         view = null;
            bool                isEnabledWithCurrentLicense;

            // Get the view of the control according to its type
            view = this.GetControlView(controlType, out isEnabledWithCurrentLicense);

            // Assign view-model as data context of the view
            view.DataContext = viewModelForControl;

            // Make a link between the objects
            ((RadialViewModel)viewModelForControl).ControlView  = view;
            ((RadialViewModel)viewModelForControl).ControlModel = currentControl;

            // Link control view-model to symbol
            currentControl.ControlViewModel = ((IControlViewModel)viewModelForControl);

            // Set control type in control model
            currentControl.ControlType = ControlType.Radial;

            // Set status of license in control model
            currentControl.IsEnabledWithCurrentLicense = isEnabledWithCurrentLicense;

            // Return symbol
            return currentControl;
        }
        #endregion INTERNAL METHODS

        #region PRIVATE METHODS
        /// <summary>
        /// Radial gauges are licensed through the CircularGauges mask, one flag per view.
        /// </summary>
        private UserControl GetControlView(string controlType, out bool status) {
            UserControl result = null;
            switch (controlType) {
                case "Radial1":
                    if ((LicenseDefinitions.LicenseObjects.CircularGauges & LicenseDefinitions.CircularGauges.Radial1) == LicenseDefinitions.CircularGauges.Radial1) {
                        result = new Radial1View(status = true);
                    }
                    else {
                        result = new Radial1View(status = false);
                    }
                    break;

                case "Radial2":
                    if ((LicenseDefinitions.LicenseObjects.CircularGauges & LicenseDefinitions.CircularGauges.Radial2) == LicenseDefinitions.CircularGauges.Radial2) {
                        result = new Radial2View(status = true);
                    }
                    else {  
                        result = new Radial2View(status = false);
                    }
                    break;

                case "Radial3":
                    if ((LicenseDefinitions.LicenseObjects.CircularGauges & LicenseDefinitions.CircularGauges.Radial3) == LicenseDefinitions.CircularGauges.Radial3) {
                        result = new Radial3View(status = true);
                    }
                    else {
                        result = new Radial3View(status = false);
                    }
                    break;

                // Unrecognised types fall back to Radial1 and are reported as enabled without a
                // licence test.
                default:
                    result = new Radial1View(status = true);
                    break;
            }
            return result;
        }
        #endregion PRIVATE METHODS
    }
}

namespace Caltalix.Ucprobe.Controls.Common.Controls
{
    using CustomControls.Common.Model;
    using CustomControls.Common.ViewModel;
    using CustomControls.Views.Semicircle;
    using Caltalix.Ucprobe.Infrastructure.License;
    using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
    using Caltalix.Ucprobe.Infrastructure.View.Diagram;
    using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
    using System.Windows.Controls;
    using System.Xml.Linq;


    /// <summary>
    /// Semicircle dispatcher
    /// </summary>
    public sealed class SemicircleControlDispatcher {

        #region INTERNAL METHODS
        /// <summary>
        /// Method to get a Semicircle control
        /// </summary>
        /// <param name="controlType">Type of control to get</param>
        /// <param name="node">Node that will contain the built control (Contains properties)</param>
        /// <returns>Symbol object which represents a Semicircle</returns>
        internal CustomControl GetSemicircleControl(string controlType, XElement node) {
            // The node argument is not read; controlType alone selects the view.
            CustomControl currentControl = new Semicircle();
            IControlViewModel viewModelForControl = new SemicircleViewModel();
            UserControl view = null;
            bool isEnabledWithCurrentLicense; 

            // Get the view of the control according to its type
            view = this.GetControlView(controlType, out isEnabledWithCurrentLicense);

            // Assign view-model as data context of the view
            view.DataContext = viewModelForControl;

            // Make a link between the objects
            ((SemicircleViewModel)viewModelForControl).ControlView = view;
            ((SemicircleViewModel)viewModelForControl).ControlModel = currentControl;

            // Link control view-model to symbol
            currentControl.ControlViewModel = ((IControlViewModel)viewModelForControl);

            // Set control type in control model
            currentControl.ControlType = ControlType.Semicircle;

            // Set status of license in control model
            currentControl.IsEnabledWithCurrentLicense = isEnabledWithCurrentLicense;

            // Return symbol
            return currentControl;
        }
        #endregion INTERNAL METHODS


        #region PRIVATE METHODS
        /// <summary>
        /// Semicircle views are checked against the SemicircularGauges mask, one flag per view.
        /// </summary>
        private UserControl GetControlView(string controlType, out bool status) {
            UserControl result = null;
            switch (controlType) {
                case "Semicircle1":
                    if ((LicenseDefinitions.LicenseObjects.SemicircularGauges & LicenseDefinitions.SemicircularGauges.Semicircle1) == LicenseDefinitions.SemicircularGauges.Semicircle1) {
                        result = new Semicircle1View(status = true);
                    }
                    else {
                        result = new Semicircle1View(status = false);
                    }
                    break;

                case "Semicircle2":
                    if ((LicenseDefinitions.LicenseObjects.SemicircularGauges & LicenseDefinitions.SemicircularGauges.Semicircle2) == LicenseDefinitions.SemicircularGauges.Semicircle2) {
                        result = new Semicircle2View(status = true);
                    }
                    else {
                        result = new Semicircle2View(status = false);
                    }
                    break;

                case "Semicircle3":
                    if ((LicenseDefinitions.LicenseObjects.SemicircularGauges & LicenseDefinitions.SemicircularGauges.Semicircle3) == LicenseDefinitions.SemicircularGauges.Semicircle3) {
                        result = new Semicircle3View(status = true);
                    }
                    else {
                        result = new Semicircle3View(status = false);
                    }
                    break;

                // Unrecognised types fall back to Semicircle1, reported as enabled without a
                // licence test.
                default:
                    result = new Semicircle1View(status = true);
                    break;
            }
            return result;
        }
        #endregion PRIVATE METHODS
    }
}

namespace Caltalix.Ucprobe.Controls.Common.Controls
{
    using Caltalix.Ucprobe.Controls.CustomControls.Common.Model;
    using Caltalix.Ucprobe.Controls.CustomControls.Common.ViewModel;
    using Caltalix.Ucprobe.Controls.CustomControls.Views.Thermometer;
    using Caltalix.Ucprobe.Infrastructure.License;
    using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
    using Caltalix.Ucprobe.Infrastructure.View.Diagram;
    using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
    using System.Windows.Controls;
    using System.Xml.Linq;

    /// <summary>
    /// Thermometer dispatcher
    /// </summary>
    public sealed class ThermometerControlDispatcher
    {
        #region INTERNAL METHODS
        /// <summary>
        /// Method to get a Thermometer control
        /// </summary>
        /// <param name="controlType">Type of control to get</param>
        /// <param name="node">Node that will contain the built control (Contains properties)</param>
        /// <returns>Symbol object which represents a Thermometer</returns>
        internal CustomControl GetThermometerControl(string controlType, XElement node)
        {
            // The node argument is not read; controlType alone selects the view.
            CustomControl      currentControl = new Thermometer();
            IControlViewModel  viewModelForControl = new ThermometerViewModel();
            UserControl        view = null;
            bool               isEnabledWithCurrentLicense;


            // Get the view of the control according to its type
            view = this.GetControlView(controlType, out isEnabledWithCurrentLicense);

            // Assign view-model as data context of the view
            view.DataContext = viewModelForControl;

            // Make a link between the objects
            ((ThermometerViewModel)viewModelForControl).ControlView  = view;
            ((ThermometerViewModel)viewModelForControl).ControlModel = currentControl;

            // Link control view-model to symbol
            currentControl.ControlViewModel = ((IControlViewModel)viewModelForControl);

            // Set control type in control model
            currentControl.ControlType = ControlType.Thermometer;

            // Set status of license in control model
            currentControl.IsEnabledWithCurrentLicense = isEnabledWithCurrentLicense; 

            // Return symbol
            return currentControl;
        }
        #endregion INTERNAL METHODS

        #region PRIVATE METHODS
        /// <summary>
        /// Thermometer views are licensed under the Cylinders mask: "ThermometerN" maps to flag
        /// CylinderN, so renaming either side means updating this table.
        /// </summary>
        private UserControl GetControlView(string controlType, out bool status) {
            UserControl result = null;
            switch (controlType) {
                case "Thermometer1":
                    if ((LicenseDefinitions.LicenseObjects.Cylinders & LicenseDefinitions.Cylinders.Cylinder1) == LicenseDefinitions.Cylinders.Cylinder1) {
                        result = new Thermometer1View(status = true);
                    }
                    else {
                        result = new Thermometer1View(status = false);
                    }
                    break;

                case "Thermometer2":
                    if ((LicenseDefinitions.LicenseObjects.Cylinders & LicenseDefinitions.Cylinders.Cylinder2) == LicenseDefinitions.Cylinders.Cylinder2) {
                        result = new Thermometer2View(status = true);
                    }
                    else {
                        result = new Thermometer2View(status = false);
                    }
                    break;

                case "Thermometer3":
                    if ((LicenseDefinitions.LicenseObjects.Cylinders & LicenseDefinitions.Cylinders.Cylinder3) == LicenseDefinitions.Cylinders.Cylinder3) {
                        result = new Thermometer3View(status = true);
                    }
                    else {
                        result = new Thermometer3View(status = false);
                    }
                    break;

                // Unrecognised types fall back to Thermometer1, reported as enabled without a
                // licence test.
                default:
                    result = new Thermometer1View(status = true);
                    break;
            }
            return result;
        }
        #endregion PRIVATE METHODS
    }
}
