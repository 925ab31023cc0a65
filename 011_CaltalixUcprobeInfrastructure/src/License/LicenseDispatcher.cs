/*
 * Builds the application's licensed feature set at startup by turning integer feature ids into
 * flag values, one property per category. The constructor resets every category to its baseline.
 * SetLicensedObjects then takes either a fixed default id list or the result of InitLicense, which
 * checks the clock, refreshes the licenses stored on disk against a server and downloads the
 * features they grant. Each id is looked up in LicenseDefinitions.FeaturesIds and merged into its
 * category, and the dispatcher is then handed to a new LicenseObjects. Time stamps, saved features
 * and products are shared through Licensing.Shared.Definitions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Permissions;
using System.Threading.Tasks;
using System.Windows;
using Caltalix.Ucprobe.Common.Settings.Application.Proxy;
using Caltalix.Ucprobe.Infrastructure.License.View;
using Definitions = Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using Caltalix.Ucprobe.Infrastructure.Model.Internet;
using Caltalix.Ucprobe.Licensing.Shared;
using static Caltalix.Ucprobe.Licensing.Shared.Cryptography.Symmetric;
using Caltalix.Ucprobe.Licensing.Shared.Data;

namespace Caltalix.Ucprobe.Infrastructure.License
{
    using License = Caltalix.Ucprobe.Licensing.Shared.Data.License;

    public sealed class LicenseDispatcher
    {
        /// <summary>
        /// Runs every Init method, so each category starts empty and Version starts at
        /// Evaluation_Educational before any license id is merged in.
        /// </summary>
        public LicenseDispatcher()
        {
            InitProperties();
        }

        /// <summary>
        /// Created by ConfigureInternetManager and used by InitLicense and UpdateTimeFromInternet
        /// for every server call. It stays unset on the branch that uses the fixed default list,
        /// which makes no server call.
        /// </summary>
        private ProbeInternetManager InternetManager { get; set; }

        /// <summary>
        /// PricingModel and Version hold single values: the last id of each type in the feature
        /// list replaces any earlier one.
        /// </summary>
        internal LicenseDefinitions.PricingModel PricingModel { get; private set; }
        internal LicenseDefinitions.Version Version { get; private set; }
        internal LicenseDefinitions.Modes Modes { get; private set; }

        /// <summary>
        /// The category flags from here on start at None and are OR-ed with each matching feature
        /// id, so two ids of the same category both stay set.
        /// </summary>
        internal LicenseDefinitions.LEDs LEDs { get; private set; }
        internal LicenseDefinitions.LinearGauges LinearGauges { get; private set; }
        internal LicenseDefinitions.HorizontalLinearGauges HorizontalLinearGauges { get; private set; }
        internal LicenseDefinitions.SquareGauges SquareGauges { get; private set; }
        internal LicenseDefinitions.QuadrantGauges QuadrantGauges { get; private set; }
        internal LicenseDefinitions.SemicircularGauges SemicircularGauges { get; private set; }
        internal LicenseDefinitions.CircularGauges CircularGauges { get; private set; }
        internal LicenseDefinitions.HalfDonuts HalfDonuts { get; private set; }
        internal LicenseDefinitions.Cylinders Cylinders { get; private set; }
        internal LicenseDefinitions.Charts Charts { get; private set; }
        internal LicenseDefinitions.NumericIndicators NumericIndicators { get; private set; }
        internal LicenseDefinitions.OtherFeatures OtherFeatures { get; private set; }
        internal LicenseDefinitions.Bitmaps Bitmaps { get; private set; }

        /// <summary>
        /// These three are reset together by InitProductAwareness and merged like the other flag
        /// categories.
        /// </summary>
        internal LicenseDefinitions.OS_III_KA_Features OS_III_KA_FEATURES { get; private set; }
        internal LicenseDefinitions.OS_II_KA_Features OS_II_KA_FEATURES { get; private set; }
        internal LicenseDefinitions.TCP_AW_Features TCP_AW_FEATURES { get; private set; }

        internal LicenseDefinitions.Interfaces Interfaces { get; private set; }

        internal LicenseDefinitions.AdvancedFeatures AdvancedFeatures { get; private set; }
        internal LicenseDefinitions.DrawingTool DrawingTool { get; private set; }
        internal LicenseDefinitions.WritableControl WritableControl { get; private set; }

        internal LicenseDefinitions.CDFS CDFs { get; private set; }

        public void SetLicensedObjects(ProxySettings proxySettings)
        {
            // With the normal activation process, the online license path always runs, whatever
            // the custom version or debugger state.
            if (LicenseDefinitions.UseNormalActivationProcess)
            {
                ConfigureInternetManager(proxySettings);

                int[] features = InitLicense();

                if (features != null)
                {
                    SetLicensedObjects(features);
                }
            }
            else if ((int) LicenseDefinitions.CustomProbeVersion != 0 || System.Diagnostics.Debugger.IsAttached)
            {
                // Otherwise a nonzero custom version or an attached debugger selects the fixed
                // default id list, with no network access and no clock check.
                int[] features = GetDefault_ProVersion_Features();

                if (features != null)
                {
                    SetLicensedObjects(features);
                }
            }
            else
            {
                // In every other case the same online path as the first branch is taken, so the
                // internet manager must be created before InitLicense uses it.
                ConfigureInternetManager(proxySettings);

                int[] features = InitLicense();

                if (features != null)
                {
                    SetLicensedObjects(features);
                }
            }
        }


        /// <summary>
        /// Replaces any previous manager, so the proxy settings from the latest SetLicensedObjects
        /// call are the ones used.
        /// </summary>
        private void ConfigureInternetManager(ProxySettings settings)
        {
            InternetManager = new ProbeInternetManager(settings);
        }

        //---------------------
        //          Init
        //---------------------
        private void InitProperties()
        {
            // Each Init method only assigns baseline values to its own properties, so the order of
            // these calls carries no dependency.
            InitPricingModel();
            InitSplashScreen();
            InitRunModes();

            InitLEDs();
            InitLinearGauges();
            InitHorizontalLinearGauges();
            InitSquareGauges();
            InitQuadrantGauges();
            InitSemicircularGauges();
            InitCircularGauges();
            InitHalfDonuts();
            InitCylinders();
            InitCharts();
            InitNumericIndicators();
            InitOtherFeatures();
            InitBitmaps();

            InitProductAwareness();

            InitInterfaces();

            InitAdvancedFeatures();
            InitDrawingTool();
            InitWritableControls();

            InitCDFs();
        }

        private void InitPricingModel()
        {
            // None is the baseline; only a PricingModel id in the feature list changes it.
            PricingModel = LicenseDefinitions.PricingModel.None;
        }

        private void InitSplashScreen()
        {
            // The baseline edition is Evaluation_Educational rather than a None value, so a
            // feature list with no Version id leaves this edition in place.
            Version = LicenseDefinitions.Version.Evaluation_Educational;
        }

        private void InitRunModes()
        {
            Modes = LicenseDefinitions.Modes.None;
        }

        private void InitLEDs()
        {
            LEDs = LicenseDefinitions.LEDs.None;
        }

        private void InitLinearGauges()
        {
            LinearGauges = LicenseDefinitions.LinearGauges.None;
        }

        private void InitHorizontalLinearGauges()
        {
            HorizontalLinearGauges = LicenseDefinitions.HorizontalLinearGauges.None;
        }

        private void InitSquareGauges()
        {
            SquareGauges = LicenseDefinitions.SquareGauges.None;
        }

        private void InitQuadrantGauges()
        {
            QuadrantGauges = LicenseDefinitions.QuadrantGauges.None;
        }

        private void InitSemicircularGauges()
        {
            SemicircularGauges = LicenseDefinitions.SemicircularGauges.None;
        }

        private void InitCircularGauges()
        {
            CircularGauges = LicenseDefinitions.CircularGauges.None;
        }

        private void InitHalfDonuts()
        {
            HalfDonuts = LicenseDefinitions.HalfDonuts.None;
        }

        private void InitCylinders()
        {
            Cylinders = LicenseDefinitions.Cylinders.None;
        }

        private void InitCharts()
        {
            Charts = LicenseDefinitions.Charts.None;
        }

        private void InitNumericIndicators()
        {
            NumericIndicators = LicenseDefinitions.NumericIndicators.None;
        }

        private void InitOtherFeatures()
        {
            OtherFeatures = LicenseDefinitions.OtherFeatures.None;
        }

        private void InitBitmaps()
        {
            Bitmaps = LicenseDefinitions.Bitmaps.None;
        }

        private void InitProductAwareness()
        {
            OS_III_KA_FEATURES = LicenseDefinitions.OS_III_KA_Features.None;
            OS_II_KA_FEATURES = LicenseDefinitions.OS_II_KA_Features.None;
            TCP_AW_FEATURES = LicenseDefinitions.TCP_AW_Features.None;
        }

        private void InitInterfaces()
        {
            Interfaces = LicenseDefinitions.Interfaces.None;
        }

        private void InitAdvancedFeatures()
        {
            AdvancedFeatures = LicenseDefinitions.AdvancedFeatures.None;
        }

        private void InitDrawingTool()
        {
            DrawingTool = LicenseDefinitions.DrawingTool.None;
        }

        private void InitWritableControls()
        {
            WritableControl = LicenseDefinitions.WritableControl.None;
        }

        private void InitCDFs()
        {
            CDFs = LicenseDefinitions.CDFS.None;
        }
        

        /// <summary>
        /// Disables the main window at once so nothing can be used while the message is pending,
        /// and shows the message from a background task so the UI thread is not held.
        /// </summary>
        private void StopProbeBecuaseThereIsAProblemWithTime(Window mainWindow)
        {
            mainWindow.IsEnabled = false;

            Task.Factory.StartNew(() =>
                {
                    ShowErrorMessage_ProblemWithTime(mainWindow);
                });
        }

        private static void ShowErrorMessage_ProblemWithTime(Window mainWindow)
        {
            // The two-second pause runs on the background thread, so it does not block the UI
            // thread. Dispatcher.Invoke then moves the dialog onto the window's UI thread, where
            // WPF requires windows to be created and shown.
            System.Threading.Thread.Sleep(2000);

            mainWindow.Dispatcher.Invoke(new Action(ShowProblemWithTimeMessage));
        }

        private static void ShowProblemWithTimeMessage()
        {
            // ShowDialog blocks until the user closes the IncorrectTime window, and only then is
            // the application shut down. The owner is Definitions.MainWindow.
            new IncorrectTime
                {
                    Owner = Definitions.MainWindow,
                    ShowInTaskbar = false,
                    WindowStartupLocation = WindowStartupLocation.CenterOwner
                }.ShowDialog();

            Application.Current.Shutdown();
        }

        [EnvironmentPermission(SecurityAction.Demand)]
        private int[] InitLicense()
        {
            // Must run before the comparison below: it sets the stored last-run time to the server
            // time or, when offline, raises it to the local clock if that is later.
            UpdateTimeFromInternet();

            DateTime currentTimeUtc = DateTime.Now.ToUniversalTime();

            // Treats the clock as set back when local UTC is more than five hours earlier than the
            // stored last-run time. Example: stored 12:00, local 06:00 gives 11:00 < 12:00, so
            // this branch runs; local 08:00 gives 13:00 and passes. After a successful server
            // fetch the stored value is server time, so this compares the local clock with the
            // server clock.
            if (currentTimeUtc.AddHours(5) < Licensing.Shared.Definitions.TimeLastTimeProbeRanInUniversalTime)
            {
                // The main window may not exist yet, so the stop is deferred: once the window is
                // defined, its Loaded event disables it and shows the time message, which ends
                // with shutdown.
                Definitions.OnMainWindowDefined += window =>
                    {
                        window.Loaded += (a, b) => StopProbeBecuaseThereIsAProblemWithTime(window);
                    };

                // Meanwhile startup continues with the educational default features, and the
                // stored licenses are not read at all.
                return GetDefault_EduVersion_Features();
            }


            IList<License> licensesOnDisk;

            try
            {
                // Any failure reading stored licenses is treated like having none, which leads to
                // the educational defaults further down.
                licensesOnDisk = Licensing.Shared.Definitions.AppLicenses.GetLicenses().ToList();
            }
            catch
            {
                licensesOnDisk = new List<License>();
            }
            
            if (licensesOnDisk.Count > 0)
            {
                // Everything inside this try is the online refresh. Any exception from it,
                // including a server id with no stored match, lands in the catch below, which
                // falls back to the stored data.
                try
                {
                    // Update licenses from the web-server

                    byte[] licensesEncrypted;

                    // Encrypt License IDs
                    try
                    {
                        // Only the ids of the stored licenses are sent, serialized and
                        // AES-encrypted with the application's symmetric key and IV.
                        licensesEncrypted = AesEncryptor.Binary.Encrypt(licensesOnDisk.Select(x => x.Id).ToArray().Serialize(), Licensing.Shared.Definitions.AppKey.Symmetric.Key, Licensing.Shared.Definitions.AppKey.Symmetric.IV);
                    }
                    catch (System.Exception ex)
                    {
                        throw ex;
                    }

                    // Download License Data from server
                    byte[] licensesDownloadedFromServerCompressedAndEncrypted;

                    try
                    {
                        licensesDownloadedFromServerCompressedAndEncrypted = InternetManager.UploadData(Licensing.Shared.Definitions.Urls.UpdateLicenses, licensesEncrypted);
                    }
                    catch (System.Exception ex)
                    {
                        throw ex;
                    }

                    // Update licenses on disk
                    try
                    {
                        // The reply is decrypted and its bytes reversed before deserializing.
                        // UpdateTimeFromInternet does the opposite and reverses the downloaded
                        // bytes before decryption. A reply that is not a License array becomes
                        // null here and changes nothing.
                        License[] licensesDownloadedFromServer = (Licensing.Shared.ExtensionMethods.Deserialize(AesEncryptor.Binary.Decrypt(licensesDownloadedFromServerCompressedAndEncrypted, Licensing.Shared.Definitions.AppKey.Symmetric.Key, Licensing.Shared.Definitions.AppKey.Symmetric.IV).Reverse().ToArray())) as License[];

                        if (licensesDownloadedFromServer != null)
                        {
                            foreach (License newLic in licensesDownloadedFromServer)
                            {
                                // First throws if the server returns an id that is not stored,
                                // which sends control to the offline fallback.
                                License license = licensesOnDisk.First(x => x.Id == newLic.Id);

                                // Licenses are compared by their serialized bytes, so any changed
                                // field makes the server copy replace the stored one. The copy is
                                // replaced both in storage, by remove then add, and in the
                                // in-memory list used below.
                                if (Convert.ToBase64String((newLic).Serialize()) != Convert.ToBase64String((license).Serialize()))
                                {
                                    Licensing.Shared.Definitions.AppLicenses.RemoveLicense(license.Id);
                                    Licensing.Shared.Definitions.AppLicenses.AddLicense(newLic);

                                    licensesOnDisk.Remove(license);
                                    licensesOnDisk.Add(newLic);
                                }
                            }
                        }
                    }
                    catch (System.Exception ex)
                    {
                        throw ex;
                    }

                    // Only active, unexpired licenses, as the server-updated list now reports
                    // them, ask for features. Distinct drops repeated ids.
                    int[] ids = licensesOnDisk.Where(x => !x.IsExpired && x.IsActive).Select(x => x.Id).Distinct().ToArray();

                    if (ids.Length > 0)
                    {
                        // Encrypt licence ids (again)
                        byte[] licenseIdsEncrypted;

                        try
                        {
                            licenseIdsEncrypted = AesEncryptor.Binary.Encrypt(ids.Serialize(), Licensing.Shared.Definitions.AppKey.Symmetric.Key, Licensing.Shared.Definitions.AppKey.Symmetric.IV);

                            // An empty or null encryption result is turned into an exception, so
                            // it reaches the offline fallback rather than going on with nothing to
                            // send.
                            if (licenseIdsEncrypted == null || licenseIdsEncrypted.Length == 0)
                            {
                                throw new System.Exception("unable to encrypt license ids!");
                            }
                        }
                        catch (System.Exception ex)
                        {
                            throw ex;
                        }

                        // Download Features From Server
                        byte[] featuresEncrypted;

                        try
                        {
                            featuresEncrypted = InternetManager.UploadData(Licensing.Shared.Definitions.Urls.DownloadFeatures, licenseIdsEncrypted);

                            // An empty download also goes to the fallback, which keeps the
                            // previously saved features of still-valid licenses instead of
                            // clearing them.
                            if (featuresEncrypted == null || featuresEncrypted.Length == 0)
                            {
                                throw new System.Exception("Could not download features!");
                            }
                        }
                        catch (System.Exception ex)
                        {
                            throw ex;
                        }

                        // Update Features On Disk
                        byte[] featuresDecrypted;

                        try
                        {
                            featuresDecrypted = AesEncryptor.Binary.Decrypt(featuresEncrypted, Licensing.Shared.Definitions.AppKey.Symmetric.Key,
                                                                          Licensing.Shared.Definitions.AppKey.Symmetric.IV);
                        }
                        catch (System.Exception ex)
                        {
                            throw ex;
                        }

                        // Saved as pairs whose key is a license id and whose value is a feature
                        // id: the fallback filters by key and the final step reads the values. As
                        // with the licenses, the bytes are reversed after decryption.
                        Licensing.Shared.Definitions.FeaturesSavedToDisk = (KeyValuePair<int, int>[]) Licensing.Shared.ExtensionMethods.Deserialize(featuresDecrypted.Reverse().ToArray());
                    }
                    else
                    {
                        try
                        {
                            // No valid license means no saved features, so the result falls back
                            // to the educational defaults.
                            Licensing.Shared.Definitions.FeaturesSavedToDisk = null;
                        }
                        catch (System.Exception ex)
                        {
                            throw ex;
                        }
                    }
                }
                catch
                {
                    // Failed to update licences from the server
                    // Find out what features should be provided

                    foreach (License lic in licensesOnDisk)
                    {
                        // Offline, expiry is recomputed from the local clock read above. A license
                        // is written back to storage only when its expired state actually changed.
                        bool isExpired = lic.IsExpired;
                        lic.IsExpired = currentTimeUtc > lic.ExpirationDate;

                        if (isExpired != lic.IsExpired)
                        {
                            Licensing.Shared.Definitions.AppLicenses.RemoveLicense(lic.Id);
                            Licensing.Shared.Definitions.AppLicenses.AddLicense(lic);
                        }
                    }

                    // Valid means active and not expired after that recomputation.
                    List<int> validLicenses = licensesOnDisk.Where(x => !x.IsExpired && x.IsActive).Select(x => x.Id).ToList();

                    if (validLicenses.Count > 0)
                    {
                        if (Licensing.Shared.Definitions.FeaturesSavedToDisk != null)
                        {
                            // Saved feature pairs are kept only for licenses still valid, so a
                            // license that expired offline loses its features. Example: pairs
                            // (7,100) and (9,200) with only license 7 valid leave just (7,100).
                            Licensing.Shared.Definitions.FeaturesSavedToDisk = Licensing.Shared.Definitions.FeaturesSavedToDisk.Where(x => validLicenses.Contains(x.Key))
                                .ToArray();

                        }
                    }
                    else
                    {
                        // With no valid license left, all saved features are cleared.
                        Licensing.Shared.Definitions.FeaturesSavedToDisk = null;
                    }
                }
            }
            
            int[] arrayOfFeaturesFromServer;
            // The extra list stays empty unless no licenses are stored. In that case the
            // educational defaults are merged with any features saved by an earlier run.
            arrayOfFeaturesFromServer = new int[0];

            if (licensesOnDisk.Count == 0)
            {
                arrayOfFeaturesFromServer = GetDefault_EduVersion_Features();
            }

            try
            {
                // The server sends the product list as base64 text. A failed download or decode is
                // ignored and leaves the earlier value, while a payload that is not a Product
                // array stores null through the as cast.
                Licensing.Shared.Definitions.ProductsSavedToDisk =
                    Convert.FromBase64String(InternetManager.DownloadString(Licensing.Shared.Definitions.Urls.GetProducts)).Deserialize() as Product[];
            }
            catch { }

            if (Licensing.Shared.Definitions.FeaturesSavedToDisk != null)
            {
                // Union merges the saved feature ids with the extra list and drops duplicates.
                // Example: saved values 100, 100 and 200 with no extra ids give 100 and 200.
                int[] features =
                    Licensing.Shared.Definitions.FeaturesSavedToDisk
                    .Select(x => x.Value)
                    .Union(arrayOfFeaturesFromServer)
                    .ToArray();

                // An empty result, for example when saved features exist but hold no pairs, is
                // replaced by the educational defaults, so callers never get an empty list from
                // here.
                if (features.Any() == false)
                {
                    features = GetDefault_EduVersion_Features();
                }

                return features;
            }
            
            // No saved features at all also gives the educational defaults.
            return GetDefault_EduVersion_Features();
        }

        

        /// <summary>
        /// Extends the educational list for the branch that skips the license check.
        /// </summary>
        private int[] GetDefault_ProVersion_Features()
        {
            var definitionsIds = new List<int>();

            // OBJECTS BELONGING TO EDU VERSIONS
            definitionsIds.AddRange(GetDefault_EduVersion_Features());
            
            // Replaces 2000000 in place with 2000002, so the returned list carries the latter
            // instead of both. IndexOf relies on 2000000 being in the educational list; without it
            // the index would be -1 and the assignment would throw.
            definitionsIds[definitionsIds.IndexOf(2000000)] = 2000002;

            definitionsIds.Add(5000000);
            definitionsIds.Add(5000001);
            definitionsIds.Add(5000002);

            definitionsIds.Add(5001000);
            definitionsIds.Add(5001001);
            definitionsIds.Add(5001003);

            definitionsIds.Add(5002000);
            definitionsIds.Add(5002001);

            definitionsIds.Add(5003000);
            definitionsIds.Add(5003001);
            definitionsIds.Add(5003002);

            definitionsIds.Add(5004000);
            definitionsIds.Add(5004001);

            definitionsIds.Add(5004100);
            definitionsIds.Add(5004101);

            definitionsIds.Add(5004200);
            definitionsIds.Add(5004201);

            definitionsIds.Add(5004300);

            definitionsIds.Add(5004600);
            definitionsIds.Add(5004601);

            definitionsIds.Add(6000000);

            definitionsIds.Add(5004203);
            definitionsIds.Add(5004204);
            definitionsIds.Add(5004301);
            definitionsIds.Add(5004503);
            definitionsIds.Add(5004504);

            definitionsIds.Add(9000001);
            definitionsIds.Add(9000002);
            definitionsIds.Add(9000003);
            definitionsIds.Add(9000005);

            definitionsIds.Add(10000108);
            definitionsIds.Add(10000002);
            definitionsIds.Add(10000003);
            definitionsIds.Add(10000004);
            definitionsIds.Add(10000005);
            definitionsIds.Add(10000006);
            definitionsIds.Add(10000007);
            definitionsIds.Add(10000105);
            definitionsIds.Add(10000106);
            definitionsIds.Add(10000110);
            definitionsIds.Add(10000111);
            definitionsIds.Add(10000112);

            definitionsIds.Add(12000010);
            definitionsIds.Add(12000012);
            definitionsIds.Add(12000013);

            definitionsIds.Add(10000008);

            definitionsIds.Add(11000000);
            definitionsIds.Add(11000001);

            definitionsIds.Add(30000000);
            definitionsIds.Add(30000001);
            definitionsIds.Add(30000002);

            definitionsIds.Add(8000009);
            definitionsIds.Add(8000010);
            definitionsIds.Add(8000011);
            definitionsIds.Add(8000012);
            definitionsIds.Add(8000013);

            return definitionsIds.ToArray();
        }

        private int[] GetDefault_EduVersion_Features()
        {
            // Builds a new array on each call, so callers such as GetDefault_ProVersion_Features
            // may change their copy freely. It is the fallback whenever no license-based features
            // are available.
            return new List<int>
                       {
                           2000000,
                           3000000,
                           3000001,

                           5001002,
                           5002002,
                           5004002,
                           5004102,
                           5004202,
                           5004302,
                           5004400,
                           5004401,
                           5004602,

                           10000000,
                           10000001,
                           10000104,
                           10000107,
                           10000109,

                           12000000,
                           12000001,
                           12000002,
                           12000003,
                           12000004,
                           12000005,
                           12000006,
                           12000007,
                           12000011,

                           5004500,
                           5004501,
                           5004502,

                           8000000,
                           80000001,
                           8000002,
                           8000003,
                           8000004,
                           8000005,
                           8000006,
                           8000007,
                           8000008,
                           8000014,
                           8001000,
                           8002000,
                           8003000,
                           8004000,
                           8005000,

                           9000000,
                           9000004,

                           8006000,
                           8006001,
                           8006002,
                           8006003,
                           8006004,
                           8006005,
                           8006006,
                           8006007,
                           8006008,

                           20000000,
                           20000001,
                           20000002,
                           20000003,
                           20000004,
                           20000005,
                           20000006,
                           20000007,
                       }.ToArray();
        }

        private void UpdateTimeFromInternet()
        {
            // The downloaded bytes are reversed, decrypted with the application key and
            // deserialized as a DateTime. On success both the internet time and the last-run time
            // are set to it, even when it is earlier than the stored last-run time.
            try
            {
                var timeFromInternetInUniversalTime =
                    (DateTime) AesEncryptor.Binary.Decrypt(InternetManager.DownloadData(Licensing.Shared.Definitions.Urls.GetTimeEncryptedUrl).Reverse().ToArray(), Licensing.Shared.Definitions.AppKey.Symmetric.Key, Licensing.Shared.Definitions.AppKey.Symmetric.IV).Deserialize();
                
                Licensing.Shared.Definitions.TimeFromInternetInUniversalTime = timeFromInternetInUniversalTime;
                Licensing.Shared.Definitions.TimeLastTimeProbeRanInUniversalTime = timeFromInternetInUniversalTime;
            }
            catch
            {
                // Offline, the stored last-run time only moves forward: with stored 12:00 and
                // local 10:00 it stays 12:00, so a clock set back cannot lower it, and the
                // five-hour check in InitLicense can still see the gap.
                var timeUtc = DateTime.Now.ToUniversalTime();

                if (timeUtc > Licensing.Shared.Definitions.TimeLastTimeProbeRanInUniversalTime)
                {
                    Licensing.Shared.Definitions.TimeLastTimeProbeRanInUniversalTime = timeUtc;
                }
            }
        }
        
        private void SetLicensedObjects(int[] arrayOfFeatures)
        {
            // Ids missing from FeaturesIds and entries mapped to null are skipped, so unknown ids
            // from the server are ignored. Duplicate ids do no harm, because merging sets the same
            // bits again.
            Dictionary<int, Enum> enums = LicenseDefinitions.FeaturesIds;
            
            foreach (int id in arrayOfFeatures)
            {
                if (enums.ContainsKey(id))
                {
                    Enum license = enums[id];

                    if (license != null)
                    {
                        AddFeatureToCurrentFeaturesSet(license);
                    }
                }
            }
            
            // LicenseObjects receives this instance only after every id has been merged.
            LicenseDefinitions.LicenseObjects = new LicenseObjects(this);
        }

        private void AddFeatureToCurrentFeaturesSet(Enum temp)
        {
            // Tests the enum's runtime type against each category in turn and stops at the first
            // match; an enum of any other type is ignored.
            if (temp is LicenseDefinitions.PricingModel)
            {
                this.PricingModel = (LicenseDefinitions.PricingModel) temp;

                return;
            }

            if (temp is LicenseDefinitions.Version)
            {
                // Like PricingModel, Version is assigned rather than combined, so a later Version
                // id overwrites an earlier one.
                this.Version = (LicenseDefinitions.Version) temp;

                return;
            }

            if (temp is LicenseDefinitions.Modes)
            {
                this.Modes &= (LicenseDefinitions.Modes) ~0;
                // OR adds this flag to those already set: if two mode ids map to values 1 and 2,
                // Modes ends at 3.
                this.Modes |= (LicenseDefinitions.Modes) temp;

                return;
            }

            if (temp is LicenseDefinitions.LEDs)
            {
                this.LEDs &= (LicenseDefinitions.LEDs) ~0;
                // The same accumulation applies to every flag category below, each starting from
                // the None set by its Init method.
                this.LEDs |= (LicenseDefinitions.LEDs) temp;

                return;
            }

            if (temp is LicenseDefinitions.LinearGauges)
            {
                this.LinearGauges &= (LicenseDefinitions.LinearGauges)~0;
                this.LinearGauges |= (LicenseDefinitions.LinearGauges)temp;

                return;
            }

            if (temp is LicenseDefinitions.HorizontalLinearGauges)
            {
                this.HorizontalLinearGauges &= (LicenseDefinitions.HorizontalLinearGauges)~0;
                this.HorizontalLinearGauges |= (LicenseDefinitions.HorizontalLinearGauges)temp;

                return;
            }

            if (temp is LicenseDefinitions.SquareGauges)
            {
                this.SquareGauges &= (LicenseDefinitions.SquareGauges)~0;
                this.SquareGauges |= (LicenseDefinitions.SquareGauges)temp;

                return;
            }

            if (temp is LicenseDefinitions.QuadrantGauges)
            {
                this.QuadrantGauges &= (LicenseDefinitions.QuadrantGauges)~0;
                this.QuadrantGauges |= (LicenseDefinitions.QuadrantGauges)temp;

                return;
            }

            if (temp is LicenseDefinitions.SemicircularGauges)
            {
                this.SemicircularGauges &= (LicenseDefinitions.SemicircularGauges)~0;
                this.SemicircularGauges |= (LicenseDefinitions.SemicircularGauges)temp;

                return;
            }

            if (temp is LicenseDefinitions.CircularGauges)
            {
                this.CircularGauges &= (LicenseDefinitions.CircularGauges)~0;
                this.CircularGauges |= (LicenseDefinitions.CircularGauges)temp;

                return;
            }

            if (temp is LicenseDefinitions.HalfDonuts)
            {
                this.HalfDonuts &= (LicenseDefinitions.HalfDonuts)~0;
                this.HalfDonuts |= (LicenseDefinitions.HalfDonuts)temp;

                return;
            }

            if (temp is LicenseDefinitions.Cylinders)
            {
                this.Cylinders &= (LicenseDefinitions.Cylinders)~0;
                this.Cylinders |= (LicenseDefinitions.Cylinders)temp;

                return;
            }

            if (temp is LicenseDefinitions.Charts)
            {
                this.Charts &= (LicenseDefinitions.Charts)~0;
                this.Charts |= (LicenseDefinitions.Charts)temp;

                return;
            }

            if (temp is LicenseDefinitions.NumericIndicators)
            {
                this.NumericIndicators &= (LicenseDefinitions.NumericIndicators)~0;
                this.NumericIndicators |= (LicenseDefinitions.NumericIndicators)temp;

                return;
            }

            if (temp is LicenseDefinitions.OtherFeatures)
            {
                this.OtherFeatures &= (LicenseDefinitions.OtherFeatures)~0;
                this.OtherFeatures |= (LicenseDefinitions.OtherFeatures)temp;

                return;
            }

            if (temp is LicenseDefinitions.Bitmaps)
            {
                this.Bitmaps &= (LicenseDefinitions.Bitmaps)~0;
                this.Bitmaps |= (LicenseDefinitions.Bitmaps)temp;

                return;
            }

            if (temp is LicenseDefinitions.OS_III_KA_Features)
            {
                this.OS_III_KA_FEATURES &= (LicenseDefinitions.OS_III_KA_Features) ~0;
                // The product-awareness categories accumulate in the same way, independently of
                // one another.
                this.OS_III_KA_FEATURES |= (LicenseDefinitions.OS_III_KA_Features) temp;

                return;
            }

            if (temp is LicenseDefinitions.OS_II_KA_Features)
            {
                this.OS_II_KA_FEATURES &= (LicenseDefinitions.OS_II_KA_Features)~0;
                this.OS_II_KA_FEATURES |= (LicenseDefinitions.OS_II_KA_Features)temp;

                return;
            }

            if (temp is LicenseDefinitions.TCP_AW_Features)
            {
                this.TCP_AW_FEATURES &= (LicenseDefinitions.TCP_AW_Features) ~0;
                this.TCP_AW_FEATURES |= (LicenseDefinitions.TCP_AW_Features) temp;

                return;
            }

            if (temp is LicenseDefinitions.Interfaces)
            {
                this.Interfaces &= (LicenseDefinitions.Interfaces)~0;
                this.Interfaces |= (LicenseDefinitions.Interfaces)temp;

                return;
            }

            if (temp is LicenseDefinitions.AdvancedFeatures)
            {
                this.AdvancedFeatures &= (LicenseDefinitions.AdvancedFeatures) ~0;
                this.AdvancedFeatures |= (LicenseDefinitions.AdvancedFeatures) temp;

                return;
            }
            
            if (temp is LicenseDefinitions.DrawingTool)
            {
                this.DrawingTool &= (LicenseDefinitions.DrawingTool) ~0;
                this.DrawingTool |= (LicenseDefinitions.DrawingTool) temp;

                return;
            }

            if (temp is LicenseDefinitions.WritableControl)
            {
                this.WritableControl &= (LicenseDefinitions.WritableControl) ~0;
                this.WritableControl |= (LicenseDefinitions.WritableControl) temp;

                return;
            }

            if (temp is LicenseDefinitions.CDFS)
            {
                this.CDFs &= (LicenseDefinitions.CDFS) ~0;
                // CDFs is the last category tested; an enum matching none of them leaves every
                // property unchanged.
                this.CDFs |= (LicenseDefinitions.CDFS) temp;

                return;
            }
        }
    }
}
