/*
 * Backs the property editor for a toggle button. The bound on/off values, labels, colours and font
 * settings read and write straight through to the IToggleButtonProperties object from the
 * constructor. The font family is also kept in step with a font picker by hand: the constructor
 * selects the stored font, and the picker's selection handler writes any new choice back to the
 * wrapped object.
 */
using System.Windows.Controls;
using System.Windows.Media;
using Caltalix.Ucprobe.Infrastructure.View.CustomControls;

namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Writable
{
    /// <summary>
    /// Interaction logic for ToggleButtonProperties.xaml
    /// </summary>
    public partial class ToggleButtonProperties : UserControl, IToggleButtonProperties
    {
        #region Constructor
        /// <summary>
        /// Default Constructor
        /// </summary>
        public ToggleButtonProperties(IToggleButtonProperties buttonProperties, CustomDiagramNode customDiagramNode)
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

        #region IToggleButtonProperties Members
        /// <summary>
        /// The on and off values are forwarded without any check, unlike the interval in the repeat
        /// button editor.
        /// </summary>
        public double ToggleOnValue
        {
            get { return ButtonProperties.ToggleOnValue; }
            set { ButtonProperties.ToggleOnValue = value; }
        }

        public double ToggleOffValue
        {
            get { return ButtonProperties.ToggleOffValue; }
            set { ButtonProperties.ToggleOffValue = value; }
        }

        public string ButtonLabel
        {
            get { return ButtonProperties.ButtonLabel; }
            set { ButtonProperties.ButtonLabel = value; }
        }
        #endregion

        #region Private Members
        private IToggleButtonProperties ButtonProperties { get; set; }
        private CustomDiagramNode Node { get; set; }
        #endregion Private Members

        #region IXMLSerializable Methods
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
        /// <summary>
        /// Makes this control the binding source for its XAML, so the bindings reach the forwarding
        /// properties.
        /// </summary>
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

        #endregion IXMLSerializable Methods
    }
}
