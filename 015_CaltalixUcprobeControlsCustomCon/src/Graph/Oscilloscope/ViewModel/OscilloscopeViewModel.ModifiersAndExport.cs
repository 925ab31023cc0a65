/*
 * Builds the oscilloscope chart's axis lines and mouse modifiers, and exports the current
 * acquisition to a CSV with a matching PNG. The axis line annotations go into
 * CurrentChartAnnotations. InitModifiers builds a fresh ModifierGroup and keeps its rollover in
 * TrackingOverseriesModifier, so the rollover's enabled state can follow IsTrackOverSeriesEnabled
 * later. An export starts in CreateCSVFile: it collects the buffers of the exported channels,
 * proposes a numbered name through lastUsedFileName and fileIx, asks for a path, writes one time
 * column plus one column per channel, and saves an image of the main view beside the CSV.
 * MyListExtensions adds mean and RMS over double arrays.
 */
#region library imports

using Caltalix.Ucprobe.Common;
using SciChart.Charting;
using SciChart.Charting.ChartModifiers;
using SciChart.Charting.Visuals.Annotations;
using Microsoft.Win32;
using Caltalix.Ucprobe.Controls.CustomControls.Graph.Oscilloscope.View;
using System;
using Caltalix.Ucprobe.Infrastructure;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.Resources;
using Caltalix.Ucprobe.Controls.CustomControls.Graph.Oscilloscope.ViewModel.CustomModifiers;
using Caltalix.Ucprobe.Controls.CustomControls.Graph.Oscilloscope.ViewModel.Related;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using SciChart.Charting.Model.DataSeries;
using SciChart.Data.Model;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Color = System.Windows.Media.Color;
#endregion

namespace Caltalix.Ucprobe.Controls.CustomControls.Graph.Oscilloscope.ViewModel
{
    public sealed partial class OscilloscopeViewModel : IControlViewModel
    {
        #region CONSTANTS

        private enum MeasurementsPanel_Location 
        { 
            Top_Left, 
            Top_Right, 
            Bottom_Left, 
            Bottom_Right
        };
        /// <summary>
        /// Initial end X of the horizontal axis line, used until SetXRange moves that end to
        /// MaxSamples.
        /// </summary>
        public static ushort DEFAULT_MAX_SAMPLES = 100;
        #endregion

        #region CREATE MODIFIERS & ANNOTATIONS

        /// <summary>
        /// Draws the zero line across the middle of the plot. RelativeY 0.5 pins it to half the
        /// chart height whatever the Y range is, while X1 is in sample units. BelowChart keeps the
        /// line under the traces.
        /// </summary>
        private void CreateHorizontalLine_Axis()
        {
            // Create the Horizontal Axis Y0
            HorizontalLine_Axis = new HorizontalLineAnnotation
            {
                Stroke = ANNOTATIONS_AXIS_DEFAULT_COLOR,
                StrokeThickness = 2,
                AnnotationCanvas = AnnotationCanvas.BelowChart,
                CoordinateMode = AnnotationCoordinateMode.RelativeY,
                Y1 = 0.5,
                X1 = OscilloscopeViewModel.DEFAULT_MAX_SAMPLES
            };
            CurrentChartAnnotations.Add(HorizontalLine_Axis);
        }

        /// <summary>
        /// RelativeX 0.5 pins this line to the horizontal middle of the chart, independent of the
        /// visible X range.
        /// </summary>
        private void CreateVerticalLine_Axis()
        {
            VerticalLine_Axis = new VerticalLineAnnotation
            {
                Stroke = ANNOTATIONS_AXIS_DEFAULT_COLOR,
                StrokeThickness = 2,
                AnnotationCanvas = AnnotationCanvas.BelowChart,
                CoordinateMode = AnnotationCoordinateMode.RelativeX,
                X1 = 0.5
            };
            CurrentChartAnnotations.Add(VerticalLine_Axis);
        }

        /// <summary>
        /// Create all needed modifiers
        /// </summary>
        public void InitModifiers()
        {
            // All modifiers are grouped inside a group
            CurrentChartModifierGroup = new ModifierGroup();
            // Each call replaces the whole group, so modifiers from an earlier call are dropped;
            // the order of these calls is the order of ChildModifiers.
            CreateCursorModifier();
            CreateRolloverModifier();
            CreateCustomMouseWheel_Pan_Modifier();
            CreateZoomExtendModifier();
            // Raised so that anything bound to CurrentChartModifierGroup picks up the new group
            // object.
            OnPropertyChanged("CurrentChartModifierGroup");
        }

