/*
 * Holds one set of editable appearance, geometry and connector values for the current selection in
 * a diagram, and copies each changed value onto the selected items. SetDiagram has to run first:
 * it builds the selection list and the commands, then waits for the diagram view model to report a
 * new Info before hooking the graph's selection, viewport, node-change and double-tap events.
 * Those events keep SelectedItems and the selection-kind flags current and pass each object on
 * through the class's own events. Most setters compare, store and call a handler that writes to
 * the selected items. The label-alignment toggles and the alignment enum values keep each other in
 * step under one shared reentrancy flag.
 */
using Caltalix.Ucprobe.Infrastructure.Model;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using System.Linq;
using SharpDX;
using Syncfusion.UI.Xaml.Diagram;
using Syncfusion.UI.Xaml.Diagram.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Syncfusion.Data.Extensions;

namespace Caltalix.Ucprobe.Infrastructure.ViewModel.Diagram {
    public sealed partial class SelectorVM : SelectorViewModel, INotifyPropertyChanged {

        /// <summary>
        /// These are plain auto-properties with no notification of their own. CheckCommandStatus
        /// raises PropertyChanged for them by name, so a value assigned here reaches bindings only
        /// after that call.
        /// </summary>
        public bool IsLock_Allowed { get; set; }
        public bool IsSymbolsManager_Allowed { get; set; }
        public bool IsPropertiesEditor_Allowed { get; set; }
        public bool IsRangeAndColors_Allowed { get; set; }
        public bool IsGraphSeries_Allowed { get; set; }

        /// <summary>
        /// Like the permission flags, this one is announced only through CheckCommandStatus.
        /// </summary>
        public bool IsCurrentNode_Locked { get; set; }

        /// <summary>
        /// InitCommands creates only DashDot, Decorator, Picker, ShrinkFont, GrowFont and
        /// Thickness. CheckCommandStatus never re-queries the remaining commands listed here.
        /// </summary>
        public ICommand LockObjectCommand { get; set; }
        public ICommand SymbolsManagerCommand { get; set; }
        public ICommand PropertiesEditorCommand { get; set; }
        public ICommand RangeAndColorCommand { get; set; }
        public ICommand GraphSeriesCommand { get; set; }
        public ICommand DeleteNodeCommand { get; set; }
        public ICommand DuplicateNodeCommand { get; set; }
        public ICommand DrawConnectorCommand { get; set; }
        public ICommand GrowFont { get; set; }
        public ICommand ShrinkFont { get; set; }
        public ICommand ThicknessCommand { get; set; }
        public ICommand PickerCommand { get; set; }
        public ICommand DecoratorCommand { get; set; }
        public ICommand DashDotCommand { get; set; }


