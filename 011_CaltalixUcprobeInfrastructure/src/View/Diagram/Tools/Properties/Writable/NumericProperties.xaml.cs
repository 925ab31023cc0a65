/*
 * A WPF property panel for a numeric up-down control that forwards each public property straight
 * to an INumericUpDownProperties object. It is its own DataContext, so bindings read and write
 * through the wrapped object, with no checks of their own.
 */
using System.ComponentModel;
using System.Windows.Controls;

namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Writable
{
    /// <summary>
    /// Interaction logic for NumericUpDownProperties.xaml
    /// </summary>
    public partial class NumericUpDownProperties : UserControl, INumericUpDownProperties, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged after a null check. The forwarding setters below do not call it,
        /// so this panel announces no changes itself.
        /// </summary>
        public void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        #region Public properties
        /// <summary>
        /// Wrapped object holding every value; it is set in the constructor, and any accessor used
        /// before that would dereference null.
        /// </summary>
        private INumericUpDownProperties Properties { get; set; }


        public bool IsScrollingOnCircle
        {
            get
            {
                return this.Properties.IsScrollingOnCircle;
            }
            set
            {
                this.Properties.IsScrollingOnCircle = value;
            }
        }

        /// <summary>
        /// Validation modes come from Syncfusion.Windows.Shared and are passed through unchanged.
        /// </summary>
        public Syncfusion.Windows.Shared.MaxValidation Max_Validation
        {
            get
            {
                return this.Properties.Max_Validation;
            }
            set
            {
                this.Properties.Max_Validation = value;
            }
        }

        public Syncfusion.Windows.Shared.MinValidation Min_Validation
        {
            get
            {
                return this.Properties.Min_Validation;
            }
            set
            {
                this.Properties.Min_Validation = value;
            }
        }

        public bool UseNullOption
        {
            get
            {
                return this.Properties.UseNullOption;
            }
            set
            {
                this.Properties.UseNullOption = value;
            }
        }

        /// <summary>
        /// No clamping here: Value is stored as given, even outside MinimumValue and MaximumValue,
        /// and nothing stops the minimum from exceeding the maximum.
        /// </summary>
        public double Value
        {
            get
            {
                return this.Properties.Value;
            }
            set
            {
                this.Properties.Value = value;
            }
        }

        public double MinimumValue
        {
            get
            {
                return this.Properties.MinimumValue;
            }
            set
            {
                this.Properties.MinimumValue = value;
            }
        }

        public double MaximumValue
        {
            get
            {
                return this.Properties.MaximumValue;
            }
            set
            {
                this.Properties.MaximumValue = value;
            }
        }

        public bool EnableExtendedScrolling
        {
            get
            {
                return this.Properties.EnableExtendedScrolling;
            }
            set
            {
                this.Properties.EnableExtendedScrolling = value;
            }
        }

        public bool EnableRangeAdorner
        {
            get
            {
                return this.Properties.EnableRangeAdorner;
            }
            set
            {
                this.Properties.EnableRangeAdorner = value;
            }
        }

        /// <summary>
        /// Step is forwarded as given, with no check for zero or negative values.
        /// </summary>
        public double Step
        {
            get
            {
                return this.Properties.Step;
            }
            set
            {
                this.Properties.Step = value;
            }
        }

        /// <summary>
        /// IsReadOnly is only stored on the wrapped object; nothing in this panel reads it.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return this.Properties.IsReadOnly;
            }
            set
            {
                this.Properties.IsReadOnly = value;
            }
        }
        #endregion

        public NumericUpDownProperties(INumericUpDownProperties properties)
        {
            // Builds the XAML controls before the DataContext is attached.
            InitializeComponent();
            // Properties is assigned before DataContext, so the first binding pass reads from a
            // set object rather than dereferencing null.
            this.Properties = properties;
            this.DataContext = this;
        }
    }

}
