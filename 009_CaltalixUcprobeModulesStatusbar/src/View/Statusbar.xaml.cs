/*
 * A WPF user control that serves as the status bar view. At construction it writes its own
 * assembly's version into the txtVersion element. It exposes its DataContext as a typed view model
 * reference, so the view model can attach itself to the control by assigning that property.
 */
namespace Caltalix.Ucprobe.Modules.Statusbar.View {
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using Infrastructure.License;
    using Infrastructure.View;
    using Infrastructure.ViewModel;

    /// <summary>
    /// Interaction logic for Statusbar.xaml
    /// </summary>
    public partial class Statusbar : UserControl, IView, ILicenseableObject {
        //****************************************************************************
        // CONSTRUCTOR
        //****************************************************************************
        public Statusbar() {
            // Init UI knowledge
            this.InitializeComponent();

            // Init the view
            var version = GetType().Assembly.GetName().Version.ToString();
            // GetType().Assembly is the assembly that contains this control, so the version shown
            // is that assembly's version.
            txtVersion.Text = version;
        }
    
        //****************************************************************************
        // IVIEW
        //
        //****************************************************************************

        #region IVIEW implementation

        public LicenseObjects LicenseObject { get; private set; }

        public bool IsEnabledWithCurrentLicense { get; set; }

        /// <summary>
        /// gets / sets the view model
        /// </summary>
        public ViewModelBase ViewModelReference {
            get {
                // The 'as' cast returns null rather than throwing when the DataContext is not a
                // ViewModelBase.
                return DataContext as ViewModelBase;
            }
            set {
                DataContext = value;
            }
        }

        #endregion
    }
}
