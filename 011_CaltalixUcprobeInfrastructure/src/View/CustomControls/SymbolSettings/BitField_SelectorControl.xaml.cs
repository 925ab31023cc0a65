/*
 * Lets the user pick a bit field inside a symbol's mask by choosing a start bit and an end bit at
 * or below it. The selection is also drawn as a row of bits with the chosen ones highlighted.
 * Assigning Symbol, or calling SymbolSettings_OnConfigurationChanged, reads the mask size and
 * bounds. It then rebuilds the start, end and bit collections and marks the selected range. Every
 * change of Start_Bit or End_Bit recomputes the highlighted bits, writes both bounds back into
 * Symbol and raises change notifications for all bound collections.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using Caltalix.Ucprobe.Symbols.Common.Definition.Auxiliary;

namespace Caltalix.Ucprobe.Infrastructure.View.CustomControls.SymbolSettings
{
    [CLSCompliant(false)]
    public partial class BitField_SelectorControl : UserControl, INotifyPropertyChanged
    {
        public static readonly DependencyProperty SymbolProperty = DependencyProperty.Register("Symbol",
                                                                                               typeof (ProbeSymbol),
                                                                                               typeof (
                                                                                                   BitField_SelectorControl
                                                                                                   ),
                                                                                               new PropertyMetadata(
                                                                                                   On_SymbolChanged));

        /// <summary>
        /// Backing fields; Start_Bit is the higher bit and End_Bit the lower one of the selected
        /// range.
        /// </summary>
        private int _start_Bit;
        private int _end_Bit;

        public BitField_SelectorControl()
        {
            InitializeComponent();
            InitProperties();
        }

        #region Observable Collections

        //.Observable collection that holds the possible End Bit values for this control.
        public ObservableCollection<int> Available_EndBits { get; set; }

        //.Observable collection that holds the possible Start Bit values for this control.
        public ObservableCollection<int> Available_StartBits { get; set; }

        //.Observable collection that holds the Binary representation of the available bit_field.
        public ObservableCollection<Bit_Representation> Bits_Representation { get; set; }

        #endregion

        #region NotifyProperty Properties

        public int Start_Bit
        {
            get { return _start_Bit; }
            set
            {
                _start_Bit = value;
                // Rebuilding the end choices from the new start keeps End_Bit from ever being
                // offered above Start_Bit.
                Init_Available_EndBits_Collection(_start_Bit);
                // The list runs downward from the start bit, so First() is the start bit itself. A
                // start of 5 gives end choices 5 down to 0 and a one-bit field at bit 5. The field
                // is set directly so Set_Selected_Bits runs only once.
                _end_Bit = Available_EndBits.First();
                Set_Selected_Bits();
            }
        }

        /// <summary>
        /// Set_Selected_Bits marks nothing when this is above Start_Bit.
        /// </summary>
        public int End_Bit
        {
            get { return _end_Bit; }
            set
            {
                _end_Bit = value;
                Set_Selected_Bits();
            }
        }

        public Variable_Size Mask_SizeInBits { get; set; }

        //.Return the Mask_SizeInBits as values in bits.
        public int Mask_SizeInBitsValue
        {
            // The loops below use this value as the number of bits in the mask.
            get { return (int) Mask_SizeInBits; }
        }

        public ProbeSymbol Symbol
        {
            get { return (ProbeSymbol) GetValue(SymbolProperty); }
            set { SetValue(SymbolProperty, value); }
        }

        #endregion

        #region Dependency Property Callbacks

        private static void On_SymbolChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as BitField_SelectorControl;
            if (control != null)
            {
                control.Set_PropertiesBasedOnSymbol();
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Re-reads the mask bounds from Symbol when its configuration has been changed elsewhere.
        /// </summary>
        public void SymbolSettings_OnConfigurationChanged()
        {
            Set_PropertiesBasedOnSymbol();
        }

        #endregion

        #region Private methods

        private void InitProperties()
        {
            Available_StartBits = new ObservableCollection<int>();
            Available_EndBits = new ObservableCollection<int>();
            Bits_Representation = new ObservableCollection<Bit_Representation>();
        }

        //.Update UI when a new Symbol is received.
        private void Set_PropertiesBasedOnSymbol()
        {
            if (Symbol != null)
            {
                Mask_SizeInBits = Symbol.Mask_SizeInBits;
                // For an unsupported mask size the collections and bounds are left as they were.
                if (Mask_SizeInBits != Variable_Size.Not_Supported)
                {
                    // The end bit is passed in rather than read again, because setting Start_Bit
                    // writes Symbol.Mask_End_Bit through Set_Selected_Bits.
                    Set_Symbol_Properties(Symbol.Mask_Start_Bit, Symbol.Mask_End_Bit);
                    // The setters above ran Set_Selected_Bits against the old bit list; the final
                    // call below repeats it after the lists have been rebuilt.
                    Init_StartBits_Collection();
                    Init_Available_EndBits_Collection(Start_Bit);
                    Init_BitCollections();
                    Set_Selected_Bits();
                }
            }
        }

        private void Set_Symbol_Properties(int start_Bit, int end_Bit)
        {
            Start_Bit = start_Bit;
            End_Bit = end_Bit;
        }

        private void Init_BitCollections()
        {
            Bits_Representation.Clear();
            // Built from the highest bit down, so an 8-bit mask is listed 7 to 0, matching how
            // bits are read left to right.
            for (int i = Mask_SizeInBitsValue - 1; i >= 0; i--)
            {
                Bits_Representation.Add(new Bit_Representation {Index = i});
            }
        }

        private void Init_StartBits_Collection()
        {
            if (Available_StartBits != null)
            {
                Available_StartBits.Clear();
                for (var i = 0; i < Mask_SizeInBitsValue; i++)
                {
                    Available_StartBits.Add(i);
                }
            }
        }

        private void Init_Available_EndBits_Collection(int current_StartBit)
        {
            // A start bit outside the mask leaves the previous end choices in place.
            if (Available_EndBits != null && (current_StartBit < Mask_SizeInBitsValue))
            {
                Available_EndBits.Clear();
                for (var i = current_StartBit; i >= 0; i--)
                {
                    Available_EndBits.Add(i);
                }
            }
        }

        private void Set_Selected_Bits()
        {
            if (Bits_Representation != null && Bits_Representation.Any())
            {
                // Reversing gives ascending order, so list position i is bit i and the range can
                // be marked by index. For an 8-bit mask with start 5 and end 2, positions 2 to 5
                // are marked.
                Bits_Representation = new ObservableCollection<Bit_Representation>(Bits_Representation.Reverse());
                int start = Start_Bit;
                int end = End_Bit;
                foreach (Bit_Representation bitRepresentation in Bits_Representation)
                {
                    bitRepresentation.IsSelected = false;
                }
                if (Start_Bit >= End_Bit)
                {
                    for (int i = end; i <= start; i++)
                    {
                        Bits_Representation[i].IsSelected = true;
                    }
                }
            }
            // Restores the descending display order. A new collection instance is created each
            // time, which is why Bits_Representation is notified below.
            Bits_Representation = new ObservableCollection<Bit_Representation>(Bits_Representation.Reverse());
            if (Symbol != null)
            {
                // Both bounds go back into the symbol on every recompute, so UI selections take
                // effect without a separate save step.
                Symbol.Mask_Start_Bit = Start_Bit;
                Symbol.Mask_End_Bit = End_Bit;
            }

            // Every bound member is notified, because the collections were replaced or refilled
            // and both bounds may have changed together.
            OnPropertyChanged("Bits_Representation");
            OnPropertyChanged("Available_StartBits");
            OnPropertyChanged("Available_EndBits");
            OnPropertyChanged("Start_Bit");
            OnPropertyChanged("End_Bit");
            OnPropertyChanged("Mask_SizeInBitsValue");
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #endregion

        #region Properties

        private bool ThrowOnInvalidPropertyName { get; set; }

        #endregion

        #region Private methods

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                var args = new PropertyChangedEventArgs(propertyName);
                PropertyChanged(this, args);
            }
        }

        [Conditional("DEBUG")]
        private void VerifyPropertyName(String propertyName)
        {
            // Verify that the property name matches a real,  
            // public, instance property on this object.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                String msg = "Invalid property name: " + propertyName;
                if (ThrowOnInvalidPropertyName)
                {
                    throw new System.Exception(msg);
                }
            }
        }

        #endregion

        /// <summary>
        /// One bit cell in the mask display. Its colours and font weight are derived from
        /// IsSelected.
        /// </summary>
        public sealed class Bit_Representation : INotifyPropertyChanged
        {
            #region Private Fields

            #region NotifyProperty Fields

            private bool _isSelected;

            #endregion

            #endregion

            #region NotifyProperty Properties

            /// <summary>
            /// Bit number; it is not notified, because it is set once when the cell is created.
            /// </summary>
            public int Index { get; set; }

            /// <summary>
            /// Only the derived appearance properties are notified, since the view binds to those
            /// rather than to IsSelected.
            /// </summary>
            public bool IsSelected
            {
                get { return _isSelected; }
                set
                {
                    _isSelected = value;
                    OnPropertyChanged("Background_Color");
                    OnPropertyChanged("Foreground_Color");
                    OnPropertyChanged("Font_Weight");
                }
            }


            /// <summary>
            /// Selected bits are drawn white with black bold text, and the others in gainsboro with
            /// grey normal text.
            /// </summary>
            public SolidColorBrush Background_Color
            {
                get
                {
                    if (IsSelected)
                    {
                        return Brushes.White;
                    }
                    return Brushes.Gainsboro;
                }
            }

            public SolidColorBrush Foreground_Color
            {
                get
                {
                    if (IsSelected)
                    {
                        return Brushes.Black;
                    }
                    return Brushes.Gray;
                }
            }

            public FontWeight Font_Weight
            {
                get
                {
                    if (IsSelected)
                    {
                        return FontWeights.Bold;
                    }
                    return FontWeights.Normal;
                }
            }

            #endregion

            #region Properties

            private bool ThrowOnInvalidPropertyName { get; set; }

            #endregion

            #region INotifyPropertyChanged Members

            public event PropertyChangedEventHandler PropertyChanged;

            #endregion

            #region Private methods

            private void OnPropertyChanged(string propertyName)
            {
                if (PropertyChanged != null)
                {
                    var args = new PropertyChangedEventArgs(propertyName);
                    PropertyChanged(this, args);
                }
            }

            [Conditional("DEBUG")]
            [DebuggerStepThrough]
            private void VerifyPropertyName(String propertyName)
            {
                // Verify that the property name matches a real,  
                // public, instance property on this object.
                if (TypeDescriptor.GetProperties(this)[propertyName] == null)
                {
                    var msg = "Invalid property name: " + propertyName;
                    if (ThrowOnInvalidPropertyName)
                    {
                        throw new System.Exception(msg);
                    }
                }
            }

            #endregion
        }
    }
}
