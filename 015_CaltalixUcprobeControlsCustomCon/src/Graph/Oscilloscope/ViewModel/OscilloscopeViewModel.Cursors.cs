/*
 * Turns the selected channel's two measuring cursors into display strings, and keeps the cursors
 * and the chart visuals in step with keyboard and mouse input. SelectedChannel_Cursor holds the
 * cursor coordinates and the measurement values. SelectedCursor decides which cursor the arrow
 * keys act on and which marker is shown. Arrow keys, navigation commands and annotation drags all
 * update the channel first and then call SetCursorPosition, which redraws both cursors and moves
 * the Measurements Panel away from them. Check_CursorsVisibility is the full refresh after a
 * checkbox change: it fixes positions, shows or hides each cursor, then sets colours, trigger
 * lines, panel and grid.
 */
using System;
using System.Windows;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using System.Windows.Media;
using SciChart.Charting.Visuals.Axes;
using SciChart.Charting;
using SciChart.Data.Model;
using SciChart.Charting.Visuals;
using System.Globalization;
using Caltalix.Ucprobe.Controls.CustomControls.Graph.Oscilloscope.ViewModel.Related;
using System.Windows.Input;

using SciChart.Charting.Visuals.Annotations;
using System.Linq;
using System.Windows.Threading;

namespace Caltalix.Ucprobe.Controls.CustomControls.Graph.Oscilloscope.ViewModel
{
    public sealed partial class OscilloscopeViewModel : IControlViewModel
    {
        #region <<--- METHODS --->>

        #region <<--- **** Related to Measuring objects **** --->>

        #region <<--- **** Related to Cursors **** --->>

        /// <summary>
        /// Gives DeltaY in FORMAT_CURSORS, or an empty string when no channel or no cursor is
        /// selected, so the field reads blank while the cursors are off.
        /// </summary>
        private string Get_DeltaY_Value()
        {
            if (SelectedChannel_Cursor != null && SelectedCursor != Scope_Cursor.None)
            {
                return SelectedChannel_Cursor.DeltaY.ToString(FORMAT_CURSORS);
            }
            else
                return String.Empty;
        }

        /// <summary>
        /// Same guard as the DeltaY getter. A NaN average becomes MemoryAddressZero, so the panel
        /// shows that constant instead of the text "NaN".
        /// </summary>
        private string Get_DeltaY_AVG_Value()
        {
            if (SelectedChannel_Cursor != null && SelectedCursor != Scope_Cursor.None)
            {
                // DeltaY_AVG is NaN when the channel could not compute it, for example when there
                // are no samples between the cursors.
                if(Double.IsNaN(SelectedChannel_Cursor.DeltaY_AVG))
                {
                    return MemoryAddressZero;
                }
                else
                {
                    return SelectedChannel_Cursor.DeltaY_AVG.ToString(FORMAT_CURSORS);
                }
            }
            else
                return String.Empty;
        }

        /// <summary>
        /// Follows the same pattern as the average getter: empty when nothing is selected,
        /// MemoryAddressZero when the RMS is NaN, otherwise the value formatted.
        /// </summary>
        private string Get_DeltaY_RMS_Value()
        {
            if (SelectedChannel_Cursor != null && SelectedCursor != Scope_Cursor.None)
            {
                if(Double.IsNaN(SelectedChannel_Cursor.DeltaY_RMS))
                {
                    return MemoryAddressZero;
                }
                else
                {
                    return SelectedChannel_Cursor.DeltaY_RMS.ToString(FORMAT_CURSORS);
                }
            }
            else
                return String.Empty;
        }

        /// <summary>
        /// Slope between the cursors: DeltaY divided by ΔX in the current time unit, with no
        /// conversion to seconds. For example, DeltaY 2 over ΔX 4 ms gives 0.5 per ms.
        /// </summary>
        private string Get_DeltaY_DeltaX_Value()
        {
            if (SelectedChannel_Cursor != null && SelectedCursor != Scope_Cursor.None)
            {
                double CurrentTimeUnit = Get_DeltaX();

                // Zero or NaN ΔX would give infinity or NaN, so both cases show MemoryAddressZero
                // instead.
                if (CurrentTimeUnit != 0 && !Double.IsNaN(CurrentTimeUnit))
                {
                    return (SelectedChannel_Cursor.DeltaY / CurrentTimeUnit).ToString(FORMAT_CURSORS);
                }
                else
                    return MemoryAddressZero;
            }
            else
                return String.Empty;
        }

        /// <summary>
        /// Reciprocal of the cursor distance, taken after ΔX is converted to seconds. For example,
        /// ΔX 250 µs becomes 0.00025 s, and 1/0.00025 gives 4000.
        /// </summary>
        private string Get_DeltaX_1_Value()
        {
            if (SelectedChannel_Cursor != null && SelectedCursor != Scope_Cursor.None)
            {
                double CurrentTimeUnit = Get_DeltaX();

                // The zero/NaN check runs before the conversion, so the division below never
                // divides by zero.
                if (CurrentTimeUnit != 0 && !Double.IsNaN(CurrentTimeUnit))
                {
                    CurrentTimeUnit = GetValue_InSeconds(CurrentTimeUnit);
                    return (1 / CurrentTimeUnit).ToString(FORMAT_CURSORS);
                }
                else
                    return MemoryAddressZero;
            }
            else
                return String.Empty;
        }