        /// <summary>
        /// Stores the new state, then announces the permission flags, the lock flag and
        /// SelectedNode again so that bindings reread them. Last, it asks the six Prism commands to
        /// re-evaluate CanExecute. Each CanExecute is CheckAppState, so the state just stored
        /// decides whether those buttons are enabled. For example, any state other than Stopped
        /// makes all six report false until a later call passes Stopped.
        /// </summary>
        public void CheckCommandStatus(ApplicationState appState) {
            AppState = appState;
            OnPropertyChanged("IsLock_Allowed");
            OnPropertyChanged("IsSymbolsManager_Allowed");
            OnPropertyChanged("IsPropertiesEditor_Allowed");
            OnPropertyChanged("IsRangeAndColors_Allowed");
            OnPropertyChanged("IsGraphSeries_Allowed");
            OnPropertyChanged("IsCurrentNode_Locked");
            OnPropertyChanged("SelectedNode");
            // OfType drops null entries, so a call made before SetDiagram has created the commands
            // raises nothing. It also skips any command that is not a DelegateCommand<object>.
            foreach (var command in new[] { DashDotCommand, DecoratorCommand, PickerCommand, ShrinkFont, GrowFont, ThicknessCommand }.OfType<Microsoft.Practices.Prism.Commands.DelegateCommand<object>>()) {
                command.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Every toolbar command can execute only while the application state is Stopped.
        /// CheckCommandStatus makes them query CanExecute again when AppState changes.
        /// </summary>
        private void InitCommands() {
            DashDotCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand<object>(OnDashDotCommand, args => CheckAppState());
            DecoratorCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand<object>(OnDecoratorCommand, args => CheckAppState());
            // The picker's execute handler unboxes its parameter, so the bound parameter must be a
            // CurrentBrush value. Assigning CurrentBrush then opens or closes the brush editor
            // through OnCurrentBrushChanged.
            PickerCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand<object>(param => CurrentBrush = (CurrentBrush)param, args => CheckAppState());
            ShrinkFont = new Microsoft.Practices.Prism.Commands.DelegateCommand<object>(OnShrinkCommand, args => CheckAppState());
            GrowFont = new Microsoft.Practices.Prism.Commands.DelegateCommand<object>(OnGrowCommand, args => CheckAppState());
            ThicknessCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand<object>(OnThicknessCommand, args => CheckAppState());
        }

        /// <summary>
        /// This is the CanExecute predicate for all six commands. It reads AppState at query time,
        /// which is why CheckCommandStatus must raise CanExecuteChanged after changing the state.
        /// </summary>
        private bool CheckAppState() {
            return AppState == ApplicationState.Stopped;
        }

        /// <summary>
        /// The parameter is expected to be the clicked Grid. The string form of its DataContext
        /// becomes DashDot, and the DashDot setter then copies that string to every selected item.
        /// A parameter that is not a Grid does nothing.
        /// </summary>
        private void OnDashDotCommand(object obj) {
            var dashButton = obj as Grid;

            if (dashButton == null) {
                return;
            }

            // A selection that holds only groups leaves DashDot unchanged here, even though the
            // DashDot setter itself writes to selected items of every kind.
            if (this.IsConnectorSelected || this.IsNodeSelected) {
                DashDot = dashButton.DataContext.ToString();
            }
        }

        /// <summary>
        /// Applies the arrowhead carried by the clicked Grid's DataContext to selected connectors
        /// only; nodes and groups are not touched. The connectors are written directly, bypassing
        /// the SourceCap and TargetCap properties, so the values stored in those properties do not
        /// change.
        /// </summary>
        private void OnDecoratorCommand(object obj) {
            var capButton = obj as Grid;

            if (capButton == null) {
                return;
            }

            if (this.IsConnectorSelected) {
                foreach (var connector in SelectedItems.OfType<CustomDiagramConnector>()) {
                    // Both caps are cleared first, so each click replaces the previous decoration.
                    // If the DataContext is not an Arrows object, or none of its three flags is
                    // set, the connector ends up with no caps at all.
                    connector.TargetCap = null;
                    connector.SourceCap = null;
                    // This is read again for each connector, but it always comes from the same
                    // clicked button, so every connector gets the same result.
                    var arrow = capButton.DataContext as Arrows;
                    if (arrow != null) {
                        // The flags are tested in the order source, target, both, and only the
                        // first true one counts. For example, an Arrows with Issourcecap true sets
                        // SourceCap to LineData and leaves TargetCap null.
                        if (arrow.Issourcecap) {
                            connector.SourceCap = arrow.LineData;
                        }
                        else if (arrow.Istargetcap) {
                            connector.TargetCap = arrow.LineData;
                        }
                        else if (arrow.Isbothcap) {
                            connector.SourceCap = arrow.LineData;
                            connector.TargetCap = arrow.LineData;
                        }
                    }
                }
            }
        }

        private void OnShrinkCommand(object obj) {
            // This is the lifted decrement on int?. A null FontSize stays null, and the setter
            // then pushes nothing. Otherwise 8 becomes 7, and the setter copies 7 to every
            // selected item.
            FontSize--;
        }

        private void OnGrowCommand(object obj) {
            // Works like shrink in the other direction: 8 becomes 9, and null stays null.
            FontSize++;
        }

        private void OnThicknessCommand(object obj)
        {
            int x;

            // Parses the parameter's string form as a whole number. "3" sets Thickness to 3 and
            // pushes it to every selected item. "2.5", or any other text that is not an integer,
            // fails the parse and leaves Thickness unchanged.
            if (int.TryParse(obj.ToString(), out x))
            {
                Thickness = x;
            }
        }

        /// <summary>
        /// The SourceCap, TargetCap and Type setters act only on a real change, write to selected
        /// connectors only, and raise no PropertyChanged.
        /// </summary>
        private string _mSourceCap;

        public string SourceCap
        {
            get { return _mSourceCap; }
            set
            {
                if (_mSourceCap != value)
                {
                    _mSourceCap = value;
                    OnSourceCap_Changed();
                }
            }
        }
        private string _mTargetCap;

        public string TargetCap
        {
            get { return _mTargetCap; }
            set
            {
                if (_mTargetCap != value)
                {
                    _mTargetCap = value;
                    OnTargetCap_Changed();
                }
            }
        }
        /// <summary>
        /// The type is nullable, and InitProperties starts it at Straight. A null assignment is
        /// stored, but OnConnectorType_Changed pushes nothing for it.
        /// </summary>
        private ConnectType? _mType;

        public ConnectType? Type
        {
            get { return _mType; }
            set
            {
                if (_mType != value)
                {
                    _mType = value;
                    OnConnectorType_Changed();
                }
            }
        }
        /// <summary>
        /// Writes every changed value, null included. A null value removes the source cap from each
        /// selected connector, and the target-cap handler below works the same way.
        /// </summary>
        private void OnSourceCap_Changed()
        {
            SelectedItems.OfType<CustomDiagramConnector>().ForEach(item => { item.SourceCap = SourceCap; });
        }

        private void OnTargetCap_Changed()
        {
            SelectedItems.OfType<CustomDiagramConnector>().ForEach(item => { item.TargetCap = TargetCap; });
        }

        private void OnConnectorType_Changed()
        {
            if (Type != null) SelectedItems.OfType<CustomDiagramConnector>().ForEach(item => { item.Type = Type.Value; });
        }




    }

    partial class SelectorVM {
        /// <summary>
        /// The constructor sets up nothing. SelectedItems, the commands and all the defaults come
        /// from InitProperties, which SetDiagram calls, so SetDiagram must run before any setter
        /// whose handler walks SelectedItems.
        /// </summary>
        public SelectorVM() {
        }

        /// <summary>
        /// Holds the last state passed to CheckCommandStatus. Until that first call, it holds the
        /// enum's default value.
        /// </summary>
        private ApplicationState AppState { get; set; }
        /// <summary>
        /// Mirrors the diagram's current selection. The selected and double-tapped handlers fill it
        /// and the unselected handler removes from it. Every push handler in this class writes to
        /// the items in this list.
        /// </summary>
        private List<DiagramObject> SelectedItems { get; set; }

        public DiagramVM CurrentDiagram { get; set; }

        /// <summary>
        /// SelectedObject only stores a value and notifies. It has no effect on SelectedItems or on
        /// the push handlers.
        /// </summary>
        private DiagramObject selectedObject;
        public DiagramObject SelectedObject {
            get {
                return selectedObject;
            }
            set {
                if (selectedObject != value) {
                    selectedObject = value;
                    OnPropertyChanged("SelectedObject");
                }
            }
        }

        /// <summary>
        /// The zoom factor is shared with the diagram in both directions. The viewport handler
        /// writes the diagram's zoom here, and the setter sends a new value back as a Zoom command.
        /// The setter ignores equal values, so when the diagram reports back a zoom it has already
        /// applied, the exchange stops instead of looping. The setter raises no PropertyChanged.
        /// </summary>
        private double _mScale;
        public double Scale {
            get {
                return _mScale;
            }
            set {
                if (_mScale != value) {
                    _mScale = value;
                    OnScaleChanged();
                }
            }
        }

        /// <summary>
        /// Holds the brush shown in the brush editor. The setter forwards it to whichever brush
        /// property CurrentBrush names.
        /// </summary>
        private Brush _pickedBrush;
        public Brush PickedBrush {
            get {
                return _pickedBrush;
            }
            set {
                if (_pickedBrush != value) {
                    _pickedBrush = value;
                    OnPickedBrushChanged();
                }
            }
        }

        /// <summary>
        /// Selects which brush property the editor works on. Changing it shows or hides the editor
        /// and loads that property's brush into PickedBrush.
        /// </summary>
        private CurrentBrush _currentBrush;
        public CurrentBrush CurrentBrush {
            get {
                return _currentBrush;
            }
            set {
                if (_currentBrush != value) {
                    _currentBrush = value;
                    OnCurrentBrushChanged();
                }
            }
        }

        private Visibility _isBrushEditing;
        public Visibility IsBrushEditing {
            get {
                return _isBrushEditing;
            }
            set {
                if (_isBrushEditing != value) {
                    _isBrushEditing = value;
                    OnPropertyChanged("IsBrushEditing");
                }
            }
        }


        private bool _mAnythingSelected;
        public bool IsAnythingSelected {
            get {
                return _mAnythingSelected;
            }
            set {
                if (_mAnythingSelected != value) {
                    _mAnythingSelected = value;
                    OnPropertyChanged("IsAnythingSelected");
                }
            }
        }

        private bool isGroupSelected;
        public bool IsGroupSelected {
            get {
                return isGroupSelected;
            }
            set {
                if (isGroupSelected != value) {
                    isGroupSelected = value;
                    OnPropertyChanged("IsGroupSelected");
                }
            }
        }

        private bool _mIsNodeSelected;
        public bool IsNodeSelected {
            get {
                return _mIsNodeSelected;
            }
            set {
                if (_mIsNodeSelected != value) {
                    _mIsNodeSelected = value;
                    OnPropertyChanged("IsNodeSelected");
                }
            }
        }

        private bool _mIsConnectorSelected;
        public bool IsConnectorSelected {
            get {
                return _mIsConnectorSelected;
            }
            set {
                if (_mIsConnectorSelected != value) {
                    _mIsConnectorSelected = value;
                    OnPropertyChanged("IsConnectorSelected");
                }
            }
        }

        private bool _mIsLabelSet;
        public bool IsLabelSet {
            get {
                return _mIsLabelSet;
            }
            set {
                if (_mIsLabelSet != value) {
                    _mIsLabelSet = value;
                    OnPropertyChanged("IsLabelSet");
                }
            }
        }

        private bool _mIsNodeLabelSet;
        public bool IsNodeLabelSet {
            get {
                return _mIsNodeLabelSet;
            }
            set {
                if (_mIsNodeLabelSet != value) {
                    _mIsNodeLabelSet = value;
                    OnPropertyChanged("IsNodeLabelSet");
                }
            }
        }

        private bool _mIsConnectorLabelSet;
        public bool IsConnectorLabelSet {
            get {
                return _mIsConnectorLabelSet;
            }
            set {
                if (_mIsConnectorLabelSet != value) {
                    _mIsConnectorLabelSet = value;
                    OnPropertyChanged("IsConnectorLabelSet");
                }
            }
        }

        /// <summary>
        /// Holds the name of a ToolTipConstraints member. OnToolTipConstraintsChanged parses this
        /// name, so the text must match a member exactly, including case.
        /// </summary>
        private string _mToolTipConstraint;
        public string ToolTipConstraint {
            get {
                return _mToolTipConstraint;
            }
            set {
                if (_mToolTipConstraint != value) {
                    _mToolTipConstraint = value;
                    OnPropertyChanged("ToolTipConstraint");
                }
            }
        }

        /// <summary>
        /// These events are raised after SelectedItems and the selection-kind flags have been
        /// updated, so handlers already see the new selection.
        /// </summary>
        public delegate void OnSelected(DiagramObject selected);
        public event OnSelected OnSelectedEvent;
        public event OnSelected OnUnSelectedEvent;

        /// <summary>
        /// Carries the changed item together with the diagram's original change arguments.
        /// </summary>
        public delegate void OnChanged(DiagramObject selected, ChangeEventArgs<object, NodeChangedEventArgs> args);
        public event OnChanged OnChangedEvent;

        /// <summary>
        /// Raised on a double tap even when the item was already in SelectedItems.
        /// </summary>
        public event OnSelected OnDoubleClickEvent;

        /// <summary>
        /// Resets all state through InitProperties and then waits for the diagram view model to
        /// raise PropertyChanged for Info. The graph events are hooked only at that point, so an
        /// Info that was already in place before this call stays unhooked until Info is raised
        /// again.
        /// </summary>
        public void SetDiagram(DiagramVM diagram) {
            InitProperties();

            CurrentDiagram = diagram;

            CurrentDiagram.PropertyChanged += delegate(object s, PropertyChangedEventArgs e) {
                if (e.PropertyName == "Info") {
                    // An Info that is not an IGraphInfo is ignored, which leaves the selection
                    // with no event source.
                    var graphInfo = CurrentDiagram.Info as IGraphInfo;
                    if (graphInfo != null) {
                        graphInfo.ItemSelectedEvent += ItemSelectedEvent;
                        graphInfo.ItemUnSelectedEvent += ItemUnSelectedEvent;
                        graphInfo.ViewPortChangedEvent += SelectorVM_ViewPortChangedEvent;
                        graphInfo.NodeChangedEvent += SelectorVM_NodeChangedEvent;
                        graphInfo.ItemDoubleTappedEvent += DiagramInfo_ItemDoubleTappedEvent;
                    }
                }
            };
        }

        /// <summary>
        /// Deselects everything by setting IsSelected to false on each item. A copy is iterated so
        /// that a removal from SelectedItems caused by the deselection cannot alter the list being
        /// walked. The cast requires every selected item to implement IGroupable.
        /// </summary>
        public void Clear() {
            var items = new List<DiagramObject>();
            SelectedItems.ForEach(node => { items.Add(node); });
            items.ForEach(item => ((IGroupable)item).IsSelected = false);
        }

        /// <summary>
        /// Writes backing fields directly rather than going through the setters, so no push
        /// handler, PropertyChanged or zoom command runs. This matters for Scale: its handler reads
        /// CurrentDiagram, which is assigned only after this method returns and is still null on
        /// the first call.
        /// </summary>
        private void InitProperties() {
            // A fresh list drops any selection left over from an earlier diagram.
            SelectedItems = new List<DiagramObject>();
            _mPx = default(double);
            _mPy = default(double);
            _mX = default(double);
            _mY = default(double);
            _mWidth = double.NaN;
            _mHeight = double.NaN;
            // Sets the label and line defaults: Segoe UI at size 8, thickness 1, no rotation, an
            // empty label and an Aqua label foreground. None of these reach any item until a
            // setter later changes them.
            font = new FontFamily("Segoe UI");
            fontSize = 8;
            rotateAngle = 0;
            thickness = 1;
            label = String.Empty;
            bold = false;
            underLine = false;
            strike = false;
            italic = false;
            labelForeground = Brushes.Aqua;
            // Scale starts at 1 and the connector type at Straight. The brush editor starts
            // hidden, and the tooltip constraint starts as the name Default.
            _mScale = 1;
            _mType = ConnectType.Straight;
            _isBrushEditing = Visibility.Collapsed;
            _mToolTipConstraint = "Default";

            // The commands are rebuilt last, so each call replaces any command objects that
            // bindings may already hold. CheckCommandStatus re-queries only the current ones.
            InitCommands();
        }

        /// <summary>
        /// Adds the object without a duplicate check, unlike the double-tap handler, then
        /// recomputes the selection-kind flags and notifies subscribers. Items that are not a
        /// DiagramObject are ignored.
        /// </summary>
        private void ItemSelectedEvent(object sender, DiagramEventArgs args) {
            var diagramObject = args.Item as DiagramObject;
            if (diagramObject != null) {
                SelectedItems.Add(diagramObject);
                UpdateSelectedKind();
                if (OnSelectedEvent != null) {
                    OnSelectedEvent(diagramObject);
                }
            }
        }
        private void ItemUnSelectedEvent(object sender, DiagramEventArgs args) {
            var diagramObject = args.Item as DiagramObject;
            if (diagramObject != null) {
                // List.Remove drops only the first matching entry.
                SelectedItems.Remove(diagramObject);
                UpdateSelectedKind();
                if (OnUnSelectedEvent != null) {
                    OnUnSelectedEvent(diagramObject);
                }
            }
        }
        /// <summary>
        /// A double tap adds the item to SelectedItems only if it is not already there, so a
        /// single unselect removes it.
        /// </summary>
        private void DiagramInfo_ItemDoubleTappedEvent(object sender, DiagramEventArgs args) {
            var diagramObject = args.Item as DiagramObject;
            if (diagramObject != null) {
                if (!SelectedItems.Contains(diagramObject)) {
                    SelectedItems.Add(diagramObject);
                }
                UpdateSelectedKind();
                if (OnDoubleClickEvent != null) {
                    OnDoubleClickEvent(diagramObject);
                }
            }
        }

        /// <summary>
        /// Derives every selection flag from SelectedItems alone. For example, a node with an empty
        /// label plus a connector labelled A gives true for IsNodeSelected, IsConnectorSelected,
        /// IsAnythingSelected, IsLabelSet and IsConnectorLabelSet, and false for IsGroupSelected
        /// and IsNodeLabelSet. Items of any other DiagramObject kind count toward none of the
        /// flags, so a selection made only of such items leaves IsAnythingSelected and IsLabelSet
        /// false.
        /// </summary>
        private void UpdateSelectedKind() {
            IsNodeSelected = SelectedItems.OfType<CustomDiagramNode>().Any();
            IsConnectorSelected = SelectedItems.OfType<CustomDiagramConnector>().Any();
            IsGroupSelected = SelectedItems.OfType<CustomDiagramGroup>().Any();
            IsAnythingSelected = IsNodeSelected || IsConnectorSelected || IsGroupSelected;
            IsLabelSet = IsAnythingSelected && SelectedItems.Any(item => !String.IsNullOrEmpty(item.Label));
            IsNodeLabelSet = IsNodeSelected && SelectedItems.OfType<CustomDiagramNode>().Any(item => !string.IsNullOrEmpty(item.Label));
            IsConnectorLabelSet = IsConnectorSelected && SelectedItems.OfType<CustomDiagramConnector>().Any(item => !string.IsNullOrEmpty(item.Label));
        }

        private void SelectorVM_ViewPortChangedEvent(object sender, ChangeEventArgs<object, ScrollChanged> args)
        {
            // Setting Scale runs OnScaleChanged, which issues a Zoom command with the value just
            // received.
            this.Scale = args.NewValue.CurrentZoom;
        }

        private void SelectorVM_NodeChangedEvent(object sender, ChangeEventArgs<object, NodeChangedEventArgs> args)
        {
            // The cast assumes the runtime argument object is also a DiagramEventArgs. An item
            // that is not a DiagramObject reaches subscribers as null.
            var m = ((DiagramEventArgs) args).Item as DiagramObject;
            if (OnChangedEvent != null)
                OnChangedEvent(m, args);
        }

        private void OnScaleChanged()
        {
            // Needs CurrentDiagram to be assigned. When its Info is not an IGraphInfo, the new
            // Scale is stored but the diagram is not zoomed.
            var graphInfo = CurrentDiagram.Info as IGraphInfo;
            if (graphInfo != null)
            {
                // The stored Scale is sent as an absolute zoom target through the graph's own Zoom
                // command.
                graphInfo.Commands.Zoom.Execute(new ZoomPositionParamenter
                {
                    ZoomCommand = ZoomCommand.Zoom,
                    ZoomTo = Scale
                });
            }
        }


        /// <summary>
        /// Sends the picked brush to the property named by CurrentBrush, and that property's setter
        /// pushes it to every selected item. With None, or any other value, no property is written,
        /// but PickedBrush is still announced.
        /// </summary>
        private void OnPickedBrushChanged()
        {
            switch (CurrentBrush)
            {
                case CurrentBrush.Stroke:
                    Stroke = PickedBrush;
                    break;
                case CurrentBrush.Fill:
                    Fill = PickedBrush;
                    break;
                case CurrentBrush.LabelForeground:
                    LabelForeground = PickedBrush;
                    break;
                case CurrentBrush.LabelBackground:
                    LabelBackground = PickedBrush;
                    break;
            }
            OnPropertyChanged("PickedBrush");
        }

        private void OnCurrentBrushChanged()
        {
            switch (CurrentBrush)
            {
                case CurrentBrush.Stroke:
                    IsBrushEditing = Visibility.Visible;
                    // Loading the target's brush into PickedBrush runs OnPickedBrushChanged, which
                    // writes the same brush back to the same property. That setter sees an equal
                    // value and does nothing, so switching targets repaints no items. For example,
                    // when CurrentBrush becomes Fill, PickedBrush takes Fill's brush; picking red
                    // afterwards sets Fill to red, and every selected item's Fill follows.
                    PickedBrush = Stroke;
                    break;
                case CurrentBrush.Fill:
                    IsBrushEditing = Visibility.Visible;
                    PickedBrush = Fill;
                    break;
                case CurrentBrush.LabelForeground:
                    IsBrushEditing = Visibility.Visible;
                    PickedBrush = LabelForeground;
                    break;
                case CurrentBrush.LabelBackground:
                    IsBrushEditing = Visibility.Visible;
                    PickedBrush = LabelBackground;
                    break;

                // None collapses the editor but leaves PickedBrush holding the previous target's
                // brush.
                case CurrentBrush.None:
                default:
                    IsBrushEditing = Visibility.Collapsed;
                    break;
            }
            OnPropertyChanged("CurrentBrush");
        }


        private void OnToolTipConstraintsChanged() {
            if (ToolTip != null) {
                // Enum.Parse without ignoreCase is case-sensitive and throws ArgumentException
                // when ToolTipConstraint names no member. Nothing is done when ToolTip is null.
                ToolTip.Constraints = ((ToolTipConstraints)Enum.Parse(typeof(ToolTipConstraints), this.ToolTipConstraint));

            }

        }
    }

    partial class SelectorVM {
        /// <summary>
        /// These are nullable behaviour and geometry values. A null is stored, but its handler
        /// pushes nothing, so clearing a field never overwrites the selected nodes. The setters
        /// raise no PropertyChanged, and their handlers reach CustomDiagramNode items only,
        /// skipping connectors and groups.
        /// </summary>
        private bool? _mAspectRatio;
        public bool? AspectRatio {
            get {
                return _mAspectRatio;
            }
            set {
                if (_mAspectRatio != value) {
                    _mAspectRatio = value;
                    OnAspectRatioChanged();
                }
            }
        }

        private bool? _mAllowDrag;
        public bool? AllowDrag {
            get {
                return _mAllowDrag;
            }
            set {
                if (_mAllowDrag != value) {
                    _mAllowDrag = value;
                    OnAllowDragChanged();
                }
            }
        }

        private bool? _mAllowResize;
        public bool? AllowResize {
            get {
                return _mAllowResize;
            }
            set {
                if (_mAllowResize != value) {
                    _mAllowResize = value;
                    OnAllowResizeChanged();
                }
            }
        }

        private bool? _mAllowRotate;
        public bool? AllowRotate {
            get {
                return _mAllowRotate;
            }
            set {
                if (_mAllowRotate != value) {
                    _mAllowRotate = value;
                    OnAllowRotateChanged();
                }
            }
        }

        /// <summary>
        /// Px and Py each replace one coordinate of every selected node's Pivot and keep the other
        /// coordinate.
        /// </summary>
        private double? _mPx;
        public double? Px {
            get {
                return _mPx;
            }
            set {
                if (_mPx != value) {
                    _mPx = value;
                    OnPXChanged();
                }
            }
        }

        private double? _mPy;
        public double? Py {
            get {
                return _mPy;
            }
            set {
                if (_mPy != value) {
                    _mPy = value;
                    OnPYChanged();
                }
            }
        }

        private double? _mX;
        public double? X {
            get {
                return _mX;
            }
            set {
                if (_mX != value) {
                    _mX = value;
                    OnXChanged();
                }
            }
        }

        private double? _mY;
        public double? Y {
            get {
                return _mY;
            }
            set {
                if (_mY != value) {
                    _mY = value;
                    OnYChanged();
                }
            }
        }

        /// <summary>
        /// Width and Height start at NaN. NaN never compares equal, so even assigning NaN again
        /// passes the change check and pushes NaN to the selected nodes.
        /// </summary>
        private double? _mWidth;
        public double? Width {
            get {
                return _mWidth;
            }
            set {
                if (_mWidth != value) {
                    _mWidth = value;
                    OnWidthChanged();
                }
            }
        }

        private double? _mHeight;
        public double? Height {
            get {
                return _mHeight;
            }
            set {
                if (_mHeight != value) {
                    _mHeight = value;
                    OnHeightChanged();
                }
            }
        }

        /// <summary>
        /// The four behaviour flags follow the same pattern: a null value leaves the selected nodes
        /// as they are.
        /// </summary>
        private void OnAllowDragChanged() {
            if (AllowDrag != null) {
                SelectedItems.OfType<CustomDiagramNode>().ForEach(item => { item.AllowDrag = AllowDrag.Value; });
            }
        }
        private void OnAllowResizeChanged() {
            if (AllowResize != null) {
                SelectedItems.OfType<CustomDiagramNode>().ForEach(item => { item.AllowResize = AllowResize.Value; });
            }
        }
        private void OnAllowRotateChanged() {
            if (AllowRotate != null) {
                SelectedItems.OfType<CustomDiagramNode>().ForEach(item => { item.AllowRotate = AllowRotate.Value; });
            }
        }
        private void OnAspectRatioChanged() {
            if (AspectRatio != null) {
                SelectedItems.OfType<CustomDiagramNode>().ForEach(item => { item.AspectRatio = AspectRatio.Value; });
            }
        }
        /// <summary>
        /// Every selected node receives the same offset, so with several nodes selected they all
        /// move to one position.
        /// </summary>
        private void OnXChanged() {
            if (X != null) {
                SelectedItems.OfType<CustomDiagramNode>().ForEach(item => { item.OffsetX = X.Value; });
            }
        }
        private void OnYChanged() {
            if (Y != null) {
                SelectedItems.OfType<CustomDiagramNode>().ForEach(item => { item.OffsetY = Y.Value; });
            }
        }
        private void OnPYChanged() {
            if (Py != null) {
                // For example, a node pivot of (0.5, 0.5) with Py set to 0 becomes (0.5, 0).
                SelectedItems.OfType<CustomDiagramNode>().ForEach(item => { item.Pivot = new System.Windows.Point(item.Pivot.X, Py.Value); });
            }
        }
        private void OnPXChanged() {
            if (Px != null) {
                // For example, a node pivot of (0.5, 0.5) with Px set to 1 becomes (1, 0.5).
                SelectedItems.OfType<CustomDiagramNode>().ForEach(item => { item.Pivot = new System.Windows.Point(Px.Value, item.Pivot.Y); });
            }
        }
        /// <summary>
        /// Width and Height are written to UnitWidth and UnitHeight on each selected node.
        /// </summary>
        private void OnWidthChanged() {
            if (Width != null) {
                SelectedItems.OfType<CustomDiagramNode>().ForEach(item => { item.UnitWidth = Width.Value; });
            }
        }
        private void OnHeightChanged() {
            if (Height != null) {
                SelectedItems.OfType<CustomDiagramNode>().ForEach(item => { item.UnitHeight = Height.Value; });
            }
        }
    }

    partial class SelectorVM {
        /// <summary>
        /// A reentrancy flag shared by the alignment handlers and the toggle handlers. While it is
        /// true, On_TextAlignment_Changed, On_LabelHAlign_Changed, OnTextAlignToggled and
        /// AlignToggled return at once. As a result, a toggle set from inside an enum handler, or
        /// an enum set from inside a toggle handler, does not start another round.
        /// </summary>
        private bool _mHoldLabelAlignment;

        /// <summary>
        /// These setters store a changed value, call a handler that copies it onto every selected
        /// item of any kind, and then raise PropertyChanged. Handlers for nullable value types skip
        /// null, while reference-typed values such as Stroke, Label or Fill are pushed even when
        /// null.
        /// </summary>
        private double? rotateAngle;
        public double? RotateAngle {
            get {
                return rotateAngle;
            }
            set {
                if (rotateAngle != value) {
                    rotateAngle = value;
                    On_RotateAngle_Changed();
                    OnPropertyChanged("RotateAngle");
                }
            }
        }

        private Brush stroke;
        public Brush Stroke {
            get {
                return stroke;
            }
            set {
                if (stroke != value) {
                    stroke = value;
                    On_Stroke_Changed();
                    OnPropertyChanged("Stroke");
                }
            }
        }

        private double? thickness;
        public double? Thickness {
            get {
                return thickness;
            }
            set {
                if (thickness != value) {
                    thickness = value;
                    On_Thickness_Changed();
                    OnPropertyChanged("Thickness");
                }
            }
        }
        private string dashDot;
        public string DashDot {
            get {
                return dashDot;
            }
            set {
                if (dashDot != value) {
                    dashDot = value;
                    On_DashDot_Changed();
                    OnPropertyChanged("DashDot");
                }
            }
        }
        private Style style;
        public Style Style {
            get {
                return style;
            }
            set {
                // Only Style ignores null assignments, so it cannot be cleared through this
                // property.
                if (value != null) {
                    if (style != value) {
                        style = value;
                        On_Style_Changed();
                        OnPropertyChanged("Style");
                    }
                }
            }
        }

        private double? opacity;
        public double? Opacity {
            get {
                return opacity;
            }
            set {
                if (opacity != value) {
                    opacity = value;
                    On_Opacity_Changed();
                    OnPropertyChanged("Opacity");
                }
            }
        }

        private string label;
        public string Label {
            get {
                return label;
            }
            set {
                if (label != value) {
                    label = value;
                    On_Label_Changed();
                    OnPropertyChanged("Label");
                }
            }
        }

        private ContentEditorMode labelMode;
        public ContentEditorMode LabelMode {
            get {
                return labelMode;
            }
            set {
                if (labelMode != value) {
                    labelMode = value;
                    On_LabelMode_Changed();
                    OnPropertyChanged("labelMode");
                }
            }
        }

        private FontFamily font;
        public FontFamily Font {
            get {
                return font;
            }
            set {
                if (font != value) {
                    font = value;
                    On_Font_Changed();
                    OnPropertyChanged("Font");
                }
            }
        }

        private int? fontSize;
        public int? FontSize {
            get {
                return fontSize;
            }
            set {
                if (fontSize != value) {
                    fontSize = value;
                    On_FontSize_Changed();
                    OnPropertyChanged("FontSize");
                }
            }
        }

        private FontWeight? fontWeight;
        public FontWeight? FontWeight {
            get {
                return fontWeight;
            }
            set {
                if (fontWeight != value) {
                    fontWeight = value;
                    On_FontWeight_Changed();
                    OnPropertyChanged("FontWeight");
                }
            }
        }

        private TextDecorationCollection decoration;
        public TextDecorationCollection Decoration {
            get {
                return decoration;
            }
            set {
                if (decoration != value) {
                    decoration = value;
                    On_Decoration_Changed();
                    OnPropertyChanged("Decoration");
                }
            }
        }

        private FontStyle? fontStyle;
        public FontStyle? FontStyle {
            get {
                return fontStyle;
            }
            set {
                if (fontStyle != value) {
                    fontStyle = value;
                    On_FontStyle_Changed();
                    OnPropertyChanged("FontStyle");
                }
            }
        }

        private bool? bold;
        public bool? Bold {
            get {
                return bold;
            }
            set {
                if (bold != value) {
                    bold = value;
                    On_Bold_Changed();
                    OnPropertyChanged("Bold");
                }
            }
        }

        private bool? underLine;
        public bool? UnderLine {
            get {
                return underLine;
            }
            set {
                if (underLine != value) {
                    underLine = value;
                    On_UnderLine_Changed();
                    OnPropertyChanged("UnderLine");
                }
            }
        }

        private bool? strike;
        public bool? Strike {
            get {
                return strike;
            }
            set {
                if (strike != value) {
                    strike = value;
                    On_Strike_Changed();
                    OnPropertyChanged("Strike");
                }
            }
        }

        private bool? italic;
        public bool? Italic {
            get {
                return italic;
            }
            set {
                if (italic != value) {
                    italic = value;
                    On_Italic_Changed();
                    OnPropertyChanged("Italic");
                }
            }
        }

        private TextAlignment? textAlignment;
        public TextAlignment? TextAlignment {
            get {
                return textAlignment;
            }
            set {
                if (textAlignment != value) {
                    textAlignment = value;
                    On_TextAlignment_Changed();
                    OnPropertyChanged("TextAlignment");
                }
            }
        }

        private HorizontalAlignment? labelHAlign;
        public HorizontalAlignment? LabelHAlign {
            get {
                return labelHAlign;
            }
            set {
                if (labelHAlign != value) {
                    labelHAlign = value;
                    On_LabelHAlign_Changed();
                    OnPropertyChanged("LabelHAlign");
                }
            }
        }

        private VerticalAlignment? labelVAlign;
        public VerticalAlignment? LabelVAlign {
            get {
                return labelVAlign;
            }
            set {
                if (labelVAlign != value) {
                    labelVAlign = value;
                    On_LabelVAlign_Changed();
                    OnPropertyChanged("LabelVAlign");
                }
            }
        }

        private Thickness? labelMargin;
        public Thickness? LabelMargin {
            get {
                return labelMargin;
            }
            set {
                if (labelMargin != value) {
                    labelMargin = value;
                    On_LabelMargin_Changed();
                    OnPropertyChanged("LabelMargin");
                }
            }
        }

        private Brush labelBackground;
        public Brush LabelBackground {
            get {
                return labelBackground;
            }
            set {
                if (labelBackground != value) {
                    labelBackground = value;
                    On_LabelBackground_Changed();
                    OnPropertyChanged("LabelBackground");
                }
            }
        }

        private Brush labelForeground;
        public Brush LabelForeground {
            get {
                return labelForeground;
            }
            set {
                if (labelForeground != value) {
                    labelForeground = value;
                    On_LabelForeground_Changed();
                    OnPropertyChanged("LabelForeground");
                }
            }
        }

        private string name;
        public string Name {
            get {
                return name;
            }
            set {
                if (name != value) {
                    name = value;
                    On_Name_Changed();
                    OnPropertyChanged("Name");
                }
            }
        }

        private Visibility visibility;
        public Visibility Visibility {
            get {
                return visibility;
            }
            set {
                if (visibility != value) {
                    visibility = value;
                    On_Visibility_Changed();
                    OnPropertyChanged("Visibility");
                }
            }
        }

        private Brush fill;
        public Brush Fill {
            get {
                return fill;
            }
            set {
                if (fill != value) {
                    fill = value;
                    On_Fill_Changed();
                    OnPropertyChanged("Fill");
                }
            }
        }

        public ObservableCollection<ProbeSymbol> Symbols { get; set; }

        private void On_RotateAngle_Changed() {
            if (RotateAngle != null) {
                SelectedItems.ForEach(item => { item.RotateAngle = RotateAngle.Value; });
            }
        }
        private void On_Stroke_Changed() {
            SelectedItems.ForEach(item => { item.Stroke = Stroke; });
        }
        private void On_Thickness_Changed() {
            if (Thickness != null) {
                SelectedItems.ForEach(item => { item.Thickness = Thickness.Value; });
            }
        }
        private void On_DashDot_Changed() {
            SelectedItems.ForEach(item => { item.DashDot = DashDot; });
        }
        private void On_Style_Changed() {
            if (Style != null) {
                SelectedItems.ForEach(item => { item.Style = Style; });
            }
        }
        private void On_Opacity_Changed() {
            if (Opacity != null) {
                SelectedItems.ForEach(item => { item.Opacity = Opacity.Value; });
            }
        }
        private void On_Label_Changed() {
            SelectedItems.ForEach(item => { item.Label = Label; });
        }
        private void On_LabelMode_Changed() {
            SelectedItems.ForEach(item => { item.LabelMode = LabelMode; });
        }
        private void On_Font_Changed() {
            SelectedItems.ForEach(item => { item.Font = Font; });
        }
        private void On_FontSize_Changed() {
            if (FontSize != null) {
                SelectedItems.ForEach(item => { item.FontSize = FontSize.Value; });
            }
        }
        private void On_FontWeight_Changed() {
            if (FontWeight != null) {
                SelectedItems.ForEach(item => { item.FontWeight = FontWeight.Value; });
            }
        }
        private void On_Decoration_Changed() {
            SelectedItems.ForEach(item => { item.Decoration = Decoration; });
        }
        private void On_FontStyle_Changed() {
            if (FontStyle != null) {
                SelectedItems.ForEach(item => { item.FontStyle = FontStyle.Value; });
            }
        }
        private void On_Bold_Changed() {
            if (Bold != null) {
                SelectedItems.ForEach(item => { item.Bold = Bold.Value; });
            }
        }
        private void On_UnderLine_Changed() {
            if (UnderLine != null) {
                SelectedItems.ForEach(item => { item.UnderLine = UnderLine.Value; });
            }
        }
        private void On_Strike_Changed() {
            if (Strike != null) {
                SelectedItems.ForEach(item => { item.Strike = Strike.Value; });
            }
        }
        private void On_Italic_Changed() {
            if (Italic != null) {
                SelectedItems.ForEach(item => { item.Italic = Italic.Value; });
            }
        }
        /// <summary>
        /// Keeps the TextLeft, TextCenter and TextRight toggles matching TextAlignment, and holds
        /// the flag so that their setters do not call back. A null alignment clears all three
        /// toggles. Justify matches no case and leaves them as they were. This handler writes
        /// nothing to SelectedItems.
        /// </summary>
        private void On_TextAlignment_Changed() {
            if (_mHoldLabelAlignment) return;
            _mHoldLabelAlignment = true;
            if (TextAlignment != null) {
                // Exactly one toggle ends up true for Left, Center or Right.
                switch (TextAlignment) {
                    case System.Windows.TextAlignment.Left: {
                        TextLeft = true;
                        TextCenter = false;
                        TextRight = false;
                        break;
                    }

                    case System.Windows.TextAlignment.Center: {
                        TextLeft = false;
                        TextCenter = true;
                        TextRight = false;
                        break;
                    }

                    case System.Windows.TextAlignment.Right: {
                        TextLeft = false;
                        TextCenter = false;
                        TextRight = true;
                        break;
                    }
                }
            } else {
                TextLeft = false;
                TextCenter = false;
                TextRight = false;
            }
            _mHoldLabelAlignment = false;
        }
        /// <summary>
        /// Rebuilds the nine placement toggles from LabelHAlign and LabelVAlign, then copies both
        /// alignments to every selected item. The hold flag stays set throughout, so the toggle
        /// setters triggered here return from AlignToggled without reentering. For example, Left
        /// with Center gives Left true, Center and Right false, Middle true, and every top and
        /// bottom toggle false.
        /// </summary>
        private void On_LabelHAlign_Changed() {
            if (_mHoldLabelAlignment) return;
            _mHoldLabelAlignment = true;
            if (LabelHAlign != null) {
                switch (LabelHAlign) {
                    case System.Windows.HorizontalAlignment.Left: {
                        Left = true;
                        Center = false;
                        Right = false;
                        break;
                    }

                    case System.Windows.HorizontalAlignment.Center: {
                        Left = false;
                        Center = true;
                        Right = false;
                        break;
                    }

                    case System.Windows.HorizontalAlignment.Right: {
                        Left = false;
                        Center = false;
                        Right = true;
                        break;
                    }

                    // Stretch matches none of the named cases and clears all three horizontal
                    // toggles.
                    default: {
                        Left = false;
                        Center = false;
                        Right = false;
                        break;
                    }
                }
            } else {
                Left = false;
                Center = false;
                Right = false;
            }

            if (LabelVAlign != null) {
                switch (LabelVAlign) {
                    case System.Windows.VerticalAlignment.Top: {
                        // For Top, the three top toggles keep their current values while Middle
                        // and the bottom row are cleared; Bottom does the same for the bottom row.
                        // VerticalAlignment.Stretch has no case and leaves every vertical toggle
                        // as it was.
                        TopLeft = TopLeft;
                        Top = Top;
                        TopRight = TopRight;
                        Middle = false;
                        BottomLeft = false;
                        Bottom = false;
                        BottomRight = false;
                        break;
                    }

                    case System.Windows.VerticalAlignment.Center: {
                        TopLeft = false;
                        Top = false;
                        TopRight = false;
                        Middle = true;
                        BottomLeft = false;
                        Bottom = false;
                        BottomRight = false;
                        break;
                    }

                    case System.Windows.VerticalAlignment.Bottom: {
                        TopLeft = false;
                        Top = false;
                        TopRight = false;
                        Middle = false;
                        BottomLeft = BottomLeft;
                        Bottom = Bottom;
                        BottomRight = BottomRight;
                        break;
                    }
                }
            } else {
                // A null vertical alignment clears all seven vertical toggles.
                TopLeft = false;
                Top = false;
                TopRight = false;
                Middle = false;
                BottomLeft = false;
                Bottom = false;
                BottomRight = false;
            }

            // The alignments are pushed after the toggles are rebuilt. A null on either axis is
            // not written.
            if (LabelHAlign != null) {
                SelectedItems.ForEach(item => { item.LabelHAlign = LabelHAlign.Value; });
            }
            if (LabelVAlign != null) {
                SelectedItems.ForEach(item => { item.LabelVAlign = LabelVAlign.Value; });
            }
            _mHoldLabelAlignment = false;
        }
        /// <summary>
        /// Both axes share one handler, so changing either one rebuilds the toggles and pushes both
        /// values.
        /// </summary>
        private void On_LabelVAlign_Changed() {
            On_LabelHAlign_Changed();
        }
        private void On_LabelMargin_Changed() {
            if (LabelMargin != null) {
                SelectedItems.ForEach(item => { item.LabelMargin = LabelMargin.Value; });
            }
        }
        private void On_LabelBackground_Changed() {
            SelectedItems.ForEach(item => { item.LabelBackground = LabelBackground; });
        }
        private void On_LabelForeground_Changed() {
            SelectedItems.ForEach(item => { item.LabelForeground = LabelForeground; });
        }
        private void On_Name_Changed() {
            SelectedItems.ForEach(item => { item.Name = Name; });
        }
        private void On_Visibility_Changed() {
            SelectedItems.ForEach(item => { item.Visibility = Visibility; });
        }
        private void On_Fill_Changed() {
            SelectedItems.ForEach(item => { item.Fill = Fill; });
        }
    }

    partial class SelectorVM {
        #region Text Align Properties

        /// <summary>
        /// These are the text alignment toggles. On any change, each setter passes its own name to
        /// OnTextAlignToggled.
        /// </summary>
        private bool _textLeft;
        public bool TextLeft {
            get {
                return _textLeft;
            }
            set {
                if (_textLeft != value) {
                    _textLeft = value;
                    OnTextAlignToggled("TextLeft");
                }
            }
        }

        private bool _textCenter;
        public bool TextCenter {
            get {
                return _textCenter;
            }
            set {
                if (_textCenter != value) {
                    _textCenter = value;
                    OnTextAlignToggled("TextCenter");
                }
            }
        }

        private bool _textRight;
        public bool TextRight {
            get {
                return _textRight;
            }
            set {
                if (_textRight != value) {
                    _textRight = value;
                    OnTextAlignToggled("TextRight");
                }
            }
        }

        #endregion

        #region Label Align Properties

        /// <summary>
        /// These are the nine placement toggles. On any change, each setter calls AlignToggled with
        /// its own name, and AlignToggled returns at once while the hold flag is set.
        /// </summary>
        private bool _mTopLeft;
        public bool TopLeft {
            get {
                return _mTopLeft;
            }
            set {
                if (_mTopLeft != value) {
                    _mTopLeft = value;
                    AlignToggled("TopLeft");
                }
            }
        }

        private bool _mMiddle;
        public bool Middle {
            get {
                return _mMiddle;
            }
            set {
                if (_mMiddle != value) {
                    _mMiddle = value;
                    AlignToggled("Middle");
                }
            }
        }

        private bool _mtop;
        public bool Top {
            get {
                return _mtop;
            }
            set {
                if (_mtop != value) {
                    _mtop = value;
                    AlignToggled("Top");
                }
            }
        }

        private bool _mTopRight;
        public bool TopRight {
            get {
                return _mTopRight;
            }
            set {
                if (_mTopRight != value) {
                    _mTopRight = value;
                    AlignToggled("TopRight");
                }
            }
        }

        private bool _mLeft;
        public bool Left {
            get {
                return _mLeft;
            }
            set {
                if (_mLeft != value) {
                    _mLeft = value;
                    AlignToggled("Left");
                }
            }
        }

        private bool _mCenter;
        public bool Center {
            get {
                return _mCenter;
            }
            set {
                if (_mCenter != value) {
                    _mCenter = value;
                    AlignToggled("Center");
                }
            }
        }

        private bool _mRight;
        public bool Right {
            get {
                return _mRight;
            }
            set {
                if (_mRight != value) {
                    _mRight = value;
                    AlignToggled("Right");
                }
            }
        }

        private bool _mBottomLeft;
        public bool BottomLeft {
            get {
                return _mBottomLeft;
            }
            set {
                if (_mBottomLeft != value) {
                    _mBottomLeft = value;
                    AlignToggled("BottomLeft");
                }
            }
        }

        private bool _mBottom;
        public bool Bottom {
            get {
                return _mBottom;
            }
            set {
                if (_mBottom != value) {
                    _mBottom = value;
                    AlignToggled("Bottom");
                }
            }
        }

        private bool _mBottomRight;
        public bool BottomRight {
            get {
                return _mBottomRight;
            }
            set {
                if (_mBottomRight != value) {
                    _mBottomRight = value;
                    AlignToggled("BottomRight");
                }
            }
        }

        /// <summary>
        /// Turns a toggle name into a TextAlignment value under the hold flag. The TextAlignment
        /// setter then stores and announces the value, while its handler returns without touching
        /// the toggles.
        /// </summary>
        private void OnTextAlignToggled(string name) {
            if (_mHoldLabelAlignment) return;
            _mHoldLabelAlignment = true;
            switch (name) {
                case "TextLeft": {
                    TextAlignment = System.Windows.TextAlignment.Left;
                    break;
                }

                case "TextCenter": {
                    TextAlignment = System.Windows.TextAlignment.Center;
                    break;
                }

                case "TextRight": {
                    TextAlignment = System.Windows.TextAlignment.Right;
                    break;
                }
            }
            _mHoldLabelAlignment = false;
        }

        /// <summary>
        /// Maps a toggle name to one or both alignment axes under the hold flag, so the enum
        /// setters store and announce the values without running their handlers. Edge names such as
        /// Top or Left change one axis and keep the other. After releasing the flag, it calls
        /// On_LabelHAlign_Changed once, which rebuilds all the toggles from the final pair and
        /// pushes both values.
        /// </summary>
        private void AlignToggled(string corner) {
            if (_mHoldLabelAlignment) return;

            _mHoldLabelAlignment = true;

            switch (corner) {
                case "TopLeft": {
                    LabelHAlign = System.Windows.HorizontalAlignment.Left;
                    LabelVAlign = System.Windows.VerticalAlignment.Top;
                    break;
                }

                case "Middle": {
                    LabelVAlign = System.Windows.VerticalAlignment.Center;
                    break;
                }

                case "Top": {
                    LabelVAlign = System.Windows.VerticalAlignment.Top;
                    break;
                }

                case "TopRight": {
                    LabelHAlign = System.Windows.HorizontalAlignment.Right;
                    LabelVAlign = System.Windows.VerticalAlignment.Top;
                    break;
                }

                case "Left": {
                    LabelHAlign = System.Windows.HorizontalAlignment.Left;
                    break;
                }

                case "Center": {
                    LabelHAlign = System.Windows.HorizontalAlignment.Center;
                    break;
                }

                case "Right": {
                    LabelHAlign = System.Windows.HorizontalAlignment.Right;
                    break;
                }

                case "BottomLeft": {
                    LabelHAlign = System.Windows.HorizontalAlignment.Left;
                    LabelVAlign = System.Windows.VerticalAlignment.Bottom;
                    break;
                }

                case "Bottom": {
                    LabelVAlign = System.Windows.VerticalAlignment.Bottom;
                    break;
                }

                case "BottomRight": {
                    LabelHAlign = System.Windows.HorizontalAlignment.Right;
                    LabelVAlign = System.Windows.VerticalAlignment.Bottom;
                    break;
                }
            }
            // The flag must be released before the rebuild, because On_LabelHAlign_Changed returns
            // at once while the flag is set.
            _mHoldLabelAlignment = false;
            // For example, TopRight sets Right and Top. The rebuild then makes Right true and Left
            // and Center false, keeps the top row, clears Middle and the bottom row, and writes
            // Right and Top to every selected item.
            On_LabelHAlign_Changed();
        }

        #endregion
    }
}
