/*
 * Provides a WPF panel for editing a push button's settings. These include the values sent for the
 * toggle on and off states, the label texts, the font and the on and off colours. Each public
 * property reads and writes the IPushButtonProperties passed to the constructor, so changes take
 * effect on that object as soon as a binding pushes them. The DataContext is the panel itself. The
 * font family picker is preselected from the wrapped object, and its selection changes are written
 * straight back.
 */
namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Writable
{
    #region Using Directives
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    using Caltalix.Ucprobe.Infrastructure.View.CustomControls;
    #endregion

    /// <summary>
    /// Interaction logic for PushButtonProperties.xaml
    /// </summary>
    public partial class PushButtonProperties : UserControl, IPushButtonProperties
    {
        #region Constructor
        /// <summary>
        /// InitializeComponent creates the font picker, and ButtonProperties must be set before the
        /// picker is seeded from it.
        /// </summary>
        public PushButtonProperties(IPushButtonProperties buttonProperties, CustomDiagramNode customDiagramNode)
        {
            this.InitializeComponent();
            this.ButtonProperties = buttonProperties;
            this.InitProperties();
            this.SetFontsPickerProperties();
        }
        #endregion

        #region IPushButtonProperties Implementation

        /// <summary>
        /// ToggleOnValue and ToggleOffValue are the numeric values held for the button's on and off
        /// states; they are forwarded without any range check.
        /// </summary>
        public double ToggleOnValue 
        {
            get
            {
                return this.ButtonProperties.ToggleOnValue;
            }
            set
            {
                this.ButtonProperties.ToggleOnValue = value;
            }
        }

        public double ToggleOffValue
        {
            get
            {
                return this.ButtonProperties.ToggleOffValue;
            }
            set
            {
                this.ButtonProperties.ToggleOffValue = value;
            }
        }

        public string ButtonLabel
        {
            get
            {
                return this.ButtonProperties.ButtonLabel;
            }
            set
            {
                this.ButtonProperties.ButtonLabel = value;
            }
        }

        /// <summary>
        /// The wrapped settings object that owns every value this panel shows and edits.
        /// </summary>
        private IPushButtonProperties ButtonProperties { get; set; }
        #endregion

        #region Private Variables
        private CustomDiagramNode Node { get; set; }
        #endregion

        #region Properties
        /// <summary>
        /// LabelOnValue and LabelOffValue are separate texts for the two states, next to the single
        /// ButtonLabel.
        /// </summary>
        public string LabelOnValue
        {
            get
            {
                return this.ButtonProperties.LabelOnValue;
            }
            set
            {
                this.ButtonProperties.LabelOnValue = value;
            }
        }

        public string LabelOffValue
        {
            get
            {
                return this.ButtonProperties.LabelOffValue;
            }
            set
            {
                this.ButtonProperties.LabelOffValue = value;
            }
        }

        public double FontSize
        {
            get
            {
                return this.ButtonProperties.FontSize;
            }
            set
            {
                this.ButtonProperties.FontSize = value;
            }
        }

        public FontFamily FontFamily
        {
            get
            {
                return this.ButtonProperties.FontFamily;
            }
            set
            {
                this.ButtonProperties.FontFamily = value;
            }
        }

        public Brush FontColor
        {
            get
            {
                return this.ButtonProperties.FontColor;
            }
            set
            {
                this.ButtonProperties.FontColor = value;
            }
        }

        public bool ShowButtonTypeLabel
        {
            get
            {
                return this.ButtonProperties.ShowButtonTypeLabel;
            }
            set
            {
                this.ButtonProperties.ShowButtonTypeLabel = value;
            }
        }

        public Brush OnColor
        {
            get
            {
                return this.ButtonProperties.OnColor;
            }
            set
            {
                this.ButtonProperties.OnColor = value;
            }
        }

        public Brush OffColor
        {
            get
            {
                return this.ButtonProperties.OffColor;
            }
            set
            {
                this.ButtonProperties.OffColor = value;
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Setting the DataContext to this panel routes each binding through the forwarding
        /// properties into ButtonProperties.
        /// </summary>
        public void InitProperties()
        {
            this.DataContext = this;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Seeds the picker with the stored family so it opens on the current setting.
        /// </summary>
        private void SetFontsPickerProperties()
        {
            this.ctrLabelFontFamilyValue.SelectedItem = this.ButtonProperties.FontFamily;
        }
        #endregion

        /// <summary>
        /// Stores the new family at once; the "as" cast yields null if the selected item isn't a
        /// FontFamily.
        /// </summary>
        private void CtrLabelFontFamilyValue_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.ButtonProperties.FontFamily = (sender as CustomFontFamiliesPicker).SelectedItem as FontFamily;
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void ComboBox_Loaded(object sender, RoutedEventArgs e)
        {

        }
    }
}
