/*
 * Holds one oscilloscope channel: its selected symbol, display settings, chart objects and cursor
 * readings. The owning view model supplies its behaviour through constructor callbacks. Each
 * settings setter funnels into WriteConfiguration, which passes the channel to the owner only once
 * it is available, has a real symbol and has configuration symbols from BaseSymbolOnTarget.
 * Acquisition runs from CollectData, which sends a buffer read, to Update, which decodes the
 * reply, rotates it around the trigger index the owner reports, maps it to display units and draws
 * it on the UI thread. Update then always reports back so the owner can count replies. Cursor
 * positions are clamped to the sample count, and the statistics between them use the owner's
 * static Mean and RootMeanSquare.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Caltalix.Ucprobe.Common.Definitions;
using Caltalix.Ucprobe.Controls.CustomControls.Graph.Oscilloscope.ViewModel.CustomModifiers;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using SciChart.Charting.Model.ChartSeries;
using SciChart.Charting.Model.DataSeries;
using SciChart.Charting.Visuals;
using SciChart.Charting.Visuals.Annotations;
using SciChart.Charting.Visuals.Axes;
using SciChart.Data.Model;

namespace Caltalix.Ucprobe.Controls.CustomControls.Graph.Oscilloscope.ViewModel.Related
{
    /// <summary>
    /// One of the oscilloscope's eight channels: the symbol it samples on the target, how the raw
    /// samples are shown (bit, scaled), its trigger level, its trace, axis and trigger lines, and the
    /// two cursors' readings on its trace.
    /// </summary>
    [CLSCompliant(false)]
    public sealed class ScopeChannel : ViewModelBase, IUpdate
    {
        /// <summary>
        /// Supplied by the owner; Update calls it once per buffer reply to get the trigger index
        /// and trigger display position used to rotate the samples.
        /// </summary>
        public delegate void GetTriggeringProcessInfoDelegate(out uint trigIx, out uint trigPos, out Scope_Mode currentMode);

        /// <summary>
        /// Cursor moves are counted in samples; holding the modifier key moves ten samples instead
        /// of one.
        /// </summary>
        private const int CursorStep = 1;
        private const int CursorFastStep = 10;

        /// <summary>
        /// Called on every read of Symbols, so the channel always sees the owner's current
        /// collection rather than a copy taken at construction.
        /// </summary>
        private readonly Func<ObservableCollection<ProbeSymbol>> getAssignedSymbols;
        /// <summary>
        /// Reached only through WriteConfiguration, which filters out channels that cannot be
        /// configured yet.
        /// </summary>
        private readonly Action<ScopeChannel> writeConfiguration;
        private readonly SciChartSurface chart;
        private readonly string screenId;
        private readonly Func<bool, ProbeSymbol, ProbeSymbol> getAvailableSymbol;
        /// <summary>
        /// Receives this channel's Index and new state on every SetChannelEnabledStatus call.
        /// </summary>
        private readonly Action<byte, bool> onChannelStatusChanged;
        /// <summary>
        /// Invoked at the end of every Update, including replies dropped because the channel is
        /// stopped or the value is null, so the owner's reply count still advances.
        /// </summary>
        private readonly Action onNotifyUpdateReceived;
        private readonly GetTriggeringProcessInfoDelegate getTriggeringProcessInfo;
        private readonly Func<UserControl> getMainView;
        /// <summary>
        /// Called only when the channel becomes the trigger source, never when it stops being one.
        /// </summary>
        private readonly Action<int> onTrigIxSelectedChanged;
        private readonly Action onNotifyVisualAxisChanged;
        /// <summary>
        /// Called when a drag of the vertical trigger line ends, with the position truncated to a
        /// non-negative sample index.
        /// </summary>
        private readonly Action<uint> onTrigDispPosChanged;
        /// <summary>
        /// Called after a symbol change and after every enabled-state change.
        /// </summary>
        private readonly Action updateAvailableChannels;

        private ProbeSymbol selectedSymbol;
        private ProbeSymbol baseSymbolOnTarget;
        private bool isEnabled = true;
        private bool isTriggerSource;
        private bool bitModeEnabled;
        private byte bitNumber;
        private bool scaledModeEnabled;
        private double gain = 1;
        private double offset;
        private double triggerLevel;
        private string label;
        /// <summary>
        /// Default axis range 0 to 255 until settings are loaded or AutoScale runs.
        /// </summary>
        private double yMin = 0;
        private double yMax = 255;
        /// <summary>
        /// Upper bound for cursor positions; Clamp keeps them within 0 to maxSamples - 1.
        /// </summary>
        private int maxSamples = 1000;
        /// <summary>
        /// Update draws nothing while this is false; Start and Stop switch it.
        /// </summary>
        private bool isRunning;

        /// <summary>
        /// Every chart object built here shares the axis id "Ch" plus the index, which ties the
        /// series, annotations and drag modifier to this channel's own Y axis; for index 3 the id
        /// is "Ch3" and the default label is "CH3".
        /// </summary>
        public ScopeChannel(byte index, SolidColorBrush color,
                            Func<ObservableCollection<ProbeSymbol>> getAssignedSymbols,
                            Action<ScopeChannel> writeConfiguration,
                            SciChartSurface chart,
                            string screenId,
                            Func<bool, ProbeSymbol, ProbeSymbol> getAvailableSymbol,
                            Action<byte, bool> onChannelStatusChanged,
                            Action onNotifyUpdateReceived,
                            GetTriggeringProcessInfoDelegate getTriggeringProcessInfo,
                            Func<UserControl> getMainView,
                            Action<int> onTrigIxSelectedChanged,
                            Action onNotifyVisualAxisChanged,
                            Action<uint> onTrigDispPosChanged,
                            Action updateAvailableChannels)
        {
            Index = index;
            Color = color;
            this.getAssignedSymbols = getAssignedSymbols;
            this.writeConfiguration = writeConfiguration;
            this.chart = chart;
            this.screenId = screenId;
            this.getAvailableSymbol = getAvailableSymbol;
            this.onChannelStatusChanged = onChannelStatusChanged;
            this.onNotifyUpdateReceived = onNotifyUpdateReceived;
            this.getTriggeringProcessInfo = getTriggeringProcessInfo;
            this.getMainView = getMainView;
            this.onTrigIxSelectedChanged = onTrigIxSelectedChanged;
            this.onNotifyVisualAxisChanged = onNotifyVisualAxisChanged;
            this.onTrigDispPosChanged = onTrigDispPosChanged;
            this.updateAvailableChannels = updateAvailableChannels;

            label = "CH" + index;
            XYValues = new XyDataSeries<int, double> { SeriesName = label };
            string axisId = "Ch" + index;
            VisualScale = new NumericAxis { Id = axisId, AxisTitle = label, AxisAlignment = AxisAlignment.Left, TickTextBrush = color, VisibleRange = new DoubleRange(yMin, yMax) };
            // Same id and range as the visible axis, but collapsed; AutoScale keeps the two ranges
            // equal.
            OverviewAxis = new NumericAxis { Id = axisId, Visibility = Visibility.Collapsed, VisibleRange = new DoubleRange(yMin, yMax) };
            VisualSeriesModel = new LineRenderableSeriesViewModel { DataSeries = XYValues, Stroke = color.Color, YAxisId = axisId };
            YAxis_DragModifier = new Custom_YAxisDrag_Modifier(axisId);

            Horizontal_Trigger_Line = new HorizontalLineAnnotation { YAxisId = axisId, Stroke = color, Y1 = triggerLevel, IsEditable = true };
            // Fires on each drag step, so every intermediate level goes through Trigger_Level and
            // writes the configuration again.
            Horizontal_Trigger_Line.DragDelta += (s, e) => Trigger_Level = Convert.ToDouble(Horizontal_Trigger_Line.Y1);
            Vertical_Trigger_Line = new VerticalLineAnnotation { YAxisId = axisId, Stroke = color, X1 = 0, IsEditable = true };
            // The line's X1 is floored at 0 and truncated by the uint cast; for example X1 = -3.7
            // gives 0 and 12.9 gives 12.
            Vertical_Trigger_Line.DragEnded += (s, e) => this.onTrigDispPosChanged((uint)Math.Max(0, Convert.ToDouble(Vertical_Trigger_Line.X1)));
            Out_of_Scale_Indicator = new CustomAnnotation { YAxisId = axisId, Content = label + " out of scale", Foreground = color };

            // Starts Min above Max, so AutoScale leaves the axis alone until a sample has been
            // shown.
            ResetMinMaxCalculations();
        }

        #region Identity and visuals

        public byte Index { get; private set; }

        public SolidColorBrush Color { get; private set; }

        public IXyDataSeries<int, double> XYValues { get; private set; }

        public NumericAxis VisualScale { get; private set; }

        public NumericAxis OverviewAxis { get; private set; }

        public IRenderableSeriesViewModel VisualSeriesModel { get; private set; }

        public Custom_YAxisDrag_Modifier YAxis_DragModifier { get; private set; }

        public HorizontalLineAnnotation Horizontal_Trigger_Line { get; private set; }

        public VerticalLineAnnotation Vertical_Trigger_Line { get; private set; }

        public CustomAnnotation Out_of_Scale_Indicator { get; private set; }

        /// <summary>
        /// The symbols the user assigned to the oscilloscope; the channel picks its own from them.
        /// </summary>
        public ObservableCollection<ProbeSymbol> Symbols
        {
            get { return getAssignedSymbols(); }
        }

        public string Label
        {
            get { return label; }
            set
            {
                // The axis title and the series name follow the label together.
                label = value;
                VisualScale.AxisTitle = value;
                XYValues.SeriesName = value;
                OnPropertyChanged("Label");
            }
        }

        /// <summary>
        /// Applies the loaded settings to the axis and the trigger line.
        /// </summary>
        public void SetVisualProperties()
        {
            // Uses the backing fields, not the setters, so it can apply values stored directly (as
            // UpdateLastUsedSettings does) without writing the configuration.
            VisualScale.AxisTitle = label;
            VisualScale.VisibleRange = new DoubleRange(yMin, yMax);
            Horizontal_Trigger_Line.Y1 = triggerLevel;
            VisualSeriesModel.IsVisible = isEnabled;
            // Lets the owner react to the axis change.
            onNotifyVisualAxisChanged();
        }

        public void SetCursorsGridLineStyle(NumericAxis axis)
        {
            SetGridLineStyle(axis, "GridLinesStyle_Cursors_Major", "GridLinesStyle_Cursors_Minor");
        }

        public void SetDefaultGridLineStyle(NumericAxis axis)
        {
            SetGridLineStyle(axis, "GridLinesStyle_Default_Major", "GridLinesStyle_Default_Minor");
        }

        private void SetGridLineStyle(NumericAxis axis, string majorKey, string minorKey)
        {
            // With no main view the axis keeps its current grid styles; WPF's FindResource throws
            // when a key is not found.
            UserControl view = getMainView();
            if (view == null)
                return;
            axis.MajorGridLineStyle = (Style)view.FindResource(majorKey);
            axis.MinorGridLineStyle = (Style)view.FindResource(minorKey);
        }

        public void SetTriggerIndicatorsVisibility(bool isHidden)
        {
            // Both trigger lines are shown or hidden together.
            Horizontal_Trigger_Line.IsHidden = isHidden;
            Vertical_Trigger_Line.IsHidden = isHidden;
        }

        public void SetTrigDispPos(uint trigDispPos)
        {
            Vertical_Trigger_Line.X1 = (int)trigDispPos;
        }

        #endregion

        #region Settings

        /// <summary>
        /// False when the target has no such channel; an unavailable channel is never shown.
        /// </summary>
        public bool IsAvailable { get; private set; }

        public void SetAvailability(bool isAvailable)
        {
            // Changes availability only; nothing is written to the target here.
            IsAvailable = isAvailable;
            OnPropertyChanged("IsAvailable");
        }

        public ProbeSymbol SelectedSymbol
        {
            get { return selectedSymbol; }
            set
            {
                // Setting the value the channel already holds changes nothing: the trace is not
                // cleared and nothing is written.
                if (selectedSymbol == value)
                    return;
                selectedSymbol = value;
                // The old trace and the min/max values belong to the previous symbol, so they are
                // discarded.
                XYValues.Clear();
                ResetMinMaxCalculations();
                OnPropertyChanged("SelectedSymbol");
                OnPropertyChanged("IsValidSymbolSelected");
                // For the placeholder symbol this writes nothing, because IsValidSymbolSelected is
                // false.
                WriteConfiguration();
                updateAvailableChannels();
            }
        }

        /// <summary>
        /// The placeholder entry ("NONE") is not a valid symbol.
        /// </summary>
        public bool IsValidSymbolSelected
        {
            get { return selectedSymbol != null && !selectedSymbol.IsDummy; }
        }

        /// <summary>
        /// Picks a symbol when the symbol list changes and this channel has none yet.
        /// </summary>
        public void OnSymbolCollectionChanged(bool alreadyAdded, ProbeSymbol symbol)
        {
            // Goes through the SelectedSymbol setter, so receiving the symbol already held is a
            // no-op and any other one clears the trace and rewrites the configuration.
            SelectedSymbol = getAvailableSymbol(alreadyAdded, symbol);
        }

        public bool IsEnabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value)
                    return;
                // Unlike SetChannelEnabledStatus, the public setter also writes the configuration.
                SetChannelEnabledStatus(value);
                WriteConfiguration();
            }
        }

        /// <summary>
        /// Changes the enabled state without writing the configuration, as when the target cannot
        /// sample the channel's data type.
        /// </summary>
        public void SetChannelEnabledStatus(bool status)
        {
            isEnabled = status;
            VisualSeriesModel.IsVisible = status;
            OnPropertyChanged("IsEnabled");
            onChannelStatusChanged(Index, status);
            updateAvailableChannels();
        }

        public bool IsTriggerSource
        {
            get { return isTriggerSource; }
            set
            {
                if (isTriggerSource == value)
                    return;
                // SetTriggerIndicatorsVisibility takes "hidden", so the trigger source shows its
                // lines and every other channel hides them.
                isTriggerSource = value;
                SetTriggerIndicatorsVisibility(!value);
                if (value)
                    onTrigIxSelectedChanged(Index);
                OnPropertyChanged("IsTriggerSource");
            }
        }

        public bool BitModeEnabled
        {
            get { return bitModeEnabled; }
            // These setters have no equality check, so even an unchanged value writes the
            // configuration again.
            set { bitModeEnabled = value; OnPropertyChanged("BitModeEnabled"); WriteConfiguration(); }
        }

        /// <summary>
        /// The bit shown in bit mode, 0 being the least significant.
        /// </summary>
        public byte BitNumber
        {
            get { return bitNumber; }
            set { bitNumber = value; OnPropertyChanged("BitNumber"); WriteConfiguration(); }
        }

        /// <summary>
        /// In scaled mode a raw sample is shown as raw * Gain + Offset.
        /// </summary>
        public bool ScaledModeEnabled
        {
            get { return scaledModeEnabled; }
            set { scaledModeEnabled = value; OnPropertyChanged("ScaledModeEnabled"); WriteConfiguration(); }
        }

        public double Gain
        {
            get { return gain; }
            set { gain = value; OnPropertyChanged("Gain"); WriteConfiguration(); }
        }

        public double Offset
        {
            get { return offset; }
            set { offset = value; OnPropertyChanged("Offset"); WriteConfiguration(); }
        }

        /// <summary>
        /// In display units; it is turned back into raw units when written to the target.
        /// </summary>
        public double Trigger_Level
        {
            get { return triggerLevel; }
            set
            {
                triggerLevel = value;
                Horizontal_Trigger_Line.Y1 = value;
                OnPropertyChanged("Trigger_Level");
                WriteConfiguration();
            }
        }

        /// <summary>
        /// The raw range of the channel's data type, which a trigger level sent to the target is
        /// clamped to.
        /// </summary>
        public double Trigger_Level_MinValue
        {
            get
            {
                // Unsigned types and NONE have a minimum of 0; float.MinValue is the most negative
                // finite float.
                switch (Symbol_DataType)
                {
                    case Channel_DataType.CPU_INT08S: return sbyte.MinValue;
                    case Channel_DataType.CPU_INT16S: return short.MinValue;
                    case Channel_DataType.CPU_INT32S: return int.MinValue;
                    case Channel_DataType.CPU_FP32: return float.MinValue;
                    default: return 0;
                }
            }
        }

        public double Trigger_Level_MaxValue
        {
            get
            {
                // NONE yields 0, so a channel without a usable symbol gets the range 0 to 0.
                switch (Symbol_DataType)
                {
                    case Channel_DataType.CPU_INT08U: return byte.MaxValue;
                    case Channel_DataType.CPU_INT08S: return sbyte.MaxValue;
                    case Channel_DataType.CPU_INT16U: return ushort.MaxValue;
                    case Channel_DataType.CPU_INT16S: return short.MaxValue;
                    case Channel_DataType.CPU_INT32U: return uint.MaxValue;
                    case Channel_DataType.CPU_INT32S: return int.MaxValue;
                    case Channel_DataType.CPU_FP32: return float.MaxValue;
                    default: return 0;
                }
            }
        }

        public bool Bit_SamplingEnabled_16 { get; set; }

        public bool Bit_SamplingEnabled_32 { get; set; }

        /// <summary>
        /// The channel's sample type, taken from the selected symbol's C type and size; NONE when
        /// no symbol is selected or its type cannot be sampled.
        /// </summary>
        public Channel_DataType Symbol_DataType
        {
            get
            {
                if (!IsValidSymbolSelected)
                    return Channel_DataType.NONE;
                // A null type is treated as empty. Examples: "unsigned short" of size 2 gives
                // CPU_INT16U; exactly "char" of size 1 gives CPU_INT08U, while "signed char" gives
                // CPU_INT08S; "float" of size 8 and "double" give NONE.
                string type = (selectedSymbol.DataType ?? string.Empty).ToLowerInvariant();
                if (type.Contains("float"))
                    return selectedSymbol.SizeInBytes == 4 ? Channel_DataType.CPU_FP32 : Channel_DataType.NONE;
                // Any type containing "bool" counts as unsigned.
                bool isSigned = !type.Contains("unsigned") && !type.Equals("char") && !type.Contains("bool");
                switch (selectedSymbol.SizeInBytes)
                {
                    case 1: return isSigned ? Channel_DataType.CPU_INT08S : Channel_DataType.CPU_INT08U;
                    case 2: return isSigned ? Channel_DataType.CPU_INT16S : Channel_DataType.CPU_INT16U;
                    case 4: return isSigned ? Channel_DataType.CPU_INT32S : Channel_DataType.CPU_INT32U;
                    default: return Channel_DataType.NONE;
                }
            }
        }

        /// <summary>
        /// The channel's structure on the target (the scope's channel array element). Setting it
        /// resolves the configuration fields that are written and the sample buffer that is read.
        /// </summary>
        public ProbeSymbol BaseSymbolOnTarget
        {
            get { return baseSymbolOnTarget; }
            set
            {
                baseSymbolOnTarget = value;
                // A fresh ChannelConfigurationSymbols replaces the old one on every set, even for
                // null; Init is then skipped, so CollectData finds no Samples_Symbol.
                ConfigurationSymbols = new ChannelConfigurationSymbols(Index);
                if (value != null)
                    ConfigurationSymbols.Init(value);
            }
        }

        public ChannelConfigurationSymbols ConfigurationSymbols { get; private set; }

        public ChannelRequestData GetChannelRequestData()
        {
            var data = new ChannelRequestData();
            // A channel without a real symbol is described with address 0 and type NONE.
            uint address = IsValidSymbolSelected ? selectedSymbol.MemoryAddress : 0;
            data.SetChannelData(address, (byte)Symbol_DataType, isEnabled, triggerLevel);
            return data;
        }

        /// <summary>
        /// Takes over another channel's display and trigger settings, as when a symbol moves to
        /// this channel.
        /// </summary>
        public void UpdateLastUsedSettings(ScopeChannel channel)
        {
            // Fields are copied directly, so the individual setters do not each write; a single
            // write follows at the end.
            bitModeEnabled = channel.BitModeEnabled;
            bitNumber = channel.BitNumber;
            scaledModeEnabled = channel.ScaledModeEnabled;
            gain = channel.Gain;
            offset = channel.Offset;
            triggerLevel = channel.Trigger_Level;
            label = channel.Label;
            // Takes the other channel's visible axis range, which includes any dragging the user
            // did on it.
            yMin = channel.Y_Min_Scale_Value;
            yMax = channel.Y_Max_Scale_Value;
            SetVisualProperties();
            WriteConfiguration();
        }

        /// <summary>
        /// Every settings change ends here, so no configuration goes to the owner for an
        /// unavailable channel or one showing the placeholder.
        /// </summary>
        private void WriteConfiguration()
        {
            // The configuration fields are only known once the channel is bound to the target.
            if (IsAvailable && IsValidSymbolSelected && ConfigurationSymbols != null)
                writeConfiguration(this);
        }

        #endregion

        #region Scale

        public double Y_Min_Scale_Value
        {
            // The axis range wins over the field, so a range the user dragged is what gets read
            // back; the setter changes only the field until SetVisualProperties or AutoScale
            // applies it.
            get { return VisualScale.VisibleRange != null ? VisualScale.VisibleRange.AsDoubleRange().Min : yMin; }
            set { yMin = value; }
        }

        public double Y_Max_Scale_Value
        {
            get { return VisualScale.VisibleRange != null ? VisualScale.VisibleRange.AsDoubleRange().Max : yMax; }
            set { yMax = value; }
        }

        /// <summary>
        /// The lowest and highest value shown since the last reset; Min is above Max while no
        /// sample has been seen.
        /// </summary>
        public double MinChannelValue { get; private set; }

        public double MaxChannelValue { get; private set; }

        public void ResetMinMaxCalculations()
        {
            MinChannelValue = double.MaxValue;
            MaxChannelValue = double.MinValue;
        }

        /// <summary>
        /// Fits the axis to the values seen; nothing changes before the first sample.
        /// </summary>
        public void AutoScale()
        {
            if (MinChannelValue > MaxChannelValue)
                return;
            double min = MinChannelValue, max = MaxChannelValue;
            // A flat trace would give a zero-height range, so it is widened by one on each side;
            // min = max = 5 becomes 4 to 6.
            if (min == max)
            {
                min -= 1;
                max += 1;
            }
            AutoScale(min, max);
        }

        public void AutoScale(double minValue, double maxValue)
        {
            // The fields are updated as well, so a later SetVisualProperties keeps this range.
            yMin = minValue;
            yMax = maxValue;
            VisualScale.VisibleRange = new DoubleRange(minValue, maxValue);
            OverviewAxis.VisibleRange = new DoubleRange(minValue, maxValue);
            onNotifyVisualAxisChanged();
        }

        #endregion

        #region Sampling

        public void SetMaxSamples(int samples)
        {
            // maxSamples is set first because Clamp reads it; shrinking to 500 moves a cursor at
            // 800 to 499.
            maxSamples = samples;
            SetCursorPosition(Math.Min(Cur1_X, samples - 1), Math.Min(Cur2_X, samples - 1));
        }

        public void Start()
        {
            isRunning = true;
            // Only the trigger source shows its trigger lines once sampling starts.
            SetTriggerIndicatorsVisibility(!isTriggerSource);
        }

        public void Stop(bool clearTrace)
        {
            isRunning = false;
            // Without clearTrace the last trace and min/max stay visible after stopping.
            if (clearTrace)
            {
                XYValues.Clear();
                ResetMinMaxCalculations();
            }
        }

        /// <summary>
        /// Asks the target for the channel's sample buffer; the reply comes back through Update.
        /// </summary>
        public void CollectData()
        {
            if (ConfigurationSymbols == null || ConfigurationSymbols.Samples_Symbol == null)
                return;
            // Passes this channel as the receiver, so the buffer reply comes back through Update.
            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(ConfigurationSymbols.Samples_Symbol, this, screenId, TargetTaskType.TaskType.ReadWithCounter, 1, isScopeRequest: true);
        }

        public bool UpdateWhenVisible { get; set; }

        /// <summary>
        /// Decodes the sample buffer, rotates it so that the trigger sample lands at the trigger
        /// display position, and shows it.
        /// </summary>
        public void Update(ControlUpdate update)
        {
            if (isRunning && update != null && update.Value != null)
            {
                double[] raw = DecodeSamples(update.Value, Symbol_DataType);
                uint trigIx, trigPos;
                Scope_Mode mode;
                getTriggeringProcessInfo(out trigIx, out trigPos, out mode);
                // The rotation uses raw samples; bit or scale mapping is applied after reordering.
                double[] values = OrderFromTrigger(raw, trigIx, trigPos).Select(ToDisplayValue).ToArray();

                // Dispatcher.Invoke blocks until the UI thread has drawn the samples, so the owner
                // is notified only afterwards.
                Dispatcher.Invoke(new Action(() => ShowSamples(values)));
            }
            onNotifyUpdateReceived();
        }

        private void ShowSamples(double[] values)
        {
            // Suspending updates turns the clear and append into a single chart refresh.
            using (XYValues.SuspendUpdates())
            {
                XYValues.Clear();
                // X values are sample positions 0 to n - 1 after rotation.
                XYValues.Append(Enumerable.Range(0, values.Length), values);
            }
            if (values.Length > 0)
            {
                // Min and max accumulate across updates until ResetMinMaxCalculations, which is
                // what AutoScale fits to.
                MinChannelValue = Math.Min(MinChannelValue, values.Min());
                MaxChannelValue = Math.Max(MaxChannelValue, values.Max());
            }
            // The indicator shows when any sample falls outside the current axis range; an empty
            // buffer hides it.
            Out_of_Scale_Indicator.IsHidden = values.All(v => v >= Y_Min_Scale_Value && v <= Y_Max_Scale_Value);
        }

        /// <summary>
        /// Little-endian samples of the channel's width; a trailing partial sample is dropped.
        /// </summary>
        public static double[] DecodeSamples(byte[] buffer, Channel_DataType dataType)
        {
            // Eight-bit types take 1 byte, 16-bit types 2, and the 32-bit integers and FP32 take
            // 4.
            int size = dataType == Channel_DataType.CPU_INT08U || dataType == Channel_DataType.CPU_INT08S ? 1
                     : dataType == Channel_DataType.CPU_INT16U || dataType == Channel_DataType.CPU_INT16S ? 2
                     : dataType == Channel_DataType.NONE ? 0 : 4;
            if (size == 0)
                return new double[0];
            // Integer division drops leftover bytes: 11 bytes of 16-bit data give 5 samples.
            var values = new double[buffer.Length / size];
            for (int i = 0; i < values.Length; i++)
            {
                int at = i * size;
                switch (dataType)
                {
                    case Channel_DataType.CPU_INT08U: values[i] = buffer[at]; break;
                    // The sbyte cast sign-extends, so byte 0xFF reads as -1.
                    case Channel_DataType.CPU_INT08S: values[i] = (sbyte)buffer[at]; break;
                    case Channel_DataType.CPU_INT16U: values[i] = BitConverter.ToUInt16(buffer, at); break;
                    case Channel_DataType.CPU_INT16S: values[i] = BitConverter.ToInt16(buffer, at); break;
                    case Channel_DataType.CPU_INT32U: values[i] = BitConverter.ToUInt32(buffer, at); break;
                    case Channel_DataType.CPU_INT32S: values[i] = BitConverter.ToInt32(buffer, at); break;
                    case Channel_DataType.CPU_FP32: values[i] = BitConverter.ToSingle(buffer, at); break;
                }
            }
            return values;
        }

        /// <summary>
        /// The buffer is circular: the sample at trigIx is shown at position trigPos.
        /// </summary>
        public static double[] OrderFromTrigger(double[] samples, uint trigIx, uint trigPos)
        {
            int count = samples.Length;
            var ordered = new double[count];
            for (int i = 0; i < count; i++)
            {
                // With 8 samples, trigIx 5 and trigPos 2, position 0 reads sample 3 and position 2
                // reads sample 5. With trigIx 1 and trigPos 3, position 0 gives -2, wrapped to 6.
                // An empty buffer skips the loop, so the modulo never divides by zero.
                long source = ((long)trigIx - trigPos + i) % count;
                ordered[i] = samples[source < 0 ? source + count : source];
            }
            return ordered;
        }

        /// <summary>
        /// In bit mode a sample shows its selected bit (0 or 1); in scaled mode raw * Gain + Offset.
        /// </summary>
        public double ToDisplayValue(double raw)
        {
            // Bit mode takes priority over scaled mode. The raw value is truncated to an integer;
            // raw 6 (binary 110) with bit 1 gives 1 and with bit 0 gives 0.
            if (bitModeEnabled)
                return ((long)raw >> bitNumber) & 1;
            if (scaledModeEnabled)
                return raw * gain + offset;
            return raw;
        }

        #endregion

        #region Cursors

        /// <summary>
        /// Sample indices, changed only through SetCursorPosition, so they always stay within the
        /// clamp range.
        /// </summary>
        public int Cur1_X { get; private set; }

        public int Cur2_X { get; private set; }

        public double Cur1_Y
        {
            // NaN when the cursor lies beyond the current trace.
            get { return ValueAt(Cur1_X); }
        }

        public double Cur2_Y
        {
            get { return ValueAt(Cur2_X); }
        }

        /// <summary>
        /// The "Last" coordinates return the cursors' current positions and values.
        /// </summary>
        public double Last_Cur1_X_Coordinate
        {
            get { return Cur1_X; }
        }

        public double Last_Cur2_X_Coordinate
        {
            get { return Cur2_X; }
        }

        public double Last_Cur1_Y_Coordinate
        {
            get { return Cur1_Y; }
        }

        public double Last_Cur2_Y_Coordinate
        {
            get { return Cur2_Y; }
        }

        public double DeltaY { get; private set; }

        public double DeltaY_Min { get; private set; }

        public double DeltaY_Max { get; private set; }

        public double DeltaY_AVG { get; private set; }

        public double DeltaY_RMS { get; private set; }

        public void Cur1_Left(bool modifierKeyPressed, Scope_Cursor lockedTo)
        {
            MoveCursors(-(modifierKeyPressed ? CursorFastStep : CursorStep), 0, lockedTo);
        }

        public void Cur1_Right(bool modifierKeyPressed, Scope_Cursor lockedTo)
        {
            MoveCursors(modifierKeyPressed ? CursorFastStep : CursorStep, 0, lockedTo);
        }

        public void Cur2_Left(bool modifierKeyPressed, Scope_Cursor lockedTo)
        {
            MoveCursors(0, -(modifierKeyPressed ? CursorFastStep : CursorStep), lockedTo);
        }

        public void Cur2_Right(bool modifierKeyPressed, Scope_Cursor lockedTo)
        {
            MoveCursors(0, modifierKeyPressed ? CursorFastStep : CursorStep, lockedTo);
        }

        public void Set_Cur1X(Scope_Cursor lockedTo, int x)
        {
            // Absolute positions are turned into deltas so the lock logic in MoveCursors also
            // applies to them.
            MoveCursors(x - Cur1_X, 0, lockedTo);
        }

        public void Set_Cur2X(Scope_Cursor lockedTo, int x)
        {
            MoveCursors(0, x - Cur2_X, lockedTo);
        }

        public void SetCursorPosition(int cur1X, int cur2X)
        {
            // Each cursor is clamped on its own, and the measurements are recomputed after every
            // move.
            Cur1_X = Clamp(cur1X);
            Cur2_X = Clamp(cur2X);
            UpdateMeasurements();
        }

        /// <summary>
        /// With the cursors locked together (lockedTo other than None) moving one moves the other
        /// by the same number of samples.
        /// </summary>
        private void MoveCursors(int delta1, int delta2, Scope_Cursor lockedTo)
        {
            if (lockedTo != Scope_Cursor.None)
            {
                // The non-zero delta is applied to both cursors, so a fast right move shifts each
                // by 10. Clamping is per cursor, though, so at an edge the gap between them can
                // shrink.
                int delta = delta1 != 0 ? delta1 : delta2;
                delta1 = delta;
                delta2 = delta;
            }
            SetCursorPosition(Cur1_X + delta1, Cur2_X + delta2);
        }

        /// <summary>
        /// Reads the trace between the two cursors: the difference of their values, and the
        /// minimum, maximum, average and RMS of the samples between them (NaN with no samples).
        /// </summary>
        public void UpdateMeasurements()
        {
            // NaN when either cursor lies beyond the trace.
            DeltaY = Cur2_Y - Cur1_Y;
            // Cursor order does not matter and both ends are included: cursors at 10 and 4 read
            // samples 4 to 10, and with an 8-sample trace only 4 to 7.
            int from = Math.Min(Cur1_X, Cur2_X), to = Math.Max(Cur1_X, Cur2_X);
            var section = new List<double>();
            for (int x = from; x <= to && x < XYValues.Count; x++)
                section.Add(XYValues.YValues[x]);
            if (section.Count == 0)
            {
                DeltaY_Min = DeltaY_Max = DeltaY_AVG = DeltaY_RMS = double.NaN;
                return;
            }
            DeltaY_Min = section.Min();
            DeltaY_Max = section.Max();
            DeltaY_AVG = OscilloscopeViewModel.Mean(section.ToArray());
            DeltaY_RMS = OscilloscopeViewModel.RootMeanSquare(section.ToArray());
        }

        private double ValueAt(int x)
        {
            // Guards the trace bounds instead of throwing, so cursors can sit past a short trace.
            return x >= 0 && x < XYValues.Count ? XYValues.YValues[x] : double.NaN;
        }

        private int Clamp(int x)
        {
            // With maxSamples 1000 the range is 0 to 999; a maxSamples of 0 or less pins the
            // cursors at 0.
            return Math.Max(0, Math.Min(x, maxSamples - 1));
        }

        #endregion
    }
}
