// Stand-in for Syncfusion Essential Studio for WPF (Syncfusion.SfDiagram.Wpf): the diagram's view
// models (nodes, connectors, groups, selector, annotations, ports, settings) as plain property
// holders that raise PropertyChanged. No layout or drawing logic.
using System.Collections.Generic;
using System.Globalization;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;
using Syncfusion.UI.Xaml.Diagram.Controls;

namespace Syncfusion.UI.Xaml.Diagram
{
    /// <summary>Base of the diagram's view models: raises PropertyChanged for their properties.</summary>
    public abstract class DiagramNotifier : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string name) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));

        /// <summary>Stores the value and raises PropertyChanged when it differs.</summary>
        protected void Set<T>(ref T field, T value, [CallerMemberName] string name = null)
        {
            if (Equals(field, value))
                return;
            field = value;
            OnPropertyChanged(name);
        }
    }

    public interface ISelectable
    {
        bool IsSelected { get; set; }
    }

    public interface INode : ISelectable
    {
        object Annotations { get; set; }

        NodeConstraints Constraints { get; set; }

        double OffsetX { get; set; }

        double OffsetY { get; set; }

        double UnitWidth { get; set; }

        double UnitHeight { get; set; }
    }

    public interface IConnector : ISelectable
    {
    }

    public interface IGroup : INode
    {
    }

    public interface IGroupable : ISelectable
    {
    }

    public interface IAnnotation
    {
        object Content { get; set; }
    }

    public interface IPort
    {
        PortVisibility PortVisibility { get; set; }
    }

    public interface IConnectorSegment
    {
    }

    /// <summary>A node: position, size, content, ports and annotations.</summary>
    public class NodeViewModel : DiagramNotifier, INode, IGroupable
    {
        private string id;
        private double offsetX, offsetY, unitWidth, unitHeight, rotateAngle;
        private object content, shape, annotations, ports;
        private DataTemplate contentTemplate;
        private Style shapeStyle;
        private NodeConstraints constraints = NodeConstraints.Default;
        private int zIndex;
        private bool isSelected;
        private PortVisibility portVisibility = PortVisibility.Visible;
        private Point pivot = new Point(0.5, 0.5);

        public string ID { get => id; set => Set(ref id, value); }
        public double OffsetX { get => offsetX; set => Set(ref offsetX, value); }
        public double OffsetY { get => offsetY; set => Set(ref offsetY, value); }
        public double UnitWidth { get => unitWidth; set => Set(ref unitWidth, value); }
        public double UnitHeight { get => unitHeight; set => Set(ref unitHeight, value); }
        public double RotateAngle { get => rotateAngle; set => Set(ref rotateAngle, value); }
        public Point Pivot { get => pivot; set => Set(ref pivot, value); }
        public object Content { get => content; set => Set(ref content, value); }
        public DataTemplate ContentTemplate { get => contentTemplate; set => Set(ref contentTemplate, value); }
        public object Shape { get => shape; set => Set(ref shape, value); }
        public Style ShapeStyle { get => shapeStyle; set => Set(ref shapeStyle, value); }
        public NodeConstraints Constraints { get => constraints; set => Set(ref constraints, value); }
        public object Annotations { get => annotations; set => Set(ref annotations, value); }
        public object Ports { get => ports; set => Set(ref ports, value); }
        public int ZIndex { get => zIndex; set => Set(ref zIndex, value); }
        public bool IsSelected { get => isSelected; set => Set(ref isSelected, value); }
        public PortVisibility PortVisibility { get => portVisibility; set => Set(ref portVisibility, value); }
    }

    /// <summary>A line between two nodes or points.</summary>
    public class ConnectorViewModel : DiagramNotifier, IConnector, IGroupable
    {
        private string id;
        private object sourceNode, targetNode, annotations, segments;
        private Point sourcePoint, targetPoint;
        private ConnectorConstraints constraints = ConnectorConstraints.Default;
        private int zIndex;
        private bool isSelected;
        private Style connectorGeometryStyle;

        public string ID { get => id; set => Set(ref id, value); }
        public object SourceNode { get => sourceNode; set => Set(ref sourceNode, value); }
        public object TargetNode { get => targetNode; set => Set(ref targetNode, value); }
        public Point SourcePoint { get => sourcePoint; set => Set(ref sourcePoint, value); }
        public Point TargetPoint { get => targetPoint; set => Set(ref targetPoint, value); }
        public object Segments { get => segments; set => Set(ref segments, value); }
        public object Annotations { get => annotations; set => Set(ref annotations, value); }
        public ConnectorConstraints Constraints { get => constraints; set => Set(ref constraints, value); }
        public int ZIndex { get => zIndex; set => Set(ref zIndex, value); }
        public bool IsSelected { get => isSelected; set => Set(ref isSelected, value); }
        public Style ConnectorGeometryStyle { get => connectorGeometryStyle; set => Set(ref connectorGeometryStyle, value); }

        /// <summary>
        /// In this stub these are plain auto-properties, unlike the ones above, so setting one
        /// raises no PropertyChanged and attaches nothing. In the library, by contrast, setting a
        /// connector's source or target node, port or connector ID reconnects that connector in a
        /// diagram that is shown.
        /// </summary>
        public object SourceNodeID { get; set; }
        public object TargetNodeID { get; set; }
        public NodePortViewModel SourcePort { get; set; }
        public NodePortViewModel TargetPort { get; set; }
        public object SourcePortID { get; set; }
        public object TargetPortID { get; set; }
        public object SourceConnector { get; set; }
        public object TargetConnector { get; set; }
        public object SourceConnectorID { get; set; }
        public object TargetConnectorID { get; set; }
        public object SourceDecorator { get; set; }
        public object TargetDecorator { get; set; }
        public Point SourceDecoratorPivot { get; set; }
        public Point TargetDecoratorPivot { get; set; }
        public double SourcePadding { get; set; }
        public double TargetPadding { get; set; }
        public double CornerRadius { get; set; }
        public double BridgeSpace { get; set; }
        public double HitPadding { get; set; }
        public AnnotationConstraints AnnotationConstraints { get; set; } = AnnotationConstraints.Default;
        public BezierSmoothness BezierSmoothness { get; set; }
    }

    /// <summary>A node that holds other nodes, connectors and groups.</summary>
    public class GroupViewModel : NodeViewModel, IGroup
    {
        private object nodes, connectors, groups;

        public object Nodes { get => nodes; set => Set(ref nodes, value); }
        public object Connectors { get => connectors; set => Set(ref connectors, value); }
        public object Groups { get => groups; set => Set(ref groups, value); }
    }

    /// <summary>The selection: the nodes, connectors and groups selected.</summary>
    public class SelectorViewModel : DiagramNotifier
    {
        private object nodes, connectors, groups;
        private SelectorConstraints selectorConstraints = SelectorConstraints.Default;
        private double offsetX, offsetY, unitWidth, unitHeight, rotateAngle;

        public object Nodes { get => nodes; set => Set(ref nodes, value); }
        public object Connectors { get => connectors; set => Set(ref connectors, value); }
        public object Groups { get => groups; set => Set(ref groups, value); }
        public SelectorConstraints SelectorConstraints { get => selectorConstraints; set => Set(ref selectorConstraints, value); }
        public double OffsetX { get => offsetX; set => Set(ref offsetX, value); }
        public double OffsetY { get => offsetY; set => Set(ref offsetY, value); }
        public double UnitWidth { get => unitWidth; set => Set(ref unitWidth, value); }
        public double UnitHeight { get => unitHeight; set => Set(ref unitHeight, value); }
        public double RotateAngle { get => rotateAngle; set => Set(ref rotateAngle, value); }
        public ToolTipSettings ToolTip { get; set; } = new ToolTipSettings();
    }

    /// <summary>The tool tip of the selection and how it shows.</summary>
    public class ToolTipSettings : DiagramNotifier
    {
        private ToolTipConstraints constraints = ToolTipConstraints.Default;

        public ToolTipConstraints Constraints { get => constraints; set => Set(ref constraints, value); }
    }

    /// <summary>A text annotation of a node or connector.</summary>
    public class AnnotationEditorViewModel : DiagramNotifier, IAnnotation
    {
        private object content;
        private ContentEditorMode mode;
        private double rotateAngle;
        private AnnotationConstraints constraints = AnnotationConstraints.Default;
        private Point offset = new Point(0.5, 0.5);
        private bool readOnly;
        private Visibility visibility = Visibility.Visible;

        public bool ReadOnly { get => readOnly; set => Set(ref readOnly, value); }
        public Visibility Visibility { get => visibility; set => Set(ref visibility, value); }
        public object Content { get => content; set => Set(ref content, value); }
        public ContentEditorMode Mode { get => mode; set => Set(ref mode, value); }
        public double RotateAngle { get => rotateAngle; set => Set(ref rotateAngle, value); }
        public AnnotationConstraints Constraints { get => constraints; set => Set(ref constraints, value); }
        public Point Offset { get => offset; set => Set(ref offset, value); }
    }

    /// <summary>A connection point on a node, placed by offsets relative to the node's size.</summary>
    public class NodePortViewModel : DiagramNotifier, IPort
    {
        private object node;
        private double nodeOffsetX, nodeOffsetY;
        private PortVisibility portVisibility = PortVisibility.Visible;

        public string Key { get; set; }
        public object Node { get => node; set => Set(ref node, value); }
        public double NodeOffsetX { get => nodeOffsetX; set => Set(ref nodeOffsetX, value); }
        public double NodeOffsetY { get => nodeOffsetY; set => Set(ref nodeOffsetY, value); }
        public PortVisibility PortVisibility { get => portVisibility; set => Set(ref portVisibility, value); }
    }

    /// <summary>A length that may be left unset (NaN).</summary>
    public struct DoubleExt
    {
        private readonly double value;

        public DoubleExt(double value)
        {
            this.value = value;
        }

        public static implicit operator double(DoubleExt length) => length.value;

        public static implicit operator DoubleExt(double value) => new DoubleExt(value);

        /// <summary>Reads a length written by ToString; the result is set only on success.</summary>
        public static bool TryParse(string text, ref DoubleExt result)
        {
            if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double parsed))
                return false;
            result = new DoubleExt(parsed);
            return true;
        }

        public override string ToString() => value.ToString("R", CultureInfo.InvariantCulture);
    }

    /// <summary>Whether a segment may be edited.</summary>
    public enum Editable
    {
        Default,
        Yes,
        No
    }

    /// <summary>Base of the connector segments.</summary>
    public abstract class ConnectorSegmentBase : IConnectorSegment
    {
        public BezierSmoothness BezierSmoothness { get; set; }

        public SegmentConstraints Constraints { get; set; } = SegmentConstraints.Default;
    }

    public class StraightSegment : ConnectorSegmentBase
    {
        public Point Point { get; set; }
    }

    public class OrthogonalSegment : ConnectorSegmentBase
    {
        public DoubleExt Length { get; set; }

        public OrthogonalDirection Direction { get; set; }

        public Editable Editable { get; set; }
    }

    public class CubicCurveSegment : ConnectorSegmentBase
    {
        public Point Point1 { get; set; }

        public Point Point2 { get; set; }

        public Point Point3 { get; set; }

        public Point Point { get; set; }

        public Vector Vector1 { get; set; }

        public Vector Vector2 { get; set; }

        public Editable Editable { get; set; }
    }

    /// <summary>A length and the unit it is given in.</summary>
    public class LengthUnit
    {
        public LengthUnits Unit { get; set; }
    }

    /// <summary>The grid lines of one axis.</summary>
    public class Gridlines
    {
        public Style LineStyle { get; set; }

        public DoubleCollection LinesInterval { get; set; }

        public List<double> SnapInterval { get; set; }

        public Brush LineStroke { get; set; }
    }

    /// <summary>What the dragged objects snap to.</summary>
    public class SnapSettings
    {
        public SnapConstraints SnapConstraints { get; set; }

        public double SnapAngle { get; set; }

        public Gridlines HorizontalGridlines { get; set; }

        public Gridlines VerticalGridlines { get; set; }

        public SnapToObject SnapToObject { get; set; }
    }

    /// <summary>The page the diagram is drawn on.</summary>
    public class PageSettings
    {
        public LengthUnit Unit { get; set; }

        public bool MultiplePage { get; set; }

        public bool ShowPageBreaks { get; set; }

        public Brush PageBackground { get; set; }

        public Brush PageBorderBrush { get; set; }

        public double PageWidth { get; set; }

        public double PageHeight { get; set; }

        public Thickness PageBorderThickness { get; set; }

        public Thickness PrintMargin { get; set; }
    }

    /// <summary>How far the diagram scrolls.</summary>
    public class ScrollSettings
    {
        public ScrollLimit ScrollLimit { get; set; }

        public ScrollLimit AutoScrollLimit { get; set; }

        public ScrollLimit DragLimit { get; set; }

        public Rect ScrollableArea { get; set; }
    }
}
