/*
 * Shows one byte as eight BitCheckBox children and keeps its numeric value in a BitArray, where
 * index 0 is the least significant bit. Clicking a bit routes through BitValueChanged, which
 * rebuilds the byte and raises OnValueChanged. Setting Value from code compares each bit with the
 * stored one. For each bit that differs it updates the store and the checkbox, with both levels of
 * events silenced so nothing echoes back. A right-click toggles a bit's protection, and hovering
 * raises it above its neighbours.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Caltalix.Ucprobe.Infrastructure.Styles;

namespace Caltalix.Ucprobe.Controls.CustomControls.Writable.BitControl.Views
{
    /// <summary>
    /// Interaction logic for ByteControl.xaml
    /// </summary>
    public partial class ByteControl : ProbeUserControl
    {
        /// <summary>
        /// Index i holds the checkbox for bit i, filled in the constructor from bit0 to bit7.
        /// </summary>
        public BitCheckBox[] bits;

        byte _value;

        /// <summary>
        /// _value is not assigned here directly; it is rebuilt bit by bit inside BitValueChanged.
        /// For example, going from 0x00 to 0x05 updates bits 0 and 2 only.
        /// </summary>
        public byte Value
        {
          get { return _value; }
          set 
          {
            if (value != _value)
            {
              preventRaisingEvents = true;
              BitArray bitArrayNew = new BitArray(new byte[1] { value });
              for (int bitIndex = 0; bitIndex < bitArray.Length; ++bitIndex)
              {
                bool value2set = bitArrayNew[bitIndex];
                if (bitArray[bitIndex] != value2set)
                {
                  // Silences the checkbox so its change callback does not call BitValueChanged a
                  // second time for the same bit.
                  bits[bitIndex].PreventRaisingEvents = true;
                  BitValueChanged(bitIndex, value2set);
                  bits[bitIndex].IsOn = value2set;
                  bits[bitIndex].PreventRaisingEvents = false;
                }
              }

              preventRaisingEvents = false;
            }
          } 
        }
        
        public static DependencyProperty isShowLablesEnabledProperty
          = DependencyProperty.Register("IsShowLablesEnabled", typeof(int), 
             typeof(ByteControl), new FrameworkPropertyMetadata(-1, new PropertyChangedCallback(IsShowLablesEnabledCallBack)));

        public int IsShowLablesEnabled
        {
            get { return (int)GetValue(isShowLablesEnabledProperty); }
            set { SetValue(isShowLablesEnabledProperty, value); }
        }

        /// <summary>
        /// Callback qui est réponsable pour l'enabling/disabling de la propriété de liaison ShowLables of the checkBoxes 
        /// </summary>
        private static void IsShowLablesEnabledCallBack(DependencyObject dep, DependencyPropertyChangedEventArgs e)
        {            
            ByteControl ctrl = (ByteControl)dep; 
            int index = int.Parse(e.NewValue.ToString()); 
            if (index >= 0) // seulement si ça vient de l'extérieur
            { 
                int i = index * 8;
                ctrl.bit0.txtLabel.Text = (i ).ToString();
                ctrl.bit1.txtLabel.Text = (i + 1).ToString();
                ctrl.bit2.txtLabel.Text = (i + 2).ToString();
                ctrl.bit3.txtLabel.Text = (i + 3).ToString();
                ctrl.bit4.txtLabel.Text = (i + 4).ToString();
                ctrl.bit5.txtLabel.Text = (i + 5).ToString();
                ctrl.bit6.txtLabel.Text = (i + 6).ToString();
                ctrl.bit7.txtLabel.Text = (i + 7).ToString();
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ByteControl"/> class.
        /// </summary>
        public ByteControl()
        {
            InitializeComponent();

            bits = new BitCheckBox[] { bit0, bit1, bit2, bit3, bit4, bit5, bit6, bit7 };

            for (int i = 0; i < 8; ++i)
            {
                // Copies the loop variable so each lambda captures its own bit index rather than
                // the final value of i.
                int copy = i;
                bits[i].OnValueChanged += (sender, newValue) => BitValueChanged(copy, newValue);
            }
        }


        BitArray bitArray = new BitArray(new byte[1]{0x00});
          

        bool preventRaisingEvents;
        
        public delegate void OnValueChangedEventHandler(object sender, byte newValue);
        public event OnValueChangedEventHandler OnValueChanged;

        private void BitMouseEnter(object sender, MouseEventArgs e)
        {
            // Raises the hovered bit above its siblings so an enlarged hover look is not covered;
            // BitMouseLeave puts it back to 0.
            Canvas.SetZIndex((UIElement)sender, 100);
        }

        private void BitMouseLeave(object sender, MouseEventArgs e)
        {
            Canvas.SetZIndex((UIElement)sender, 0);
        }

        private void BitMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            BitCheckBox bit = (BitCheckBox)sender;
            if (!bit.IsProtected)
                bit.IsProtected = true;
            else
                bit.IsProtected = false;
        }

        /// <summary>
        /// Shared by user clicks and the Value setter; only the former raise OnValueChanged,
        /// because the setter sets preventRaisingEvents.
        /// </summary>
        private void BitValueChanged(int index, bool newValue)
        {
            bitArray[index] = newValue;

            byte[] bytes = new byte[1];
            bitArray.CopyTo(bytes, 0);
            _value = bytes[0];

            if (preventRaisingEvents)
                return;

            if (OnValueChanged != null)
                OnValueChanged(this, this.Value);
        }
    }
}
