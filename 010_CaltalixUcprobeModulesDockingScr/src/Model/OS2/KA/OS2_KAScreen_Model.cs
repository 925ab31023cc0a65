/*
 * A kernel-awareness screen model for the OS2 variant. It creates an OS2_KA_ViewModel, hands it
 * this model through that view model's KernelAwarenessScreenModel property, and builds its views.
 * It then forwards update, view, header and active-screen calls. Symbol lookups go through the
 * inherited command. The forwarding methods other than EnableUpdate assume InitScreen has already
 * set ViewModelReference.
 */
using System.Windows.Controls;
using System.Xml.Linq;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.View.Screen;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.OS2.KA;
using Caltalix.Ucprobe.Symbols.Common.Definition;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.Model.OS2.KA
{
    public class OS2_KAScreen_Model : UserScreen
    {

        public OS2_KA_ViewModel ViewModelReference { get; set; }

        public override void InitScreen(XElement screenProperties = null)
        {

            ViewModelReference = new OS2_KA_ViewModel();

            if (ViewModelReference != null)
            {
                // The back-reference must be in place before AddViewsToTheModule, which may call
                // into this model.
                ViewModelReference.KernelAwarenessScreenModel = this;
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
            // This is reached through the view model's back-reference whenever a kernel symbol has
            // to be resolved.
            return GetSymbolInformationCommand.Invoke(name, hardCodedSymbol, searchByMemoryAddress);
        }

        internal void SetActiveScreenId()
        {
            ViewModelReference.SetActiveScreenId();
        }

    }
}
