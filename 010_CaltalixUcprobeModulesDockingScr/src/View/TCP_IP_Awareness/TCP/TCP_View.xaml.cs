using System;
using System.Windows;
using System.Windows.Controls;
using Caltalix.Ucprobe.Infrastructure.License;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using Caltalix.Ucprobe.Infrastructure.View.Screen;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using Microsoft.Practices.Prism.Events;
using System.Windows.Controls.Primitives;
using Caltalix.Ucprobe.Infrastructure.View;
using Telerik.Windows.Controls;
using Caltalix.Ucprobe.Infrastructure.Resources;
using ComponentArt.Win.DataVisualization.Gauges;
using Caltalix.Ucprobe.Infrastructure.Resources.Language;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.View.TCP_IP_Awareness.TCP
{
    #region TCP_View.xaml Subclass

    public partial class TCP_View : UserControl, IView, ILicenseableObject
    {


        #region Construction

        /// <summary>
        /// The license flag is fixed when the view is built. The caller decides it, and the view
        /// does not check the license itself.
        /// </summary>
        public TCP_View(Boolean isEnabled)
            : base()
        {
            //Execution of the InitializeComponent call that is defined in generated code.
            InitializeComponent();
            this.IsEnabledWithCurrentLicense = isEnabled;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Reference to the programmed license object reference
        /// </summary>
        public LicenseObjects LicenseObject
        {
            get;
            // Only this class can assign the license object; outside code can only read it.
            private set;
        }

        /// <summary>
        /// Indicator value if the object is enabled to work within the current license
        /// </summary>
        public bool IsEnabledWithCurrentLicense
        {
            get;
            set;
        }

        /// <summary>
        /// ViewModelReference related to this Screen
        /// </summary>
        ViewModelBase IView.ViewModelReference
        {
            // This explicit IView member is a separate stored value. It is not tied to the
            // DataContext, so code holding the view as IView sees whatever was assigned here, not
            // the bound view model.
            get;
            set;
        }

        /// <summary>
        /// ViewModelReference related to this Screen
        /// </summary>
        public IAwarenessScreenPart ViewModelReference
        {
            get
            {
                // Returns null whenever the DataContext does not implement IAwarenessScreenPart.
                return this.DataContext as IAwarenessScreenPart;
            }

            set
            {
                // Setting this replaces the DataContext, so the chart in this view binds to the
                // new value. It does not update the IView member above.
                DataContext = value;
            }
        }


        #endregion
    }
    #endregion
}
