/*
 * Code-behind for the USB awareness screen. The constructor only loads the XAML, and the view
 * model is stored in and read from DataContext rather than a field. The selection-change handler
 * has an empty body, so changing tabs sends nothing to the view model.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.View.Screen;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using Microsoft.Practices.Prism.Events;
using Caltalix.Ucprobe.Infrastructure.License;
using System.Windows.Controls.Primitives;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.View.USB_Awareness
{
    #region USB_Awareness_View.xaml SubClass

    public partial class USB_Awareness_View : UserControl, IView, ILicenseableObject
    {

        #region Construction

        /// <summary>
        /// Constructor
        /// </summary>
        public USB_Awareness_View()
        {
            InitializeComponent();

        }
        #endregion

        #region Properties

        /// <summary>
        /// Reference to the programmed license object reference
        /// </summary>
        public LicenseObjects LicenseObject
        {
            get;
            private set;
        }


        /// <summary>
        /// Value indicating whether this screen is enabled for the current license
        /// </summary>
        public Boolean IsEnabledWithCurrentLicense
        {
            get;
            set;
        }

        /// <summary>
        /// ViewModelReference related to this Screen
        /// </summary>
        public ViewModelBase ViewModelReference
        {
            get
            {
                // Returns null when DataContext is unset or holds something other than a
                // ViewModelBase.
                return this.DataContext as ViewModelBase;
            }

            set
            {
                DataContext = value;
            }
        }

        #endregion

        #region Methods

       
        /// <summary>
        /// Has the same signature as the TCP/IP container's handler, but with no body a tab change
        /// here has no effect.
        /// </summary>
        private void RtcSettingsSelectedItemChangedEvent(object sender, Syncfusion.Windows.Tools.Controls.SelectedItemChangedEventArgs e)
        {
   
        }
        #endregion
      
    }
    #endregion
 
   

}
