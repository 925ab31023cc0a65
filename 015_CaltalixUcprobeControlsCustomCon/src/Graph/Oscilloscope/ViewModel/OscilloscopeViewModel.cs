/*
 * Handles the cursor measurements of an oscilloscope chart. Two vertical line annotations, a
 * coordinate annotation for each, and a measurements panel are created and added to the chart's
 * annotation collection, then hidden until needed. Channels that are available, have a valid
 * symbol selected and are enabled fill AvailableChannels, and the first of them becomes the cursor
 * channel. The cursor readout strings are worked out again on every get from that channel's cursor
 * values, and UpdateMeasurements raises a change notification for each readout so bindings re-read
 * them. Every readout is an empty string unless a cursor channel is set and SelectedCursor is not
 * None.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Caltalix.Ucprobe.Controls.CustomControls.Graph.Oscilloscope.ViewModel.Related;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using Microsoft.Win32;
using Microsoft.Practices.Prism.Commands;
using SciChart.Charting.Visuals.Annotations;
using SciChart.Charting.Visuals.RenderableSeries;
using SciChart.Data.Model;
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Windows.Controls;

namespace Caltalix.Ucprobe.Controls.CustomControls.Graph.Oscilloscope.ViewModel
{
    [CLSCompliant(false)]
    public sealed partial class OscilloscopeViewModel : IControlViewModel
    {
        #region Const
        /// <summary>
        /// Stroke width for both cursor lines, applied in Init_VerticalCursorLine together with the
        /// dash pattern.
        /// </summary>
        private const double CURSORS_AXIS_DEFAULT_THICKNESS = 1.0;

        private const string CURSOR1_LABEL = "1";
        private const string CURSOR2_LABEL = "2";
        /// <summary>
        /// Standard .NET numeric format with three decimals and group separators, used for the Y
        /// readouts; under an English culture 1234.5678 becomes "1,234.568".
        /// </summary>
        private const string FORMAT_CURSORS = "N3";

        /// <summary>
        /// Win32 file dialog filter: a display text and a pattern, separated by '|'.
        /// </summary>
        private const string SupportedFileFormatsForOutput = "CSV File (*.csv;)|*.csv;";
        private const string FileDialogTitleExport = "Save File As";

        private const int TRIGGER_LEVEL_INTERVAL = 0;
        private const int DATARDYTO_RESETVALUE = 0;

        private const uint ON_STATUS = 1;
        private const uint INIT_FLAG_SET = 1;
        private const uint INIT_FLAG_CLEAR = 0;

        /// <summary>
        /// Channel indices are 1-based and run from 1 to 8, one for each of the
        /// DEFAULT_MAX_CHANNELS channels.
        /// </summary>
        private const byte CHANNEL1_Ix = 1;
        private const byte CHANNEL2_Ix = 2;
        private const byte CHANNEL3_Ix = 3;
        private const byte CHANNEL4_Ix = 4;
        private const byte CHANNEL5_Ix = 5;
        private const byte CHANNEL6_Ix = 6;
        private const byte CHANNEL7_Ix = 7;
        private const byte CHANNEL8_Ix = 8;

        /// <summary>
        /// Six-digit hex RGB colour strings, one for each channel index above.
        /// </summary>
        private const string CHANNEL1_COLOR = "#FFFF01";
        private const string CHANNEL2_COLOR = "#FF6ABC";
        private const string CHANNEL3_COLOR = "#00FFFF";
        private const string CHANNEL4_COLOR = "#00C100";
        private const string CHANNEL5_COLOR = "#D8FFD7";
        private const string CHANNEL6_COLOR = "#8582FF";
        private const string CHANNEL7_COLOR = "#FF0000";
        private const string CHANNEL8_COLOR = "#FF8001";

        private const string MemoryAddressZero = "N/A";

        /// <summary>
        /// Bounds on the sample count, from 0 to 10000 inclusive.
        /// </summary>
        private const int MIN_SAMPLES_ALLOWED = 0;
        private const int MAX_SAMPLES_ALLOWED = 10000;

        private const int DEFAULT_MAX_CHANNELS = 8;

        /// <summary>
        /// Factors that scale a value in seconds to the display unit; for example, 0.0025 s times
        /// MillisecondMultiplier gives 2.5.
        /// </summary>
        private const uint MicrosecondMultiplier = 1000000;
        private const uint MillisecondMultiplier = 1000;
        private const uint SecondMultiplier = 1;

        /// <summary>
        /// Decimal places for each time unit, matched to the multipliers above: two for
        /// microseconds, four for milliseconds, six for seconds.
        /// </summary>
        private const string FORMAT_uS = "N2";
        private const string FORMAT_mS = "N4";
        private const string FORMAT_S = "N6";

        /// <summary>
        /// Sample widths in bits.
        /// </summary>
        private const byte BIT_SAMPLES_16 = 16;
        private const byte BIT_SAMPLES_32 = 32;

        private const string PROBE_SCOPE_16_BIT_EN_NAME = "PROBE_SCOPE_16_BIT_EN";
        private const string PROBE_SCOPE_32_BIT_EN_NAME = "PROBE_SCOPE_32_BIT_EN";

        /// <summary>
        /// Target symbol names, each paired with the ProbeSymbol field of the same prefix declared
        /// below; a constant's name does not always match its string (SamplingRateHz maps to
        /// "ProbeScope_SamplingClkHz", DataRdyTO to "ProbeScope_DataRdyFlag"), and the string is
        /// the value used.
        /// </summary>
        private const string ProbeScope_Mode_Name = "ProbeScope_Mode";
        private const string ProbeScope_SamplingRateHz_Name = "ProbeScope_SamplingClkHz";
        private const string ProbeScope_State_Name = "ProbeScope_State";
        private const string ProbeScope_TrigChSel_Name = "ProbeScope_TrigChSel";
        private const string ProbeScope_TrigSlope_Name = "ProbeScope_TrigSlope";
        private const string ProbeScope_Ch1_Name = "ProbeScope_Ch1";
        private const string ProbeScope_Ch2_Name = "ProbeScope_Ch2";
        private const string ProbeScope_Ch3_Name = "ProbeScope_Ch3";
        private const string ProbeScope_Ch4_Name = "ProbeScope_Ch4";
        private const string ProbeScopeDbg_MaxSamples_Name = "ProbeScopeDbg_MaxSamples";
        private const string ProbeScopeDbg_16BitEn_Name = "ProbeScopeDbg_16BitEn";
        private const string ProbeScopeDbg_32BitEn_Name = "ProbeScopeDbg_32BitEn";
        private const string ProbeScope_Ch5_Name = "ProbeScope_Ch5";
        private const string ProbeScope_Ch6_Name = "ProbeScope_Ch6";
        private const string ProbeScope_Ch7_Name = "ProbeScope_Ch7";
        private const string ProbeScope_Ch8_Name = "ProbeScope_Ch8";
        private const string ProbeScope_ClkDiv_Name = "ProbeScope_SamplingClkDiv";
        private const string ProbeScope_DataRdyTO_Name = "ProbeScope_DataRdyFlag";
        private const string ProbeScope_TrigDispPos_Name = "ProbeScope_TrigDispPos";
        private const string ProbeScope_TrigFlag_Name = "ProbeScope_TrigFlag";
        private const string ProbeScope_TrigHoldOff_Name = "ProbeScope_TrigHoldOff";
        private const string ProbeScope_TrigIx_Name = "ProbeScope_TrigIx";
        private const string ProbeScope_InitFlag_Name = "ProbeScope_InitFlag";
        private const string ProbeScope_SampleIxCur_Name = "ProbeScope_SampleIxCur";

        /// <summary>
        /// Defaults for axis annotations; in relative coordinates 0.5 is the midpoint of the chart
        /// area.
        /// </summary>
        private const double ANNOTATIONS_AXIS_DEFAULT_THICKNESS = 2.0;
        private const AnnotationCanvas ANNOTATIONS_AXIS_DEFAULT_CANVAS = AnnotationCanvas.BelowChart;
        private const double ANNOTATIONS_AXIS_DEFAULT_RELATIVE_CENTER = 0.5;
        #endregion Const

		#region Declarations
        /// <summary>
        /// Backing field for Cursors_Control_Enabled; set it through the property so that disabling
        /// also unchecks both cursors.
        /// </summary>
        private bool _cursors_Control_Enabled;

        /// <summary>
        /// Backing fields for Checked_Cur1 and Checked_Cur2; writing them directly would skip the
        /// visibility check and the notifications for the derived flags.
        /// </summary>
        private bool _checked_Cur1;
        private bool _checked_Cur2;

        /// <summary>
        /// Channel whose cursor values feed every readout; null when no channel qualifies in
        /// UpdateAvailableChannels.
        /// </summary>
        private ScopeChannel _selectedChannel_Cursor;

        /// <summary>
        /// Gates the readouts: while it is Scope_Cursor.None, each Get_*_Value method returns an
        /// empty string.
        /// </summary>
        private Scope_Cursor _selectedCursor;

        private Scope_Cursor _lockedTo_Cursor;

        private uint _testSamplingIx;

        private TimeScale DEFAULT_TIMESCALE;

        private Scope_Slope slope;
        private Scope_Mode mode;

        private ushort max_Samples;

        /// <summary>
        /// Brushes keyed by integer channel index.
        /// </summary>
        private Dictionary<int, SolidColorBrush> _channelColors;

        private DoubleRange _xVisibleRange;

        private Visibility errorPanelVisibility;

        private List<string> _missingSymbols;

        /// <summary>
        /// Per-channel flags, one for each of the eight channel indices.
        /// </summary>
        private bool _channel1OnTarget;
        private bool _channel2OnTarget;
        private bool _channel3OnTarget;
        private bool _channel4OnTarget;
        private bool _channel5OnTarget;
        private bool _channel6OnTarget;
        private bool _channel7OnTarget;
        private bool _channel8OnTarget;

        private bool isAvailable;

        private string displayTime;

        private bool symbolFilesChanged;
        private List<SymbolBrowserGetChangedFilepathsCommandResponse> changedSymbolFiles;

        private bool _isTrackOverSeriesEnabled;

        private TimeScale timeScale;

        private bool pendingScopeModeRequest;

        /// <summary>
        /// Pair of request counters kept as unsigned integers.
        /// </summary>
        private uint channelRequestCount;
        private uint currentChannelRequestCount;

        private uint _trigHoldOff;
        private ushort _clkDiv;
        private uint _dataRdyToFlag;
        private uint _trigIx;
        private uint _trigDispPos;
        private uint _trigFlag;
        private uint _initFlag;
        private uint _sampleIxCur;

        private SolidColorBrush _triggeredColor;
        private SolidColorBrush _readyColor;
        private SolidColorBrush _oscilloscopeReadyColor;

        /// <summary>
        /// volatile makes each read see the latest value written by any thread rather than a cached
        /// copy.
        /// </summary>
        private volatile bool _scopeInitialized;

        private int currentSamplingFrequency;

        /// <summary>
        /// Symbol handles, one for each name constant above with the same prefix.
        /// </summary>
        private ProbeSymbol ProbeScope_Mode_Symbol;
        private ProbeSymbol ProbeScope_SamplingRateHz_Symbol;
        private ProbeSymbol ProbeScope_State_Symbol;
        private ProbeSymbol ProbeScope_TrigChSel_Symbol;
        private ProbeSymbol ProbeScope_TrigSlope_Symbol;
        private ProbeSymbol ProbeScope_Ch1_Symbol;
        private ProbeSymbol ProbeScope_Ch2_Symbol;
        private ProbeSymbol ProbeScope_Ch3_Symbol;
        private ProbeSymbol ProbeScope_Ch4_Symbol;
        private ProbeSymbol ProbeScopeDbg_MaxSamples_Symbol;
        private ProbeSymbol ProbeScopeDbg_16BitEn_Symbol;
        private ProbeSymbol ProbeScopeDbg_32BitEn_Symbol;
        private ProbeSymbol ProbeScope_Ch5_Symbol;
        private ProbeSymbol ProbeScope_Ch6_Symbol;
        private ProbeSymbol ProbeScope_Ch7_Symbol;
        private ProbeSymbol ProbeScope_Ch8_Symbol;
        private ProbeSymbol ProbeScope_ClkDiv_Symbol;
        private ProbeSymbol ProbeScope_DataRdyTO_Symbol;
        private ProbeSymbol ProbeScope_TrigDispPos_Symbol;
        private ProbeSymbol ProbeScope_TrigFlag_Symbol;
        private ProbeSymbol ProbeScope_TrigHoldOff_Symbol;
        private ProbeSymbol ProbeScope_TrigIx_Symbol;
        private ProbeSymbol ProbeScope_InitFlag_Symbol;
        private ProbeSymbol ProbeScope_SampleIxCur_Symbol;

        /// <summary>
        /// Running index and last file name, kept between exports.
        /// </summary>
        private int fileIx;
        private string lastUsedFileName;

        private ScopeChannel _selectedChannel;

        private Style _gridLinesStyle_Major;
        private Style _gridLinesStyle_Minor;
        #endregion
        #region Properties
        public ObservableCollection<ScopeChannel> AvailableChannels { get; set; }

        /// <summary>
        /// Channel used by the cursors. The setter has no equality check, so assigning the same
        /// channel still re-runs Check_CursorsVisibility and raises the notification.
        /// </summary>
        public ScopeChannel SelectedChannel_Cursor
        {
            get { return _selectedChannel_Cursor; }

            set
            {
                _selectedChannel_Cursor = value;

                Check_CursorsVisibility();

                OnPropertyChanged("SelectedChannel_Cursor");
            }
        }

        public DelegateCommand<object> NavigationCommand_Cur1_Left { get; set; }
        public DelegateCommand<object> NavigationCommand_Cur1_Right { get; set; }

        public DelegateCommand<object> NavigationCommand_Cur2_Left { get; set; }
        public DelegateCommand<object> NavigationCommand_Cur2_Right { get; set; }

        /// <summary>
        /// Raises three notifications because IsAnyCursorChecked and TwoCursorsChecked are derived
        /// from both check flags and have no setters of their own to announce changes.
        /// </summary>
        public bool Checked_Cur1
        {
            get { return _checked_Cur1; }

            set
            {
                _checked_Cur1 = value;

                Check_CursorsVisibility();

                OnPropertyChanged("Checked_Cur1");
                OnPropertyChanged("IsAnyCursorChecked");
                OnPropertyChanged("TwoCursorsChecked");
            }
        }

        /// <summary>
        /// Auto-properties, so assigning them raises no change notification by itself.
        /// </summary>
        public Visibility Marker_Cur1 { get; set; }
        public Visibility Marker_Cur2 { get; set; }

        public bool Checked_Cur2
        {
            get { return _checked_Cur2; }

            set
            {
                _checked_Cur2 = value;

                Check_CursorsVisibility();

                OnPropertyChanged("Checked_Cur2");
                OnPropertyChanged("IsAnyCursorChecked");
                OnPropertyChanged("TwoCursorsChecked");
            }
        }

        /// <summary>
        /// The equality test only guards the assignment; the disable step and the notification run
        /// on every set. Setting false unchecks both cursors through their property setters, which
        /// also refreshes the derived flags.
        /// </summary>
        public bool Cursors_Control_Enabled
        {
            get { return _cursors_Control_Enabled; }

            set
            {
                if (_cursors_Control_Enabled != value)
                {
                    _cursors_Control_Enabled = value;
                }

                if (!_cursors_Control_Enabled)
                {
                    DisableCursorIndicator();
                }

                OnPropertyChanged("Cursors_Control_Enabled");
            }
        }

        /// <summary>
        /// True when at least one cursor is checked; refreshed through the Checked_Cur1 and
        /// Checked_Cur2 setters.
        /// </summary>
        public bool IsAnyCursorChecked
        {
            get
            {
                return Checked_Cur1 || Checked_Cur2;
            }
        }

        /// <summary>
        /// True only when both cursors are checked.
        /// </summary>
        public bool TwoCursorsChecked
        {
            get
            {
                return Checked_Cur1 && Checked_Cur2;
            }
        }

        /// <summary>
        /// Private and without notification, so changing it does not refresh the bound readouts by
        /// itself; UpdateMeasurements does that.
        /// </summary>
        Scope_Cursor SelectedCursor
        {
            get { return _selectedCursor; }
            set { _selectedCursor = value; }
        }

        public Scope_Cursor LockedTo_Cursor
        {
            get { return _lockedTo_Cursor; }

            set
            {
                _lockedTo_Cursor = value;

                OnPropertyChanged("LockedTo_Cursor");
            }
        }
        #endregion

        /// <summary>
        /// Margins for the cursor coordinate displays; plain auto-properties without notification.
        /// </summary>
        public Thickness Coordinates_Margin_Cur1 { get; set; }
        public Thickness Coordinates_Margin_Cur2 { get; set; }

        #region Built-in controls (Annotations)

        /// <summary>
        /// Null until InitCursors runs; that method builds them and adds them to
        /// CurrentChartAnnotations.
        /// </summary>
        VerticalLineAnnotation VerticalLine_Cur1 { get; set; }
        VerticalLineAnnotation VerticalLine_Cur2 { get; set; }

        CustomAnnotation MeasurementsPanel { get; set; }

        CustomAnnotation Coordinates_Cur1 { get; set; }
        CustomAnnotation Coordinates_Cur2 { get; set; }
        #endregion

        #region Cursors Panel

        /// <summary>
        /// Readout properties computed on every get, so the view only sees new values after
        /// UpdateMeasurements raises their names.
        /// </summary>
        public string Cur1_X { get { return Get_Cur1_X_Value(); } }

        public string Cur2_X { get { return Get_Cur2_X_Value(); } }

        public string Cur1_Y { get { return Get_Cur1_Y_Value(); } }

        public string Cur2_Y { get { return Get_Cur2_Y_Value(); } }

        public string DeltaX { get { return Get_DeltaX_Value(); } }

        public string DeltaY { get { return Get_DeltaY_Value(); } }

        public string DeltaY_AVG { get { return Get_DeltaY_AVG_Value(); } }

        public string DeltaY_RMS { get { return Get_DeltaY_RMS_Value(); } }

        public string DeltaY_DeltaX { get { return Get_DeltaY_DeltaX_Value(); } }

        public string DeltaX_1 { get { return Get_DeltaX_1_Value(); } }

        public string DeltaY_Min { get { return Get_DeltaY_Min_Value(); } }

        public string DeltaY_Max { get { return Get_DeltaY_Max_Value(); } }

        public string TimeUnits_Value { get; set; }

        public Brush CursorsPanelColor { get; set; }

        /// <summary>
        /// Internal flag that other code of this class sets and reads.
        /// </summary>
        internal bool ScopeHasTheFocus { get; set; }

        #endregion

        #region Cursors
        /// <summary>
        /// Resets cursor state to nothing selected or checked, creates AvailableChannels, and
        /// builds the navigation commands. This must run before UpdateAvailableChannels, which
        /// clears and fills the collection.
        /// </summary>
        private void InitProperties_Cursors()
        {
            SelectedCursor = Scope_Cursor.None;

            LockedTo_Cursor = Scope_Cursor.None;

            Checked_Cur1 = false;
            Checked_Cur2 = false;

            AvailableChannels = new ObservableCollection<ScopeChannel>();

            Check_CursorsMarkerVisibility();

            Init_Commands();
        }

        /// <summary>
        /// Removing the handler before adding it keeps exactly one subscription even when this runs
        /// more than once; removing a handler that is not attached does nothing.
        /// </summary>
        private void InitEventsOnCursorsPanel()
        {
            MainWindow.PreviewKeyDown -= MainWindow_PreviewKeyDown;
            MainWindow.PreviewKeyDown += MainWindow_PreviewKeyDown;
        }

        private void RemoveEventsOnCursorsPanel()
        {
            MainWindow.PreviewKeyDown -= MainWindow_PreviewKeyDown;
        }

        /// <summary>
        /// Built without a can-execute delegate, so Prism treats each command as always executable.
        /// </summary>
        private void Init_Commands()
        {
            NavigationCommand_Cur1_Left = new DelegateCommand<object>(Execute_NavigationCommand_Cur1_Left);
            NavigationCommand_Cur1_Right = new DelegateCommand<object>(Execute_NavigationCommand_Cur1_Right);

            NavigationCommand_Cur2_Left = new DelegateCommand<object>(Execute_NavigationCommand_Cur2_Left);
            NavigationCommand_Cur2_Right = new DelegateCommand<object>(Execute_NavigationCommand_Cur2_Right);
        }

        /// <summary>
        /// Builds both cursors first and then the measurements panel; each is added to
        /// CurrentChartAnnotations, which must already exist.
        /// </summary>
        private void InitCursors()
        {
            Init_Cur1();
            Init_Cur2();

            Create_CursorsPanelAnnotation();
        }

        /// <summary>
        /// The line and its coordinate display are added to the chart and hidden straight away, so
        /// nothing appears until the cursor is shown again.
        /// </summary>
        private void Init_Cur1()
        {
            Init_VerticalCursorLine_Cur1();

            InitAnnotationCoordinates_Cur1();

            VerticalLine_Cur1.Hide();

            Coordinates_Cur1.Hide();
        }

        private void Init_Cur2()
        {
            Init_VerticalCursorLine_Cur2();

            InitAnnotationCoordinates_Cur2();

            VerticalLine_Cur2.Hide();

            Coordinates_Cur2.Hide();
        }

        /// <summary>
        /// Relative coordinate mode places the panel as a fraction of the chart area instead of at
        /// data values, so it stays in place while the axes change. Using this view model as
        /// DataContext lets the panel content bind to the readout properties.
        /// </summary>
        private void Create_CursorsPanelAnnotation()
        {
            MeasurementsPanel = new CustomAnnotation();

            MeasurementsPanel.Content = new Measurements_Annotation();

            MeasurementsPanel.CoordinateMode = AnnotationCoordinateMode.Relative;
            MeasurementsPanel.AnnotationCanvas = AnnotationCanvas.AboveChart;

            MeasurementsPanel.DataContext = this;

            CurrentChartAnnotations.Add(MeasurementsPanel);

            MeasurementsPanel.Hide();

            SetMeasurementsPanel_TopRight();
        }

        /// <summary>
        /// Each call creates a new line, subscribes its drag handlers and adds it to the chart;
        /// calling it again would leave the earlier line in the collection.
        /// </summary>
        private void Init_VerticalCursorLine_Cur1()
        {
            VerticalLine_Cur1 = new VerticalLineAnnotation();

            Init_VerticalCursorLine(VerticalLine_Cur1, CURSOR1_LABEL);

            VerticalLine_Cur1.DragDelta += VerticalLine_Cur1_DragDelta;
            VerticalLine_Cur1.DragEnded += VerticalLine_Cur1_DragEnded;

            VerticalLine_Cur1.AnnotationLabels.Add(Get_AnnotationLabel(CURSOR1_LABEL));

            CurrentChartAnnotations.Add(VerticalLine_Cur1);
        }

        private void Init_VerticalCursorLine_Cur2()
        {
            VerticalLine_Cur2 = new VerticalLineAnnotation();

            Init_VerticalCursorLine(VerticalLine_Cur2, CURSOR2_LABEL);

            VerticalLine_Cur2.DragDelta += VerticalLine_Cur2_DragDelta;
            VerticalLine_Cur2.DragEnded += VerticalLine_Cur2_DragEnded;

            VerticalLine_Cur2.AnnotationLabels.Add(Get_AnnotationLabel(CURSOR2_LABEL));

            CurrentChartAnnotations.Add(VerticalLine_Cur2);
        }

        /// <summary>
        /// Absolute mode places the line at a data X value, so it follows the data when the axis
        /// range changes. IsEditable lets the user drag it, which raises DragDelta and DragEnded.
        /// ShowLabel is off, so the only text shown is the AnnotationLabel added by the caller.
        /// </summary>
        private void Init_VerticalCursorLine(VerticalLineAnnotation verticalLine, string label)
        {
            verticalLine.VerticalAlignment = VerticalAlignment.Stretch;

            verticalLine.AnnotationCanvas = AnnotationCanvas.AboveChart;
            verticalLine.CoordinateMode = AnnotationCoordinateMode.Absolute;

            verticalLine.ShowLabel = false;
            verticalLine.IsEditable = true;

            verticalLine.StrokeThickness = CURSORS_AXIS_DEFAULT_THICKNESS;
            verticalLine.StrokeDashArray = DASH_ARRAY;
        }

        /// <summary>
        /// Builds a small label with a transparent background; the margin keeps the text clear of
        /// the line.
        /// </summary>
        private AnnotationLabel Get_AnnotationLabel(string label)
        {
            AnnotationLabel annotationLabel =
                            new AnnotationLabel
                            { 
                                FontSize = 7.0,

                                HorizontalContentAlignment = HorizontalAlignment.Center,

                                BorderThickness = new Thickness(1),
                                
                                Foreground = Brushes.WhiteSmoke,

                                Background = Brushes.Transparent,

                                Margin = new Thickness(7),

                                Text = label
                            };

            return annotationLabel;
        }

        /// <summary>
        /// Absolute mode with a centre horizontal anchor keeps the display centred over its X data
        /// position.
        /// </summary>
        private void InitAnnotationCoordinates_Cur1()
        {
            Coordinates_Cur1 = new CustomAnnotation();

            Coordinates_Cur1.Content = new IntersectionLine_Annotation_Cur1();

            Coordinates_Cur1.CoordinateMode = AnnotationCoordinateMode.Absolute;
            Coordinates_Cur1.AnnotationCanvas = AnnotationCanvas.AboveChart;

            Coordinates_Cur1.HorizontalAnchorPoint = HorizontalAnchorPoint.Center;

            Coordinates_Cur1.DataContext = this;

            CurrentChartAnnotations.Add(Coordinates_Cur1);
        }

        private void InitAnnotationCoordinates_Cur2()
        {
            Coordinates_Cur2 = new CustomAnnotation();

            Coordinates_Cur2.Content = new IntersectionLine_Annotation_Cur2();

            Coordinates_Cur2.CoordinateMode = AnnotationCoordinateMode.Absolute;
            Coordinates_Cur2.AnnotationCanvas = AnnotationCanvas.AboveChart;

            Coordinates_Cur2.HorizontalAnchorPoint = HorizontalAnchorPoint.Center;

            Coordinates_Cur2.DataContext = this;

            CurrentChartAnnotations.Add(Coordinates_Cur2);
        }
        #region Update

        /// <summary>
        /// Rebuilds the list from scratch, keeping only channels that are available, have a valid
        /// symbol and are enabled. For example, if only channels 3 and 5 pass, the list is {3, 5}
        /// and channel 3 becomes the cursor channel. This selection is reset to the first entry on
        /// every call, even if the previous channel is still in the list.
        /// </summary>
        private void UpdateAvailableChannels()
        {
            AvailableChannels.Clear();

            foreach (var channel in Channels)
            {
                if (channel.IsAvailable && channel.IsValidSymbolSelected && channel.IsEnabled)
                {
                    AvailableChannels.Add(channel);
                }
            }

            if (AvailableChannels.Any())
            {
                // Cannot be null here, because Any has just confirmed at least one entry.
                SelectedChannel_Cursor = AvailableChannels.FirstOrDefault();
            }
            else
            {
                // Unchecks both cursors before the channel is cleared, so no cursor stays active
                // without a channel.
                DisableCursorIndicator();

                SelectedChannel_Cursor = null;
            }

            Check_CursorsVisibility();

            OnPropertyChanged("AvailableChannels");
        }

        /// <summary>
        /// Goes through the property setters so the visibility check and the derived-flag
        /// notifications run for each cursor.
        /// </summary>
        private void DisableCursorIndicator()
        {
            Checked_Cur1 = false;

            Checked_Cur2 = false;
        }

        /// <summary>
        /// Has the channel recompute its cursor values, then refreshes the readouts; does nothing
        /// before the application has started or while no channel is selected.
        /// </summary>
        private void UpdateScopeMeasurements()
        {
            if (IsTheApplicationStarted && SelectedChannel_Cursor != null)
            {
                SelectedChannel_Cursor.UpdateMeasurements();

                UpdateMeasurements();
            }
        }

        /// <summary>
        /// Raises all twelve readout properties so their getters run again against the current
        /// channel and cursor state.
        /// </summary>
        private void UpdateMeasurements()
        {
            OnPropertyChanged("Cur1_X");
            OnPropertyChanged("Cur2_X");

            OnPropertyChanged("Cur1_Y");
            OnPropertyChanged("Cur2_Y");

            OnPropertyChanged("DeltaX");
            OnPropertyChanged("DeltaY");

            OnPropertyChanged("DeltaY_AVG");
            OnPropertyChanged("DeltaY_RMS");

            OnPropertyChanged("DeltaY_DeltaX");

            OnPropertyChanged("DeltaX_1");

            OnPropertyChanged("DeltaY_Min");
            OnPropertyChanged("DeltaY_Max");
        }
        #endregion
        #region Measurements
        /// <summary>
        /// Each readout getter tests the same two conditions; X values go through the time-unit
        /// formatter, and Y values go through FORMAT_CURSORS.
        /// </summary>
        private string Get_Cur1_X_Value()
        {
            if (SelectedChannel_Cursor != null && SelectedCursor != Scope_Cursor.None)
            {
                return Get_Formatted_TimeUnits(SelectedChannel_Cursor.Cur1_X);
            }

            return string.Empty;
        }

        private string Get_Cur2_X_Value()
        {
            if (SelectedChannel_Cursor != null && SelectedCursor != Scope_Cursor.None)
            {
                return Get_Formatted_TimeUnits(SelectedChannel_Cursor.Cur2_X);
            }

            return string.Empty;
        }

        private string Get_Cur1_Y_Value()
        {
            if (SelectedChannel_Cursor != null && SelectedCursor != Scope_Cursor.None)
            {
                return SelectedChannel_Cursor.Cur1_Y.ToString(FORMAT_CURSORS);
            }

            return string.Empty;
        }

        private string Get_Cur2_Y_Value()
        {
            if (SelectedChannel_Cursor != null && SelectedCursor != Scope_Cursor.None)
            {
                return SelectedChannel_Cursor.Cur2_Y.ToString(FORMAT_CURSORS);
            }

            return string.Empty;
        }

        /// <summary>
        /// The difference is formatted with the alternate time-unit formatter, not the one used for
        /// the single X readouts.
        /// </summary>
        private string Get_DeltaX_Value()
        {
            if (SelectedChannel_Cursor != null && SelectedCursor != Scope_Cursor.None)
            {
                double deltaX_Value = Get_DeltaX();

                return Get_Formatted_TimeUnits_Alt(deltaX_Value);
            }

            return string.Empty;
        }

        /// <summary>
        /// Relies on the caller having checked that SelectedChannel_Cursor is not null. It converts
        /// both cursor X values and returns Cur2 minus Cur1, so the result is negative when cursor
        /// 2 is left of cursor 1; for example, 1.5 and 4.0 give 2.5. It returns NaN if either
        /// converted value is NaN.
        /// </summary>
        private double Get_DeltaX()
        {
            double deltaX = double.NaN;

            double cur1_X_Value = Get_TimeUnitValue(SelectedChannel_Cursor.Cur1_X);
            double cur2_X_Value = Get_TimeUnitValue(SelectedChannel_Cursor.Cur2_X);

            if (!double.IsNaN(cur1_X_Value) && !double.IsNaN(cur2_X_Value))
            {
                deltaX = cur2_X_Value - cur1_X_Value;
            }

            return deltaX;
        }
        #endregion
        #endregion
    }
}
