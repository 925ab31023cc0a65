namespace Caltalix.Ucprobe.Modules.Statusbar.Model
{
    using System.Windows;
    using Common.Settings;
    using Infrastructure.License;
    using Infrastructure.Model.AppServices.Modules;
    using Infrastructure.Resources;
    using Language = Infrastructure.Resources.Language;
    using Caltalix.Ucprobe.Modules.Statusbar.ViewModel;
    using System.Globalization;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// The Status Bar module for µC/Probe.
    /// </summary>
    public sealed class StatusBarModel : StatusBarServices
    {
        #region Properties

        /// <summary>
        /// Gets/Sets the view model of the module
        /// </summary>
        private StatusBarViewModel ViewModel { get; set; }

        #endregion

        #region Methods
        
        /// <summary>
        /// Gets the main view of the module
        /// should return here the frameworkElement that describe
        /// the main layout of the view.
        /// </summary>
        /// <returns>Status bar uc</returns>
        public override FrameworkElement GetModuleView()
        {
            // This is null until InitModule has run, because the view model and view are created
            // there.
            return this.ViewModel.MainView;
        }

        /// <summary>
        /// Raise can execute change
        /// </summary>
        public override void RaiseCanExecuteChanged()
        {
            // InitModule must run first. Before that the view model is null and this call throws.
            this.ViewModel.RaiseCanExecuteChanged();
        }

        public override void InitModule()
        {
            // Init the module by adding the view model
            this.ViewModel = new StatusBarViewModel();

            // This check always passes, because the view model was created on the line just above.
            if (this.ViewModel != null)
            {
                // The order matters. The commands list must exist before RaiseCanExecuteChanged is
                // used. The view must be bound before Init resets the fields and raises the
                // licence notifications.
                this.ViewModel.StatusBarModel = this;
                this.ViewModel.InitCommands();
                this.ViewModel.AddViewsToTheModule();
                this.ViewModel.Init();
            }
        }

        /// <summary>
        /// Sets the application culture info.
        /// </summary>
        /// <param name="value">The culture info value</param>
        public override void SetApplicationCultureInfo(CultureInfo value)
        {
        }

        /// <summary>
        /// Sets text message in status bar's determined position.
        /// </summary>
        /// <param name="position">Position of the message</param>
        /// <param name="message">Text message</param>
        /// <param name="status">Set the message status [not in use at the moment]</param>
        public override void SetMessage(AppSettings.MessagePosition position, string message, bool status)
        {
            switch (position)
            {
                case AppSettings.MessagePosition.General_Message:
                    this.ViewModel.GeneralMessage = message;
                    break;
                case AppSettings.MessagePosition.Settings_Message:
                    this.ViewModel.SettingsMessage = message;
                    break;
                case AppSettings.MessagePosition.SpeedRate_Message:
                    this.ViewModel.SpeedRateMessage = message;
                    break;
                case AppSettings.MessagePosition.ConnectionStatus_Message:
                    this.ViewModel.ConnectionStatusMessage = message;
                    break;
                case AppSettings.MessagePosition.Optional_Message:
                    this.ViewModel.OptionalMessage = message;
                    break;
                case AppSettings.MessagePosition.Target_Image:
                    // This clears the target image whatever message is passed. A new image is only
                    // set through Target_Status.
                    this.ViewModel.TargetStatusImage = null;
                    break;
                case AppSettings.MessagePosition.Target_Details:
                    this.ViewModel.TargetDetailsMessage = message;
                    break;
                case AppSettings.MessagePosition.Target_Status:
                    this.ViewModel.TargetStatusMessage = message;
                    BitmapSource img = null;
                    // The image is chosen by exact, case-sensitive English text. Any other status
                    // text updates the message but keeps the previous image.
                    switch (message)
                    {
                        case "Running":
                            img = ResourceLocator.GetBitmapSource(Language.Infrastructure.Target_Running);
                            break;
                        case "Reconnecting":
                            img = ResourceLocator.GetBitmapSource(Language.Infrastructure.Target_Reconnecting);
                            break;
                        case "Stopped":
                            img = ResourceLocator.GetBitmapSource(Language.Infrastructure.Target_Stopped);
                            break;
                        case "Cloud Only":
                            img = ResourceLocator.GetBitmapSource(Language.Infrastructure.Cloud_Blue_16);
                            break;

                    }
                    // When no image matches, TargetStatusImage is left unchanged instead of being
                    // cleared.
                    if (img != null)
                    {
                        this.ViewModel.TargetStatusImage = img;
                    }
                    break;
            }
        }

        #endregion
    }
}
