namespace Caltalix.Ucprobe.Infrastructure.Model.AppServices.Modules
{
    using System.Globalization;
    using System.Windows;

    using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;

    /// <summary>
    /// Toolbox contract. Its only host-supplied delegate is the application version query.
    /// </summary>
    public abstract class ToolboxServices
    {
        public delegate ApplicationVersion GetApplicationVersionDelegate();

        /// <summary>
        /// The protected getter means only the toolbox subclass can read the version through this
        /// delegate.
        /// </summary>
        public GetApplicationVersionDelegate GetApplicationVersionCommand { protected get; set; }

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
        /// Adjusts the toolbox layout for the given application state.
        /// </summary>
        public abstract void UpdateLayout(ApplicationState state);

        /// <summary>
        /// Applies the given culture to the toolbox texts.
        /// </summary>
        public abstract void SetApplicationCultureInfo(CultureInfo value);

        /// <summary>
        /// Returns the application version for the toolbox to use.
        /// </summary>
        public abstract ApplicationVersion GetApplicationVersion();
    }
}
