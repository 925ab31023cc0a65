/*
 * Edits the display settings of a textbox diagram control through a user control whose properties
 * all delegate to the ITextboxControlProperties object given to the constructor. Bindings against
 * the control, which is its own DataContext, read those values. Edits are also committed in one
 * pass when the control closes: OnClose calls Update_Values, which copies every picker and field
 * into the wrapped object. That pass parses text and skips values that do not parse. The font
 * family is also written back as soon as the font picker's selection changes.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Caltalix.Ucprobe.Infrastructure.View.CustomControls;

namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Writable
{
    /// <summary>
    /// Interaction logic for TextboxControlProperties.xaml
    /// </summary>
    public partial class TextboxControlProperties : UserControl, ITextboxControlProperties, ICustomProperties, IScaleProperties, ICloseableControl
    {

        #region Constructor

        /// <summary>
        /// Properties is assigned before Init sets the DataContext, because the bindings read
        /// through it at once.
        /// </summary>
        public TextboxControlProperties(ITextboxControlProperties properties)
        {
            // InitializeComponent runs first so the named pickers exist. The font picker can be
            // seeded from the stored font only after Properties is set.
            InitializeComponent();

            this.Properties = properties;
            this.Init();
            SetFontsPickerProperties();

        }

        #endregion Constructor

        #region Properties

        #region BackgroundValue
        public Brush BackgroundValue {
            get {
                return this.Properties.BackgroundValue;
            }
            set {
                this.Properties.BackgroundValue = value;
            }
        }
        #endregion BackgroundValue

        #region FontFamilyValue

        public FontFamily FontFamilyValue {
            get {
                return this.Properties.FontFamilyValue;
            }
            set {
                this.Properties.FontFamilyValue = value;
            }
        }
        #endregion FontFamilyValue

        #region FontSizeValue

        public double FontSizeValue {
            get {
                return this.Properties.FontSizeValue;
            }
            set {
                this.Properties.FontSizeValue = value;
            }
        }
        #endregion FontSizeValue

        #region FontStyleValue

        public FontStyle FontStyleValue {
            get {
                return this.Properties.FontStyleValue;
            }
            set {
                this.Properties.FontStyleValue = value;
            }
        }
        #endregion FontStyleValue

        #region FontWeightValue

        public FontWeight FontWeightValue {
            get {
                return this.Properties.FontWeightValue;
            }
            set {
                this.Properties.FontWeightValue = value;
            }
        }
        #endregion FontWeightValue

        #region ForegroundValue

        public Brush ForegroundValue {
            get {
                return this.Properties.ForegroundValue;
            }
            set {
                this.Properties.ForegroundValue = value;
            }
        }
        #endregion ForegroundValue

        #region TextAlignmentValue

        public HorizontalAlignment TextAlignmentValue {
            get {
                return this.Properties.TextAlignmentValue;
            }
            set {
                this.Properties.TextAlignmentValue = value;
            }
        }

        #endregion TextAlignmentValue

        #region IsThousandSeparatorEnabled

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

        #endregion IsThousandSeparatorEnabled

        #region ScalingFactor
        public double ScalingFactor {
            get {
                return this.Properties.ScalingFactor;
            }
            set {
                this.Properties.ScalingFactor = value;
            }
        }
        #endregion ScalingFactor

        #region ScalingOffset
        public double ScalingOffset {
            get {
                return this.Properties.ScalingOffset;
            }
            set {
                this.Properties.ScalingOffset = value;
            }
        }
        #endregion ScalingOffset

        #region ScalingFormat
        public string ScalingFormat {
            get {
                return this.Properties.ScalingFormat;
            }
            set {
                // A null or empty format is ignored and the previous one kept, so clearing the
                // field never blanks the stored format.
                if (!String.IsNullOrEmpty(value))
                {
                    this.Properties.ScalingFormat = value;
                }
            }
        }
        #endregion ScalingFormat

        #region DecimalPlaces
        public int DecimalPlaces {
            get {
                return this.Properties.DecimalPlaces;
            }
            set {
                this.Properties.DecimalPlaces = value;
            }
        }
        #endregion DecimalPlaces

        #region LeadingZeroes
        public int LeadingZeroes {
            get {
                return this.Properties.LeadingZeroes;
            }
            set {
                this.Properties.LeadingZeroes = value;
            }
        }
        #endregion LeadingZeroes

        #region IsVerticalText
        public bool IsVerticalText {
            get {
                return this.Properties.IsVerticalText;
            }
            set {
                this.Properties.IsVerticalText = value;
            }
        }
        #endregion IsVerticalText

        #region BorderThickness
        public double BorderThickness {
            get {
                return this.Properties.BorderThickness;
            }
            set {
                this.Properties.BorderThickness = value;
            }
        }
        #endregion BorderThickness

        #region CornerRadius
        public double CornerRadius {
            get {
                return this.Properties.CornerRadius;
            }
            set {
                this.Properties.CornerRadius = value;
            }
        }
        #endregion CornerRadius

        #region BorderBrush
        public Brush BorderBrush {
            get {
                return this.Properties.BorderBrush;
            }
            set {
                this.Properties.BorderBrush = value;
            }
        }
        #endregion BorderBrush

        #endregion Properties


        /// <summary>
        /// The wrapped settings object that every public property delegates to. It is assigned only
        /// in the constructor.
        /// </summary>
        private ITextboxControlProperties Properties { get; set; }

        #region Public methods

        public void InitProperties()
        {
            this.DataContext = this;
        }

        /// <summary>
        /// Closing is the point where the control's field values reach the wrapped object. Nothing
        /// else here calls Update_Values.
        /// </summary>
        public void OnClose()
        {
            Update_Values();
        }

        public void Update_Values()
        {
            this.BackgroundValue = ctrLabelBackgroundValue.SelectedBrush;
            this.FontFamilyValue = (FontFamily)ctrLabelFontFamilyValue.SelectedItem;
            // FontStyle, FontWeight and HorizontalAlignment are structs. A picker with no
            // selection therefore cannot be unboxed and throws NullReferenceException. The values
            // copied before that point are already written.
            this.FontStyleValue = (FontStyle)ctrLabelFontStyleValue.SelectedItem;
            this.FontWeightValue = (FontWeight)ctrLabelFontWeightValue.SelectedItem;
            this.ForegroundValue = ctrLabelForegroundValue.SelectedBrush;
            this.TextAlignmentValue = (HorizontalAlignment)ctrLabelTextAlignmentValue.SelectedItem;
            this.BorderBrush = ctrBorderBrushValue.SelectedBrush;

            double size;
            // Text is parsed with the current culture. Unparsable text, such as an empty box or
            // "12pt", leaves the stored value unchanged, and the zero a failed parse leaves in
            // size is never used.
            if (double.TryParse(ctrLabelFontSizeValue.Text, out size))
            {
                this.FontSizeValue = size;
            }

            if (double.TryParse(ctrScalingFactor.Text, out size))
            {
                this.ScalingFactor = size;
            }

            if (double.TryParse(ctrScalingOffset.Text, out size))
            {
                this.ScalingOffset = size;
            }

            int number;
            // Each spinner's Value goes through its string form, so only a whole-number string
            // updates the property. For example, 3 stores 3, while an empty value or one printed
            // with a decimal point, such as 2.5, leaves the old value.
            if (int.TryParse(ctrDecimalPlaces.Value.ToString(), out number))
            {
                this.DecimalPlaces = number;
            }

            if (int.TryParse(ctrLeadingZeroes.Value.ToString(), out number))
            {
                this.LeadingZeroes = number;
            }

            if (int.TryParse(ctrBorderThicknessValue.Value.ToString(), out number))
            {
                // BorderThickness and CornerRadius are doubles but are set from the parsed int, so
                // this path stores only whole values; for example, 2 becomes 2.0.
                this.BorderThickness = number;
            }

            if (int.TryParse(ctrCornerRadiusValue.Value.ToString(), out number))
            {
                this.CornerRadius = number;
            }
        }

        #endregion Public methods

        #region Internal logic
        private void Init()
        {
            this.InitProperties();
        }

        private void SetFontsPickerProperties()
        {
            // Selecting the stored font may raise SelectionChanged. If the picker is wired to the
            // handler below, that writes the same font back.
            ctrLabelFontFamilyValue.SelectedItem = this.Properties.FontFamilyValue;
        }

        private void CtrLabelFontFamilyValue_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        	// This writes as soon as the picker changes, ahead of Update_Values, which later
        	// stores the picker's item again by a direct cast. Here, through as, a selection that
        	// is not a FontFamily is stored as null, where the direct cast would throw.
        	this.Properties.FontFamilyValue = (sender as CustomFontFamiliesPicker).SelectedItem as FontFamily;
        }
        #endregion Internal logic
    }
}
