/*
 * Popup that lists the recordings of the TraceTrigger held in Tag and turns a picked entry into a
 * full file path. Each time it opens, it refills the list from the trigger's Archives, or closes
 * itself if there are none. Selecting an entry stores the built path in
 * TriggerViewModel.ContextMenuItemSelected, which the show-in-folder handler passes to the
 * trigger's command. Double-clicking builds the same path and hands it to the trigger's open
 * command.
 */
using System;
using System.Linq;
using Caltalix.Ucprobe.Common;
using Caltalix.Ucprobe.Controls.CustomControls.Writable.uCTrace.Trigger.Models;
using Caltalix.Ucprobe.Controls.CustomControls.Writable.uCTrace.Trigger.ViewModel;

namespace Caltalix.Ucprobe.Controls.CustomControls.Writable.uCTrace.Trigger.View
{
    /// <summary>
    /// Interaction logic for SelectFile.xaml
    /// </summary>
    public partial class SelectFile
    {
        public int Id;

        public SelectFile()
        {
            InitializeComponent();
        }

        private void ListViewItemMouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            #region Code

            // The item's Content is an archive name added in Popup_Opened, so ToString gives the
            // bare file name that ends the path.
            var fileName = (sender as System.Windows.Controls.ListViewItem).Content.ToString();

            var trace = Tag as TraceTrigger;
            // The path has the same layout as in listViewFiles_SelectionChanged: working
            // directory, fixed trace subfolder, trigger ID value, then file name. Keep both in
            // step, or opening and showing in folder would point at different files.
            var address = TriggerViewModel.WorkingDir + @"\Tracealyzer for uC-OS-III-Traces\uC-Probe\" + trace.TraceTrigs_Trig_ID.Valor + @"\" + fileName;

            trace.OpenRecordingCommand.Execute(address);

            #endregion
        }

        /// <summary>
        /// Shows the recording picked in the list (ContextMenuItemSelected, set on selection) in
        /// its folder.
        /// </summary>
        private void ShowInFolderClick(object sender, System.Windows.RoutedEventArgs e)
        {
            (Tag as TraceTrigger).ShowRecordingInWindowsExplorerCommand.Execute(TriggerViewModel.ContextMenuItemSelected);
        }

        public static void ShowUcTraceNotInsalledErrorMessage()
        {
            #region Code

            // Set Topmost so the message stays above other windows.
            new AlertWindow { Topmost = true, Message = "µC/Trace does not appear to be installed." }.Show();

            #endregion
        }

        private void Popup_Opened(object sender, EventArgs e)
        {
            #region Code

            var ent = Tag as TraceTrigger;
            var archives = ent.Archives;

            //At least 1 archive
            if (archives.Count < 1)
            {
                // With no archives, the popup closes itself instead of showing an empty list.
                IsOpen = false;
                return;
            }

            // The popup can open many times, so the list is cleared first; without this, each
            // opening would add the archives again.
            listViewFiles.Items.Clear();

            // Reverse yields the archives last to first, so the last entry of Archives is shown at
            // the top.
            foreach (var item in archives.Reverse())
            {
                listViewFiles.Items.Add(item);
            }

            #endregion
        }

        private void listViewFiles_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            #region Code

            // The selection can be null, for example after the list is cleared; the previously
            // stored path is then kept.
            if (listViewFiles.SelectedItem != null)
            {
                var trace = Tag as TraceTrigger;
                TriggerViewModel.ContextMenuItemSelected = TriggerViewModel.WorkingDir + @"\Tracealyzer for uC-OS-III-Traces\uC-Probe\" + trace.TraceTrigs_Trig_ID.Valor + @"\" + listViewFiles.SelectedItem; 
            }

            #endregion
        }
    }
}
