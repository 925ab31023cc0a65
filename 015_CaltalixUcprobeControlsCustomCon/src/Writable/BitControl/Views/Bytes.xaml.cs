/*
 * Edits a multi-byte integer as a row of ByteControls and holds the combined value in a CustomInt.
 * The controls are built once on Loaded. Byte 0 is the control from the XAML, and the higher bytes
 * are inserted to its left. Setters such as SetValueHex, SetValueDec and SetBit change curVal and
 * then push it to the byte controls through UpdateView. User edits flow back through
 * ByteControlValueChanged into curVal and out via OnValueChanged. curVal and byteControls exist
 * only after Loaded, so the value and protection methods need the control loaded first.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Caltalix.Ucprobe.Controls.CustomControls.Writable.BitControl.Model;
using Caltalix.Ucprobe.Infrastructure.Styles;

namespace Caltalix.Ucprobe.Controls.CustomControls.Writable.BitControl.Views
{
    /// <summary>
    /// Interaction logic for Bytes.xaml
    /// </summary>
    public partial class Bytes : ProbeUserControl
    { 
        /// <summary>
        /// Bytes covered by protection masks at least; GetDisabledBits returns 8 * 7 = 56
        /// flags, or 8 per byte when more bytes are shown.
        /// </summary>
        private const int MAX_NUM_BYTES = 7;

        public ByteControl[] byteControls; 
        private CustomInt curVal;
        private byte[] values;

        /// <summary>
        /// Reads flags in order byte 0 bit 0, byte 0 bit 1, and so on, so the array needs at least
        /// 8 * byteControls.Length entries.
        /// </summary>
        public void DisableBits(bool[] bits)
        {
            if (byteControls == null)
                return;

            int lng = 0;
            for (int i = 0; i < byteControls.Length; i++)
                for (int k = 0; k < byteControls[i].bits.Length; k++)
                    byteControls[i].bits[k].IsProtected = bits[lng++];
        }

        /// <summary>
        /// With two bytes, the result has 56 entries, of which only the first 16 are filled and the
        /// rest are false.
        /// </summary>
        public bool[] GetDisabledBits()
        {
            bool[] bits = new bool[Math.Max(8 * MAX_NUM_BYTES, 8 * byteControls.Length)];
            int idx = 0;

            for (int i = 0; i < byteControls.Length; i++)
                for (int k = 0; k < byteControls[i].bits.Length; k++)
                    bits[idx++] = byteControls[i].bits[k].IsProtected;

            return bits;
        }

        public static DependencyProperty isSignedProperty
          = DependencyProperty.Register("IsSigned", typeof(bool), typeof(Bytes), new FrameworkPropertyMetadata(false));

        public bool IsSigned
        {
            get { return (bool)GetValue(isSignedProperty); }
            set { SetValue(isSignedProperty, value); }
        }

        public static DependencyProperty numberOfBytesProperty
          = DependencyProperty.Register("NumberOfBytes", typeof(int), typeof(Bytes), new FrameworkPropertyMetadata(1));

        public int NumberOfBytes
        {
            get { return (int)GetValue(numberOfBytesProperty); }
            set { SetValue(numberOfBytesProperty, value); }
        }

        public Bytes()
        {
            InitializeComponent();
        }

        public event OnValueChangedEventHandler OnValueChanged;
       
        

        public void SetValueHex(string hexValue)
        {
            curVal.ValueHex = hexValue;        
            UpdateView();
        }

        public void SetValueDec(Int64 decValue)
        {
            curVal.ValueNumeric = decValue;
            UpdateView();
        }

        public CustomInt GetValue()
        { 
            return curVal ;
        }

        public bool GetBit(int index)
        {
            return curVal[index];
        }

        /// <summary>
        /// Returns false and skips the redraw when the bit already has the requested value.
        /// </summary>
        public bool SetBit(int index, bool value)
        {
            if (curVal[index] == value)
                return false;

            curVal[index] = value;
            UpdateView();
            return true;
        }

        /// <summary>
        /// Pads the hex text with zeros and walks it in pairs from the right, so the least
        /// significant pair goes to byteControls[0]. For example, "1A2" with two bytes sends 0xA2
        /// to byte 0 and 0x01 to byte 1. Setting ByteControl.Value raises no OnValueChanged, so
        /// this does not loop back into ByteControlValueChanged.
        /// </summary>
        private void UpdateView()
        {
            string strHex = "000000000000" + curVal.ValueHex;
            int cur = 0;

            for (int i = strHex.Length - 1; i >= 0; i -= 2)
            {
                string strByte = "" + strHex[i - 1] + strHex[i];
                byteControls[cur].Value = byte.Parse(strByte, System.Globalization.NumberStyles.HexNumber);
                cur++;

                if (cur >= byteControls.Length)
                    break;
            }

        }

        private void BytesControlLoaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire more than once, for example after the control is re-parented; this
            // guard keeps the controls from being built twice.
            if (byteControls != null)
                return;

            if (NumberOfBytes < 1)
                NumberOfBytes = 1;

            values = new byte[NumberOfBytes];
            byteControls = new ByteControl[NumberOfBytes];
            byteControls[0] = (ByteControl)root.Children[0];

            for (int i = 1; i < NumberOfBytes; ++i)
            {   
                // Setting IsShowLablesEnabled to i numbers this byte's labels 8i to 8i+7.
                // Inserting at index 0 places each higher byte to the left of the lower ones.
                byteControls[i] = new ByteControl();
                byteControls[i].IsShowLablesEnabled = i;
                root.Children.Insert(0, byteControls[i]);
            }

            for (int i = 0; i < byteControls.Length; ++i)
            {
                // Copies the index so each handler reports its own byte position.
                int copy = i;
                byteControls[i].OnValueChanged += (sndr, newValue) => ByteControlValueChanged(copy, newValue);
            }

            curVal = new CustomInt(NumberOfBytes, IsSigned);

        }

        private void ByteControlValueChanged(int index, byte newValue)
        {
            curVal.SetByte(index, newValue);
            if (OnValueChanged != null)
                OnValueChanged(this, curVal);
        }
    }
}
