/*
 * Main application window: its constructor applies the themes and drag mode before the XAML loads,
 * and its data context serves as the view model. Its size and position are saved as a string in
 * MainAppSettings by SetWindowPlacement and restored in OnSourceInitialized. When a debugger is
 * attached, the saved value is cleared and the window opens maximized instead.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.View.Extensions;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using Caltalix.Ucprobe.ApplicationSystem.Settings;
using Syncfusion.Windows.Shared;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.DragDrop;

namespace Caltalix.Ucprobe.ApplicationSystem.Shell.View
{
    public partial class Shell : IView, ILicenseableObject
    {
        #region Constants

        private const int SW_SHOWNORMAL = 1;
        private const int SW_SHOWMINIMIZED = 2;

        #endregion

        #region Constructors

        public Shell()
        {
            //Custom Theme
            SkinStorage.SetVisualStyle(this, "Office2010Silver");
            // The themes and drag execution mode are set before InitializeComponent so the
            // controls built from XAML are created with them already in place.
            Office_SilverTheme theme = new Office_SilverTheme();
            StyleManager.ApplicationTheme = theme;
            RadDragAndDropManager.ExecutionMode = DragExecutionMode.Preview;

            InitializeComponent();
            // Int32Rect.Empty takes the whole icon, so the full image is converted to a
            // BitmapSource for Office2010Icon.
            Office2010Icon = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(Caltalix.Ucprobe.Infrastructure.Resources.Language.Infrastructure.uC_Probe.Handle, System.Windows.Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
        }
        #endregion

        #region Properties and Indexers
        public LicenseObjects LicenseObject { get; private set; }
        public bool IsEnabledWithCurrentLicense { get; set; }

        public ViewModelBase ViewModelReference
        {
            // The 'as' cast returns null when DataContext is unset or is not a ViewModelBase.
            get { return DataContext as ViewModelBase; }
            set { DataContext = value; }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Needs a window handle, which WindowInteropHelper only has once the source is
        /// initialized. An empty placement string leaves the earlier stored value untouched.
        /// </summary>
        internal void SetWindowPlacement()
        {
            if (System.Diagnostics.Debugger.IsAttached == false)
            {
                IntPtr hWnd = new WindowInteropHelper(this).Handle;
                string windowPlacement = WindowPlacement.GetPlacement(hWnd);

                if (string.IsNullOrEmpty(windowPlacement) == false)
                {
                    MainAppSettings.Default.MainWindowPlacement = windowPlacement;
                    MainAppSettings.Default.Save();
                }
            }
            else
            {
                // Clearing the value under a debugger means the next start falls through to the
                // maximized, centered branch.
                MainAppSettings.Default.MainWindowPlacement = String.Empty;
                MainAppSettings.Default.Save();
            }
        }
        #endregion

        #region Protected methods
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);

            if (System.Diagnostics.Debugger.IsAttached == false)
            {
                string windowPlacement = MainAppSettings.Default.MainWindowPlacement;

                if (string.IsNullOrEmpty(windowPlacement) == false)
                {
                    // Normal state with Manual startup lets SetPlacement decide the bounds, so WPF
                    // does not re-center the window afterward.
                    WindowState = WindowState.Normal;
                    WindowStartupLocation = System.Windows.WindowStartupLocation.Manual;

                    IntPtr hWnd = new WindowInteropHelper(this).Handle;
                    WindowPlacement.SetPlacement(hWnd, windowPlacement);
                }
                else
                {
                    WindowState = WindowState.Maximized;
                    WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
                }
            }
            else
            {
                WindowState = WindowState.Maximized;
                WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            }
        }
        #endregion
    }
}
