/*
 * Holds the cable, device and instance identifiers of a JTAG UART connection and reports them as a
 * status message when selected. Unlike the other settings it persists nothing: Save returns null,
 * Refresh does nothing and GetSettings returns an empty string.
 */
using System;
using System.Xml.Linq;
using Caltalix.Ucprobe.Common.Settings.Interfaces;

namespace Caltalix.Ucprobe.Common.Settings.Target
{
    public class JTAGUARTSettings : ISettings
    {
        #region constructors
        /// <summary>
        /// Neither constructor sets File, so it starts null.
        /// </summary>
        public JTAGUARTSettings()
        {
            this.Cable = String.Empty;
            this.DeviceId = String.Empty;
            this.InstanceId = String.Empty;
        }
        public JTAGUARTSettings(AppSettings.SetMessageDelegate setMessage)
        {
            SetMessage = setMessage;

            this.Cable = String.Empty;
            this.DeviceId = String.Empty;
            this.InstanceId = String.Empty;
        }
        #endregion constructors

        #region ISettings implementation
        public bool IsSelected { get; set; }
        public String Cable { get; set; }
        public String DeviceId { get; set; }
        public String InstanceId { get; set; }
        public String File { get; set; }
        private AppSettings.SetMessageDelegate SetMessage { get; set; }
        public void PerformSavingProcess()
        {
            //Nothing to do for JTAG UART configuration
            return;
        }

        /// <summary>
        /// Example: Cable "A", InstanceId "1" and DeviceId "2" give "JTAG UART A - 1 - 2". No
        /// message is posted when the settings are not selected or no delegate was given.
        /// </summary>
        public void Load()
        {
            if (IsSelected)
            {
                string message = "JTAG UART " + Cable + " - " + InstanceId + " - " + DeviceId;
                //Notify the Message and status bar that we are using the following settings
                SetMessage?.Invoke(AppSettings.MessagePosition.Settings, message, true);
            }
        }

        /// <summary>
        /// Returns null, so no XML element is produced for these settings.
        /// </summary>
        public XElement Save()
        {
            return null;
        }

        public void Refresh()
        {
        }

        public SettingsType GetSettingsType()
        {
            return SettingsType.JTAGUARTSettings;
        }
        #endregion ISettings implementation

        public String GetSettings()
        {
            return String.Empty;
        }
    }
}
