namespace Caltalix.Ucprobe.Infrastructure.ViewModel.Diagram
{
    using System.Collections.ObjectModel;
    using Syncfusion.UI.Xaml.Diagram;
    using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;

    /// <summary>
    /// A connector between nodes of a screen diagram.
    /// </summary>
    public class ConnectorVM : ConnectorViewModel
    {
        private ConnectType type;

        /// <summary>
        /// How the connector is routed. Setting it replaces the segments with a single segment of
        /// that kind, so the path is routed anew.
        /// </summary>
        public ConnectType Type
        {
            get { return type; }
            set
            {
                type = value;
                IConnectorSegment segment;
                switch (value)
                {
                    case ConnectType.Orthogonal:
                        segment = new OrthogonalSegment();
                        break;
                    case ConnectType.Bezier:
                        segment = new CubicCurveSegment();
                        break;
                    default:
                        segment = new StraightSegment();
                        break;
                }
                Segments = new ObservableCollection<IConnectorSegment> { segment };
                OnPropertyChanged(nameof(Type));
            }
        }
    }
}
