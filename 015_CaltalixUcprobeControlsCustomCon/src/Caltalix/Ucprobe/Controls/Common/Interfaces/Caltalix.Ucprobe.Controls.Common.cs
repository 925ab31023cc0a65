/*
 * Declares the contracts shared by the custom controls: a dispatcher that builds CustomDiagramNode
 * objects for controls placed on screens, read-only access to a SciChartSurface for graph views
 * and services, a series contract with a Start, Stop and Update lifecycle, a bit-editing control
 * that raises an event carrying its new CustomInt value, and enums that give oscilloscope,
 * terminal and trace trigger settings fixed numeric codes.
 */
namespace Caltalix.Ucprobe.Controls.Common.Interfaces {
    using Caltalix.Ucprobe.Infrastructure.Model.Common.Interfaces;
    using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
    using Caltalix.Ucprobe.Infrastructure.View.Diagram;
    using Caltalix.Ucprobe.Infrastructure.View.Screen;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Media.Imaging;
    using System.Xml.Linq;
    
    [System.CLSCompliant(false)]
    public interface IControlDispatcher : IRunnable {
        List<CustomDiagramNode>                 Nodes { get; set; }

        List<IAwarenessScreen>                  AwarenessScreens { get; set; }

        /// <summary>
        /// Both lookup members are settable properties of delegate type, so the code that owns the
        /// dispatcher supplies the function and the dispatcher calls it through the property.
        /// </summary>
        GetSymbolInformationDelegate            GetSymbolInformationCommand { get; set; }

        GetFirstScreenUniqueIdDelegate          GetFirstScreenUniqueIdCommand { get; set; }

        /// <summary>
        /// Method to create an element node
        /// </summary>
        /// <param name="droppedPoint">Point in dropped coordenates</param>
        /// <param name="node">Optional, the node contains the current properties</param>
        /// <returns>Returns a CustomDiagramNode built with the passed informatio</returns>
        CustomDiagramNode CreateCustomDiagramNode(string registeredScreenName, string controlType, Point droppedPoint, XElement node, bool isCopy, string workspacePath, bool isDrawingShape, DrawingRibbonTool drawingRibbonTool, string imageExtension, BitmapSource imageSource, PersistanceOperation operation);


        /// <summary>
        /// Method to perform the upon certain control action (Create, update, remove, validate)
        /// </summary>
        /// <param name="screenId">Screen unique id to deploy changes</param>
        /// <param name="controlType">Type of control to do the operation</param>
        /// <param name="droppedPoint">Point in dropped coordenates</param>
        /// <param name="properties">Optional, the node contains the current properties</param>
        /// <returns>Returns a CustomDiagramNode built</returns>
        CustomDiagramNode PerformCreateControlAction(string screenId, string controlType, Point droppedPoint, XElement properties, bool isCopy, string workspacePath, bool isOldSpreadsheetScreen, bool isDrawingShape, DrawingRibbonTool drawingRibbonTool, string imageExtension, BitmapSource imageSource, PersistanceOperation operation);

        /// <summary>
        /// Differs from the other creation methods in taking the spreadsheet XElement plus an
        /// index, and no screen id or dropped point.
        /// </summary>
        CustomDiagramNode CreateOldSpreadsheetWindowAsNode(XElement spreadsheetToAdd, string workspacePath, int index, bool isDrawingShape, DrawingRibbonTool drawingRibbonTool, string imageExtension, BitmapSource imageSource);

        /// <summary>
        /// Method to delete all the nodes of the passed screen
        /// </summary>
        /// <param name="screenKey">Screen unique id</param>
        void DeleteNodesFromDeletedScreen(string screenKey);

        void SetActiveScreenInControls(ScreenType screenType, string key);

        void InitProperties();

        void CloseApplication();

        Dictionary<string, string> GetNodeRelations(string screenId);
    }
}
namespace Caltalix.Ucprobe.Controls.CustomControls.Graph.Common.Interfaces
{
    using SciChart.Charting.Visuals;

    [System.CLSCompliant(false)]
    public interface IGraphServices
    {
        /// <summary>
        /// Read-only, so users of the interface can reach the chart surface but cannot replace it.
        /// </summary>
        SciChartSurface ChartMainObject
        {get;}
    }
}
namespace Caltalix.Ucprobe.Controls.CustomControls.Graph.Common.Interfaces
{
    using SciChart.Charting.Visuals;

    [System.CLSCompliant(false)]
    public interface IGraphView
    {
        SciChartSurface ChartMainObject
        {get;}

        void SetDefaultLayout();
    }
}
namespace Caltalix.Ucprobe.Controls.CustomControls.Graph.Common.Interfaces {
    using Caltalix.Ucprobe.Controls.CustomControls.Graph.Common.Objects;
    using System;
    using Caltalix.Ucprobe.Infrastructure.Model;
    using Caltalix.Ucprobe.Infrastructure.Model.Common;
    using Caltalix.Ucprobe.Symbols.Common.Definition;

    public interface ISymbolSeries {
        string SymbolId { get; set; }
        
        ProbeSymbol Symbol { get; set; }

        int MaxNumSamples { get; set; }
        
        UpdateStyle TypeOfUpdateStyle { get; set; }

        GraphDefinitions.GetScaleProperties GetScalingProperties { get; set; }
        
