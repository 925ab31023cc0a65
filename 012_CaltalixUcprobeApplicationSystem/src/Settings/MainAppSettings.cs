using System.Configuration;

namespace Caltalix.Ucprobe.ApplicationSystem.Settings
{
    /// <summary>
    /// User-scoped settings of the main window, kept between runs in the user's configuration file.
    /// </summary>
    public sealed class MainAppSettings : ApplicationSettingsBase
    {
        private static readonly MainAppSettings defaultInstance = (MainAppSettings)Synchronized(new MainAppSettings());

        public static MainAppSettings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// The main window's placement as written by WindowPlacement.GetPlacement; empty opens the
        /// window maximized.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string MainWindowPlacement
        {
            get { return (string)this["MainWindowPlacement"]; }
            set { this["MainWindowPlacement"] = value; }
        }
    }
}
