/*
 * Holds the proxy configuration and writes it as a "proxy" element with a mode attribute and a
 * "settings" child carrying type, password flag, server, port, user name and password. The string
 * setters turn values read elsewhere back into properties, using the same lowercase words that
 * Save writes, and they ignore words they don't know. The password is plain text in memory. Save
 * stores it protected with Windows DPAPI for the current user and Base64-encoded, and SetPassword
 * reverses that.
 */
using System;
using System.Text;
using System.Xml.Linq;
using Caltalix.Ucprobe.Common.Settings.Interfaces;
using System.Security.Cryptography;

namespace Caltalix.Ucprobe.Common.Settings.Application.Proxy {
    public sealed class ProxySettings : ISettings {
        #region Fields

        /// <summary>
        /// Extra entropy passed to both Protect and Unprotect; data protected with one value can
        /// only be unprotected with the same value.
        /// </summary>
        private readonly byte[] s_aditionalEntropy = { 0x00, 0x00, 0x00, 0x00, 0x00 };


        #endregion
        public ProxySettings() {
            Mode = ProxyMode.None;
            Type = ProxyType.HTTP;
            PasswordRequired = false;
            Server = String.Empty;
            Port = String.Empty;
            Username = String.Empty;
            Password = String.Empty;
        }


        #region Properties


        public ProxyMode Mode {
            get;
            set;
        }

        public ProxyType Type {
            get;
            set;
        }

        public bool PasswordRequired {
            get;
            set;
        }

        public string Server {
            get;
            set;
        }

        /// <summary>
        /// Kept as text and not checked to be a number.
        /// </summary>
        public string Port {
            get;
            set;
        }

        public string Username {
            get;
            set;
        }

        public string Password {
            get;
            set;
        }

        public bool IsSelected {
            get;
            set;
        }

        #endregion

        #region ISettings Implementation
        public void PerformSavingProcess() {
            
        }

        public void Load() {
        }

        public XElement Save() {
            XElement proxy = new XElement("proxy");
            XElement settingsTag = new XElement("settings");

            proxy.SetAttributeValue("mode", GetProxyMode());
            settingsTag.SetAttributeValue("type", GetProxyType());
            settingsTag.SetAttributeValue("passwordRequired", PasswordRequired);
            settingsTag.SetAttributeValue("server", Server);
            settingsTag.SetAttributeValue("port", Port);
            settingsTag.SetAttributeValue("username", Username);
            settingsTag.SetAttributeValue("password", GetPassword());


            proxy.Add(settingsTag);
            return proxy;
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

        #region Public Methods
        
        public void SetPassword(string value) {
            // An empty stored value means no password, so it is not passed to Decrypt.
            if (value.Equals(String.Empty) == true) {
                Password = String.Empty;
                return;
            }
            // Throws FormatException for text that is not Base64, and CryptographicException when
            // the data was protected by another Windows user or with different entropy.
            Password = Decrypt(value);
        }

        public void SetUsername(string value) {
            Username = value;
        }

        public void SetPort(string value) {
            Port = value;
        }

        public void SetServer(string value) {
            Server = value;
        }

        public void SetPasswordRequired(string value) {
            bool val;
            // Boolean.TryParse ignores case and surrounding white space, so "True" and "true" both
            // work; anything else leaves PasswordRequired unchanged.
            if (Boolean.TryParse(value, out val)) {
                PasswordRequired = val;
            }
        }

        public void SetType(string value) {
            // Matching is case-sensitive, so "HTTP" matches no case and leaves Type as it was.
            switch (value) {
                case "socks4":
                    Type = ProxyType.SOCKS4;
                    break;
                case "socks5":
                    Type = ProxyType.SOCKS5;
                    break;
                case "http":
                    Type = ProxyType.HTTP;
                    break;

            }
        }

        public void SetMode(string value) {
            switch (value) {
                case "auto":
                    Mode = ProxyMode.Auto;
                    break;
                case "manual":
                    Mode = ProxyMode.Manual;
                    break;
                case "none":
                    Mode = ProxyMode.None;
                    break;
            }
        }
        #endregion

        #region Private Methods

        private string GetProxyMode() {
            string value;
            switch (Mode) {
                case ProxyMode.Auto:
                    value = "auto";
                    break;
                case ProxyMode.Manual:
                    value = "manual";
                    break;
                // Any value other than Auto or Manual is written as "none", which SetMode reads
                // back as None.
                default:
                    value = "none";
                    break;
            }
            return value;
        }

        private string GetProxyType() {
            string value;
            switch (Type) {
                case ProxyType.SOCKS4:
                    value = "socks4";
                    break;
                case ProxyType.SOCKS5:
                    value = "socks5";
                    break;
                // The same fallback applies here: HTTP and any other value write "http".
                default:
                    value = "http";
                    break;
            }
            return value;
        }

        private string GetPassword() {
            // An empty password is written as an empty attribute instead of protected bytes, which
            // matches the empty check in SetPassword.
            if (Password.Equals(String.Empty) == true) {
                return String.Empty;
            }
            return Encrypt(Password);
        }

        private string Encrypt(string value) {
            // The UTF-16 bytes of the text are protected for the current Windows user, then
            // Base64-encoded so they fit in an XML attribute; Decrypt reverses each step with the
            // same encoding.
            return Convert.ToBase64String(ProtectedData.Protect(Encoding.Unicode.GetBytes(value), s_aditionalEntropy, DataProtectionScope.CurrentUser));
        }

        private string Decrypt(string value) {
            return Encoding.Unicode.GetString(ProtectedData.Unprotect(Convert.FromBase64String(value), s_aditionalEntropy, DataProtectionScope.CurrentUser));
        }
        #endregion
    }
}
