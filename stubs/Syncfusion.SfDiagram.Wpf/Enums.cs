// Stand-in for Syncfusion Essential Studio for WPF (Syncfusion.SfDiagram.Wpf): the diagram's
// constraint flags and option enums.
using System;

namespace Syncfusion.UI.Xaml.Diagram
{
    /// <summary>
    /// Flag and option enums for the diagram, its tools and its editors. Each Flags enum's Default
    /// is an OR of its own members: NodeConstraints.Default has every flag except ReadOnly, and
    /// GraphConstraints.Default is Undoable with PageEditable. SnapConstraints.All is all four line
    /// flags, and PortVisibility.Invisible equals Hidden, which is 0.
    /// </summary>
    [Flags]
    public enum NodeConstraints
    {
        None = 0,
        Selectable = 1,
        Draggable = 2,
        Resizable = 4,
        Rotatable = 8,
        Connectable = 16,
        Delete = 32,
        Editable = 64,
        ReadOnly = 128,
        Default = Selectable | Draggable | Resizable | Rotatable | Connectable | Delete | Editable
    }

    [Flags]
    public enum ConnectorConstraints
    {
        None = 0,
        Selectable = 1,
        Draggable = 2,
        DragSourceEnd = 4,
        DragTargetEnd = 8,
        Delete = 16,
        Editable = 32,
        Default = Selectable | Draggable | DragSourceEnd | DragTargetEnd | Delete | Editable
    }

    [Flags]
    public enum SelectorConstraints
    {
        None = 0,
        Resizer = 1,
        Rotator = 2,
        QuickCommands = 4,
        Tooltip = 8,
        Default = Resizer | Rotator | QuickCommands | Tooltip
    }

    [Flags]
    public enum GraphConstraints
    {
        None = 0,
        Bridging = 1,
        Undoable = 2,
        PageEditable = 4,
        PanRails = 8,
        RestrictPageDragging = 16,
        MinZoomPercent = 32,
        Default = Undoable | PageEditable
    }

    [Flags]
    public enum SnapConstraints
    {
        None = 0,
        ShowHorizontalLines = 1,
        ShowVerticalLines = 2,
        SnapToHorizontalLines = 4,
        SnapToVerticalLines = 8,
        ShowLines = ShowHorizontalLines | ShowVerticalLines,
        SnapToLines = SnapToHorizontalLines | SnapToVerticalLines,
        All = ShowLines | SnapToLines
    }

    [Flags]
    public enum AnnotationConstraints
    {
        None = 0,
        Selectable = 1,
        Draggable = 2,
        Resizable = 4,
        Rotatable = 8,
        Editable = 16,
        Default = Editable
    }

    [Flags]
    public enum ToolTipConstraints
    {
        None = 0,
        Inherit = 1,
        Default = Inherit
    }

    [Flags]
    public enum SegmentConstraints
    {
        None = 0,
        Draggable = 1,
        Default = Draggable
    }

    /// <summary>When the ports of a node are shown.</summary>
    [Flags]
    public enum PortVisibility
    {
        Hidden = 0,
        Invisible = Hidden,
        Visible = 1,
        Hover = 2,
        PortHover = 4,
        ValidConnection = 8
    }

    /// <summary>What a dragged object snaps to.</summary>
    public enum SnapToObject
    {
        None,
        Node,
        Connector,
        All
    }

    /// <summary>What the pointer does on the diagram.</summary>
    [Flags]
    public enum Tool
    {
        None = 0,
        ZoomPan = 1,
        SingleSelect = 2,
        MultipleSelect = 4,
        DrawOnce = 8,
        ContinuesDraw = 16,
        Default = SingleSelect | MultipleSelect
    }

    /// <summary>The kind of object the drawing tools draw.</summary>
    public enum DrawingTool
    {
        Node,
        Connector,
        FreeHand
    }

    public enum ConnectorType
    {
        Straight,
        Segmented,
        Bezier
    }

    public enum ScrollLimit
    {
        Infinity,
        Diagram,
        Content,
        Limited
    }

    public enum LengthUnits
    {
        Pixel,
        Inches,
        Centimeters,
        Millimeters,
        Points
    }

    public enum OrthogonalDirection
    {
        Left,
        Top,
        Right,
        Bottom
    }

    public enum BezierSmoothness
    {
        None,
        SymmetricDistance,
        SymmetricAngle,
        Default
    }

    public enum SymbolDropMode
    {
        Copy,
        Cancel
    }

    public enum FitToPage
    {
        FitContentToPage,
        FitContentToWidth,
        FitContentToHeight
    }

    public enum ZoomCommand
    {
        Zoom,
        ZoomIn,
        ZoomOut,
        ZoomTo
    }

    public enum NodeChangedInteractionState
    {
        Dragging,
        Dragged,
        SizeChanging,
        SizeChanged,
        Rotating,
        Rotated
    }
}

namespace Syncfusion.UI.Xaml.Diagram.Controls
{
    /// <summary>How an annotation's text is edited.</summary>
    public enum ContentEditorMode
    {
        Normal,
        Edit,
        Text,
        SingleClick
    }
}
