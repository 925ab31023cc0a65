/*
 * Drives a diagram-based data screen on top of the DiagramVM base class. It answers the base
 * class's edit, clipboard, undo and selection hooks, opens modal editors for a node's properties,
 * ranges, series and symbols, and keeps the selector's per-command flags in step with the current
 * selection. Node creation, deletion and pasting are forwarded to DataScreenModel, while
 * connectors are written to XML and rebuilt from it here. Copy puts the selected nodes and
 * connectors on the clipboard as one XML text, and paste or duplicate parses that text back
 * through the model. DataScreenModel must be assigned and AddViewsToTheModule called before the
 * header, paste or layout members are used, because they read the model and ScreenView.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using Caltalix.Ucprobe.Common;
using Caltalix.Ucprobe.Controls.CustomControls.Graph.Common.Interfaces;
using Caltalix.Ucprobe.Infrastructure.Model;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using Caltalix.Ucprobe.Infrastructure.Model.RequestDispatcher.Commands.General;
using Caltalix.Ucprobe.Infrastructure.Resources;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Graphs;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Graphs.Common;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Graphs.Custom;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Graphs.TimeBased;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.Bitmap;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.CompassControl;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.DataLogging;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.HidControl;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.LEDsControl;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.RadioButtonsControl;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.RgbPalette;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.Spreadsheet;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.TargetConfig;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.TextTool;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.TreeView;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Writable;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.RangeColors;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Symbols;
using Caltalix.Ucprobe.Infrastructure.ViewModel.Diagram;
using Caltalix.Ucprobe.Modules.Docking.Screens.Model.DataScreen;
using Caltalix.Ucprobe.Modules.Docking.Screens.View.DataScreen;
using Syncfusion.UI.Xaml.Diagram;
using Syncfusion.UI.Xaml.Diagram.Controls;
using Allowed = Caltalix.Ucprobe.Common.ConfirmWindow.WindowResult;

#endregion

namespace Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.DataScreen
{
    /// <summary>
    /// Sealed view model for one data screen. Everything it shows lives in the base class's
    /// NodeCollection, ConnectorCollection and GroupCollection, and Selector_Obj holds the flags
    /// that decide which node tools are enabled.
    /// </summary>
    [System.CLSCompliant(false)]
    public sealed class DataScreenViewModel : DiagramVM
    {

        #region Constants

        /// <summary>
        /// Size in diagram units given to a text node created with the text drawing tool, before
        /// the user resizes it; Graph_GetDrawType applies both values to the new node.
        /// </summary>
        private const int DEFAULT_TXT_TOOL_WIDTH = 150;
        private const int DEFAULT_TXT_TOOL_HEIGHT = 50;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates an empty view model. DataScreenModel and ScreenView stay null until the caller
        /// assigns the model and calls AddViewsToTheModule.
        /// </summary>
        public DataScreenViewModel()
        {
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The header text is stored on DataScreenModel, not in this class, so reading it before
        /// the model is assigned throws. The setter raises ScreenHeader only when the text really
        /// changes, so assigning the same string twice notifies bindings once.
        /// </summary>
        public string ScreenHeader
        {
            // Get/Set current screen header
            get { return DataScreenModel.ScreenHeader; }
            set { if (value != DataScreenModel.ScreenHeader) { DataScreenModel.ScreenHeader = value;
            OnPropertyChanged("ScreenHeader");} }
        }

        /// <summary>
        /// Model that owns node creation, node deletion and pasting; RequestToCustomDiagramNode,
        /// DeleteCustomDiagramNodeFromScreen and Paste_Clipboard_Objects all forward to it.
        /// </summary>
        public DataScreenModel DataScreenModel { get; set; }

        /// <summary>
        /// Set by InitViews, which also points the view back at this view model. Paste and layout
        /// updates check it for null before using it.
        /// </summary>
        internal DataScreenView ScreenView { get; set; }

        #endregion

        #region Private Methods

        /// <summary>
        /// Asks for confirmation only when something is selected. With an empty selection it
        /// returns false without showing a dialog, so Delete does nothing. Only a Yes answer counts
        /// as consent; closing the window any other way leaves the items in place.
        /// </summary>
        private Boolean PromptForDeleteNodes()
        {
            if ((SelectedItems as SelectorVM).IsAnythingSelected)
            {
                Boolean doit = false;
                ConfirmWindow view = new ConfirmWindow
                {
                    Message = "Are you sure you want to remove the selected control(s) ?",
                    Owner = Definitions.MainWindow
                };
                // ShowDialog blocks until the confirmation window closes, so Result is final when
                // it is read below.
                view.ShowDialog();
                {
                    if (view.Result == Allowed.Yes)
                    {
                        doit = true;
                    }
                }
                return doit;
            }
            return false;
        }

        /// <summary>
        /// Tells the rest of the application, through the event aggregator, that the data screen
        /// changed, tagging the message with "DataScreen". It is sent after each canvas change
        /// reported by the selector and after each batch of added nodes.
        /// </summary>
        public void NotifyWorkspaceChanged()
        {
            Definitions.EventAggregator.SendMessage(new NotifyWorkspaceChangedCommand("DataScreen"));
        }

        /// <summary>
        /// Returns ScreenView typed as a plain UserControl. The paste helpers cast it back to
        /// DataScreenView and do nothing if that cast gives null, which is also the case before
        /// InitViews has run.
        /// </summary>
        public UserControl GetScreenView()
        {
            return ScreenView;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Duplicate reuses the clipboard: the selection is copied as XML and immediately pasted
        /// with the DUPLICATE operation, which skips the mouse-position check and passes the origin
        /// as the paste point. The clipboard still holds the duplicated items afterwards.
        /// </summary>
        protected override void OnDuplicateCommand(object obj)
        {
            Copy_Selected_Objects();
            Paste_Clipboard_Objects(true, PersistanceOperation.DUPLICATE);
        }

        protected override void OnCopyCommand(object obj)
        {
            // Copying also deselects each node it writes, because GetNodes_Info clears IsSelected
            // while serializing.
            Copy_Selected_Objects();
        }

        protected override void OnCutCommand(object obj)
        {
            // The selection has to be captured first. Copy_Selected_Objects clears IsSelected on
            // every copied node, so without this snapshot and the reselect that follows,
            // Delete_Selected_Objects would find no nodes to remove. Cut deletes without the
            // confirmation prompt that Delete uses.
            List<CustomDiagramNode> selectedNodes = NodeCollection.Where(o => o.IsSelected).ToList();
            Copy_Selected_Objects();
            selectedNodes.ForEach(o => o.IsSelected = true);
            Delete_Selected_Objects();
        }

        protected override void OnDeleteCommand(object obj)
        {
            // Deletion runs only after a Yes in the confirmation window. With nothing selected no
            // window appears and nothing changes.
            if (PromptForDeleteNodes())
            {
                Delete_Selected_Objects();
            }
        }

        protected override void OnPasteCommand(object obj)
        {
            // Pastes at the mouse position; Paste_Clipboard_Objects drops the paste without any
            // message when the pointer lies outside the page.
            Paste_Clipboard_Objects(true, PersistanceOperation.PASTE);
        }

        protected override void OnRedoCommand(object obj)
        {
            // Undo and redo are delegated to the native diagram commands when they exist; if
            // either command is null the request is ignored.
            if (Native_RedoCommand != null)
                Native_RedoCommand.Execute(null);
        }

        protected override void OnUndoCommand(object obj)
        {
            if (Native_UndoCommand != null)
                Native_UndoCommand.Execute(null);
        }

        /// <summary>
        /// A new selection both records the object on the selector and recomputes which tools
        /// (lock, symbols, properties, ranges, series) apply to it.
        /// </summary>
        protected override void DiagramVM_OnSelectedEvent(DiagramObject selected)
        {
            Selector_Obj.SelectedObject = selected;
            Check_Commands_Availability(selected);
        }

        protected override void SelectorVM_OnDoubleClickEvent(DiagramObject selected)
        {
            // Double-click acts only in EDIT state; in any other state it leaves the selection and
            // the tool flags unchanged.
            if (AppState == ApplicationState.EDIT)
            {
                Selector_Obj.SelectedObject = selected;
                Check_Commands_Availability(selected);
                if (selected is CustomDiagramNode)
                {
                    var currNode = selected as CustomDiagramNode;
                    // Drawing shapes and nodes without an inner control are only selected; they
                    // get no hit-test or focus handling.
                    if (currNode.IsDrawingShape == false && currNode.InnerControl != null)
                    {
                        // A text control gets hit testing and keyboard focus so the user can type
                        // into it directly; DiagramVM_OnUnSelectedEvent turns hit testing back off
                        // when the node loses the selection.
                        if (currNode.InnerControl.ControlType == ControlType.DataText)
                        {
                            currNode.InnerControl.ControlViewModel.ControlView.IsHitTestVisible = true;
                            currNode.InnerControl.ControlViewModel.ControlView.Focus();
                        }
                        else
                        {
                            // Other controls stay invisible to hit tests, so clicks reach the
                            // diagram node instead, and focus goes to the node view when one
                            // exists.
                            currNode.InnerControl.ControlViewModel.ControlView.IsHitTestVisible = false;
                            if (currNode.NodeView != null)
                            {
                                currNode.NodeView.Focus();
                            }
                        }
                    }
                }
            }
        }

        protected override void SelectorVM_OnChangedEvent(DiagramObject selected, ChangeEventArgs<Object, NodeChangedEventArgs> args)
        {
            if (selected is CustomDiagramNode)
            {
                var currNode = selected as CustomDiagramNode;
                // Only a size change is forwarded to the node, with the new size. Every change
                // kind, including moves, still marks the workspace as changed below.
                if (args.NewValue.InteractionState == NodeChangedInteractionState.SizeChanged)
                {
                    currNode.OnSizeChanged(args.NewValue.Size);
                }
            }
            NotifyWorkspaceChanged();
        }

        protected override void DiagramVM_OnUnSelectedEvent(DiagramObject selected)
        {
            // Clearing the selection disables every node tool first, whatever kind of object was
            // deselected.
            Disable_NodeTools();
            if (selected is CustomDiagramNode)
            {
                var currNode = selected as CustomDiagramNode;
                // Ends text editing: the text control stops taking clicks and focus returns to the
                // node view. This mirrors the double-click branch that enabled editing.
                if (currNode.IsDrawingShape == false && currNode.InnerControl != null && currNode.InnerControl.ControlType == ControlType.DataText)
                {
                    currNode.InnerControl.ControlViewModel.ControlView.IsHitTestVisible = false;
                    if (currNode.NodeView != null)
                    {
                        currNode.NodeView.Focus();
                    }
                }
            }
        }

        protected override void Graph_GetDrawType(object sender, DrawTypeEventArgs args)
        {
            // The base class sets its own draw item first. The branches below then replace
            // args.DrawItem for the text tool, rectangles and ellipses, and any other Shape value
            // keeps what the base produced.
            base.Graph_GetDrawType(sender, args);
            if (IsDrawTextNode == true)
            {
                // A text box is a drawing-shape rectangle built with the TEXT tool. It is sized by
                // the default constants and its label is edited with a single click.
                var newNode = DataScreenModel.RequestToCustomDiagramNode(new Point(), "Rectangle", true, DrawingRibbonTool.TEXT, string.Empty, null, PersistanceOperation.ONLOADING);
                newNode.UnitWidth = DEFAULT_TXT_TOOL_WIDTH;
                newNode.UnitHeight = DEFAULT_TXT_TOOL_HEIGHT;
                args.DrawItem = newNode;
                newNode.LabelMode = ContentEditorMode.SingleClick;
                // When the text node is later deselected, this handler removes it if it was left
                // empty. Drawing a text box and clicking away without typing therefore leaves no
                // blank node behind.
                newNode.PropertyChanged += (s, e) =>
                {
                    // Only IsSelected changes are examined, and only the change to unselected can
                    // lead to removal.
                    if (e.PropertyName.Equals("IsSelected") )
                    {
                        var currNode = s as INode;
                        if (!currNode.IsSelected)
                        {
                            foreach (IAnnotation annotation in currNode.Annotations as List<IAnnotation>)
                            {
                                // An annotation counts as empty when its content is null or
                                // converts to an empty string. The first empty annotation decides:
                                // if it is not a LabelVM, or its editor is not back in Normal
                                // mode, the loop stops and the node is kept; otherwise the node is
                                // removed and the handler returns.
                                if (annotation.Content == null || string.IsNullOrEmpty(annotation.Content.ToString()))
                                {
                                    var currAnnotation = annotation as LabelVM;
                                    if (currAnnotation == null || currAnnotation.Mode != ContentEditorMode.Normal)
                                    {
                                        break;
                                    }
                                    // The node leaves NodeCollection before the model is told, the
                                    // same order that RemoveNode uses.
                                    NodeCollection.Remove(s as CustomDiagramNode);
                                    DeleteCustomDiagramNodeFromScreen(s as CustomDiagramNode);
                                    return;
                                }
                            }
                        }
                    }
                };
            }
            else if (Shape.Equals("Rectangle"))
            {
                // Rectangle and ellipse drawing tools produce plain drawing shapes with no inner
                // control, created through the same ONLOADING path as the text tool.
                args.DrawItem = DataScreenModel.RequestToCustomDiagramNode(new Point(), "Rectangle", true, DrawingRibbonTool.RECTANGLE, string.Empty, null, PersistanceOperation.ONLOADING);
            }
            else if (Shape.Equals("Ellipse"))
            {
                args.DrawItem = DataScreenModel.RequestToCustomDiagramNode(new Point(), "Ellipse", true, DrawingRibbonTool.ELLIPSE, string.Empty, null, PersistanceOperation.ONLOADING);
            }
        }

        protected override void OnAddImageNodeCommand(object param)
        {
            // Only JPEG and PNG extensions are offered. The chosen file's extension is passed to
            // the model together with the decoded image.
            var myDialog = new Microsoft.Win32.OpenFileDialog
                {
                    Filter = "Image files (*.jpg, *.jpeg, *.jpe, *.jfif, *.png) | *.jpg; *.jpeg; *.jpe; *.jfif; *.png"
                };
            var result = myDialog.ShowDialog();

            if (result == true)
            {
                var filePath = myDialog.FileName;
                if (!String.IsNullOrEmpty(filePath))
                {
                    string fileExtension = System.IO.Path.GetExtension(filePath);
                    // The file is read into a GDI+ bitmap and converted to a WPF BitmapSource by
                    // ResourceLocator before the node is built.
                    BitmapSource imageSource =
                        ResourceLocator.GetBitmapSource(new System.Drawing.Bitmap(myDialog.FileName));
                    var newNode = DataScreenModel.RequestToCustomDiagramNode(new Point(), string.Empty, true,
                        DrawingRibbonTool.IMAGE, fileExtension, imageSource, PersistanceOperation.ONLOADING);
                    // A null node from the model means nothing is added. The new image node goes
                    // through AddCustomDiagramNodeToScreen, which clears the selection and reports
                    // the workspace change.
                    if (newNode != null)
                    {
                        var currNodeList = new List<CustomDiagramNode> {newNode};
                        AddCustomDiagramNodeToScreen(currNodeList, string.Empty, PersistanceOperation.ONLOADING);
                    }
                }
            }
        }

        protected override void OnGroupCommand(object obj)
        {
        }

        protected override void OnUnGroupCommand(object obj)
        {
        }

        protected override void Execute_LockObjectCommand(object obj)
        {
            // Toggles the lock flag on the given object and refreshes the tool flags so the lock
            // command shows the new state; an argument that is not a DiagramObject is ignored.
            var currObj = obj as DiagramObject;
            if (currObj != null)
            {
                currObj.IsLocked = !currObj.IsLocked;
                Check_Commands_Availability(currObj);
            }
        }

        protected override void Execute_SymbolsManagerCommand(object obj)
        {
            // Opens the symbol manager for the given node as a modal child of the main window;
            // anything that is not a CustomDiagramNode is ignored.
            var currNode = obj as CustomDiagramNode;
            if (currNode != null)
            {
                Window view = new SymbolManager(currNode);
                view.Owner = Definitions.MainWindow;
                view.ShowDialog();
            }
        }

        protected override void Execute_PropertiesEditorCommand(object obj)
        {
            var currNode = obj as CustomDiagramNode;
            if (currNode != null)
            {
                // Drawing shapes and nodes without an inner control have no properties page, so
                // the command does nothing for them.
                if (currNode.IsDrawingShape == false && currNode.InnerControl != null)
                {
                    IControlViewModel viewModel = currNode.InnerControl.ControlViewModel;
                    UserControl view = null;
                    // Picks the properties page by control type and hands it the control's view
                    // model through the interface that page expects; several pages also receive
                    // the node itself. A control type not listed here leaves view null, and no
                    // window opens.
                    switch (currNode.InnerControl.ControlType)
                    {
                        // These simple data controls and the gauges share one generic properties page.
                        case ControlType.Cylinder:
                        case ControlType.HalfDonut:
                        case ControlType.HLinear:
                        case ControlType.Linear:
                        case ControlType.Quadrant:
                        case ControlType.Radial:
                        case ControlType.Semicircle:
                        case ControlType.Thermometer:
                        case ControlType.DataBoolean:
                        case ControlType.DataDecimal:
                        case ControlType.DataHex:
                        case ControlType.DataProgressBar:
                        case ControlType.DataMultipleProgressBar:
                        case ControlType.DataMultipleLEDs:
                        case ControlType.DataMultipleLEDsExt:
                        case ControlType.DataLEDs:
                            // One shared page covers all of these gauge and simple data controls,
                            // and reaches the view model through IControlProperties.
                            view = new Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Controls.ControlProperties(viewModel as Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Controls.IControlProperties);
                            break;
                        case ControlType.DataNumericalIndicator:
                            view = new Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Controls.NumericControlProperties(viewModel as Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Controls.INumericControlProperties, currNode);
                            break;
                        case ControlType.XYGraph:
                            // Graph pages take the same view model twice, once as graph behaviour
                            // and once as scale settings; the time-based chart case does the same.
                            view = new XYGraphProperties(viewModel as IGraphUIBehavior, viewModel as IScaleProperties);
                            break;
                        case ControlType.DataText:
                            view = new TextToolProperties(viewModel as ITextToolProperties);
                            break;
                        case ControlType.Bitmap:
                            view = new BitmapProperties(viewModel as IBitmapProperties, currNode);
                            break;
                        // Scale and fill-palette controls share one page that reads both the
                        // general control properties and the writable scale settings, plus the
                        // node.
                        case ControlType.DataScale:
                        case ControlType.DataFillPalette:
                            view = new ScaleProperties(viewModel as Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Controls.IControlProperties, viewModel as Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Writable.IScaleControlProperties, currNode);
                            break;
                        case ControlType.PushButton:
                            view = new PushButtonProperties(viewModel as IPushButtonProperties, currNode);
                            break;
                        case ControlType.ToggleButton:
                            view = new ToggleButtonProperties(viewModel as IToggleButtonProperties, currNode);
                            break;
                        case ControlType.ButtonMatrix:
                            view = new RepeatButtonProperties(viewModel as IRepeatButtonProperties, currNode);
                            break;
                        case ControlType.IPhoneScale:
                            view = new IPhoneScaleProperties(viewModel as Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Controls.IControlProperties, viewModel as Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Writable.IScaleControlProperties, currNode);
                            break;
                        case ControlType.IPhoneSwitch:
                            view = new IPhoneSwitchProperties(viewModel as IToggleButtonProperties, currNode);
                            break;
                        case ControlType.CheckBoxControl:
                            view = new CheckboxProperties(viewModel as IToggleButtonProperties, currNode);
                            break;
                        case ControlType.Spreadsheet:
                            view = new SpreadsheetProperties(viewModel as ISpreadsheetProperties);
                            break;
                        case ControlType.BitControl:
                            view = new BitControlProperties(viewModel as IBitControlProperties);
                            break;
                        case ControlType.TerminalWindow:
                            view = new TerminalWindowProperties(viewModel as ITerminalWindowProperties);
                            break;
                        case ControlType.TargetConfig:
                            view = new TargetConfigProperties(viewModel as ITargetConfigProperties);
                            break;
                        case ControlType.CustomGraph:
                            view = new CustomXYGraphProperties(viewModel as ICustomXYGraphProperties);
                            break;
                        case ControlType.DataLogging:
                            view = new DataLoggingProperties(viewModel as IDataLoggingProperties);
                            break;
                        case ControlType.NumericUpDownControl:
                            view = new NumericUpDownProperties(viewModel as INumericUpDownProperties);
                            break;
                        case ControlType.TextboxControl:
                            view = new TextboxControlProperties(viewModel as ITextboxControlProperties);
                            break;
                        case ControlType.HIDControl:
                            view = new HidControlProperties(viewModel as IHidControlProperties);
                            break;
                        case ControlType.LEDs:
                            view = new LEDsControlProperties(viewModel as ILEDsControlProperties);
                            break;
                        case ControlType.RGBPalette:
                            view = new RgbPaletteProperties(viewModel as IRgbPaletteProperties);
                            break;
                        case ControlType.RadioButtons:
                            view = new RadioButtonsControlProperties(viewModel as IRadioButtonsControlProperties);
                            break;
                        case ControlType.Compass:
                            view = new CompassControlProperties(viewModel as ICompassControlProperties);
                            break;
                        case ControlType.TreeViewControl:
                            view = new TreeViewControlProperties(viewModel as ITreeViewControlProperties);
                            break;
                        case ControlType.TBCharts:
                            view = new TimeBasedGraphProperties(viewModel as ITimeBasedChartProperties, viewModel as IScaleProperties);
                            break;
                    }
                    // Every page opens inside the same modal ControlPropertiesWindow, through
                    // ShowPropertiesEditor.
                    if (view != null)
                    {
                        ShowPropertiesEditor(view);
                    }
                }
            }
        }

        protected override void Execute_RangeAndColorCommand(object obj)
        {
            var currNode = obj as CustomDiagramNode;
            if (currNode != null)
            {
                // Multiple progress bars and the two multi-LED types use the palette form of the
                // range-and-colour editor; every other control gets the plain form.
                var isPalette = currNode.InnerControl.ControlType == ControlType.DataMultipleProgressBar ||
                                currNode.InnerControl.ControlType == ControlType.DataMultipleLEDs ||
                                currNode.InnerControl.ControlType == ControlType.DataMultipleLEDsExt;
                // The editor receives the control's view model twice, once cast to
                // IControlProperties and once as the view model itself, together with the palette
                // flag.
                UserControl view = new RangeColorsEditor(currNode.InnerControl.ControlViewModel as Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Controls.IControlProperties, currNode.InnerControl.ControlViewModel, isPalette);
                ShowPropertiesEditor(view);
            }
        }

        protected override void Execute_GraphSeriesCommand(object obj)
        {
            var currNode = obj as CustomDiagramNode;
            if (currNode != null)
            {
                UserControl view = null;
                IControlViewModel viewModel = currNode.InnerControl.ControlViewModel;
                // Graphs that expose IGraphServices get a series page chosen by chart type,
                // together with the chart object itself. Line, area and marker charts are handled;
                // any other chart type opens nothing.
                if (viewModel is IGraphServices)
                {
                    // Common Graphic Properties
                    switch ((viewModel as IGraphUIBehavior).ChartType)
                    {
                        case ChartType.LINECHART:
                            view = new LineChart_SeriesProperties(viewModel as IGraphUIBehavior, viewModel as IScaleProperties,
                                (viewModel as IGraphServices).ChartMainObject);
                            break;
                        case ChartType.AREACHART:
                            view = new AreaChart_SeriesProperties(viewModel as IGraphUIBehavior, viewModel as IScaleProperties,
                                (viewModel as IGraphServices).ChartMainObject);
                            break;
                        case ChartType.MARKERCHART:
                            view = new MarkerChart_SeriesProperties(viewModel as IGraphUIBehavior, viewModel as IScaleProperties,
                                (viewModel as IGraphServices).ChartMainObject);
                            break;
                    }
                }
                else if (viewModel is ITimeBasedChartProperties)
                {
                    view = new TBCharts_SeriesProperties(viewModel as ITimeBasedChartProperties);
                }
                if (view != null)
                {
                    ShowPropertiesEditor(view);
                }
            }
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Must run before anything that needs ScreenView, such as pasting or switching the layout.
        /// </summary>
        internal void AddViewsToTheModule()
        {
            InitViews();
        }

        internal void RequestToCustomDiagramNode(Point droppedPoint, string controlType, bool isDrawingShape, 
            DrawingRibbonTool drawingRibbonTool, string imageExtension, BitmapSource imageSource, PersistanceOperation operation)
        {
            // Creates a node through the model and, if one came back, shifts it by half its size:
            // a returned offset of (200, 100) on a 150 × 50 node becomes (275, 125). The node is
            // then added, all items are deselected again, and the new node is left as the only
            // selection so its tools become available.
            var newNode = DataScreenModel.RequestToCustomDiagramNode(droppedPoint, controlType, isDrawingShape, drawingRibbonTool, imageExtension, imageSource, operation);
            if (newNode != null)
            {
                newNode.OffsetX += newNode.UnitWidth / 2;
                newNode.OffsetY += newNode.UnitHeight / 2;
                var currNodeList = new List<CustomDiagramNode> {newNode};
                AddCustomDiagramNodeToScreen(currNodeList, string.Empty, operation);
                UnSelectAll();
                newNode.IsSelected = true;
            }
        }

        /// <summary>
        /// Adds each node to NodeCollection and, for text controls, calls SetLayout on the inner
        /// control once the node is in the collection. An empty sequence does nothing, not even a
        /// change notification. Otherwise the selection is cleared and one workspace-change message
        /// is sent for the whole batch.
        /// </summary>
        internal void AddCustomDiagramNodeToScreen(IEnumerable<CustomDiagramNode> nodes, String workspacePath, PersistanceOperation operation)
        {
            if (nodes.Any())
            {
                foreach (var node in nodes)
                {
                    NodeCollection.Add(node);
                    if (!node.IsDrawingShape)
                    {
                        switch (node.InnerControl.ControlType)
                        {
                            case ControlType.DataText:
                                node.InnerControl.SetLayout();
                                break;
                        }
                    }
                }
                UnSelectAll();
                NotifyWorkspaceChanged();
            }
        }

        /// <summary>
        /// Only informs the model. Callers take the node out of NodeCollection themselves, as
        /// RemoveNode and the empty-text handler do.
        /// </summary>
        internal void DeleteCustomDiagramNodeFromScreen(CustomDiagramNode node)
        {
            DataScreenModel.DeleteCustomDiagramNodeFromScreen(node);
        }

        /// <summary>
        /// Stores the application state. Ruler and grid lines are shown in EDIT and hidden in
        /// DESIGN, but only once a view exists; other states leave both as they were. Command
        /// availability is re-evaluated in every case.
        /// </summary>
        internal void UpdateLayout(ApplicationState state)
        {
            AppState = state;
            switch (state)
            {
                case ApplicationState.DESIGN:
                    if (ScreenView != null)
                    {
                        Ruler = false;
                        GridLines = false;
                    }
                    break;
                case ApplicationState.EDIT:
                    if (ScreenView != null)
                    {
                        Ruler = true;
                        GridLines = true;
                    }
                    break;
            }
            RaiseCanExecuteOnCommands();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Creates the screen view with a back-reference to this view model, and starts with every
        /// node tool disabled because nothing is selected yet.
        /// </summary>
        private void InitViews()
        {
            ScreenView = new DataScreenView {ViewModelReference = this};
            Selector_Obj.IsLock_Allowed = false;
            Selector_Obj.IsSymbolsManager_Allowed = false;
            Selector_Obj.IsPropertiesEditor_Allowed = false;
            Selector_Obj.IsRangeAndColors_Allowed = false;
            Selector_Obj.IsGraphSeries_Allowed = false;
        }

        /// <summary>
        /// Every editor page is wrapped in the same modal window owned by the main window; the call
        /// blocks until the user closes it.
        /// </summary>
        private void ShowPropertiesEditor(UserControl propertiesEditor)
        {
            Window view = new ControlPropertiesWindow(propertiesEditor);
            view.Owner = Definitions.MainWindow;
            view.ShowDialog();
        }

        /// <summary>
        /// Lock is always allowed for a selected object, while the symbols, properties, ranges and
        /// series tools are each decided by the object itself. The lock state shown comes from the
        /// object, and commands are re-queried afterwards so buttons enable or disable at once.
        /// </summary>
        private void Check_Commands_Availability(DiagramObject diagramObject)
        {
            Selector_Obj.SelectedObject = diagramObject;
            Selector_Obj.IsCurrentNode_Locked = diagramObject.IsLocked;
            Selector_Obj.IsLock_Allowed = true;
            Selector_Obj.IsSymbolsManager_Allowed = diagramObject.IsSymbolsManager_Allowed();
            Selector_Obj.IsPropertiesEditor_Allowed = diagramObject.IsPropertiesEditor_Allowed();
            Selector_Obj.IsRangeAndColors_Allowed = diagramObject.IsRangeAndColors_Allowed();
            Selector_Obj.IsGraphSeries_Allowed = diagramObject.IsGraphSeries_Allowed();
            RaiseCanExecuteOnCommands();
        }

        private void Paste_Clipboard_Objects(bool apply_offset, PersistanceOperation operation)
        {
            // The clipboard text is expected to be the XML written by Copy_Selected_Objects. An
            // empty clipboard does nothing, and any exception, such as one from XElement.Parse on
            // other text, is caught and ignored, so pasting foreign text has no effect.
            String text_Obj_Copied = Clipboard.GetText();
            try
            {
                if (!string.IsNullOrEmpty(text_Obj_Copied))
                {
                    DataScreenView dview = GetScreenView() as DataScreenView;
                    if (dview != null)
                    {
                        XElement screen_OBJs = XElement.Parse(text_Obj_Copied);
                        Point paste_Point = new Point();
                        // A normal paste places objects at the mouse pointer translated into page
                        // coordinates, and only when that point lies inside the rectangle from (0,
                        // 0) to the page width and height. On a 1000 × 800 page, a pointer at
                        // (1200, 50) pastes nothing.
                        if (operation == PersistanceOperation.PASTE) // normal paste
                        {
                            Set_MousePosition_ToPaste(out paste_Point);
                            Double page_w = dview.MainDiagram.PageSettings.PageWidth;
                            Double page_h = dview.MainDiagram.PageSettings.PageHeight;
                            Rect boundary = new Rect(0, 0, page_w, page_h);
                            if (boundary.Contains(paste_Point))
                            {
                                DataScreenModel.Paste_ScreenObjects(screen_OBJs, apply_offset, operation, paste_Point);
                            }
                        }
                        else if (operation == PersistanceOperation.DUPLICATE)
                        {
                            DataScreenModel.Paste_ScreenObjects(screen_OBJs, apply_offset, operation, paste_Point);
                        }
                        else if (Debugger.IsAttached == true)
                        {
                            MessageBox.Show("OUT " + paste_Point.ToString());
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Converts the mouse position, taken relative to the screen view, into the coordinate
        /// space of the diagram page. With no view the point is (0, 0).
        /// </summary>
        private void Set_MousePosition_ToPaste(out Point paste_Point)
        {
            DataScreenView dview = GetScreenView() as DataScreenView;
            if (dview != null)
            {
                Point currentPosition = Mouse.GetPosition(dview);
                paste_Point = dview.TranslatePoint(currentPosition, dview.MainDiagram.Page);
            }
            else
            {
                paste_Point = new Point();
            }
        }

        private void Copy_Selected_Objects()
        {
            // Builds the clipboard XML: a dataScreenObj root that holds the nodes element for the
            // selected nodes, plus a screens_objects element that wraps the selected connectors.
            // Serializing the nodes also deselects them.
            StringBuilder text_Obj_Copied = new StringBuilder();
            XElement screenPersistance = new XElement("dataScreenObj");
            XElement screenNodes = new XElement("screens_objects");
            XElement nodes = GetNodes_Info();
            XElement connectors = GetConnectors_Info(true);
            if (nodes != null)
            {
                screenPersistance.Add(nodes);
            }
            if (connectors != null)
            {
                screenNodes.Add(connectors);
                screenPersistance.Add(screenNodes);
            }
            
            // StringBuilder.Append of an XElement writes its XML text, so the clipboard receives
            // the whole tree as one string.
            text_Obj_Copied.Append(screenPersistance);
            if (text_Obj_Copied.Length > 0)
            {
                Clipboard.SetText(text_Obj_Copied.ToString());
            }
        }

        /// <summary>
        /// Removes the selected nodes, then the selected connectors, then the selected groups, each
        /// from a snapshot of its own collection.
        /// </summary>
        private void Delete_Selected_Objects()
        {
            DeleteNodes();
            DeleteConnectors();
            DeleteGroups();
        }

        private void DeleteNodes()
        {
            List<CustomDiagramNode> nodes_to_delete = new List<CustomDiagramNode>();
            // The selected nodes are captured before Unselect_Nodes runs, because afterwards none
            // would match IsSelected. They are removed in a separate pass so NodeCollection is not
            // changed while it is being enumerated.
            nodes_to_delete.AddRange(NodeCollection.Where(o => o.IsSelected));
            Unselect_Nodes();
            nodes_to_delete.ForEach(o =>
            {
                RemoveNode(o);
            });
            nodes_to_delete.Clear();
        }

        /// <summary>
        /// Takes the node out of the diagram's collection and then tells the model, so the two stay
        /// in step.
        /// </summary>
        private void RemoveNode(CustomDiagramNode o)
        {
            NodeCollection.Remove(o);
            DeleteCustomDiagramNodeFromScreen(o);
        }

        private void DeleteConnectors()
        {
            List<CustomDiagramConnector> connectors_to_delete = new List<CustomDiagramConnector>();
            // Same snapshot-then-remove order as DeleteNodes; connectors are not passed to the
            // model, so only ConnectorCollection changes.
            connectors_to_delete.AddRange(ConnectorCollection.Where(o => o.IsSelected));
            Unselect_Connectors();
            connectors_to_delete.ForEach(o =>
            {
                ConnectorCollection.Remove(o);
            });
            connectors_to_delete.Clear();
        }

        private void DeleteGroups()
        {
            List<CustomDiagramGroup> groups_to_delete = new List<CustomDiagramGroup>();
            groups_to_delete.AddRange(GroupCollection.Where(o => o.IsSelected));
            Unselect_Groups();
            groups_to_delete.ForEach(o =>
            {
                RemoveGroup(o);
            });
            groups_to_delete.Clear();
        }

        private void RemoveGroup(CustomDiagramGroup o)
        {
            // The group leaves GroupCollection first, and then DeleteGroup runs with the node,
            // connector and group collections passed in.
            GroupCollection.Remove(o);
            o.DeleteGroup(NodeCollection, ConnectorCollection, GroupCollection);
        }

        /// <summary>
        /// Resets the selector to no selection with all node tools off, then re-queries the
        /// commands; this is the reverse of Check_Commands_Availability.
        /// </summary>
        private void Disable_NodeTools()
        {
            Selector_Obj.SelectedObject = null;
            Selector_Obj.IsCurrentNode_Locked = false;
            Selector_Obj.IsLock_Allowed = false;
            Selector_Obj.IsSymbolsManager_Allowed = false;
            Selector_Obj.IsPropertiesEditor_Allowed = false;
            Selector_Obj.IsRangeAndColors_Allowed = false;
            Selector_Obj.IsGraphSeries_Allowed = false;
            RaiseCanExecuteOnCommands();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Starts every drawing shape on the screen and skips nodes that hold controls. Stop
        /// mirrors it with SetStopOnDrawingShapes.
        /// </summary>
        public void Start()
        {
            foreach (CustomDiagramNode node in NodeCollection)
            {
                if (node.IsDrawingShape)
                {
                    node.SetStartOnDrawingShapes();
                }
            }
        }

        public void Stop()
        {
            foreach (CustomDiagramNode node in NodeCollection)
            {
                if (node.IsDrawingShape)
                {
                    node.SetStopOnDrawingShapes();
                }
            }
        }

        #endregion

        #region Persistance

        /// <summary>
        /// The list holds at most one element: a connectors element carrying the screen key, which
        /// is added only when connectors exist. With no connectors the list is empty.
        /// </summary>
        internal IEnumerable<XElement> GetPersistanceScreen(String fileName, Boolean isSaveAsCall)
        {
            List<XElement> retVal = new List<XElement>();
            if (ConnectorCollection.Any())
            {
                // false means every connector is written, not only the selected ones.
                retVal.Add(GetConnectors_Info(false)); 
            }
            return retVal;
        }

        /// <summary>
        /// Rebuilds connectors from connector elements. nodeRelations maps each saved node name to
        /// the name of a node now on the canvas, and endpoints are looked up in NodeCollection, so
        /// the nodes must already be loaded when connectors are rebuilt.
        /// </summary>
        internal void Load_ScreenObjects(IEnumerable<XElement> connectorsCollection, Dictionary<String, String> nodeRelations, PersistanceOperation operation)
        {
            foreach (XElement connector in connectorsCollection)
            {
                XElement connectorProperties = connector.Element("properties");
                XElement connectorSource = connector.Element("source");
                XElement connectorTarget = connector.Element("target");
                XElement connectorSegments = connector.Element("segments");

                // Each part is optional; a missing properties, source, target or segments element
                // leaves the new connector's defaults for that part.
                var connect = new CustomDiagramConnector();
                if (connectorProperties != null)
                {
                    SetConnector_Properties(connect, connectorProperties);
                }
                if (connectorSource != null)
                {
                    SetConnector_Source(connect, nodeRelations, connectorSource);
                    // For any operation other than LOAD, such as paste or duplicate, the endpoint
                    // is moved 20 units right and down and detached from its node: a source at
                    // (100, 50) becomes (120, 70) with no SourceNode. The pasted connector
                    // therefore floats free, offset from the original.
                    if (operation != PersistanceOperation.LOAD)
                    {
                        Point srcPoint = connect.SourcePoint;
                        var spNewPoint = new Point(srcPoint.X + 20 , srcPoint.Y + 20);
                        connect.SourcePoint = spNewPoint;
                        connect.SourceNode = null;
                    }
                }
                if (connectorTarget != null)
                {
                    SetConnector_Target(connect, nodeRelations, connectorTarget);
                    // The target end gets the same 20-unit shift and is detached the same way when
                    // the operation is not LOAD.
                    if (operation != PersistanceOperation.LOAD)
                    {
                        var targetPoint = connect.TargetPoint;
                        var tpNewPoint = new Point(targetPoint.X + 20, targetPoint.Y + 20);
                        connect.TargetPoint = tpNewPoint;
                        connect.TargetNode = null;
                    }
                }
                if (connectorSegments != null)
                {
                    SetConnector_Segment(connect, connectorSegments);
                }
                // Every parsed connector is added, even when none of its parts were present.
                ConnectorCollection.Add(connect);
            }
        }

        /// <summary>
        /// Serializes each selected node with its own GetPersistanceNode and clears its selection
        /// along the way; null results are skipped. With nothing selected, an empty nodes element
        /// comes back.
        /// </summary>
        private XElement GetNodes_Info()
        {
            var screenNodes = new XElement("nodes");
            foreach (var currNode in NodeCollection)
            {
                if (currNode.IsSelected)
                {
                    var node = currNode.GetPersistanceNode(string.Empty, false);
                    currNode.IsSelected = false;
                    if (node != null)
                    {
                        screenNodes.Add(node); 
                    }
                }
            }
            return screenNodes;
        }

        /// <summary>
        /// Writes connectors as XML. checkSelected true limits the output to selected connectors
        /// for copying; false writes all of them for saving. The root carries the screen's Key as
        /// screenId. Values use SetAttributeValue's string conversion, and the SetConnector_
        /// methods read the same attribute names back.
        /// </summary>
        private XElement GetConnectors_Info(bool checkSelected)
        {
            var screenConnectors = new XElement("connectors");
            screenConnectors.SetAttributeValue("screenId", Key);
            foreach (var connector in ConnectorCollection)
            {
                if (checkSelected == false || connector.IsSelected == true)
                {
                    var savingConnector = new XElement("connector");

                    var connectorProperties = new XElement("properties");
                    // These attribute names must match the ones read in SetConnector_Properties;
                    // an attribute whose name does not match is simply skipped on load.
                    connectorProperties.SetAttributeValue("AnnotationConstraints", connector.AnnotationConstraints);
                    connectorProperties.SetAttributeValue("BezierSmoothness", connector.BezierSmoothness);
                    connectorProperties.SetAttributeValue("BridgeSpace", connector.BridgeSpace);
                    connectorProperties.SetAttributeValue("Constraints", connector.Constraints);
                    connectorProperties.SetAttributeValue("CornerRadius", connector.CornerRadius);
                    connectorProperties.SetAttributeValue("Decorator", connector.Decorator);
                    connectorProperties.SetAttributeValue("HitPadding", connector.HitPadding);
                    connectorProperties.SetAttributeValue("Type", connector.Type);

                    connectorProperties.SetAttributeValue("Thickness", connector.Thickness);
                    connectorProperties.SetAttributeValue("Stroke", connector.Stroke);
                    connectorProperties.SetAttributeValue("DashDot", connector.DashDot);
                    connectorProperties.SetAttributeValue("Opacity", connector.Opacity);

                    connectorProperties.SetAttributeValue("Label", connector.Label);
                    connectorProperties.SetAttributeValue("Font", connector.Font);
                    connectorProperties.SetAttributeValue("FontSize", connector.FontSize);
                    connectorProperties.SetAttributeValue("FontWeight", connector.FontWeight);
                    connectorProperties.SetAttributeValue("FontStyle", connector.FontStyle);
                    connectorProperties.SetAttributeValue("Bold", connector.Bold);
                    connectorProperties.SetAttributeValue("UnderLine", connector.UnderLine);
                    connectorProperties.SetAttributeValue("Strike", connector.Strike);
                    connectorProperties.SetAttributeValue("Italic", connector.Italic);
                    connectorProperties.SetAttributeValue("TextAlignment", connector.TextAlignment);
                    connectorProperties.SetAttributeValue("LabelHAlign", connector.LabelHAlign);
                    connectorProperties.SetAttributeValue("LabelVAlign", connector.LabelVAlign);
                    connectorProperties.SetAttributeValue("LabelMargin", connector.LabelMargin);
                    connectorProperties.SetAttributeValue("LabelBackground", connector.LabelBackground);
                    connectorProperties.SetAttributeValue("LabelForeground", connector.LabelForeground);
                    connectorProperties.SetAttributeValue("RotateAngle", connector.RotateAngle);

                    savingConnector.Add(connectorProperties);

                    var connectorSource = new XElement("source");
                    connectorSource.SetAttributeValue("Cap", connector.SourceCap);
                    connectorSource.SetAttributeValue("Connector", connector.SourceConnector);
                    connectorSource.SetAttributeValue("ConnectorID", connector.SourceConnectorID);
                    connectorSource.SetAttributeValue("Decorator", connector.SourceDecorator);
                    connectorSource.SetAttributeValue("DecoratorPivot", connector.SourceDecoratorPivot);
                    connectorSource.SetAttributeValue("NodeID", connector.SourceNodeID);
                    connectorSource.SetAttributeValue("Padding", connector.SourcePadding);
                    connectorSource.SetAttributeValue("Point", connector.SourcePoint);
                    // A port is stored by its key and is restored by looking that key up in the
                    // source node's PortsE.
                    if (connector.SourcePort != null)
                    {
                        connectorSource.SetAttributeValue("Port", connector.SourcePort.Key);
                    }
                    connectorSource.SetAttributeValue("PortID", connector.SourcePortID);
                    // The Node attribute holds the node's RegisteredName, which loading maps
                    // through nodeRelations. If SourceNode is null, SetAttributeValue with a null
                    // value writes no attribute at all, so the connector loads unattached.
                    var sourceNode = connector.SourceNode as CustomDiagramNode;
                    if (sourceNode != null)
                    {
                        connectorSource.SetAttributeValue("Node", sourceNode.RegisteredName);
                    }
                    else
                    {
                        connectorSource.SetAttributeValue("Node", connector.SourceNode);
                    }

                    var connectorTarget = new XElement("target");
                    connectorTarget.SetAttributeValue("Cap", connector.TargetCap);
                    connectorTarget.SetAttributeValue("Connector", connector.TargetConnector);
                    connectorTarget.SetAttributeValue("ConnectorID", connector.TargetConnectorID);
                    connectorTarget.SetAttributeValue("Decorator", connector.TargetDecorator);
                    connectorTarget.SetAttributeValue("DecoratorPivot", connector.TargetDecoratorPivot);
                    connectorTarget.SetAttributeValue("NodeID", connector.TargetNodeID);
                    connectorTarget.SetAttributeValue("Padding", connector.TargetPadding);
                    connectorTarget.SetAttributeValue("Point", connector.TargetPoint);
                    if (connector.TargetPort != null)
                    {
                        connectorTarget.SetAttributeValue("Port", connector.TargetPort.Key);
                    }
                    connectorTarget.SetAttributeValue("PortID", connector.TargetPortID);
                    // Same naming rule for the target end: a RegisteredName for custom nodes, and
                    // no attribute when TargetNode is null.
                    var targetNode = connector.TargetNode as CustomDiagramNode;
                    if (targetNode != null)
                    {
                        connectorTarget.SetAttributeValue("Node", targetNode.RegisteredName);
                    }
                    else
                    {
                        connectorTarget.SetAttributeValue("Node", connector.TargetNode);
                    }

                    // A segments element is always written, even when it stays empty. Segments are
                    // read either from an IConnectorSegment collection or from an object
                    // collection filtered to IConnectorSegment; any other collection type writes
                    // no segments.
                    XElement connectorSegments = new XElement("segments");
                    if (connector.Segments != null)
                    {
                        var segColl = new ObservableCollection<IConnectorSegment>();
                        var typedSegments = connector.Segments as ObservableCollection<IConnectorSegment>;
                        if (typedSegments != null)
                        {
                            segColl.AddRange(typedSegments);
                        }
                        else
                        {
                            var objectSegments = connector.Segments as ObservableCollection<object>;
                            if (objectSegments != null)
                            {
                                foreach (var item in objectSegments)
                                {
                                    var itemSegment = item as IConnectorSegment;
                                    if (itemSegment != null)
                                    {
                                        segColl.Add(itemSegment);
                                    }
                                }
                            }
                        }
                        foreach (var segment in segColl)
                        {
                            var currSegment = new XElement("segment");
                            // Each segment records the connector's Type, not its own class, and
                            // loading picks the segment class from that value. The other
                            // attributes written depend on whether the segment is straight,
                            // orthogonal or cubic.
                            currSegment.SetAttributeValue("type", connector.Type);
                            var straightCurve = segment as StraightSegment;
                            if (straightCurve != null)
                            {
                                currSegment.SetAttributeValue("BezierSmoothness", straightCurve.BezierSmoothness);
                                currSegment.SetAttributeValue("Constraints", straightCurve.Constraints);
                                currSegment.SetAttributeValue("Point", straightCurve.Point);
                            }
                            else
                            {
                                var orthogonalCurve = segment as OrthogonalSegment;
                                if (orthogonalCurve != null)
                                {
                                    currSegment.SetAttributeValue("BezierSmoothness", orthogonalCurve.BezierSmoothness);
                                    currSegment.SetAttributeValue("Constraints", orthogonalCurve.Constraints);
                                    currSegment.SetAttributeValue("Direction", orthogonalCurve.Direction);
                                    currSegment.SetAttributeValue("Editable", orthogonalCurve.Editable);
                                    currSegment.SetAttributeValue("Length", orthogonalCurve.Length);
                                }
                                else
                                {
                                    var bezierCurve = segment as CubicCurveSegment;
                                    if (bezierCurve != null)
                                    {
                                        currSegment.SetAttributeValue("BezierSmoothness", bezierCurve.BezierSmoothness);
                                        currSegment.SetAttributeValue("Constraints", bezierCurve.Constraints);
                                        currSegment.SetAttributeValue("Editable", bezierCurve.Editable);
                                        currSegment.SetAttributeValue("Point1", bezierCurve.Point1);
                                        currSegment.SetAttributeValue("Point2", bezierCurve.Point2);
                                        currSegment.SetAttributeValue("Point3", bezierCurve.Point3);
                                        currSegment.SetAttributeValue("Vector1", bezierCurve.Vector1);
                                        currSegment.SetAttributeValue("Vector2", bezierCurve.Vector2);
                                    }
                                }
                            }
                            // A segment of any other class is still written, carrying only its
                            // type attribute.
                            connectorSegments.Add(currSegment);
                        }
                    }
                    // The order of these children does not matter on load, which looks each one up
                    // by element name.
                    savingConnector.Add(connectorSource);
                    savingConnector.Add(connectorTarget);
                    savingConnector.Add(connectorSegments);
                    screenConnectors.Add(savingConnector);
                }
            }
            return screenConnectors;
        }

        /// <summary>
        /// Applies each connector property attribute only when it is present and parses. Anything
        /// missing or unparseable leaves the connector's current value. Number parsing uses the
        /// invariant culture, matching how the values were written by SetAttributeValue's string
        /// conversion.
        /// </summary>
        private void SetConnector_Properties(CustomDiagramConnector newConnector, XElement propAttr)
        {
            var strAnnotationConstraints = propAttr.Attribute("AnnotationConstraints");
            var strBezierSmoothness = propAttr.Attribute("BezierSmoothness");
            var strBridgeSpace = propAttr.Attribute("BridgeSpace");
            var strConstraints = propAttr.Attribute("Constraints");
            var strCornerRadius = propAttr.Attribute("CornerRadius");
            var strDecorator = propAttr.Attribute("Decorator");
            var strHitPadding = propAttr.Attribute("HitPadding");
            var strType = propAttr.Attribute("Type");

            var strThickness = propAttr.Attribute("Thickness");
            var strStroke = propAttr.Attribute("Stroke");
            var strDashDot = propAttr.Attribute("DashDot");
            var strOpacity = propAttr.Attribute("Opacity");

            var strLabel = propAttr.Attribute("Label");
            var strFont = propAttr.Attribute("Font");
            var strFontSize = propAttr.Attribute("FontSize");
            var strFontWeight = propAttr.Attribute("FontWeight");
            var strFontStyle = propAttr.Attribute("FontStyle");
            var strBold = propAttr.Attribute("Bold");
            var strUnderLine = propAttr.Attribute("UnderLine");
            var strStrike = propAttr.Attribute("Strike");
            var strItalic = propAttr.Attribute("Italic");
            var strTextAlignment = propAttr.Attribute("TextAlignment");
            var strLabelHAlign = propAttr.Attribute("LabelHAlign");
            var strLabelVAlign = propAttr.Attribute("LabelVAlign");
            var strLabelMargin = propAttr.Attribute("LabelMargin");
            var strLabelBackground = propAttr.Attribute("LabelBackground");
            var strLabelForeground = propAttr.Attribute("LabelForeground");
            var strRotateAngle = propAttr.Attribute("RotateAngle");

            AnnotationConstraints annotationConstraints;
            if (strAnnotationConstraints != null && Enum.TryParse(strAnnotationConstraints.Value, out annotationConstraints))
            {
                newConnector.AnnotationConstraints = annotationConstraints;
            }
            BezierSmoothness bezierSmoothness;
            if (strBezierSmoothness != null && Enum.TryParse(strBezierSmoothness.Value, out bezierSmoothness))
            {
                newConnector.BezierSmoothness = bezierSmoothness;
            }
            double bridgeSpace;
            if (strBridgeSpace != null && double.TryParse(strBridgeSpace.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out bridgeSpace))
            {
                newConnector.BridgeSpace = bridgeSpace;
            }
            ConnectorConstraints constraints;
            if (strConstraints != null && Enum.TryParse(strConstraints.Value, out constraints))
            {
                newConnector.Constraints = constraints;
            }
            double cornerRadius;
            if (strCornerRadius != null && double.TryParse(strCornerRadius.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out cornerRadius))
            {
                newConnector.CornerRadius = cornerRadius;
            }
            if (strDecorator != null)
            {
                newConnector.Decorator = strDecorator.Value;
            }
            double hitPadding;
            if (strHitPadding != null && double.TryParse(strHitPadding.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out hitPadding))
            {
                newConnector.HitPadding = hitPadding;
            }
            ConnectType type;
            if (strType != null && Enum.TryParse(strType.Value, out type))
            {
                newConnector.Type = type;
            }
            double thickness;
            if (strThickness != null && double.TryParse(strThickness.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out thickness))
            {
                newConnector.Thickness = thickness;
            }
            // Stroke, label background and label foreground come back as new solid brushes built
            // from their colour text. A NotSupportedException from the converter is swallowed and
            // leaves the previous brush.
            if (strStroke != null)
            {
                try
                {
                    newConnector.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString(strStroke.Value));
                }
                catch (NotSupportedException)
                {
                }
            }
            if (strDashDot != null)
            {
                newConnector.DashDot = strDashDot.Value;
            }
            double opacity;
            if (strOpacity != null && double.TryParse(strOpacity.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out opacity))
            {
                newConnector.Opacity = opacity;
            }
            if (strLabel != null)
            {
                newConnector.Label = strLabel.Value;
            }
            if (strFont != null)
            {
                try
                {
                    // Font family, weight and style are read with the WPF type converters for
                    // their text forms; only NotSupportedException from a converter is caught.
                    newConnector.Font = (FontFamily)new FontFamilyConverter().ConvertFromString(strFont.Value);
                }
                catch (NotSupportedException)
                {
                }
            }
            int fontSize;
            // Font size is parsed as an integer with the current culture, unlike the
            // invariant-culture doubles used elsewhere in this method.
            if (strFontSize != null && int.TryParse(strFontSize.Value, out fontSize))
            {
                newConnector.FontSize = fontSize;
            }
            if (strFontWeight != null)
            {
                try
                {
                    newConnector.FontWeight = (FontWeight)new FontWeightConverter().ConvertFromString(strFontWeight.Value);
                }
                catch (NotSupportedException)
                {
                }
            }
            if (strFontStyle != null)
            {
                try
                {
                    newConnector.FontStyle = (FontStyle)new FontStyleConverter().ConvertFromString(strFontStyle.Value);
                }
                catch (NotSupportedException)
                {
                }
            }
            bool bold;
            if (strBold != null && bool.TryParse(strBold.Value, out bold))
            {
                newConnector.Bold = bold;
            }
            bool underLine;
            if (strUnderLine != null && bool.TryParse(strUnderLine.Value, out underLine))
            {
                newConnector.UnderLine = underLine;
            }
            bool strike;
            if (strStrike != null && bool.TryParse(strStrike.Value, out strike))
            {
                newConnector.Strike = strike;
            }
            bool italic;
            if (strItalic != null && bool.TryParse(strItalic.Value, out italic))
            {
                newConnector.Italic = italic;
            }
            if (strTextAlignment != null)
            {
                String textAlignment = strTextAlignment.Value;
                // Text and label alignments are passed to Definitions helpers, and the values they
                // return are assigned directly.
                newConnector.TextAlignment = Definitions.GetTextAlignment(textAlignment);
            }
            if (strLabelHAlign != null)
            {
                String aHAlign = strLabelHAlign.Value;
                newConnector.LabelHAlign = Definitions.GetHorizontalAlignment(aHAlign);
            }
            if (strLabelVAlign != null)
            {
                String aVAlign = strLabelVAlign.Value;
                newConnector.LabelVAlign = Definitions.GetVerticalAlignment(aVAlign);
            }
            if (strLabelMargin != null)
            {
                String margin = strLabelMargin.Value;
                try
                {
                    // The margin is read with ThicknessConverter, which accepts the
                    // comma-separated text that a Thickness produces when written as a string.
                    newConnector.LabelMargin = (Thickness)new ThicknessConverter().ConvertFromString(margin);
                }
                catch (NotSupportedException)
                {
                }
            }
            if (strLabelBackground != null)
            {
                try
                {
                    newConnector.LabelBackground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(strLabelBackground.Value));
                }
                catch (NotSupportedException)
                {
                }
            }
            if (strLabelForeground != null)
            {
                try
                {
                    newConnector.LabelForeground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(strLabelForeground.Value));
                }
                catch (NotSupportedException)
                {
                }
            }
            double rotateAngle;
            if (strRotateAngle != null && double.TryParse(strRotateAngle.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out rotateAngle))
            {
                newConnector.RotateAngle = rotateAngle;
            }
        }

        /// <summary>
        /// Restores the source end. Plain string attributes are copied as they are; the decorator
        /// pivot and the point go through PointConverter; the padding is parsed as an
        /// invariant-culture double.
        /// </summary>
        private void SetConnector_Source(CustomDiagramConnector newConnector, Dictionary<String, String> nodeRelations, XElement sourceAttr)
        {
            var strCap = sourceAttr.Attribute("Cap");
            var strConnector = sourceAttr.Attribute("Connector");
            var strConnectorID = sourceAttr.Attribute("ConnectorID");
            var strDecorator = sourceAttr.Attribute("Decorator");
            var strDecoratorPivot = sourceAttr.Attribute("DecoratorPivot");
            var strNodeID = sourceAttr.Attribute("NodeID");
            var strPadding = sourceAttr.Attribute("Padding");
            var strPoint = sourceAttr.Attribute("Point");
            var strPort = sourceAttr.Attribute("Port");
            var strPortID = sourceAttr.Attribute("PortID");
            var strNode = sourceAttr.Attribute("Node");

            if (strCap != null)
            {
                String dCap = strCap.Value;
                newConnector.SourceCap = dCap;
            }
            if (strConnector != null)
            {
                String dConnector = strConnector.Value;
                newConnector.SourceConnector = dConnector;
            }
            if (strConnectorID != null)
            {
                String dConnectorID = strConnectorID.Value;
                newConnector.SourceConnectorID = dConnectorID;
            }
            if (strDecorator != null)
            {
                String dDecorator = strDecorator.Value;
                newConnector.SourceDecorator = dDecorator;
            }
            if (strDecoratorPivot != null)
            {
                String dDecoratorPivot = strDecoratorPivot.Value;
                try
                {
                    newConnector.SourceDecoratorPivot = (Point)new PointConverter().ConvertFromString(dDecoratorPivot);
                }
                catch (NotSupportedException)
                {
                }
            }
            if (strNodeID != null)
            {
                String dSourceNodeId = strNodeID.Value;
                newConnector.SourceNodeID = dSourceNodeId;
            }
            double padding;
            if (strPadding != null && double.TryParse(strPadding.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out padding))
            {
                newConnector.SourcePadding = padding;
            }
            if (strPoint != null)
            {
                String pt = strPoint.Value;
                try
                {
                    newConnector.SourcePoint = (Point)new PointConverter().ConvertFromString(pt);
                }
                catch (NotSupportedException)
                {
                }
            }
            if (strPortID != null)
            {
                String dSourcePortId = strPortID.Value;
                newConnector.SourcePortID = dSourcePortId;
            }
            // The saved node name is translated through nodeRelations, and NodeCollection is
            // searched in order for the node with that RegisteredName. A name missing from the
            // map, or from the canvas, leaves SourceNode unset.
            if (strNode != null)
            {
                String dSourceNodeId = strNode.Value;
                if (nodeRelations.ContainsKey(dSourceNodeId))
                {
                    var newNodeId = nodeRelations[dSourceNodeId];
                    if (NodeCollection.Any())
                    {
                        foreach (var node in NodeCollection)
                        {
                            CustomDiagramNode currNode = node;
                            if (currNode != null && currNode.RegisteredName.Equals(newNodeId))
                            {
                                newConnector.SourceNode = currNode;
                                break;
                            }
                        }
                    }
                }
            }
            // The port is resolved after the node because it is looked up by key in that node's
            // PortsE. With no matched node, an empty key or an unknown key, SourcePort stays
            // unset.
            if (strPort != null)
            {
                String dPort = strPort.Value;
                if (!String.IsNullOrEmpty(dPort))
                {
                    var currNode = newConnector.SourceNode as CustomDiagramNode;
                    if (currNode != null)
                    {
                        var sourcePort = currNode.PortsE.FirstOrDefault(p => p.Key.Equals(dPort));
                        if (sourcePort != null)
                        {
                            newConnector.SourcePort = sourcePort;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Restores the target end with the same attribute names and the same steps as
        /// SetConnector_Source, resolving the node before the port.
        /// </summary>
        private void SetConnector_Target(CustomDiagramConnector newConnector, Dictionary<String, String> nodeRelations, XElement targetAttr)
        {
            var strCap = targetAttr.Attribute("Cap");
            var strConnector = targetAttr.Attribute("Connector");
            var strConnectorID = targetAttr.Attribute("ConnectorID");
            var strDecorator = targetAttr.Attribute("Decorator");
            var strDecoratorPivot = targetAttr.Attribute("DecoratorPivot");
            var strNodeID = targetAttr.Attribute("NodeID");
            var strPadding = targetAttr.Attribute("Padding");
            var strPoint = targetAttr.Attribute("Point");
            var strPort = targetAttr.Attribute("Port");
            var strPortID = targetAttr.Attribute("PortID");
            var strNode = targetAttr.Attribute("Node");

            if (strCap != null)
            {
                String dCap = strCap.Value;
                newConnector.TargetCap = dCap;
            }
            if (strConnector != null)
            {
                String dConnector = strConnector.Value;
                newConnector.TargetConnector = dConnector;
            }
            if (strConnectorID != null)
            {
                String dConnectorID = strConnectorID.Value;
                newConnector.TargetConnectorID = dConnectorID;
            }
            if (strDecorator != null)
            {
                String dDecorator = strDecorator.Value;
                newConnector.TargetDecorator = dDecorator;
            }
            if (strDecoratorPivot != null)
            {
                String dDecoratorPivot = strDecoratorPivot.Value;
                try
                {
                    newConnector.TargetDecoratorPivot = (Point)new PointConverter().ConvertFromString(dDecoratorPivot);
                }
                catch (NotSupportedException)
                {
                }
            }
            if (strNodeID != null)
            {
                String dTgtNodeId = strNodeID.Value;
                newConnector.TargetNodeID = dTgtNodeId;
            }
            double padding;
            if (strPadding != null && double.TryParse(strPadding.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out padding))
            {
                newConnector.TargetPadding = padding;
            }
            if (strPoint != null)
            {
                String pt = strPoint.Value;
                try
                {
                    newConnector.TargetPoint = (Point)new PointConverter().ConvertFromString(pt);
                }
                catch (NotSupportedException)
                {
                }
            }
            if (strPortID != null)
            {
                String dPortId = strPortID.Value;
                newConnector.TargetPortID = dPortId;
            }
            if (strNode != null)
            {
                String dTgtNodeId = strNode.Value;
                // Same name translation as for the source: a saved name absent from nodeRelations,
                // or from the canvas, leaves TargetNode unset.
                if (nodeRelations.ContainsKey(dTgtNodeId))
                {
                    var newNodeId = nodeRelations[dTgtNodeId];
                    if (NodeCollection.Any())
                    {
                        foreach (var node in NodeCollection)
                        {
                            CustomDiagramNode currNode = node;
                            if (currNode != null && currNode.RegisteredName.Equals(newNodeId))
                            {
                                newConnector.TargetNode = currNode;
                                break;
                            }
                        }
                    }
                }
            }
            if (strPort != null)
            {
                String dPort = strPort.Value;
                if (!String.IsNullOrEmpty(dPort))
                {
                    var currNode = newConnector.TargetNode as CustomDiagramNode;
                    if (currNode != null)
                    {
                        var targetPort = currNode.PortsE.FirstOrDefault(p => p.Key.Equals(dPort));
                        if (targetPort != null)
                        {
                            newConnector.TargetPort = targetPort;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the connector's segments with those parsed from the segment children, in
        /// document order. A segments element with no children still assigns an empty collection. A
        /// segment without a type attribute, or whose type is not Straight, Orthogonal or Bezier,
        /// is left out.
        /// </summary>
        private void SetConnector_Segment(CustomDiagramConnector newConnector, XElement segmentsAttr)
        {
            IEnumerable<XElement> allSegments = segmentsAttr.Elements("segment");
            if (allSegments != null)
            {
                var currentSegments = new ObservableCollection<IConnectorSegment>();

                foreach (var connectorSegment in allSegments)
                {
                    var type = connectorSegment.Attribute("type");
                    if (type != null)
                        switch (Definitions.StrToEnum<ConnectType>(type.Value))
                        {
                            case ConnectType.Straight:
                                Set_Straight_Segment(currentSegments, connectorSegment);
                                break;
                            case ConnectType.Orthogonal:
                                Set_Orthogonal_Segment(currentSegments, connectorSegment);
                                break;
                            case ConnectType.Bezier:
                                Set_Bezier_Segment(currentSegments, connectorSegment);
                                break;
                        }
                }
                newConnector.Segments = currentSegments;
            }
        }

        /// <summary>
        /// Each segment builder starts from a new segment with default values, sets only the
        /// attributes that are present, and adds the segment even when none were.
        /// </summary>
        private void Set_Straight_Segment(ObservableCollection<IConnectorSegment> currentSegments, XElement currSeg)
        {
            StraightSegment seg = new StraightSegment();
            var bezierSmoothnessStr = currSeg.Attribute("BezierSmoothness");
            var constraintsStr = currSeg.Attribute("Constraints");
            var pointStr = currSeg.Attribute("Point");
            if (bezierSmoothnessStr != null)
            {
                seg.BezierSmoothness = Definitions.StrToEnum<BezierSmoothness>(bezierSmoothnessStr.Value);
            }
            if (constraintsStr != null)
            {
                seg.Constraints = Definitions.StrToEnum<SegmentConstraints>(constraintsStr.Value);
            }
            if (pointStr != null)
            {
                try
                {
                    seg.Point = (Point)new PointConverter().ConvertFromString(pointStr.Value);
                }
                catch (NotSupportedException)
                {
                }
            }
            currentSegments.Add(seg);
        }

        private void Set_Orthogonal_Segment(ObservableCollection<IConnectorSegment> currentSegments, XElement currSeg)
        {
            var seg = new OrthogonalSegment();
            var bezierSmoothnessStr = currSeg.Attribute("BezierSmoothness");
            var constraintsStr = currSeg.Attribute("Constraints");
            var directionStr = currSeg.Attribute("Direction");
            var editableStr = currSeg.Attribute("Editable");
            var lengthStr = currSeg.Attribute("Length");
            if (bezierSmoothnessStr != null)
            {
                String value = bezierSmoothnessStr.Value;
                seg.BezierSmoothness = Definitions.StrToEnum<BezierSmoothness>(value);
            }
            if (constraintsStr != null)
            {
                String value = constraintsStr.Value;
                seg.Constraints = Definitions.StrToEnum<SegmentConstraints>(value);
            }
            if (directionStr != null)
            {
                String value = directionStr.Value;
                seg.Direction = Definitions.StrToEnum<OrthogonalDirection>(value);
            }
            if (editableStr != null)
            {
                String value = editableStr.Value;
                seg.Editable = Definitions.StrToEnum<Editable>(value);
            }
            // Length is parsed by DoubleExt.TryParse into a local and assigned only when parsing
            // succeeds.
            DoubleExt length = default(DoubleExt);
            if (lengthStr != null && DoubleExt.TryParse(lengthStr.Value, ref length))
            {
                seg.Length = length;
            }
            currentSegments.Add(seg);
        }

        private void Set_Bezier_Segment(ObservableCollection<IConnectorSegment> currentSegments, XElement currSeg)
        {
            // Cubic segments carry three points and two vectors. Each is converted in its own try
            // block, so one unreadable point does not stop the others.
            var seg = new CubicCurveSegment();
            var bezierSmoothnessStr = currSeg.Attribute("BezierSmoothness");
            var constraintsStr = currSeg.Attribute("Constraints");
            var editableStr = currSeg.Attribute("Editable");
            var point1Str = currSeg.Attribute("Point1");
            var point2Str = currSeg.Attribute("Point2");
            var point3Str = currSeg.Attribute("Point3");
            var vector1Str = currSeg.Attribute("Vector1");
            var vector2Str = currSeg.Attribute("Vector2");
            if (bezierSmoothnessStr != null)
            {
                String value = bezierSmoothnessStr.Value;
                seg.BezierSmoothness = Definitions.StrToEnum<BezierSmoothness>(value);
            }
            if (constraintsStr != null)
            {
                String value = constraintsStr.Value;
                seg.Constraints = Definitions.StrToEnum<SegmentConstraints>(value);
            }
            if (editableStr != null)
            {
                String value = editableStr.Value;
                seg.Editable = Definitions.StrToEnum<Editable>(value);
            }
            if (point1Str != null)
            {
                String pointValue = point1Str.Value;
                try
                {
                    seg.Point1 = (Point)new PointConverter().ConvertFromString(pointValue);
                }
                catch (NotSupportedException)
                {
                }
            }
            if (point2Str != null)
            {
                String pointValue = point2Str.Value;
                try
                {
                    seg.Point2 = (Point)new PointConverter().ConvertFromString(pointValue);
                }
                catch (NotSupportedException)
                {
                }
            }
            if (point3Str != null)
            {
                String pointValue = point3Str.Value;
                try
                {
                    seg.Point3 = (Point)new PointConverter().ConvertFromString(pointValue);
                }
                catch (NotSupportedException)
                {
                }
            }
            if (vector1Str != null)
            {
                String vectorValue = vector1Str.Value;
                try
                {
                    seg.Vector1 = (Vector)new VectorConverter().ConvertFromString(vectorValue);
                }
                catch (NotSupportedException)
                {
                }
            }
            if (vector2Str != null)
            {
                String vectorValue = vector2Str.Value;
                try
                {
                    seg.Vector2 = (Vector)new VectorConverter().ConvertFromString(vectorValue);
                }
                catch (NotSupportedException)
                {
                }
            }
            currentSegments.Add(seg);
        }
        #endregion
    }
}
