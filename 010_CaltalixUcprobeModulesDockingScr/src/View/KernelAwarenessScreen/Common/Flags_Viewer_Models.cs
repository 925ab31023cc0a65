/*
 * Models one flag byte as a three-level tree for display: a byte holds two four-character nibble
 * groups, and each group holds four bit cells. Flag_Byte_Representation.Init formats its Value as
 * an eight-digit binary string split into nibbles and builds a Flag_4_Tuple_Element for each. The
 * Init of each group turns every character into a Flag_Bit_Representation. A bit cell is
 * highlighted when its character is '1', and its brush and font-weight properties follow from that
 * state. Each Init clears and refills its collection, so calling it again after changing Value
 * rebuilds the children.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.View.KernelAwarenessScreen.Common
{
    /// <summary>
    /// One byte of the flag value with the bit range it covers, filled in by the viewer control
    /// before Init is called.
    /// </summary>
    public sealed class Flag_Byte_Representation : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public int Index_High { get; set; }
        public int Index_Low { get; set; }
        public byte Value { get; set; }
        public ObservableCollection<Flag_4_Tuple_Element> Flag_4_Tuple_Element_List { get; set; }
        private bool ThrowOnInvalidPropertyName { get; set; }

        public Visibility Separator_Visibility
        {
            get
            {
                // The block whose lowest bit is 0 hides its separator; in the viewer's list that
                // is the last byte, so no divider follows it.
                return Index_Low == 0 ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        private void VerifyPropertyName(string propertyName)
        {
            // Throws only when ThrowOnInvalidPropertyName is true; calls are removed unless DEBUG
            // is defined.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;
                if (ThrowOnInvalidPropertyName)
                {
                    throw new Exception(msg);
                }
            }
        }

        /// <summary>
        /// Must run after Value is set, since it reads Value to build the nibble groups.
        /// </summary>
        internal void Init()
        {
            if (Flag_4_Tuple_Element_List == null)
            {
                Flag_4_Tuple_Element_List = new ObservableCollection<Flag_4_Tuple_Element>();
            }
            Flag_4_Tuple_Element_List.Clear();
            // E.g. Value 0x05 gives "0000 0101", which splits at the space into "0000" and "0101".
            var flag_4_Tuple_Element_String = PadNibble(Value);
            if (!string.IsNullOrEmpty(flag_4_Tuple_Element_String))
            {
                var splitFlag_4_Tuple_Element_String = flag_4_Tuple_Element_String.Split(' ');
                if (splitFlag_4_Tuple_Element_String.Any())
                {
                    // Index is 0 for the high nibble and 1 for the low nibble, following the
                    // string order.
                    for (int i = 0; i < splitFlag_4_Tuple_Element_String.Length; i++)
                    {
                        var f = new Flag_4_Tuple_Element
                                    {
                                        Index = i,
                                        Value = splitFlag_4_Tuple_Element_String[i]
                                    };
                        f.Init();
                        Flag_4_Tuple_Element_List.Add(f);
                    }
                }
                OnPropertyChanged("Flag_4_Tuple_Element_List");
            }
        }

        private string PadNibble(byte b)
        {
            // Convert.ToString(b, 2) drops leading zeros, e.g. 5 gives "101"; parsing that as the
            // decimal number 101 and formatting with "0000 0000" restores eight digits with a
            // space after the fourth. The largest byte, 255, becomes 11111111, which fits in
            // Int32.
            return Int32.Parse(Convert.ToString(b, 2)).ToString("0000 0000");
        }
    }

    /// <summary>
    /// One four-character nibble group, split into one bit cell per character.
    /// </summary>
    public sealed class Flag_4_Tuple_Element : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private bool ThrowOnInvalidPropertyName { get; set; }

        public int Index { get; set; }
        public string Value { get; set; }
        public ObservableCollection<Flag_Bit_Representation> Bits_Representation { get; set; }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        private void VerifyPropertyName(string propertyName)
        {
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;
                if (ThrowOnInvalidPropertyName)
                {
                    throw new Exception(msg);
                }
            }
        }

        internal void Init()
        {
            if (Bits_Representation == null)
            {
                Bits_Representation = new ObservableCollection<Flag_Bit_Representation>();
            }
            Bits_Representation.Clear();
            if (!string.IsNullOrEmpty(Value))
            {
                // Each character becomes one cell, and Index follows string order, so 0 is the
                // leftmost bit of the nibble.
                var charArray = Value.ToCharArray();
                if (charArray.Any())
                {
                    for (int i = 0; i < charArray.Length; i++)
                    {
                        var flag_Bit_Representation = new Flag_Bit_Representation
                                                          {
                                                              Index = i,
                                                              Value = charArray[i]
                                                          };
                        Bits_Representation.Add(flag_Bit_Representation);
                    }
                }
            }
            // Raised even when Value is empty, so bound views also see the cleared collection.
            OnPropertyChanged("Bits_Representation");
        }
    }

    /// <summary>
    /// A single displayed bit whose appearance depends on whether it is set.
    /// </summary>
    public sealed class Flag_Bit_Representation : INotifyPropertyChanged
    {
        private bool _isSelected;
        private char _value;

        public event PropertyChangedEventHandler PropertyChanged;

        public int Index { get; set; }

        public char Value
        {
            get { return _value; }
            set
            {
                _value = value;
                // Any character other than '1', including '0', leaves the bit unselected.
                IsSelected = _value == '1';
            }
        }
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                // Raises change notices for the three derived appearance properties; no notice is
                // raised for IsSelected or Value themselves.
                _isSelected = value;
                OnPropertyChanged("Background_Color");
                OnPropertyChanged("Foreground_Color");
                OnPropertyChanged("Font_Weight");
            }
        }
        public SolidColorBrush Background_Color
        {
            // A set bit shows black bold text on white; a clear bit shows gray normal text on
            // gainsboro.
            get { return IsSelected ? Brushes.White : Brushes.Gainsboro; }
        }
        public SolidColorBrush Foreground_Color
        {
            get { return IsSelected ? Brushes.Black : Brushes.Gray; }
        }
        public FontWeight Font_Weight
        {
            get { return IsSelected ? FontWeights.Bold : FontWeights.Normal; }
        }
        private bool ThrowOnInvalidPropertyName { get; set; }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        private void VerifyPropertyName(string propertyName)
        {
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;
                if (ThrowOnInvalidPropertyName)
                {
                    throw new Exception(msg);
                }
            }
        }
    }
}
