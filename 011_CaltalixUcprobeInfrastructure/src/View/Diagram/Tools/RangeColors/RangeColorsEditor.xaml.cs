/*
 * Edits the colour ranges and scale settings of a diagram control through a passed-in
 * IControlProperties, with the control serving as its own binding source. Almost every property
 * reads and writes straight through to that object. Range, offset, colour and range-count changes
 * also ask the IControlViewModel to rebuild or reload its colour stops, then raise PropertyChanged
 * so bound views refresh. Text typed into the range limits is only committed by Update_Values when
 * the menu closes. Stop offsets are committed on focus loss, on Enter, or as the range-start box
 * changes.
 */
using Caltalix.Ucprobe.Infrastructure.Resources.Language;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Controls;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using ComponentArt.Win.DataVisualization.Gauges;
using System.Collections.ObjectModel;

namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.RangeColors
{
    /// <summary>
    /// Interaction logic for RangeColorsEditor.xaml
    /// </summary>
    /// 
    [CLSCompliant(false)]
    public partial class RangeColorsEditor : UserControl, IControlProperties, ICustomProperties, IScaleProperties, INotifyPropertyChanged, ICloseableControl
    {
        #region CONSTRUCTOR

        /// <summary>
        /// Properties must be assigned before SetTextBoxesStatus runs, because that method reads
        /// StopsConfiguration and SelectedStop from it; the status flag decides whether the reverse
        /// and logarithmic options are shown.
        /// </summary>
        public RangeColorsEditor(IControlProperties properties, IControlViewModel controlViewModel, bool status)
        {
            InitializeComponent();
            Init();
            Properties = properties;
            ControlViewModel = controlViewModel;
            SetTextBoxesStatus();
            SetSpecialProperties(status);
        }

        #endregion

        #region PROPERTIES

        private IControlProperties Properties { get; set; }
        private IControlViewModel ControlViewModel { get; set; }

        /// <summary>
        /// Upper limit of the range; the setter rejects a value not strictly above RangeMin and
        /// keeps the current one instead.
        /// </summary>
        public double RangeMax
        {
            get
            {
                return Properties.RangeMax;
            }

            set
            {
                if (value > RangeMin)
                {
                    Properties.RangeMax = value;
                }
                else
                {
                    // Writing back the current value keeps the limit as it was, yet the selection
                    // reset, colour reload and notifications below still run.
                    Properties.RangeMax = RangeMax;
                }

                // Index 0 of the reversed StopsConfiguration is the last stop held in Properties,
                // so changing the maximum always selects that stop.
                SelectedStop = StopsConfiguration[0];
                UpdateColors();
                OnPropertyChanged("SelectedStop");
                OnPropertyChanged("StopsConfiguration");
            }
        }

        /// <summary>
        /// Lower limit of the range; a value not strictly below RangeMax is rejected and the old
        /// minimum kept.
        /// </summary>
        public double RangeMin
        {
            get
            {
                return Properties.RangeMin;
            }

            set
            {
                if (value < RangeMax)
                {
                    Properties.RangeMin = value;
                }
                else
                {
                    Properties.RangeMin = RangeMin;
                }

                // With more than one range the third entry of the reversed list is selected,
                // otherwise the first; for example two ranges select index 2, one range selects
                // index 0.
                if (Properties.NumberOfRanges > 1)
                {
                    SelectedStop = StopsConfiguration[2];
                }
                else
                {
                    SelectedStop = StopsConfiguration[0];
                }

                UpdateColors();
                OnPropertyChanged("SelectedStop");
                OnPropertyChanged("StopsConfiguration");
            }
        }

        public bool RangeIsReversed
        {
            get
            {
                return Properties.RangeIsReversed;
            }

            set
            {
                Properties.RangeIsReversed = value;
                OnPropertyChanged("StopsConfiguration");
                OnPropertyChanged("SelectedStop");
            }
        }

        public bool RangeIsLogarithmic
        {
            get
            {
                return Properties.RangeIsLogarithmic;
            }

            set
            {
                Properties.RangeIsLogarithmic = value;
                OnPropertyChanged("StopsConfiguration");
                OnPropertyChanged("SelectedStop");
            }
        }

        [CLSCompliant(false)]
        public ObservableCollection<ColorStop> ColorStopsCollection
        {
            get
            {
                return Properties.ColorStopsCollection;
            }
            set
            {
                Properties.ColorStopsCollection = value;
            }
        }

        [CLSCompliant(false)]
        public ColorStopDataObject SelectedStop
        {
            get
            {
                return Properties.SelectedStop;
            }

            set
            {
                Properties.SelectedStop = value;
                SetTextBoxesStatus();
                OnPropertyChanged("SelectedStop");
            }
        }

        [CLSCompliant(false)]
        public ColorStop SelectedOriginalStop { get; set; }

        /// <summary>
        /// Each read builds a new collection holding the stops in reverse order, so editing the
        /// returned collection does not change Properties; the setter stores the given collection
        /// as it is.
        /// </summary>
        public ObservableCollection<ColorStopDataObject> StopsConfiguration
        {
            get
            {
                return new ObservableCollection<ColorStopDataObject>(Properties.StopsConfiguration.Reverse());
            }

            set
            {
                Properties.StopsConfiguration = value;
            }
        }

        public int NumberOfRanges
        {
            get
            {
                return Properties.NumberOfRanges;
            }

            // Changing the count rebuilds the colour stops from scratch through the view model
            // rather than just reloading them.
            set
            {
                Properties.NumberOfRanges = value;
                ControlViewModel.InitColorStopsCollection();
                OnPropertyChanged("StopsConfiguration");
                OnPropertyChanged("SelectedStop");
            }
        }

        public ColorStopMappingMode MappingMode
        {
            get
            {
                return Properties.MappingMode;
            }

            // Mapping mode and transition only affect how existing stops are drawn, so the view
            // model reloads them without rebuilding.
            set
            {
                Properties.MappingMode = value;
                ControlViewModel.ReloadColorStopsCollection();
            }
        }

        public ColorStopTransition Transition
        {
            get
            {
                return Properties.Transition;
            }

            set
            {
                Properties.Transition = value;
                ControlViewModel.ReloadColorStopsCollection();
            }
        }

        public double ScalingFactor
        {
            get
            {
                return Properties.ScalingFactor;
            }

            set
            {
                Properties.ScalingFactor = value;
            }
        }

        public double ScalingOffset
        {
            get
            {
                return Properties.ScalingOffset;
            }

            set
            {
                Properties.ScalingOffset = value;
            }
        }

        public string ScalingFormat
        {
            get
            {
                return Properties.ScalingFormat;
            }
            // Null or empty text is ignored and the previous format kept.
            set
            {
                if (!String.IsNullOrEmpty(value))
                    Properties.ScalingFormat = value;
            }
        }

        public int DecimalPlaces
        {
            get
            {
                return Properties.DecimalPlaces;
            }

            set
            {
                Properties.DecimalPlaces = value;
            }
        }

        public int LeadingZeroes
        {
            get
            {
                return Properties.LeadingZeroes;
            }

            set
            {
                Properties.LeadingZeroes = value;
            }
        }

        #endregion

        #region METHODS
        
        /// <summary>
        /// Makes the control its own binding source; Init calls this from the constructor before
        /// Properties is assigned.
        /// </summary>
        public void InitProperties()
        {
            DataContext = this;
        }

        #endregion

        #region EVENTS

        public event PropertyChangedEventHandler PropertyChanged;
        private bool ThrowOnInvalidPropertyName { get; set; }

        #endregion

        #region METHODS

        /// <summary>
        /// Commits the range limit text boxes through Update_Values.
        /// </summary>
        public void OnClose()
        {//Invoked whenever the menu is closing
            Update_Values();
        }

        public void Update_Values()
        {
            double result;
            double min;
            // Min is applied first when the new max is not above the old min, so a range moved
            // wholly below the old one is kept. Text that fails to parse leaves that limit unchanged.
            bool hasMin = double.TryParse(ctrRangeMin.Text, out min);
            // Example: old range 10..20, new text min 0 and max 5; 5 is not above 10, so RangeMin
            // becomes 0 first, and RangeMax = 5 then passes its check. Without this step RangeMax
            // would reject 5.
            if (hasMin && double.TryParse(ctrRangeMax.Text, out result) && result <= RangeMin)
            {
                RangeMin = min;
            }
            // Moving the range upward, say 10..20 to 30..40, skips the block above: RangeMax
            // becomes 40, then RangeMin = 30 passes because 30 < 40.
            if (double.TryParse(ctrRangeMax.Text, out result))
            {
                RangeMax = result;
            }

            if (hasMin)
            {
                RangeMin = min;
            }
        }

        /// <summary>
        /// When status is true the reverse and logarithmic-scale checkboxes and their labels are
        /// collapsed; otherwise all four are shown.
        /// </summary>
        private void SetSpecialProperties(bool status)
        {
            if (status == true)
            {
                chkReverse.Visibility = Visibility.Collapsed;
                txtReverse.Visibility = Visibility.Collapsed;
                chkLogarithmicScale.Visibility = Visibility.Collapsed;
                txtLogarithmicScale.Visibility = Visibility.Collapsed;
            }
            else
            {
                chkReverse.Visibility = Visibility.Visible;
                txtReverse.Visibility = Visibility.Visible;
                chkLogarithmicScale.Visibility = Visibility.Visible;
                txtLogarithmicScale.Visibility = Visibility.Visible;
            }
        }

        private void Init()
        {
            InitProperties();
            //set property changed event for the color editor
            ctrColorEdit.ColorChanged += CtrColorEdit_ColorChanged;
        }

        /// <summary>
        /// A colour edit changes stop colours only, so stops are reloaded and StopsConfiguration
        /// re-announced without touching the selection.
        /// </summary>
        private void CtrColorEdit_ColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ControlViewModel.ReloadColorStopsCollection();
            OnPropertyChanged("StopsConfiguration");
        }

        /// <summary>
        /// Applies the range-start text as the selected stop's offset as it is typed. Text that is
        /// not a whole number, such as "12.5", is ignored.
        /// </summary>
        private void CtrRangeStart_TextChanged(object sender, TextChangedEventArgs e)
        {
            int result;
            if ((sender as TextBox) != null && int.TryParse(ctrRangeStart.Text, out result) && SelectedStop != null)
            {
                SelectedStop.Offset = result;
                UpdateColors();
                OnPropertyChanged("SelectedStop");
                OnPropertyChanged("StopsConfiguration");
            }
        }

        /// <summary>
        /// Focusing an offset box selects the stop bound to it, so later KeyUp and TextChanged
        /// edits apply to that stop; Handled stops the routed event from going further.
        /// </summary>
        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBox txtBox = (TextBox)sender;
            if (txtBox != null && txtBox.DataContext is ColorStopDataObject)
            {
                SelectedStop = (ColorStopDataObject)txtBox.DataContext;

                // This moves the caret to the end of the text
                txtBox.CaretIndex = txtBox.Text.Length;
            }
            e.Handled = true;
        }

        /// <summary>
        /// The stop is reselected before committing, so the offset lands on the stop this box is
        /// bound to even if the selection has moved.
        /// </summary>
        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox txtBox = (TextBox)sender;
            if (txtBox != null && txtBox.DataContext is ColorStopDataObject)
            {

                SelectedStop = (ColorStopDataObject)txtBox.DataContext;

                int result;
                if (int.TryParse(txtBox.Text, out result) && SelectedStop != null)
                {
                    SelectedStop.Offset = result;
                    UpdateColors();
                    OnPropertyChanged("SelectedStop");
                    OnPropertyChanged("StopsConfiguration");
                }
            }
            e.Handled = true;
        }

        /// <summary>
        /// Enter commits the offset to SelectedStop, which the box's GotFocus handler has already
        /// set to its own stop.
        /// </summary>
        private void TextBox_KeyUp(object sender, KeyEventArgs e)
        {
            TextBox txtBox = (TextBox)sender;
            int result;
            if (txtBox != null && txtBox.DataContext is ColorStopDataObject && e.Key == Key.Enter
                    && int.TryParse(txtBox.Text, out result) && SelectedStop != null)
            {
                SelectedStop.Offset = result;
                UpdateColors();
                OnPropertyChanged("SelectedStop");
                OnPropertyChanged("StopsConfiguration");
            }
            e.Handled = true;
        }
        /// <summary>
        /// This function is used in order to set the status of range textboxes
        /// </summary>
        private void SetTextBoxesStatus()
        {
            
            // IndexOf searches the fresh reversed copy; a selection not found gives -1, which
            // leaves the range-start box enabled.
            int index = StopsConfiguration.IndexOf(Properties.SelectedStop);
            ctrRangeStart.IsEnabled = true;

            switch(index)
            {
                case 1:
                    ctrRangeStart.IsEnabled = true;
                    break;
                // The stop at index 2 of the reversed list gets a fixed start, so its range-start
                // box is disabled.
                case 2:
                    ctrRangeStart.IsEnabled = false;
                    break;
                case 0:
                    break;
                default:
                    break;
            }
        }

        private void UpdateColors()
        {
            ControlViewModel.ReloadColorStopsCollection();
        }

        /// <summary>
        /// The handler is copied to a local so the null check and the call use the same delegate.
        /// </summary>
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
        /// Conditional("DEBUG") means calls to this method are dropped from non-DEBUG builds. An
        /// unknown name only throws when ThrowOnInvalidPropertyName is set.
        /// </summary>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        private void VerifyPropertyName(String propertyName)
        {
            // Verify that the property name matches a real,
            // public, instance property on this object.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;

                if (ThrowOnInvalidPropertyName)
                    throw new System.Exception(msg);
            }
        }

        #endregion
    }
}
