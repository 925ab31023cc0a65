/*
 * A WPF user control that hosts the workspace explorer tree and a docking area. The constructor
 * registers a drop-query handler and a tree right-click handler, then shows, hides, enables or
 * disables import, export and oscilloscope controls from the license flags. During a drag, the
 * drop query rejects moves by source node type, target node type and drop position. A right-click
 * selects the item under the pointer and remembers it, so the next right-click can clear that
 * selection. The context-menu click then starts an in-place rename on that item when the rename
 * entry is chosen.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.Resources.Language;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using Caltalix.Ucprobe.Modules.Docking.WE.ViewModel;
using System.Windows.Threading;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.DragDrop;
using Caltalix.Ucprobe.Infrastructure.Model.WE.Interfaces;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;

namespace Caltalix.Ucprobe.Modules.Docking.WE.View
{
    /// <summary>
    /// Interaction logic for WorkspaceExplorer.xaml
    /// </summary>
    public partial class WorkspaceExplorer : UserControl, IView, ILicenseableObject
    {
        public WorkspaceExplorer()
        {
            InitializeComponent();

            // Passing true runs the handler even after an inner element has marked the query
            // handled, so every drop over this control is vetted here.
            AddHandler(RadDragAndDropManager.DropQueryEvent, new EventHandler<DragDropQueryEventArgs>(RadTreeView_DropQuery), true);
            // Registered on this tree only, so right-clicks on items in other trees are not affected.
            rtvWorkspaceExplorer.AddHandler(UIElement.MouseRightButtonDownEvent, new MouseButtonEventHandler(TreeViewItemMouseRightButtonDown), true);

            // The license flags are read only here, at construction, so the control reflects the
            // license as it stood when it was created.
            if (LicenseObject.OtherFeatures.HasFlag(LicenseDefinitions.OtherFeatures.ImportScreen))//Import data flag
                lblImportScreen.Visibility = Visibility.Visible;
            else
                lblImportScreen.Visibility = Visibility.Collapsed;

            if (LicenseObject.OtherFeatures.HasFlag(LicenseDefinitions.OtherFeatures.ExportScreen))//Export data flag
                lblExportScreen.Visibility = Visibility.Visible;
            else
                lblExportScreen.Visibility = Visibility.Collapsed;

            // The context-menu entries follow the same two flags as the labels above.
            if (LicenseObject.OtherFeatures.HasFlag(LicenseDefinitions.OtherFeatures.ImportScreen))//Context menu, import screen
                lblContextImport.Visibility = Visibility.Visible;
            else
                lblContextImport.Visibility = Visibility.Collapsed;

            if (LicenseObject.OtherFeatures.HasFlag(LicenseDefinitions.OtherFeatures.ExportScreen))//Context menu, export screen
                lblContextExport.Visibility = Visibility.Visible;
            else
                lblContextExport.Visibility = Visibility.Collapsed;

            // Without the oscilloscope chart license these controls stay visible but disabled,
            // unlike the import and export labels, which are collapsed.
            if (LicenseObject.Charts.HasFlag(LicenseDefinitions.Charts.Oscilloscope))
            {
                btnAddOscilloscopeScreen.IsEnabled = true;
                lblOscilloscope.IsEnabled = true;
            }
            else
            {
                btnAddOscilloscopeScreen.IsEnabled = false;
                lblOscilloscope.IsEnabled = false;
            }
        }

        #region IView

        /// <summary>
        /// Each get returns the shared static object from LicenseDefinitions, so this view holds no
        /// license state of its own.
        /// </summary>
        public LicenseObjects LicenseObject
        {
            get
            {
                return LicenseDefinitions.LicenseObjects;
            }
        }

        /// <summary>
        /// This plain auto-property is neither read nor written anywhere in this class.
        /// </summary>
        public bool IsEnabledWithCurrentLicense 
        { 
            get; 
            set; 
        }

        public ViewModelBase ViewModelReference
        {
            get
            {
                // This gives null when DataContext is unset or is not a ViewModelBase.
                return DataContext as ViewModelBase;
            }
            set
            {
                DataContext = value;
            }
        }

        #endregion IView

        public void AddViewToMainDockingElement(UserControl child)
        {
            // Invoke runs synchronously on the DockingManager's dispatcher thread, so callers on
            // other threads can add views, but they block until the child is added.
            DockingManager.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(delegate
            {
                DockingManager.Children.Add(child);
            }));
        }

        void RadTreeView_DropQuery(object sender, DragDropQueryEventArgs e)
        {
            // If either context is not an INode, the null check below rejects the drop.
            var dropTarget = e.Options.Destination.DataContext as INode;
            var sourceNode = e.Options.Source.DataContext as INode;
            // This is null when the destination is not a tree item, and then the drop-position
            // checks are skipped.
            var itemContainer = e.Options.Destination as Telerik.Windows.Controls.RadTreeViewItem;

            // The handler only ever sets QueryResult to false. Allowed drops keep the value the
            // event arrived with; for example, a DataNode dropped Before another DataNode passes
            // every check.
            if (dropTarget != null && sourceNode != null)
            {
                // This is tested first, so it overrides every source-type rule below.
                if (dropTarget.NodeType == NodeType.OSVScreen)
                    e.QueryResult = false; //nothing can be dropped onto an OSV screen
                else if (sourceNode.NodeType == NodeType.DataNode)
                {
                    if(dropTarget.NodeType != NodeType.DataNode)//a DataNode can only be dropped beside another DataNode
                        e.QueryResult = false;
                    else if (itemContainer != null && itemContainer.DropPosition == DropPosition.Inside) //Cant drop onto a DataNode
                        e.QueryResult = false;
                }
                else if (sourceNode.NodeType == NodeType.OSVScreen)
                {
                    // For example, an OSV screen dropped After a DataNode is rejected, Inside it
                    // is allowed, and onto a non-DataNode target it is allowed.
                    if (dropTarget.NodeType == NodeType.DataNode && itemContainer != null && itemContainer.DropPosition != DropPosition.Inside)//a screen dropped on a DataNode must go inside it
                        e.QueryResult = false;
                }
                else if (sourceNode.NodeType == NodeType.Screen)
                {
                    if (dropTarget.NodeType == NodeType.DataNode && itemContainer != null && itemContainer.DropPosition != DropPosition.Inside)//a screen dropped on a DataNode must go inside it
                        e.QueryResult = false;
                }
            }
            else
            {
                e.QueryResult = false;
            }
        }

        #region ContextMenu
        /// <summary>
        /// This holds the item selected by the previous right-click so that its selection can be
        /// cleared.
        /// </summary>
        private RadTreeViewItem lastRightClickedItem;
        private RadTreeViewItem ClickedTreeViewItem
        {
            // The result can be null when the menu did not open over a tree item, which
            // ContextMenuClick checks for.
            get { return ctxMnuWorkspaceExplorer.GetClickedElement<RadTreeViewItem>(); }
        }

        void TreeViewItemMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // If the same item is right-clicked again, it is deselected here and reselected below.
            if (lastRightClickedItem != null)
            {
                lastRightClickedItem.IsSelected = false;
            }

            var source = e.OriginalSource as DependencyObject;
            // ParentOfType walks up from the hit element. A click on empty tree space gives null,
            // so nothing is selected and the event stays unhandled.
            var treeViewItem = source != null ? source.ParentOfType<RadTreeViewItem>() : null;
            if (treeViewItem != null)
            {
                treeViewItem.IsSelected = true;
                lastRightClickedItem = treeViewItem;
                treeViewItem.Focus();
                
                // Marked handled only when the click was on a RadTreeViewItem.
                e.Handled = true;
            }
        }

        void ContextMenuClick(object sender, RoutedEventArgs e)
        {
            if (ClickedTreeViewItem == null)
            {
                return;
            }

            // OriginalSource is used because the click may bubble up from a nested menu item.
            var menuItem = e.OriginalSource as RadMenuItem;
            if (menuItem != null)
            {
                var header = menuItem.Header as string;
                // The match is made on the localized header text, so it depends on the rename
                // resource string being used as the menu header.
                if (header != null && header.Equals(Caltalix.Ucprobe.Infrastructure.Resources.Language.Infrastructure.Toolbar_tltRename))
                {
                    ClickedTreeViewItem.BeginEdit();
                }
            }
        }

        #endregion ContextMenu

        /// <summary>
        /// Source:http://developer.telerik.com/featured/196-pixels-to-success/
        /// This scroll Viewer is needed to have the size of the viewer equal to the content size
        /// </summary>
        private void CtrScrollViewerScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            var mScrollViewer = (ScrollViewer)sender;

            if (mScrollViewer != null)
            {
                // The viewer's width is copied from the tree. If the tree's Width is unset (NaN,
                // that is Auto), the viewer becomes Auto as well.
                mScrollViewer.Width = rtvWorkspaceExplorer.Width;
            }
        }
    }
}
