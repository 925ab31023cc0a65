using System;
using System.Diagnostics.CodeAnalysis;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.View.Screen;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.OS2.KA.Timers;
using Telerik.Windows.Controls;
using Telerik.Windows.Data;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.View.OS2.KA.Timers
{
    /// <summary>
    /// Interaction logic for OS2_KA_Timers_View.xaml
    /// </summary>
    [SuppressMessage("Microsoft.Reliability", "CA2001:AvoidCallingProblematicMethods")]
    public partial class OS2_KA_Timers_View : IView
    {
        #region Constructors (1) 

        /// <summary>
        /// Instantiates an instance of <see cref="OS2_KA_Timers_View"/>
        /// </summary>
        public OS2_KA_Timers_View(bool isEnabled)
        {
            InitializeComponent();
            // Stored only; the view does not disable itself from this flag.
            IsEnabledWithCurrentLicense = isEnabled;
        }
        #endregion 
        #region Properties (4) 

        /// <summary>
        /// Gets or sets if the current license tolerates the assignment of this
        /// view to the diagram
        /// </summary>
        public bool IsEnabledWithCurrentLicense { get; set; }
        /// <summary>
        /// Gets the license object attached to this view
        /// </summary>
        public LicenseObjects LicenseObject { get; private set; }

        /// <summary>
        /// Gets or sets a reference to the view model corresponding to this view
        /// </summary>
        ViewModelBase IView.ViewModelReference { get; set; }

        /// <summary>
        /// Gets or sets a reference to the view model corresponding to this view
        /// </summary>
        public IAwarenessScreenPart ViewModelReference
        {
            // Returns null unless the DataContext is OS2_KA_Timers_ViewModel.
            get { return DataContext as OS2_KA_Timers_ViewModel; }
            set { DataContext = value; }
        }
        #endregion Properties 

        #region Methods (2) 

        // Public Methods (1) 

        /// <summary>
        /// Sets auto width to all the columns in the view
        /// </summary>
        public void AutoFitView()
        {
            // Column sizing failures are swallowed so the view stays usable with its existing
            // widths.
            try {
                foreach (var col in tasksGrid.Columns) {
                    // Only data columns are resized; other column types keep their width.
                    if (col is GridViewDataColumn) {
                        col.Width = GridViewLength.Auto;
                    }
                }
            }
            catch (Exception) {
                //could not set width
            }
        }

        // Internal Methods (1) 

        internal void SetVisibilityStatus()
        {
            if (tasksGrid != null) {
                // Clearing first keeps exactly one visibility filter, so repeated calls do not
                // stack duplicates.
                tasksGrid.FilterDescriptors.Clear();
                // Shows only rows whose IsRowVisible equals "True"; the comparison is
                // case-insensitive, as the last argument is false.
                var descriptor = new FilterDescriptor("IsRowVisible", FilterOperator.IsEqualTo, "True", false);
                tasksGrid.FilterDescriptors.Add(descriptor);
            }
        }

        #endregion Methods 
    }
}
