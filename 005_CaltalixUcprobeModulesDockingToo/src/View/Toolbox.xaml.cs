/*
 * Lets the user drag items from list boxes inside this user control using RadDragAndDropManager.
 * The constructor loads the XAML and then registers handlers for the query, drag-info and
 * drop-info routed events. OnDragQuery sets the drag payload and builds a tree-view drag cue.
 * OnDragInfo then updates the cue's hint text while the pointer moves over targets, and on
 * completion it turns a ProbeControl payload into a "type,isDrawing" string. The view model is
 * stored as the control's DataContext.
 */
using System.Windows.Controls;
using System.Windows;
using Telerik.Windows.Controls.DragDrop;
using Telerik.Windows.Controls.TreeView;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.View.Extensions;
using Caltalix.Ucprobe.Modules.Docking.Toolbox.ViewModel;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.ViewModel;

namespace Caltalix.Ucprobe.Modules.Docking.Toolbox.View
{
    public partial class Toolbox : UserControl, IView, ILicenseableObject
    {
        
        #region Constructor
        public Toolbox()
        {
            InitializeComponent();
            // Registers the drag-and-drop handlers once per instance; none of them are removed
            // later.
            Init();
        }
        #endregion

        #region Eventhandler
        private void CtrScrollViewerScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            ScrollViewer scrollViewer = (ScrollViewer)sender;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Freigabeobjekt mit dem bestimmt wird ob das View freigegeben (unlocked) ist
        /// </summary>
        public LicenseObjects LicenseObject { private set; get; }

        public bool IsEnabledWithCurrentLicense { get; set; }

        public ViewModelBase ViewModelReference
        {
            get
            {
                // Yields null whenever the DataContext is not a ViewModelBase.
                return this.DataContext as ViewModelBase;
            }
            set
            {
                this.DataContext = value;
            }
        }
        #endregion

        #region Private Methods
        private void Init()
        {
            InitDragAndDropProperties();
        }

        #region RDragAndDrop
        /// <summary>
        /// The handlers are attached as routed-event handlers on the whole control, so they receive
        /// the events raised by the list boxes nested inside it.
        /// </summary>
        private void InitDragAndDropProperties()
        {
            // subscribe to the querry event
            this.AddHandler(RadDragAndDropManager.DragQueryEvent, new System.EventHandler<DragDropQueryEventArgs>(this.OnDragQuery));

            // subscribe to the drag info event
            this.AddHandler(RadDragAndDropManager.DragInfoEvent, new System.EventHandler<DragDropEventArgs>(this.OnDragInfo));

            // subscribe to the drop info event
            this.AddHandler(RadDragAndDropManager.DropInfoEvent, new System.EventHandler<DragDropEventArgs>(this.OnDropInfo));
        }

        /// <summary>
        /// Called when [drag query].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="Telerik.Windows.Controls.DragDrop.DragDropQueryEventArgs" /> instance containing the event data.</param>
        private void OnDragQuery(object sender, DragDropQueryEventArgs args)
        {
            // Walks up from the pressed ListBoxItem to the ListBox that owns it; if no ListBox is
            // found, no payload or cue is set, but the query is still answered below.
            var dragItem = (args.Options.Source as ListBoxItem).FindItemsControlParent() as ListBox;
            if (dragItem != null)
            {
                switch (args.Options.Status)
                {
                    case DragStatus.DragQuery:
                       // Only the single SelectedItem becomes the payload, while the cue below
                       // displays every item in SelectedItems.
                       args.Options.Payload = dragItem.SelectedItem;

                        var dragCue = new TreeViewDragCue
                        {
                            ItemTemplate = this.Resources["DataItemTemplate"] as DataTemplate,
                            ItemsSource = dragItem.SelectedItems
                        };

                        // Set the drag cue
                        args.Options.DragCue = dragCue;
                        args.Options.ArrowCue = RadDragAndDropManager.GenerateArrowCue();
                        // Makes the arrow partly see-through.
                        args.Options.ArrowCue.Opacity = 0.75;
                        break;
                }
            }
            // mark the event as handled so it does no longer propagate
            args.Handled = true;
            // Accepts every drag query, whatever the status and whether or not a source list was
            // found.
            args.QueryResult = true;
        }

        private void OnDragInfo(object sender, DragDropEventArgs e)
        {
            var dragCue = e.Options.DragCue as TreeViewDragCue;
            if (dragCue != null)
            {
                switch (e.Options.Status)
                {
                    case DragStatus.DropPossible:
                        {
                            // For a ProbeControl named "Gauge", the hint format receives "Gauge"
                            // as argument 0 and "DataScreen" as argument 1.
                            string dataScreenHeader = GetDataScreenHeader(e.Options.Destination);
                            string dragItemName = GetDraggedControlName(e.Options.Payload);
                            string dragAndDropHint = Caltalix.Ucprobe.Infrastructure.Resources.Language.Infrastructure.Toolbox_DragAndDropHint;
                            dragAndDropHint = string.Format(dragAndDropHint, dragItemName, dataScreenHeader);
                            dragCue.DragActionContent = dragAndDropHint;
                            dragCue.IsDropPossible = true;
                        }
                        break;
                    case DragStatus.DragQuery:
                        break;
                    case DragStatus.DragComplete:
                        var probeControl = e.Options.Payload as ProbeControl;
                        if (probeControl != null)
                        {
                            // Replaces the object payload with a string; for Type "Led" and
                            // IsDrawing true this gives "Led,True".
                            e.Options.Payload = probeControl.Type + "," + probeControl.IsDrawing.ToString();
                        }
                        break;
                    case DragStatus.DropImpossible:
                        // Clears the hint over a target that refuses the drop.
                        dragCue.DragActionContent = null;
                        dragCue.IsDropPossible = false;
                        break;
                }
            }
        }

        private string GetDraggedControlName(object item)
        {
            ProbeControl probeControl = item as ProbeControl;
            // Returns an empty string when the payload is not a ProbeControl.
            var probeControlName = string.Empty;

            if (probeControl != null)
            {
                probeControlName = probeControl.Name;
            }
            return probeControlName;
        }

        private string GetDataScreenHeader(FrameworkElement frameworkElement)
        {
            // Ignores its argument and returns the same fixed header for every target.
            return "DataScreen";
        }

        /// <summary>
        /// Called when [drop info].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Telerik.Windows.Controls.DragDrop.DragDropEventArgs" /> instance containing the event data.</param>
        private void OnDropInfo(object sender, DragDropEventArgs e)
        {
            // Only ProbeControl payloads reach the status switch.
            if (e.Options.Payload is ProbeControl)
            {
                switch (e.Options.Status)
                {
                    case DragStatus.DropSourceQuery:
                        break;
                    case DragStatus.DropPossible:
                        break;
                    case DragStatus.DropImpossible:
                        break;
                    case DragStatus.DropComplete:
                        break;
                    case DragStatus.DropCancel:
                        break;
                }
            }
        }
        #endregion
        #endregion
    }
}