        private void CreateCustomMouseWheel_Pan_Modifier()
        {
            // Mouse wheel + drag to zoom and pan
            var customMouseWheel = new Custom_MouseWheel_Modifier()
            {
                XyDirection = XyDirection.XDirection,
            };
            Custom_MouseWheel_Modifier modifier = customMouseWheel;
            CurrentChartModifierGroup.ChildModifiers.Add(modifier);
        }

        private void CreateZoomExtendModifier()
        {
            // To enable Zoom Extent on double click mouse
            var ZoomExtendModifier = new ZoomExtentsModifier
            {
                ExecuteOn = ExecuteOn.MouseDoubleClick,
                XyDirection = XyDirection.XDirection
            };
            CurrentChartModifierGroup.ChildModifiers.Add(ZoomExtendModifier);
        }

        private void CreateCursorModifier()
        {
            CursorModifier cursorModifier = new CursorModifier { ShowAxisLabels = true };
            cursorModifier.Background = System.Windows.Media.Brushes.Red;
            CursorModifier modifier = cursorModifier;
            CurrentChartModifierGroup.ChildModifiers.Add(modifier);
        }

        private void CreateRolloverModifier()
        {
            // The enabled state is read from IsTrackOverSeriesEnabled only once, here; later
            // changes reach the modifier through SetTrackOverSeriesVisibility.
            RolloverModifier rolloverModifier = new RolloverModifier
            {
                ShowAxisLabels = false,

                // Returns exact value of the series
                UseInterpolation = false,

                // Displays a tooltip when hovering over a point on any series the Modifier is attached to
                ShowTooltipOn = ShowTooltipOptions.MouseHover,

                // RolloverModifier does not draw a vertical line unless specified
                DrawVerticalLine = true,
                IsEnabled = IsTrackOverSeriesEnabled
            };

            // Adds the RolloverModifier to the ModifierGroup
            TrackingOverseriesModifier = rolloverModifier;
            CurrentChartModifierGroup.ChildModifiers.Add(TrackingOverseriesModifier);
        }

        #endregion

        #region HELPERS

        private void SetTrackOverSeriesVisibility()
        {
            // Null until InitModifiers has run, so a change made before then takes effect only
            // when the modifier is created.
            if (TrackingOverseriesModifier != null)
            {
                TrackingOverseriesModifier.IsEnabled = this.IsTrackOverSeriesEnabled;
            }
        }

        private void SetXRange()
        {
            // Shows exactly one buffer of samples, from 0 to MaxSamples, and stretches the axis
            // line to the same end so it spans the visible range.
            XVisibleRange = new DoubleRange(0, MaxSamples);

            if (HorizontalLine_Axis != null)
            {
                HorizontalLine_Axis.X1 = MaxSamples;
            }
        }

        private double GetMinorDelta_X()
        {
            // A fifth of a major step; with MaxSamples 100 the major step is 10 and the minor step
            // is 2.
            return GetMajorDelta_X() / 5;
        }

        private double GetMajorDelta_X()
        {
            // Ten major divisions across the sample range; the d suffix keeps the division in
            // floating point, so 25 samples give 2.5 rather than 2.
            return MaxSamples / 10d;
        }

        private void OnNotifyVisualAxisChanged()
        {
            // Only an OscilloscopeView lays out its auxiliary tools; any other view is left
            // untouched.
            if (ControlView is OscilloscopeView)
            {
                (ControlView as OscilloscopeView).SetAuxiliaryToolsMargins();
            }
        }

        #endregion

        #region FILE HANDLING

        /// <summary>
        /// Creates a CSV file from current channels.
        /// </summary>
        private void CreateCSVFile()
        {
            // Nothing is exported until the application is started.
            if (IsTheApplicationStarted)
            {
                // The buffers are collected before the dialog opens.
                var currentValues = this.GetCurrentChannelsBuffers();

                // The first export proposes a default numbered name; later exports derive the next
                // number from the previous file.
                if (String.IsNullOrEmpty(lastUsedFileName))
                {
                    lastUsedFileName = "Oscilloscope_Record_" + fileIx.ToString("D3") + ".csv";
                }
                else
                {
                    AutoIncrementFileName();
                }

                SaveFileDialog saveFileDialog = new SaveFileDialog
                {
                    Filter = SupportedFileFormatsForOutput,
                    Title = FileDialogTitleExport,
                    FileName = Path.GetFileNameWithoutExtension(lastUsedFileName)
                };

                var isOk = saveFileDialog.ShowDialog(Definitions.MainWindow);

                // Cancel or close ends the export before the dialog's name is stored or fileIx
                // advances.
                if (!isOk.HasValue || !isOk.Value)
                {
                    return;
                }

                lastUsedFileName = saveFileDialog.FileName;
                fileIx++;

                try
                {
                    // An empty file is created first because SaveChannelsDataIntoCSV writes only
                    // to a file that already exists.
                    File.Create(lastUsedFileName).Close();
                    this.SaveChannelsDataIntoCSV(currentValues, this.MaxSamples);
                    // The image gets the CSV's folder and base name, so Run_002.csv gets
                    // Run_002.png next to it.
                    this.CreateImage(Path.GetDirectoryName(lastUsedFileName), Path.GetFileNameWithoutExtension(lastUsedFileName));
                }
                catch
                {
                    // Any exception from creating the file, writing the CSV or exporting the image
                    // ends here. A failed image after a written CSV still shows this alert.
                    new AlertWindow
                    {
                        Owner = Definitions.MainWindow,
                        Message = "µC/Probe is unable to save the file to the specified location."
                    }.ShowDialog();                   
                }
            }
        }

