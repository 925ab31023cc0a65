/*
 * Base class shared by the decimal and hex digit editors. It holds the edited CustomInt, the digit
 * boxes, the index of the box being edited and the editing flag, all of which the subclasses set
 * and read. Subclasses fill boxes, maxIndex and curVal on load, supply the highlight border and
 * focus text box in their constructors, and override UpdateViewFromValue and RemoveLeadingZeros.
 * The public API changes curVal and redraws through UpdateViewFromValue, but the setters are
 * ignored during an edit so typed digits are not overwritten.
 */
using Caltalix.Ucprobe.Controls.CustomControls.Writable.BitControl.Model;
using Caltalix.Ucprobe.Infrastructure.Styles;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Caltalix.Ucprobe.Controls.CustomControls.Writable.BitControl.Views
{
    public class Display : ProbeUserControl
    {
        /// <summary>
        /// Created in the subclass Loaded handlers; the API methods use it directly.
        /// </summary>
        protected CustomInt curVal;
        
        /// <summary>
        /// Box currently being edited; 0 is the least significant digit.
        /// </summary>
        protected int index = 0;
        /// <summary>
        /// Number of digit boxes in use; valid indexes run from 0 to maxIndex - 1.
        /// </summary>
        protected int maxIndex;
        protected List<SingleValueDisplay> boxes = null;
        /// <summary>
        /// True from the click that starts an edit until DoneEditingValue; it blocks hover
        /// highlighting and value updates from outside.
        /// </summary>
        protected bool hasFocus = false;

        protected Border brdHighlight;
        protected TextBox textboxFocus;

        /// <summary>
        /// Defaults are 4 bytes and unsigned; the subclasses read these to lay out their boxes on
        /// first load.
        /// </summary>
        public static DependencyProperty numberOfBytesProperty = DependencyProperty.Register("NumberOfBytes",
                typeof(int), typeof(Display), new FrameworkPropertyMetadata(4));
        public static DependencyProperty isSignedProperty = DependencyProperty.Register("IsSigned",
                typeof(bool), typeof(Display), new FrameworkPropertyMetadata(false));

        public bool IsSigned
        {
            get { return (bool)GetValue(isSignedProperty); }
            set { SetValue(isSignedProperty, value); }
        }

        public int NumberOfBytes
        {
            get { return (int)GetValue(numberOfBytesProperty); }
            set { SetValue(numberOfBytesProperty, value); }
        }

        protected virtual void UpdateViewFromValue()
        {
            throw new NotImplementedException("Please override this method");
        }

        protected virtual void RemoveLeadingZeros()
        {
            throw new NotImplementedException("Please override this method");
        }

        /// <summary>
        /// Moves one box toward box 0 (the Right key in the subclasses) and stops there;
        /// MoveToPrevIndex moves toward the most significant box and stops at maxIndex - 1.
        /// </summary>
        protected void MoveToNextIndex()
        {
            if (index == 0)
            {
                return;
            }

            boxes[this.index].Deactivate();
            this.index--;
            boxes[this.index].Activate();
        }

        protected void MoveToPrevIndex()
        {
            if (index == maxIndex - 1)
            {
                return;
            }
            boxes[this.index].Deactivate();
            this.index++;
            boxes[this.index].Activate();
        }

        /// <summary>
        /// A 0.4 opacity border marks hover or editing; DeHighlightControl clears it.
        /// </summary>
        protected void HighlightControl()
        {
            if (brdHighlight == null)
            {
                throw new NotImplementedException("Please initialize this on the constructor of the view");
            }

            brdHighlight.Opacity = 0.4;

        }

        protected void DeHighlightControl()
        {
            if (brdHighlight == null)
            {
                throw new NotImplementedException("Please initialize this on the constructor of the view");
            }

            brdHighlight.Opacity = 0.0;
        }

        /// <summary>
        /// Moves keyboard focus to the focus text box the subclass supplied.
        /// </summary>
        protected void OnMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (textboxFocus == null)
            {
                throw new NotImplementedException("Please initialize this on the constructor of the view");
            }

            textboxFocus.Focus();
        }

        /// <summary>
        /// Hover highlighting applies only outside an edit, so the highlight stays on during an
        /// edit even when the pointer leaves.
        /// </summary>
        protected void RootMouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (hasFocus)
            {
                return;
            }
            DeHighlightControl();
        }

        protected void RootMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (hasFocus)
            {
                return;
            }
            HighlightControl();
        }

        // API

        public void SetValueDec(long decValue)
        {
            if (hasFocus)
            {
                return;
            }
            curVal.ValueNumeric = decValue;
            UpdateViewFromValue();
        }

        public void SetValueHex(string hexValue)
        {
            if (hasFocus)
            {
                return;
            }

            curVal.ValueHex = hexValue;
            UpdateViewFromValue();
        }

        public CustomInt GetValue()
        {
            return curVal;
        }

        public bool GetBit(int index)
        {
            return curVal[index];
        }

        /// <summary>
        /// Returns true only when the bit changed and the view was redrawn; false during an edit or
        /// when the bit already has that value.
        /// </summary>
        public bool SetBit(int index, bool value)
        {
            if (hasFocus)
            {
                return false;
            }

            if (curVal[index] == value)
            {
                return false;
            }

            curVal[index] = value;

            UpdateViewFromValue();
            return true;
        }
    }
}
