namespace Caltalix.Ucprobe.Infrastructure.View.Screen
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Imaging;
    using System.Xml.Linq;

    using Caltalix.Ucprobe.Common;
    using Caltalix.Ucprobe.Common.Settings;
    using Caltalix.Ucprobe.Infrastructure.Model.AppServices.Modules;
    using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
    using Caltalix.Ucprobe.Infrastructure.Model.RequestDispatcher.Commands.General;
    using Caltalix.Ucprobe.Infrastructure.View.Diagram;

    /// <summary>
    /// Defines the <see cref="UserScreen" />.
    /// </summary>
    [System.CLSCompliant(false)]
    public abstract class UserScreen : IRegistrable
    {
        /// <summary>
        /// Defines the _registeredName.
        /// </summary>
        private string _registeredName;

        /// <summary>
        /// Defines the _currentActiveScreenIdSection.
        /// </summary>
        private string _currentActiveScreenIdSection;

        /// <summary>
        /// Gets or sets the SetActiveSymbolsCommand.
        /// </summary>
        public ScreensServices.SetActiveSymbolsDelegate SetActiveSymbolsCommand { get; set; }

        /// <summary>
        /// Gets or sets the DocumentReference.
        /// </summary>
        public IWindowDispatcher DocumentReference { get; set; }

        /// <summary>
        /// Gets or sets the ScreenType.
        /// </summary>
        public ScreenType ScreenType { get; set; }

        /// <summary>
        /// Gets the RegisteredName.
        /// </summary>
        public string RegisteredName
        {
            get
            {
                return _registeredName;
            }

            set
            {
                _registeredName = value;
                // Assigning a registered name always resets the active screen id section to that
                // same name, so a section set earlier is lost on rename.
                CurrentActiveScreenIdSection = _registeredName;
            }
        }

        /// <summary>
        /// Gets or sets the ScreenHeader.
        /// </summary>
        public string ScreenHeader { get; set; }

        /// <summary>
        /// Gets or sets the CurrentActiveScreenIdSection.
        /// </summary>
        public string CurrentActiveScreenIdSection
        {
            get
            {
                return _currentActiveScreenIdSection;
            }

            set
            {
                _currentActiveScreenIdSection = value;
            }
        }

        /// <summary>
        /// Defines the RequestToCustomDiagramNodeDelegate.
        /// </summary>
        /// <param name="screenId">The <see cref="string"/>.</param>
        /// <param name="droppedPoint">The <see cref="Point"/>.</param>
        /// <param name="controlType">The <see cref="string"/>.</param>
        /// <param name="isDrawingShape">The <see cref="bool"/>.</param>
        /// <param name="drawingRibbonTool">The <see cref="DrawingRibbonTool"/>.</param>
        /// <param name="imageExtension">The <see cref="string"/>.</param>
        /// <param name="imageSource">The <see cref="BitmapSource"/>.</param>
        /// <param name="operation">The <see cref="PersistanceOperation"/>.</param>
        public delegate CustomDiagramNode RequestToCustomDiagramNodeDelegate(string screenId, Point droppedPoint, string controlType, bool isDrawingShape, DrawingRibbonTool drawingRibbonTool, string imageExtension, BitmapSource imageSource, PersistanceOperation operation);

        /// <summary>
        /// Gets or sets the RequestToCustomDiagramNodeCommand.
        /// </summary>
        public RequestToCustomDiagramNodeDelegate RequestToCustomDiagramNodeCommand { get; set; }

        /// <summary>
        /// Defines the DeleteNodeFromScreenDelegate.
        /// </summary>
        /// <param name="node">The <see cref="CustomDiagramNode"/>.</param>
        public delegate void DeleteNodeFromScreenDelegate(CustomDiagramNode node);

        /// <summary>
        /// Gets or sets the DeleteNodeFromScreenCommand.
        /// </summary>
        public DeleteNodeFromScreenDelegate DeleteNodeFromScreenCommand { get; set; }

        /// <summary>
        /// Gets or sets the GetSymbolInformationCommand.
        /// </summary>
        public GetSymbolInformationDelegate GetSymbolInformationCommand { get; set; }

        /// <summary>
        /// Gets or sets the GetSymbolInformationCoreCommand.
        /// </summary>
        public GetSymbolInformationDelegateCore GetSymbolInformationCoreCommand { get; set; }

        /// <summary>
        /// Gets or sets the SetActiveDiagramCommand.
        /// </summary>
        public SetActiveDiagramDelegate SetActiveDiagramCommand { get; set; }

        /// <summary>
        /// Gets or sets the Paste_ScreenObjectsCommand.
        /// </summary>
        public Paste_ScreenObjectsDelegate Paste_ScreenObjectsCommand { get; set; }

        /// <summary>
        /// The InitScreen.
        /// </summary>
        /// <param name="screenProperties">The <see cref="XElement"/>.</param>
        public abstract void InitScreen(XElement screenProperties = null);

        /// <summary>
        /// The EnableUpdate.
        /// </summary>
        public abstract void EnableUpdate();

        /// <summary>
        /// The Set_Screen_Layout.
        /// </summary>
        /// <param name="settings">The <see cref="SettingsType"/>.</param>
        public virtual void Set_Screen_Layout(SettingsType settings)
        {

        }

        /// <summary>
        /// The GetScreenView.
        /// </summary>
        /// <returns>The <see cref="UserControl"/>.</returns>
        public abstract UserControl GetScreenView();

        /// <summary>
        /// The GetPersistanceScreen.
        /// </summary>
        /// <param name="fileName">The <see cref="string"/>.</param>
        /// <param name="isSaveAsCall">The <see cref="bool"/>.</param>
        /// <returns>The <see cref="IEnumerable{XElement}"/>.</returns>
        public virtual IEnumerable<XElement> GetPersistanceScreen(string fileName, bool isSaveAsCall)
        {
            // By default a screen contributes nothing to persistence, so callers must accept null
            // rather than an empty sequence.
            return null;
        }

        /// <summary>
        /// The Load_ScreenObjects.
        /// </summary>
        /// <param name="connXML">The <see cref="IEnumerable{XElement}"/>.</param>
        /// <param name="nodeRelations">The <see cref="Dictionary{string, string}"/>.</param>
        /// <param name="operation">The <see cref="PersistanceOperation"/>.</param>
        public virtual void Load_ScreenObjects(IEnumerable<XElement> connXML, Dictionary<string, string> nodeRelations, PersistanceOperation operation)
        {

        }

        /// <summary>
        /// The SetScreenHeaderInView.
        /// </summary>
        /// <param name="header">The <see cref="string"/>.</param>
        public abstract void SetScreenHeaderInView(string header);

        /// <summary>
        /// The OnActivate.
        /// </summary>
        public virtual void On_Activate()
        {
            // Tells menu and layout listeners that this screen became the selected object,
            // together with its type, so screen-specific commands can be shown.
            EventAggregator.SendMessage(new MenuLayoutCommand_Screen(nameof(UserScreen)) { CurrentObject = this, CurrentObjectEvent = ObjectEvent.Selected, ScreenT = ScreenType });
        }

        /// <summary>
        /// The OnDeactivate.
        /// </summary>
        public virtual void On_Deactivate()
        {
            // Counterpart of On_Activate with the UnSelected event. Overrides that skip the base
            // call leave listeners thinking the screen is still selected.
            EventAggregator.SendMessage(new MenuLayoutCommand_Screen(nameof(UserScreen)) { CurrentObject = this, CurrentObjectEvent = ObjectEvent.UnSelected, ScreenT = ScreenType });
        }

        /// <summary>
        /// The GetObjectPrefix.
        /// </summary>
        /// <returns>The <see cref="string"/>.</returns>
        public string GetObjectPrefix()
        {
            string result;

            // The returned prefix is a fixed literal per type and differs from the enum member
            // name for several types. For example, OS2_KernelAwareness gives
            // "OS2KernelAwarenessScreen". Types not listed get "Screen".
            switch (ScreenType)
            {
                case ScreenType.DataScreen:
                    result = "DataScreen"; break;

                case ScreenType.KernelAwarenssScreen:
                    result = "KernelAwarenessScreen"; break;

                case ScreenType.OS_V_KernelScreen:
                    result = "OS_V_KernelAwarenessScreen"; break;

                case ScreenType.MemoryDumpScreen:
                    result = "MemoryDumpScreen"; break;

                case ScreenType.OS2_KernelAwareness:
                    result = "OS2KernelAwarenessScreen"; break;

                case ScreenType.OS_V_TCP_IP_Awareness:
                    result = "OS_V_TCP_IP_AwarenessScreen"; break;

                case ScreenType.TCP_IP_Awareness:
                    result = "TCP_IP_AwarenessScreen"; break;

                case ScreenType.USB_Awareness:
                    result = "USB_AwarenessScreen"; break;

                case ScreenType.Lib_Awareness:
                    result = "Lib_AwarenessScreen"; break;

                case ScreenType.Oscilloscope_Screen:
                    result = "Oscilloscope_Screen"; break;

                default:
                    result = "Screen"; break;
            }

            return result;
        }

        /// <summary>
        /// The GetScreenHeader.
        /// </summary>
        /// <returns>The <see cref="string"/>.</returns>
        public string GetScreenHeader()
        {
            string result;

            switch (ScreenType)
            {
                case ScreenType.DataScreen:
                    // Data screens are titled by their registered name, so the header is null
                    // until RegisteredName has been assigned. Every other type gets a fixed title.
                    result = RegisteredName; break;

                case ScreenType.KernelAwarenssScreen:
                    result = "µC/OS-III Awareness"; break;

                case ScreenType.OS_V_KernelScreen:
                    result = "Rendabex OS Kernel"; break;

                case ScreenType.OS2_KernelAwareness:
                    result = "µC/OS-II Awareness"; break;

                case ScreenType.TCP_IP_Awareness:
                    result = "µC/TCP-IP Awareness"; break;

                case ScreenType.OS_V_TCP_IP_Awareness:
                    result = "Rendabex OS Net (TCP/IP)"; break;

                case ScreenType.USB_Awareness:
                    result = "µC/USB Awareness"; break;

                case ScreenType.Lib_Awareness:
                    result = "µC/Lib Awareness"; break;

                case ScreenType.Oscilloscope_Screen:
                    result = "Oscilloscope"; break;

                case ScreenType.MemoryDumpScreen:
                    result = "Memory Dump"; break;

                default:
                    result = "Screen"; break;
            }

            return result;
        }

        /// <summary>
        /// The GetRegistrableType.
        /// </summary>
        /// <returns>The <see cref="string"/>.</returns>
        public string GetRegistrableType()
        {
            // Uses the runtime type, so each subclass reports its own namespace-qualified name
            // rather than UserScreen.
            var userScreenType = GetType().ToString();
            return userScreenType;
        }

        /// <summary>
        /// The GetRegisteredName.
        /// </summary>
        /// <returns>The <see cref="string"/>.</returns>
        public string GetRegisteredName()
        {
            return RegisteredName;
        }

        /// <summary>
        /// The Paste_ScreenObjects.
        /// </summary>
        /// <param name="root">The <see cref="XElement"/>.</param>
        /// <param name="apply_offset">The <see cref="bool"/>.</param>
        /// <param name="operation">The <see cref="PersistanceOperation"/>.</param>
        /// <param name="location">The <see cref="Point"/>.</param>
        public virtual void Paste_ScreenObjects(XElement root, bool apply_offset, PersistanceOperation operation, Point location)
        {
        }
    }
}