        private void CreateImage(string csvPath, string filePath)
        {
            // Receives the CSV's directory and its base name without extension, so the result is
            // that directory joined with basename.png.
            string imagesDir = Path.Combine(csvPath, filePath + ".png");
            Infrastructure.Model.CommonTools.ExportToImage(this.OnGetMainView(), imagesDir);
        }

        private void AutoIncrementFileName()
        {
            // Counting restarts at 1. When lastUsedFileName is not on disk, the name is kept and
            // only this reset takes effect.
            this.fileIx = 1;
            var fileDir = Path.GetDirectoryName(lastUsedFileName);
            var fileName = Path.GetFileNameWithoutExtension(lastUsedFileName);

            if (File.Exists(lastUsedFileName))
            {
                // A trailing _NNN is stripped, so Run_004 gives the base Run and numbering
                // continues from Run instead of producing Run_004_001.
                if (fileName != null && Regex.IsMatch(fileName + ".csv", @"(.+)_\d{3}\.csv"))
                {
                    fileName = Regex.Match(fileName + ".csv", @"(.+)_\d{3}\.csv").Groups[1].Value;
                }

                var directoryName = Path.GetDirectoryName(lastUsedFileName);

                if (directoryName != null)
                {
                    var fileNames = Directory.GetFiles(directoryName, "*.csv");

                    if (fileNames.Length == 0)
                    {
                        this.fileIx = 1;
                        return;
                    }

                    var fileNumberStr = string.Empty;

                    // This is a single pass over the folder's CSV paths. Whenever a path contains
                    // both the base name and the current suffix, the counter moves up, so files
                    // listed as Run_001.csv then Run_002.csv take fileIx from 1 to 3.
                    foreach (var name in fileNames)
                    {
                        fileNumberStr = "_" + fileIx.ToString("D3");

                        if (fileName != null && (name.Contains(fileNumberStr) && name.Contains(fileName)))
                        {
                            fileIx++;
                        }
                    }

                    if (string.IsNullOrEmpty(fileNumberStr))
                    {
                        this.fileIx = 1;
                        fileNumberStr = "_" + fileIx.ToString("D3");
                    }

                    // The suffix is rebuilt from the final counter; in the example above the
                    // proposal becomes Run_003.csv in the same folder.
                    fileNumberStr = "_" + fileIx.ToString("D3");

                    var newFileName = fileDir + Path.DirectorySeparatorChar + fileName + fileNumberStr + ".csv";
                    lastUsedFileName = newFileName;
                }
            }
        }

        private Dictionary<int, IList<double>> GetCurrentChannelsBuffers()
        {
            // Keyed by channel Index, so a repeated Index makes Dictionary.Add throw. Only enabled
            // channels with a valid symbol are included, each with its YValues list.
            var currentValues = new Dictionary<int, IList<double>>();

            foreach (var item in Channels)
            {
                if (item.IsEnabled && item.IsValidSymbolSelected)
                {
                    currentValues.Add((int)item.Index, item.XYValues.YValues);
                }
            }

            return currentValues;
        }

