/*
 * Provides a WPF panel for editing a text tool's label styling and number-scaling settings. Every
 * public property reads and writes straight through to the ITextToolProperties passed to the
 * constructor, so the panel holds no values of its own. The DataContext is the panel itself, so
 * the XAML bindings go through those forwarding properties. The font family picker writes its
 * selection through as soon as it changes. The other inputs are copied back in one pass when the
 * panel closes, and any text that fails to parse leaves the earlier value in place.
 */
namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.TextTool
{
    #region Using Directives
    using System.Windows.Controls;
    using System.Windows;
    using System.Windows.Media;
    using Caltalix.Ucprobe.Infrastructure.View.CustomControls;
    #endregion
    public partial class TextToolProperties : UserControl, ITextToolProperties, ICloseableControl
    {
        #region Constructor
        /// <summary>
        /// InitializeComponent has to run first, because it creates the named controls that
        /// SetFontsPickerProperties and Update_Values use.
        /// </summary>
        public TextToolProperties(ITextToolProperties properties)
        {
            this.InitializeComponent();
            // Properties is assigned before Init sets the DataContext, because the bindings read
            // through it at once.
            this.Properties = properties;
            this.Init();
            // Runs after Properties is assigned, because it reads the current font family from the
            // wrapped object to preselect it in the picker.
            this.SetFontsPickerProperties();
        }
        #endregion
        #region Public Properties
        /// <summary>
        /// Label Background Value
        /// </summary>
        public Brush BackgroundValue
        {
            get
            {
                return this.Properties.BackgroundValue;
            }
            set
            {
                this.Properties.BackgroundValue = value;
            }
        }

        /// <summary>
        /// Font Family for the Label
        /// </summary>
        public FontFamily FontFamilyValue
        {
            get
            {
                return this.Properties.FontFamilyValue;
            }
            set
            {
                this.Properties.FontFamilyValue = value;
            }
        }

        /// <summary>
        /// Gets or Sets the font size for the Text
        /// </summary>
        public double FontSizeValue
        {
            get
            {
                return this.Properties.FontSizeValue;
            }
            set
            {
                this.Properties.FontSizeValue = value;
            }
        }

        public FontStyle FontStyleValue
        {
            get
            {
                return this.Properties.FontStyleValue;
            }
            set
            {
                this.Properties.FontStyleValue = value;
            }
        }

        public FontWeight FontWeightValue
        {
            get
            {
                return this.Properties.FontWeightValue;
            }
            set
            {
                this.Properties.FontWeightValue = value;
            }
        }

        public Brush ForegroundValue
        {
            get
            {
                return this.Properties.ForegroundValue;
            }
            set
            {
                this.Properties.ForegroundValue = value;
            }
        }

        public TextAlignment TextAlignmentValue
        {
            get
            {
                return this.Properties.TextAlignmentValue;
            }
            set
            {
                this.Properties.TextAlignmentValue = value;
            }
        }

        public bool IsThousandSeparatorEnabled
        {
            get
            {
                return this.Properties.IsThousandSeparatorEnabled;
            }
            set
            {
                this.Properties.IsThousandSeparatorEnabled = value;
            }
        }

        public double ScalingFactor
        {
            get
            {
                return this.Properties.ScalingFactor;
            }
            set
            {
                this.Properties.ScalingFactor = value;
            }
        }

        public double ScalingOffset
        {
            get
            {
                return this.Properties.ScalingOffset;
            }
            set
            {
                this.Properties.ScalingOffset = value;
            }
        }

        public string ScalingFormat
        {
            get
            {
                return this.Properties.ScalingFormat;
            }
            // A null or empty format is ignored, so clearing the input keeps the previous format
            // instead of storing an empty one.
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    this.Properties.ScalingFormat = value;
                }
            }
        }

        public int DecimalPlaces
        {
            get
            {
                return this.Properties.DecimalPlaces;
            }
            set
            {
                this.Properties.DecimalPlaces = value;
            }
        }

        public int LeadingZeroes
        {
            get
            {
                return this.Properties.LeadingZeroes;
            }
            set
            {
                this.Properties.LeadingZeroes = value;
            }
        }

        public bool IsVerticalText
        {
            get
            {
                return this.Properties.IsVerticalText;
            }
            set
            {
                this.Properties.IsVerticalText = value;
            }
        }
        #endregion

        /// <summary>
        /// The wrapped settings object, which owns all the values shown here; every public property
        /// is a thin pass-through to it.
        /// </summary>
        private ITextToolProperties Properties { get; set; }

        #region Private Methods
        /// <summary>
        /// Binding to the panel itself means each edit made through a binding lands in the wrapped
        /// object through the forwarding setters.
        /// </summary>
        public void InitProperties()
        {
            this.DataContext = this;
        }

        /// <summary>
        /// Called when the hosting dialog closes, and commits whatever the inputs currently show.
        /// </summary>
        public void OnClose()
        {
            this.Update_Values();
        }

        /// <summary>
        /// Style, weight and alignment are unboxed from SelectedItem into value types, so each of
        /// those lists must have a selection here; the font family cast is to a reference type and
        /// simply passes a null selection on.
        /// </summary>
        public void Update_Values()
        {
            this.BackgroundValue = this.ctrLabelBackgroundValue.SelectedBrush;
            this.FontFamilyValue = (FontFamily)this.ctrLabelFontFamilyValue.SelectedItem;
            this.FontStyleValue = (FontStyle)this.ctrLabelFontStyleValue.SelectedItem;
            this.FontWeightValue = (FontWeight)this.ctrLabelFontWeightValue.SelectedItem;
            this.ForegroundValue = this.ctrLabelForegroundValue.SelectedBrush;
            this.TextAlignmentValue = (TextAlignment)this.ctrLabelTextAlignmentValue.SelectedItem;

            double temp;
            // The text is parsed with the current culture; "14" stores 14, while "14pt" fails, and
            // FontSizeValue keeps its old value. The scaling factor and offset below follow the
            // same rule.
            if (double.TryParse(this.ctrLabelFontSizeValue.Text, out temp))
            {
                this.FontSizeValue = temp;
            }

            // Scaling Factor
            if (double.TryParse(this.ctrScalingFactor.Text, out temp))
            {
                this.ScalingFactor = temp;
            }

            // Scaling Offset
            if (double.TryParse(this.ctrScalingOffset.Text, out temp))
            {
                this.ScalingOffset = temp;
            }

            // Decimal places.
            int integerValue;
            // The control's value goes through its string form, so only a text that parses as a
            // whole integer is stored; a value like "2.5" fails and DecimalPlaces is left
            // unchanged.
            if (int.TryParse(this.ctrDecimalPlaces.Value.ToString(), out integerValue))
            {
                this.DecimalPlaces = integerValue;
            }

            // Leading zeros.
            if (int.TryParse(this.ctrLeadingZeroes.Value.ToString(), out integerValue))
            {
                this.LeadingZeroes = integerValue;
            }
        }

        /// <summary>
        /// Kept as a separate step so the constructor reads the same way as the other property
        /// panels.
        /// </summary>
        private void Init()
        {
            this.InitProperties();
        }

        /// <summary>
        /// Preselects the picker with the wrapped object's current family so the panel opens
        /// showing the existing setting.
        /// </summary>
        private void SetFontsPickerProperties()
        {
            this.ctrLabelFontFamilyValue.SelectedItem = this.Properties.FontFamilyValue;
        }
        #endregion

        /// <summary>
        /// Writes the selection through immediately rather than waiting for Update_Values; the "as"
        /// cast stores null if the selected item isn't a FontFamily.
        /// </summary>
        private void CtrLabelFontFamilyValue_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.Properties.FontFamilyValue = (sender as CustomFontFamiliesPicker).SelectedItem as FontFamily;
        }
    }
}
