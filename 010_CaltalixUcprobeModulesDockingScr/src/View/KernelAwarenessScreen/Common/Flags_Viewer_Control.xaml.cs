/*
 * Shows a flag value, given as a list of bytes, in two forms for the XAML to bind to: a hex string
 * of up to four bytes and a per-byte, per-bit breakdown. Changing any of the dependency properties
 * Flags, FlagsType or FlagsSize goes through one static callback to the instance method
 * Set_Flags_Value. That method rebuilds both forms only once all three hold usable values. The
 * byte order is reversed before formatting. The results go out through PropertyChanged on plain
 * properties rather than through dependency properties.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Caltalix.Ucprobe.Infrastructure.Model;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.View.KernelAwarenessScreen.Common
{
    public partial class Flags_Viewer_Control : UserControl, INotifyPropertyChanged
    {
        public Flags_Viewer_Control()
        {
            InitializeComponent();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public IList<byte> Flags
        {
            get { return (byte[])GetValue(FlagsProperty); }
            set { SetValue(FlagsProperty, value); }
        }
        public string FlagsType
        {
            get { return (string)GetValue(FlagsTypeProperty); }
            set { SetValue(FlagsTypeProperty, value); }
        }
        public int FlagsSize
        {
            get { return (int)GetValue(FlagsSizeProperty); }
            set { SetValue(FlagsSizeProperty, value); }
        }
        private bool ThrowOnInvalidPropertyName { get; set; }
        /// <summary>
        /// Plain properties rather than dependency properties, so bindings learn of new values only
        /// through the PropertyChanged events raised after each rebuild.
        /// </summary>
        public string Flags_HEX_FormattedValue { get; set; }
        public ObservableCollection<Flag_Byte_Representation> Flag_Bytes_Representation { get; set; }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        /// <summary>
        /// Each of the three properties has its own change callback, but all lead to the same
        /// rebuild, so they can be set in any order; output appears once the last required one is
        /// set.
        /// </summary>
        public static readonly DependencyProperty FlagsSizeProperty =
            DependencyProperty.Register("FlagsSize", typeof(int), typeof(Flags_Viewer_Control), new PropertyMetadata(OnFlagsSize_Changed));

        public static readonly DependencyProperty FlagsTypeProperty =
            DependencyProperty.Register("FlagsType", typeof(string), typeof(Flags_Viewer_Control), new PropertyMetadata(OnFlagsType_Changed));

        public static readonly DependencyProperty FlagsProperty =
            DependencyProperty.Register("Flags", typeof(IList<byte>), typeof(Flags_Viewer_Control), new PropertyMetadata(OnFlags_Changed));

        private static void OnFlagsSize_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Set_Flags_Value(d, e);
        }

        private static void OnFlagsType_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Set_Flags_Value(d, e);
        }

        private static void OnFlags_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Set_Flags_Value(d, e);

        }

        /// <summary>
        /// Static bridge from the dependency-property callbacks to the instance whose property
        /// changed; other object types are ignored.
        /// </summary>
        private static void Set_Flags_Value(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is Flags_Viewer_Control)
            {
                (d as Flags_Viewer_Control).Set_Flags_Value();
            }
        }

        /// <summary>
        /// Does nothing until Flags is non-null, FlagsType is non-empty and FlagsSize is nonzero,
        /// so a partly configured control keeps its previous output.
        /// </summary>
        private void Set_Flags_Value()
        {
            if (Flags != null)
            {
                var type = FlagsType;
                var size = FlagsSize;
                var value = Flags.ToArray();
                if (!string.IsNullOrEmpty(type)
                    && size != 0
                    && value != null)
                {
                    // Reversing puts the last byte of Flags first; e.g. Flags {0x01, 0x80} is
                    // formatted as 0x80 and then 0x01.
                    value = value.Reverse().ToArray();
                    Set_HEX_Representation(type, size, value);
                    Set_Binary_Representation(type, size, value);
                }
            }
        }

        /// <summary>
        /// Only the first four bytes are formatted, and each is followed by a space. A size larger
        /// than the array is limited to the array length.
        /// </summary>
        private void Set_HEX_Representation(string type, int size, byte[] value)
        {
            size = Math.Min(size, value.Length);
            var sb = new StringBuilder();
            if (size >= 1)
            {
                sb.Append(Definitions.ConvertToHex(value[0]));
                sb.Append(" ");
            }
            if (size >= 2)
            {
                sb.Append(Definitions.ConvertToHex(value[1]));
                sb.Append(" ");
            }
            if (size >= 3)
            {
                sb.Append(Definitions.ConvertToHex(value[2]));
                sb.Append(" ");
            }
            if (size >= 4)
            {
                sb.Append(Definitions.ConvertToHex(value[3]));
                sb.Append(" ");
            }
            Flags_HEX_FormattedValue = sb.ToString();
            // Raised by hand because the property is a plain auto-property.
            OnPropertyChanged("Flags_HEX_FormattedValue");
        }

        private void Set_Binary_Representation(string type, int size, byte[] value)
        {
            // Created once and then cleared and refilled, so bindings keep the same collection
            // instance across rebuilds.
            if (Flag_Bytes_Representation == null)
            {
                Flag_Bytes_Representation = new ObservableCollection<Flag_Byte_Representation>();
            }
            Flag_Bytes_Representation.Clear();
            // The breakdown is built only when FlagsSize equals the byte count exactly; otherwise
            // the collection is left empty after Clear.
            if (size == value.Length)
            {
                // index counts down so the first reversed byte gets the highest bit range: with 2
                // bytes, i=0 covers bits 15..8 and i=1 covers bits 7..0.
                var index = size - 1;
                for (var i = 0; i < size; i++)
                {
                    var high = (index + 1) * 8 - 1;
                    var low = index * 8;
                    var d = new Flag_Byte_Representation
                                {
                                    Index_High = high,
                                    Index_Low = low,
                                    Value = value[i]
                                };
                    // Init builds the nibble and bit children from Value, so it has to run after
                    // Value is assigned.
                    d.Init();
                    Flag_Bytes_Representation.Add(d);
                    index--;
                }
                OnPropertyChanged("Flag_Bytes_Representation");
            }
        }

        /// <summary>
        /// Looks the name up among the object's properties and throws only when
        /// ThrowOnInvalidPropertyName is true; calls to it are removed from builds without DEBUG.
        /// </summary>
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
