/*
 * Builds one screen that shows up to nine kernel awareness parts, each held in its own named
 * content slot from the markup. A caller hands in each part's view through AddAwarenessPart, which
 * puts the view into the slot that matches the part. When the selected item in the screen's tab
 * control changes, the handler finds which part view the new item holds and reports that part to
 * the OS2_KA_ViewModel. The view model is kept as the DataContext, so the handler does nothing
 * until a view model of that type has been assigned.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using Caltalix.Ucprobe.Infrastructure.License;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using Caltalix.Ucprobe.Modules.Docking.Screens.View.OS2.KA.Constants;
using Caltalix.Ucprobe.Modules.Docking.Screens.View.OS2.KA.EventFlags;
using Caltalix.Ucprobe.Modules.Docking.Screens.View.OS2.KA.Mailboxes;
using Caltalix.Ucprobe.Modules.Docking.Screens.View.OS2.KA.MemoryPartitions;
using Caltalix.Ucprobe.Modules.Docking.Screens.View.OS2.KA.MsgQ;
using Caltalix.Ucprobe.Modules.Docking.Screens.View.OS2.KA.Mutexes;
using Caltalix.Ucprobe.Modules.Docking.Screens.View.OS2.KA.Semaphores;
using Caltalix.Ucprobe.Modules.Docking.Screens.View.OS2.KA.Tasks;
using Caltalix.Ucprobe.Modules.Docking.Screens.View.OS2.KA.Timers;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.OS2.KA;
using Syncfusion.Windows.Tools.Controls;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.View.OS2.KA
{
    /// <summary>
    /// Interaction logic for OS2_KernelAwareness_ScreenView.xaml
    /// </summary>
    [SuppressMessage("Microsoft.Reliability", "CA2001:AvoidCallingProblematicMethods")]
    public partial class OS2_KernelAwareness_ScreenView : IView
    {
        /// <summary>
        /// Instantiates an instance of <see cref="OS2_KernelAwareness_ScreenView"/>
        /// </summary>
        public OS2_KernelAwareness_ScreenView()
        {
            InitializeComponent();
        }

        public LicenseObjects LicenseObject { get; private set; }

        public bool IsEnabledWithCurrentLicense { get; set; }

        /// <summary>
        /// Stored as the DataContext, so bindings in the markup and this property always refer to
        /// the same object. The getter returns null when the DataContext is not a ViewModelBase.
        /// </summary>
        public ViewModelBase ViewModelReference
        {
            get { return DataContext as ViewModelBase; }
            set { DataContext = value; }
        }

        /// <summary>
        /// A part value that matches no case falls through and changes nothing. Calling this again
        /// for the same part replaces the view already in that slot.
        /// </summary>
        internal void AddAwarenessPart(KernelAwarenessPart part, UIElement view)
        {
            switch (part) {
                case KernelAwarenessPart.Constants:
                    constantsPart.Content = view;
                    break;
                case KernelAwarenessPart.EventFlags:
                    eventFlagsPart.Content = view;
                    break;
                case KernelAwarenessPart.Mailboxes:
                    mailboxesPart.Content = view;
                    break;
                case KernelAwarenessPart.MemoryPartitions:
                    memoryPartitionsPart.Content = view;
                    break;
                case KernelAwarenessPart.MessageQueues:
                    messageQueuesPart.Content = view;
                    break;
                case KernelAwarenessPart.Mutexes:
                    mutexesPart.Content = view;
                    break;
                case KernelAwarenessPart.Semaphores:
                    semaphoresPart.Content = view;
                    break;
                case KernelAwarenessPart.Tasks:
                    tasksPart.Content = view;
                    break;
                case KernelAwarenessPart.Timers:
                    timersPart.Content = view;
                    break;
            }
        }

        /// <summary>
        /// Expects each selected item's Content to be a ScrollViewer wrapping a ContentControl, and
        /// goes by the type of that control's content.
        /// </summary>
        private void RtcSettingsSelectedItemChangedEvent(object sender, SelectedItemChangedEventArgs e)
        {
            var item = e.NewSelectedItem;
            var viewModel = ViewModelReference as OS2_KA_ViewModel;
            
            // A cleared selection (null item) or a view model of another type ends the handler
            // without notifying anyone.
            if (viewModel != null && item != null) {
                // Tasks is the fallback. If the ContentControl holds something that is none of the
                // nine view types, Tasks is still reported.
                var selectedType = KernelAwarenessPart.Tasks;
                // If the item does not have the ScrollViewer and ContentControl structure,
                // SetEnabledFeature is not called at all. This differs from the Tasks fallback
                // above, which only applies once both casts succeed.
                var scrollViewer = item.Content as System.Windows.Controls.ScrollViewer;
                if (scrollViewer != null) {
                    var content = scrollViewer.Content as System.Windows.Controls.ContentControl;
                    if (content != null) {
                        if (content.Content is OS2_KA_Constants_View) {
                            selectedType = KernelAwarenessPart.Constants;
                        } else if (content.Content is OS2_KA_EventFlags_View) {
                            selectedType = KernelAwarenessPart.EventFlags;
                        } else if (content.Content is OS2_KA_Mailboxes_View) {
                            selectedType = KernelAwarenessPart.Mailboxes;
                        } else if (content.Content is OS2_KA_MemoryPartitions_View) {
                            selectedType = KernelAwarenessPart.MemoryPartitions;
                        } else if (content.Content is OS2_KA_MsgQ_View) {
                            selectedType = KernelAwarenessPart.MessageQueues;
                        } else if (content.Content is OS2_KA_Mutexes_View) {
                            selectedType = KernelAwarenessPart.Mutexes;
                        } else if (content.Content is OS2_KA_Semaphores_View) {
                            selectedType = KernelAwarenessPart.Semaphores;
                        } else if (content.Content is OS2_KA_Tasks_View) {
                            selectedType = KernelAwarenessPart.Tasks;
                        } else if (content.Content is OS2_KA_Timers_View) {
                            selectedType = KernelAwarenessPart.Timers;
                        }
                        // Called once for each selection change that passes all the checks, with
                        // the part resolved above.
                        viewModel.SetEnabledFeature(selectedType);
                    }
                }
            }
        }
    }
}