        int XAxisOffset { get; set; }

        /// <summary>
        /// Flag to erase previous historic samples
        /// </summary>
        bool EraseTrace { get; set; }

        /// <summary>
        /// The sampling update rate is passed only when the series starts; Stop and Update take no
        /// arguments.
        /// </summary>
        void Start(int samplingUpdateRate);

        void SetUpdateAllowed(bool value);

        void Stop();

        void Update();

        /// <summary>
        /// Single entry point through which a ControlUpdate reaches the series.
        /// </summary>
        void OnUpdateReceived(ControlUpdate update);
    }
}
namespace Caltalix.Ucprobe.Controls.CustomControls.Graph.Oscilloscope.ViewModel.Related
{
    /// <summary>
    /// Values 0 to 6 are explicit, so a numeric code converts straight to a member by cast: 3 gives
    /// CPU_INT16S and 6 gives CPU_FP32; NONE is 7, just past the last data type.
    /// </summary>
    public enum Channel_DataType
    {
        CPU_INT08U = 0,

        CPU_INT08S = 1,

        CPU_INT16U = 2,

        CPU_INT16S = 3,

        CPU_INT32U = 4,

        CPU_INT32S = 5,

        CPU_FP32 = 6,

        NONE = 7
    }

    /// <summary>
    /// OFF is 0, so a zero code means the scope is off.
    /// </summary>
    public enum Scope_Mode
    {
        OFF = 0,

        SINGLE = 1,

        CONTINUOUS = 2,

        TRIGGERED = 3
    }
    
    /// <summary>
    /// NEG is 0 and POS is 1, so the slope fits in a single bit.
    /// </summary>
    public enum Scope_Slope
    {
        NEG = 0,

        POS = 1
    }

    /// <summary>
    /// The Description attributes attach display text such as "Cursor 1", which differs from the
    /// member name Cursor1.
    /// </summary>
    public enum Scope_Cursor
    {
        [System.ComponentModel.Description("None")]
        None = 0,

        [System.ComponentModel.Description("Cursor 1")]
        Cursor1 = 1,

        [System.ComponentModel.Description("Cursor 2")]
        Cursor2 = 2
    }

    /// <summary>
    /// The units are ordered from smallest to largest with values 0, 1 and 2.
    /// </summary>
    public enum TimeScale
    {
        us = 0,

        ms = 1,

        s = 2
    }
}
namespace Caltalix.Ucprobe.Controls.CustomControls.Writable.BitControl.Model {
    #region HEADER
    /// <summary>
    /// Bit control interface
    /// </summary>
    #endregion HEADER
    internal interface IBitControl {
        #region INTERFACE EVENTS (SOURCES)
        /// <summary>
        /// Raised through the delegate declared below, which passes the sender and the new
        /// CustomInt.
        /// </summary>
        event OnValueChangedEventHandler OnValueChanged;
        #endregion INTERFACE EVENTS (SOURCES)

        #region INTERFACE METHODS (SOURCES)
        /// <summary>
        /// A value can be set either from a long or from a hex string.
        /// </summary>
        void SetValueDec(long decValue);

        void SetValueHex(string hexValue);
        #endregion INTERFACE METHODS (SOURCES)

        #region INTERFACE PROPERTIES (SOURCES)
        bool IsSigned { get; set; }

        /// <summary>
        /// Together with IsSigned, gives the width and signedness of the edited value.
        /// </summary>
        int NumberOfBytes { get; set; } 
        #endregion INTERFACE PROPERTIES (SOURCES)

        #region INTERFACE METHODS (COMMANDS)
        CustomInt GetValue();

        bool GetBit(int index);

        bool SetBit(int index, bool value);
        #endregion INTERFACE METHODS (COMMANDS)
    }

    /// <summary>
    /// Declared public at namespace level, while IBitControl is internal, so code outside this
    /// assembly can also use the delegate.
    /// </summary>
    public delegate void OnValueChangedEventHandler(object sender, CustomInt newValue);
}
namespace Caltalix.Ucprobe.Controls.CustomControls.Writable.TerminalWindow.Views
{
    public enum TerminalWindowListTheme
    {
        TrcDarkGreen,

        CmdDarkBlue,

        None
    }
}
namespace Caltalix.Ucprobe.Controls.CustomControls.Writable.uCTrace.Trigger.Models
{
    /// <summary>
    /// The numbers fall as the priority rises: Low is 1000, Midium is 500 and High is 250, a
    /// quarter of Low.
    /// </summary>
    enum ControlPriority
    {
        Low = 1000,

        Midium = 500,

        High = 250
    }

    /// <summary>
    /// Byte-backed, so each status fits in one byte with codes 0 to 2.
    /// </summary>
    enum EpStatus : byte
    {
        TRACE_TRIG_STATUS_EP_IDLE = 0,

        TRACE_TRIG_STATUS_EP_BUSY = 1,

        TRACE_TRIG_STATUS_EP_READY = 2
    }

    /// <summary>
    /// Byte-backed, with codes 0 to 4; DISARMED is 0, so a zeroed byte reads as disarmed.
    /// </summary>
    enum TriggerStatus : byte
    {
        DISARMED = 0,

        ARMED = 1,

        RECORDING = 2,

        READY = 3,

        IGNORED = 4
    }
}
