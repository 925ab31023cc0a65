using Caltalix.Ucprobe.Common.Settings.Application;
using Caltalix.Ucprobe.Controls.CustomControls.Graph.Oscilloscope.ViewModel;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.View.Screen;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using Caltalix.Ucprobe.Modules.Docking.Screens.Model.Oscilloscope;
using Caltalix.Ucprobe.Modules.Docking.Screens.View.Oscilloscope;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Xml.Linq;

// <description>
//    This file represents the body of a screen containing a Oscilloscope control
// </description>
namespace Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.Oscilloscope
{
    /// <summary>
    /// ViewModel of the Oscilloscope screen. 
    /// </summary>
    public class Oscilloscope_Screen_ViewModel : ViewModelBase, IOscilloscope_Screen, IUpdate, IRunnableScreen, ILicenseableObject
    {
        #region IScreen Implementation
        public string ScreenHeader
        {
            get
            {
                return this.OscilloscopeScreen_Model.ScreenHeader;
            }

            set
            {
                // The notification is raised only on an actual change; the value is stored in the
                // model, not in this view model.
                if (value != this.OscilloscopeScreen_Model.ScreenHeader)
                {
                    this.OscilloscopeScreen_Model.ScreenHeader = value;
                    OnPropertyChanged("ScreenHeader");
                }
            }
        }

        public string ScreenId
        {
            get
            {
                // The screen id is the model's registered name and has no setter.
                return this.OscilloscopeScreen_Model.RegisteredName;
            }
        }

        // <summary>
        /// Accessor of the OscilloscopeScreen_Model property
        /// </summary>
        public Oscilloscope_Screen_Model OscilloscopeScreen_Model
        {
            get;
            set;
        }

        public bool UpdateWhenVisible
        {
            get;
            set;
        }
        #endregion IScreen Implementation

        // <summary>
        /// Accessor of the LicenseObject property
        /// </summary>
        public LicenseObjects LicenseObject
        {
            get;
            private set;
        }

        // <summary>
        /// Accessor of the IsEnabledWithCurrentLicense property
        /// </summary>
        public bool IsEnabledWithCurrentLicense
        {
            get;
            set;
        }

        // <summary>
        /// Accessor of the ScreenView property
        /// </summary>
        internal IView ScreenView
        {
            get;
            set;
        }

        // <summary>
        /// Accessor of the Oscilloscope_Control_ViewModel property
        /// </summary>
        private OscilloscopeViewModel Oscilloscope_Control_ViewModel
        {
            get;
            set;
        }

        #region IControlViewModel Implementation

        // <summary>
        /// Add symbols supply (publish) by the control
        /// </summary>
        /// <param name="symbols">A eunurable of ProbeSymbol</param>
        public void AddSymbolsToControl(IEnumerable<ProbeSymbol> symbols)
        {
            ((IControlViewModel)this.Oscilloscope_Control_ViewModel).AddSymbolsToControl(symbols);
        }

        // <summary>
        /// Remove symbols supply (publish) by the control
        /// </summary>
        /// <param name="symbols">A eunurable of ProbeSymbol</param>
        public void RemoveSymbolsToControl(IEnumerable<ProbeSymbol> symbols)
        {
            ((IControlViewModel)this.Oscilloscope_Control_ViewModel).RemoveSymbolsToControl(symbols);
        }

        // <summary>
        /// Update symbols supply (publish) by the control
        /// </summary>
        /// <param name="symbols">A eunurable of ProbeSymbol</param>
        public void UpdateSymbolsInControl(IEnumerable<ProbeSymbol> symbols)
        {
            ((IControlViewModel)this.Oscilloscope_Control_ViewModel).UpdateSymbolsInControl(symbols);
        }
        #endregion IControlViewModel Implementation

        // <summary>
        /// InitProperties
        /// </summary>
        public void InitProperties()
        {
        }

        // <summary>
        /// Action can be performed when the screen is deleted. 
        /// </summary>
        public void DeleteScreen()
        {
        }

        // <summary>
        /// GetScreenView
        /// </summary>
        public UserControl GetScreenView()
        {
            // Returns null when the view has not been created or is not a UserControl. It stays
            // unset until AddViewsToTheModule has run.
            if (this.ScreenView is UserControl)
            {
                return (this.ScreenView as UserControl);
            }

            return null;
        }

        // <summary>
        /// This method is called when the control need to be updated with new data
        /// </summary>
        /// <param name="update">Data of the update</param>
        public void Update(ControlUpdate update)
        {
            ((IControlViewModel)this.Oscilloscope_Control_ViewModel).Update(update);
        }

        // <summary>
        /// Method to start the control
        /// </summary>
        public void Start(CommunicationSettings settings, bool newOS_NetCode)
        {
            ((IControlViewModel)this.Oscilloscope_Control_ViewModel).Start(settings.GetSettingsType());
        }

        // <summary>
        /// Method to stop the control
        /// </summary>
        public void Stop()
        {
            ((IControlViewModel)this.Oscilloscope_Control_ViewModel).Stop();
        }

        // <summary>
        /// Stop communication if necessary by calling controlViewModel.Stop() and closes sockets if necessary
        /// </summary>
        public void Close()
        {
            ((IControlViewModel)this.Oscilloscope_Control_ViewModel).Close();
        }

        // <summary>
        /// Add Views to the module
        /// </summary>
        /// <param name="oscilloscopeControl">The custom ControlVIewModel</param>
        /// <param name="screenProperties">XElement that contained the screen's properties</param>
        internal void AddViewsToTheModule(CustomControl oscilloscopeControl, XElement screenProperties = null)
        {
            // The control's view model must be an OscilloscopeViewModel. If not, this becomes
            // null, and every later forwarding call throws NullReferenceException.
            this.Oscilloscope_Control_ViewModel = oscilloscopeControl.ControlViewModel as OscilloscopeViewModel;

            // The view must be built after the control view model is assigned, because its
            // constructor receives that instance. SetXMLStructure runs afterwards, and
            // screenProperties may be null.
            this.InitViews();

            ((IControlViewModel)this.Oscilloscope_Control_ViewModel).SetXMLStructure(screenProperties, string.Empty);
        }

        // <summary>
        /// Reset the Internal Control
        /// </summary>
        internal void ResetInternalControl()
        {
            // The call is made on the concrete type, not the interface, and requires
            // AddViewsToTheModule to have run first.
            this.Oscilloscope_Control_ViewModel.ResetInternalControl();
        }

        // <summary>
        /// Initializes the views.
        /// </summary>
        private void InitViews()
        {
            // This links both ways, so the view can reach this screen through ViewModelReference.
            this.ScreenView = new Oscilloscope_Screen_View(this.Oscilloscope_Control_ViewModel);
            // Reference the View with the VM
            this.ScreenView.ViewModelReference = this;
        }
    }
}
