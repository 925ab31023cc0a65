/*
 * Holds the general application settings and writes them as a "general" XML element. It carries
 * check-for-updates and hardware-acceleration attributes, a "paths" element, a "logging" element
 * with one entry per active log type, and the element from ProxySettings. Paths come from the
 * shared ApplicationPathManager, so all six path types written here must be added there first, or
 * GetPath throws. Load, Refresh and PerformSavingProcess do nothing, and GetSettings returns null.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Caltalix.Ucprobe.Common.Settings.Application.Proxy;
using Caltalix.Ucprobe.Common.Settings.Interfaces;

namespace Caltalix.Ucprobe.Common.Settings.Application {
    public class GeneralSettings : ISettings {
        public GeneralSettings() {
            InitProperties();
        }

        #region Public Properties

        public bool IsSelected { get; set; }

        public bool IsLoggingEnabled {
            get;
            set;
        }

        public bool IsCheckForUpdatesEnabled {
            get;
            set;
        }

        public LogTypes LoggingType {
            get;
            set;
        }

        public ProxySettings Proxy {
            get;
            set;
        }

        /// <summary>
        /// Reads and writes the static AppSettings value, so every instance shares it and the
        /// constructor's default overwrites whatever was set before.
        /// </summary>
        public bool EnableHardwareAcceleration {
            get {
                return AppSettings.EnableHardwareAcceleration;
            }

            set {
                AppSettings.EnableHardwareAcceleration = value;
            }
        }
        #endregion

        #region ISettings Implementation
        public void PerformSavingProcess() {
            
        }

        public void Load() {
        }

        /// <summary>
        /// Children appear in the order of the Add calls: paths, then logging, then proxy.
        /// XAttribute writes the bool values as "true" or "false".
        /// </summary>
        public XElement Save() {
            XElement general = new XElement("general");
            XElement loggingTag = new XElement("logging");
            XElement loggingTypesTag = new XElement("loggingTypes");
            XElement pathTag = new XElement("paths");


            loggingTag.SetAttributeValue("enabled", IsLoggingEnabled);
            foreach (string loggin in GetLoggingTypes()) {
                XElement loggingType = new XElement("loggingType");
                loggingType.SetAttributeValue("type", loggin);
                
                loggingTypesTag.Add(loggingType);
            }

            //PATH Definitions
            SavePathSettings(pathTag);

            loggingTag.Add(loggingTypesTag);

            general.SetAttributeValue("checkForUpdates", IsCheckForUpdatesEnabled);

            general.SetAttributeValue("enableHardwareAcceleration", EnableHardwareAcceleration);
            general.Add(pathTag);
            general.Add(loggingTag);
            general.Add(Proxy.Save());


            return general;
        }

        private void SavePathSettings(XElement pathTag) {
            //Adding Default Path
            SavePath(AppSettings.PathType.Default, pathTag);
            //Adding OpenImages
            SavePath(AppSettings.PathType.OpenImages, pathTag);
            //Adding OpenJLinkPath
            SavePath(AppSettings.PathType.OpenJLink, pathTag);
            //Adding OpenSFPath
            SavePath(AppSettings.PathType.OpenSF, pathTag);
            //Adding OpenWSPath
            SavePath(AppSettings.PathType.OpenWS, pathTag);
            //Adding SaveWSPath
            SavePath(AppSettings.PathType.SaveWS, pathTag);
        }

        private void SavePath(AppSettings.PathType pathType, XElement pathRoot) {

            XElement pathTag = new XElement("path");

            Common.PathManager.ApplicationPath path = Common.PathManager.ApplicationPathManager.Instance.GetPath(pathType);
            // The enum value is written by its name, for example "OpenWS".
            pathTag.SetAttributeValue("type", path.Type);
            pathTag.SetAttributeValue("value", path.Path);
            pathRoot.Add(pathTag);
        }
        private IEnumerable<string> GetLoggingTypes() {
            List<string> enumList = new List<string>();

            // Each member whose bits are all set in LoggingType is written by name, in the fixed
            // order Debug, Verbose, Message, Warning, Error, Fatal.
            if ((LoggingType & LogTypes.Debug) == LogTypes.Debug) {
                enumList.Add(Enum.GetName(typeof(LogTypes), LogTypes.Debug));
            }
            if ((LoggingType & LogTypes.Verbose) == LogTypes.Verbose) {
                enumList.Add(Enum.GetName(typeof(LogTypes), LogTypes.Verbose));
            }
            if ((LoggingType & LogTypes.Message) == LogTypes.Message) {
                enumList.Add(Enum.GetName(typeof(LogTypes), LogTypes.Message));
            }
            if ((LoggingType & LogTypes.Warning) == LogTypes.Warning) {
                enumList.Add(Enum.GetName(typeof(LogTypes), LogTypes.Warning));
            }
            if ((LoggingType & LogTypes.Error) == LogTypes.Error) {
                enumList.Add(Enum.GetName(typeof(LogTypes), LogTypes.Error));
            }
            if ((LoggingType & LogTypes.Fatal) == LogTypes.Fatal) {
                enumList.Add(Enum.GetName(typeof(LogTypes), LogTypes.Fatal));
            }
            return enumList;
        }

        public void Refresh() {

        }

        public SettingsType GetSettingsType() {
            return SettingsType.NotApplied;
        }

        public string GetSettings() {
            return null;
        }
        #endregion

        #region Private Methods
        private void InitProperties() {
            IsLoggingEnabled = false;
            IsCheckForUpdatesEnabled = true;
            EnableHardwareAcceleration = true;
            LoggingType = LogTypes.Debug;
            Proxy = new ProxySettings();
            
        }

        #endregion
    }
}
