/*
 * A WPF property panel for a numeric display node that forwards its properties to an
 * INumericControlProperties object and also adjusts the CustomDiagramNode it belongs to. It is its
 * own DataContext. Typed values reach the wrapped object when OnClose runs Update_Values, while
 * the font picker writes its choice at once through its selection handler. Changes to
 * DecimalPlaces or LeadingZeroes widen the node by adding to its UnitWidth, and ScalingFormat
 * ignores empty text.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Caltalix.Ucprobe.Infrastructure.View.CustomControls;

namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Controls
{
    /// <summary>
    /// Interaction logic for NumericControlProperties.xaml
    /// </summary>
    public partial class NumericControlProperties : UserControl, INumericControlProperties
    {
        public NumericControlProperties(INumericControlProperties properties, CustomDiagramNode node)
        {
            InitializeComponent();
            Init();

            // Properties and DiagramNode must both be set before any accessor runs, because the
            // DecimalPlaces and LeadingZeroes setters dereference both.
            Properties = properties;

            DiagramNode = node;

            // Runs after Properties is assigned because it reads the stored font family to
            // preselect it in the picker.
            SetFontsPickerProperties();
        }

        #region Public properties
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
                // Null or empty format text is ignored and the old format is kept.
                if (!String.IsNullOrEmpty(value))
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
                // A changed value widens the node's UnitWidth by 0.1. Update_Values assigns it on
                // every close, so an unchanged value must leave the width as it is.
                if (Properties.DecimalPlaces != value)
                {
                    Properties.DecimalPlaces = value; //expand UnitWidth
                    DiagramNode.UnitWidth += 0.1f;
                }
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
                // Same widening as DecimalPlaces: plus 0.1 on every change.
                if (Properties.LeadingZeroes != value)
                {
                    Properties.LeadingZeroes = value; //expand UnitWidth
                    DiagramNode.UnitWidth += 0.1f;
                }
            }
        }

        public FontFamily NumericFontFamilyValue
        {
            get { return Properties.NumericFontFamilyValue; }
            set { Properties.NumericFontFamilyValue = value; }
        }

        public double NumericFontSizeValue
        {
            get { return Properties.NumericFontSizeValue; }
            set { Properties.NumericFontSizeValue = value; }
        }

        public Brush NumericForegroundValue
        {
            get { return Properties.NumericForegroundValue; }
            set { Properties.NumericForegroundValue = value; }
        }

        public HorizontalAlignment NumericTextAlignmentValue
        {
            get { return Properties.NumericTextAlignmentValue; }
            set { Properties.NumericTextAlignmentValue = value; }
        }

        public bool IsThousandSeparatorEnabled
        {
            get
            {
                return Properties.IsThousandSeparatorEnabled;
            }

            set
            {
                Properties.IsThousandSeparatorEnabled = value;
            }
        }
        #endregion

        #region Private properties
        private INumericControlProperties Properties { get; set; }

        /// <summary>
        /// Node whose UnitWidth grows when the digit settings change; it is held only for that
        /// purpose.
        /// </summary>
        private CustomDiagramNode DiagramNode { get; set; }
        #endregion

        #region Public methods
        public void InitProperties()
        {
            this.DataContext = this;
        }

        public void OnClose()
        {
            Update_Values();
        }

        public void Update_Values()
        {
            double value;
            int num;
            // Each text box is applied only when it parses, so unparseable scaling or font size
            // text leaves the stored value unchanged.
            if (Double.TryParse(ctrScalingFactor.Text, out value))
            {
                ScalingFactor = value;
            }
            if (Double.TryParse(ctrScalingOffset.Text, out value))
            {
                ScalingOffset = value;
            }
            // Width trace: closing after changing DecimalPlaces from 2 to 3 and LeadingZeroes from
            // 0 to 1 adds 0.1 twice, so UnitWidth grows by 0.2. Closing with both unchanged adds
            // nothing.
            if (int.TryParse(this.ctrDecimalPlaces.Value.ToString(), out num))
            {
                DecimalPlaces = num;
            }
            if (int.TryParse(this.ctrLeadingZeroes.Value.ToString(), out num))
            {
                LeadingZeroes = num;
            }

            // Font family, brush and alignment are taken straight from their pickers with no parse
            // step, and the alignment is unboxed directly from SelectedItem.
            NumericFontFamilyValue = (FontFamily)ctrNumericFontFamilyPicker.SelectedItem;
            NumericForegroundValue = ctrNumericForegroundValue.SelectedBrush;
            NumericTextAlignmentValue = (HorizontalAlignment)ctrNumericTextAlignmentValue.SelectedItem;

            if (Double.TryParse(ctrNumericFontSizeValue.Text, out value))
            {
                NumericFontSizeValue = value;
            }

            // An indeterminate (null) check state counts as off, since only an explicit true
            // enables the separator.
            if (this.chkThousandSeparator.IsChecked == true)
            {
                IsThousandSeparatorEnabled = true;
            }
            else
            {
                IsThousandSeparatorEnabled = false;
            }
        }
        #endregion

        #region Private methods
        private void Init()
        {
           
            InitProperties();
        }


        private void SetFontsPickerProperties()
        {
            // Preselects the stored family so the picker opens on the current font.
            this.ctrNumericFontFamilyPicker.SelectedItem = this.Properties.NumericFontFamilyValue as System.Windows.Media.FontFamily;
        }
        #endregion

        private void CtrNumericFontFamilyPicker_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Writes the picked family to Properties as soon as the selection changes.
            // Update_Values later writes the picker's selection again on close.
            this.Properties.NumericFontFamilyValue = (sender as CustomFontFamiliesPicker).SelectedItem as System.Windows.Media.FontFamily;
        }
    }
}
