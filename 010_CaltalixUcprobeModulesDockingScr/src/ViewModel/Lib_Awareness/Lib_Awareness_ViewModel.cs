/*
 * Backs one awareness screen by wrapping a Lib_Awareness_Model: the header, screen ID and symbol
 * lookups all read from or delegate to that model. AddViewsToTheModule builds the view, which
 * holds a reference back to this view model, and then sets the update flag. Update turns each
 * incoming raw value into display text from the symbol's data type and size.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Caltalix.Ucprobe.Common;
using Caltalix.Ucprobe.Common.Settings.Application;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Infrastructure.Model;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.View.Screen;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using Caltalix.Ucprobe.Modules.Docking.Screens.Model.Lib_Awareness;
using Caltalix.Ucprobe.Modules.Docking.Screens.View.Lib_Awareness;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;

using Caltalix.Ucprobe.Symbols.Common.Definition;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.Lib_Awareness
{
    public sealed class Lib_Awareness_ViewModel : ViewModelBase, IAwarenessScreen, IUpdate, IRunnableScreen, ILicenseableObject
    {        
        /// <summary>
        /// Must be assigned before ScreenHeader, ScreenId or GetSymbolInformation is used, because
        /// each of them dereferences it without a null check.
        /// </summary>
        public Lib_Awareness_Model Lib_Awareness_Screen_Model { get; set; }

        public string ScreenHeader
        {
            get { return Lib_Awareness_Screen_Model.ScreenHeader; }
            set
            {
                // Skips the assignment and the PropertyChanged notification when the header is
                // unchanged, so bound views are not refreshed for nothing.
                if (value == Lib_Awareness_Screen_Model.ScreenHeader) return;
                Lib_Awareness_Screen_Model.ScreenHeader = value;
                OnPropertyChanged("ScreenHeader");
            }
        }

        #region Implementation of ILicenseableObject
        public LicenseObjects LicenseObject
        {
            // Read from LicenseDefinitions rather than from instance state, so every instance
            // reports the same license object.
            get { return LicenseDefinitions.LicenseObjects; }
        }
        public Boolean IsEnabledWithCurrentLicense { get; set; }
        #endregion

        public AwarenessType AwarenessScreenType
        {
            get { return AwarenessType.Lib_Awareness; }
        }

        public string ScreenId
        {
            get { return Lib_Awareness_Screen_Model.RegisteredName; }
        }

        /// <summary>
        /// Optimize the processing by disabling update when screen not visible.
        /// </summary>
        public Boolean UpdateWhenVisible { get; set; }

        internal IView ScreenView { get; set; }

        public void Update(ControlUpdate update)
        {
            // The result is written back onto the same ControlUpdate the caller passed in, so the
            // caller reads FormattedValue from that object after the call.
            update.FormattedValue = Definitions.GetFormattedValue(update.Symbol.DataType,
                                                                  update.Symbol.SizeInBytes,
                                                                  update.Value,
                                                                  false);
        }

        #region Implementation of IRunnableScreen
        public void Start(CommunicationSettings settings, bool newOS_NetCode)
        {

        }

        public void Stop()
        {
        }
        #endregion

        public void InitAwarenessFeatures()
        {
        }

        public void InitProperties()
        {
            //Set the optimization flag
            UpdateWhenVisible = true;
        }

        public ProbeSymbol GetSymbolInformation(String name, Boolean hardCodedSymbol, Boolean searchByMemoryAddress)
        {
            // Symbol resolution lives entirely in the model; the three arguments are passed
            // through unchanged.
            return Lib_Awareness_Screen_Model.GetSymbolInformation(
                name,
                hardCodedSymbol,
                searchByMemoryAddress);
        }
        public void DeleteScreen()
        {
            //NA
        }

        public void Close()
        {
        }

        public UserControl GetScreenView()
        {
            // Returns null until InitViews has created the view, or if ScreenView holds something
            // that is not a UserControl.
            return ScreenView as UserControl;
        }
        /// <summary>
        /// Once the module has been loaded, add the views to it.
        /// </summary>
        internal void AddViewsToTheModule()
        {
            //Initial screen initalization
            InitViews();
            // Runs after InitViews, so GetScreenView already has a view to return by the time
            // UpdateWhenVisible is turned on.
            InitProperties();
            InitAwarenessFeatures();
        }

        internal void EnableUpdates()
        {
        }
        internal void SetActiveScreenId()
        {
            string ID = Lib_Awareness_Screen_Model.RegisteredName + "_";
        }

        // Initialize the view
        private void InitViews()
        {
            // The view gets this instance through ViewModelReference, which gives it its link to
            // the view model.
            ScreenView = new Lib_Awareness_View { ViewModelReference = this};
        }
    }
}
