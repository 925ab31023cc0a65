/*
 * Diagram types built on Syncfusion: a connector view whose Visibility is bound two-way to the
 * Visibility property of its data context, a connector view model whose lock hook does nothing,
 * and a group view model. The group removes its members from the diagram's collections and applies
 * its lock state to its members and editing flags.
 */
using System.Windows;
using System.Collections.ObjectModel;
using Caltalix.Ucprobe.Infrastructure.ViewModel.Diagram;
using Syncfusion.Data.Extensions;
using Syncfusion.UI.Xaml.Diagram;
using System.Windows.Data;

namespace Caltalix.Ucprobe.Infrastructure.View.Diagram
{
    public class ConnectorView : Connector
    {
        public ConnectorView()
        {
            SetBinding(VisibilityProperty, new Binding { Path = new PropertyPath("Visibility"), Mode = BindingMode.TwoWay });
        }
    }

    public sealed class CustomDiagramConnector : ConnectorVM
    {
        protected override void SetLock()
        {
        }
    }

    public sealed class CustomDiagramGroup : GroupVM
    {
        public CustomDiagramGroup()
        {
            InitProperties();
        }

        /// <summary>
        /// Removes this group's nodes and connectors from the given collections. Each child group
        /// is emptied recursively before it is itself removed, so nested members go too. The
        /// group's own member lists are cleared last.
        /// </summary>
        public void DeleteGroup(ObservableCollection<CustomDiagramNode> nodeCollection,
            ObservableCollection<CustomDiagramConnector> connectorCollection, ObservableCollection<CustomDiagramGroup> groupCollection)
        {
            NodesE.ForEach(o => nodeCollection.Remove(o));
            ConnectorsE.ForEach(o => connectorCollection.Remove(o));
            foreach (var group in GroupsE)
            {
                group.DeleteGroup(nodeCollection, connectorCollection, groupCollection);
                groupCollection.Remove(group);
            }
            GroupsE.Clear();
            NodesE.Clear();
            ConnectorsE.Clear();
        }

        protected override void SetLock()
        {
            NodesE.ForEach(o => o.IsLocked = IsLocked);
            ConnectorsE.ForEach(o => o.IsLocked = IsLocked);
            GroupsE.ForEach(o => o.IsLocked = IsLocked);
            AllowDelete = !IsLocked;
            AllowDrag = !IsLocked;
            AllowMove = !IsLocked;
            AllowPortDrag = !IsLocked;
            AllowResize = !IsLocked;
            AllowRotate = !IsLocked;
            PortVisibility = IsLocked ? PortVisibility.Hidden : PortVisibility.Visible;
            if (IsLocked)
            {
                // Constraints are reset to None before ReadOnly is added, so ReadOnly is the only
                // flag left.
                Constraints = NodeConstraints.None;
                Constraints |= NodeConstraints.ReadOnly;
                IsSelected = false;
            }
            else
            {
                // Unlocking restores default constraints and selects the group.
                Constraints = NodeConstraints.Default;
                IsSelected = true;
            }
        }

        private void InitProperties()
        {

        }
    }
}
