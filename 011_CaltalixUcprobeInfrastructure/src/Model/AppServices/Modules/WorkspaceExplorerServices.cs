/*
 * Declares the abstract contract of the workspace explorer module. The module exposes the
 * workspace tree as INode items with one selected node, and adds data, memory dump, kernel,
 * TCP/IP, USB, library and oscilloscope screens. It also deletes, imports, exports and switches
 * between screens, renames them, and persists its state as XML. Callbacks come in through delegate
 * properties that any code can set and only a subclass can read, and most of them pair an action
 * with a bool query. Several delegate shapes line up with ScreensServices members, so the two
 * modules can be connected through plain method groups.
 */
namespace Caltalix.Ucprobe.Infrastructure.Model.AppServices.Modules
{
    using System;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Windows;
    using System.Xml.Linq;

    using Caltalix.Ucprobe.Common.Definitions;
    using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
    using Caltalix.Ucprobe.Infrastructure.Model.AppServices.Interfaces;
    using Caltalix.Ucprobe.Infrastructure.Model.WE.Interfaces;

    /// <summary>
    /// CLS compliance checking is off for this type, as for the other module contracts that
    /// implement IPersistance.
    /// </summary>
    [CLSCompliant(false)]
    public abstract class WorkspaceExplorerServices : IPersistance
    {
        /// <summary>
        /// Adding a project or a data node has only these queries; no matching action delegate is
        /// declared in this class.
        /// </summary>
        public delegate bool CanAddProjectDelegate();

        public delegate bool CanAddDataNodeDelegate();

        public delegate void AddDataScreenDelegate();

        public delegate bool CanAddDataScreenDelegate();

        public delegate void AddMemoryDumpScreenDelegate();

        public delegate bool CanAddMemoryDumpScreenDelegate();

        /// <summary>
        /// Unlike the other add-screen delegates, the kernel-awareness and TCP/IP variants take a
        /// ScreenType, so the caller picks which screen type to add.
        /// </summary>
        public delegate void AddKernelAwarenessScreenDelegate(ScreenType type);

        public delegate bool CanAddKernelAwarenessScreenDelegate();

        public delegate void AddOS2KernelAwarenessScreenDelegate();

        public delegate bool CanAddOS2KernelAwarenessScreenDelegate();

        public delegate void Add_TCP_IP_ScreenDelegate(ScreenType type);

        public delegate bool CanAdd_TCP_IP_ScreenDelegate();

        public delegate void AddUSBScreenDelegate();

        public delegate bool CanAddUSBScreenDelegate();

        public delegate void AddLibScreenDelegate();

        public delegate bool CanAddLibScreenDelegate();

        public delegate void AddOscilloscope_ScreenDelegate();

        public delegate bool CanAddOscilloscope_ScreenDelegate();

        /// <summary>
        /// Takes a screen key, the same shape as ScreensServices.DeleteScreen. CanDelete takes no
        /// key, so the check cannot depend on a particular screen.
        /// </summary>
        public delegate void DeleteDelegate(string screenKey);

        public delegate bool CanDeleteDelegate();

        public delegate void ImportScreenDelegate();

        /// <summary>
        /// Export names a screen id and import takes nothing, and neither has a CanExecute query
        /// here.
        /// </summary>
        public delegate void ExportScreenDelegate(string screenId);

        /// <summary>
        /// Indent and outdent exist only as queries; no action delegate or method for them is
        /// declared.
        /// </summary>
        public delegate bool CanIndentDelegate();

        public delegate bool CanOutdentDelegate();

        /// <summary>
        /// This delegate and ChangeScreenHeaderDelegate below match ScreensServices.SwitchToScreen
        /// and ChangeScreenHeader in parameters, so those method groups fit these properties.
        /// </summary>
        public delegate void SwitchToScreenDelegate(string key);

        public delegate void ChangeScreenHeaderDelegate(string key, string newHeader);

        public CanAddProjectDelegate CanAddProjectCommand { protected get; set; }

        public CanAddDataNodeDelegate CanAddDataNodeCommand { protected get; set; }

        public AddDataScreenDelegate AddDataScreenCommand { protected get; set; }

        public CanAddDataScreenDelegate CanAddDataScreenCommand { protected get; set; }

        public AddMemoryDumpScreenDelegate AddMemoryDumpScreenCommand { protected get; set; }

        public CanAddMemoryDumpScreenDelegate CanAddMemoryDumpScreenCommand { protected get; set; }

        public AddKernelAwarenessScreenDelegate AddKernelAwarenessScreenCommand { protected get; set; }

        public CanAddKernelAwarenessScreenDelegate CanAddKernelAwarenessScreenCommand { protected get; set; }

        public AddOS2KernelAwarenessScreenDelegate AddOS2KernelAwarenessScreenCommand { protected get; set; }

