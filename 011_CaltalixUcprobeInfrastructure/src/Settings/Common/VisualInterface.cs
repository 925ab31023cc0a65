using System;
using Caltalix.Ucprobe.Common.Settings.Interfaces;
using Caltalix.Ucprobe.Common.Settings.Target;
using System.Windows.Media.Imaging;
using System.Globalization;
using Caltalix.Ucprobe.Infrastructure.Resources;
using Caltalix.Ucprobe.Common.Settings.Target.JLink;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using Caltalix.Ucprobe.Common.Settings.Target.uVision;
using Caltalix.Ucprobe.Common.Settings.Target.AnalogDevices;

namespace Caltalix.Ucprobe.Infrastructure.Settings.Common
{
    /// <summary>
    /// Interface that is used to populate the combo box
    /// </summary>
    public class VisualInterface
    {
        /// <summary>
        /// Name of the interface that is shown in the Visual part
        /// </summary>
        private string name;
        /// <summary>
        /// Icon to show in the combobox
        /// </summary>
        private BitmapSource image;
        /// <summary>
        /// Overloaded constructor
        /// </summary>
        /// <param name="type"> Interface type </param>
        public VisualInterface(InterfaceType type)
        {
            InterfaceType = type;
            image = null;
            name = string.Empty;
            AllowEndiannessSelection = true;
            // SetSettings switches on InterfaceType, so the type must be assigned first; otherwise
            // the default settings would match the wrong interface.
            SetSettings();
        }
        /// <summary>
        /// Overloaded constructor 
        /// </summary>
        /// <param name="type"> Interface type </param>
        /// <param name="settings"> Selected target settings </param>
        public VisualInterface(InterfaceType type, ISettings settings)
        {
            // This overload keeps the caller's settings as given and never calls SetSettings.
            // AllowEndiannessSelection stays false here unless the caller sets it.
            InterfaceType = type;
            Settings = settings;
            image = null;
            name = string.Empty;
        }
        /// <summary>
        /// Name of the interface that is shown in the combobox
        /// </summary>
        public string Name
        {
            get
            {
                // The name is derived from InterfaceType on every read, so changing InterfaceType
                // after construction changes the shown name, but Settings is not rebuilt to match.
                switch (InterfaceType)
                {
                    case Model.Definitions.InterfaceType.HEWTargetServer:
                        name = "HEW Target Server";
                        break;

                    case Model.Definitions.InterfaceType.JtagUART:
                        name = "JTAG UART";
                        break;

                    case Model.Definitions.InterfaceType.RS232:
                        name = "RS-232";
                        break;

                    case Model.Definitions.InterfaceType.SeggerJLink:
                        name = "J-Link";
                        break;

                    case Model.Definitions.InterfaceType.TCPIP:
                        name = "TCP/IP";
                        break;

                    case Model.Definitions.InterfaceType.USB:
                        name = "USB";
                        break;

                    case Model.Definitions.InterfaceType.CMSIS_DAP:
                        name = "CMSIS-DAP";
                        break;

                    case Model.Definitions.InterfaceType.Cypress:
                        name = "Cypress PSoC Prog";
                        break;

                    case Model.Definitions.InterfaceType.CloudOnly:
                        name = "Cloud Only";
                        break;

                    case Model.Definitions.InterfaceType.uVision:
                        name = "ARM Keil µVision";
                        break;

                    case Model.Definitions.InterfaceType.Analog_Devices:
                        name = "Analog Devices";
                        break;

                    // Unlisted types keep the previous value of name, which is string.Empty for a
                    // new instance, so they show a blank entry.
                    default:
                        break;
                }

                return name;
            }
        }
        /// <summary>
        /// Probe icon depending on the interface type
        /// </summary>
        public BitmapSource Image
        {
            get
            {
                // The bitmap is fetched again from the resources on every read rather than cached.
                // Only CloudOnly has its own icon; every other type shares the generic interface
                // icon.
                switch (InterfaceType)
                {
                    case Model.Definitions.InterfaceType.CloudOnly:
                        image = ResourceLocator.GetBitmapSource(Resources.Language.Infrastructure.Cloud_Blue_16);
                        break;

                    default:
                        image = ResourceLocator.GetBitmapSource(Resources.Language.Infrastructure.Settings_Interface);
                        break;
                }
                
                return image;
            }
        }
        /// <summary>
        /// Selected Target Interface settings
        /// </summary>
        public ISettings Settings { get; set; }
        /// <summary>
        /// Interface Type
        /// </summary>
        public InterfaceType InterfaceType { get; set; }
        /// <summary>
        /// Indicator if endianness selection is allowed, based on the selected interface type.
        /// </summary>
        public bool AllowEndiannessSelection { get; set; }
        /// <summary>
        /// Override of the toString method for the VisualInterface class
        /// </summary>
        public override string ToString()
        {
            // Returns the hash code as invariant-culture digits, not the display name. GetHashCode
            // is not overridden in this class, so the text is tied to the instance rather than to
            // its interface type.
            return GetHashCode().ToString(CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Method to create a Selected Target Interface based on Interface type selction
        /// </summary>
        private void SetSettings()
        {
            // HEWTargetServer explicitly gets no settings. Any unlisted type falls through to the
            // default case, so Settings also stays null for it. Callers must handle a null Settings.
            switch (InterfaceType)
            {
                case Model.Definitions.InterfaceType.HEWTargetServer:
                    Settings = null;
                    break;

                case Model.Definitions.InterfaceType.JtagUART:
                    Settings = new JTAGUARTSettings();
                    break;

                case Model.Definitions.InterfaceType.RS232:
                    Settings = new RS232Settings();
                    break;

                case Model.Definitions.InterfaceType.SeggerJLink:
                    Settings = new SeggerJLinkSettings();
                    break;

                case Model.Definitions.InterfaceType.TCPIP:
                    Settings = new TCPIPSettings();
                    break;

                case Model.Definitions.InterfaceType.USB:
                    Settings = new USBSettings();
                    break;

                case Model.Definitions.InterfaceType.CMSIS_DAP:
                    Settings = new CMSIS_DAPSettings();
                    break;

                case Model.Definitions.InterfaceType.Cypress:
                    Settings = new CypressSettings();
                    break;

                case Model.Definitions.InterfaceType.CloudOnly:
                    Settings = new CloudOnlySettings();
                    break;

                case Model.Definitions.InterfaceType.uVision:
                    Settings = new uVision_Settings();
                    break;

                case Model.Definitions.InterfaceType.Analog_Devices:
                    Settings = new AnalogDevices_Settings();
                    break;

                default:
                    break;
            }
        }
    }
}
