using System;
using System.Collections.Concurrent;
using System.Xml.Linq;
using Caltalix.Ucprobe.Infrastructure.View.Screen;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.USB_Awareness;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using System.Windows.Controls;


namespace Caltalix.Ucprobe.Modules.Docking.Screens.Model.USB_Awareness
{
    /// <summary>
    /// Screen model for the USB stack view; owns its view model and forwards header, update and
    /// symbol requests to it or to the host.
    /// </summary>
    public sealed class USB_Awareness_Model : UserScreen
    {
        #region Properties
        #region ViewModel

        public USB_Awareness_ViewModel ViewModelReference { get; set; }
        #endregion
        #endregion

        #region Screen Methods
        /// <summary>
        /// Init Screen
        /// </summary>
        public override void InitScreen(XElement screenProperties = null)
        {
            ViewModelReference = new USB_Awareness_ViewModel();

            // A freshly constructed object is never null here, so this branch always runs.
            if (ViewModelReference != null)
            {
                // The back link must be set before the views are added, so they can reach this
                // model for symbol lookups.
                ViewModelReference.USB_Awareness_Screen_Model = this;
                ViewModelReference.AddViewsToTheModule();
            }
        }

        /// <summary>
        /// Enable Update
        /// </summary>
        public override void EnableUpdate()
        {
            // Guards calls made before InitScreen, when no view model exists yet.
            if (ViewModelReference != null)
            {
                ViewModelReference.EnableUpdates();
            }
        }

        /// <summary>
        /// Throws if called before InitScreen, since the view model is only created there.
        /// </summary>
        public override UserControl GetScreenView()
        {
            return ViewModelReference.GetScreenView();
        }

        /// <summary>
        /// Set screen header in view.
        /// </summary>
        /// <param name="header">Screen header information.</param>
        public override void SetScreenHeaderInView(string header)
        {
            // Like GetScreenView, this assumes InitScreen has already run.
            ViewModelReference.ScreenHeader = header;
        }

        /// <summary>
        /// Get symbol information.
        /// </summary>
        /// <param name="name">Symbol name.</param>
        /// <param name="hardCodedSymbol">True for optional symbols; false otherwise.</param>
        /// <param name="searchByMemoryAddress">True if symbol should be search by memory address; false otherwise.</param>
        /// <returns>Symbol information.</returns>
        internal ProbeSymbol GetSymbolInformation(string name, Boolean hardCodedSymbol, Boolean searchByMemoryAddress)
        {
            // Passes the lookup on to the inherited host command unchanged.
            return GetSymbolInformationCommand(name, hardCodedSymbol, searchByMemoryAddress);
        }

        internal void SetActiveScreenId()
        {
            ViewModelReference.SetActiveScreenId();
        }

        #endregion

 
    }
}
