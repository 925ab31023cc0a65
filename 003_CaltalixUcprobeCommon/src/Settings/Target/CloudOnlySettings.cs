using System.IO.Ports;
using System.Xml.Linq;
using Caltalix.Ucprobe.Common.Settings.Interfaces;

namespace Caltalix.Ucprobe.Common.Settings.Target {
    /// <summary>
    /// Cloud-only has nothing to configure, so saving writes an empty configuration element and
    /// Refresh and PerformSavingProcess do nothing.
    /// </summary>
    public class CloudOnlySettings : SettingsViewModel, ISettings {
        public CloudOnlySettings(AppSettings.SetMessageDelegate setMessage) {
            SetMessage = setMessage;
        }

        /// <summary>
        /// Built without a message delegate, Load shows nothing because SetMessage stays null.
        /// </summary>
        public CloudOnlySettings() {
        }

        /// <summary>
        /// Is selected
        /// </summary>
        public bool IsSelected { get; set; }
        private AppSettings.SetMessageDelegate SetMessage { get; set; }

        /// <summary>
        /// Perform the saving process 
        /// </summary>
        public void PerformSavingProcess() {
        }

        /// <summary>
        /// Show the selected interface in the settings message
        /// </summary>
        public void Load() {
            if (IsSelected) SetMessage?.Invoke(AppSettings.MessagePosition.Settings, "Cloud Only", isSelected: true);
        }

        /// <summary>
        /// Save the settings to XML
        /// </summary>
        public XElement Save() {
            XElement interface_Tag = new XElement("interface");
            XElement configuration_Tag = new XElement("configuration");
            interface_Tag.SetAttributeValue("type", "cloud-only");                      // Save interface type                
            interface_Tag.SetAttributeValue("selected", IsSelected);                    // Save if selected
            // The empty configuration element keeps the same interface/configuration shape that
            // the other interface types write.
            interface_Tag.Add(configuration_Tag);
            return interface_Tag;
        }

        public void Refresh() {
        }

        /// <summary>
        /// Get settings type
        /// </summary>
        /// <returns>Settings type</returns>
        public SettingsType GetSettingsType() {
            return SettingsType.CloudOnlySettings;
        }

        public string GetSettings() {
            return "Cloud Only";
        }
    }
}
