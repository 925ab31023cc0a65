/*
 * A decimal editor for a fixed-width integer, built from up to ten digit boxes, a sign box and
 * three comma separators. On first load it sizes itself to the digit count of the maximum value
 * and removes the surplus boxes and commas. A click picks a digit box and starts an edit, and each
 * key fills one digit and moves toward box 0. Enter, or writing box 0, parses the digits, clamps
 * them to the range and raises OnValueChanged. Values set through the base class API are drawn by
 * UpdateViewFromValue. Box 0 holds the least significant digit, and the sign lives apart from the
 * digits in isValNegative and the sign box.
 */
using Caltalix.Ucprobe.Controls.CustomControls.Writable.BitControl.Model;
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
    /// Interaction logic for DecDisplay.xaml
    /// </summary>
    public partial class DecDisplay : Display
    {
        /// <summary>
        /// Hands the highlight border and the focus text box to the base class, whose highlight and
        /// focus helpers throw if these are left null.
        /// </summary>
        public DecDisplay()
        {
            InitializeComponent();
            brdHighlight = highlight;
            textboxFocus = txtFocus;
        }

        public event OnValueChangedEventHandler OnValueChanged;
        private Image[] commas;
        /// <summary>
        /// Set on the first Loaded event; Loaded can fire again when the control re-enters the
        /// tree, and repeating the setup would rebuild the box list and attach the mouse handlers a
        /// second time.
        /// </summary>
        private bool isLayoutDone;

        private void UserControlLoaded(object sender, RoutedEventArgs e)
        {
            if (isLayoutDone)
            {
                return;
            }
            isLayoutDone = true;

            // Box order matters: boxes[0] is the least significant digit and boxes[maxIndex - 1]
            // the most significant, as DoneEditingValue and UpdateViewFromValue read and write
            // them.
            boxes = new List<SingleValueDisplay>();
            boxes.Add(b0);
            boxes.Add(b1);
            boxes.Add(b2);
            boxes.Add(b3);
            boxes.Add(b4);
            boxes.Add(b5);
            boxes.Add(b6);
            boxes.Add(b7);
            boxes.Add(b8);
            boxes.Add(b9);

            curVal = new CustomInt(NumberOfBytes, IsSigned);

            // The number of digit positions is the printed length of the maximum: if MaxValue
            // prints as 65535, maxIndex is 5 and five of the ten boxes are removed below.
            maxIndex = curVal.MaxValue.ToString().Length;

            int numberOfBoxesToRemove = boxes.Count - maxIndex;

            var commaButtons = new Button[] { bt0, bt1, bt2 };
            commas = new Image[] { comma0, comma1, comma2 };

            // Surplus boxes come off the top end, so the boxes that remain stay indexed from the
            // lowest digit.
            for (int i = 0; i < numberOfBoxesToRemove; i++)
            {
                var toRemove = boxes.Last();
                boxes.Remove(toRemove);
                root.Children.Remove(toRemove);
            }

            // The sign box starts invisible because the value starts non-negative; for unsigned
            // widths it is taken out of the tree altogether.
            signBox.Opacity = 0;
            if (!IsSigned)
            {
                root.Children.Remove(signBox);
            }

            // One button and comma pair goes for each started group of three removed boxes: 1 to 3
            // removed gives 1, and 5 removed gives 2, so bt0, comma0, bt1 and comma1 leave the
            // tree. The commas array still holds every image, and RemoveLeadingZeros sets
            // opacities on all of them.
            int numberOfCommasToRemove = 0;
            if (numberOfBoxesToRemove == 0)
            {
                numberOfCommasToRemove = 0;
            }
            else if (numberOfBoxesToRemove < 4)
            {
                numberOfCommasToRemove = 1;
            }
            else if (numberOfBoxesToRemove < 7)
            {
                numberOfCommasToRemove = 2;
            }
            else
            {
                numberOfCommasToRemove = 3;
            }

            for (int i = 0; i < numberOfCommasToRemove; i++)
            {
                root.Children.Remove(commaButtons[i]);
                root.Children.Remove(commas[i]);
            }


            // Hooked only after the boxes list exists, since these handlers index into it.
            root.MouseLeave += RootMouseLeave;
            root.MouseMove += RootMouseMove;
            root.PreviewMouseUp += RootMouseUp;

            // All boxes start at '0', and RemoveLeadingZeros then hides every box but box 0, so
            // the control first shows a single 0 with no commas.
            foreach (var box in boxes)
            {
                box.Value = '0';
            }

            RemoveLeadingZeros();
        }

        /// <summary>
        /// Picks the clicked digit: the scan stops at the first box whose left edge lies left of
        /// the pointer, and lower indexes sit further right. A click past every box runs off the
        /// end and is clamped to the most significant box.
        /// </summary>
        private void RootMouseUp(object sender, MouseButtonEventArgs e)
        {
            int index = 0;
            foreach (var box in boxes)
            {
                var t = Mouse.GetPosition(box);
                if((t.X) > 0)
                {
                    break;
                }
                index++;
            }

            if(index >= maxIndex)
            {
                index = maxIndex - 1;
            }

            // During an edit only the previously active box is deactivated; at the start of an
            // edit all digits and commas are made visible, so hidden leading zeros can be edited
            // too.
            if(hasFocus)
            {
                boxes[this.index].Deactivate();
            }
            else
            {
                foreach (var box in boxes)
                {
                    box.Opacity = 1.0;
                }

                for (int i = 0; i < commas.Length; i++)
                {
                    commas[i].Opacity = 1.0;
                }
            }

            hasFocus = true;
            this.index = index;
            HighlightControl();
            boxes[index].Activate();
        }

        /// <summary>
        /// Runs only while an edit is in progress. A digit key writes into the current box and
        /// moves one box toward box 0; writing box 0 ends the edit.
        /// </summary>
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
                case Key.D0: case Key.D1: case Key.D2: case Key.D3: case Key.D4:
                case Key.D5: case Key.D6: case Key.D7: case Key.D8: case Key.D9:
                    {
                        var key = e.Key;
                        // The key name, such as D7 or NumPad7, contains exactly one digit, so the
                        // first digit match is the character to store.
                        newChar = System.Text.RegularExpressions.Regex.Match(key.ToString(), @"\d").Value;
                        break;
                    }

                // Negate
                case Key.Subtract: case Key.OemMinus:
                    // Minus flips the sign flag and the sign box at once; the new sign reaches the
                    // value only when DoneEditingValue runs.
                    if (IsSigned)
                    {
                        NegateValue();
                    }

                    return;

                // Move right
                case Key.Right:

                    MoveToNextIndex();
                    return;

                // Move left
                case Key.Left:
                    MoveToPrevIndex();
                    return;

                // Enter
                case Key.Enter:
                    DoneEditingValue();
                    return;


                // These keys fall through to default and are ignored, as are all keys not listed.
                case Key.Up: case Key.Down: case Key.Select: case Key.Print: case Key.Execute: case Key.Snapshot: 
                case Key.Insert: case Key.Delete: case Key.Help:

                default:
                    return;
            }

            boxes[this.index].Value = newChar.ToLower()[0];

            // After DoneEditingValue index is 0, so the MoveToNextIndex that follows does nothing.
            if(this.index == 0)
            {
                DoneEditingValue();
            }
            MoveToNextIndex();
        }

        /// <summary>
        /// Ends the edit and commits the digits: the boxes are read from most to least significant
        /// into a string, parsed, given the sign flag and clamped to the CustomInt range, then
        /// stored and reported.
        /// </summary>
        private void DoneEditingValue()
        {
            boxes[this.index].Deactivate();
            index = 0;
            hasFocus = false;
            DeHighlightControl();
            this.RemoveLeadingZeros();
            
            // Calculate new value
            char[] valueChars = new char[maxIndex];
            // With maxIndex 3 and boxes 0, 1 and 2 holding '5', '2' and '1', the string built is
            // "125".
            int arrayIndex = 0;
            for (int i = maxIndex - 1; i >= 0; i--)
            {
                valueChars[arrayIndex] = boxes[i].Value;
                arrayIndex++;
            }

            var value = long.Parse(new string(valueChars));
            if (isValNegative)
            {
                value *= -1;
            }

            // For a range of 0 to 255, typing 999 stores 255; the boxes still show 999, so the
            // view is redrawn from the stored value.
            var hasBeenOutOfRange = false;
            if (value < curVal.MinValue)
            {
                value = curVal.MinValue;
                hasBeenOutOfRange = true;
            }
            else if (value > curVal.MaxValue)
            {
                value = curVal.MaxValue;
                hasBeenOutOfRange = true;
            }

            curVal.ValueNumeric = value;

            if (hasBeenOutOfRange)
            {
                // force update! the value was out of bounds for the displays
                UpdateViewFromValue();
            }

            // Raised on every completed edit, even when the value is unchanged.
            if(OnValueChanged != null)
            {
                OnValueChanged(this, this.curVal);
            }
        }

        /// <summary>
        /// Hides zero digits from the top down, stopping at the first non-zero one and never hiding
        /// box 0, then shows only the commas the visible digit count needs. It only lowers opacity,
        /// so callers that need hidden boxes back set them to 1 first, as UpdateViewFromValue and
        /// RootMouseUp do.
        /// </summary>
        protected override void RemoveLeadingZeros()
        {
            for (int i = maxIndex - 1; i > 0; i--)
            {
                if (boxes[i].Value != '0')
                {
                    break;
                }

                boxes[i].Opacity = 0.0;
            }

            // Remove commas
            int firstUsedIndex = maxIndex;
            for (int i = 0; i < maxIndex; i++)
            {
                if (boxes[i].Opacity == 0)
                {
                    firstUsedIndex = i;
                    break;
                }
            }

            // firstUsedIndex now points at the highest visible box, or at maxIndex - 1 when none
            // was hidden. For 12345, box 5 is the first hidden box, giving 4, so commas[2] shows
            // and commas[0] and commas[1] are hidden. commas[2] therefore follows the third digit,
            // commas[1] the sixth and commas[0] the ninth.
            firstUsedIndex--;
            if (firstUsedIndex <= 2)
            {
                // hide all commas
                for (int i = 0; i < commas.Length; i++)
                {
                    commas[i].Opacity = 0;
                }
            }
            else if (firstUsedIndex <= 5)
            {
                // Hide first two commas
                int i = 0;
                for (i = 0; i <= 1; i++)
                {
                    commas[i].Opacity = 0;
                }

                for (; i < commas.Length; i++)
                {
                    commas[i].Opacity = 1;
                }
            }
            else if (firstUsedIndex <= 8)
            {
                // Hide first comma
                int i = 0;
                for (i = 0; i <= 0; i++)
                {
                    commas[i].Opacity = 0;
                }

                for (; i < commas.Length; i++)
                {
                    commas[i].Opacity = 1;
                }
            }
            else
            {
                for (int i = 0; i < commas.Length; i++)
                {
                    commas[i].Opacity = 1;
                }
            }
        }

        /// <summary>
        /// Writes the stored magnitude into the boxes: the digits are padded with twelve zeros and
        /// popped from the end, so box 0 gets the last digit. For -42 with maxIndex 3, boxes 0, 1
        /// and 2 get '2', '4' and '0', box 2 is hidden, and the sign box is then brought in line.
        /// </summary>
        protected override void UpdateViewFromValue()
        {
            // Update boxes
            Stack<char> curValueStack = new Stack<char>(("000000000000" + this.curVal.ValueNumeric.ToString().Replace("-", "")).ToCharArray());
            for (int i = 0; i < maxIndex; i++)
            {
                var t = curValueStack.Pop();
                boxes[i].Value = t;
                boxes[i].Opacity = 1.0;
            }
            RemoveLeadingZeros();

            // The digits carry no sign, so for signed widths the sign flag and sign box are synced
            // to the sign of the stored value.
            if (IsSigned)
            {
                if (isValNegative && curVal.ValueNumeric >= 0)
                {
                    this.MakeValuePositive();
                }
                else if (!isValNegative && curVal.ValueNumeric < 0)
                {
                    this.MakeValueNegative();
                }
            }   
        }

        /// <summary>
        /// Sign entered or shown in the sign box; DoneEditingValue applies it to the parsed digit
        /// magnitude.
        /// </summary>
        bool isValNegative = false;

        /// <summary>
        /// Sets the flag to the opposite state first so that NegateValue flips it to false and
        /// hides the sign box; MakeValueNegative does the same toward true and shows it.
        /// </summary>
        void MakeValuePositive()
        {
            this.isValNegative = true;
            this.NegateValue();
        }

        void MakeValueNegative()
        {
            this.isValNegative = false;
            this.NegateValue();
        }

        void NegateValue()
        {
            isValNegative = !isValNegative;
            if (isValNegative)
            {
                signBox.Opacity = 1;
            }
            else
            {
                signBox.Opacity = 0;
            }
        }
    }
}
