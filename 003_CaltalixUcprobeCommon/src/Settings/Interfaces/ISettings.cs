namespace Caltalix.Ucprobe.Common.Settings.Interfaces {
    using System.Xml.Linq;

    /// <summary>
    ///     Interface that each settings should implement.
    /// </summary>
    public interface ISettings {
        /// <summary>
        /// Gets or sets a value indicating whether settings are selected.
        /// </summary>
        bool IsSelected { get; set; }

        /// <summary>
        ///     Perform save settings necessary processing.
        /// </summary>
        void PerformSavingProcess();

        /// <summary>
        ///     Load the setting value from the settings option of the program.
        /// </summary>
        void Load();

        /// <summary>
        ///     Save the setting value to the settings option of the program.
        /// </summary>
        /// <returns>
        ///     This function returns new settings element.
        /// </returns>
        XElement Save();

        /// <summary>
        /// Return the settings type.
        /// </summary>
        /// <returns>
        ///     SettingsType value
        /// </returns>
        SettingsType GetSettingsType();

        /// <summary>
        /// Return the current settings in string format.
        /// </summary>
        /// <returns>
        ///     String containing settings.
        /// </returns>
        string GetSettings();

        /// <summary>
        /// Perform refreshing of the interface.
        /// </summary>
        void Refresh();
    }
}
