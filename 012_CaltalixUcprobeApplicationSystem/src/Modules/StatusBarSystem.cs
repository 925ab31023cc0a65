/*
 * Wraps a StatusBarModel, created in the constructor, and forwards the status bar service calls to
 * it. At construction it also subscribes to StatusBarRequestCommand events, so any code that
 * publishes such a request gets its message shown on the UI thread through SetMessage.
 */
using System.Globalization;
using System.Windows;
using Caltalix.Ucprobe.Infrastructure.Model.AppServices.Modules;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using Caltalix.Ucprobe.Infrastructure.Model.RequestDispatcher.Commands.StatusBar;
using static Caltalix.Ucprobe.Common.Settings.AppSettings;
using Caltalix.Ucprobe.Modules.Statusbar.Model;

namespace Caltalix.Ucprobe.ApplicationSystem.Modules
{
    public class StatusBarSystem : StatusBarServices
    {
        #region - Constructors -

        public StatusBarSystem()
        {
            InitProperties();
        }

        #endregion - Constructors -

        #region - Public Properties -

        public Application.AppSystem ApplicationSystem { get; set; }

        #endregion - Public Properties -

        #region - Private Properties -


        private StatusBarModel StatusBarModel { get; set; }

        #endregion - Private Properties -


        #region - Overridable Methods -

        public override FrameworkElement GetModuleView()
        {
            return StatusBarModel.GetModuleView();
        }

        public override void RaiseCanExecuteChanged()
        {
            StatusBarModel.RaiseCanExecuteChanged();
        }

        public override void InitModule()
        {
            // Delegates are handed to the model before it initialises, the reverse of the order in
            // ScreensSystem.
            InitModelDelegates(StatusBarModel);
            
            StatusBarModel.InitModule();
        }

        public override void SetApplicationCultureInfo(CultureInfo value)
        {
            StatusBarModel.SetApplicationCultureInfo(value);
        }

        public override void SetMessage(MessagePosition position, string message, bool status)
        {
            StatusBarModel.SetMessage(position, message, status);
        }

        #endregion - Overridable Methods -

        #region - Private Methods -

        private void InitProperties()
        {
            StatusBarModel = new StatusBarModel();
            // The subscription is made in the constructor, before InitModule, so a request
            // published before initialisation still reaches the model.
            SubscribeToCommands();
        }

        void InitModelDelegates(StatusBarModel model)
        {
        }

        private void SubscribeToCommands()
        {
            // The handler is removed before it is added, so calling this method again should not
            // leave two registrations that would show each message twice.
            EventAggregator.Unsubscribe<StatusBarRequestCommand>(OnStatusBarRequestCommand);
            EventAggregator.Subscribe<StatusBarRequestCommand>(OnStatusBarRequestCommand);
        }

        private void OnStatusBarRequestCommand(StatusBarRequestCommand command)
        {
            // The message is queued on the UI dispatcher, so the publisher is not blocked. When
            // several messages arrive close together, they are shown in the order received.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
            {
                // Position, text and status are passed to SetMessage unchanged from the published
                // command.
                SetMessage(command.Position, command.Message, command.Status);
            }));
        }

        #endregion - Private Methods -
    }
}
