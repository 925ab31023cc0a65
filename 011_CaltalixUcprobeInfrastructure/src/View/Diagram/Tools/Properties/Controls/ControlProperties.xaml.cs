/*
 * A WPF property panel for a gauge-style control that forwards every public property to an
 * IControlProperties object given to the constructor and keeps no values of its own. The panel is
 * its own DataContext, so XAML bindings read through these wrappers. Range limits are guarded so
 * the minimum stays below the maximum, and ScalingFormat ignores empty text. Typed input reaches
 * the wrapped object when OnClose runs Update_Values, which parses the text boxes and skips any
 * that fail to parse.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using ComponentArt.Win.DataVisualization.Gauges;

namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Controls
{
    /// <summary>
    /// Interaction logic for ControlProperties.xaml
    /// </summary>
    [System.CLSCompliant(false)]
    public partial class ControlProperties : UserControl, IControlProperties
    {
        public ControlProperties(IControlProperties properties)
        {
            // InitializeComponent must run first so the named controls that Update_Values reads
            // exist; Init then makes the panel its own DataContext.
            InitializeComponent();
            Init();

            // Every property accessor goes through Properties, so none of them can be used until
            // this assignment has run.
            Properties = properties;
        }

        

        #region Public properties
        public double RangeMax
        {
            get
            {
                return Properties.RangeMax;
            }

            set
            {
                // A maximum is accepted only when it is strictly above the current minimum;
                // otherwise the current maximum is written back, so with a range of 0..10, setting
                // 0 or -5 leaves 10.
                if (value > RangeMin)
                {
                    Properties.RangeMax = value;
                }
                else
                {
                    Properties.RangeMax = RangeMax;
                }
            }
        }

        public double RangeMin
        {
            get
            {
                return Properties.RangeMin;
            }

            set
            {
                // Mirror of RangeMax: with a range of 0..10, setting 10 or 15 as the minimum keeps
                // 0, while 9.5 is accepted.
                if (value < RangeMax)
                {
                    Properties.RangeMin = value;
                }
                else
                {
                    Properties.RangeMin = RangeMin;
                }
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
            }
        }

        [System.CLSCompliant(false)]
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

        [System.CLSCompliant(false)]
        public ColorStopDataObject SelectedStop
        {
            get
            {
                return Properties.SelectedStop;
            }

            set
            {
                 Properties.SelectedStop = value;
            }
        }

        [System.CLSCompliant(false)]
        public ColorStop SelectedOriginalStop
        {
            get
            {
                return Properties.SelectedOriginalStop;
            }

            set
            {
                
                 Properties.SelectedOriginalStop = value;
            }
        }

        public ObservableCollection<ColorStopDataObject> StopsConfiguration
        {
            get
            {
                return Properties.StopsConfiguration;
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

            set
            {
                 Properties.NumberOfRanges = value;
            }
        }

        public ColorStopMappingMode MappingMode
        {
            get
            {
                return Properties.MappingMode;
            }

            set
            {
                 Properties.MappingMode = value;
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

            set
            {
                // Null or empty text is ignored, so the existing format stays in place.
                if (!string.IsNullOrEmpty(value))
                {
                    Properties.ScalingFormat = value;
                }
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

        #region Private properties
        /// <summary>
        /// Wrapped object that holds all values; it is set in the constructor and the private
        /// setter is not used anywhere else.
        /// </summary>
        private IControlProperties Properties { get; set; }
        #endregion

        #region Public methods
        public void InitProperties()
        {
            // XAML bindings resolve against this panel, whose properties read through to
            // Properties.
            this.DataContext = this;
        }

        public void OnClose()
        {
            // Closing the panel commits the typed values through Update_Values.
            Update_Values();
        }

        /// <summary>
        /// Bindings are OneWay, so this method is the only path back to Properties, and unparseable
        /// text is skipped. The minimum is set first when the entered maximum is not above the current
        /// minimum, and each is checked against the other's current value. Example: with a range of
        /// 0..10, entering -10..-5 sets -10 as the minimum, then -5 as the maximum, giving -10..-5.
        /// </summary>
        public void Update_Values()
        {
            double value;
            double min;
            int num;
            bool hasMin = double.TryParse(ctrRangeMin.Text, out min);
            // Second trace: with a range of 0..10, entering 20..30 fails this test because 30 is
            // not at or below 0. The maximum therefore becomes 30 first and the minimum 20
            // afterwards; setting 20 as the minimum first would be rejected, since 20 is not below
            // 10.
            if (hasMin && double.TryParse(ctrRangeMax.Text, out value) && value <= RangeMin)
            {
                RangeMin = min;
            }
            if (double.TryParse(ctrRangeMax.Text, out value))
            {
                RangeMax = value;
            }
            // Applied again after the maximum. In the case where the minimum was already written
            // above, this repeats an accepted value and changes nothing.
            if (hasMin)
            {
                RangeMin = min;
            }
            if (double.TryParse(ctrScalingFactor.Text, out value))
            {
                ScalingFactor = value;
            }
            if (double.TryParse(ctrScalingOffset.Text, out value))
            {
                ScalingOffset = value;
            }
            // Only a value whose text parses as an int is applied; any other value is skipped,
            // like unparseable text in the boxes above.
            if (int.TryParse(this.ctrDecimalPlaces.Value.ToString(), out num))
            {
                DecimalPlaces = num;
            }
            if (int.TryParse(this.ctrLeadingZeroes.Value.ToString(), out num))
            {
                LeadingZeroes = num;
            }
        }
        #endregion

        #region Private methods
        private void Init()
        {
            InitProperties();
        }
        #endregion
    }
}
