using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Syncfusion.Windows.Tools;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.Resources;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using Caltalix.Ucprobe.Modules.Menu.ViewModel;

namespace Caltalix.Ucprobe.Modules.Menu.View
{
    /// <summary>
    /// Interaction logic for Menu.xaml
    /// </summary>
    public partial class Menu : UserControl, IView, ILicenseableObject
    {
        /// <summary>
        /// Consrtuctor
        /// </summary>
        public Menu()
        {
            InitializeComponent();
            InitProperties();
            // The Ribbon picks up the theme style registered under its own type as resource key,
            // so it follows theme changes at runtime.
            mainRibbon.SetResourceReference(StyleProperty, typeof(Syncfusion.Windows.Tools.Controls.Ribbon));
            mainRibbon.BackStageButton.Foreground = Brushes.Black;
        }

        /// <summary>
        /// Get the Object of the Menu.
        /// </summary>
        public LicenseObjects LicenseObject
        {
            // Every instance reports the shared license object from LicenseDefinitions, not one of
            // its own.
            get { return LicenseDefinitions.LicenseObjects; }
        }

        /// <summary>
        /// Is the Current License Enabling this Window.
        /// </summary>
        public bool IsEnabledWithCurrentLicense { get; set; }
     
        /// <summary>
        /// ViewModelBase
        /// </summary>
        public ViewModelBase ViewModelReference
        {
            set
            {
                // The view model is the DataContext, so bindings in the XAML and this property
                // always point at the same object.
                DataContext = value;
            }
            get
            {
                return DataContext as ViewModelBase;
            }
        }

        /// <summary>
        /// Get a reference to the Ribbon Control
        /// </summary>
        public Syncfusion.Windows.Tools.Controls.Ribbon RibbonControl
        {
            get { return mainRibbon; }
        }

        /// <summary>
        /// Close ALL Ribbon Tabs.
        /// </summary>
        internal void CloseRibbonTabs()
        {
            // Only the backstage is closed; the selected ribbon tab stays as it is.
            RibbonControl.HideBackStage();
        }

        /// <summary>
        /// Set the User Interface layout to uVision Style.
        /// </summary>
        internal void Set_uVision_Layout()
        {
            uVisionTools.IsGroupVisible = true;
            // The ribbon group is shown even when the view model is not a ToolbarMenuViewModel;
            // only the view model call is skipped.
            var vmm = ViewModelReference as ToolbarMenuViewModel;
            if (vmm != null)
            {
                vmm.InterfaceSelected_uVision();
            }
        }

        /// <summary>
        /// Set the User Interface layout to default style.
        /// </summary>
        internal void Set_Default_Layout()
        {
            uVisionTools.IsGroupVisible = false;
            var vmm = ViewModelReference as ToolbarMenuViewModel;
            if (vmm != null)
            {
                vmm.InterfaceSelected_Default();
            }
        }
      
        #region Private Methods

        /// <summary>
        /// Initialize the Labels Based on the Source Code used to Generate this assembly.
        /// </summary>
        private void InitProperties()
        {
            InitLabelsBasedOnVersion();
            // The activation button stays visible under the normal activation process, and also
            // for the ValidationLib and GenericProbe special versions.
            if (!LicenseDefinitions.UseNormalActivationProcess)
            {
                if (LicenseDefinitions.CustomProbeVersion != LicenseDefinitions.SpecialProbeVersion.ValidationLib
                    && LicenseDefinitions.CustomProbeVersion != LicenseDefinitions.SpecialProbeVersion.GenericProbe)
                {
                    btnActivation.Visibility = Visibility.Collapsed;
                }
            }
            // The update check is hidden only for GenericProbe, whatever the activation process.
            btnCheckForUpdates.Visibility = LicenseDefinitions.CustomProbeVersion == LicenseDefinitions.SpecialProbeVersion.GenericProbe ? Visibility.Collapsed : Visibility.Visible;
        }


        /// <summary>
        /// Initialize the Labels Based on the Source Code used to Generate this assembly.
        /// </summary>
        private void InitLabelsBasedOnVersion()
        {
            // The version is appended, so the text set in XAML stays in front of it as a prefix.
            txtVersion.Text += GetType().Assembly.GetName().Version.ToString();
            txtEdition.Text = LicenseDefinitions.ProductEditionLabel;
            txtEdition.Foreground = LicenseDefinitions.ProductEditionLabel_Foreground;
            txtProductName.Text = LicenseDefinitions.ProductName;
            imgLogo.Source = LicenseDefinitions.Product_Logo;
            imgLogo.Margin = LicenseDefinitions.Product_Logo_Margin;
        }

        /// <summary>
        /// Show and Check Icon Image on MenuItem.
        /// </summary>
        private void RibbonMenuItemChecked(object sender, RoutedEventArgs e)
        {
            var menuItem = sender as Syncfusion.Windows.Tools.Controls.RibbonMenuItem;
            if (menuItem != null)
            {
                // A new Image is built on each check, because a WPF element can have only one
                // visual parent and cannot be shared between menu items.
                var checkedIcon = new Image { Source = ResourceLocator.GetBitmapSource(Caltalix.Ucprobe.Infrastructure.Resources.Language.Infrastructure.Menu_imgChecked) };
                menuItem.Icon = checkedIcon;
            }
        }

        /// <summary>
        /// Remove Icon Image on MenuItem.
        /// </summary>
        private void RibbonMenuItemUnchecked(object sender, RoutedEventArgs e)
        {
            var menuItem = sender as Syncfusion.Windows.Tools.Controls.RibbonMenuItem;
            if (menuItem != null)
            {
                menuItem.Icon = null;
            }
        }

        /// <summary>
        /// Show the Settings Window for Snap and Grid features.
        /// </summary>
        private void RibbonBar_LauncherClick(object sender, RoutedEventArgs e)
        {
            // The dialog shares this view's view model, so its changes go straight to the selected
            // diagram; the owner keeps it centred over and above the main window.
            var settings = new SnapAndGridSettings { DataContext = ViewModelReference, Owner = Definitions.MainWindow };
            settings.ShowDialog();
        }

        /// <summary>
        /// When user make a right click on the button bar, nothing is shown ( disable the shortcut menu ).
        /// </summary>
        private void Ribbon_RibbonContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // Marking the event handled stops the ribbon's default context menu from opening.
            e.Handled = true;
        }
         
        /// <summary>
        /// Every time the Ribbon State is changed, toggle the Banner Visibility accordingly.
        /// </summary>
        /// <param name="d">the dependency object.</param>
        /// <param name="e">Arguments</param>
        private void MyRibbonRibbonStateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Only Normal and Adorner change the banner; any other state leaves it as it was.
            // Hidden keeps its layout space, so the ribbon does not shift.
            var state = (RibbonState)e.NewValue;
            switch (state)
            {
                case RibbonState.Normal:
                    grdCaltalix.Visibility = Visibility.Visible;
                    break;
                case RibbonState.Adorner:
                    grdCaltalix.Visibility = Visibility.Hidden;
                    break;
            }
        }
        
        #endregion
    }
}