        /// <summary>
        /// Formats the minimum in the same way as the average and RMS getters, with
        /// MemoryAddressZero standing in for NaN.
        /// </summary>
        private string Get_DeltaY_Min_Value()
        {
            if (SelectedChannel_Cursor != null && SelectedCursor != Scope_Cursor.None)
            {
                if(Double.IsNaN(SelectedChannel_Cursor.DeltaY_Min))
                {
                    return MemoryAddressZero;
                }
                else
                {
                    return SelectedChannel_Cursor.DeltaY_Min.ToString(FORMAT_CURSORS);
                }
            }
            else
                return String.Empty;
        }

        /// <summary>
        /// Formats the maximum with the same empty and NaN handling as the minimum.
        /// </summary>
        private string Get_DeltaY_Max_Value()
        {
            if (SelectedChannel_Cursor != null && SelectedCursor != Scope_Cursor.None)
            {
                if(Double.IsNaN(SelectedChannel_Cursor.DeltaY_Max))
                {
                    return MemoryAddressZero;
                }
                else
                {
                    return SelectedChannel_Cursor.DeltaY_Max.ToString(FORMAT_CURSORS);
                }
            }
            else
                return String.Empty;
        }

        /// <summary>
        /// Converts a value in the current TimeScale to seconds. Microseconds are divided by
        /// 1,000,000 and milliseconds by 1000. Any other scale, including s, is returned unchanged.
        /// For example, 250 µs becomes 0.00025.
        /// </summary>
        private double GetValue_InSeconds(double value)
        {
            if (TimeScale == Related.TimeScale.us)
                value = value / 1000000;
            else if (TimeScale == Related.TimeScale.ms)
                value = value / 1000;
            else
                value = value / 1;

            return value;
        }
        #endregion

