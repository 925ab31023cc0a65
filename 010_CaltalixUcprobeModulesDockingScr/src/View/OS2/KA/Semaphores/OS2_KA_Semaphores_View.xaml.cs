/*
 * Code-behind for a license-gated semaphore screen whose rows appear in a Telerik grid named
 * tasksGrid, bound to a view model held in the WPF DataContext. The host supplies a license flag
 * when constructing it and sets the view model through ViewModelReference. AutoFitView sizes the
 * data columns to their content, and SetVisibilityStatus swaps in a single filter that shows only
 * rows whose IsRowVisible property equals True.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.OS2.KA.Semaphores;
using Caltalix.Ucprobe.Infrastructure.View.Screen;
using System.Windows.Threading;
using SciChart.Charting.Visuals.Axes;
using System.Windows.Media.Animation;
using System.Xml.Serialization;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;
using SciChart.Charting;
using SciChart.Charting.Visuals;
using SciChart.Charting.Visuals.Axes;
using SciChart.Charting.Visuals.RenderableSeries;
using SciChart.Charting.Model.DataSeries;
using SciChart.Charting.Model.ChartSeries;

using Telerik.Windows.Controls;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using Caltalix.Ucprobe.Infrastructure.License;
using Telerik.Windows.Data;


namespace Caltalix.Ucprobe.Modules.Docking.Screens.View.OS2.KA.Semaphores
{
    /// <summary>
    /// Interaction logic for OS2_KA_Semaphores_View.xaml
    /// </summary>
    public partial class OS2_KA_Semaphores_View : UserControl, IView, ILicenseableObject
    {
        /// <summary>
        /// The isEnabled value ends up only in IsEnabledWithCurrentLicense, and the control's
        /// IsEnabled property keeps its default.
        /// </summary>
        public OS2_KA_Semaphores_View(bool isEnabled)
        {
            // Creates the XAML elements, and tasksGrid is not available until this has run.
            InitializeComponent();
            this.IsEnabledWithCurrentLicense = isEnabled;
        }

        /// <summary>
        /// License object for this view
        /// </summary>
        public LicenseObjects LicenseObject { get; private set; }

        /// <summary>
        /// This view is enabled with currently loaded license
        /// </summary>
        public bool IsEnabledWithCurrentLicense
        {
            get;
            set;
        }

        /// <summary>
        /// IView member
        /// </summary>
        Caltalix.Ucprobe.Infrastructure.ViewModel.ViewModelBase IView.ViewModelReference { get; set; }

        /// <summary>
        /// Reference to viewmodel object
        /// </summary>
        public IAwarenessScreenPart ViewModelReference
        {
            // Gives null whenever DataContext is missing or is not an OS2_KA_Semaphores_ViewModel,
            // whatever IAwarenessScreenPart was set.
            get { return this.DataContext as OS2_KA_Semaphores_ViewModel; }
            set { this.DataContext = value; }
        }

        /// <summary>
        /// Gives each GridViewDataColumn Auto width so its size follows its content, leaving other
        /// columns at their set width. Any exception is caught with no action taken, so columns
        /// after the failing one remain unchanged.
        /// </summary>
        public void AutoFitView()
        {
            try
            {
                foreach (Telerik.Windows.Controls.GridViewColumn gvg in tasksGrid.Columns)
                {
                   if (gvg is GridViewDataColumn)
                       gvg.Width = GridViewLength.Auto;
                }
            }
            catch (Exception ex)
            {
            }
        }

        internal void SetVisibilityStatus()
        {
            // If the grid has not been created yet, the call has no effect.
            if (tasksGrid != null)
            {
                // Starting from an empty filter list keeps repeated calls from piling up duplicate
                // filters, but it also removes filters set by other code.
                tasksGrid.FilterDescriptors.Clear();

                // Rows whose IsRowVisible is not True are hidden from view while still present in
                // the underlying collection.
                FilterDescriptor fd = new FilterDescriptor("IsRowVisible", Telerik.Windows.Data.FilterOperator.IsEqualTo, "True");
                tasksGrid.FilterDescriptors.Add(fd);
            }
        }

    }
}
