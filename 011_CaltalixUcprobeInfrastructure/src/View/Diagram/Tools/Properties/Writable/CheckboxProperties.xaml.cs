/*
 * Edits the settings of a diagram toggle button through a WPF user control that keeps no values of
 * its own. Every public property reads and writes the IToggleButtonProperties object handed to the
 * constructor, so an edit lands on that object as soon as a binding pushes it. The constructor
 * builds the XAML tree, stores the wrapped object, and makes the control its own DataContext so
 * the XAML bindings resolve against these pass-through properties. It then seeds the font picker.
 * The font family is handled apart from the bindings: the picker's selection is set from the
 * stored font, and its SelectionChanged handler writes the choice back.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Caltalix.Ucprobe.Infrastructure.View.CustomControls;

namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Writable
{
    /// <summary>
    /// Interaction logic for CheckboxProperties.xaml
    /// </summary>
    public partial class CheckboxProperties : System.Windows.Controls.UserControl, IToggleButtonProperties, IWritableButtonProperties
    {
        #region Public methods

        #region Constructor

        /// <summary>
        /// Order matters here. ButtonProperties must be set before InitProperties assigns the
        /// DataContext, because the bindings then read through it, and a null wrapped object would
        /// throw from every getter. The font picker can only be seeded after InitializeComponent
        /// has created it.
        /// </summary>
        public CheckboxProperties(IToggleButtonProperties buttonProperties, CustomDiagramNode customDiagramNode)
        {
            this.InitializeComponent();
            
            this.ButtonProperties = buttonProperties;
            this.InitProperties();
            SetFontsPickerProperties();
        }
        #endregion Constructor

        #region ToggleOnValue

        public double ToggleOnValue {
            get {
                return this.ButtonProperties.ToggleOnValue;
            }
            set {
                this.ButtonProperties.ToggleOnValue = value;
            }
        }

        #endregion ToggleOnValue

        #region ToggleOffValue

        public double ToggleOffValue {
            get {
                return this.ButtonProperties.ToggleOffValue;
            }
            set {
                this.ButtonProperties.ToggleOffValue = value;
            }
        }

        #endregion ToggleOffValue

        #region ButtonLabel

        public string ButtonLabel {
            get {
                return this.ButtonProperties.ButtonLabel;
            }
            set {
                this.ButtonProperties.ButtonLabel = value;
            }
        }

        #endregion ButtonLabel

        #endregion Public methods

        #region Properties

        /// <summary>
        /// The wrapped settings object that every public property delegates to. It is assigned only
        /// in the constructor.
        /// </summary>
        private IToggleButtonProperties ButtonProperties { get; set; }
        private CustomDiagramNode Node { get; set; }

        #region LabelOnValue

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
        #endregion LabelOnValue

        #region LabelOffValue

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
        #endregion LabelOffValue

        #region FontSize

        /// <summary>
        /// Without the new keyword this still hides the control's inherited FontSize. Code typed as
        /// CheckboxProperties reaches the wrapped value, while code typed as Control reaches the
        /// control's own font size.
        /// </summary>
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
        #endregion FontSize

        #region FontFamily

        /// <summary>
        /// This likewise hides the inherited FontFamily. Only references typed as
        /// CheckboxProperties reach the wrapped button's font.
        /// </summary>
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
        #endregion FontFamily

        #region FontColor

        public System.Windows.Media.Brush FontColor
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
        #endregion FontColor

        #region ShowButtonTypeLabel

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
        #endregion ShowButtonTypeLabel

        #region OnColor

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
        #endregion OnColor

        #region OffColor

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
        #endregion OffColor

        #endregion Properties

        #region Internal methods

        public void InitProperties()
        {
            // Making the control its own DataContext points the XAML bindings at the pass-through
            // properties above rather than at the wrapped object directly.
            this.DataContext = this;
        }
        #endregion Internal methods

        #region Internal logic

        private void SetFontsPickerProperties()
        {
            // Selecting the stored font may itself raise SelectionChanged. In that case the
            // handler below writes the same font back, leaving the wrapped value as it was.
            ctrLabelFontFamilyValue.SelectedItem = this.ButtonProperties.FontFamily;
        }

        private void CtrLabelFontFamilyValue_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Because of the as casts, a cleared selection or one that is not a FontFamily stores
            // null as the font family. A sender of any other type throws NullReferenceException.
            this.ButtonProperties.FontFamily = (sender as CustomFontFamiliesPicker).SelectedItem as FontFamily;
        }
        #endregion Internal logic
    }
}
