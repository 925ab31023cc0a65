/*
 * A WPF view for editing one multi-byte integer through up to three editors kept in step: a
 * per-byte bit editor (bytesContrl) that is always present, plus optional decimal and hex
 * displays. When any editor reports a change, its handler stores the new CustomInt as CurValue,
 * pushes the number into the other editors that exist and raises OnValueChanged. The control
 * subscribes to its own event and, for values inside MinValue..MaxValue, gathers the byte editors'
 * values and gives them to its BitControlViewModel to send. All wiring happens in the Loaded
 * handler, which also creates the first CustomInt, so CurValue stays null until the control has
 * loaded. The file also defines PercentageConverter, a one-way converter that multiplies a bound
 * number by the converter parameter.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using Caltalix.Ucprobe.Controls.CustomControls.Writable.BitControl.Model;
using Caltalix.Ucprobe.Controls.CustomControls.Writable.BitControl.ViewModel;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.Styles;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Caltalix.Ucprobe.Infrastructure.ViewModel;

namespace Caltalix.Ucprobe.Controls.CustomControls.Writable.BitControl.Views
{
    /// <summary>
    /// Interaction logic for BitControl.xaml
    /// </summary>
    public partial class BitControl : ProbeUserControl, IBitControl, IView, ILicenseableObject, IGauge, ICloneable
    {
        #region Events

        /// <summary>
        /// Raised by the three editor handlers after CurValue is replaced; BitControlLoaded
        /// subscribes BitControl_OnValueChanged to it so that user edits reach the view model.
        /// </summary>
        public event OnValueChangedEventHandler OnValueChanged;

        #endregion

        #region Private fields

        /// <summary>
        /// Null until BitControlLoaded runs; the null checks in ValueDecimal, SetValueDec, Clone
        /// and the Loaded guard all depend on that.
        /// </summary>
        private CustomInt _curValue;

        #endregion

        #region Dependency properties

        /// <summary>
        /// Defaults to one byte; BitControlLoaded passes it to the editors and uses it to size the
        /// first CustomInt, and the send path uses it as the number of byte editors to read.
        /// </summary>
        public static DependencyProperty numberOfBytesProperty = DependencyProperty.Register("NumberOfBytes", typeof(int),
            typeof(BitControl), new FrameworkPropertyMetadata((int)1));

        public static DependencyProperty isDecimalDisplayVisibleProperty = DependencyProperty.Register("IsDecimalDisplayVisible", typeof(bool),
            typeof(BitControl), new FrameworkPropertyMetadata((bool)true));

        public static DependencyProperty isHexDisplayVisibleProperty = DependencyProperty.Register("IsHexDisplayVisible", typeof(bool),
            typeof(BitControl), new FrameworkPropertyMetadata((bool)true));


        /// <summary>
        /// Defaults to unsigned; like NumberOfBytes, it is passed to the editors and to the first
        /// CustomInt in BitControlLoaded.
        /// </summary>
        public static DependencyProperty isSignedProperty = DependencyProperty.Register("IsSigned", typeof(bool),
            typeof(BitControl), new FrameworkPropertyMetadata((bool)false));


        #endregion
        #region Properties

        /// <summary>
        /// Returns 0 before the control has loaded, because CurValue is still null then.
        /// </summary>
        public int ValueDecimal
        {
            get
            {
                if (CurValue != null)
                    return (int)CurValue.ValueNumeric;
                return 0;
            }
        }



        public string ValueHex
        {
            get { return CurValue.ValueHex; }
        }

        private CustomInt CurValue
        {
            get { return _curValue; }
            // The warning border is shown when the value falls outside the inclusive
            // MinValue..MaxValue range, but the value is stored either way; for example, with a
            // range of 0..255 a value of 300 is kept and the border becomes visible.
            set
            {
                if (value.ValueNumeric < MinValue || value.ValueNumeric > MaxValue)
                {
                    brdRangeExceeded.Visibility = Visibility.Visible;
                }
                else
                {
                    brdRangeExceeded.Visibility = Visibility.Collapsed;
                }
                _curValue = value;
            }
        }

        public int NumberOfBytes
        {
            get { return (int)GetValue(numberOfBytesProperty); }
            set { SetValue(numberOfBytesProperty, value); }
        }

        public bool IsDecimalDisplayVisible
        {
            get { return (bool)GetValue(isDecimalDisplayVisibleProperty); }
            set { SetValue(isDecimalDisplayVisibleProperty, value); }
        }

        public bool IsHexDisplayVisible
        {
            get { return (bool)GetValue(isHexDisplayVisibleProperty); }
            set { SetValue(isHexDisplayVisibleProperty, value); }
        }

        public bool IsSigned
        {
            get { return (bool)GetValue(isSignedProperty); }
            set { SetValue(isSignedProperty, value); }
        }

        /// <summary>
        /// Both bounds are plain auto-properties that start at 0, so until they are set, every
        /// non-zero value counts as out of range.
        /// </summary>
        public Int64 MinValue { get; set; }

        public Int64 MaxValue { get; set; }

        #endregion

        #region Construction

        /// <summary>
        /// The isEnabled argument becomes IsEnabledWithCurrentLicense; all other setup waits for
        /// Loaded, where the dependency properties set by markup or by Clone are applied to the
        /// child editors.
        /// </summary>
        public BitControl(bool isEnabled)
        {
            InitializeComponent();
            IsEnabledWithCurrentLicense = isEnabled;
            Loaded += BitControlLoaded;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Does nothing before load, because CurValue is null then. After load it changes the held
        /// CustomInt in place and repaints every editor through UpdateValueInView.
        /// </summary>
        public void SetValueDec(Int64 decValue)
        {
            if (CurValue != null)
            {
                CurValue.ValueNumeric = decValue;
                UpdateValueInView();
            }
        }

        /// <summary>
        /// Assigns the hex text through CustomInt.ValueHex, then repaints all editors from the
        /// resulting numeric value.
        /// </summary>
        public void SetValueHex(string hexValue)
        {
            CurValue.ValueHex = hexValue;
            UpdateValueInView();
        }

        public CustomInt GetValue()
        {
            return CurValue;
        }

        public bool  GetBit(int index)
        {
            return CurValue[index];
        }

        /// <summary>
        /// Returns false without repainting when the bit already has the requested state; otherwise
        /// it flips the bit in the held CustomInt, repaints and returns true.
        /// </summary>
        public bool SetBit(int index, bool value)
        {
            if (CurValue[index] == value)
                return false;
            CurValue[index] = value;
            UpdateValueInView();
            return true;
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Runs on every Loaded event. The license hook runs each time, while the editor wiring
        /// below runs only on the first pass.
        /// </summary>
        private void BitControlLoaded(object sender, RoutedEventArgs e)
        {
            LicenseDefinitions.ControlView_Loaded(this, this);

            // Loaded fires again when the control is put back into the tree; the value and the
            // handlers are set up only once.
            if (CurValue != null)
                return;

            // The byte editor is always configured, because it is the one editor that is never
            // removed.
            bytesContrl.IsSigned = IsSigned;
            bytesContrl.NumberOfBytes = NumberOfBytes;
            bytesContrl.OnValueChanged += BytesContrlOnValueChanged;

            if (IsDecimalDisplayVisible)
            {
                decDisplay.IsSigned = IsSigned;
                decDisplay.NumberOfBytes = NumberOfBytes;
                decDisplay.OnValueChanged += DecDisplayOnValueChanged;
            }
            else
            {
                // A hidden display is removed from the grid and its field set to null; every
                // handler and UpdateValueInView tests that field for null before touching the
                // display.
                root.Children.Remove(decDisplay);
                decDisplay = null;
            }

            if (IsHexDisplayVisible)
            {
                hexDisplay.IsSigned = IsSigned;
                hexDisplay.NumberOfBytes = NumberOfBytes;
                hexDisplay.OnValueChanged += HexDisplayOnValueChanged;
            }
            else
            {
                root.Children.Remove(hexDisplay);
                hexDisplay = null;
            }

            //Removing splitters if neccessary
            if (hexDisplay == null && decDisplay == null)
            {
                // With neither display present, the second row and column 1 collapse and both
                // splitters go, leaving only the byte editor. When just one display is missing,
                // only the horizontal splitter is removed and that display's column is collapsed.
                row2.Height = new GridLength(0);
                root.Children.Remove(verticalGridSpliter);
                root.Children.Remove(horGridSplitter);
                col1.Width = new GridLength(0);
            }
            else if (hexDisplay == null)
            {
                root.Children.Remove(horGridSplitter);
                col2.Width = new GridLength(0);
            }
            else if (decDisplay == null)
            {
                root.Children.Remove(horGridSplitter);
                col1.Width = new GridLength(0);
            }
            // CurValue is assigned last; once it is non-null, later Loaded events return at the
            // guard above.
            OnValueChanged += BitControl_OnValueChanged;
            // Assigning through the property runs the range check at once, so the warning border
            // matches the starting value from the first render.
            CurValue = new CustomInt(NumberOfBytes, IsSigned);

        }

        /// <summary>
        /// Values outside MinValue..MaxValue are not sent. For a value in range, the bytes are read
        /// from the byte editors in index order 0..NumberOfBytes-1, not from newValue, and passed
        /// to the view model, which must be a BitControlViewModel for the cast to succeed.
        /// </summary>
        private void BitControl_OnValueChanged(object sender, CustomInt newValue)
        {
            if (newValue.ValueNumeric > MaxValue || newValue.ValueNumeric < MinValue)
            {
                return;
            }
            Byte[] bytes = new byte[NumberOfBytes];
            for (int i = 0; i < NumberOfBytes; i++)
            {
                bytes[i] = bytesContrl.byteControls[i].Value;
            } 
        
            (ViewModelReference as BitControlViewModel).SendSymbolsToDataSupervisor(bytes);
        }

        /// <summary>
        /// The hex editor changed: the decimal display and the byte editor are updated, and the hex
        /// editor is not written back to itself. The other two handlers follow the same pattern,
        /// each updating the editors other than the one that fired.
        /// </summary>
        private void HexDisplayOnValueChanged(object sender, CustomInt newVal)
        {
            CurValue = newVal;
            if (decDisplay != null)
                decDisplay.SetValueDec(newVal.ValueNumeric);
            bytesContrl.SetValueHex(newVal.ValueHex);

            if (OnValueChanged != null)
                OnValueChanged(this, newVal);
        }

        private void DecDisplayOnValueChanged(object sender, CustomInt newVal)
        {
            CurValue = newVal;
            if (hexDisplay != null)
                hexDisplay.SetValueDec(newVal.ValueNumeric);
            bytesContrl.SetValueDec(newVal.ValueNumeric);

            if (OnValueChanged != null)
                OnValueChanged(this, newVal);
        }

        private void BytesContrlOnValueChanged(object sender, CustomInt newValue)
        {
            CurValue = newValue;
            if (hexDisplay != null)
                hexDisplay.SetValueDec(newValue.ValueNumeric);
            if (decDisplay != null)
                decDisplay.SetValueDec(newValue.ValueNumeric);

            if (OnValueChanged != null)
                OnValueChanged(this, newValue);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Needed after in-place changes such as SetValueDec and SetBit, which skip the CurValue
        /// setter, so the range border is checked again here with the same inclusive bounds.
        /// </summary>
        private void UpdateValueInView()
        {
            if (hexDisplay != null)
                hexDisplay.SetValueDec(CurValue.ValueNumeric);
            if (decDisplay != null)
                decDisplay.SetValueDec(CurValue.ValueNumeric);

            bytesContrl.SetValueDec(CurValue.ValueNumeric);
            if (CurValue.ValueNumeric >= MinValue && CurValue.ValueNumeric <= MaxValue)
                brdRangeExceeded.Visibility = Visibility.Collapsed;
            else
                brdRangeExceeded.Visibility = Visibility.Visible;
        }

        #endregion

        #region Implementation of ILicenseableObject

        public LicenseObjects LicenseObject
        {
            get { return LicenseDefinitions.LicenseObjects; }
        }

        public bool IsEnabledWithCurrentLicense { get; set; }

        #endregion

        #region Implementation of IView

        /// <summary>
        /// The view model is the DataContext, so assigning one here also makes it the source for
        /// bindings in the control's markup.
        /// </summary>
        public ViewModelBase ViewModelReference
        {
            get { return DataContext as ViewModelBase; }
            set { DataContext = value; }
        }

        #endregion

        #region Implementation of IGauge

        public System.Windows.Controls.Control Gauge
        {
            get { return this; }
        }
        #endregion


        #region Implementation of ICloneable

        /// <summary>
        /// Walks up the visual tree to the first NodeView ancestor and puts replaceChild in as its
        /// content. If there is no such ancestor it returns null and leaves the view model
        /// untouched; otherwise the view model and replaceChild are linked to each other.
        /// </summary>
        public System.Windows.Controls.Control ReplaceControl(BitControl replaceChild)
        {
            DependencyObject current = VisualTreeHelper.GetParent(this);
            while (current != null)
            {
                NodeView node = current as NodeView;
                if (node != null)
                {
                    node.Content = replaceChild;
                    break;
                }
                current = VisualTreeHelper.GetParent(current);
            }
            if (current == null)
                return null;

            BitControlViewModel viewModel = (BitControlViewModel)ViewModelReference;
            viewModel.ControlView = replaceChild;
            replaceChild.ViewModelReference = viewModel;

            return (NodeView)current;
        }

        /// <summary>
        /// The new control is enabled according to the BitControl flag in the licensed writable
        /// controls. It takes the current rendered size and the byte count and signedness, which
        /// its own Loaded handler applies.
        /// </summary>
        public object Clone()
        {
            var bitControl = LicenseDefinitions.LicenseObjects.WritableControl.HasFlag(LicenseDefinitions.WritableControl.BitControl) ? new BitControl(true) : new BitControl(false);
            var newViewModel = bitControl.ViewModelReference as BitControlViewModel;
            if(newViewModel != null)
                newViewModel.ControlModel.IsEnabledWithCurrentLicense = LicenseDefinitions.LicenseObjects.WritableControl.HasFlag(LicenseDefinitions.WritableControl.BitControl) ? true : false;

            bitControl.Width = ActualWidth;
            bitControl.Height = ActualHeight;

            bitControl.NumberOfBytes = NumberOfBytes;
            bitControl.IsSigned = IsSigned;
            if (CurValue != null)
                bitControl.SetValueDec(CurValue.ValueNumeric);

            return bitControl;
        }


        #endregion
    }

    /// <summary>
    /// Multiplies the bound value by the converter parameter; for example, a value of 200 with a
    /// parameter of "0.5" gives 100.0. The string parameter is parsed with the current culture.
    /// </summary>
    public class PercentageConverter : IValueConverter
    {
        #region Implementation of IValueConverter

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return System.Convert.ToDouble(value) * System.Convert.ToDouble(parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only: any attempt to convert back throws.
            throw new NotSupportedException();
        }

        #endregion
    }

}