        #region <<--- Related to Time Units --->>
        /// <summary>
        /// Converts a sample (memory address) count into elapsed time in the current TimeScale and
        /// returns it formatted. It also publishes the matching unit label through TimeUnits_Value.
        /// The formula is count / CurrentSamplingFrequency × unit factor × ClkDiv. For example, 500
        /// samples at 1,000,000 Hz with ClkDiv 2 gives 1000 µs, 1 ms or 0.001 s.
        /// </summary>
        private string Get_Formatted_TimeUnits(double dataValue)
        {
            double value;

            // The double is written out and parsed back with the invariant culture, so the decimal
            // separator is always a dot for the parse.
            if (Double.TryParse(dataValue.ToString(CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                double memoryAddresses = value;
                double samplingFrequency = CurrentSamplingFrequency;

                // A zero or negative sampling frequency would make the division meaningless. In
                // that case the method returns an empty string and leaves TimeUnits_Value
                // untouched.
                if (samplingFrequency > 0)
                {
                    // This default keeps the microsecond result if TimeScale holds a value the
                    // switch does not list.
                    double dataTimeUnit = ((double)memoryAddresses / samplingFrequency) * 1000000 * ClkDiv;

                    string dataTimeUnits = "µs";
                    string timeFormat = FORMAT_CURSORS;

                    switch (TimeScale)
                    {
                        case TimeScale.us:
                            dataTimeUnits = "µs";
                            dataTimeUnit = ((double)memoryAddresses / samplingFrequency) * 1000000 * ClkDiv;
                            timeFormat = FORMAT_CURSORS;
                            break;

                        case TimeScale.ms:
                            dataTimeUnits = "ms";
                            dataTimeUnit = ((double)memoryAddresses / samplingFrequency) * 1000 * ClkDiv;
                            timeFormat = FORMAT_CURSORS;
                            break;

                        case TimeScale.s:
                            dataTimeUnits = "s";

                            dataTimeUnit = ((double)memoryAddresses / samplingFrequency) * 1 * ClkDiv;
                            timeFormat = FORMAT_CURSORS;
                            break;
                    }

                    // The label is set here as a side effect, so any caller that formats a time
                    // also refreshes the unit shown next to it.
                    TimeUnits_Value = dataTimeUnits;
                    OnPropertyChanged("TimeUnits_Value");

                    return dataTimeUnit.ToString(timeFormat);
                }


            }
            return String.Empty;
        }

        /// <summary>
        /// Handles values that are already in time units. It only picks the unit label for
        /// TimeScale, publishes it and formats the number unchanged, with no sampling-frequency
        /// conversion.
        /// </summary>
        private string Get_Formatted_TimeUnits_Alt(double dataValue)
        {
            string dataTimeUnits = "µs";
            string timeFormat = FORMAT_CURSORS;

            switch (TimeScale)
            {
                case TimeScale.us:
                    dataTimeUnits = "µs";
                    timeFormat = FORMAT_CURSORS;
                    break;

                case TimeScale.ms:
                    dataTimeUnits = "ms";
                    timeFormat = FORMAT_CURSORS;
                    break;

                case TimeScale.s:
                    dataTimeUnits = "s";
                    timeFormat = FORMAT_CURSORS;
                    break;
            }

            // The label and the change notification are published exactly as in
            // Get_Formatted_TimeUnits, so bindings to TimeUnits_Value behave the same with either
            // formatter.
            TimeUnits_Value = dataTimeUnits;
            OnPropertyChanged("TimeUnits_Value");

            return dataValue.ToString(timeFormat);
        }

        /// <summary>
        /// Uses the same count-to-time arithmetic as Get_Formatted_TimeUnits but returns the raw
        /// double, for callers that keep calculating. It does not touch TimeUnits_Value.
        /// </summary>
        private double Get_TimeUnitValue(double dataValue)
        {
            double value;

            if (Double.TryParse(dataValue.ToString(CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                double memoryAddresses = value;
                double samplingFrequency = CurrentSamplingFrequency;

                // When the sampling frequency is not positive the result is NaN. The ΔX checks in
                // the getters above treat a NaN the same as zero.
                if (samplingFrequency > 0)
                {
                    double dataTimeUnit = ((double)memoryAddresses / samplingFrequency) * 1000000 * ClkDiv;

                    switch (TimeScale)
                    {
                        case TimeScale.us:
                            dataTimeUnit = ((double)memoryAddresses / samplingFrequency) * 1000000 * ClkDiv;
                            break;

                        case TimeScale.ms:
                            dataTimeUnit = ((double)memoryAddresses / samplingFrequency) * 1000 * ClkDiv;
                            break;

                        case TimeScale.s:
                            dataTimeUnit = ((double)memoryAddresses / samplingFrequency) * 1 * ClkDiv;
                            break;
                    }

                    return dataTimeUnit;
                }
            }
            return Double.NaN;
        }
        #endregion

        #endregion

        #region <<--- **** Events **** --->>

        #region <<--- **** Related to Cursors **** --->>

        #region <<--- **** NAVIGATION COMMANDS (CTRL+Arrows) **** --->>

        #region Cursor 1

        /// <summary>
        /// Command handler for moving cursor 1 left. It does nothing unless cursor 1 is checked, so
        /// the shortcut cannot move a hidden cursor.
        /// </summary>
        private void Execute_NavigationCommand_Cur1_Left(object obj)
        {
            if (Checked_Cur1)
            {
                // Holding Shift is passed on as modifierKeyPressed. The channel's Cur1_Left then
                // decides how to move for that flag.
                if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
                {
                    Execute_Cur1_Left(true);
                }
                else
                {
                    Execute_Cur1_Left(false);
                }
            }
        }

        /// <summary>
        /// Mirror of the left command for cursor 1: it is gated on Checked_Cur1, and Shift is
        /// passed as the modifier flag.
        /// </summary>
        private void Execute_NavigationCommand_Cur1_Right(object obj)
        {
            if (Checked_Cur1)
            {
                if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
                {
                    Execute_Cur1_Right(true);
                }
                else
                {
                    Execute_Cur1_Right(false);
                }
            }
        }
        #endregion

        #region Cursor 2

        /// <summary>
        /// Moves cursor 2 left. It is gated on Checked_Cur2, not on SelectedCursor, so it works
        /// whichever cursor is currently selected.
        /// </summary>
        private void Execute_NavigationCommand_Cur2_Left(object obj)
        {
            if (Checked_Cur2)
            {
                if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
                {
                    Execute_Cur2_Left(true);
                }
                else
                {
                    Execute_Cur2_Left(false);
                }
            }
        }

        /// <summary>
        /// Mirror of the cursor 2 left command, moving right.
        /// </summary>
        private void Execute_NavigationCommand_Cur2_Right(object obj)
        {
            if (Checked_Cur2)
            {
                if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
                {
                    Execute_Cur2_Right(true);
                }
                else
                {
                    Execute_Cur2_Right(false);
                }
            }
        }
        #endregion

        #endregion

        #region Keyboard Events

        /// <summary>
        /// Window-level preview handler. Arrow keys only reach the cursor logic while the scope has
        /// focus and at least one cursor is checked, so arrows elsewhere in the window are left
        /// alone.
        /// </summary>
        private void MainWindow_PreviewKeyDown(object sender, KeyEventArgs e)
        {

            if (ScopeHasTheFocus && IsAnyCursorChecked)
            {
                Execute_CursorsSelector(e);
            }

        }

        /// <summary>
        /// Plain arrow handling, active only in SINGLE or TRIGGERED mode. Up and Down change which
        /// cursor is selected. Left and Right move the selected cursor, and holding Shift sets the
        /// modifier flag.
        /// </summary>
        private void Execute_CursorsSelector(KeyEventArgs e)
        {
            if (Mode == Scope_Mode.SINGLE || Mode == Scope_Mode.TRIGGERED)
            {
                // With no cursor selected every key is ignored, even if a cursor is checked.
                if (SelectedCursor != Scope_Cursor.None)
                {

                    switch (e.Key)
                    {
                        case Key.Up:
                            // Cursor 2 sits below cursor 1 in this key scheme: Up only acts from
                            // cursor 2 and Down only acts from cursor 1. Pressing Up on cursor 1
                            // does nothing.
                            if (SelectedCursor == Scope_Cursor.Cursor2) // Up from #2
                                SetSelectedCursor(Key.Up);
                            break;

                        case Key.Down:
                            if (SelectedCursor == Scope_Cursor.Cursor1) // Down from #1
                                SetSelectedCursor(Key.Down);
                            break;

                        case Key.Left:
                            if (SelectedCursor == Scope_Cursor.Cursor1) // Left from #1
                            {
                                if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
                                    Execute_Cur1_Left(true);
                                else
                                    Execute_Cur1_Left(false);
                            }
                            else if (SelectedCursor == Scope_Cursor.Cursor2) // Left from #2
                            {
                                if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
                                    Execute_Cur2_Left(true);
                                else
                                    Execute_Cur2_Left(false);
                            }
                            break;

                        case Key.Right:
                            if (SelectedCursor == Scope_Cursor.Cursor1) // Right from #1
                            {
                                if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
                                    Execute_Cur1_Right(true);
                                else
                                    Execute_Cur1_Right(false);
                            }
                            else if (SelectedCursor == Scope_Cursor.Cursor2) // Right from #2
                            {
                                if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
                                    Execute_Cur2_Right(true);
                                else
                                    Execute_Cur2_Right(false);
                            }
                            break;
                    }
                }
            }
        }
        #endregion

        #endregion

        #region <<--- **** Related to Cursors **** --->>

        #region <<--- **** Cursors **** --->>

        /// <summary>
        /// Moves the selection to the other cursor only when that cursor is checked. For example,
        /// Up on cursor 2 while cursor 1 is unchecked keeps cursor 2 selected.
        /// </summary>
        private void SetSelectedCursor(Key currentKey)
        {
            switch (currentKey)
            {
                case Key.Up:
                    if (SelectedCursor == Scope_Cursor.Cursor2 && Checked_Cur1)
                    {
                        SelectedCursor = Scope_Cursor.Cursor1;
                    }
                    break;
                case Key.Down:
                    if (SelectedCursor == Scope_Cursor.Cursor1 && Checked_Cur2)
                    {
                        SelectedCursor = Scope_Cursor.Cursor2;
                    }
                    break;
            }

            // Runs even when the selection did not change, so the markers always match
            // SelectedCursor afterwards.
            Check_CursorsMarkerVisibility();
        }

        /// <summary>
        /// Updates the vertical line location towards the left
        /// </summary>
        private void Execute_Cur1_Left(bool modifierKeyPressed)
        {
            if (SelectedChannel_Cursor != null)
            {
                // The lock state is forwarded so the channel can apply it. Both cursors are then
                // redrawn, because either of them may have moved.
                SelectedChannel_Cursor.Cur1_Left(modifierKeyPressed, LockedTo_Cursor);

                SetCursorPosition();
            }
        }

        /// <summary>
        /// Updates the vertical line location towards the right
        /// </summary>
        private void Execute_Cur1_Right(bool modifierKeyPressed)
        {
            if (SelectedChannel_Cursor != null)
            {
                // The channel updates its stored cursor 1 coordinates. SetCursorPosition then
                // reads them back to place the annotations and the panel.
                SelectedChannel_Cursor.Cur1_Right(modifierKeyPressed, LockedTo_Cursor);

                SetCursorPosition();
            }
        }

        /// <summary>
        /// Updates the currently selected for the Second Cursor towards the left
        /// </summary>
        private void Execute_Cur2_Left(bool modifierKeyPressed)
        {
            if (SelectedChannel_Cursor != null)
            {
                // Same flow as for cursor 1: the channel moves cursor 2 under the current lock,
                // then both cursors and the panel are repositioned.
                SelectedChannel_Cursor.Cur2_Left(modifierKeyPressed, LockedTo_Cursor);

                SetCursorPosition();
            }
        }

        /// <summary>
        /// Updates the currently selected for the Second Cursor towards the right
        /// </summary>
        private void Execute_Cur2_Right(bool modifierKeyPressed)
        {
            if (SelectedChannel_Cursor != null)
            {
                // Mirror of Execute_Cur2_Left for the right direction.
                SelectedChannel_Cursor.Cur2_Right(modifierKeyPressed, LockedTo_Cursor);

                SetCursorPosition();
            }
        }

        /// <summary>
        /// Full refresh after a cursor checkbox or channel change. It does nothing without a
        /// selected channel. The order of steps matters, because the colour, trigger, panel and
        /// grid steps all read IsAnyCursorChecked and SelectedCursor as set here.
        /// </summary>
        private void Check_CursorsVisibility()
        {
            if (SelectedChannel_Cursor != null)
            {
                // Positions are corrected before the cursors are shown, so ShowCursor receives
                // coordinates inside the visible range.
                CheckCursorsPosition();

                // First the cursors
                if (Checked_Cur1)
                {
                    // When both cursors are checked, the later assignment wins and Cursor2 ends up
                    // selected.
                    SelectedCursor = Scope_Cursor.Cursor1;
                    ShowCursor_Cur1(SelectedChannel_Cursor.Last_Cur1_X_Coordinate, SelectedChannel_Cursor.Last_Cur1_Y_Coordinate);
                }
                else
                {
                    HideCursor_Cur1();
                }

                if (Checked_Cur2)
                {
                    SelectedCursor = Scope_Cursor.Cursor2;
                    ShowCursor_Cur2(SelectedChannel_Cursor.Last_Cur2_X_Coordinate, SelectedChannel_Cursor.Last_Cur2_Y_Coordinate);
                }
                else
                {
                    HideCursor_Cur2();
                }

                // Only clears the selection when no cursor is checked, so the markers below hide.
                if (!IsAnyCursorChecked)
                {
                    SelectedCursor = Scope_Cursor.None;
                }

                // The Cursors Panel changes its color depending on whether any Cursor is active.
                SetCursorsAnnotationsColor();

                // After the cursors it is possible to determine if the Trigger Segments...
                Check_TriggerLinesVisibility();

                // ... and the Measurements Panel should or should not be displayed.
                Check_MeasurementsPanelVisibility();

                // Lastly, both Major and Minor Chart Grid color lines change depending
                // on whether any of the channels has an active cursor.
                SetGridColorStyle(IsAnyCursorChecked);

                // Runs last so the markers reflect the SelectedCursor value settled above.
                Check_CursorsMarkerVisibility();
                
            }

        }

        #region Checking cursors related to the scope's screen

        /// <summary>
        /// Ensures that the cursors will never be placed outside the visible portion of the chart.
        /// This check is necessary because by default, when switching trough different data captures
        /// there are situations when the cursor can be placed on a vertical row of pixels
        /// that does not correspond to any available data.
        /// </summary>
        private void CheckCursorsPosition()
        {
            // The nested checks make the method a no-op until the chart, its X axis and its
            // visible range exist.
            if (SelectedChannel_Cursor != null)
            {
                if (ChartMainObject != null)
                {
                    if (ChartMainObject.XAxis != null)
                    {
                        if (ChartMainObject.XAxis.VisibleRange != null)
                        {
                            double cur1 = SelectedChannel_Cursor.Last_Cur1_X_Coordinate;
                            double cur2 = SelectedChannel_Cursor.Last_Cur2_X_Coordinate;

                            IRange visibleRange = ChartMainObject.XAxis.VisibleRange;

                            // If either cursor falls outside the visible range, both are reset to
                            // the rounded-up ends of the range. For example, a range of 10.2 to
                            // 400 puts the cursors at 11 and 400.
                            if (!visibleRange.IsValueWithinRange(cur1) || !visibleRange.IsValueWithinRange(cur2))
                            {
                                SelectedChannel_Cursor.SetCursorPosition((int)Math.Ceiling((double)visibleRange.Min), (int)Math.Ceiling((double)visibleRange.Max));
                            }
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// At most one marker is visible at a time, chosen by SelectedCursor. Both notifications
        /// are raised so the bindings refresh together.
        /// </summary>
        private void Check_CursorsMarkerVisibility()
        {
            switch (SelectedCursor)
            {
                case Scope_Cursor.None:
                    Marker_Cur1 = Visibility.Hidden;
                    Marker_Cur2 = Visibility.Hidden;
                    break;
                case Scope_Cursor.Cursor1:
                    Marker_Cur1 = Visibility.Visible;
                    Marker_Cur2 = Visibility.Hidden;
                    break;
                case Scope_Cursor.Cursor2:
                    Marker_Cur1 = Visibility.Hidden;
                    Marker_Cur2 = Visibility.Visible;
                    break;
            }

            OnPropertyChanged("Marker_Cur1");
            OnPropertyChanged("Marker_Cur2");
        }

        /// <summary>
        /// Change the color of the Vetical Lines and the Cursors Panel
        /// when any of the cursor is active.
        /// </summary>
        private void SetCursorsAnnotationsColor()
        {
            // Cursors Panel Color turns Yellow
            if (IsAnyCursorChecked)
            {
                // CursorsPanelColor also feeds the strokes below, so the lines and the panel
                // always share one colour.
                CursorsPanelColor = CURSORS_COLOR_VISIBLE;
            }
            else
            {
                CursorsPanelColor = CURSORS_COLOR_HIDDEN;
            }


            // Stroke is only applied when both line annotations exist. Before the chart is built,
            // only the panel colour changes.
            if (VerticalLine_Cur1 != null && VerticalLine_Cur2 != null)
            {
                VerticalLine_Cur1.Stroke = CursorsPanelColor;
                VerticalLine_Cur2.Stroke = CursorsPanelColor;
            }
            OnPropertyChanged("CursorsPanelColor");
        }

        /// <summary>
        /// Shows the Cursor 1 Marker and the Annotations with its 
        /// coordinates and details.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        private void ShowCursor_Cur1(double x, double y)
        {
            if (VerticalLine_Cur1 != null && Coordinates_Cur1 != null && SelectedChannel_Cursor != null)
            {
                // Binding the annotations to the channel's Y axis id makes SciChart read the Y
                // coordinate in that channel's scale, so the cursor follows the trace it belongs
                // to.
                VerticalLine_Cur1.YAxisId = SelectedChannel_Cursor.VisualScale.Id;
                Coordinates_Cur1.YAxisId = SelectedChannel_Cursor.VisualScale.Id;

                VerticalLine_Cur1.Show();

                Coordinates_Cur1.Show();

                // This last call is needed when navigating from one trace to another
                // while keeping the Cursors locked.
                SetCursorPosition(Scope_Cursor.Cursor1, x, y);
            }
        }

        /// <summary>
        /// Hides any visible component of the Cursor 1, including its Marker
        /// </summary>
        private void HideCursor_Cur1()
        {
            // The coordinates label is hidden before the vertical line. Nothing is done if either
            // annotation has not been created yet.
            if (VerticalLine_Cur1 != null && Coordinates_Cur1 != null)
            {
                Coordinates_Cur1.Hide();

                VerticalLine_Cur1.Hide();
            }

        }

        /// <summary>
        /// Shows the Cursor 2 Marker and the Annotations with its 
        /// coordinates and details.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        private void ShowCursor_Cur2(double x, double y)
        {
            // Same steps as ShowCursor_Cur1, applied to cursor 2's annotations.
            if (VerticalLine_Cur2 != null && Coordinates_Cur2 != null && SelectedChannel_Cursor != null)
            {
                VerticalLine_Cur2.YAxisId = SelectedChannel_Cursor.VisualScale.Id;
                Coordinates_Cur2.YAxisId = SelectedChannel_Cursor.VisualScale.Id;

                VerticalLine_Cur2.Show();

                Coordinates_Cur2.Show();

                // This last call is needed when navigating from one trace to another
                // while keeping the Cursors locked.
                SetCursorPosition(Scope_Cursor.Cursor2, x, y);
            }

        }

        /// <summary>
        /// Hides any visible component of the Cursor 2, including its Marker
        /// </summary>
        private void HideCursor_Cur2()
        {
            // Hides cursor 2's label and line only when both annotations exist.
            if (VerticalLine_Cur2 != null && Coordinates_Cur2 != null)
            {
                Coordinates_Cur2.Hide();

                VerticalLine_Cur2.Hide();
            }
        }

        /// <summary>
        /// Used for triggering purposes. When the Cursors are Checked it is not desired to have the
        /// triggering indicator (SegmentAnnotation Brush), since both of them use the same pair of
        /// Vertical Lines.
        /// </summary>
        private void Check_TriggerLinesVisibility()
        {
            // With cursors on, track-over-series is turned off and the trigger indicators are
            // switched, because both features use the same vertical lines.
            if (IsAnyCursorChecked)
            {
                IsTrackOverSeriesEnabled = false;
                SetTriggerIndicatorsVisibility(true, false);
            }
            else if (Mode == Scope_Mode.SINGLE || Mode == Scope_Mode.TRIGGERED)
            {
                // This branch runs only with no cursor checked and the scope in SINGLE or
                // TRIGGERED mode. In any other mode the previous state is kept.
                IsTrackOverSeriesEnabled = true;
                SetTriggerIndicatorsVisibility(false, true);
            }
        }

        /// <summary>
        /// By default the Measurements Panel is always placed on the upper left corner of the scope,
        /// so when the Cursors are activated and moved around the scope it is necessary to display the
        /// panel in a different location to avoid the Cursors being blocked.
        /// </summary>
        private void Check_MeasurementsPanelVisibility()
        {
            // CurrentChartAnnotations stands in as the test that the chart annotations,
            // MeasurementsPanel among them, are ready to use.
            if (IsAnyCursorChecked)
            {
                // If the MeasurementsPanel has not been initialized it is not possible
                // to show it.
                if (CurrentChartAnnotations != null)
                {
                    if (SelectedChannel_Cursor != null)
                    {
                        // The panel is bound to the selected channel's Y axis so its placement
                        // uses the same scale as the cursors.
                        MeasurementsPanel.YAxisId = SelectedChannel_Cursor.VisualScale.Id;
                    }
                    // The location is picked before Show, so the panel first appears in a spot
                    // that does not hide either cursor.
                    Check_MeasurementsPanelLocation();
                    MeasurementsPanel.Show();
                }
            }
            else
            {
                if (CurrentChartAnnotations != null)
                {
                    if (SelectedChannel_Cursor != null)
                    {
                        // The axis id is updated even while hiding, so the panel already uses the
                        // right axis the next time it is shown.
                        MeasurementsPanel.YAxisId = SelectedChannel_Cursor.VisualScale.Id;
                    }
                    MeasurementsPanel.Hide();
                }
            }
        }

        /// <summary>
        /// When any of the Cursors is Checked both Major and Minor vertical and horizontal
        /// Grid lines in the scope change.
        /// </summary>
        /// <param name="cursorsEnabled"></param>
        private void SetGridColorStyle(bool cursorsEnabled)
        {
            #region <<--- Scope Grid --->>

            // WPF FindResource throws if a key is missing, so these four style keys must exist in
            // the control's resources.
            if (ControlView != null)
            {
                if (cursorsEnabled)
                {
                    GridLinesStyle_Major = (Style)ControlView.FindResource("GridLinesStyle_Cursors_Major");
                    GridLinesStyle_Minor = (Style)ControlView.FindResource("GridLinesStyle_Cursors_Minor");

                    // The axis lines are dimmed to 0.3 while cursors are on and restored to 0.8
                    // when they are off.
                    HorizontalLine_Axis.Opacity = 0.3;
                    VerticalLine_Axis.Opacity = 0.3;
                }
                else
                {
                    GridLinesStyle_Major = (Style)ControlView.FindResource("GridLinesStyle_Default_Major");
                    GridLinesStyle_Minor = (Style)ControlView.FindResource("GridLinesStyle_Default_Minor");

                    HorizontalLine_Axis.Opacity = 0.8;
                    VerticalLine_Axis.Opacity = 0.8;
                }
            }
            #endregion

            #region <<--- Chart Grid --->>
            // Each channel gets the matching style on its own scale, so every channel's grid
            // switches along with the scope grid.
            if (Channels != null)
            {
                if (Channels.Any())
                {
                    foreach (ScopeChannel channel in Channels)
                    {
                        if (cursorsEnabled)
                        {
                            channel.SetCursorsGridLineStyle(channel.VisualScale);
                        }
                        else
                        {
                            channel.SetDefaultGridLineStyle(channel.VisualScale);
                        }
                    }
                }
            }
            #endregion
        }

        #region Related to Dragging the Cursors

        /// <summary>
        /// DragDelta and DragEnded share one routine, so the channel follows the line during the
        /// drag and settles on its final position.
        /// </summary>
        private void VerticalLine_Cur1_DragDelta(object sender, AnnotationDragDeltaEventArgs e)
        {
            Set_VerticalLine_Cur1_Position();
        }

        private void VerticalLine_Cur1_DragEnded(object sender, EventArgs e)
        {
            Set_VerticalLine_Cur1_Position();
        }

        /// <summary>
        /// Reads the dragged line's X1, floors it to a whole sample index, stores it in the channel
        /// under the current lock, then redraws. For example, an X1 of 123.8 becomes 123.
        /// </summary>
        private void Set_VerticalLine_Cur1_Position()
        {
            double xparsed;

            if (SelectedChannel_Cursor != null)
            {
                // X1 is converted to text and parsed back, and a value that does not parse leaves
                // the cursor unchanged.
                if (Double.TryParse(VerticalLine_Cur1.X1.ToString(), out xparsed))
                {
                    int x_Coordinate = (int)Math.Floor(xparsed);

                    SelectedChannel_Cursor.Set_Cur1X(LockedTo_Cursor, x_Coordinate);



                    // Redrawing from the channel's stored values snaps the line to the coordinates
                    // the channel accepted.
                    SetCursorPosition();
                }
            }
        }

        private void VerticalLine_Cur2_DragDelta(object sender, AnnotationDragDeltaEventArgs e)
        {
            Set_VerticalLine_Cur2_Position();
        }

        private void VerticalLine_Cur2_DragEnded(object sender, EventArgs e)
        {
            Set_VerticalLine_Cur2_Position();
        }

        /// <summary>
        /// Cursor 2 counterpart of Set_VerticalLine_Cur1_Position: the value is floored to an index
        /// and passed to Set_Cur2X with the lock state.
        /// </summary>
        private void Set_VerticalLine_Cur2_Position()
        {
            double xparsed;

            if (SelectedChannel_Cursor != null)
            {
                if (Double.TryParse(VerticalLine_Cur2.X1.ToString(), out xparsed))
                {
                    int x_Coordinate = (int)Math.Floor(xparsed);

                    SelectedChannel_Cursor.Set_Cur2X(LockedTo_Cursor, x_Coordinate);

                    SetCursorPosition();
                }
            }
        }
        #endregion

        /// <summary>
        /// Updates the location of the vertical lines and the annotations with the info of the cursors.
        /// </summary>
        private void SetCursorPosition()
        {
            // The cursors belong to a single Channel.
            if (SelectedChannel_Cursor != null)
            {
                // Both cursors are always redrawn, even when only one moved, because a locked
                // cursor may have moved with the other.
                SetCursorPosition(Scope_Cursor.Cursor1, SelectedChannel_Cursor.Last_Cur1_X_Coordinate, SelectedChannel_Cursor.Last_Cur1_Y_Coordinate);
                SetCursorPosition(Scope_Cursor.Cursor2, SelectedChannel_Cursor.Last_Cur2_X_Coordinate, SelectedChannel_Cursor.Last_Cur2_Y_Coordinate);

                Check_MeasurementsPanelLocation();

            }
        }

        /// <summary>
        /// Checks the last position of both Cursors to set the Measurements Panel in a location where
        /// none of the Cursors will be blocked from view.
        /// </summary>
        private void Check_MeasurementsPanelLocation()
        {
            // Reads SelectedChannel_Cursor directly, so it expects a selected channel. Each
            // cursor's position is mapped to a quadrant, and the panel goes to a quadrant neither
            // cursor uses.
            double cur1_X = SelectedChannel_Cursor.Last_Cur1_X_Coordinate;
            double cur2_X = SelectedChannel_Cursor.Last_Cur2_X_Coordinate;

            double cur1_Y = SelectedChannel_Cursor.Last_Cur1_Y_Coordinate;
            double cur2_Y = SelectedChannel_Cursor.Last_Cur2_Y_Coordinate;

            MeasurementsPanel_Location currentLocation_Cur1 = GetCurrentLocation(cur1_X, cur1_Y);
            MeasurementsPanel_Location currentLocation_Cur2 = GetCurrentLocation(cur2_X, cur2_Y);

            // The panel defaults to top-left whenever neither cursor is there. With both cursors
            // top-left, it goes top-right. With cursor 1 top-left and cursor 2 top-right, it goes
            // bottom-left. Quadrant values not listed leave the panel where it is.
            switch (currentLocation_Cur1)
            {
                // Cursor 1 is top-left: the panel moves top-right, except when cursor 2 is
                // top-right, where bottom-left is the free quadrant.
                case MeasurementsPanel_Location.Top_Left:
                    switch (currentLocation_Cur2)
                    {
                        case MeasurementsPanel_Location.Top_Left:
                            SetMeasurementsPanel_TopRight();
                            break;
                        case MeasurementsPanel_Location.Top_Right:
                            SetMeasurementsPanel_BottomLeft();
                            break;
                        case MeasurementsPanel_Location.Bottom_Left:
                            SetMeasurementsPanel_TopRight();
                            break;
                        case MeasurementsPanel_Location.Bottom_Right:
                            SetMeasurementsPanel_TopRight();
                            break;
                    }
                    break;
                // Cursor 1 is top-right: top-left is chosen unless cursor 2 is there, in which
                // case the panel drops to bottom-left.
                case MeasurementsPanel_Location.Top_Right:
                    switch (currentLocation_Cur2)
                    {
                        case MeasurementsPanel_Location.Top_Left:
                            SetMeasurementsPanel_BottomLeft();
                            break;
                        case MeasurementsPanel_Location.Top_Right:
                            SetMeasurementsPanel_TopLeft();
                            break;
                        case MeasurementsPanel_Location.Bottom_Left:
                            SetMeasurementsPanel_TopLeft();
                            break;
                        case MeasurementsPanel_Location.Bottom_Right:
                            SetMeasurementsPanel_TopLeft();
                            break;
                    }
                    break;


                // Cursor 1 is bottom-left: top-left is chosen unless cursor 2 is there, in which
                // case the panel goes top-right.
                case MeasurementsPanel_Location.Bottom_Left:
                    switch (currentLocation_Cur2)
                    {
                        case MeasurementsPanel_Location.Top_Left:
                            SetMeasurementsPanel_TopRight();
                            break;
                        case MeasurementsPanel_Location.Top_Right:
                            SetMeasurementsPanel_TopLeft();
                            break;
                        case MeasurementsPanel_Location.Bottom_Left:
                            SetMeasurementsPanel_TopLeft();
                            break;
                        case MeasurementsPanel_Location.Bottom_Right:
                            SetMeasurementsPanel_TopLeft();
                            break;
                    }
                    break;
                // Cursor 1 is bottom-right: top-left is chosen unless cursor 2 is there, in which
                // case the panel goes bottom-left.
                case MeasurementsPanel_Location.Bottom_Right:
                    switch (currentLocation_Cur2)
                    {
                        case MeasurementsPanel_Location.Top_Left:
                            SetMeasurementsPanel_BottomLeft();
                            break;
                        case MeasurementsPanel_Location.Top_Right:
                            SetMeasurementsPanel_TopLeft();
                            break;
                        case MeasurementsPanel_Location.Bottom_Left:
                            SetMeasurementsPanel_TopLeft();
                            break;
                        case MeasurementsPanel_Location.Bottom_Right:
                            SetMeasurementsPanel_TopLeft();
                            break;
                    }
                    break;
            }
        }
        #endregion
        #endregion
        #endregion
        #endregion
    }
}
