/*
 * Holds the licensing client's shared settings and local storage: service endpoint URIs, the
 * database connection string, a log file beside the executing assembly, and a hidden per-machine
 * folder that holds licenses, the key pair, features, products and the last-run time. Every
 * storage path starts from EncryptedDirectoryLocation, whose getter creates the folder and may
 * migrate an older per-user copy, so reading any location can touch the disk. Licenses, keys and
 * features go through ProtectData and are rewritten whole on each change. The last-run time is
 * AES-encrypted, and products are plain serialized bytes. Most failures are logged and become
 * empty results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Caltalix.Ucprobe.Licensing.Shared.Cryptography;
using System.IO;
using System.Reflection;
using static Caltalix.Ucprobe.Licensing.Shared.Cryptography.Symmetric;

namespace Caltalix.Ucprobe.Licensing.Shared {
    public class Definitions {
        /// <summary>
        /// When true, Urls.Domain returns the local test host before any version check. It is read
        /// on every URL access, so changing it at run time affects later requests.
        /// </summary>
        public static bool TestLocaly = false;
        /// <summary>
        /// Gates all file logging, and also Clear_Log_File and Delete_EncryptedFolder. When false,
        /// those two do nothing and the stored data survives.
        /// </summary>
        public static bool Enable_Log = true;
        /// <summary>
        /// If this flag is set to true, applications that use the License Manager will not work because of problems
        /// with system date.
        /// </summary>
        public static bool PreventUseOfLicenseMangerBecauesOfTimeProblem = false;

        /// <summary>
        /// Each URL is rebuilt from Domain on every read. The paths start with '/', so new
        /// Uri(Domain, path) replaces any path in Domain and keeps only its scheme, host and port.
        /// </summary>
        public static class Urls {

            /// <summary>
            /// The host is chosen by TestLocaly first, then by the entry assembly's major version:
            /// 2 or lower takes the first branch, and 3 and above take the second.
            /// </summary>
            public static Uri Domain {
                get {
                    if (TestLocaly)
                        return new Uri("http://licensing.example/");

                    Version ver = Assembly.GetEntryAssembly().GetName().Version;
                    if (ver.Major <= 2) return new Uri("http://licensing.example/");
                    else return new Uri("http://licensing.example/");
                }
            }

            public static Uri DownloadLicensesUrl {
                get {
                    return new Uri(Domain, "/Caltalix/Licensing/Service/GetLicenses.aspx");
                }
            }

            public static Uri ActivateLicenseUrl {
                 get {
                    return new Uri(Domain, "/Caltalix/Licensing/Service/ActivateLicense.aspx");
                }
            }

            public static Uri ActivateLicenseUrl2 {
                get {
                    return new Uri(Domain, "/Caltalix/Licensing/Service/ActivateLicense2.aspx");
                }
            }

            public static Uri GetTimeEncryptedUrl {
                get {
                    return new Uri(Domain, "/Caltalix/Licensing/Service/GetDateTime.aspx");
                }
            }

            public static Uri DeactivateLicensesUrl {
                get {
                    return new Uri(Domain, "/Caltalix/Licensing/Service/DeactivateLicenses.aspx");
                }
            }

            /// <summary>
            /// Resolves to the same page as DownloadLicensesUrl.
            /// </summary>
            public static Uri GetLicensesUrl {
                get {
                    return new Uri(Domain, "/Caltalix/Licensing/Service/GetLicenses.aspx");
                }
            }

            public static Uri GetProducts {
                get {
                    return new Uri(Domain, "/Caltalix/Licensing/Service/GetProducts.aspx");
                }
            }

            public static Uri SendLicensesToEmailUrl {
                get {
                    return new Uri(Domain, "/Caltalix/Licensing/Service/SendLicensesToEmail.aspx");
                }
            }

            public static Uri OnProductPurchaseUrl {
                get {
                    return new Uri(Domain, "/Caltalix/Licensing/Service/OnProductPurchase.aspx");
                }

            }

            public static Uri GetLicenseExpirationDate {
                get {
                    return new Uri(Domain, "/Caltalix/Licensing/Service/GetLicenseExpirationDate.aspx");
                }
            }

            public static Uri UploadUnhandledException {
                get {
                    return new Uri(Domain, "/Caltalix/Licensing/Service/UploadUnhandledException.aspx");
                }
            }

            public static Uri UpdateComputerInfo {
                get {
                    return new Uri(Domain, "/Caltalix/Licensing/Service/UpdateComputerInfo.aspx");
                }
            }

            public static Uri ValidateIfLicenseWasRenewed {
                get {
                    return new Uri(Domain, "/Caltalix/Licensing/Service/ValidateIfLicenseWasRenewed.aspx");
                }
            }

            public static Uri UpdateLicenses {
                get {
                    return new Uri(Domain, "/Caltalix/Licensing/Service/UpdateLicenses.aspx");
                }
            }

            public static Uri DownloadFeatures {
                get {
                    return new Uri(Domain, "/Caltalix/Licensing/Service/DownloadFeatures.aspx");
                }
            }
        }

        /// <summary>
        /// Builds an Entity Framework connection string whose metadata points at the Model1
        /// resources in this assembly. The SQL server is the current machine name, with integrated
        /// security, the ucProbe catalog and multiple active result sets.
        /// </summary>
        public static string ConnectionString {
            get {
                string dbInstance = System.Environment.MachineName;

                // The machine name is lower-cased before matching. On a host named DEVHOST-B7, the
                // text "devhost-b7" contains "devhost-b", so the data source becomes the local SQL
                // Express instance instead.
                if (dbInstance.ToLower().Contains("devhost-a") || dbInstance.ToLower().Contains("devhost-b") || dbInstance.ToLower().Contains("devhost-c") || dbInstance.ToLower().Contains("devhost-d")) {
                    dbInstance = ".\\Sqlexpress";
                }

                return string.Format(@"metadata=res://*/Data.Model1.csdl|res://*/Data.Model1.ssdl|res://*/Data.Model1.msl;provider=System.Data.SqlClient;provider connection string=""data source={0};initial catalog=ucProbe;integrated security=True;multipleactiveresultsets=True;App=EntityFramework""", new object[] { dbInstance });
            }
        }

        /// <summary>
        /// Every read checks the disk. On first use it creates the hidden folder under the shared
        /// documents folder. If a folder exists at the older per-user application-data location,
        /// its contents are moved over. If that move fails, the old path is returned and the new
        /// folder removed, so the next read tries the move again.
        /// </summary>
        public static string EncryptedDirectoryLocation {
            get {
                string path = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonDocuments), "Caltalix", "EncryptedData");
                if (!Directory.Exists(path)) {
                    try {
                        DirectoryInfo info = Directory.CreateDirectory(path);
                        info.Attributes = FileAttributes.Hidden | FileAttributes.Directory;
                        string oldPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "Caltalix", "EncryptedData");
                        if (Directory.Exists(oldPath)) {
                            return CheckForExistingInstalledLicense(oldPath, path);
                        }
                    }
                    catch {

                        // A failure while creating the folder or setting its attributes removes
                        // the new folder before throwing, so a later read starts again from the
                        // missing-folder case.
                        if (Directory.Exists(path))
                            Directory.Delete(path);

                        throw new Exception("It was not possible to write to disk. Make this program has access to it's working directory in order to use it");
                    }
                }
                return path;
            }
        }

        /// <summary>
        /// Writes the storage paths to the log. Reading EncryptedDirectoryLocation here may create
        /// or migrate the folder, but no keys are generated because only the path properties are
        /// read.
        /// </summary>
        public static void Init_Log_File() {
            if (Enable_Log) {
                Log_Message("EncryptedDirectoryLocation : " + Definitions.EncryptedDirectoryLocation);
                Log_Message("EncryptedLicLocation : " + Definitions.AppLicenses.EncryptedLicLocation);
                Log_Message("PublicKeyLocation : " + Definitions.AppKey.Assymetric.PublicKeyLocation);
                Log_Message("PrivateAndPublicKeyLocation : " + Definitions.AppKey.Assymetric.PrivateAndPublicKeyLocation);
            }
        }

        /// <summary>
        /// Deletes the whole encrypted folder first, which discards the stored licenses, key pair,
        /// features, products and last-run time. It then deletes log.txt. Both steps do nothing
        /// when Enable_Log is false.
        /// </summary>
        public static void Clear_Log_File() {
            if (Enable_Log) {
                Delete_EncryptedFolder();
                string workingDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                // The log file is log.txt beside the executing assembly, joined with a backslash
                // rather than Path.Combine. Log_Message writes to the same path.
                string filePath = workingDir + "\\log.txt";
                try {
                    if (File.Exists(filePath))
                        File.Delete(filePath);
                }
                catch (Exception ex) {
                    Log_Message("**** ERROR Clear_Log_File : " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Reading EncryptedDirectoryLocation recreates the folder if it is missing. The Exists
        /// check therefore sees it, and the recursive delete then removes it with everything
        /// inside.
        /// </summary>
        static void Delete_EncryptedFolder() {
            if (Enable_Log) {
                try {
                    if (Directory.Exists(Definitions.EncryptedDirectoryLocation))
                        Directory.Delete(Definitions.EncryptedDirectoryLocation, true);
                }
                catch (Exception ex) {
                    Log_Message("**** ERROR  Delete_EncryptedFolder : " + ex.Message);
                }
            }
        }

        /// <summary>
        /// File.AppendText creates log.txt when it is absent and appends otherwise. Every exception
        /// is swallowed, so logging never stops the caller.
        /// </summary>
        public static void Log_Message(string message) {
            if (Enable_Log) {
                string workingDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                try {
                    using(StreamWriter w = File.AppendText(workingDir + "\\log.txt")) {
                        Log(message, w);
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Each entry is the message followed by a dashed separator line. Write errors are ignored.
        /// </summary>
        public static void Log(string logMessage, TextWriter txtWriter) {
            try {
                txtWriter.WriteLine("{0}", logMessage);
                txtWriter.WriteLine("-------------------------------");
            }
            catch { }
        }

        /// <summary>
        /// Returns the folder callers should use. After a full copy, the old folder is deleted
        /// recursively and newPath is returned. On a false copy result or an exception, the new
        /// folder is deleted non-recursively and oldPath is returned.
        /// </summary>
        private static string CheckForExistingInstalledLicense(string oldPath, string newPath) {
            try {
                if (Directory.Exists(oldPath) && DirectoryCopy(oldPath, newPath, true)) {
                    Directory.Delete(oldPath, true);
                    return newPath;
                }
            }
            catch (Exception ex) {
                Log_Message("**** ERROR CheckForExistingInstalledLicense : " + ex.Message);
            }

            if (Directory.Exists(newPath))
                Directory.Delete(newPath);
            return oldPath;
        }

        /// <summary>
        /// Copies files with overwrite and, when copySubDirs is true, recurses into each subfolder.
        /// Every destination folder it creates is marked hidden. Errors are logged and turn into
        /// false instead of an exception.
        /// </summary>
        private static bool DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs) {
            try {
                DirectoryInfo sourceDir = new DirectoryInfo(sourceDirName);
                if (!sourceDir.Exists)
                    throw new DirectoryNotFoundException("Source directory does not exist or could not be found: " + sourceDirName);

                // The subfolder list is taken before the destination is created, so a destination
                // nested inside the source is not walked as one of its subfolders.
                DirectoryInfo[] subDirs = sourceDir.GetDirectories();
                if (!Directory.Exists(destDirName)) {
                    DirectoryInfo info = Directory.CreateDirectory(destDirName);
                    info.Attributes = FileAttributes.Hidden | FileAttributes.Directory;
                }

                foreach (FileInfo file in sourceDir.GetFiles()) {
                    string destFile = Path.Combine(destDirName, file.Name);
                    file.CopyTo(destFile, true);
                }

                if (copySubDirs) {
                    foreach (DirectoryInfo subDir in subDirs) {
                        string destSubDir = Path.Combine(destDirName, subDir.Name);
                        DirectoryCopy(subDir.FullName, destSubDir, copySubDirs);
                    }
                }
                return true;
            }
            catch (Exception ex) {
                Log_Message("**** ERROR DirectoryCopy : " + ex.Message);
            }
            return false;
        }

        public class AppLicenses {
            public static string EncryptedLicLocation {
                get {
                    // The file name is the decimal text of "licenses".GetHashCode(), so it depends
                    // on the runtime's string hashing. The same pattern names the key, features
                    // and date files.
                    string elPath = Path.Combine(Definitions.EncryptedDirectoryLocation, "licenses".GetHashCode().ToString());
                    return elPath;
                }
            }

            /// <summary>
            /// Read-modify-write of the whole list: the stored array is loaded, the license is
            /// appended with no duplicate check, and the protected array is written back over the
            /// file. If the stored file cannot be unprotected, GetLicenses returns an empty array,
            /// so the rewrite keeps only the new license.
            /// </summary>
            public static void AddLicense(Data.License licenseToAdd)
            {
                List<Data.License> licenseList = new List<Data.License>();
                // Without the file the list starts empty, so the first add creates the file
                // holding one license.
                if (File.Exists(Definitions.AppLicenses.EncryptedLicLocation))
                    licenseList = Definitions.AppLicenses.GetLicenses().ToList();

                licenseList.Add(licenseToAdd);

                byte[] protectedData = ProtectData.Protect(licenseList.ToArray().Serialize());
                File.WriteAllBytes(Definitions.AppLicenses.EncryptedLicLocation, protectedData);
            }

            /// <summary>
            /// A missing file or an unreadable payload gives an empty array. Only a failed file
            /// read throws, after breaking into an attached debugger and logging.
            /// </summary>
            public static Data.License[] GetLicenses() {
                if (!File.Exists(Definitions.AppLicenses.EncryptedLicLocation)) {
                    return new Data.License[0];
                }
                   

                byte[] protectedBytes;
                try {
                    protectedBytes = File.ReadAllBytes(Definitions.AppLicenses.EncryptedLicLocation);
                }
                catch(Exception ex) {
                    if (System.Diagnostics.Debugger.IsAttached)
                        System.Diagnostics.Debugger.Break();
                    Log_Message("**** ERROR GetLicenses : " + "We could not read bytes from file " + Definitions.AppLicenses.EncryptedLicLocation + " make sure application has access to that file." + (ex != null ? ex.Message : ""));
                    // The thrown message appends the full exception text, while the log line above
                    // carries only its message.
                    throw new Exception("We could not read bytes from file " + Definitions.AppLicenses.EncryptedLicLocation + " make sure application has access to that file." + ex);
                }

                try
                {
                    byte[] unencryptedLicenses = ProtectData.Unprotect(protectedBytes);
                    // The as cast yields null when the payload deserializes to some other allowed
                    // type.
                    return unencryptedLicenses.Deserialize() as Data.License[];
                }
                catch (Exception ex)
                {
                    Log_Message("**** ERROR GetLicenses : " + ex.Message);
                    return new Data.License[0];
                }
            }

            /// <summary>
            /// Only the first license with the matching Id is removed. When none matches, an
            /// attached debugger gets an InvalidOperationException; otherwise the method returns
            /// without rewriting the file.
            /// </summary>
            public static void RemoveLicense(int idOfLicenseToRemove) {
				List<Data.License> licenseList = new List<Data.License>();
				if (File.Exists(Definitions.AppLicenses.EncryptedLicLocation))
					licenseList = Definitions.AppLicenses.GetLicenses().ToList();

                Data.License licenseToRemove = licenseList.Where(x => x.Id == idOfLicenseToRemove).FirstOrDefault();
                if (licenseToRemove == null) {
                    if (System.Diagnostics.Debugger.IsAttached)
                        throw new InvalidOperationException("License " + idOfLicenseToRemove + " was not found.");
                    return;
                }
                licenseList.Remove(licenseToRemove);

                byte[] protectedData = ProtectData.Protect(licenseList.ToArray().Serialize());
                File.WriteAllBytes(Definitions.AppLicenses.EncryptedLicLocation, protectedData);
            }

            private object _lock = new object();
        }

        public static class AppKey {
            public static class Assymetric {
                /// <summary>
                /// Both key paths are built from EncryptedDirectoryLocation with hashed names.
                /// Reading them creates the folder but not the key files.
                /// </summary>
                public static string PublicKeyLocation {
                    get {
                        string pkb = Path.Combine(Definitions.EncryptedDirectoryLocation, "PublicKey".GetHashCode().ToString());
                        return pkb;
                    }
                }

                public static string PrivateAndPublicKeyLocation {
                    get {
                        string prpkb = Path.Combine(Definitions.EncryptedDirectoryLocation, "PublicAndPrivateKey".GetHashCode().ToString());
                        return prpkb;
                    }
                }

                /// <summary>
                /// If either file is missing, both keys are regenerated at 1024 bits and both files
                /// are overwritten, so the public key and the full key pair stay a matching set.
                /// Failures are only logged, so the getters below then fail on the read.
                /// </summary>
                static void GeneratePubKeyAndPrivateKeyIfTheyDoNotExist() {
                    try {
                        if (!System.IO.File.Exists(PublicKeyLocation) || !System.IO.File.Exists(PrivateAndPublicKeyLocation)) {
                            string publicKey, publicAndPrivateKey;
                            AsymmetricEncryption.GenerateKeys(1024, out  publicKey, out  publicAndPrivateKey);

                            byte[] protectedPublicKey = ProtectData.ProtectString(publicKey);
                            byte[] protectedPublicAndPrivateKey = ProtectData.ProtectString(publicAndPrivateKey);

                            System.IO.File.WriteAllBytes(PublicKeyLocation, protectedPublicKey);
                            System.IO.File.WriteAllBytes(PrivateAndPublicKeyLocation, protectedPublicAndPrivateKey);
                        }
                    }
                    catch (Exception ex) {
                        Log_Message("**** ERROR GeneratePubKeyAndPrivateKeyIfTheyDoNotExist : " + ex.Message);
                    }
                }

                /// <summary>
                /// Makes sure the key files exist, reads the protected bytes and returns the
                /// unprotected text. A failed read is logged and rethrown as a new exception. The
                /// Valid/Invalid log line reflects only whether any bytes were read.
                /// </summary>
                public static string PublicKey {
                    get {
                        GeneratePubKeyAndPrivateKeyIfTheyDoNotExist();

                        byte[] encryptedContent;
                        try {
                            encryptedContent = System.IO.File.ReadAllBytes(PublicKeyLocation);
                        }
                        catch (Exception ex) {
                            Log_Message("**** ERROR PublicKey : " + ex.Message);
                            throw new Exception("Make sure public key file exist on disk");
                        }
                        if (encryptedContent.Any())
                            Log_Message("Valid Public Key !");
                        else
                            Log_Message("Invalid Public Key !");
                        return ProtectData.UnprotectString(encryptedContent);
                    }
                }

                /// <summary>
                /// Follows the same steps as PublicKey for the file holding both keys, except that
                /// a failed read is not logged before the exception is thrown.
                /// </summary>
                public static string PrivateAndPublicKey {
                    get {
                        GeneratePubKeyAndPrivateKeyIfTheyDoNotExist();

                        byte[] encryptedContent;
                        try {
                            encryptedContent = System.IO.File.ReadAllBytes(PrivateAndPublicKeyLocation);
                        }
                        catch {
                            throw new Exception("Make sure private-public key file exist on disk");
                        }
                        if (encryptedContent.Any())
                            Log_Message("Valid PrivateAndPublic Key !");
                        else
                            Log_Message("Invalid PrivateAndPublic Key !");
                        return ProtectData.UnprotectString(encryptedContent);
                    }
                }
            }

            public static class Symmetric {
                public static byte[] Key {
                    get {
                        // 32-byte application key goes here.
                        return new byte[32];
                    }
                }

                public static byte[] IV {
                    get {
                        // 16-byte application IV goes here.
                        return new byte[16];
                    }
                }
            }
        }

        /// <summary>
        /// Stores int pairs under the hashed "features" name through ProtectData. The getter
        /// returns an empty array when the file is missing or cannot be unprotected or
        /// deserialized.
        /// </summary>
        public static KeyValuePair<int, int>[] FeaturesSavedToDisk {
            get {
                String location = Path.Combine(EncryptedDirectoryLocation, "features".GetHashCode().ToString());

                Log_Message("Get Features Saved Dsk : " + location);

                if (!File.Exists(location))
                    return new KeyValuePair<int, int>[0];

                try {
                    return (KeyValuePair<int, int>[])ProtectData.Unprotect(File.ReadAllBytes(location)).Deserialize();
                }
                catch (Exception ex) {
                    Log_Message("**** ERROR Get FeaturesSavedToDisk : " + ex.Message);
                    return new KeyValuePair<int, int>[0];
                }
            }

            // Assigning null deletes the file. Any other value is serialized, protected and
            // written whole. Errors in either case are only logged.
            set {
                String location = Path.Combine(EncryptedDirectoryLocation, "features".GetHashCode().ToString());
                Log_Message("Set Features Saved Dsk : " + location);

                if (value == null) {
                    try {
                        if (File.Exists(location))
                            File.Delete(location);
                    }
                    catch (Exception ex) {
                        Log_Message("**** ERROR Set FeaturesSavedToDisk 1 : " + ex.Message);
                    }
                    return;
                }

                try {
                    if (!Directory.Exists(Path.GetDirectoryName(location)))
                        Directory.CreateDirectory(Path.GetDirectoryName(location));

                    byte[] protectedData = ProtectData.Protect(value.Serialize());
                    File.WriteAllBytes(location, protectedData);
                }
                catch (Exception ex) {
                    Log_Message("**** ERROR Set FeaturesSavedToDisk 2 : " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Products are kept in prods.txt as plain serialized bytes, without the ProtectData step,
        /// so the getter deserializes the file directly. Missing or unreadable data gives an empty
        /// array.
        /// </summary>
        public static Data.Product[] ProductsSavedToDisk {
            get {
                String location = Path.Combine(EncryptedDirectoryLocation, "prods.txt");

                Log_Message("Get Prods Saved Dsk : " + location);

                if (!File.Exists(location))
                    return new Data.Product[0];

                try {
                    return (Data.Product[])File.ReadAllBytes(location).Deserialize();
                }
                catch (Exception ex) {
                    Log_Message("**** ERROR Get ProductsSavedToDisk : " + ex.Message);
                    return new Data.Product[0];
                }
            }

            // Null deletes prods.txt. Otherwise the array is serialized and written whole, and
            // errors are only logged.
            set {
                String location = Path.Combine(EncryptedDirectoryLocation, "prods.txt");

                Log_Message("Set Prods Saved Dsk : " + location);

                if (value == null) {
                    try {
                        if (File.Exists(location))
                            File.Delete(location);
                    }
                    catch (Exception ex) {
                        Log_Message("**** ERROR Set ProductsSavedToDisk 1 : " + ex.Message);
                    }
                    return;
                }

                try {

                    if (!Directory.Exists(Path.GetDirectoryName(location)))
                        Directory.CreateDirectory(Path.GetDirectoryName(location));

                    byte[] encryptedData = value.Serialize();
                    File.WriteAllBytes(location, encryptedData);
                }
                catch (Exception ex) {
                    Log_Message("**** ERROR Set ProductsSavedToDisk 2 : " + ex.Message);
                }
            }
        }
        
        /// <summary>
        /// Gets Computer info.
        /// </summary>
        /// <returns></returns>
        public static Data.Computer GetComputerInfo() {
            // One UTC instant fills both DateComputer and DateCreated. Id and IpLan default to
            // N/A, and HasInternet defaults to true.
            DateTime date = DateTime.Now.ToUniversalTime();
            Data.Computer computerInfo = new Data.Computer {
                //Used in the case that we have no internet connection.
                Id = "N/A",

                ComputerName = System.Environment.MachineName,
                DateComputer = date,
                DateCreated = date,
                WindowsVersion = System.Environment.OSVersion.VersionString + "",
                IpLan = "N/A",
                IdIp = null,
                HasInternet = true,
                Culture = null,
                SupportEmail = null,
                SupportName = System.Environment.UserName,
                TimeZone = null
            };

            //Try To Get Time Zone..
            try {
                // An empty or throwing standard zone name falls through to the daylight name, and
                // failing that to N/A.
                computerInfo.TimeZone = TimeZone.CurrentTimeZone.StandardName;
                if (string.IsNullOrWhiteSpace(computerInfo.TimeZone))
                    throw new Exception();
            }
            catch {
                try {
                    computerInfo.TimeZone = TimeZone.CurrentTimeZone.DaylightName;
                    if (string.IsNullOrWhiteSpace(computerInfo.TimeZone))
                        throw new Exception();
                }
                catch {
                    computerInfo.TimeZone = "N/A";
                }
            }
            //Try to get Culture
            try {
                // If reading the culture throws, Culture stays null.
                computerInfo.Culture = System.Threading.Thread.CurrentThread.CurrentCulture.ToString();
            }
            catch { }

            return computerInfo;
        }

        public static DateTime? TimeFromInternetInUniversalTime = null; //The time saved from internet server..

        /// <summary>
        /// Unlike the other stored items, this date is encrypted with AES using AppKey.Symmetric's
        /// key and IV. A missing file, or any failure to read, decrypt or deserialize, yields null.
        /// </summary>
        public static DateTime? TimeLastTimeProbeRanInUniversalTime {
            get {
                byte[] encrytpedData = null;
                string fileName = System.IO.Path.Combine(Definitions.EncryptedDirectoryLocation, "date".GetHashCode().ToString());

                Log_Message("Get _ TimeRanUtime : " + fileName);

                if (System.IO.File.Exists(fileName)) {
                    try {
                        encrytpedData = System.IO.File.ReadAllBytes(fileName);
                        // A boxed DateTime? that has a value serializes as a plain DateTime, so
                        // the as DateTime? cast succeeds on what the setter wrote.
                        var date = Cryptography.Symmetric.AesEncryptor.Binary.Decrypt(encrytpedData, Definitions.AppKey.Symmetric.Key, Definitions.AppKey.Symmetric.IV).Deserialize() as DateTime?;
                        return date;

                    }
                    catch {
                        return null;
                    }
                }
                else {
                    return null;
                }
            }
            // Null deletes the file, and a value is encrypted and written. This setter does not
            // catch exceptions, so disk or encryption errors reach the caller.
            set {

                string fileName = System.IO.Path.Combine(Definitions.EncryptedDirectoryLocation, "date".GetHashCode().ToString());

                Log_Message("Set _ TimeRanUtime : " + fileName);

                if (!value.HasValue) {
                    if (System.IO.File.Exists(fileName))
                        System.IO.File.Delete(fileName);
                    return;
                }

                byte[] encryptedData = Cryptography.Symmetric.AesEncryptor.Binary.Encrypt(value.Serialize(), Definitions.AppKey.Symmetric.Key, Definitions.AppKey.Symmetric.IV);
                System.IO.File.WriteAllBytes(fileName, encryptedData);
            }
        }

        /// <summary>
        /// Print Values of an Array..
        /// </summary>
        public static string PrintValues(object[] myArr) {
            // Each element is prefixed by a tab, so {1, "a"} gives "\t1\ta". A null element makes
            // ToString throw.
            StringBuilder sb = new StringBuilder();
            foreach (Object obj in myArr) {
                sb.Append(String.Format("\t{0}", obj.ToString()));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Print Values of an Array..
        /// </summary>
        public static string PrintValues(byte[] myArr) {
            // Each byte is written in decimal with a space on both sides, so {1, 255} gives " 1
            // 255 ".
            StringBuilder sb = new StringBuilder();
            foreach (byte b in myArr) {
                Object obj = b;
                sb.Append(String.Format(" {0} ", obj.ToString()));
            }
            return sb.ToString();
        }
    }
}
