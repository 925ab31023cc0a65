/*
 * View model for a diagram editor built on the diagram control's DiagramViewModel. It fixes the
 * item collections as typed node, connector and group collections, sets page, snap, scroll and
 * ruler defaults, and exposes selection, editing, alignment, ordering and zoom commands. The
 * constructor runs InitCollections before InitCommands, because command wiring needs SelectedItems
 * to already be a SelectorVM, and runs InitDiagramProperties last. Every command created directly
 * on this class except Select is enabled only while AppState is Stopped, and most commands are
 * collected in one list so RaiseCanExecuteOnCommands can re-query them together. When the view
 * fires FirstLoad, OnViewLoaded hooks the graph's add, drop, delete and draw events and routes its
 * built-in clipboard, undo and delete commands through this class. Many command bodies are empty
 * virtual hooks that derived view models fill in.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Microsoft.Practices.Prism.Commands;
using Syncfusion.Data.Extensions;
using Syncfusion.UI.Xaml.Diagram;
using Syncfusion.UI.Xaml.Diagram.Controls;
using System.Linq;
using Visibility = System.Windows.Visibility;

namespace Caltalix.Ucprobe.Infrastructure.ViewModel.Diagram
{
    public class DiagramVM : DiagramViewModel
    {
        /// <summary>
        /// Used both as the page width and height and as the scrollable area, so the page and the
        /// scroll region are the same 6000 by 6000 square in pixel units.
        /// </summary>
        private const Int32 MAX_SCROLL_AREA      = 6000;
        /// <summary>
        /// Grid snap interval restored whenever SnapToGrid is turned off, and the starting
        /// interval.
        /// </summary>
        private const Int32 DEFAULT_SNAP_TOLERANCE = 10;
        /// <summary>
        /// Snap angle restored whenever SnapToAngle is turned off.
        /// </summary>
        private const Double DEFAULT_SNAP_ANGLE    = 5.0;

        private Boolean _isSelected;
        private Boolean _mIsNonEmpty;
        /// <summary>
        /// Writing this field directly skips the change notification raised by EnablePanZoom.
        /// </summary>
        public Boolean _mEnablePanZoom;
        /// <summary>
        /// Writing this field directly skips the change notification raised by EnableSizePosition.
        /// </summary>
        public Boolean _mEnableSizePosition;
        private Boolean _mIsDrawTextNode;
        private Boolean _mGridLines;
        private Boolean _snapToAngle;
        private Boolean _mSnapToGrid;
        private Int32   _snapTolerance;
        private Boolean _mSnapToObject;
        /// <summary>
        /// Stored only; neither this setter nor IsDrawTextNode's raises a change notification, so
        /// bound views don't see later changes.
        /// </summary>
        private String _mShape = "Rectangle";
        /// <summary>
        /// Starts true, so the Ruler = true assignment during initialisation matches it and leaves
        /// the rulers' visibility untouched.
        /// </summary>
        private Boolean _mRuler = true;

        #region ViewModel Constructor

        public DiagramVM()
        {
            InitCollections();
            InitCommands();
            InitDiagramProperties();
        }

        #endregion

        #region Binding Properties

        /// <summary>
        /// Kept current by CheckEmpty after every add and delete; true while any node, connector or
        /// group exists.
        /// </summary>
        public Boolean IsNonEmpty
        {
            get { return _mIsNonEmpty; }
            set
            {
                if (_mIsNonEmpty != value)
                {
                    _mIsNonEmpty = value;
                    OnPropertyChanged("IsNonEmpty");
                }
            }
        }

        public Boolean EnablePanZoom
        {
            get { return _mEnablePanZoom; }
            set
            {
                if (_mEnablePanZoom != value)
                {
                    _mEnablePanZoom = value;
                    OnPropertyChanged("EnablePanZoom");
                }
            }
        }

        public Boolean EnableSizePosition
        {
            get { return _mEnableSizePosition; }
            set
            {
                if (_mEnableSizePosition != value)
                {
                    _mEnableSizePosition = value;
                    OnPropertyChanged("EnableSizePosition");
                }
            }
        }
        public Boolean IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;
                    OnPropertyChanged("IsSelected");
                }
            }
        }

        public String Shape
        {
            get { return _mShape; }
            set
            {
                if (_mShape != value)
                {
                    _mShape = value;
                }
            }
        }

        public Boolean IsDrawTextNode
        {
            get { return _mIsDrawTextNode; }
            set
            {
                if (_mIsDrawTextNode != value)
                {
                    _mIsDrawTextNode = value;
                }
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Nodes is set to this collection type in InitCollections; if it were replaced by any
        /// other type, the as-cast would return null here.
        /// </summary>
        public ObservableCollection<CustomDiagramNode> NodeCollection
        {
            get
            {
                return Nodes as ObservableCollection<CustomDiagramNode>;
            }
        }

        public ObservableCollection<CustomDiagramConnector> ConnectorCollection
        {
            get
            {
                return Connectors as ObservableCollection<CustomDiagramConnector>;
            }
        }

        public ObservableCollection<CustomDiagramGroup> GroupCollection
        {
            get
            {
                return Groups as ObservableCollection<CustomDiagramGroup>;
            }
        }
        /// <summary>
        /// Adds or removes only the ShowLines bit of SnapConstraints, so any other snap flags keep
        /// their state.
        /// </summary>
        public Boolean GridLines
        {
            get { return _mGridLines; }
            set
            {
                if (_mGridLines != value)
                {
                    _mGridLines = value;
                    if (_mGridLines)
                    {
                        SnapSettings.SnapConstraints |= SnapConstraints.ShowLines;
                    }
                    else
                    {
                        SnapSettings.SnapConstraints &= ~SnapConstraints.ShowLines;
                    }
                    OnPropertyChanged("GridLines");
                }
            }
        }

        /// <summary>
        /// Adds or removes the SnapToLines bit. Turning it off also resets the snap interval to the
        /// default through SnapTolerance, which is why SnapTolerance is notified as well.
        /// </summary>
        public Boolean SnapToGrid
        {
            get { return _mSnapToGrid; }
            set
            {
                if (_mSnapToGrid != value)
                {
                    _mSnapToGrid = value;
                    if (_mSnapToGrid)
                    {
                        SnapSettings.SnapConstraints |= SnapConstraints.SnapToLines;
                    }
                    else
                    {
                        SnapTolerance = DEFAULT_SNAP_TOLERANCE;
                        SnapSettings.SnapConstraints &= ~SnapConstraints.SnapToLines;
                    }
                    OnPropertyChanged("SnapToGrid");
                    OnPropertyChanged("SnapTolerance");
                }
            }
        }

        /// <summary>
        /// Unlike the other switches, this setter has no equality check, so every assignment
        /// reapplies the angle and raises both notifications. Turning it off resets both the stored
        /// value and the control's snap angle to 5 degrees; turning it on pushes the current
        /// SnapToAngleValue.
        /// </summary>
        public Boolean SnapToAngle
        {
            get { return _snapToAngle; }
            set
            {
                _snapToAngle = value;
                if (_snapToAngle)
                {
                    SnapSettings.SnapAngle = SnapToAngleValue;
                }
                else
                {
                    SnapToAngleValue = DEFAULT_SNAP_ANGLE;
                    SnapSettings.SnapAngle = DEFAULT_SNAP_ANGLE;
                }
                OnPropertyChanged("SnapToAngle");
                OnPropertyChanged("SnapToAngleValue");
            }
        }

        /// <summary>
        /// Plain property with no notification; the control reads it only when SnapToAngle is set
        /// to true.
        /// </summary>
        public Double SnapToAngleValue { get; set; }

        /// <summary>
        /// The screen's key, written as the screenId of saved connectors.
        /// </summary>
        public String Key { get; set; }

        /// <summary>
        /// Every assignment builds one new Gridlines object with a single snap interval and shares
        /// it between the horizontal and vertical grids. For example, a value of 10 gives snap
        /// lines every 10 pixels in both directions.
        /// </summary>
        public Int32 SnapTolerance
        {
            get { return _snapTolerance; }
            set
            {
                _snapTolerance = value;
                Gridlines lines = new Gridlines()
                {
                    SnapInterval = new List<Double>()
                        {
                            SnapTolerance
                        }
                };
                SnapSettings.HorizontalGridlines = lines;
                SnapSettings.VerticalGridlines = lines;
                OnPropertyChanged("SnapTolerance");
            }
        }

        /// <summary>
        /// Maps the switch onto the control's snap-to-object setting: true snaps to all objects,
        /// false to none.
        /// </summary>
        public Boolean SnapToObject
        {
            get { return _mSnapToObject; }
            set
            {
                if (_mSnapToObject != value)
                {
                    _mSnapToObject = value;
                    if (_mSnapToObject)
                    {
                        SnapSettings.SnapToObject = Syncfusion.UI.Xaml.Diagram.SnapToObject.All;
                    }
                    else
                    {
                        SnapSettings.SnapToObject = Syncfusion.UI.Xaml.Diagram.SnapToObject.None;
                    }
                    OnPropertyChanged("SnapToObject");
                }
            }
        }

        /// <summary>
        /// Shows or collapses both rulers together; HorizontalRuler and VerticalRuler must exist
        /// first, which InitDiagramProperties ensures before it assigns this property. No change
        /// notification is raised.
        /// </summary>
        public Boolean Ruler
        {
            get { return _mRuler; }
            set
            {
                if (_mRuler != value)
                {
                    _mRuler = value;
                    if (_mRuler)
                    {
                        HorizontalRuler.Visibility = Visibility.Visible;
                        VerticalRuler.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        HorizontalRuler.Visibility = Visibility.Collapsed;
                        VerticalRuler.Visibility = Visibility.Collapsed;
                    }
                }
            }
        }

        /// <summary>
        /// Passes straight through to PageSettings, so PageSettings must be assigned before this is
        /// read or written.
        /// </summary>
        public Boolean MultiplePage
        {
            get { return PageSettings.MultiplePage; }
            set { PageSettings.MultiplePage = value; }
        }

        public Boolean ShowPageBreaks
        {
            get { return PageSettings.ShowPageBreaks; }
            set { PageSettings.ShowPageBreaks = value; }
        }

        #endregion

        #region Commands

        public ICommand Select { get; set; }
        public ICommand FirstLoad { get; set; }
        public ICommand Delete { get; set; }
        public ICommand Draw { get; set; }
        public ICommand SingleSelect { get; set; }
        public ICommand SelectAll { get; set; }
        public ICommand AddImageNode { get; set; }
        public ICommand ConnectTypeCommand { get; set; }
        public ICommand SizeandPositionCommand { get; set; }
        public ICommand PanZoomCommand { get; set; }
        public ICommand RotateTextCommand { get; set; }
        public ICommand FitToWidthCommand { get; set; }
        public ICommand FitToPageCommand { get; set; }
        public ICommand ZoomIn { get; set; }
        public ICommand ZoomOut { get; set; }
        public ICommand Cut { get; set; }
        public ICommand Copy { get; set; }
        public ICommand Paste { get; set; }
        public ICommand Undo { get; set; }
        public ICommand Native_UndoCommand { get; set; }
        public ICommand Redo { get; set; }
        public ICommand Native_RedoCommand { get; set; }
        public ICommand DuplicateCommand { get; set; }
        public ICommand Group { get; set; }
        public ICommand UnGroup { get; set; }
        public ICommand AlignLeft { get; set; }
        public ICommand AlignCenter { get; set; }
        public ICommand AlignRight { get; set; }
        public ICommand AlignTop { get; set; }
        public ICommand AlignBottom { get; set; }
        public ICommand AlignMiddle { get; set; }
        public ICommand BringToFront { get; set; }
        public ICommand BringForward { get; set; }
        public ICommand SendToBack { get; set; }
        public ICommand SendBackward { get; set; } 
        #endregion

        #region Fields

        /// <summary>
        /// Starts as Stopped; CheckAppState enables the gated commands only in that state, and
        /// changing it raises nothing, so RaiseCanExecuteOnCommands must follow a change.
        /// </summary>
        protected ApplicationState AppState { get; set; }

        #endregion

        #region Properties

        /// <summary>
        /// Returns null when SelectedItems holds anything other than a SelectorVM.
        /// </summary>
        protected SelectorVM Selector_Obj
        {
            get
            {
                var result = SelectedItems as SelectorVM;
                return result;
            }
        }

        /// <summary>
        /// Every command whose enabled state RaiseCanExecuteOnCommands should refresh; filled in
        /// InitCommands.
        /// </summary>
        private List<DelegateCommand<Object>> Commands { get; set; }

        #endregion

        #region Events

        /// <summary>
        /// Marks every node, connector and group selected; the selector reacts to each item's
        /// IsSelected change.
        /// </summary>
        protected void OnSelectAll()
        {
            NodeCollection.ForEach(n => n.IsSelected = true);
            ConnectorCollection.ForEach(c => c.IsSelected = true);
            GroupCollection.ForEach(g => g.IsSelected = true);
        }

        /// <summary>
        /// Clears selection on all three kinds of item, one collection at a time.
        /// </summary>
        protected void UnSelectAll()
        {
            Unselect_Nodes();
            Unselect_Connectors();
            Unselect_Groups();
        }

        protected void Unselect_Groups()
        {
            GroupCollection.ForEach(g => g.IsSelected = false);
        }

        protected void Unselect_Connectors()
        {
            ConnectorCollection.ForEach(c => c.IsSelected = false);
        }
        
        protected void Unselect_Nodes()
        {
            NodeCollection.ForEach(n => n.IsSelected = false);
        }

        /// <summary>
        /// The hooks below are empty by default and are attached to the SelectorVM's events in
        /// InitCommands or to graph events in OnViewLoaded; derived classes override them to react.
        /// </summary>
        protected virtual void DiagramVM_OnUnSelectedEvent(DiagramObject selected)
        {
        }

        protected virtual void DiagramVM_OnSelectedEvent(DiagramObject selected)
        {
        }

        protected virtual void SelectorVM_OnDoubleClickEvent(DiagramObject selected)
        {
        }

        protected virtual void SelectorVM_OnChangedEvent(DiagramObject selected, ChangeEventArgs<Object, NodeChangedEventArgs> args)
        {
        }
        
        protected virtual void Graph_GetDrawType(Object sender, DrawTypeEventArgs args)
        {
        }

        protected virtual void Graph_ItemDeletingEvent(Object sender, DiagramPreviewEventArgs args)
        {
        }

        /// <summary>
        /// Derived overrides must call this base to keep IsNonEmpty in step with the collections
        /// after a deletion.
        /// </summary>
        protected virtual void DiagramVM_ItemDeleted(Object sender, DiagramEventArgs args)
        {
            CheckEmpty();
        }

        #endregion

        #region Diagram-related Commands

        /// <summary>
        /// Default no-op handlers for the commands wired in InitCommands; the bound commands do
        /// nothing unless a derived class overrides them.
        /// </summary>
        protected virtual void OnDuplicateCommand(Object obj)
        {
        }

        protected virtual void OnUndoCommand(Object obj)
        {
        }

        protected virtual void OnRedoCommand(Object obj)
        {
        }

        protected virtual void OnCutCommand(Object obj)
        {
        }

        protected virtual void OnCopyCommand(Object obj)
        {
        }

        protected virtual void OnPasteCommand(Object obj)
        {
        }

        protected virtual void OnDeleteCommand(Object obj)
        {
        }

        protected virtual void Execute_DrawCommand(Object obj)
        {
        }

        protected virtual void OnAddImageNodeCommand(Object param)
        {
        }

        protected virtual void OnGroupCommand(Object obj)
        {
        }

        protected virtual void OnUnGroupCommand(Object obj)
        {
        }
        
        protected virtual void Execute_LockObjectCommand(Object obj)
        {
        }
        
        protected virtual void Execute_SymbolsManagerCommand(Object obj)
        {
        }
        
        protected virtual void Execute_PropertiesEditorCommand(Object obj)
        {
        }

        protected virtual void Execute_RangeAndColorCommand(Object obj)
        {
        }

        protected virtual void Execute_GraphSeriesCommand(Object obj)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Maps the menu string to the default connector type used for newly drawn connectors;
        /// "Ortho" maps to Segmented, which DiagramVM_ItemAdded later turns into an orthogonal
        /// connector. A null or unknown string leaves the type unchanged but still turns on
        /// continuous drawing.
        /// </summary>
        public void OnDrawCommand(Object param)
        {
            
            var drawParam = param as String;

            switch (drawParam)
            {
                case "Straight":
                    DefaultConnectorType = ConnectorType.Straight;
                    break;

                case "Ortho":
                    DefaultConnectorType = ConnectorType.Segmented;
                    break;

                case "Bezier":
                    DefaultConnectorType = ConnectorType.Bezier;
                    break;
            }

            // OR-ing keeps any other tool flags already set while adding continuous drawing.
            Tool |= Tool.ContinuesDraw;
        }

        /// <summary>
        /// Selects every item of the named kind and deselects the other two kinds; a null or
        /// unrecognised parameter leaves selection as it is.
        /// </summary>
        public void OnSingleSelectCommand(Object param)
        {
            var singleSelectParam = param as String;
            switch (singleSelectParam)
            {
                case "Node":
                    NodeCollection.ForEach(n => n.IsSelected = true);
                    ConnectorCollection.ForEach(c => c.IsSelected = false);
                    GroupCollection.ForEach(g => g.IsSelected = false);
                    break;

                case "Connector":
                    NodeCollection.ForEach(n => n.IsSelected = false);
                    ConnectorCollection.ForEach(c => c.IsSelected = true);
                    GroupCollection.ForEach(g => g.IsSelected = false);
                    break;

                case "Group":
                    NodeCollection.ForEach(n => n.IsSelected = false);
                    ConnectorCollection.ForEach(c => c.IsSelected = false);
                    GroupCollection.ForEach(g => g.IsSelected = true);
                    break;
            }
        }

        public void OnSelectAllCommand(Object param)
        {
            OnSelectAll();
        }

        /// <summary>
        /// Flips EnableSizePosition, raising its change notification each time.
        /// </summary>
        public void OnSizeandPositionCommand(object param)
        {
           if(!EnableSizePosition)
           {
               EnableSizePosition = true;
           }
            else
           {
               EnableSizePosition = false;
           }
        }

        /// <summary>
        /// Asks the graph to scale content to fit the whole page; Info must be an IGraphInfo by the
        /// time this runs.
        /// </summary>
        public void OnFitToPageCommand(Object param)
        {
            (Info as IGraphInfo).Commands.FitToPage.Execute(new FitToPageParameter{FitToPage = FitToPage.FitContentToPage });
        }

        public void OnFitToWidthCommand(Object param)
        {
            (Info as IGraphInfo).Commands.FitToPage.Execute(new FitToPageParameter { FitToPage = FitToPage.FitContentToWidth });
        }

        /// <summary>
        /// The align and z-order handlers below share one shape: they do nothing when Info isn't an
        /// IGraphInfo and pass a null parameter, leaving the graph command to work on its own
        /// current selection.
        /// </summary>
        private void OnAlignLeftCommand(Object obj)
        {
            var graph = Info as IGraphInfo;
            if (graph != null) 
                graph.Commands.AlignLeft.Execute(null);
        }

        private void OnSendBackwardCommand(Object obj)
        {
            var graph = Info as IGraphInfo;
            if (graph != null) 
                graph.Commands.SendBackward.Execute(null);
        }

        private void OnBringForwardCommand(Object obj)
        {
            var graph = Info as IGraphInfo;
            if (graph != null) 
                graph.Commands.BringForward.Execute(null);
        }

        private void OnSendToBackCommand(Object obj)
        {
            var graph = Info as IGraphInfo;
            if (graph != null) 
                graph.Commands.SendToBack.Execute(null);
        }

        private void OnBringToFrontCommand(Object obj)
        {
            var graph = Info as IGraphInfo;
            if (graph != null) 
                graph.Commands.BringToFront.Execute(null);
        }

        private void OnAlignMiddleCommand(Object obj)
        {
            var graph = Info as IGraphInfo;
            if (graph != null) 
                graph.Commands.AlignMiddle.Execute(null);
        }

        private void OnAlignBottomCommand(Object obj)
        {
            var graph = Info as IGraphInfo;
            if (graph != null) 
                graph.Commands.AlignBottom.Execute(null);
        }

        private void OnAlignTopCommand(Object obj)
        {
            var graph = Info as IGraphInfo;
            if (graph != null) 
                graph.Commands.AlignTop.Execute(null);
        }

        private void OnAlignRightCommand(Object obj)
        {
            var graph = Info as IGraphInfo;
            if (graph != null) 
                graph.Commands.AlignRight.Execute(null);
        }

        private void OnAlignCenterCommand(Object obj)
        {
            var graph = Info as IGraphInfo;
            if (graph != null) 
                graph.Commands.AlignCenter.Execute(null);
        }

        /// <summary>
        /// Flips EnablePanZoom, raising its change notification each time.
        /// </summary>
        public void OnPanZoomCommand(object param)
        {
            if (!EnablePanZoom)
            {
               EnablePanZoom = true;
            }
            else
            {
                EnablePanZoom = false;
            }
        }

        /// <summary>
        /// The CanExecute predicates read AppState and item selection, which don't notify the
        /// commands themselves, so bound controls refresh their enabled state only after this runs.
        /// The SelectorVM then updates its own command status for the current AppState.
        /// </summary>
        protected void RaiseCanExecuteOnCommands()
        {
            Commands.ForEach(item => item.RaiseCanExecuteChanged());
            if (SelectedItems is SelectorVM)
            {
                (SelectedItems as SelectorVM).CheckCommandStatus(AppState);
            }
        }

        private void InitDiagramProperties()
        {
            // Stopped is the state in which CheckAppState enables the editing commands.
            AppState = ApplicationState.Stopped;

            // One fixed-size white page in pixel units whose size matches the scrollable area
            // below.
            PageSettings = new PageSettings
            {
                Unit=new LengthUnit{Unit=LengthUnits.Pixel},
                PageBackground = new SolidColorBrush(Colors.White),
                PageWidth = MAX_SCROLL_AREA,
                PageHeight = MAX_SCROLL_AREA,
                PageBorderThickness = new Thickness(2),
                PrintMargin = new Thickness(24),
            };

            // Object snapping starts off here and the SnapToObject switch below matches that.
            SnapSettings = new SnapSettings
            {
                SnapConstraints = SnapConstraints.All,
                SnapToObject = Syncfusion.UI.Xaml.Diagram.SnapToObject.None
            };

            // Scrolling, auto-scroll and dragging are all limited to content, inside a fixed 6000
            // by 6000 area.
            ScrollSettings = new ScrollSettings
            {
                ScrollLimit = ScrollLimit.Content,
                ScrollableArea = new Rect(0, 0, MAX_SCROLL_AREA, MAX_SCROLL_AREA),
                AutoScrollLimit =ScrollLimit.Content,
                DragLimit = ScrollLimit.Content,                
            };

            // Both rulers must be created before Ruler is assigned below, since its setter changes
            // their visibility.
            HorizontalRuler = new Ruler
            {
                Orientation = System.Windows.Controls.Orientation.Horizontal
            };

            VerticalRuler = new Ruler
            {
                Orientation = System.Windows.Controls.Orientation.Vertical
            };

            // Order matters: _mRuler and _mSnapToObject already match, so those two lines change
            // nothing; SnapToGrid and GridLines flip from false and set their bits; SnapToAngle =
            // false always runs and sets the angle to 5; SnapTolerance = 10 then builds the
            // gridlines.
            Ruler = true;
            SnapToObject = false;
            SnapToGrid = true;
            SnapToAngle = false;
            GridLines = true;
            SnapToAngleValue = DEFAULT_SNAP_ANGLE;
            SnapTolerance = DEFAULT_SNAP_TOLERANCE;
            MultiplePage = false;
            ShowPageBreaks = false;
        }

        /// <summary>
        /// The as-casts in NodeCollection, ConnectorCollection and GroupCollection depend on these
        /// exact collection types.
        /// </summary>
        private void InitCollections()
        {
            Nodes = new ObservableCollection<CustomDiagramNode>();
            Connectors = new ObservableCollection<CustomDiagramConnector>();
            Groups = new ObservableCollection<CustomDiagramGroup>();

            // Must be a SelectorVM before InitCommands runs, or the selector's commands and event
            // hooks are never set up.
            SelectedItems = new SelectorVM();
        }

        private void InitCommands()
        {
            Commands = new List<DelegateCommand<Object>>();

            // Select is the only command here not gated by CheckAppState.
            Select = new DelegateCommand<Object>(param => IsSelected = true);
            // FirstLoad attaches the graph events in OnViewLoaded, so it too is available only
            // while AppState is Stopped.
            FirstLoad = new DelegateCommand<Object>(OnViewLoaded, args => CheckAppState());
            Draw = new DelegateCommand<Object>(OnDrawCommand, args => CheckAppState());
            SingleSelect = new DelegateCommand<Object>(OnSingleSelectCommand, args => CheckAppState());
            SelectAll = new DelegateCommand<Object>(OnSelectAllCommand, args => CheckAppState());
            AddImageNode = new DelegateCommand<Object>(OnAddImageNodeCommand, args => CheckAppState());
            ConnectTypeCommand = new DelegateCommand<Object>(OnConnectTypeCommand, args => CheckAppState());
            RotateTextCommand = new DelegateCommand<Object>(OnRotateTextCommand, args => CheckAppState());
            SizeandPositionCommand = new DelegateCommand<Object>(OnSizeandPositionCommand, args => CheckAppState());
            PanZoomCommand = new DelegateCommand<Object>(OnPanZoomCommand, args => CheckAppState());
            FitToWidthCommand = new DelegateCommand<Object>(OnFitToWidthCommand, args => CheckAppState());
            FitToPageCommand = new DelegateCommand<Object>(OnFitToPageCommand, args => CheckAppState());
            DuplicateCommand = new DelegateCommand<Object>(OnDuplicateCommand, args => CheckAppState());
            ZoomIn = new DelegateCommand<Object>(OnZoomInCommand, args => CheckAppState());
            ZoomOut = new DelegateCommand<Object>(OnZoomOutCommand, args => CheckAppState());
            Undo = new DelegateCommand<Object>(OnUndoCommand, args => CheckAppState());
            Redo = new DelegateCommand<Object>(OnRedoCommand, args => CheckAppState());
            Cut = new DelegateCommand<Object>(OnCutCommand, args => CheckAppState());
            Copy = new DelegateCommand<Object>(OnCopyCommand, args => CheckAppState());
            Paste = new DelegateCommand<Object>(OnPasteCommand, args => CheckAppState());
            Delete = new DelegateCommand<Object>(OnDeleteCommand, args => CheckAppState());
            // Group needs at least two selected items of a single kind; UnGroup needs any selected
            // group.
            Group = new DelegateCommand<Object>(OnGroupCommand, args => CheckAppState() && CheckGroupState());
            UnGroup = new DelegateCommand<Object>(OnUnGroupCommand, args => CheckAppState() && CheckUnGroupState());
            // The align and z-order commands also require the selector to report a selection.
            AlignLeft = new DelegateCommand<Object>(OnAlignLeftCommand, args => CheckAppState() && CheckLayoutState());            
            AlignCenter = new DelegateCommand<Object>(OnAlignCenterCommand, args => CheckAppState() && CheckLayoutState());
            AlignRight = new DelegateCommand<Object>(OnAlignRightCommand, args => CheckAppState() && CheckLayoutState());
            AlignTop = new DelegateCommand<Object>(OnAlignTopCommand, args => CheckAppState() && CheckLayoutState());
            AlignBottom = new DelegateCommand<Object>(OnAlignBottomCommand, args => CheckAppState() && CheckLayoutState());
            AlignMiddle = new DelegateCommand<Object>(OnAlignMiddleCommand, args => CheckAppState() && CheckLayoutState());
            BringToFront = new DelegateCommand<Object>(OnBringToFrontCommand, args => CheckAppState() && CheckLayoutState());
            BringForward = new DelegateCommand<Object>(OnBringForwardCommand, args => CheckAppState() && CheckLayoutState());
            SendToBack = new DelegateCommand<Object>(OnSendToBackCommand, args => CheckAppState() && CheckLayoutState());
            SendBackward = new DelegateCommand<Object>(OnSendBackwardCommand, args => CheckAppState() && CheckLayoutState());

            var selectorVM = SelectedItems as SelectorVM;
            if (selectorVM != null)
            {
                // Gives the selector a reference back to this diagram before its events are
                // hooked.
                selectorVM.SetDiagram(this);
                selectorVM.OnSelectedEvent   += DiagramVM_OnSelectedEvent;
                selectorVM.OnUnSelectedEvent += DiagramVM_OnUnSelectedEvent;
                selectorVM.OnChangedEvent    += SelectorVM_OnChangedEvent;
                selectorVM.OnDoubleClickEvent += SelectorVM_OnDoubleClickEvent;
                 // These selector commands are enabled by the selector's own permission flags
                 // rather than by AppState.
                 selectorVM.LockObjectCommand = new DelegateCommand<Object>(Execute_LockObjectCommand, args => selectorVM.IsLock_Allowed);
                selectorVM.SymbolsManagerCommand = new DelegateCommand<Object>(Execute_SymbolsManagerCommand, args => selectorVM.IsSymbolsManager_Allowed);
                selectorVM.PropertiesEditorCommand = new DelegateCommand<Object>(Execute_PropertiesEditorCommand, args => selectorVM.IsPropertiesEditor_Allowed);
                selectorVM.RangeAndColorCommand = new DelegateCommand<Object>(Execute_RangeAndColorCommand, args => selectorVM.IsRangeAndColors_Allowed);
                 selectorVM.GraphSeriesCommand = new DelegateCommand<Object>(Execute_GraphSeriesCommand, args => selectorVM.IsGraphSeries_Allowed);
                
                // Added to the shared list so RaiseCanExecuteOnCommands refreshes them along with
                // the rest.
                Commands.Add(selectorVM.LockObjectCommand as DelegateCommand<Object>);
                Commands.Add(selectorVM.SymbolsManagerCommand as DelegateCommand<Object>);
                Commands.Add(selectorVM.PropertiesEditorCommand as DelegateCommand<Object>);
                Commands.Add(selectorVM.RangeAndColorCommand as DelegateCommand<Object>);
                Commands.Add(selectorVM.GraphSeriesCommand as DelegateCommand<Object>);


                // The selector reuses the diagram's own Delete and Duplicate commands, so they
                // share the same gating and handlers.
                selectorVM.DeleteNodeCommand = Delete;
                selectorVM.DuplicateNodeCommand = DuplicateCommand;
                // This command's predicate reads IsGraphSeries_Allowed, and it is not added to
                // Commands, so RaiseCanExecuteOnCommands does not refresh it.
                selectorVM.DrawConnectorCommand = new DelegateCommand<Object>(Execute_DrawCommand, args => selectorVM.IsGraphSeries_Allowed);
            }

            Commands.Add(Select as DelegateCommand<Object>);
            Commands.Add(FirstLoad as DelegateCommand<Object>);
            Commands.Add(Draw as DelegateCommand<Object>);
            Commands.Add(SingleSelect as DelegateCommand<Object>);
            Commands.Add(SelectAll as DelegateCommand<Object>);
            Commands.Add(AddImageNode as DelegateCommand<Object>);
            Commands.Add(ConnectTypeCommand as DelegateCommand<Object>);
            Commands.Add(RotateTextCommand as DelegateCommand<Object>);
            Commands.Add(SizeandPositionCommand as DelegateCommand<Object>);
            Commands.Add(PanZoomCommand as DelegateCommand<Object>);
            Commands.Add(FitToWidthCommand as DelegateCommand<Object>);
            Commands.Add(FitToPageCommand as DelegateCommand<Object>);            
            Commands.Add(DuplicateCommand as DelegateCommand<Object>);
            Commands.Add(ZoomIn as DelegateCommand<Object>);
            Commands.Add(ZoomOut as DelegateCommand<Object>);
            Commands.Add(Undo as DelegateCommand<Object>);
            Commands.Add(Redo as DelegateCommand<Object>);
            Commands.Add(Cut as DelegateCommand<Object>);
            Commands.Add(Copy as DelegateCommand<Object>);
            Commands.Add(Paste as DelegateCommand<Object>);
            Commands.Add(Delete as DelegateCommand<Object>);
            Commands.Add(Group as DelegateCommand<Object>);
            Commands.Add(UnGroup as DelegateCommand<Object>);
            Commands.Add(AlignLeft as DelegateCommand<Object>);
            Commands.Add(AlignCenter as DelegateCommand<Object>);
            Commands.Add(AlignRight as DelegateCommand<Object>);
            Commands.Add(AlignTop as DelegateCommand<Object>);
            Commands.Add(AlignBottom as DelegateCommand<Object>);
            Commands.Add(AlignMiddle as DelegateCommand<Object>);
            Commands.Add(BringToFront as DelegateCommand<Object>);
            Commands.Add(BringForward as DelegateCommand<Object>);
            Commands.Add(SendToBack as DelegateCommand<Object>);
            Commands.Add(SendBackward as DelegateCommand<Object>);
        }

        /// <summary>
        /// True when any group is selected.
        /// </summary>
        private Boolean CheckUnGroupState()
        {
            return GroupCollection.Any(n => n.IsSelected);
        }

        /// <summary>
        /// Counts selected items per kind and requires more than one of the same kind. For example,
        /// one node and one connector selected gives counts 1, 1, 0 and returns false, while two
        /// nodes gives 2, 0, 0 and returns true.
        /// </summary>
        private Boolean CheckGroupState()
        {
            var ncount = NodeCollection.Count(n => n.IsSelected);
            var ccount = ConnectorCollection.Count(n => n.IsSelected);
            var gcount = GroupCollection.Count(n => n.IsSelected);

            return ncount > 1 || ccount > 1 || gcount > 1;
        }

        /// <summary>
        /// False when SelectedItems isn't a SelectorVM, which disables every layout command.
        /// </summary>
        private Boolean CheckLayoutState()
        {
            var selectorVM = SelectedItems as SelectorVM;
            if (selectorVM != null) 
                return selectorVM.IsAnythingSelected;
            return false;
        }

        private Boolean CheckAppState()
        {
            return AppState == ApplicationState.Stopped;
        }

        /// <summary>
        /// Zooms in one step of 0.2 through the graph's zoom command; Info must be an IGraphInfo.
        /// </summary>
        private void OnZoomInCommand(Object obj)
        {
            (Info as IGraphInfo).Commands.Zoom.Execute(new ZoomPositionParamenter { ZoomFactor = 0.2, ZoomCommand = ZoomCommand.ZoomIn });
        }

        private void OnZoomOutCommand(Object obj)
        {
            (Info as IGraphInfo).Commands.Zoom.Execute(new ZoomPositionParamenter { ZoomFactor = 0.2, ZoomCommand = ZoomCommand.ZoomOut });
        }

        /// <summary>
        /// Accepts a percentage made only of digits, "Page" or "Width"; anything else, including
        /// null, does nothing. For example, "150" becomes a zoom-to factor of 1.5, while "-50" or
        /// "75.5" fail the digit check and are ignored. Info must be an IGraphInfo whenever a
        /// recognised value arrives.
        /// </summary>
        public void OnZoomCommand(Object param)
        {
            var graph = Info as IGraphInfo;
            if (param != null)
            {
                // IsDigitsOnly returns true for an empty string, so the extra empty check keeps ""
                // away from the numeric conversion.
                if (IsDigitsOnly(param.ToString()) && (param.ToString() != ""))
                {
                    var zoomTo = Convert.ToDouble(param)/100.0;
                    graph.Commands.Zoom.Execute(new ZoomPositionParamenter { ZoomTo =zoomTo, ZoomCommand = ZoomCommand.ZoomTo });
                }
                else if (param.ToString() == "Page")
                {
                    graph.Commands.FitToPage.Execute(new FitToPageParameter { FitToPage = FitToPage.FitContentToPage });
                }
                else if (param.ToString() == "Width")
                {
                    graph.Commands.FitToPage.Execute(new FitToPageParameter { FitToPage = FitToPage.FitContentToWidth });
                }
            }
        }
      
        /// <summary>
        /// Checks only the ASCII characters '0' to '9'; signs, decimal points and spaces return
        /// false, and an empty string returns true.
        /// </summary>
        private Boolean IsDigitsOnly(String str)
        {
            foreach (var c in str)
            {
                if (c < '0' || c > '9')
                    return false;
            }
            return true;
        }

        /// <summary>
        /// For connectors arriving with the default item source, sets the connector's shape from
        /// the current default connector type, so that what OnDrawCommand chose applies to each
        /// newly drawn connector. For example, after "Ortho" the default is Segmented and the new
        /// connector becomes Orthogonal. Every addition then refreshes IsNonEmpty.
        /// </summary>
        private void DiagramVM_ItemAdded(Object sender, ItemAddedEventArgs args)
        {
            if (args.ItemSource == ItemSource.Default)
            {
                var connector = args.Item as CustomDiagramConnector;
                if (connector != null)
                {
                    switch (DefaultConnectorType)
                    {
                        case ConnectorType.Segmented :
                            connector.Type = ConnectType.Orthogonal;
                            break;
                        case ConnectorType.Straight :
                            connector.Type = ConnectType.Straight;
                            break;
                        case ConnectorType.Bezier :
                            connector.Type = ConnectType.Bezier;
                            break;
                    }
                }
            }
            
            CheckEmpty();
        }

        /// <summary>
        /// Runs after each add and delete so IsNonEmpty follows the three collections.
        /// </summary>
        private void CheckEmpty()
        {
            IsNonEmpty = NodeCollection.Any() || ConnectorCollection.Any() || GroupCollection.Any();
        }

        /// <summary>
        /// Handles FirstLoad. Each handler is removed before it is added, so repeated loads leave
        /// exactly one subscription per event instead of stacking duplicates.
        /// </summary>
        private void OnViewLoaded(Object param)
        {
            if (Info == null)
            {
                // Stops in an attached debugger when the view hasn't supplied Info yet; execution
                // then continues and the wiring below is skipped because the cast yields null.
                Debugger.Break();
            }

            var graph = Info as IGraphInfo;
            if (graph != null)
            {
                graph.ItemAdded -= DiagramVM_ItemAdded;
                graph.ItemDropEvent -= Graph_ItemDropEvent;
                graph.ItemDeleted -= DiagramVM_ItemDeleted;
                graph.SymbolDroppingEvent -= Graph_SymbolDroppingEvent;
                graph.GetDrawType -= Graph_GetDrawType;
                graph.ItemDeletingEvent -= Graph_ItemDeletingEvent;
                graph.ItemAdded += DiagramVM_ItemAdded;
                graph.ItemDropEvent += Graph_ItemDropEvent;
                graph.ItemDeleted += DiagramVM_ItemDeleted;
                graph.SymbolDroppingEvent += Graph_SymbolDroppingEvent;
                graph.GetDrawType += Graph_GetDrawType;
                graph.ItemDeletingEvent += Graph_ItemDeletingEvent;

                // Replaces the graph's built-in commands with this class's, so clipboard, undo,
                // redo, duplicate and delete requests from the graph go through the overridable
                // handlers and the AppState gate.
                graph.Commands.Copy = Copy;
                graph.Commands.Cut = Cut;
                graph.Commands.Paste = Paste;
                graph.Commands.Duplicate = DuplicateCommand;
                graph.Commands.Undo = Undo;
                graph.Commands.Redo = Redo;
                graph.Commands.Delete = Delete;
            }
        }

        /// <summary>
        /// While the connector tool is drawing, a node dropped onto the diagram is deselected and
        /// its ports hidden. The two later checks then reset the ports to the diagram-wide hover or
        /// visible setting, which overrides the hiding when either applies. Ports must be an
        /// ObservableCollection of NodePortViewModel for these loops.
        /// </summary>
        private void Graph_ItemDropEvent(Object sender, ItemDropEventArgs args)
        {
            if (DrawingTool == DrawingTool.Connector && (Tool == Tool.ContinuesDraw || Tool == Tool.DrawOnce) && args.Source is CustomDiagramNode)
            {
                (args.Source as CustomDiagramNode).IsSelected = false;
                foreach (var port in (args.Source as CustomDiagramNode).Ports as ObservableCollection<NodePortViewModel>)
                {
                    port.PortVisibility = PortVisibility.Invisible;
                }

            }
            if (PortVisibility == PortVisibility.Hover && args.Source is CustomDiagramNode)
            {
                foreach (var port in (args.Source as CustomDiagramNode).Ports as ObservableCollection<NodePortViewModel>)
                {
                    port.PortVisibility = PortVisibility.Hover;
                }
            }
            if (PortVisibility == PortVisibility.Visible && args.Source is CustomDiagramNode)
            {
                foreach (var port in (args.Source as CustomDiagramNode).Ports as ObservableCollection<NodePortViewModel>)
                {
                    port.PortVisibility = PortVisibility.Visible;
                }
            }
        }

        /// <summary>
        /// Cancels every symbol drop onto the diagram.
        /// </summary>
        private void Graph_SymbolDroppingEvent(Object sender, SymbolDroppingEventArgs args)
        {
            args.SymbolDropMode = SymbolDropMode.Cancel;
        }

        /// <summary>
        /// When a label's text box loses focus, deselects its parent node if that parent is an
        /// INode, and re-subscribes GotFocus so the next focus selects the node again.
        /// </summary>
        private void DiagramVM_LostFocus(Object sender, RoutedEventArgs e)
        {
            var textBox = sender as TextBox;
            var nodeLabel = (FrameworkElement)textBox.Parent;
            if (nodeLabel is INode)
            {
                (nodeLabel as INode).IsSelected = false;
            }
            textBox.GotFocus += DiagramVM_GotFocus;
        }

        /// <summary>
        /// Walks up the parents from the text box to the first focusable element and selects that
        /// node alone. Outside the node drawing tool it also moves focus to the node and removes
        /// this handler, making it one-shot until the next LostFocus; with the node tool it stays
        /// subscribed and focus remains in the text box.
        /// </summary>
        private void DiagramVM_GotFocus(Object sender, RoutedEventArgs e)
        {
            var textBox = sender as TextBox;
            var node = (FrameworkElement)textBox.Parent;
            while ((node != null) && ((node != null) && (!node.Focusable)))
            {
                node = (FrameworkElement)node.Parent;
            }
            if (DrawingTool != DrawingTool.Node)
            {
                (SelectedItems as SelectorVM).Clear();
                (node as INode).IsSelected = true;
                node.Focus();
                textBox.GotFocus -= DiagramVM_GotFocus;
            }
            
            else
            {
                (SelectedItems as SelectorVM).Clear();
                (node as INode).IsSelected = true;
                return;
            }
        }

        /// <summary>
        /// For each annotation on the text box's parent node, adds a handler that switches the
        /// annotation back to Text mode whenever its Mode becomes Edit, then focuses the text box.
        /// The parent must be an INode whose Annotations is a List of IAnnotation.
        /// </summary>
        private void DiagramVM_Loaded(Object sender, RoutedEventArgs e)
        {
            var textBox = sender as TextBox;

            foreach (var label in ((FrameworkElement)textBox.Parent as INode).Annotations as List<IAnnotation>)
            {
                ((DiagramObject)label).PropertyChanged+=
                    (s, e1) =>
                        {
                            if ((e1.PropertyName == "Mode") &&
                                (s as AnnotationEditorViewModel).Mode == ContentEditorMode.Edit)
                            {
                                (s as LabelVM).Mode = ContentEditorMode.Text;
                            }
                        };

            }
            textBox.Focus();
        }

        /// <summary>
        /// Accepts "Orthogonal", "StraightLine" or "CubicBezier" with exact, case-sensitive
        /// matching, which differ from the strings OnDrawCommand takes; anything else does nothing.
        /// The parameter must be non-null because ToString is called on it.
        /// </summary>
        private void OnConnectTypeCommand(Object param)
        {
            if (param.ToString().Equals("Orthogonal"))
            {
                SetSelectedConnectorType(ConnectType.Orthogonal);
            }
            else if (param.ToString().Equals("StraightLine"))
            {
                SetSelectedConnectorType(ConnectType.Straight);
            }
            else if (param.ToString().Equals("CubicBezier"))
            {
                SetSelectedConnectorType(ConnectType.Bezier);
            }
        }

        /// <summary>
        /// Changes only connectors that are currently selected; unselected connectors keep their
        /// type.
        /// </summary>
        private void SetSelectedConnectorType(ConnectType type)
        {
            foreach (var connector in ConnectorCollection)
            {
                if (connector.IsSelected)
                {
                    connector.Type = type;
                }
            }
        }

        /// <summary>
        /// Only the "RotateText" parameter has an effect. Each label on a selected node, and each
        /// selected connector, turns by 90 degrees per call; the angle keeps accumulating, so four
        /// calls give 360. Labels must be LabelVM instances and node annotations a List of
        /// IAnnotation.
        /// </summary>
        private void OnRotateTextCommand(Object param)
        {
            if (param.ToString().Equals("RotateText"))
            {
                foreach (var diagramObject in (Nodes as ObservableCollection<CustomDiagramNode>))
                {
                    if (diagramObject.IsSelected)
                    {
                        foreach (var label in diagramObject.Annotations as List<IAnnotation>)
                        {
                            ((LabelVM) label).RotateAngle += 90;
                        }
                    }
                }
                foreach (var connector in (Connectors as ObservableCollection<CustomDiagramConnector>))
                {
                    if (connector.IsSelected)
                    {
                        connector.RotateAngle += 90;
                    }
                }
            }
        }

        #endregion
    }
}
