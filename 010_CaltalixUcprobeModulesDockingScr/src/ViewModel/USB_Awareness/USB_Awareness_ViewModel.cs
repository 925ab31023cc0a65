/*
 * Presents the USB Awareness screen to the docking host as an analysis-type awareness screen,
 * passing header, identifier and symbol lookups through to its model. AddViewsToTheModule builds
 * the view and sets properties before the screen can be shown. Incoming updates are turned into
 * display text in place.
 */
#region
using System.Windows;
using System.Windows.Controls;
using Caltalix.Ucprobe.Common.Settings.Application;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Infrastructure.Model;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.View.Screen;
using Caltalix.Ucprobe.Modules.Docking.Screens.Model.USB_Awareness;
using Caltalix.Ucprobe.Modules.Docking.Screens.View.USB_Awareness;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using Infrastructure = Caltalix.Ucprobe.Infrastructure;
#endregion

namespace Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.USB_Awareness
{
    /// <summary>
    ///     This is the USB Awareness screen ViewModel
    /// </summary>
    public sealed class USB_Awareness_ViewModel : Infrastructure.ViewModel.ViewModelBase, IAwarenessScreen, IUpdate,
                                                  IRunnableScreen, ILicenseableObject
    {
        /// <summary>
        /// Must be assigned before ScreenHeader, ScreenId or GetSymbolInformation is used, since
        /// those members read it without a null check.
        /// </summary>
        public USB_Awareness_Model USB_Awareness_Screen_Model { get; set; }

        public string ScreenHeader
        {
            get { return USB_Awareness_Screen_Model.ScreenHeader; }
            set
            {
                // Equal values return early, so bound controls get no change notification when the
                // header is set to what it already is.
                if (value == USB_Awareness_Screen_Model.ScreenHeader)
                    return;
                USB_Awareness_Screen_Model.ScreenHeader = value;
                OnPropertyChanged("ScreenHeader");
            }
        }

        #region IAwarenessScreen Members

        /// <summary>
        /// Expression-bodied, so LicenseDefinitions is read again on every access.
        /// </summary>
        public LicenseObjects LicenseObject => LicenseDefinitions.LicenseObjects;

        public bool IsEnabledWithCurrentLicense { get; set; }

        public AwarenessType AwarenessScreenType
        {
            // Always Analysis, whatever the model holds.
            get { return AwarenessType.Analysis; }
        }

        #endregion

        public string ScreenId => USB_Awareness_Screen_Model.RegisteredName;

        #region Display Updates

        public bool UpdateWhenVisible { get; set; }

        #endregion
        #region Communication Protocol Methods

        public void Update(ControlUpdate update)
        {
            // Builds the text from the symbol's data type and byte size, then stores it back on
            // the same update object, so callers read FormattedValue instead of a return value.
            update.FormattedValue = Definitions.GetFormattedValue(update.Symbol.DataType, update.Symbol.SizeInBytes, update.Value,
                                                      false);
        }

        /// <summary>
        ///     Starts this instance.
        /// </summary>
        public void Start(CommunicationSettings settings, bool newOS_NetCode)
        {
        }

        /// <summary>
        ///     Stops this instance.
        /// </summary>
        public void Stop()
        {
        }
        #endregion
        #region Initialization

        internal Infrastructure.View.IView ScreenView { get; set; }

        /// <summary>
        ///     Init Awareness Features
        /// </summary>
        public void InitAwarenessFeatures()
        {
        }

        /// <summary>
        ///     Init Properties
        /// </summary>
        public void InitProperties()
        {
            // Runs from AddViewsToTheModule, so the screen takes updates while visible once the
            // module has added its views.
            UpdateWhenVisible = true;
        }
        #endregion

        public ProbeSymbol GetSymbolInformation(string name, bool hardCodedSymbol, bool searchByMemoryAddress)
        {
            return USB_Awareness_Screen_Model.GetSymbolInformation(name, hardCodedSymbol, searchByMemoryAddress);
        }

        public void DeleteScreen()
        {
        }

        public void Close()
        {
        }

        public UserControl GetScreenView()
        {
            // The as-cast gives null if InitViews has not run yet or if the view is not a
            // UserControl.
            return ScreenView as UserControl;
        }

        internal void AddViewsToTheModule()
        {
            // The view is created first, so GetScreenView has something to return once this method
            // finishes.
            InitViews();
            InitProperties();
            InitAwarenessFeatures();
        }

        #region Views

        /// <summary>
        ///     Init Awareness Screen views.
        /// </summary>
        private void InitViews()
        {
            // The view gets a reference back to this ViewModel, and each call replaces any earlier
            // view.
            ScreenView = new USB_Awareness_View {ViewModelReference = this};
        }
        #endregion
        internal void EnableUpdates()
        {
        }
        internal void SetActiveScreenId()
        {
            string PseudoScreenId = USB_Awareness_Screen_Model.RegisteredName + "_";
        }
    }
}
