namespace Caltalix.Ucprobe.Infrastructure.Model.AppServices.Modules
{
    using System.Globalization;
    using System.Windows;

    using Caltalix.Ucprobe.Common.Settings;

    /// <summary>
    /// Minimal status bar contract. It has no host-assigned command delegates, only view, setup,
    /// culture and message output.
    /// </summary>
    public abstract class StatusBarServices
    {
        /// <summary>
        /// This function will return the view of the module
        /// </summary>
        /// <returns>The view associated with the type of the module</returns>
        public abstract FrameworkElement GetModuleView();

        /// <summary>
        /// Used to raise the CanEXecutechanged event for all properties
        /// </summary>
        public abstract void RaiseCanExecuteChanged();

        /// <summary>
        /// Used to initialize the module
        /// </summary>
        public abstract void InitModule();

        /// <summary>
        /// Applies the given culture to the status bar texts.
        /// </summary>
        public abstract void SetApplicationCultureInfo(CultureInfo value);

        /// <summary>
        /// Writes a message into the slot selected by position. The status flag is passed along
        /// with the message text.
        /// </summary>
        public abstract void SetMessage(AppSettings.MessagePosition position, string message, bool status);
    }
}
