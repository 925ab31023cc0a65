/*
 * A hexadecimal editor for a fixed-width integer, with two digit boxes per byte for up to four
 * bytes and a separator between byte pairs. On first load it removes the boxes and separators for
 * unused bytes. A click chooses a box, and digit and A-F keys fill boxes toward box 0. Enter, or
 * writing box 0, joins the boxes into a hex string, stores it as the value and raises
 * OnValueChanged. Values set through the base class API are drawn by UpdateViewFromValue, with box
 * 0 as the least significant hex digit.
 */
using Caltalix.Ucprobe.Controls.CustomControls.Writable.BitControl.Model;
using Caltalix.Ucprobe.Controls.CustomControls.Writable.BitControl.Views;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace Caltalix.Ucprobe.Controls.CustomControls.Writable.BitControl.Views
{
    /// <summary>
    /// Interaction logic for HexDisplay.xaml
    /// </summary>
    public partial class HexDisplay : Display
    {
        /// <summary>
        /// Hands the highlight border and focus text box to the base class, whose helpers throw if
        /// they are left null.
        /// </summary>
        public HexDisplay()
        {
            InitializeComponent();
            brdHighlight = highlight;
            textboxFocus = txtFocus;
        }

        public event OnValueChangedEventHandler OnValueChanged;

        private void UserControlLoaded(object sender, RoutedEventArgs e)
        {
            // Loaded fires again when the control is put back into the tree; the layout, the
            // value and the mouse handlers are set up only once.
            if (boxes != null)
                return;

            // Two hex digits per byte, so 2 bytes gives maxIndex 4.
            this.maxIndex = NumberOfBytes * 2;

            boxes = new List<SingleValueDisplay>();
            boxes.Add(b0);
            boxes.Add(b1);
            boxes.Add(b2);
            boxes.Add(b3);
            boxes.Add(b4);
            boxes.Add(b5);
            boxes.Add(b6);
            boxes.Add(b7);

            // Each byte missing below four removes two boxes from the top and one separator
            // button: with 2 bytes, b7, b6, b5, b4, bt0 and bt1 are removed.
            int numberOfChunks = 4 - NumberOfBytes;

            var commas = new Button[] { bt0, bt1, bt2 };

            for (int i = 0; i < numberOfChunks; i++)
            {
                for (int j = 0; j < 2; j++)
                {

                    var toRemove = boxes.Last();
                    root.Children.Remove(toRemove);
                    boxes.Remove(toRemove);
                }
                root.Children.Remove(commas[i]);
            }

            root.MouseLeave += RootMouseLeave;
            root.MouseMove += RootMouseMove;
            root.PreviewMouseUp += RootMouseUp;


            // default values
            curVal = new CustomInt(NumberOfBytes, IsSigned);
            // The first value shows as all zeros; leading zeros stay visible in hex.
            foreach (var eachBox in boxes)
            {
                eachBox.Value = '0';
            }
        }

        /// <summary>
        /// Chooses the clicked box the same way as the decimal editor, clamping to the last box,
        /// but there are no commas to restore.
        /// </summary>
        private void RootMouseUp(object sender, MouseButtonEventArgs e)
        {
            int index = 0;
            foreach (var box in boxes)
            {
                var t = Mouse.GetPosition(box);
                if ((t.X) > 0)
                {
                    break;
                }
                index++;
            }

            if (index >= boxes.Count)
            {
                index = boxes.Count - 1;
            }

            if (hasFocus)
            {
                boxes[this.index].Deactivate();
            }
            else
            {
                foreach (var box in boxes)
                {
                    box.Opacity = 1.0;
                }
            }

            hasFocus = true;
            this.index = index;
            HighlightControl();
            boxes[index].Activate();
        }

        private void TxtFocusPreviewKeyDown1(object sender, KeyEventArgs e)
        {
            if (!hasFocus)
            {
                return;
            }

            var newChar = "";

            switch (e.Key)
            {
                // Numbers
                case Key.NumPad0: case Key.NumPad1: case Key.NumPad2: case Key.NumPad3: case Key.NumPad4:
                case Key.NumPad5: case Key.NumPad6: case Key.NumPad7: case Key.NumPad8: case Key.NumPad9:
                    {
                        var key = e.Key;
                        // The key name, such as NumPad3 or D3, contains one digit, which becomes
                        // the stored character.
                        newChar = System.Text.RegularExpressions.Regex.Match(key.ToString(), @"\d").Value;
                        break;
                    }
                case Key.D0: case Key.D1: case Key.D2: case Key.D3: case Key.D4:
                case Key.D5: case Key.D6: case Key.D7: case Key.D8: case Key.D9:
                    {
                        var key = e.Key;
                        newChar = System.Text.RegularExpressions.Regex.Match(key.ToString(), @"\d").Value;
                        break;
                    }


                // A-F
                case Key.A: case Key.B: case Key.C: case Key.D: case Key.E:
                case Key.F:
                    {
                        var key = e.Key;
                        // Key names A to F match the case-insensitive pattern, and the letter is
                        // lower-cased before it is stored, so boxes hold '0' to '9' and 'a' to
                        // 'f'.
                        newChar = System.Text.RegularExpressions.Regex.Match(key.ToString(), @"(?i)[a-f]").Value;
                        break;
                    }

                // Hex entry has no sign, so minus is swallowed.
                case Key.Subtract:
                    return;

                // Move right
                case Key.Right:
                    this.MoveToNextIndex();
                    return;

                // Move left
                case Key.Left:
                    this.MoveToPrevIndex();
                    return;

                // Enter
                case Key.Enter:
                    this.DoneEditingValue();
                    return;

                case Key.Up: case Key.Down: case Key.Select: case Key.Print: case Key.Execute: case Key.Snapshot:
                case Key.Insert: case Key.Delete: case Key.Help:

                default:
                    return;
            }

            this.boxes[this.index].Value = newChar.ToLower()[0];

            // Box 0 is the last digit, and writing it commits the edit; index is then 0, so the
            // move below does nothing.
            if (this.index == 0)
            {
                DoneEditingValue();
            }
            this.MoveToNextIndex();
        }

        /// <summary>
        /// Ends the edit and commits it: boxes are read from the most significant down to box 0, so
        /// boxes 3 to 0 holding '1', 'a', 'f' and '0' give "1af0". That string is handed as it
        /// stands to CustomInt.ValueHex.
        /// </summary>
        private void DoneEditingValue()
        {
            boxes[this.index].Deactivate();
            index = 0;
            hasFocus = false;
            DeHighlightControl();
            RemoveLeadingZeros();

            // Calculate new value
            char[] valueChars = new char[maxIndex];
            int arrayIndex = 0;
            for (int i = maxIndex - 1; i >= 0; i--)
            {
                valueChars[arrayIndex] = boxes[i].Value;
                arrayIndex++;
            }

            curVal.ValueHex = new string(valueChars);

            // Raised on every completed edit, even when the value is unchanged.
            if (OnValueChanged != null)
            {
                OnValueChanged(this, this.curVal);
            }
        }

        /// <summary>
        /// Left empty, so hex digits always show in full, leading zeros included; the calls from
        /// UpdateViewFromValue and DoneEditingValue still land here.
        /// </summary>
        protected override void RemoveLeadingZeros()
        {
        }

        /// <summary>
        /// The hex string is padded with twelve zeros and popped from its end, so box 0 gets the
        /// last character. If ValueHex is "1f" and maxIndex is 4, boxes 0 to 3 get 'f', '1', '0'
        /// and '0'. Only the last maxIndex characters are shown.
        /// </summary>
        protected override void UpdateViewFromValue()
        {
            // Update boxes
            Stack<char> curValueStack = new Stack<char>(("000000000000" + this.curVal.ValueHex).ToCharArray());
            for (int i = 0; i < maxIndex; i++)
            {
                var t = curValueStack.Pop();
                boxes[i].Value = t;
                boxes[i].Opacity = 1;
            }
            RemoveLeadingZeros();
        }
    }
}
