/*
 * Lets the user view installed licenses, activate a new key online and deactivate an installed
 * one, with every prompt and alert shown as a modal dialog owned by the main window. Activation
 * starts with format and duplicate checks on the key, then shows a confirmation dialog that
 * carries the key in its Tag. Its Closed handler calls ActivateLicenseRequest, which sends an
 * AES-encrypted request, decodes a three-item reply, recovers the reply's symmetric key and IV
 * with the client's asymmetric private key, and stores the license, the product list and feature
 * pairs. Deactivation follows the same confirm-then-act pattern, carrying the selected
 * DisplayLicense in Tag. Both paths update InstalledLicenses and the stored license state
 * directly, then offer a restart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using Caltalix.Ucprobe.Common;
using Caltalix.Ucprobe.Common.Settings.Application.Proxy;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.License.Models;
using Caltalix.Ucprobe.Licensing.Shared;
using Caltalix.Ucprobe.Licensing.Shared.Data;
using static Caltalix.Ucprobe.Licensing.Shared.Definitions;

using Caltalix.Ucprobe.Infrastructure.Model.Internet;

using AlertWindow = Caltalix.Ucprobe.Common.AlertWindow;

namespace Caltalix.Ucprobe.Infrastructure.License.View
{
    /// <summary>
    /// Interaction logic for LicenseManagerWindow.xaml
    /// </summary>
    public partial class LicenseManagerWindow
    {
        //----------------------
        // PRIVATE | CONSTANTS
        //----------------------

        #region MSGS

        // <summary>
        // Default Value From Uploaded Data HttpMethod 
        // </summary>
        // <remarks>Default Value To Send Data To A Server</remarks>
        private const string HTTP_DEFAULT_METHOD = "POST";

        // <summary>
        // Message Displayed When The Format Of The License Entered By The User Is Invalid
        // </summary>
        private const string INVALID_KEY_FORMAT_MSG = "Please enter a valid key. To ensure you enter the key correctly, copy and paste it from the email message you received after your purchase. ";

        // <summary>
        // Message Displayed When The License Entered By The User Is Already Installed
        // </summary>
        private const string LICENSE_ALREADY_INSTALLED = "You already have this license activated on this computer.";

        // <summary>
        // Message Displayed When The Response From The Server Is Empty
        // </summary>
        private const string INVALID_RESPONSE_FROMSERVER_MSG = "There was an error processing the request. Please contact Caltalix at sales@vendor.example. (Error Code: INVALID_RESPONSE_FROMSERVER_MSG)";

        // <summary>
        // Message Displayed When The Data From The Server Is Invalid
        // </summary>
        private const string INVALID_DATA_FROM_SERVER_MSG = "There was an error processing the request. Please contact Caltalix at sales@vendor.example. (Error Code: INVALID_DATA_FROM_SERVER_MSG)";

        // <summary>
        // Message Displayed When The Product To Be Activated Is A Product With Limited Time
        // </summary>
        private const string TIME_LIMITED_LICENSE_MESSAGE_CONFIRMATION_MSG = "If you are activating a time-limited license, the time period will begin now. Do you want to proceed?";

        // <summary>
        // Message Displayed When The Format Of The Response From The Server Is Invalid
        // </summary>
        private const string INVALID_FORMAT_RESPONSE_MSG = "There was an error processing the request. Please contact Caltalix at sales@vendor.example. (Error Code: INVALID_FORMAT_RESPONSE_MSG)";

        // <summary>
        // Message Displayed When The License Was Successful Activated
        // </summary>
        private const string SUCCESS_RESTART_MSG_ACTIVATION = "Your product license has been activated \nIt is necessary to restart the application for changes to take effect. Do you want to restart now ?";

        // <summary>
        // Message Displayed When The License Was Successful Deactivated
        // </summary>
        private const string SUCCESS_RESTART_MSG_DEACTIVATION = "Your product license has been deactivated \nIt is necessary to restart the application for changes to take effect. Do you want to restart now ?";

        // <summary>
        // Message Displayed When The Server Send An Invalid Deactivation Response
        // </summary>
        private const string DEACTIVATE_ERROR_MSG = "There was an error processing the request. Please contact Caltalix at sales@vendor.example. (Error Code: DEACTIVATE_ERROR_MSG)";

        // <summary>
        // Show Dialog To Confirm Deletion Of The License
        // </summary>
        private const string DELETED_CONFIRM_MSG = "This will delete and deactive your license. Are you sure?";

        //--------------------
        // PRIVATE | FIELDS 
        //--------------------

        private const bool Enable_Log = true;

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public LicenseManagerWindow(ProxySettings proxySettings)
        {
            InitializeComponent();
            // Making the window its own DataContext lets the XAML bind straight to public
            // properties such as InstalledLicenses.
            DataContext = this;
            // The collection must exist before Window_Loaded and the activation path add to it, so
            // it is created empty here.
            InstalledLicenses = new System.Collections.ObjectModel.ObservableCollection<DisplayLicense>();

            Init_Logging();
            // Every upload, download and connection-error call below goes through InternetManager,
            // so it is built from the proxy settings before any button can be used.
            ConfigureInternetManager(proxySettings);

            //Handlers
            btnClose.Click += BtnCloseOnClick;
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~LicenseManagerWindow()
        {
            // A finalizer runs when the garbage collector reclaims the window, not when the window
            // is closed.
            Close_Logging();
        }

        /// <summary>
        /// Assigned once in the constructor through ConfigureInternetManager.
        /// </summary>
        private ProbeInternetManager InternetManager { get; set; }

        //----------------------
        // PUBLIC | PROPERTIES
        //----------------------

        public System.Collections.ObjectModel.ObservableCollection<DisplayLicense> InstalledLicenses { get; set; }

        //----------------------
        // PRIVATE | EVENTS
        //----------------------

        private void BtnCloseOnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            Close();
        }

        /// <summary>
        /// Stored licenses are read only here. Later changes are mirrored by hand:
        /// ActivateLicenseRequest adds to InstalledLicenses and PerformDeactivateLicense removes
        /// from it.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            //--- SET INSTALLED LICENSES ---//
            foreach (DisplayLicense licenseToInstall in AppLicenses.GetLicenses().Select(x=>new DisplayLicense(x)))
                InstalledLicenses.Add(licenseToInstall);

        }

        private void OnHyperLinkClick(object sender, RoutedEventArgs e)
        {
            // The sender must be a TextBlock whose DataContext is the row's DisplayLicense; any
            // other sender type throws InvalidCastException.
            var licenseToDelete = (DisplayLicense)((System.Windows.Controls.TextBlock)(sender)).DataContext;
            DeleteLicense(licenseToDelete);
        }

        #region SUBMIT KEYS TO ACTIVATE

        private void btnActivateKeyOnline_Click(object sender, RoutedEventArgs e)
        {
            // do basic validation and verify the license has a valid format
            string key = pswKeyOnline.Text.Trim();
            // Trim drops whitespace pasted around the key. The check shows its own alert on
            // failure, so this handler only has to stop.
            if (!CheckForLicenseValidFormat(key)) return;

            // retrieve installed licenses
            Licensing.Shared.Data.License[] installedLicenses = AppLicenses.GetLicenses();

            // verify the license hasn't been activated before
            if (CheckIfTheLicenseIsAlreadyInstalled(installedLicenses, key))
                return;

            // retrieve data and prepare it for sending
            ConfirmWindow confirmWindow = new ConfirmWindow();
            confirmWindow.Owner = Model.Definitions.MainWindow;
            confirmWindow.Message = TIME_LIMITED_LICENSE_MESSAGE_CONFIRMATION_MSG;
            confirmWindow.Closed += confirmWindow_Closed;
            // The Closed handler receives only the sender window, so the key travels to
            // confirmWindow_Closed through Tag.
            confirmWindow.Tag = key;
            confirmWindow.ShowDialog();
        }

        void confirmWindow_Closed(object sender, EventArgs e)
        {
            var confirmWindow = sender as ConfirmWindow;
            if (confirmWindow != null)
            {
                var key = confirmWindow.Tag as string;

                var result = confirmWindow.Result;

                // Anything other than an explicit Yes, including closing the dialog some other
                // way, cancels activation.
                if (result != ConfirmWindow.WindowResult.Yes) return;

                ActivateLicenseRequest(key);

            }
        }

        [System.Security.Permissions.EnvironmentPermission(System.Security.Permissions.SecurityAction.Demand)]
        private void ActivateLicenseRequest(string key)
        {
            // The outer try sends exceptions not caught inside, such as network failures, bad
            // Base64 or a failed product download, to Handle_ProcessException.
            try
            {
                Clear_Log_File();
                Init_Log_File();
                Log_Message("-- ACTIVATE REQUEST --");

                // The computer info is captured once and used twice: it goes out in the request,
                // and after success its DateComputer is stored as the last-run time.
                Computer computerInfo = GetComputerInfo();

                // prepare data to be sent by http with symmetric encryption
                var activateRequest = new Licensing.Shared.Models.ActivateLicenseRequest();
                activateRequest.Key = key;
                // The reply's first two items are decrypted below with the matching private key
                // from AppKey, so the reply can only be read if this public key is sent.
                activateRequest.ClientPublicKey = AppKey.Assymetric.PublicKey;
                activateRequest.ComputerInfo = computerInfo;

                Log_Message(" BEGIN SERIALIZE LIC ");

                byte[] b_RequestLic = activateRequest.Serialize();

                Log_Message(" END SERIALIZE LIC ");

                // The serialized request is encrypted with the application's fixed symmetric key
                // and IV from AppKey; PerformDeactivateLicense uses the same pair.
                var encryptedKeyData = Licensing.Shared.Cryptography.Symmetric.AesEncryptor.Binary.Encrypt(
                    //Symmetric Encryption
                    b_RequestLic,
                    AppKey.Symmetric.Key,
                    AppKey.Symmetric.IV

                    );

                Log_Message(" BEGIN UPLOAD DATA ");


                // Returns the raw response body as bytes; the method string is the same value as
                // HTTP_DEFAULT_METHOD.
                var respone = InternetManager.UploadData(Urls.ActivateLicenseUrl2, "POST", encryptedKeyData);

                Log_Message(" END UPLOAD DATA ");

                Log_Message(" BEGIN RESPONSE DATA ");

                // The body is read as UTF-8 text that is expected to hold a Base64 string, which
                // is decoded further down.
                string serverResponsefromServer = System.Text.Encoding.UTF8.GetString(respone);

                Log_Message(" END RESPONSE DATA ");

                // verify the SERVER is not sending something invalid
                Log_Message(" BEGIN CHECK VALID RESPONSE ");

                // Only an empty body is rejected here, with its own alert. Non-empty text that is
                // not Base64 fails later at FromBase64String and lands in the outer catch.
                var isValidResponseFromServer = CheckForValidResponseFromServer(serverResponsefromServer);

                Log_Message(" END CHECK VALID RESPONSE + response : " + serverResponsefromServer);

                Log_Message(" VALID RESPONSE : " + isValidResponseFromServer.ToString());
                if (!isValidResponseFromServer) return;

                // server return data is a serialized byte[]                 
                // object[]{ 
                //      encrypted symmetric key             //<byte[]>
                //      encrypted symmetric IV              //<byte[]>
                //      ActivateLicenseResponse2            //<byte[]>
                // }
                var base64String = System.Convert.FromBase64String(serverResponsefromServer);
                // The decoded bytes are deserialized into the three-item array described above.
                // CheckForValidDataFromServer then checks only that exactly three items are
                // present.
                var serverResponseDeserialized = base64String.Deserialize() as Object[];

                Log_Message(" RETURN DATA : " + PrintValues(serverResponseDeserialized));

                bool isValiData = CheckForValidDataFromServer(serverResponseDeserialized);

                Log_Message(" VALID DATA FROM SERVER : " + isValiData);

                // check if server return data is valid
                if (!isValiData)
                    return;

                // Decrypt data(deserialize Object[] bytes)

                Licensing.Shared.Models.ActivateLicenseResponse2 deserializedObject;
                bool isErrorMessageFromServer;

                // Any failure in this block goes to HandleInvalidFormatResponse instead of the
                // generic exception alert. That covers item 0 or 1 failing to decrypt, item 2 not
                // being byte[], or the result not being an ActivateLicenseResponse2 (null then
                // throws at ToString below).
                try
                {
                    // decrypt shared symmetric key to decrypt all others encrypted data 
                    Log_Message(" BEGIN DECRYPT symKey ");

                    // Order matters: items 0 and 1 must both be decrypted with the client private
                    // key first, because they are the AES key and IV needed to open item 2.
                    var symKey = Licensing.Shared.Cryptography.AsymmetricEncryption.Decrypt(
                        serverResponseDeserialized[0] as byte[],
                        1024,
                        AppKey.Assymetric.PrivateAndPublicKey
                        );

                    Log_Message(" symKey decrypted ");

                    Log_Message(" BEGIN DECRYPT symIv ");


                    var symIv = Licensing.Shared.Cryptography.AsymmetricEncryption.Decrypt(
                        serverResponseDeserialized[1] as byte[],
                        1024,
                        AppKey.Assymetric.PrivateAndPublicKey
                        );

                    Log_Message(" symIv : " + symIv);

                    // prepare server response obj
                    Log_Message(" Set Final Response");
                    deserializedObject =
                        Licensing.Shared.Cryptography.Symmetric.AesEncryptor.Binary.Decrypt(
                            serverResponseDeserialized[2] as byte[],
                            symKey,
                            symIv
                        )
                        .Deserialize() as Licensing.Shared.Models.ActivateLicenseResponse2;

                    Log_Message(" Final Response" + deserializedObject.ToString() + " Err : " + deserializedObject.ErrorMsg);
                }
                catch
                {
                    HandleInvalidFormatResponse();
                    return;
                }

                // end decrypt symmetric key


                Log_Message(" Check Server Error");
                //--- CHECK FOR SERVER ERROR --- //
                isErrorMessageFromServer = CheckForServerMsgErrors(deserializedObject);

                Log_Message(" Server Error Status : " + isErrorMessageFromServer.ToString());

                // CheckForServerMsgErrors has already shown ErrorMsg to the user, so activation
                // stops here with nothing stored.
                if (isErrorMessageFromServer)
                {
                    return;
                }

                //--- RETRIEVE PRODUCTS ---//
                Log_Message(" RETRIEVING PRODUCTS"  );

                // The product list is fetched in a separate download as a Base64 string of a
                // serialized Product array, and it replaces ProductsSavedToDisk. If this step
                // throws, the outer catch runs before AddLicense, so the license is not stored.
                string productsB64 = InternetManager.DownloadString(Urls.GetProducts);

                Log_Message(" PRODUCTS : " + productsB64);

                var prodByte = Convert.FromBase64String(productsB64);

                Log_Message(" SER PRODUCTS : " + PrintValues(prodByte));

                Log_Message(" DES PRODUCTS");

                Product[] products = prodByte.Deserialize() as Product[];
                Log_Message(" PRODUCTS RETRIEVED : " + products.Any().ToString());

                Licensing.Shared.Definitions.ProductsSavedToDisk = products;

                Log_Message(" ADDING LICENSE " );

                //--- ADD LICENSES ---//
                AppLicenses.AddLicense(deserializedObject.License);

                Log_Message(" END OF ADDING LICENSE ");

                //--- SET INSTALLED LICENSES ---//
                Log_Message(" SET INSTALLED LICENSE ");

                // The UI list is updated directly here instead of being reloaded from AppLicenses.
                InstalledLicenses.Add(new DisplayLicense(deserializedObject.License));

                Log_Message(" END OF INSTALLED LICENSE " );

                Log_Message(" SET CURRENT FEATURES" );

                //--- SET CURRENT FEATURES ---//
                var currentFeatures = Licensing.Shared.Definitions.FeaturesSavedToDisk ?? new KeyValuePair<int, int>[0];

                Log_Message(" SET DOWNLOADED FEATURES " );

                //-- Download Features ---- //
                var downloadedFeatures = new KeyValuePair<int, int>[deserializedObject.Features.Length];
                // Each feature is stored as a pair of license Id and feature id, which lets
                // PerformDeactivateLicense later remove a license's features by filtering on Key.
                // For example, license 7 with features {3, 5} yields (7,3) and (7,5).
                int indexLicenseaForFeatures = deserializedObject.License.Id;

                Log_Message(" LICENSE ID : " + indexLicenseaForFeatures );

                // ReSharper disable once LoopCanBeConvertedToQuery
                for (int i = 0; i < downloadedFeatures.Length; i++)
                {
                    // ReSharper disable once UseObjectOrCollectionInitializer
                    var id = deserializedObject.Features[i];
                    // The pairs are merged below with Union, which drops exact duplicates.
                    // Existing (7,3) plus downloaded (7,3) and (7,5) gives (7,3) and (7,5).
                    downloadedFeatures[i] = new KeyValuePair<int, int>(indexLicenseaForFeatures, id); ;
                }

                // merge current features and downloaded features
                Licensing.Shared.Definitions.FeaturesSavedToDisk = currentFeatures.Union(downloadedFeatures).ToArray();

                Log_Message(" SET TIME " );
                // The stored last-run time is the DateComputer value captured when this request
                // was built, not the time the reply arrived.
                Licensing.Shared.Definitions.TimeLastTimeProbeRanInUniversalTime = computerInfo.DateComputer;

                Log_Message(" END SET TIME ");

                // erase activation key
                pswKeyOnline.Text = String.Empty;

                //--- SHOW USER RESPONSE --- //

                Log_Message(" RESTART " );
                    // Activation ends with the restart prompt, whose message says the changes take
                    // effect only after a restart.
                    ShowSuccessAndRestartMessage(true);
            }
            catch (System.Exception exception)
            {
                Handle_ProcessException(exception);
            }
        }

        /// <summary>
        /// Shared by activation and deactivation. The flag only picks the message; both paths end
        /// in restartWindow_Closed.
        /// </summary>
        private void ShowSuccessAndRestartMessage(bool isActivation)
        {
            var message = isActivation
                ? SUCCESS_RESTART_MSG_ACTIVATION
                : SUCCESS_RESTART_MSG_DEACTIVATION;

            var confirmWindow = new ConfirmWindow();
            confirmWindow.Owner = Model.Definitions.MainWindow;
            confirmWindow.Message = message;
            confirmWindow.Closed += restartWindow_Closed;
            confirmWindow.ShowDialog();
        }

        void restartWindow_Closed(object sender, EventArgs e)
        {
            var confirmWindow = sender as ConfirmWindow;
            if (confirmWindow != null)
            {
                var result = confirmWindow.Result;
                if (result != ConfirmWindow.WindowResult.Yes) return;

                // A new process is started from the entry assembly's file path, and then the
                // current application shuts down.
                System.Diagnostics.Process.Start(Assembly.GetEntryAssembly().Location);
                Application.Current.Shutdown();
            }
        }

        /// <summary>
        /// Check For Message Errors Encrypted In The Server Response Data
        /// </summary>
        private bool CheckForServerMsgErrors(Licensing.Shared.Models.ActivateLicenseResponse2 serverResponse)
        {
            // Returns true only when ErrorMsg is non-empty, after showing that text verbatim in a
            // modal alert. Null and empty both count as no error.
            bool isErrorFromServer = false;
            //--- CHECK FOR ERROR MSG FROM SERVER ---//
            if (!string.IsNullOrEmpty(serverResponse.ErrorMsg))
            {
                string errorMsg = serverResponse.ErrorMsg;

                var serverErrorMsgWindow = new AlertWindow();
                serverErrorMsgWindow.Message = errorMsg;
                serverErrorMsgWindow.Owner = Model.Definitions.MainWindow;
                serverErrorMsgWindow.ShowDialog();
                isErrorFromServer = true;
            }
            return isErrorFromServer;
        }

        /// <summary>
        /// Display A Message Refering That There Was An Error Processing The Server
        /// When The Response Format Is Invalid
        /// </summary>
        private void HandleInvalidFormatResponse()
        {
            var invalidResponseFormatEvent = new AlertWindow();
            invalidResponseFormatEvent.Message = INVALID_FORMAT_RESPONSE_MSG;
            invalidResponseFormatEvent.Owner = Model.Definitions.MainWindow;
            invalidResponseFormatEvent.ShowDialog();
        }

        /// <summary>
        /// Only the item count is checked here, and it must be exactly three. The item types are
        /// checked later by the byte[] casts inside the decryption try block.
        /// </summary>
        private bool CheckForValidDataFromServer(object[] dataFromServer)
        {
            bool isValid;
            // checks the value  
            if (dataFromServer.Length != 3)
            {
                var alertShell = new AlertWindow();
                alertShell.Owner = Model.Definitions.MainWindow;
                alertShell.Message = INVALID_DATA_FROM_SERVER_MSG;
                alertShell.ShowDialog();
                isValid = false;
            }
            else
            {
                isValid = true;
            }
            return isValid;
        }

        /// <summary>
        /// Display A Message Refering That There Was An Error Processing The Server
        /// When The Response Is Empty
        /// </summary>
        private bool CheckForValidResponseFromServer(string response)
        {
            // A zero-length body is the only case rejected; whitespace-only text passes and fails
            // later at Base64 decoding.
            bool isValid;
            //--- CHECK FOR A VALID RESPONSE FROM SERVER ---//
            if (response.Length == 0)
            {
                var serverInvalidResponse = new AlertWindow();
                serverInvalidResponse.Owner = Model.Definitions.MainWindow;
                serverInvalidResponse.Message = INVALID_RESPONSE_FROMSERVER_MSG;
                isValid = false;
                serverInvalidResponse.ShowDialog();
            }
            else
            {
                isValid = true;
            }
            return isValid;
        }

        /// <summary>
        /// Display A Message Refering That The License Entered By The User Is Already Installed
        /// </summary>
        /// <param name="installedLicenses">Licenses Installed</param>
        /// <param name="key">Key Entered By The User</param>
        private bool CheckIfTheLicenseIsAlreadyInstalled(IEnumerable<Licensing.Shared.Data.License> installedLicenses, string key)
        {
            // Uses case-sensitive string Equals against the trimmed key, so a key that differs
            // only in letter case is not treated as installed.
            bool result = installedLicenses.Any(lic => lic.Key.Equals(key));
            if (result)
            {
                var licenseIsAlreadyInstalled = new AlertWindow();
                licenseIsAlreadyInstalled.Message = LICENSE_ALREADY_INSTALLED;
                licenseIsAlreadyInstalled.Owner = Model.Definitions.MainWindow;
                licenseIsAlreadyInstalled.ShowDialog();
            }
            return result;
        }

        /// <summary>
        /// Display A Message Refering That The Format Of The License Enetred By The User Is Invalid
        /// </summary>
        /// <param name="key">The Key To Be Verified</param>
        private bool CheckForLicenseValidFormat(string key)
        {
            bool isValid;
            // Accepts any key of at least 20 characters that contains a hyphen. For example,
            // "ABCDE-FGHIJ-KLMNO-PQ" (20 characters) passes, while a 19-character key, or a
            // 25-character key without a hyphen, is rejected and focus returns to the key box.
            if (key.Length < 20 || !key.Contains("-"))
            {
                var invalidKeyFormatWindow = new AlertWindow();
                invalidKeyFormatWindow.Message = INVALID_KEY_FORMAT_MSG;
                invalidKeyFormatWindow.Owner = Model.Definitions.MainWindow;
                invalidKeyFormatWindow.ShowDialog();
                pswKeyOnline.Focus();
                isValid = false;
            }
            else
                isValid = true;

            return isValid;
        }

        #endregion

        #region ProxyConfig

        private void ConfigureInternetManager(ProxySettings settings)
        {
            InternetManager = new ProbeInternetManager(settings);
        }
        #endregion

        /// <summary>
        /// Only the confirmation dialog is shown here. The server call happens in
        /// deleteWindow_Closed after a Yes, with the license carried in Tag.
        /// </summary>
        private void DeleteLicense(DisplayLicense licenseToDelete)
        {
            ConfirmWindow confirmDeleteWindow = new ConfirmWindow();
            confirmDeleteWindow.Owner = Model.Definitions.MainWindow;
            confirmDeleteWindow.Message = DELETED_CONFIRM_MSG;
            confirmDeleteWindow.Tag = licenseToDelete;
            confirmDeleteWindow.Closed += deleteWindow_Closed;
            confirmDeleteWindow.ShowDialog();

        }

        void deleteWindow_Closed(object sender, EventArgs e)
        {
            var confirmWindow = sender as ConfirmWindow;
            if (confirmWindow != null)
            {
                // A Tag that is not a DisplayLicense ends the handler without doing anything.
                var licenseToDelete = confirmWindow.Tag as DisplayLicense;
                if (licenseToDelete != null)
                {
                    var result = confirmWindow.Result;
                    if (result != ConfirmWindow.WindowResult.Yes) return;

                    PerformDeactivateLicense(licenseToDelete);

                }
            }
        }

        /// <summary>
        /// Only the license Id is sent, serialized as a one-element array and encrypted with the
        /// same fixed AES key and IV used for activation.
        /// </summary>
        [System.Security.Permissions.EnvironmentPermission(System.Security.Permissions.SecurityAction.Demand)]
        private void PerformDeactivateLicense(DisplayLicense licenseToDelete)
        {
            // encrypt data
            var encryptedKeyData = Licensing.Shared.Cryptography.Symmetric.AesEncryptor.Binary.Encrypt(
                    // just send the license id because we don't have that much power for sake of computer ID (so use acttivationKey instead)
                    new[] { licenseToDelete.Id }.Serialize(),
                            AppKey.Symmetric.Key,
                            AppKey.Symmetric.IV
                        );

            try
            {
                var respone = InternetManager.UploadData(Urls.DeactivateLicensesUrl, "POST", encryptedKeyData);

                string serverResponsefromServer = System.Text.Encoding.UTF8.GetString(respone);

                // Unlike activation, the reply is decrypted with the application's own symmetric
                // key and IV, and it must deserialize to a bool array.
                var deserializedObject =
                    Licensing.Shared.Cryptography.Symmetric.AesEncryptor.Binary.Decrypt(
                        Convert.FromBase64String(serverResponsefromServer),
                        AppKey.Symmetric.Key,
                        AppKey.Symmetric.IV
                    )
                    .Deserialize() as bool[];
                if (deserializedObject != null)
                {
                    // Success requires exactly one true value. For example, {true} removes the
                    // license, while {false} or {true, true} shows the deactivation error and
                    // leaves everything unchanged.
                    if (deserializedObject.Length == 1 && deserializedObject[0])
                    {
                        // Removal order is the UI list, then the stored license, then every
                        // feature pair whose Key equals this Id, matching the pairs written at
                        // activation.
                        InstalledLicenses.Remove(licenseToDelete);
                        //--- REMOVE LICENSES ---//
                        AppLicenses.RemoveLicense(licenseToDelete.Id);
                        //--- REMOVE CURRENT FEATURES ---//
                        Licensing.Shared.Definitions.FeaturesSavedToDisk = Licensing.Shared.Definitions.FeaturesSavedToDisk.Where(x => x.Key != licenseToDelete.Id).ToArray();

                        ShowSuccessAndRestartMessage(false);
                    }
                    else
                    {
                        var invalidResponseFormatEvent = new AlertWindow();
                        invalidResponseFormatEvent.Message = DEACTIVATE_ERROR_MSG;
                        invalidResponseFormatEvent.Owner = Model.Definitions.MainWindow;
                        invalidResponseFormatEvent.ShowDialog();
                        return;
                    }
                }
            }
            catch (System.Exception e)
            {
                Handle_ProcessException(e);
                return;
            }
        }

        /// <summary>
        /// Shows the exception's own message, then passes the exception to
        /// InternetManager.HandleConnectionException. Activation and deactivation both use this
        /// method for their failures.
        /// </summary>
        private void Handle_ProcessException(System.Exception exception)
        {
            var alert = new AlertWindow();
            alert.Owner = Model.Definitions.MainWindow;
            alert.Message = exception.Message;
            alert.ShowDialog();
            InternetManager.HandleConnectionException(exception);
        }

        private void lnkPurchaseLicenses_MouseUp_1(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Opens the purchase page with the system's default handler; any exception from
            // starting it is swallowed.
            try { System.Diagnostics.Process.Start("http://vendor.example/tools/ucprobe/buy"); }
            catch (System.Exception) { }
        }

        private void Init_Logging()
        {
        }

        private void Close_Logging()
        {
        }
    }
}
