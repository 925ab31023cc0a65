/*
 * Backs the property editor for a repeat button. Its bound properties forward to the
 * IRepeatButtonProperties object from the constructor, and only the repeat interval is checked,
 * with rejected input reverted in its text box. The font family is handled outside the bindings:
 * the constructor selects the stored font in the picker, and the picker's selection handler writes
 * any new choice back to the wrapped object.
 */
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Media;
using Caltalix.Ucprobe.Infrastructure.View.CustomControls;

namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Writable
{
    /// <summary>
    /// Interaction logic for RepeatButtonProperties.xaml
    /// </summary>
    public partial class RepeatButtonProperties : UserControl, IRepeatButtonProperties
    {
        #region Constants
        /// <summary>
        /// Smallest interval the Interval setter accepts; smaller entries are refused and the
        /// displayed text is restored.
        /// </summary>
        private const double MinIntervalValue = 100.0;
        #endregion Constants

        #region Constructor
        /// <summary>
        /// Default Constructor
        /// </summary>
        public RepeatButtonProperties(IRepeatButtonProperties buttonProperties, CustomDiagramNode customDiagramNode)
        {
            // Must precede SetFontsPickerProperties, which uses the picker element created here.
            InitializeComponent();

            ButtonProperties = buttonProperties;
            InitProperties();
            // Runs after ButtonProperties is assigned, because it reads the stored font from that
            // object.
            SetFontsPickerProperties();
        }
        #endregion

        #region IMomentaryButtonProperties Members
        public double ValueToWrite
        {
            get { return ButtonProperties.ValueToWrite; }
            set { ButtonProperties.ValueToWrite = value; }
        }

        public double Interval
        {
            get { return ButtonProperties.Interval; }
            set
            {
                // A value below 100 is not stored, and the text box is reset to the stored
                // interval. For example, typing 50 while 250 is stored puts "250" back.
                // InvariantCulture keeps the decimal separator a period whatever the user's
                // locale.
                if (value >= MinIntervalValue)
                    ButtonProperties.Interval = value;
                else txtInterval.Text = ButtonProperties.Interval.ToString(CultureInfo.InvariantCulture);
            }
        }

        public string ButtonLabel
        {
            get { return ButtonProperties.ButtonLabel; }
            set { ButtonProperties.ButtonLabel = value; }
        }
        #endregion

        #region Private Members
        private IRepeatButtonProperties ButtonProperties { get; set; }
        private CustomDiagramNode Node { get; set; }
        #endregion Private Members

        #region XML Serialization Methods
        public string LabelOnValue
        {
            get { return ButtonProperties.LabelOnValue; }
            set { ButtonProperties.LabelOnValue = value; }
        }

        /// <summary>
        /// OffLabel property
        /// </summary>
        /// <value>The off label.</value>
        public string LabelOffValue
        {
            get { return ButtonProperties.LabelOffValue; }
            set { ButtonProperties.LabelOffValue = value; }
        }

        public double FontSize
        {
            get { return ButtonProperties.FontSize; }
            set { ButtonProperties.FontSize = value; }
        }

        public FontFamily FontFamily
        {
            get { return ButtonProperties.FontFamily; }
            set { ButtonProperties.FontFamily = value; }
        }

        public Brush FontColor
        {
            get { return ButtonProperties.FontColor; }
            set { ButtonProperties.FontColor = value; }
        }

        public bool ShowButtonTypeLabel
        {
            get { return ButtonProperties.ShowButtonTypeLabel; }
            set { ButtonProperties.ShowButtonTypeLabel = value; }
        }

        public Brush OnColor
        {
            get { return ButtonProperties.OnColor; }
            set { ButtonProperties.OnColor = value; }
        }

        public Brush OffColor
        {
            get { return ButtonProperties.OffColor; }
            set { ButtonProperties.OffColor = value; }
        }

        public void InitProperties()
        {
            this.DataContext = this;
        }

        // Sets the font picker control properties from object
        private void SetFontsPickerProperties()
        {
            // Shows the stored font as the picker's current selection when the panel opens.
            ctrLabelFontFamilyValue.SelectedItem = ButtonProperties.FontFamily;
        }

        //Called when font family is changed
        private void CtrLabelFontFamilyValue_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Writes the picked font straight to the wrapped object; if the selected item is not a
            // FontFamily, the as cast stores null.
            ButtonProperties.FontFamily = (sender as CustomFontFamiliesPicker).SelectedItem as FontFamily;
        }

        #endregion XML Serialization Methods
    }
}