        /// <summary>
        /// Saves the channels data in CSV format with the current acquisition in the specified path.
        /// </summary>
        /// <param name="currentValues">The current values.</param>
        /// <param name="maxValues">Max Values to show</param>
        private void SaveChannelsDataIntoCSV(Dictionary<int, IList<double>> currentValues, int maxValues)
        {
            const string CsvFormat = "{0},{1}";
            var baseDateTime = DateTime.Now;

            // Writes nothing when the file is missing; CreateCSVFile creates it first.
            if (File.Exists(lastUsedFileName))
            {
                // Opening the writer this way replaces any earlier content of the file.
                using (var sw = new StreamWriter(lastUsedFileName))
                {
                    var lines = new List<string>();
                    var symbolsList = new List<string>();

                    foreach (var channelItem in currentValues)
                    {
                        // Assumes a channel's Index is its 1-based position in Channels: Index 1
                        // maps to Channels[0].
                        var channel = Channels[channelItem.Key - 1];
                        symbolsList.Add(channel.SelectedSymbol.Path);
                    }

                    var currentTime = this.GetTimeHeader();
                    // The header row is the time unit column followed by one symbol path per
                    // channel, for example Time (milliseconds),a,b.
                    lines.Add(string.Format(CsvFormat, currentTime, string.Join(",", symbolsList)));

                    // Exactly maxValues rows are written, so each buffer must hold at least that
                    // many values. The header and the rows walk the same dictionary, so the
                    // columns line up.
                    for (int i = 0; i < maxValues; i++)
                    {
                        var currentValue = new List<string>();

                        foreach (var channelItem in currentValues)
                        {
                            // Invariant culture keeps the decimal separator a dot, so commas only
                            // separate columns.
                            currentValue.Add(channelItem.Value[i].ToString(CultureInfo.InvariantCulture));
                        }

                        lines.Add(string.Format(CsvFormat, GetSampleTime(baseDateTime, i), string.Join(",", currentValue)));
                    }

                    if (lines.Any())
                    {
                        foreach (var lineItem in lines)
                        {
                            sw.Write(lineItem);
                            sw.WriteLine();
                        }
                    }
                }

                File.SetAttributes(lastUsedFileName, FileAttributes.Normal);
            }
        }

        private string GetTimeHeader()
        {
            var currentTime = "Time ({0})";

            // A TimeScale outside these three cases returns the template with {0} still in it.
            switch (TimeScale)
            {
                case TimeScale.us:
                    currentTime = string.Format(currentTime, "microseconds");
                    break;
                case TimeScale.ms:
                    currentTime = string.Format(currentTime, "milliseconds");
                    break;
                case TimeScale.s:
                    currentTime = string.Format(currentTime, "seconds");
                    break;
            }

            return currentTime;
        }

        private string GetSampleTime(DateTime baseDateTime, int index)
        {
            var sampleTime = 0.0;
            var formatTime = "F2";
   
            // Sample index over frequency gives seconds, which are then scaled to the unit and
            // multiplied by ClkDiv. At 1000 Hz, ClkDiv 1 and index 5 this gives 5000.00 us, 5.0000
            // ms or 0.005000 s. The division is in double, so a zero frequency yields infinity or
            // NaN instead of throwing.
            switch (TimeScale)
            {
                case TimeScale.us:
                    sampleTime = ((index/(double)CurrentSamplingFrequency)*1000*1000)*ClkDiv;
                    formatTime = "F2";
                    break;
                case TimeScale.ms:
                    sampleTime = ((index / (double)CurrentSamplingFrequency) * 1000)*ClkDiv;
                    formatTime = "F4";
                    break;
                case TimeScale.s:
                    sampleTime = ((index / (double)CurrentSamplingFrequency) * 1)*ClkDiv;
                    formatTime = "F6";
                    break;
            }

            return sampleTime.ToString(formatTime, CultureInfo.InvariantCulture);
        }

        private string GetChannelData(ScopeChannel channel)
        {
            var strChannelsCsv = string.Empty;
            var CsvFormat = "{0},{1}";
            var channelValues = channel.XYValues.YValues;
            
            // Returns an empty string when the channel has no Y values.
            if (channelValues.Any())
            {
                var strValues = string.Join(",\n", channelValues);

                if (!String.IsNullOrEmpty(strValues))
                {
                    strChannelsCsv = string.Format(CsvFormat, channel.Index.ToString(), channel.SelectedSymbol.Path, strValues);
                }
            }

            return strChannelsCsv;
        }

        #endregion
    }

    /// <summary>
    /// Each public method returns 0 for an empty array instead of dividing by zero; a null array
    /// throws when Length is read.
    /// </summary>
    public static class MyListExtensions
    {
        public static double Mean(double[] values)
        {
            return values.Length == 0 ? 0 : Mean(values, 0, values.Length);
        }

        /// <summary>
        /// Averages the half-open range from start up to, but not including, end.
        /// </summary>
        private static double Mean(double[] values, int start, int end)
        {
            double s = 0;

            for (int i = start; i < end; i++)
            {
                s += values[i];
            }
            return s / (end - start);
        }

        public static double RootMeanSquare(double[] values)
        {
            return values.Length == 0 ? 0 : RootMeanSquare(values, 0, values.Length);
        }

        /// <summary>
        /// The square root of the mean of squares: for {3, 4} the mean is 3.5 and the RMS is
        /// sqrt((9 + 16) / 2), about 3.54.
        /// </summary>
        private static double RootMeanSquare(double[] values, int start, int end)
        {
            double s = 0;

            for (int i = start; i < end; i++)
            {
                s += values[i] * values[i];
            }
            return Math.Sqrt(s / (end - start));
        }
    }
}
