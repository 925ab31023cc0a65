using System;
using System.Reflection;
using System.Windows.Threading;
using Caltalix.Ucprobe.Common;
using Caltalix.Ucprobe.Common.Settings.Application.Proxy;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.Model.Internet;

namespace Caltalix.Ucprobe.ApplicationSystem.Application.Updates
{
    /// <summary>
    /// Asks the vendor's site for the latest version through the user's proxy settings. Both checks
    /// run on a worker thread, so the result is shown through the main window's dispatcher.
    /// </summary>
    public sealed class UpdatesDispatcher
    {
        /// <summary>
        /// Answers with the latest version number as plain text, e.g. "4.2.0.0".
        /// </summary>
        private const string LATEST_VERSION_URL = "http://vendor.example/tools/ucprobe/version";

        public AppSystem ApplicationSystem { get; set; }

        /// <summary>
        /// Tells the user only when a newer version is available.
        /// </summary>
        public void CheckForUpdatesSilently(ProxySettings proxy)
        {
            CheckForUpdates(proxy, false);
        }

        /// <summary>
        /// Tells the user the result in every case, also when the check failed.
        /// </summary>
        public void CheckForUpdates(ProxySettings proxy)
        {
            CheckForUpdates(proxy, true);
        }

        private void CheckForUpdates(ProxySettings proxy, bool reportAlways)
        {
            Version latest = null;
            using (var client = new ProbeInternetManager(proxy))
            {
                try
                {
                    latest = new Version(client.DownloadString(LATEST_VERSION_URL).Trim());
                }
                catch (Exception e)
                {
                    client.HandleConnectionException(e);
                }
            }

            Version current = (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName().Version;
            string message = null;
            if (latest != null && latest > current)
                message = "A new version of µC/Probe (" + latest + ") is available. You are running version " + current + ".";
            else if (reportAlways)
                message = latest == null ? "µC/Probe could not check for updates. Please check your internet settings."
                                         : "µC/Probe is up to date (version " + current + ").";

            if (message != null && Definitions.MainWindow != null)
            {
                Definitions.MainWindow.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                    new AlertWindow { Owner = Definitions.MainWindow, Message = message }.ShowDialog()));
            }
        }
    }
}
