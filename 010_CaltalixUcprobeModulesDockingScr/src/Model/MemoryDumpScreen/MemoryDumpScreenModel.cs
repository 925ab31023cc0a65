/*
 * A memory-dump screen model. It creates its view model in InitScreen, passes it the saved screen
 * properties, and from then on delegates view, header and XML-structure requests to it. Symbol
 * lookups use the inherited lookup command. This model has no live updates to enable.
 * GetScreenView, SetScreenHeaderInView and GetXMLStructure dereference ViewModelReference
 * directly, so InitScreen must have run.
 */
using System.Windows.Controls;
using System.Xml.Linq;
using Caltalix.Ucprobe.Infrastructure.View.Screen;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.MemoryDumpScreen;
using Caltalix.Ucprobe.Symbols.Common.Definition;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.Model.MemoryDumpScreen
{
    public sealed class MemoryDumpScreenModel : UserScreen
    {
        public MemoryDumpScreenViewModel ViewModelReference { get; set; }

        #region Public Methods

        public override void InitScreen(XElement screenProperties = null)
        {
            ViewModelReference = new MemoryDumpScreenViewModel();

            if (ViewModelReference != null)
            {
                ViewModelReference.MemoryDumpScreenModel = this;
                // The stored screen properties, which may be null, are handed on so the view model
                // can restore a saved layout.
                ViewModelReference.AddViewsToTheModule(screenProperties);
            }
        }

        internal ProbeSymbol GetSymbolInformation(string name, bool hardCodedSymbol, bool searchByMemoryAddress)
        {
            return GetSymbolInformationCommand.Invoke(name, hardCodedSymbol, searchByMemoryAddress);
        }

        internal XElement GetXMLStructure(string fileName, bool isSaveAsCall)
        {
            // Serialisation is left wholly to the view model. This model adds no XML of its own.
            return ViewModelReference.GetXMLStructure(fileName, isSaveAsCall);
        }

        public override void EnableUpdate()
        {
            //Nothing to be done ...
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
    }
}
