/*
 * Backs the settings view for the analog_devices interface. On construction and on each Refresh,
 * it looks for a CCES installation by reading an XML product list in the
 * ANALOG_DEVICES_FOLDER_NAME folder under the common application data folder. It records whether
 * the highest listed product version is at least 2.5.0. That result drives a status message and a
 * check or error image for the view, and Refresh re-announces both through OnPropertyChanged. Save
 * writes an interface element of type analog_devices with an empty configuration child. Load, but
 * only when this interface is selected, sends a message through the optional SetMessage callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Caltalix.Ucprobe.Common.Settings.Interfaces;
using System.Xml.Linq;
using System.Windows.Media.Imaging;
using Caltalix.Ucprobe.Common.Dialogs.Resources;
using Language = Caltalix.Ucprobe.Common.Dialogs.Resources.Language;

namespace Caltalix.Ucprobe.Common.Settings.Target.AnalogDevices
{
    public class AnalogDevices_Settings : 
        SettingsViewModel, ISettings
    {
        #region Constants

        /// <summary>
        /// The {0} placeholder receives CCES_Version, which holds the chosen product's
        /// official_name text rather than its version number.
        /// </summary>
        const string MSG_CCES_Installed_Message_Str = "{0} is installed on your machine.";
        const string MSG_CCES_NotInstalled_Message_Str = "This interface requires CrossCore® Embedded Studio 2.5.x or newer installed on your machine.";
        const string MSG_CCES_Name = "CrossCore";
        const string ANALOG_DEVICES_FOLDER_NAME = "Analog Devices";
        const string ANALOG_DEVICES_CHKFILE_NAME = "adiGPR.xml";

        #endregion

        #region Constructors

        /// <summary>
        /// Leaves SetMessage null, so Load shows no message for objects built this way.
        /// </summary>
        public AnalogDevices_Settings()
        {
            InitProperties();
        }

        public AnalogDevices_Settings(AppSettings.SetMessageDelegate setMessage)
        {
            this.SetMessage = setMessage;
            InitProperties();
        }

        #endregion

        #region Properties

        public bool IsSelected { get; set; }

        private AppSettings.SetMessageDelegate SetMessage { get; set; }

        #region CCES

        /// <summary>
        /// Publicly settable, but InitProperties overwrites it on every Refresh.
        /// </summary>
        public bool Is_CCES_Installed { get; set; }

        private string CCES_Version { get; set; }

        /// <summary>
        /// Version comparison counts an absent component as lower than zero. A product listing
        /// "2.5" therefore parses with no build number and ranks below this "2.5.0" threshold,
        /// while "2.5.1" passes.
        /// </summary>
        readonly Version CCES_VERSION_TOCOMPARE = new Version("2.5.0");

        /// <summary>
        /// Replaced with a new list in each InitProperties, so a Refresh does not keep entries from
        /// an earlier scan.
        /// </summary>
        private List<CCES_Product> Installed_CCES_Instances { get; set; }

        /// <summary>
        /// Computed on every read, so after Refresh raises its change notice, a bound view picks up
        /// the new text.
        /// </summary>
        public string CCES_Installed_Message
        {
            get
            {
                if (this.Is_CCES_Installed)
                {
                    return String.Format(MSG_CCES_Installed_Message_Str, this.CCES_Version);
                }

                return MSG_CCES_NotInstalled_Message_Str;
            }
        }

        public BitmapSource CCES_Installed_Status_Img
        {
            get
            {
                if (this.Is_CCES_Installed)
                    return ResourceLocator.GetBitmapSource(Language.Dialogs.Check_Img);

                return ResourceLocator.GetBitmapSource(Language.Dialogs.Error_Img);
            }
        }

        #endregion

        #endregion

        #region Private methods

        /// <summary>
        /// Always returns an empty string.
        /// </summary>
        public string GetSettings()
        {
            var result = string.Empty;

            return result;
        }

        public SettingsType GetSettingsType()
        {
            return SettingsType.AnalogDevices_Settings;
        }

        /// <summary>
        /// Does nothing when the interface is not selected. The message sent is the folder-name
        /// constant returned by Message.
        /// </summary>
        public void Load()
        {
            var message = string.Empty;

            if (this.IsSelected)
            {
                message = Message();
                if (this.SetMessage != null)
                    this.SetMessage(AppSettings.MessagePosition.Settings, message, true);
            }
        }

        public void PerformSavingProcess()
        {
        }

        /// <summary>
        /// For a selected interface this yields an interface element with type="analog_devices",
        /// selected="true" and an empty configuration child element.
        /// </summary>
        public XElement Save()
        {
            var interfaceType = XName.Get("interface");
            var configurationType = XName.Get("configuration");
            XElement protocol = new XElement(interfaceType);
            XElement configuration = new XElement(configurationType);

            protocol.SetAttributeValue("type", "analog_devices");
            protocol.SetAttributeValue("selected", this.IsSelected);
            protocol.Add(configuration);

            return protocol;
        }

        /// <summary>
        /// Repeats the whole file-system check and parse synchronously each time it runs.
        /// </summary>
        private void InitProperties()
        {
            this.Installed_CCES_Instances = new List<CCES_Product>();

            string version;

            this.Is_CCES_Installed = Check_CCES_Installed(out version);
            this.CCES_Version = version;
        }

        /// <summary>
        /// The two notices are raised only after InitProperties has recomputed the state, so
        /// bindings re-read values that are already current.
        /// </summary>
        public void Refresh()
        {
            this.InitProperties();

            /* Refresh CCES Visuals */
            this.OnPropertyChanged("CCES_Installed_Status_Img");
            this.OnPropertyChanged("CCES_Installed_Message");
        }

        /// <summary>
        /// Walks the common application data folder, then ANALOG_DEVICES_FOLDER_NAME, then
        /// ANALOG_DEVICES_CHKFILE_NAME. If any level is missing, the result is false with an empty
        /// version string.
        /// </summary>
        private bool Check_CCES_Installed(out string cces_Version)
        {
            var folder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            var localApplicationData = new DirectoryInfo(folder);

            if (localApplicationData.Exists)
            {
                var localAppsAnalogDevices = Path.Combine(localApplicationData.FullName, ANALOG_DEVICES_FOLDER_NAME);
                var localAppsAnalogDevicesInfo = new DirectoryInfo(localAppsAnalogDevices);

                if (localAppsAnalogDevicesInfo.Exists)
                {
                    var localAppDevicesFile = Path.Combine(localAppsAnalogDevicesInfo.FullName, ANALOG_DEVICES_CHKFILE_NAME);
                    var localAppDevicesFileInfo = new FileInfo(localAppDevicesFile);

                    if (localAppDevicesFileInfo.Exists)
                        return Parse_Checking_File(localAppDevicesFileInfo.FullName, out cces_Version);
                }
            }

            cces_Version = string.Empty;
            return false;
        }

        /// <summary>
        /// Expects a products root with product children, and adds one CCES_Product per child. A
        /// missing attribute leaves its field null. Any exception (unreadable file, bad XML or an
        /// unparsable version) is caught and gives false. Products added before the failure stay in
        /// the list until the next InitProperties.
        /// </summary>
        private bool Parse_Checking_File(string chkFile, out string cces_Version)
        {
            try
            {
                var xDoc = XDocument.Load(chkFile);
                var xProducts = xDoc.Element("products");
                var xRootElements = xProducts != null ? xProducts.Elements("product") : null;

                if (xRootElements != null && 
                    xRootElements.Any())
                {
                    foreach (var xRootElement in xRootElements)
                    {
                        var product = new CCES_Product();

                        var xOfficialName = xRootElement.Attribute("official_name");
                        var xVersion = xRootElement.Attribute("version");
                        var xInstallDirectory = xRootElement.Attribute("installDirectory");

                        if (xOfficialName != null)
                            product.Official_Name = xOfficialName.Value;

                        if (xVersion != null)
                        {
                            product.Version = xVersion.Value;
                            // Commas become dots before parsing, so "2,5,1" gives Version 2.5.1. A
                            // product without a version attribute keeps a null Product_Version.
                            product.Product_Version = new Version(product.Version.Replace(",", "."));
                        }

                        if (xInstallDirectory != null)
                            product.InstallDirectory = xInstallDirectory.Value;

                        this.Installed_CCES_Instances.Add(product);
                    }
                }

                if (this.Installed_CCES_Instances.Any())
                    return Check_Installed_CCES(out cces_Version);
            }
            catch { }
            
            cces_Version = string.Empty;
            return false;
        }

        private bool Check_Installed_CCES(out string cces_Version)
        {
            // Ordered by Product_Version, so "10.0" ranks above "2.5".
            var last_CCES = this.Installed_CCES_Instances.
                OrderByDescending(p => p.Product_Version).
                FirstOrDefault();

            // Passes only when the highest-ranked product reaches CCES_VERSION_TOCOMPARE. Entries
            // without a parsed version rank after every versioned one.
            if (last_CCES != null && last_CCES.Product_Version >= this.CCES_VERSION_TOCOMPARE)
            {
                cces_Version = last_CCES.Official_Name;
                return true;
            }

            cces_Version = string.Empty;
            return false;
        }

        private string Message()
        {
            return ANALOG_DEVICES_FOLDER_NAME;
        }

        #endregion

        #region Private classes

        /// <summary>
        /// One record per product element of the check file.
        /// </summary>
        internal sealed class CCES_Product 
        {
            internal string Official_Name { get; set; }
            
            internal string Version { get; set; }

            internal string InstallDirectory { get; set; }

            internal Version Product_Version { get; set; }
        }

        #endregion
    }
}
