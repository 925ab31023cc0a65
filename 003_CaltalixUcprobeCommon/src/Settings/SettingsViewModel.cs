namespace Caltalix.Ucprobe.Common.Settings {
    using System.ComponentModel;

    public class SettingsViewModel : INotifyPropertyChanged {
        /// <summary>
        /// Event raised when a property changes
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Nothing in this class reads this flag, so setting it changes no behavior here.
        /// </summary>
        protected bool ThrowOnInvalidPropertyName {
            get;
            set;
        }

        /// <summary>
        /// Notify when a property changes
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName) {
            // Copying the event to a local first means a handler unsubscribing on another thread
            // between the null check and the call cannot leave a null delegate to invoke.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null) {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
    }
}
