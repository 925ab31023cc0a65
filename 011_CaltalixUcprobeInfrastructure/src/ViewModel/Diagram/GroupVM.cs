namespace Caltalix.Ucprobe.Infrastructure.ViewModel.Diagram
{
    using System.Collections.ObjectModel;
    using Caltalix.Ucprobe.Infrastructure.View.Diagram;
    using Syncfusion.UI.Xaml.Diagram;

    /// <summary>
    /// A group of nodes, connectors and groups of a screen diagram.
    /// </summary>
    public class GroupVM : NodeVM, IGroup
    {
        public GroupVM()
        {
            Nodes = new ObservableCollection<CustomDiagramNode>();
            Connectors = new ObservableCollection<CustomDiagramConnector>();
            Groups = new ObservableCollection<CustomDiagramGroup>();
        }

        public object Nodes { get; set; }

        public object Connectors { get; set; }

        public object Groups { get; set; }

        /// <summary>
        /// The members of the group, as typed collections (the same ones as Nodes, Connectors and
        /// Groups).
        /// </summary>
        public ObservableCollection<CustomDiagramNode> NodesE { get { return Nodes as ObservableCollection<CustomDiagramNode>; } }

        public ObservableCollection<CustomDiagramConnector> ConnectorsE { get { return Connectors as ObservableCollection<CustomDiagramConnector>; } }

        public ObservableCollection<CustomDiagramGroup> GroupsE { get { return Groups as ObservableCollection<CustomDiagramGroup>; } }
    }
}
