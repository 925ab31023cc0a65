/*
 * Modal dialog that edits the snap and grid settings of the diagram selected in the
 * ToolbarMenuViewModel set as its DataContext. On load it copies the diagram's snap-to-object,
 * snap-to-grid, snap-to-angle and grid-line flags, plus its tolerance and angle values, into the
 * dialog's controls. OK writes the control values back to the same diagram and closes; Cancel
 * closes without writing. If the DataContext is not a ToolbarMenuViewModel, no diagram is read or
 * changed.
 */
using System.Windows;
using System.Windows.Controls;
using Caltalix.Ucprobe.Modules.Menu.ViewModel;

namespace Caltalix.Ucprobe.Modules.Menu.View
{
    /// <summary>
    /// Interaction logic for SnapAndGridSettings.xaml
    /// </summary>
    public partial class SnapAndGridSettings : Window
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public SnapAndGridSettings()
        {
            InitializeComponent();
            // Values are read on Loaded rather than here because a caller using an object
            // initializer, as the Menu launcher does, assigns DataContext only after this
            // constructor returns.
            Loaded += SnapAndGridSettings_Loaded;
        }

        /// <summary>
        /// Go the ViewModel and read all the values currently setup for the RDiagram Being Shown.
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">Event Arguments.</param>
        private void SnapAndGridSettings_Loaded(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as ToolbarMenuViewModel;
            if (viewModel != null)
            {
                var snapObject = viewModel.SelectedDiagram.SnapToObject;
                var snapToGrid = viewModel.SelectedDiagram.SnapToGrid;
                var snapToAngle = viewModel.SelectedDiagram.SnapToAngle;
                var gridsLines = viewModel.SelectedDiagram.GridLines;
                var tolerance = viewModel.SelectedDiagram.SnapTolerance;
                var snapAngle = viewModel.SelectedDiagram.SnapToAngleValue;
                chkSnapObject.IsChecked = snapObject;
                chkSnapGrid.IsChecked = snapToGrid;
                chkSnapAngle.IsChecked = snapToAngle;
                chkGridLines.IsChecked = gridsLines;
                txtSnapTolerance.Value = tolerance;
                txtSnapAngle.Value = snapAngle;
            }
        }

        /// <summary>
        /// Save the Settings for the RDiagram Being Shown.
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">Event Arguments.</param>
        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as ToolbarMenuViewModel;
            if (viewModel != null)
            {
                // An indeterminate (null) checkbox state is saved as false, so a box left
                // indeterminate switches that snap option off.
                var snapObject = chkSnapObject.IsChecked != null && (bool)chkSnapObject.IsChecked;
                var snapToGrid = chkSnapGrid.IsChecked != null && (bool)chkSnapGrid.IsChecked;
                var snapToAngle = chkSnapAngle.IsChecked != null && (bool)chkSnapAngle.IsChecked;
                var showGridLines = chkGridLines.IsChecked != null && (bool)chkGridLines.IsChecked;
                // The numeric controls' values are cast to int before being stored, so a value
                // such as 5.7 would be saved as 5.
                var tolerance = (int)txtSnapTolerance.Value;
                var snapAngle = (int)txtSnapAngle.Value;
                viewModel.SelectedDiagram.SnapToObject = snapObject;
                viewModel.SelectedDiagram.SnapToGrid = snapToGrid;
                viewModel.SelectedDiagram.SnapToAngleValue = snapAngle;
                viewModel.SelectedDiagram.SnapToAngle = snapToAngle;
                viewModel.SelectedDiagram.GridLines = showGridLines;
                viewModel.SelectedDiagram.SnapTolerance = tolerance;
            }
            // The dialog closes even when nothing was saved because the DataContext was of another
            // type.
            Close();
        }

        /// <summary>
        /// Close this Window.
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">Event Arguments.</param>
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is written back here, so all edits made in the dialog are discarded.
            Close();
        }
    }
}
