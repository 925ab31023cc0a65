/*
 * A WPF property panel for a writable bit control that forwards most settings to an
 * IBitControlProperties object. It keeps its own copies of the decimal and hex value and of the
 * disabled-bit checkboxes until ApplyChanges commits them. On first load it builds 56 checkboxes
 * from the stored DisabledBits and shows a summary label in a combo box. Opening the drop-down
 * lists one checkbox per bit of SizeInBytes, and closing it restores the summary after a short
 * delay.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;
using System;
using System.Threading.Tasks;
using System.Threading;

namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Writable
{
    /// <summary>
    /// Interaction logic for BitControlProperties.xaml
    /// </summary>
    public partial class BitControlProperties : UserControl, IBitControlProperties, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The value setters raise this for both names, so the decimal and hex bindings refresh
        /// together.
        /// </summary>
        public void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        public BitControlProperties(IBitControlProperties properties)
        {
            InitializeComponent();

            this.BitControlPropertiesObj = properties;

            // Only the root element gets this panel as DataContext; the wrapped object is assigned
            // just before, so bindings read a set value.
            root.DataContext = this;
           
        }

        private void Bit_Unchecked(object sender, RoutedEventArgs e)
        {
        }

        private void Bit_Checked(object sender, RoutedEventArgs e)
        {
        }

        #region Private properties
        /// <summary>
        /// Guards RootLoaded, since Loaded can fire again when the panel re-enters the visual tree,
        /// and rebuilding the checkboxes would discard their unsaved states.
        /// </summary>
        private bool hasLoaded;
        /// <summary>
        /// Set by a mouse press on a bit checkbox. While it is set, closing the drop-down does not
        /// re-insert the summary label, and nothing in this class clears it.
        /// </summary>
        private bool preventClosing;

        /// <summary>
        /// 56 checkboxes created in RootLoaded, one per possible bit; their checked states stay
        /// local until ApplyChanges copies them out.
        /// </summary>
        private CheckBox[] DisableBitsLocal { get; set; }

        private IBitControlProperties BitControlPropertiesObj { get; set; }
        #endregion

        #region Public properties

        public int SizeInBytes
        {
            get 
            {
                return this.BitControlPropertiesObj.SizeInBytes;
            }
            set
            {
                this.BitControlPropertiesObj.SizeInBytes = value;
            }
        }

        public long MinValue
        {
            get
            {
                return this.BitControlPropertiesObj.MinValue;
            }
            set
            {
                this.BitControlPropertiesObj.MinValue = value;
            }
        }

        public long MaxValue
        {
            get
            {
                return this.BitControlPropertiesObj.MaxValue;
            }
            set
            {
                this.BitControlPropertiesObj.MaxValue = value;
            }
        }

        public bool IsSigned
        {
            get
            {
                return this.BitControlPropertiesObj.IsSigned;
            }
            set
            {
                this.BitControlPropertiesObj.IsSigned = value;
            }
        }

        /// <summary>
        /// Local copy of the value, filled lazily from the wrapped object on first read; edits stay
        /// here until ApplyChanges writes DecimalValue back.
        /// </summary>
        private int? decimalValue;
        public int DecimalValue
        {
            get
            {
                if (!decimalValue.HasValue)
                {
                    decimalValue = this.BitControlPropertiesObj.DecimalValue;
                }
                return decimalValue ?? 0;
            }
            set
            {
                this.decimalValue = value;
                // Keeps the hex text in step as uppercase hex, so 255 gives FF and -1 gives
                // FFFFFFFF.
                this.hexValue = value.ToString("X");
                this.OnPropertyChanged("DecimalValue");
                this.OnPropertyChanged("HexValue");
            }
        }

        private string hexValue;
        public string HexValue
        {
            get
            {
                if(this.hexValue == null)
                {
                    this.hexValue = this.BitControlPropertiesObj.HexValue;
                }
                return this.hexValue;
            }
            set
            {
                this.hexValue = value;
                // Parses the text as hex into an int, so 1A gives 26 and FFFFFFFF gives -1; text
                // that is not hex makes int.Parse throw.
                this.decimalValue = int.Parse(value, System.Globalization.NumberStyles.HexNumber);
                this.OnPropertyChanged("DecimalValue");
                this.OnPropertyChanged("HexValue");
            }
        }
        #endregion

        #region Public methods
        public void ApplyChanges(bool clone = true, bool updateSize = true)
        {
            // Needs RootLoaded to have filled DisableBitsLocal. All 56 slots are copied regardless
            // of SizeInBytes, and a null slot counts as enabled.
            Boolean[] Disable = new Boolean[56];
            for (Int32 i = 0; i < Disable.Length; i++)
            {
                if (DisableBitsLocal[i] == null)
                {
                    Disable[i] = false;
                }
                else
                {
                    Disable[i] = DisableBitsLocal[i].IsChecked == true;
                }
            }

            BitControlPropertiesObj.DisabledBits = Disable;

            // Only the decimal value is written back; HexValue is not set on the wrapped object.
            BitControlPropertiesObj.DecimalValue = this.DecimalValue;

            // SetMinAndMax is looked up by name at run time and called with no arguments, after
            // the bits and value are stored and before the wrapped ApplyChanges runs.
            BitControlPropertiesObj.GetType().GetMethod("SetMinAndMax").Invoke(BitControlPropertiesObj, null);

            BitControlPropertiesObj.ApplyChanges(clone, updateSize);
        }
        #endregion

        #region Events
        private void ComboBoxDisableBits_DropDownOpened(object sender, EventArgs e)
        {
            // The same checkbox objects are reused, so they are removed, along with the summary
            // label, before being added again.
            while (comboBoxDisableBits.Items.Count > 0)
            {
                comboBoxDisableBits.Items.RemoveAt(0);
            }

            // Lists only the bits of the current size, so SizeInBytes 2 lists bits 0 to 15.
            // Because this indexes DisableBitsLocal, SizeInBytes times 8 must be at most 56.
            for (int i = 0; i < SizeInBytes * 8; i++)
            {
                comboBoxDisableBits.Items.Add(DisableBitsLocal[i]);
            }
        }

        private void ComboBoxDisableBits_DropDownClosed(object sender, EventArgs e)
        {
            if (!this.preventClosing)
            {
                // Waits 250 ms on a worker thread, then marshals back through Dispatcher.Invoke
                // because the combo box and checkboxes may only be touched on the UI thread.
                Task.Factory.StartNew(() => { Thread.Sleep(250); })
                .ContinueWith(x =>
                    {
                        Dispatcher.Invoke(new Action(() =>
                        {
                            Int32 Count = 0;

                            for (Int32 iBit = 0; iBit < SizeInBytes * 8; iBit++)
                            {
                                if (DisableBitsLocal[iBit].IsChecked == true)
                                {
                                    Count++;
                                }
                            }

                            // Puts the summary first and selects it, so the closed combo shows
                            // text such as "3 bits Disabled", counting only bits within the
                            // current size.
                            comboBoxDisableBits.Items.Insert(0, new Label { Content = Count.ToString() + " bits Disabled" });

                            comboBoxDisableBits.SelectedIndex = 0;
                        }));
                    });
            }
        }
        
        #endregion

        private void RootLoaded(object sender, RoutedEventArgs e)
        {
            if(hasLoaded == true)
            {
                return;
            }

            hasLoaded = true;
            
            DisableBitsLocal = new CheckBox[56];

            for (Int32 iBit = 0; iBit < DisableBitsLocal.Length; iBit++)
            {
                // Initial state comes from DisabledBits, which must hold at least 56 entries.
                DisableBitsLocal[iBit] = new CheckBox
                {
                    Content = "Bit " + iBit.ToString() + "                                 ",
                    IsChecked = DisabledBits[iBit]
                };


                DisableBitsLocal[iBit].Checked += new RoutedEventHandler(Bit_Checked);
                DisableBitsLocal[iBit].Unchecked += new RoutedEventHandler(Bit_Unchecked);
                DisableBitsLocal[iBit].PreviewMouseDown += new MouseButtonEventHandler(BitControlProperties_PreviewMouseDown);
                
            }

            // Unlike the drop-down close, this counts every entry of DisabledBits, not only those
            // within SizeInBytes.
            Int32 bitsDisabled = DisabledBits.Where(x => x == true).ToList().Count;
            comboBoxDisableBits.Items.Insert(0, new Label { Content = bitsDisabled.ToString() + " bits Disabled" });
            comboBoxDisableBits.SelectedIndex = 0;
        }

        private void BitControlProperties_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Reopens the drop-down so the list stays open after a bit is clicked.
            this.preventClosing = true;
            this.comboBoxDisableBits.IsDropDownOpen = true;
        }

        private void SaveChanges_Click(object sender, RoutedEventArgs e)
        {
            ApplyChanges();
        }

        public bool[] DisabledBits
        {
            get
            {
                return BitControlPropertiesObj.DisabledBits;
            }

            set
            {
                BitControlPropertiesObj.DisabledBits = value;
            }
        }

        public bool ShowHexDisplay
        {
            get
            {
                return this.BitControlPropertiesObj.ShowHexDisplay;
            }
            set
            {
                this.BitControlPropertiesObj.ShowHexDisplay = value;
            }
        }

        public bool ShowDecDisplay
        {
            get
            {
                return this.BitControlPropertiesObj.ShowDecDisplay;
            }
            set
            {
                this.BitControlPropertiesObj.ShowDecDisplay = value;
            }
        }

        private void Popup_Closed(object sender, EventArgs e)
        {
            // Called by name through reflection with no arguments whenever the popup closes,
            // whether or not ApplyChanges ran.
            BitControlPropertiesObj.GetType().GetMethod("ResetMinAndMax").Invoke(BitControlPropertiesObj, null);
        }
    }
}
