/*
 * A library-awareness screen model following the same pattern as the other screens. InitScreen
 * creates the view model, gives it a back-reference to this model, and asks it to build its views.
 * View, header, update and active-screen calls are then forwarded to it. Symbol lookups use the
 * inherited lookup command. Every forwarding method except EnableUpdate dereferences
 * ViewModelReference without a check, so InitScreen has to come first.
 */
using System.Windows.Controls;
using System.Xml.Linq;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.View.Screen;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.Lib_Awareness;
using Caltalix.Ucprobe.Symbols.Common.Definition;
namespace Caltalix.Ucprobe.Modules.Docking.Screens.Model.Lib_Awareness
{
    public sealed class Lib_Awareness_Model : UserScreen
    {
        public Lib_Awareness_ViewModel ViewModelReference { get; set; }

        public override void InitScreen(XElement screenProperties = null)
        {

            ViewModelReference = new Lib_Awareness_ViewModel();

            if (ViewModelReference != null)
            {
                // This is assigned before the views are built so that view construction can
                // already reach this model.
                ViewModelReference.Lib_Awareness_Screen_Model = this;
                ViewModelReference.AddViewsToTheModule();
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

        internal ProbeSymbol GetSymbolInformation(string name, bool hardCodedSymbol, bool searchByMemoryAddress)
        {
            // This is the lookup that the view model reaches through its back-reference to resolve
            // named or address-based symbols.
            return GetSymbolInformationCommand.Invoke(name, hardCodedSymbol, searchByMemoryAddress);
        }

        internal void SetActiveScreenId()
        {
            ViewModelReference.SetActiveScreenId();
        }

    }

}
