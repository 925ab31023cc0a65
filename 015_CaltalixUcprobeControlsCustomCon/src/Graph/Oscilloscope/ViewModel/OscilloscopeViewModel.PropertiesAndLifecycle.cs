/*
 * Holds the oscilloscope view model's settings, the cursor and measurement-panel placement, and
 * the start/stop lifecycle. The scope-setting setters for slope, mode, hold-off and clock divider
 * first reset the per-channel min/max calculations. They then call the matching
 * OnSelected...Changed handler and raise notifications for the property and for the derived values
 * that depend on it, such as DisplayTime and SamplingRate. The constructor stores the symbol
 * delegate, initializes properties and subscribes to commands, and InitDefaultGraphicalLayout
 * builds the axes, annotations, channels and cursors. Start calls AskForInitFlag only when
 * IsAvailable is set, WriteScopeConfiguration pushes every setting and then resets the state
 * symbol, and Stop replays the queued symbol-file changes before stopping.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using SciChart.Charting.Model;
using SciChart.Charting.Visuals.Axes;
using SciChart.Data.Model;
using SciChart.Charting.Visuals;
using SciChart.Charting.Visuals.RenderableSeries;
using SciChart.Charting.Model.ChartSeries;
using SciChart.Charting.Visuals.Annotations;
using SciChart.Charting.ChartModifiers;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser;
using System.Linq;
using Caltalix.Ucprobe.Controls.CustomControls.Graph.Oscilloscope.ViewModel.Related;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using Caltalix.Ucprobe.Controls.CustomControls.Graph.Common.Objects;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Common.Settings;

namespace Caltalix.Ucprobe.Controls.CustomControls.Graph.Oscilloscope.ViewModel
{
    public sealed partial class OscilloscopeViewModel : IControlViewModel
    {
        #region Variables

        /// <summary>
        /// Alternating dash and gap lengths, both 5.0, for a dashed stroke.
        /// </summary>
        readonly DoubleCollection DASH_ARRAY = new DoubleCollection() { 5.0, 5.0 };
        /// <summary>
        /// Cursors are hidden by switching to a transparent brush rather than being removed, so
        /// their annotations keep their positions.
        /// </summary>
        readonly SolidColorBrush CURSORS_COLOR_VISIBLE = Brushes.WhiteSmoke;
        readonly SolidColorBrush CURSORS_COLOR_HIDDEN = Brushes.Transparent;

        readonly bool DEFAULT_AVAILABILITY = true;

        /// <summary>
        /// Unlike the neighbouring constants, the default slope and mode are not readonly and can
        /// be reassigned.
        /// </summary>
        Scope_Slope DEFAULT_SLOPE = Scope_Slope.POS;
        Scope_Mode DEFAULT_MODE = Scope_Mode.CONTINUOUS;

        /// <summary>
        /// The triggered and ready states share LimeGreen, and only the scope-ready state uses
        /// DodgerBlue.
        /// </summary>
        readonly SolidColorBrush OFF_STATUS_COLOR = Brushes.Gainsboro;
        readonly SolidColorBrush TRIGGERED_STATUS_COLOR = Brushes.LimeGreen;
        readonly SolidColorBrush READY_STATUS_COLOR = Brushes.LimeGreen;
        readonly SolidColorBrush SCOPE_READY_STATUS_COLOR = Brushes.DodgerBlue;

        readonly SolidColorBrush ANNOTATIONS_AXIS_DEFAULT_COLOR = Brushes.Gray;

        #endregion

        #region Events - Cursors Panel

        /// <summary>
        /// Picks the quadrant of the visible chart that contains the point. The X split uses the
        /// main chart's visible X range and the Y split uses the selected channel cursor's Y scale,
        /// so both ChartMainObject and SelectedChannel_Cursor must be set. Example: X visible
        /// 0..1000 and Y visible -10..10 give midpoints 500 and 0, so (200, 5) is Top_Left and
        /// (800, -3) is Bottom_Right. A point outside both halves, such as x = 1200, keeps the
        /// Top_Right default.
        /// </summary>
        private MeasurementsPanel_Location GetCurrentLocation(double currentX, double currentY)
        {
            MeasurementsPanel_Location current_Location = MeasurementsPanel_Location.Top_Right;

            DoubleRange currentXVisibleRange = ChartMainObject.XAxis.VisibleRange.AsDoubleRange();
            DoubleRange currentYVisibleRange = SelectedChannel_Cursor.VisualScale.VisibleRange.AsDoubleRange();

            // The midpoint is the average of Min and Max, so it also works for ranges that do not
            // start at zero.
            double halfX_Limit = (currentXVisibleRange.Min + currentXVisibleRange.Max) / 2;
            double halfY_Limit = (currentYVisibleRange.Min + currentYVisibleRange.Max) / 2;

            DoubleRange leftHalfX_Constraint = new DoubleRange(currentXVisibleRange.Min, halfX_Limit);
            DoubleRange rightHalfX_Constraint = new DoubleRange(halfX_Limit, currentXVisibleRange.Max);
            DoubleRange topHalfY_Constraint = new DoubleRange(halfY_Limit, currentYVisibleRange.Max);
            DoubleRange bottomHalfY_Constraint = new DoubleRange(currentYVisibleRange.Min, halfY_Limit);

            // Left and top are tested before right and bottom, so a value lying in both halves at
            // a midpoint is resolved to the left or top side.
            if (leftHalfX_Constraint.IsValueWithinRange(currentX))
            {
                if (topHalfY_Constraint.IsValueWithinRange(currentY))
                {
                    current_Location = MeasurementsPanel_Location.Top_Left;
                }
                else
                {
                    if (bottomHalfY_Constraint.IsValueWithinRange(currentY))
                    {
                        current_Location = MeasurementsPanel_Location.Bottom_Left;
                    }
                }
            }
            else
            {
                if (rightHalfX_Constraint.IsValueWithinRange(currentX))
                {
                    if (topHalfY_Constraint.IsValueWithinRange(currentY))
                    {
                        current_Location = MeasurementsPanel_Location.Top_Right;
                    }
                    else
                    {
                        if (bottomHalfY_Constraint.IsValueWithinRange(currentY))
                        {
                            current_Location = MeasurementsPanel_Location.Bottom_Right;
                        }
                    }
                }
            }

            return current_Location;
        }

        /// <summary>
        /// With anchors on the same sides as the 0/1 X1/Y1 pair, the panel's own top-right corner
        /// sits on the chart's top-right corner, so the panel stays inside the plot. The margin
        /// insets the content 10 units from both edges. Content must be a Measurements_Annotation,
        /// because the result of the 'as' cast is dereferenced directly.
        /// </summary>
        private void SetMeasurementsPanel_TopRight()
        {
            MeasurementsPanel.X1 = 1;
            MeasurementsPanel.Y1 = 0;

            MeasurementsPanel.HorizontalAnchorPoint = HorizontalAnchorPoint.Right;
            MeasurementsPanel.VerticalAnchorPoint = VerticalAnchorPoint.Top;

            (MeasurementsPanel.Content as Measurements_Annotation).Margin = new Thickness(-10, 10, 0, 0);

        }

        /// <summary>
        /// Mirror of the top-right placement: the left/top corner is pinned at 0/0 and the content
        /// is inset 10 units to the right and downward.
        /// </summary>
        private void SetMeasurementsPanel_TopLeft()
        {
            MeasurementsPanel.X1 = 0;
            MeasurementsPanel.Y1 = 0;

            MeasurementsPanel.HorizontalAnchorPoint = HorizontalAnchorPoint.Left;
            MeasurementsPanel.VerticalAnchorPoint = VerticalAnchorPoint.Top;

            (MeasurementsPanel.Content as Measurements_Annotation).Margin = new Thickness(10, 10, 0, 0);
        }

        /// <summary>
        /// The bottom-left corner is pinned at X1 0 and Y1 1, and the negative top margin lifts the
        /// content 10 units above the bottom edge.
        /// </summary>
        private void SetMeasurementsPanel_BottomLeft()
        {
            MeasurementsPanel.X1 = 0;
            MeasurementsPanel.Y1 = 1;

            MeasurementsPanel.HorizontalAnchorPoint = HorizontalAnchorPoint.Left;
            MeasurementsPanel.VerticalAnchorPoint = VerticalAnchorPoint.Bottom;

            (MeasurementsPanel.Content as Measurements_Annotation).Margin = new Thickness(10, -10, 0, 0);
        }

        /// <summary>
        /// The bottom-right corner is pinned at 1/1, and the negative left and top margins pull the
        /// content 10 units in from the right and bottom edges.
        /// </summary>
        private void SetMeasurementsPanel_BottomRight()
        {
            MeasurementsPanel.X1 = 1;
            MeasurementsPanel.Y1 = 1;

            MeasurementsPanel.HorizontalAnchorPoint = HorizontalAnchorPoint.Right;
            MeasurementsPanel.VerticalAnchorPoint = VerticalAnchorPoint.Bottom;

            (MeasurementsPanel.Content as Measurements_Annotation).Margin = new Thickness(-10, -10, 0, 0);
        }

        /// <summary>
        /// Moves the chosen cursor's coordinate label and vertical line to (x, y) and recomputes
        /// the label margin. UpdateScopeMeasurements runs after the switch in every case, even when
        /// the cursor's line is null or the cursor value matches neither case.
        /// </summary>
        private void SetCursorPosition(Scope_Cursor selectedCursor, double x, double y)
        {
            switch (selectedCursor)
            {
                case Scope_Cursor.Cursor1:
                    {
                        // Only the vertical line is null-checked, so the coordinate annotation
                        // must exist whenever the line does.
                        if (VerticalLine_Cur1 != null)
                        {
                            //Change cursor usercontrol location
                            Coordinates_Cur1.X1 = (IComparable)x;
                            // X1 and Y1 are assigned as IComparable here, so the doubles are boxed
                            // before assignment.
                            Coordinates_Cur1.Y1 = (IComparable)y;

                            //Change vertical line location
                            VerticalLine_Cur1.Y1 = y;
                            VerticalLine_Cur1.X1 = x;

                            SetCoordinates_Margin_Cur1(x, y);
                        }
                    }
                    break;
                case Scope_Cursor.Cursor2:
                    {
                        if (VerticalLine_Cur2 != null)
                        {
                            //Change cursor usercontrol location
                            Coordinates_Cur2.X1 = (IComparable)x;
                            Coordinates_Cur2.Y1 = (IComparable)y;

                            //Change vertical line location
                            VerticalLine_Cur2.Y1 = y;
                            VerticalLine_Cur2.X1 = x;

                            SetCoordinates_Margin_Cur2(x, y);

                        }
                    }
                    break;
            }

            UpdateScopeMeasurements();
        }

        /// <summary>
        /// The Thickness constructor takes left, top, right, bottom, which is a different order
        /// from the out parameters of GetMarginCoordinates. The notification is raised here
        /// explicitly after the new margin is assigned.
        /// </summary>
        private void SetCoordinates_Margin_Cur1(double x, double y)
        {
            int leftMargin;
            int rightMargin;
            int topMargin;
            int bottomMargin;

            GetMarginCoordinates(x, y, out leftMargin, out rightMargin, out topMargin, out bottomMargin);

            Coordinates_Margin_Cur1 = new Thickness(leftMargin, topMargin, rightMargin, bottomMargin);

            OnPropertyChanged("Coordinates_Margin_Cur1");
        }

        /// <summary>
        /// Same computation as for cursor 1, stored in the second cursor's margin property.
        /// </summary>
        private void SetCoordinates_Margin_Cur2(double x, double y)
        {
            int leftMargin;
            int rightMargin;
            int topMargin;
            int bottomMargin;

            GetMarginCoordinates(x, y, out leftMargin, out rightMargin, out topMargin, out bottomMargin);

            Coordinates_Margin_Cur2 = new Thickness(leftMargin, topMargin, rightMargin, bottomMargin);

            OnPropertyChanged("Coordinates_Margin_Cur2");
        }
        /// <summary>
        /// Offsets a cursor's coordinate label so it moves away from the centre of the plot. Right
        /// and bottom margins stay 0. Top is -35 when y is below the vertical midpoint, and left is
        /// 115 at or left of the horizontal midpoint and -70 to the right of it. If x or y is NaN,
        /// every comparison is false and that margin stays 0.
        /// </summary>
        private void GetMarginCoordinates(double x, double y, out int leftMargin, out int rightMargin, out int topMargin, out int bottomMargin)
        {
            leftMargin = 0;
            rightMargin = 0;
            topMargin = 0;
            bottomMargin = 0;

            // The midpoint is half the difference of the absolute scale limits. A scale of -10..10
            // gives (10 - 10) / 2 = 0, and a scale of 0..100 gives 50.
            double verticalMidPoint = (Math.Abs(SelectedChannel_Cursor.Y_Max_Scale_Value) - Math.Abs(SelectedChannel_Cursor.Y_Min_Scale_Value)) / 2;
            // MaxSamples / 2 is integer division before widening to double, so 1001 samples give
            // 500. At x = 500 the label then takes left margin 115.
            double horizontalMidPoint = MaxSamples / 2;

            if (y >= verticalMidPoint)
            {
                topMargin = 0;
            }

            if (y < verticalMidPoint)
            {
                topMargin = -35;
            }

            if (x <= horizontalMidPoint)
            {
                leftMargin = 115;
            }

            if (x > horizontalMidPoint)
            {
                leftMargin = -70;
            }

        }

        #endregion

        #region Commands

        /// <summary>
        /// Setters are private, so only this class assigns the commands that the view binds to.
        /// </summary>
        public DelegateCommand<object> AutoScaleCommand { get; private set; }
        public DelegateCommand<object> AutoScaleSelCommand { get; private set; }
        public DelegateCommand<object> ResetZoomCommand { get; private set; }
        public DelegateCommand<object> ResetDlyTrigCommand { get; private set; }
        public DelegateCommand<object> SetTriggeredChannelLevelCommand { get; private set; }
        public DelegateCommand<object> ResetStatsCommand { get; private set; }
        public DelegateCommand<object> AutoFitAllTracesCommand { get; private set; }
        public DelegateCommand<object> TakeSnapshotCommand { get; private set; }
        public DelegateCommand<object> RemoveSymbolsCommand { get; private set; }
        #endregion

        #region Delegates

        /// <summary>
        /// Assigned once by the constructor from its argument.
        /// </summary>
        public GetSymbolInformationDelegate GetSymbolInformation { get; private set; }

        #endregion

        #region Properties

        string ScreenId
        {
            get;
            set;
        }

        /// <summary>
        /// Raises the notification on every assignment, including one that repeats the current
        /// channel.
        /// </summary>
        public ScopeChannel SelectedChannel
        {
            get
            {
                return _selectedChannel;
            }
            set
            {
                _selectedChannel = value;
                OnPropertyChanged("SelectedChannel");
            }
        }

        /// <summary>
        /// Channel collection
        /// </summary>
        public ObservableCollection<ScopeChannel> Channels
        {
            get;
            set;
        }

        /// <summary>
        /// Symbol collection
        /// </summary>
        public ObservableCollection<ProbeSymbol> Symbols
        {
            get;
            set;
        }

        /// <summary>
        /// Visual series collection
        /// </summary>
        public ObservableCollection<IRenderableSeriesViewModel> VisualSeriesCollectionObj
        {
            get;
            set;
        }

        /// <summary>
        /// Y-Axis collection
        /// </summary>
        public AxisCollection YAxisCollection
        {
            get;
            set;
        }

        /// <summary>
        /// Y-Axis for chart overview collection
        /// </summary>
        public AxisCollection YAxisCollection_ChartOverview
        {
            get;
            set;
        }

        /// <summary>
        /// Chart annotations.
        /// Used to add Horizontal Line Annotation on Chart.
        /// </summary>
        public AnnotationCollection CurrentChartAnnotations
        {
            get;
            set;
        }

        /// <summary>
        /// Chart Horizontal Line Annotation.
        /// This annotation is used to mark the Reference point of the control.
        /// </summary>
        public HorizontalLineAnnotation HorizontalLine_Axis
        {
            get;
            set;
        }

        public VerticalLineAnnotation VerticalLine_Axis
        {
            get;
            set;
        }

        public ModifierGroup CurrentChartModifierGroup
        {
            get;
            set;
        }

        public RolloverModifier TrackingOverseriesModifier
        {
            get;
            set;
        }

        /// <summary>
        /// Resolved from ControlView on each read. It is null whenever the view does not implement
        /// IGraphView, and callers such as GetCurrentLocation dereference it without a check.
        /// </summary>
        public SciChartSurface ChartMainObject
        {
            get
            {
                var graphView = ControlView as Common.Interfaces.IGraphView;
                if (graphView != null)
                {
                    return graphView.ChartMainObject;
                }

                return null;
            }
        }

        /// <summary>
        /// Start reads this flag to decide whether to call AskForInitFlag.
        /// </summary>
        public bool IsAvailable
        {
            get { return isAvailable; }
            set
            {
                isAvailable = value;
                OnPropertyChanged("IsAvailable");
            }
        }

        /// <summary>
        /// Returns the 32-bit signed limits widened to long, as bounds for Y values.
        /// </summary>
        public long Y_Max_Allowed
        {
            get
            {
                return Int32.MaxValue;
            }
        }

        public long Y_Min_Allowed
        {
            get
            {
                return Int32.MinValue;
            }
        }

        #region Scope Settings

        /// <summary>
        /// The min/max reset runs on every assignment, even one with an unchanged value. The
        /// OnSelectedSlopeChanged handler and the notification run only on a real change.
        /// </summary>
        public Scope_Slope Slope
        {
            get
            {
                return slope;
            }
            set
            {
                ResetMinMaxCalculationsOnChannels();

                if (slope != value)
                {
                    slope = value;
                    OnSelectedSlopeChanged();
                    OnPropertyChanged("Slope");
                }
            }
        }

        /// <summary>
        /// Unlike Slope, this has no change check, so assigning the current mode again still calls
        /// OnSelectedModeChanged and notifies.
        /// </summary>
        public Scope_Mode Mode
        {
            get
            {
                return mode;
            }
            set
            {
                ResetMinMaxCalculationsOnChannels();

                mode = value;
                OnSelectedModeChanged();
                OnPropertyChanged("Mode");
            }
        }

        /// <summary>
        /// DisplayTime is derived from the time scale, so it is notified together with TimeScale
        /// after the label provider is updated.
        /// </summary>
        public TimeScale TimeScale
        {
            get
            {
                return timeScale;
            }
            set
            {
                timeScale = value;
                SetPropertiesOnTimeLabelProvider();
                OnPropertyChanged("TimeScale");
                OnPropertyChanged("DisplayTime");
            }
        }

        /// <summary>
        /// On a change, SetXRange runs first and then every property derived from the sample count
        /// is notified: DisplayTime, the trigger-position slider maximum (MaxSamples - 2), its tick
        /// frequency (MaxSamples / 10) and the sample-index maximum (MaxSamples - 1).
        /// </summary>
        public ushort MaxSamples
        {
            get
            {
                return max_Samples;
            }
            set
            {
                if (max_Samples != value)
                {
                    max_Samples = value;
                    SetXRange();
                    OnPropertyChanged("MaxSamples");
                    OnPropertyChanged("DisplayTime");
                    OnPropertyChanged("TrigDispPos_TickFreq");
                    OnPropertyChanged("TrigDispPos_MaxSamples");
                    OnPropertyChanged("SampleIxCur_MaxSamples");
                }
            }
        }

        /// <summary>
        /// Reads are computed by GetDisplayTime each time. The setter stores displayTime and raises
        /// the notification, so bindings re-read the computed value.
        /// </summary>
        public string DisplayTime
        {
            get
            {
                return GetDisplayTime();
            }
            set
            {
                displayTime = value;
                OnPropertyChanged("DisplayTime");
            }
        }

        /// <summary>
        /// Bounds the allowed sample count to the range 0 through MAX_SAMPLES_ALLOWED.
        /// </summary>
        public int Min_SamplesAllowed
        {
            get
            {
                return 0;
            }
        }

        public int Max_SamplesAllowed
        {
            get
            {
                return MAX_SAMPLES_ALLOWED;
            }
        }
        /// <summary>
        /// Applies the visibility through SetTrackOverSeriesVisibility before notifying, on every
        /// assignment.
        /// </summary>
        public bool IsTrackOverSeriesEnabled
        {
            get
            {
                return _isTrackOverSeriesEnabled;
            }
            set
            {
                _isTrackOverSeriesEnabled = value;
                SetTrackOverSeriesVisibility();
                OnPropertyChanged("IsTrackOverSeriesEnabled");
            }
        }
        #endregion

        #endregion

        #region Properties - WRITE-ONLY

        /// <summary>
        /// Follows the Slope pattern: the min/max reset always runs, and the handler and
        /// notification run only when the value changes.
        /// </summary>
        public uint TrigHoldOff
        {
            get { return _trigHoldOff; }
            set
            {
                ResetMinMaxCalculationsOnChannels();

                if (_trigHoldOff != value)
                {
                    _trigHoldOff = value;
                    OnSelectedTrigHoldOffChanged();
                    OnPropertyChanged("TrigHoldOff");
                }
            }
        }

        /// <summary>
        /// A new array is built on every read, so changes a caller makes to it do not affect later
        /// reads. The values follow a 1-2-5 sequence from 1 to 1000.
        /// </summary>
        public ushort[] ClkSourceValues
        {
            get
            {
                return new ushort[] { 1, 2, 5, 10, 20, 50, 100, 200, 500, 1000 };
            }
        }

        /// <summary>
        /// On a change the divider is handled by OnSelectedClkDivChanged and the time label
        /// provider is updated. DisplayTime and SamplingRate are then notified because both depend
        /// on the divider.
        /// </summary>
        public ushort ClkDiv
        {
            get { return _clkDiv; }
            set
            {
                ResetMinMaxCalculationsOnChannels();

                if (_clkDiv != value)
                {
                    _clkDiv = value;
                    OnSelectedClkDivChanged();
                    SetPropertiesOnTimeLabelProvider();
                    OnPropertyChanged("ClkDiv");
                    OnPropertyChanged("DisplayTime");
                    OnPropertyChanged("SamplingRate");
                }
            }
        }

        #endregion

        #region Properties - READ-ONLY

        /// <summary>
        /// Notifies on every assignment, even when the value is unchanged. TrigFlag, InitFlag and
        /// TrigIx below behave the same way.
        /// </summary>
        public uint DataRdyToFlag
        {
            get { return _dataRdyToFlag; }
            set
            {
                _dataRdyToFlag = value;
                OnPropertyChanged("DataRdyToFlag");
            }
        }

        public uint TrigFlag
        {
            get { return _trigFlag; }
            set
            {
                _trigFlag = value;
                OnPropertyChanged("TrigFlag");
            }
        }

        public uint InitFlag
        {
            get { return _initFlag; }
            set
            {
                _initFlag = value;
                OnPropertyChanged("InitFlag");
            }
        }

        public uint TrigIx
        {
            get { return _trigIx; }
            set
            {
                _trigIx = value;
                OnPropertyChanged("TrigIx");
            }
        }

        /// <summary>
        /// OnTrigDispPosChanged and the notification run only when the position actually changes.
        /// </summary>
        public uint TrigDispPos
        {
            get { return _trigDispPos; }
            set
            {
                if (_trigDispPos != value)
                {
                    _trigDispPos = value;
                    OnTrigDispPosChanged();
                    OnPropertyChanged("TrigDispPos");
                }
            }
        }

        /// <summary>
        /// MaxSamples is promoted to int before the subtraction, so 1000 gives 998 and 0 gives -2
        /// rather than wrapping.
        /// </summary>
        public double TrigDispPos_MaxSamples
        {
            get
            {
                return MaxSamples - 2;
            }
        }

        /// <summary>
        /// Integer division before conversion to double: 1000 gives 100, 15 gives 1, and any count
        /// below 10 gives 0.
        /// </summary>
        public double TrigDispPos_TickFreq
        {
            get
            {
                return MaxSamples / 10;
            }
        }

        /// <summary>
        /// The setter counts distinct assignments in _testSamplingIx. In TRIGGERED or SINGLE mode
        /// the getter returns the trigger display position plus that count instead of the stored
        /// index. Example: with TrigDispPos 100 and _testSamplingIx at 3, the getter returns 103.
        /// In other modes it returns the last assigned value.
        /// </summary>
        public uint SampleIxCur
        {
            set
            {
                if (_sampleIxCur != value)
                {
                    _testSamplingIx++;
                    _sampleIxCur = value;
                    OnPropertyChanged("SampleIxCur");
                }
            }
            get
            {
                if ((Mode == Scope_Mode.TRIGGERED) || (Mode == Scope_Mode.SINGLE))
                {
                    return _trigDispPos + _testSamplingIx;
                }
                return _sampleIxCur;
            }
        }

        /// <summary>
        /// The highest zero-based sample index, so 1000 samples give 999.
        /// </summary>
        public double SampleIxCur_MaxSamples
        {
            get
            {
                return MaxSamples - 1;
            }
        }
        #endregion

        #region Axes

        public ScopeAxisLabelProvider ScopeLabelProvider
        {
            get;
            set;
        }

        public ScopeAxisLabelProvider_YAxis LabelProvider_YAxis
        {
            get;
            set;
        }

        /// <summary>
        /// Equal ranges are ignored because of the Equals check. A real change also notifies the
        /// major and minor deltas, which are recomputed from GetMajorDelta_X and GetMinorDelta_X on
        /// read.
        /// </summary>
        [CLSCompliant(false)]
        public DoubleRange XVisibleRange
        {
            get
            {
                return _xVisibleRange;
            }
            set
            {
                if (!value.Equals(_xVisibleRange))
                {
                    _xVisibleRange = value;
                    OnPropertyChanged("XVisibleRange");
                    OnPropertyChanged("XAxisMajorDelta");
                    OnPropertyChanged("XAxisMinorDelta");
                }
            }
        }

        public double XAxisMajorDelta
        {
            get
            {
                return GetMajorDelta_X();
            }
        }

        public double XAxisMinorDelta
        {
            get
            {
                return GetMinorDelta_X();
            }
        }

        #endregion

        /// <summary>
        /// A new frequency updates the time label provider, and SamplingRate is notified because it
        /// divides this value.
        /// </summary>
        public int CurrentSamplingFrequency
        {
            get
            {
                return currentSamplingFrequency;
            }
            set
            {
                if (currentSamplingFrequency != value)
                {
                    currentSamplingFrequency = value;
                    SetPropertiesOnTimeLabelProvider();
                    OnPropertyChanged("CurrentSamplingFrequency");
                    OnPropertyChanged("SamplingRate");
                }
            }
        }

        /// <summary>
        /// Integer division happens before conversion to double, so 1000 / 3 gives 333, not 333.33.
        /// The ClkDiv check returns 0 instead of throwing DivideByZeroException.
        /// </summary>
        public double SamplingRate
        {
            get
            {
                if (ClkDiv != 0)
                {
                    return CurrentSamplingFrequency / ClkDiv;
                }
                return 0;
            }
        }

        /// <summary>
        /// A plain auto-property, so Start and Stop raise its notification themselves after
        /// changing it.
        /// </summary>
        public bool IsTheApplicationStarted
        {
            get;
            set;
        }

        #region GridLines
        /// <summary>
        /// Raises the notification on every assignment, so replacing a style restyles the major
        /// grid lines.
        /// </summary>
        public Style GridLinesStyle_Major
        {
            get
            {
                return _gridLinesStyle_Major;
            }
            set
            {
                _gridLinesStyle_Major = value;
                OnPropertyChanged("GridLinesStyle_Major");
            }
        }

        public Style GridLinesStyle_Minor
        {
            get
            {
                return _gridLinesStyle_Minor;
            }
            set
            {
                _gridLinesStyle_Minor = value;
                OnPropertyChanged("GridLinesStyle_Minor");
            }
        }
        #endregion

        #region SciChart - Display

        /// <summary>
        /// The != comparison of brushes is a reference comparison, so a different brush object of
        /// the same colour still notifies.
        /// </summary>
        public SolidColorBrush OscilloscopeReadyColor
        {
            get
            {
                return _oscilloscopeReadyColor;
            }
            set
            {
                if (_oscilloscopeReadyColor != value)
                {
                    _oscilloscopeReadyColor = value;
                    OnPropertyChanged("OscilloscopeReadyColor");
                }
            }
        }

        public SolidColorBrush TriggeredColor
        {
            get
            {
                return _triggeredColor;
            }
            set
            {
                if (_triggeredColor != value)
                {
                    _triggeredColor = value;
                    OnPropertyChanged("TriggeredColor");
                }
            }
        }

        /// <summary>
        /// No change notification is raised, so a binding does not see a new brush assigned after
        /// it first reads this property.
        /// </summary>
        public SolidColorBrush TrigLinesColor
        {
            get;
            set;
        }

        public SolidColorBrush ReadyColor
        {
            get
            {
                return _readyColor;
            }
            set
            {
                if (_readyColor != value)
                {
                    _readyColor = value;
                    OnPropertyChanged("ReadyColor");
                }
            }
        }

        #endregion

        #region Tool-tip info
        /// <summary>
        /// Both flags are cleared by InitRuntimeVariables when the control starts.
        /// </summary>
        private bool Bit_SamplingEnabled_16
        {
            get;
            set;
        }

        private bool Bit_SamplingEnabled_32
        {
            get;
            set;
        }

        #endregion

        #region Error Panel

        /// <summary>
        /// Setting Visible shows a blocking warning dialog and does not raise the notification. Any
        /// other value raises it.
        /// </summary>
        public System.Windows.Visibility ErrorPanelVisibility
        {
            get
            {
                return errorPanelVisibility;
            }
            set
            {
                errorPanelVisibility = value;
                if (errorPanelVisibility == System.Windows.Visibility.Visible)
                {
                    ShowWarningMessageAsDialog("The oscilloscope control requires some special code running on the embedded target.");
                }
                else
                {
                    OnPropertyChanged("ErrorPanelVisibility");
                }
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Order matters here. The delegate is stored before InitProperties, and the changed-file
        /// list is created only afterwards, so InitProperties must not touch changedSymbolFiles.
        /// Commands are subscribed last, after all state exists.
        /// </summary>
        public OscilloscopeViewModel(GetSymbolInformationDelegate commandDelegate)
        {
            GetSymbolInformation = commandDelegate;
            InitProperties();

            changedSymbolFiles = new List<SymbolBrowserGetChangedFilepathsCommandResponse>();
            symbolFilesChanged = false;

            SubscribeToCommands();
        }

        #endregion

        #region Initialization Methods
        /// <summary>
        /// The label providers are created first, with the X provider starting at
        /// DEFAULT_TIMESCALE. SetMaxSamplesOnChannels and RaiseSymbolsChangedOnChannels run after
        /// InitChannels because they act on the channels it creates. Cursor-panel events are wired
        /// before InitCursors.
        /// </summary>
        public override void InitDefaultGraphicalLayout()
        {
            ScopeLabelProvider = new ScopeAxisLabelProvider()
            {
                TimeScale = DEFAULT_TIMESCALE
            };

            LabelProvider_YAxis = new ScopeAxisLabelProvider_YAxis();

            InitChartAnnotations();
            InitModifiers();
            InitChannels();

            SetMaxSamplesOnChannels();

            OnPropertyChanged("Symbols");
            OnPropertyChanged("ScopeLabelProvider");

            RaiseSymbolsChangedOnChannels(false, null, true);

            InitEventsOnCursorsPanel();
            InitCursors();
            SetGridColorStyle(false);
        }
        #endregion

        #region Start method

        /// <summary>
        /// This method is the control's flow entry point.
        /// This method makes some initialization steps.
        /// It can be invoked again after the control was stopped, in order to restart the control.
        /// </summary>
        public override void Start(SettingsType settingsType)
        {
            // Set before the availability check, so the application counts as started even when
            // the target is unavailable and no request is sent.
            IsTheApplicationStarted = true;

            _scopeInitialized = false;

            // Only an available control contacts the target. Otherwise Start just records the
            // started state.
            if (IsAvailable)
            {
                _scopeInitialized = false;
                AskForInitFlag();
            }

            OnPropertyChanged("IsTheApplicationStarted");
        }

        /// <summary>
        /// This method SHOULD NOT be called from any wpf window.
        /// Is is used only to start the logic of the control, when the embedded code is ready
        /// to be polled by the GUI application.
        /// </summary>
        private void StartOscilloscopeControl()
        {
            // Clears counters and queued file changes first, so the initial polls start from a
            // clean request count.
            InitRuntimeVariables();
            AskForInitialValues();
        }

        #endregion

        #region Control Restart Methods

        /// <summary>
        /// This method restarts the scope internal state.
        /// </summary>        
        private void ResetInternalStateMachine()
        {
            // Does nothing when no state symbol is resolved. Otherwise it writes a zero-valued
            // buffer for the state symbol, clearing the channel request counter before the send.
            if (ProbeScope_State_Symbol != null)
            {
                var buffer = GetByteInformation(ProbeScope_State_Symbol, 0);
                currentChannelRequestCount = 0;
                SendSymbolsToDataSupervisor(ProbeScope_State_Symbol, buffer, false, false);
            }
        }

        /// <summary>
        /// This method resets/initializes all the internal variables.
        /// </summary>
        private void InitRuntimeVariables()
        {
            // Clears the queued symbol-file changes as well, so any changes queued before this
            // call are not replayed by Stop.
            symbolFilesChanged = false;

            Bit_SamplingEnabled_16 = false;
            Bit_SamplingEnabled_32 = false;
            pendingScopeModeRequest = false;

            channelRequestCount = 0;
            currentChannelRequestCount = 0;
            DataRdyToFlag = 0;

            changedSymbolFiles.Clear();
        }

        #endregion

        #region Embedded targets connection Methods

        /// <summary>
        /// This method makes a first polling on those values which are needed to start the control.
        /// </summary>
        private void AskForInitialValues()
        {
            // Polls are issued in a fixed order: sampling rate, triggered channel, maximum
            // samples, then the 16-bit and 32-bit sampling permissions.
            AskForSamplingRate();
            AskForTrigChSelected();
            AskForMaxSamples();
            AskFor16Bit_AllowedSampling();
            AskFor32Bit_AllowedSampling();
        }

        /// <summary>
        /// This method preSets all the control properties into embedded device.
        /// </summary>
        private void WriteScopeConfiguration()
        {
            // Re-sends every current setting through its change handler, then the channel setup.
            // The internal state machine is reset last, after the target has the full
            // configuration.
            OnSelectedModeChanged();
            OnSelectedSlopeChanged();
            OnSelectedTrigHoldOffChanged();
            OnSelectedClkDivChanged();
            OnTrigDispPosChanged();

            WriteChannelsConfiguration();

            ResetInternalStateMachine();
        }
        #endregion

        #region Stop Control Methods

        /// <summary>
        /// This method does the needed steps to close the control.
        /// </summary>
        public override void Stop()
        {
            // Queued symbol-file changes are applied before the control stops, and only when the
            // changed flag is set.
            if (symbolFilesChanged)
            {
                foreach (SymbolBrowserGetChangedFilepathsCommandResponse changedSymbol in changedSymbolFiles)
                {
                    UpdateChangedSymbolFile(changedSymbol);
                }
            }

            IsTheApplicationStarted = false;
            StopOscilloscopeControl(false);

            OnPropertyChanged("IsTheApplicationStarted");
        }

        #endregion

        #region IControlViewModel Interface Methods

        /// <summary>
        /// Works on clones rather than the passed symbols, and skips any whose clone is not a
        /// ProbeSymbol. Array elements and scalars are accepted. A whole array shows a message and
        /// breaks out of the loop, so the symbols after it in the same call are not added.
        /// </summary>
        public override void AddSymbolsToControl(IEnumerable<ProbeSymbol> symbols)
        {
            foreach (ProbeSymbol symbol in symbols)
            {
                ProbeSymbol symbol_Clone;

                if ((symbol_Clone = symbol.Clone() as ProbeSymbol) != null)
                {
                    if (symbol_Clone.IsArray == true)
                    {
                        if (symbol_Clone.IsAnArrayElement == true)
                        {
                            AddSymbolToScope(symbol_Clone);
                        }
                        else
                        {
                            MessageBox.Show("The control that you are attemping to use does not support arrays.");
                            break;
                        }
                    }
                    else
                    {
                        AddSymbolToScope(symbol_Clone);
                    }
                }
            }
        }

        /// <summary>
        /// Chooses the second AddSymbol argument. With a free channel, the argument is false only
        /// when the symbol has never been assigned and is not already added, and true otherwise.
        /// With no free channel, a symbol not yet added is added with false, and the warning is
        /// shown either way.
        /// </summary>
        private void AddSymbolToScope(ProbeSymbol symbolToAdd)
        {
            if (IsAvailableChannelToAssignSymbol())
            {
                if (!IsSymbolAssignedAtLeastOnce(symbolToAdd))
                {
                    if (!IsSymbolAlreadyAdded(symbolToAdd))
                    {
                        AddSymbol(symbolToAdd, false);
                    }
                    else
                    {
                        AddSymbol(symbolToAdd, true);
                    }
                }
                else
                {
                    AddSymbol(symbolToAdd, true);
                }
            }
            else
            {
                string message = "There is not any available channels to associate this symbol. However, the symbol has been added to the select button list for you to select which channel you want it associated with.";

                if (!IsSymbolAlreadyAdded(symbolToAdd))
                {
                    AddSymbol(symbolToAdd, false);
                }

                ShowWarningMessageAsDialog(message);
            }
        }

        public void ResetInternalControl()
        {
        }

        #endregion

    }
}