        public CanAddOS2KernelAwarenessScreenDelegate CanAddOS2KernelAwarenessScreenCommand { protected get; set; }

        public Add_TCP_IP_ScreenDelegate Add_TCP_IP_ScreenCommand { protected get; set; }

        public CanAdd_TCP_IP_ScreenDelegate CanAdd_TCP_IP_ScreenCommand { protected get; set; }

        public AddUSBScreenDelegate AddUSBScreenCommand { protected get; set; }

        public CanAddUSBScreenDelegate CanAddUSBScreenCommand { protected get; set; }

        public AddLibScreenDelegate AddLibScreenCommand { protected get; set; }

        public CanAddLibScreenDelegate CanAddLibScreenCommand { protected get; set; }

        public AddOscilloscope_ScreenDelegate AddOscilloscope_ScreenCommand { protected get; set; }

        public CanAddOscilloscope_ScreenDelegate CanAddOscilloscope_ScreenCommand { protected get; set; }

        public DeleteDelegate DeleteCommand { protected get; set; }

        public CanDeleteDelegate CanDeleteCommand { protected get; set; }

        public ImportScreenDelegate ImportScreenCommand { protected get; set; }

        public ExportScreenDelegate ExportScreenCommand { protected get; set; }

        public CanIndentDelegate CanIndentCommand { protected get; set; }

        public CanOutdentDelegate CanOutdentCommand { protected get; set; }

        public SwitchToScreenDelegate SwitchToScreenCommand { protected get; set; }

        public ChangeScreenHeaderDelegate ChangeScreenHeaderCommand { protected get; set; }

        /// <summary>
        /// An ObservableCollection raises change notifications on add, remove and replace, so WPF
        /// bindings over the tree update without a manual refresh.
        /// </summary>
        public abstract ObservableCollection<INode> CurrentNodes { get; }

        /// <summary>
        /// Settable, unlike CurrentNodes, so code outside the class can move the selection.
        /// </summary>
        public abstract INode CurrentSelectedNode { get; set; }

        /// <summary>
        /// This function will return the view of the module
        /// </summary>
        /// <returns>The view associated with the type of the module</returns>
        public abstract FrameworkElement GetModuleView();

        /// <summary>
        /// Used to raise the CanEXecutechanged event for all properties
        /// </summary>
        public abstract void RaiseCanExecuteChanged();

        public abstract bool CanAddProject();

        public abstract bool CanAddDataNode();

        /// <summary>
        /// Its parameters (type, registered name, header) match
        /// ScreensServices.AddScreenInWEDelegate, so this method group can be stored in that
        /// property.
        /// </summary>
        public abstract void AddScreen(ScreenType type, string registeredName, string screenHeader);

        public abstract void AddDataScreen();

        public abstract bool CanAddDataScreen();

        public abstract void AddMemoryDumpScreen();

        public abstract bool CanAddMemoryDumpScreen();

        public abstract void AddKernelAwarenessScreen(ScreenType type);

        public abstract bool CanAddKernelAwarenessScreen();

        public abstract void AddOS2KernelAwarenessScreen();

        public abstract bool CanAddOS2KernelAwarenessScreen();

        public abstract void AddTCP_IP_AwarenessScreen(ScreenType type);

        public abstract bool CanAddTCP_IP_AwarenessScreen();

        public abstract void AddUSB_AwarenessScreen();

        public abstract bool CanAddUSB_AwarenessScreen();

        public abstract void AddLib_AwarenessScreen();

        public abstract bool CanAddLib_AwarenessScreen();

        public abstract bool CanAddOscilloscope_Screen();

        public abstract void AddOscilloscope_Screen();

        public abstract void Delete(string screenKey);

        public abstract bool CanDelete();

        public abstract void ImportScreen();

        public abstract void ExportScreen(string screenId);

        public abstract bool CanIndent();

        public abstract bool CanOutdent();

        public abstract void SetApplicationCultureInfo(CultureInfo value);

        /// <summary>
        /// Used to initialize the module
        /// </summary>
        public abstract void InitModule();

        /// <summary>
        /// Used to update the layout
        /// </summary>
        public abstract void UpdateLayout(ApplicationState state);

        public abstract void SwitchToScreen(string key);

        /// <summary>
        /// Its single string key matches ScreensServices.SwitchToScreenInWEDelegate, so this method
        /// group fits that property.
        /// </summary>
        public abstract void SwitchToScreenInWe(string key);

        public abstract void ChangeScreenHeader(string key, string newHeader);

        public abstract XElement GetXMLStructure(string fileName, bool isSaveAsCall);

        public abstract void SetXMLStructure(XElement node);

        /// <summary>
        /// The only member here that sets up a default workspace; nothing in this class calls it,
        /// so when it runs relative to InitModule is up to the caller.
        /// </summary>
        public abstract void InitDefaultWorkspace();
    }
}
