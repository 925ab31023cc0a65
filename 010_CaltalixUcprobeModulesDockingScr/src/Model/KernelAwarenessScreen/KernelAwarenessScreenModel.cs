/*
 * A kernel-awareness screen that creates its view model, links it back to itself, and then
 * forwards view, header, layout, update, XML and active-screen calls to it. Symbol lookups go
 * through the lookup commands inherited from UserScreen. One overload also passes a device and a
 * core, selecting a separate core-aware command. InitScreen must run first: only EnableUpdate
 * checks ViewModelReference for null, and the other forwarding methods dereference it directly.
 */
using System;
using System.Windows.Controls;
using System.Xml.Linq;
using Caltalix.Ucprobe.Common.Definitions;
using Caltalix.Ucprobe.Common.Settings;
using Caltalix.Ucprobe.Infrastructure.View.Screen;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.KernelAwarenessScreen;
using Caltalix.Ucprobe.Symbols.Common.Definition;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.Model.KernelAwarenessScreen
{
    [CLSCompliant(false)]
    public sealed class KernelAwarenessScreenModel : UserScreen
    {
        #region Members

        public KernelAwarenessScreenViewModel ViewModelReference { get; set; }

        #endregion

        #region Public Methods

        public override void InitScreen(XElement screenProperties = null)
        {
            // The back-reference is set before AddViewsToTheModule, so the view model can call
            // back into this model while it builds its views.
            ViewModelReference = new KernelAwarenessScreenViewModel();

            if (ViewModelReference != null)
            {
                ViewModelReference.KernelAwarenessScreenModel = this;
                ViewModelReference.AddViewsToTheModule(screenProperties);
            }
        }

        public override void EnableUpdate()
        {
            if (ViewModelReference != null)
            {
                ViewModelReference.EnableUpdates();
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
        #endregion

        public override void Set_Screen_Layout(SettingsType settings)
        {
            // The base layout is applied first, then the view model adjusts its own views with the
            // same settings.
            base.Set_Screen_Layout(settings);
            ViewModelReference.Set_Screen_Layout(settings);
        }

        internal ProbeSymbol GetSymbolInformation(string name, bool hardCodedSymbol, bool searchByMemoryAddress)
        {
            return GetSymbolInformationCommand.Invoke(name, hardCodedSymbol, searchByMemoryAddress);
        }

        /// <summary>
        /// This overload is used when the symbol must be resolved for a specific device and
        /// processor core rather than the default target.
        /// </summary>
        internal ProbeSymbol GetSymbolInformation(string name, bool hardCodedSymbol, bool searchByMemoryAddress, CCES_Device_Id selected_Device, CCES_Processor_Id selected_Core)
        {
            return GetSymbolInformationCoreCommand.Invoke(name, hardCodedSymbol, searchByMemoryAddress, selected_Device, selected_Core);
        }

        internal void SetActiveScreenId()
        {
            ViewModelReference.SetActiveScreenId();
        }

        /// <summary>
        /// Produces the screen's XML for saving. The fileName and isSaveAsCall values are passed
        /// through unchanged.
        /// </summary>
        internal XElement GetXMLStructure(string fileName, bool isSaveAsCall)
        {
            return ViewModelReference.GetXMLStructure(fileName, isSaveAsCall);
        }
    }
}
