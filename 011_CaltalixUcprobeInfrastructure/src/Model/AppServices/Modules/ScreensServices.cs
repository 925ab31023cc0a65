/*
 * Declares the abstract contract of the screens module: adding, deleting, switching and renaming
 * user screens, placing diagram nodes on them, looking up probe symbols, and writing or reading
 * its state as XML. Outside code injects operations such as control creation and symbol lookup
 * through delegate properties. Most of these only subclasses can read and invoke, but
 * Paste_ScreenObjectsCommand and Set_ScreenActionCommand are publicly readable. Every behavior is
 * abstract, so the class keeps no state beyond those callback slots.
 */
namespace Caltalix.Ucprobe.Infrastructure.Model.AppServices.Modules
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Media.Imaging;
    using System.Xml.Linq;

    using Caltalix.Ucprobe.Common.Definitions;
    using Caltalix.Ucprobe.Common.Settings;
    using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
    using Caltalix.Ucprobe.Infrastructure.Model.AppServices.Interfaces;
    using Caltalix.Ucprobe.Infrastructure.View.Diagram;
    using Caltalix.Ucprobe.Infrastructure.View.Screen;
    using Caltalix.Ucprobe.Symbols.Common.Definition;

    /// <summary>
    /// Turns off CLS compliance checking for this type, so its public signatures may use
    /// non-CLS-compliant types without compiler warnings.
    /// </summary>
    [CLSCompliant(false)]
    public abstract class ScreensServices : IPersistance
    {
        /// <summary>
        /// Its parameters (type, registered name, header) match WorkspaceExplorerServices.AddScreen
        /// exactly, so that method group fits the AddScreenInWE property.
        /// </summary>
        public delegate void AddScreenInWEDelegate(
            ScreenType dataScreen,
            string registeredName,
            string screenHeader);

        /// <summary>
        /// Returns one CustomDiagramNode for a screen id and control type at the drop point, with
        /// its settings given as XML properties. The remaining flags, drawing tool, image data and
        /// operation are not read anywhere in this class.
        /// </summary>
        public delegate CustomDiagramNode PerformCreateControlDelegate(
            string screenId,
            string controlType,
            Point droppedPoint,
            XElement properties,
            bool isCopy,
            string workspacePath,
            bool isOldSpreadsheetScreen,
            bool isDrawingShape,
            DrawingRibbonTool drawingRibbonTool,
            string imageExtension,
            BitmapSource imageSource,
            PersistanceOperation operation);

        public delegate void SetActiveSymbolsDelegate(string oldKey, string newKey);

        public delegate void SwitchToScreenInWEDelegate(string key);

        public SwitchToScreenInWEDelegate SwitchToScreenInWECommand { protected get; set; }

        public GetSymbolInformationDelegate GetSymbolInformationCommand { protected get; set; }

        public SetActiveDiagramDelegate SetActiveDiagramCommand { protected get; set; }

        public GetSymbolInformationDelegateCore GetSymbolInformationCoreCommand { protected get; set; }

        public SetActiveSymbolsDelegate SetActiveSymbolsCommand { protected get; set; }

        public Paste_ScreenObjectsDelegate Paste_ScreenObjectsCommand { get; set; }

        public Set_ScreenActionDelegate Set_ScreenActionCommand { get; set; }

        public AddScreenInWEDelegate AddScreenInWE { protected get; set; }

        public PerformCreateControlDelegate PerformCreateControlCommand { protected get; set; }

        public abstract List<UserScreen> CurrentUserScreens { get; }

        public abstract void AddCustomDiagramNodeToScreen(IEnumerable<CustomDiagramNode> nodes, string screenId, string workspacePath, PersistanceOperation operation);

        /// <summary>
        /// Used to raise the CanEXecutechanged event for all properties
        /// </summary>
        public abstract void RaiseCanExecuteChanged();

        public abstract void SetApplicationCultureInfo(CultureInfo value);

        /// <summary>
        /// Used to initialize the module
        /// </summary>
        public abstract void InitModule();

        /// <summary>
        /// Used to update the layout
        /// </summary>
        public abstract void UpdateLayout(ApplicationState state);

        /// <summary>
        /// Header and properties default to null, so a caller may add a screen from its type alone;
        /// the new UserScreen is returned to the caller.
        /// </summary>
        public abstract UserScreen AddScreen(ScreenType type, string screenHeader = null, XElement screenProperties = null);

        public abstract void DeleteScreen(string screenKey);

        public abstract void SwitchToScreen(string key);

        public abstract void SwitchToScreenInWE(string key);

        public abstract ScreenType GetScreenType(string key);

        public abstract void SetActiveSymbols(string oldKey, string newKey);

        public abstract ProbeSymbol GetSymbolInformation(string name, bool hardCodedSymbol, bool searchByMemoryAddress);

        /// <summary>
        /// Takes the same name and two flags as GetSymbolInformation, plus a device id and a core
        /// id.
        /// </summary>
        public abstract ProbeSymbol GetSymbolInformationCore(string name, bool hardCodedSymbol, bool searchByMemoryAddress, CCES_Device_Id selected_Device, CCES_Processor_Id selected_Core);

        public abstract void ChangeScreenHeader(string key, string newHeader);

        public abstract void AddSymbolsToSelectedControls(ProbeSymbol symbol);

        /// <summary>
        /// Pairs with SetXMLStructure: this one returns an XElement for a file name and that one
        /// accepts an XElement, so a subclass must be able to read back there what it writes here.
        /// </summary>
        public abstract XElement GetXMLStructure(string fileName, bool isSaveAsCall);

        public abstract void SetXMLStructure(XElement node);

        public abstract UserScreen GetSelectedScreen();

        public abstract void Set_Screens_Layout(SettingsType settings);
    }
}
