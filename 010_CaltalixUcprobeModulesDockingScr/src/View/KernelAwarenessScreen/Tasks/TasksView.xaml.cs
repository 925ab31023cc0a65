/*
 * Shows the task grid of the kernel awareness screen under a row of group header borders (Tasks,
 * Performance, Stack, Queue, Semaphore), each kept as wide as the grid columns tagged with its
 * group. AutoFit_SuperHeaders does the summing and runs on Loaded, on every column resize event,
 * and during the forced layout pass in AutoFitView. AutoFitView switches all columns to Auto width
 * and, while its LayoutUpdated hook is attached, makes the headers follow the new widths.
 */
using System;
using System.Windows.Threading;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.View;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.View.KernelAwarenessScreen.Tasks
{
    public partial class TasksView : System.Windows.Controls.UserControl, IView, ILicenseableObject
    {
        public TasksView(bool isEnabled)
        {
            this.InitializeComponent();
            // Both the in-progress and the finished resize re-sum the header widths, so the
            // borders follow a column while the user drags it.
            tasksGrid.ColumnWidthChanged += TasksGrid_ColumnWidthChanged;
            tasksGrid.ColumnWidthChanging += TasksGrid_ColumnWidthChanging;

            this.IsEnabledWithCurrentLicense = isEnabled;

            // Registering the loaded event due to tabs not being loaded all at once.
            this.Loaded += (s, eArgs) => { LicenseDefinitions.ControlView_Loaded(this, this); };
            // The second Loaded handler sets the header widths from the columns' ActualWidth each
            // time the view loads.
            this.Loaded += TasksView_Loaded;

        }

        #region Implementation of ILicenseableObject
        public LicenseObjects LicenseObject { get; private set; }
        public bool IsEnabledWithCurrentLicense { get; set; }

        #endregion

        #region Implementation of IView

        Infrastructure.ViewModel.ViewModelBase IView.ViewModelReference { get; set; }

        public Infrastructure.View.Screen.IAwarenessScreenPart ViewModelReference
        {
            get { return this.DataContext as ViewModel.KernelAwarenessScreen.Tasks.TasksViewModel; }
            set { this.DataContext = value; }
        }

        #endregion

        internal void AutoFitView()
        {
            try
            {
                // Attached only for the length of this call, so the forced layout below refits the
                // headers; other layout updates do not trigger a refit.
                tasksGrid.LayoutUpdated += TasksGrid_LayoutUpdated;
                foreach (var col in tasksGrid.Columns)
                {
                    if (col != null)
                    {
                        col.Width = GridViewLength.Auto;
                    } 
                }
                // A synchronous no-op Invoke at Render priority makes the dispatcher first process
                // pending work at that priority or higher, including the layout caused by the Auto
                // widths, so LayoutUpdated fires while the handler is still attached.
                this.Dispatcher.Invoke(DispatcherPriority.Render, EmptyDelegate);
                tasksGrid.LayoutUpdated -= TasksGrid_LayoutUpdated;
            }
            catch (Exception)
            {}
        }

        private void TasksGrid_LayoutUpdated(object sender, EventArgs e)
        {

            AutoFit_SuperHeaders();
        }

        private void TasksGrid_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {

            AutoFit_SuperHeaders();
        }

        private void TasksGrid_ColumnWidthChanging(object sender, ColumnWidthChangingEventArgs e)
        {

            AutoFit_SuperHeaders();
        }

        private void TasksView_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            AutoFit_SuperHeaders();
        }

        /// <summary>
        /// Example: two "Stack" columns 80 and 120 wide give brd_Stack a width of 200; a group with
        /// no tagged columns gets 0, and null, non-string or other tags are skipped.
        /// </summary>
        private void AutoFit_SuperHeaders()
        {
            double tasksWidth = 0.0;
            double performanceWidth = 0.0;
            double stackWidth = 0.0;
            double queueWidth = 0.0;
            double semaphoreWidth = 0.0;

            foreach (GridViewColumn col in tasksGrid.Columns)
            {
                if ((col != null) && (col.Tag != null))
                {
                    var tag_string = col.Tag as string;
                    if (tag_string != null)
                    {
                        var curWidth = col.ActualWidth;
                        switch (tag_string)
                        {
                            case "Tasks":
                                tasksWidth += curWidth;
                                break;
                            case "Performance":
                                performanceWidth += curWidth;
                                break;
                            case "Stack":
                                stackWidth += curWidth;
                                break;
                            case "Queue":
                                queueWidth += curWidth;
                                break;
                            case "Semaphore":
                                semaphoreWidth += curWidth;
                                break;
                        }
                    }
                }
            }

            // All five borders are overwritten on every call, so widths never build up across
            // repeated refits.
            brd_Tasks.Width = tasksWidth;
            brd_Performance.Width = performanceWidth;
            brd_Stack.Width = stackWidth;
            brd_Queue.Width = queueWidth;
            brd_Semaphore.Width = semaphoreWidth;

        }
        /// <summary>
        /// Static no-op shared by all instances, used only as the Render-priority Invoke target in
        /// AutoFitView.
        /// </summary>
        private static Action EmptyDelegate = delegate() { };
    }
}
