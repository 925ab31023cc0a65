/*
 * Collects details about an unhandled exception and the machine into an UnhandledException model,
 * and can copy them to the clipboard as a text report. The constructor stores the exception and
 * AppSystem, then calls InitializeModel, which fills model before any other method reads it. Each
 * lookup of settings, OS, machine and version data sits in its own try block, so a failing lookup
 * only leaves its own field at a default. Encrypt and Decrypt do not use the model; they share an
 * RSA key kept in a named key container.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using Caltalix.Ucprobe.ApplicationSystem;
using Caltalix.Ucprobe.ApplicationSystem.Application;
using Caltalix.Ucprobe.Common.Settings;
using Caltalix.Ucprobe.Licensing.Shared.Data;
using Caltalix.Ucprobe.Licensing.Shared;
using Caltalix.Ucprobe.Infrastructure.License;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;

namespace Caltalix.Ucprobe.ErrorReporting.ViewModel
{
    public class UnhandledExceptionViewModel
    {
        private readonly AppSystem appSystem;
        private readonly Exception exception;
        /// <summary>
        /// Assigned once in InitializeModel, by either the full or the fallback initializer, and
        /// read by CopyExceptionToClipboard.
        /// </summary>
        private UnhandledException model;

        public UnhandledExceptionViewModel(Exception e, AppSystem appSystem)
        {
            this.appSystem = appSystem;
            exception = e;

            InitializeModel();
        }

        /// <summary>
        /// Uses RSA with OAEP padding (the true argument). The key pair is loaded from or created
        /// in the named container and kept there, so a later Decrypt call uses the same key. Input
        /// longer than one RSA block allows for that key makes Encrypt throw.
        /// </summary>
        public byte[] Encrypt(byte[] dataToEncrypt)
        {
            if (dataToEncrypt == null)
                return null;

            var cspParameters = new CspParameters() { KeyContainerName = "probe" };
            var rsaCryptoServiceProvider = new RSACryptoServiceProvider(cspParameters);
            rsaCryptoServiceProvider.PersistKeyInCsp = true;
            return rsaCryptoServiceProvider.Encrypt(dataToEncrypt, true);
        }

        /// <summary>
        /// Any failure returns null instead of throwing, including null input or data encrypted
        /// under another key.
        /// </summary>
        public byte[] Decrypt(byte[] encryptedData)
        {
            try
            {
                var cspParameters = new CspParameters() { KeyContainerName = "probe" };
                var rsaCryptoServiceProvider = new RSACryptoServiceProvider(cspParameters);
                rsaCryptoServiceProvider.PersistKeyInCsp = true;
                return rsaCryptoServiceProvider.Decrypt(encryptedData, true);
            }
            catch
            {
                return null;
            }
        }

        private void InitializeModel()
        {
            // RS232 stays the reported type when any link of the settings chain is null or the
            // lookup throws.
            var commType = SettingsType.RS232Settings;

            try
            {
                if (appSystem != null && appSystem.SettingsDispatcher != null &&
                    appSystem.SettingsDispatcher.CommSettings != null &&
                    appSystem.SettingsDispatcher.CommSettings.SelectedInterface != null)
                {
                    commType = appSystem.SettingsDispatcher.CommSettings.SelectedInterface.GetSettingsType();
                }
            }
            catch { }

            string myOsMajorVersion;
            string myOsMinorVersion;
            // The chained assignment sets all three to an empty string, which remains if reading
            // OSVersion fails.
            string myOsPlataform = myOsMajorVersion = myOsMinorVersion = String.Empty;
            try
            {
                myOsPlataform = System.Environment.OSVersion.Platform.ToString();
                myOsMajorVersion = System.Environment.OSVersion.Version.Major.ToString();
                myOsMinorVersion = System.Environment.OSVersion.Version.Minor.ToString();
            }
            catch { }

            // An empty Computer stands in when GetComputerInfo throws, so the later reads have an
            // object. If it returns null instead, those reads throw and are caught.
            var machineInfo = new Computer();

            try
            {
                machineInfo = Definitions.GetComputerInfo();
            }
            catch { }

            // Each placeholder stays "N/A" when its lookup throws or yields nothing usable.
            string myComputerName = "N/A";
            string myProbeVersion = "N/A";
            string myProbeEdition = "N/A";
            string myMacAddress = "N/A";
            try
            {
                if (!string.IsNullOrEmpty(machineInfo.ComputerName))
                    myComputerName = machineInfo.ComputerName;
            }
            catch { }
            try
            {
                if (!string.IsNullOrEmpty(GetType().Assembly.GetName().Version.ToString()))
                    myProbeVersion = GetType().Assembly.GetName().Version.ToString();
            }
            catch { }
            try
            {
                string serialAsVersion = LicenseDefinitions.LicenseObjects.Version.ToString();
                if (!string.IsNullOrEmpty(serialAsVersion))
                    myProbeEdition = serialAsVersion;
            }
            catch { }
            try
            {
                string _myMacAddress = machineInfo.Id;
                // An Id of four characters or fewer keeps "N/A". A null Id throws on Length and is
                // caught the same way.
                if (_myMacAddress.Length > 4)
                    myMacAddress = _myMacAddress;
            }
            catch { }
            // Build reporting object
            try
            {
                // A null exception makes exception.Message throw, which sends control to the
                // minimal model in the catch. Without an inner exception, InnerExceptionMsg gets
                // the framework's default message of a fresh Exception rather than null.
                model = new UnhandledException()
                {
                    CommunicationType = commType.ToString(),
                    OsPlataform = myOsPlataform,
                    OsMajorVersion = myOsMajorVersion,
                    OsMinorVersion = myOsMinorVersion,
                    Culture = System.Threading.Thread.CurrentThread.CurrentCulture.Name,
                    Date = DateTime.Now.ToUniversalTime(),
                    DotNetVersion = Environment.Version.ToString(),
                    Message = exception.Message,
                    StackTrace = exception.StackTrace,
                    InnerExceptionMsg = (exception.InnerException ?? new Exception()).Message,
                    InnerExceptionStackTrace = null,
                    SymbolFileElf = string.Empty,
                    SymbolFileCdf = string.Empty,
                    SymbolFileCust = string.Empty,
                    SymbolFileOther = string.Empty,
                    ComputerName = myComputerName,
                    ProbeEdition = myProbeEdition,
                    ProbeVersion = myProbeVersion,
                    MacAddress = myMacAddress
                };
            }
            catch
            {
                model = new UnhandledException()
                {
                    Date = DateTime.Now.ToUniversalTime(),
                    Message = "Unknown Exception"
                };
            }
        }

        /// <summary>
        /// Serializes the whole exception object with BinaryFormatter into memory and returns it as
        /// Base64 text. If serialization fails, for example on a member that is not serializable,
        /// the stack trace or an empty string comes back instead.
        /// </summary>
        private string SerializeException()
        {
            try
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    bf.Serialize(ms, exception);
                    ms.Seek(0, System.IO.SeekOrigin.Begin);
                    return Convert.ToBase64String(ms.ToArray());
                }
            }
            catch
            {
                return (exception.StackTrace ?? "");
            }
        }

        internal void CopyExceptionToClipboard()
        {
            var excData = "";
            string symbolFile = model.SymbolFile;
            if (string.IsNullOrWhiteSpace(symbolFile))
                symbolFile = "NULL";
            string commType = model.CommunicationType;
            if (string.IsNullOrWhiteSpace(commType))
                commType = "NULL";
            string culture = model.Culture;
            if (string.IsNullOrWhiteSpace(culture))
                culture = "NULL";
            // Unlike the model's InnerExceptionMsg, this uses ToString, so the type, message and
            // stack trace of the inner exception all appear.
            string innerException = "NULL";
            if (exception != null && exception.InnerException != null)
            {
                innerException = exception.InnerException.ToString();
                if (string.IsNullOrWhiteSpace(innerException))
                    innerException = "NULL";
            }

            excData += "Date: " + model.Date;
            excData += "\r\n\r\nµC/Probe Version: " + model.ProbeVersion;
            excData += "\r\n\r\nµC/Probe Edition: " + model.ProbeEdition;
            excData += "\r\n\r\nCommunicationType: " + commType;
            excData += "\r\n\r\nCulture: " + culture;
            excData += "\r\n\r\nSymbolFile: " + symbolFile;
            // Because + binds tighter than ??, the ?? applies to the whole concatenated string,
            // which is never null. A null value therefore prints as nothing after its label.
            excData += "\r\n\r\nDotNetVersion: " + model.DotNetVersion ?? "NULL";
            excData += "\r\n\r\nOsMajorVersion: " + model.OsMajorVersion ?? "NULL";
            excData += "\r\n\r\nOsMinorVersion: " + model.OsMinorVersion ?? "NULL";
            excData += "\r\n\r\nOsPlataform: " + model.OsPlataform ?? "NULL";
            excData += "\r\n\r\nError Message: " + (exception != null ? exception.Message : null) ?? "NULL";
            excData += "\r\n\r\nInnerException: " + innerException;
            excData += "\r\n\r\nStackTrace: " + (exception != null ? exception.StackTrace : null) ?? "NULL";

            try
            {
                // Clipboard errors, such as the clipboard being held by another process, are
                // swallowed, so this call does not throw out of the method.
                Clipboard.SetText(excData);
            }
            catch { }
        }
    }
}
