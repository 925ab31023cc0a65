/*
 * A WPF user control that wraps a single text box, txtValue. The constructor stores the license
 * flag it is given and registers a Loaded handler that passes the control to
 * LicenseDefinitions.ControlView_Loaded. The view model is stored as the DataContext. The internal
 * helpers change the text box in place: they switch read-only mode, reapply text decorations and
 * rotate the text to vertical.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;


using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.Styles;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;


namespace Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.TextTool.View
{
    /// <summary>
    ///     Interaction logic for TextToolView.xaml
    /// </summary>
    public partial class TextToolView : ProbeUserControl, IView, ILicenseableObject, IGauge
    {
        #region Constructor

        /// <summary>
        ///     Constructor for Text control
        /// </summary>
        public TextToolView(bool isEnabled)
        {
            InitializeComponent();
            IsEnabledWithCurrentLicense = isEnabled;
            // The license check runs on Loaded rather than in the constructor, so it sees the
            // fully built visual tree. The control is passed as both arguments.
            this.Loaded += delegate { LicenseDefinitions.ControlView_Loaded(this, this); };
        }
        #endregion

        #region Public properties

        #region Public methods

        public void SetTextFocus()
        {
            txtValue.Focus();
        }

        #endregion

        #region Public properties

        public LicenseObjects LicenseObject
        {
            get { return LicenseDefinitions.LicenseObjects; }
        }

        public bool IsEnabledWithCurrentLicense { get; set; }

        public ViewModelBase ViewModelReference
        {
            get { return DataContext as ViewModelBase; }
            set
            {
                // Set ViewModel
                DataContext = value;
            }
        }

        public Control Gauge
        {
            get { return this; }
        }

        #endregion
        #endregion


        #region Private methods

        internal void SetLayoutApplicationState()
        {
            // This toggles rather than sets, so calling it twice returns the text box to its
            // previous editable state.
            txtValue.IsReadOnly = !txtValue.IsReadOnly;
            txtValue.IsReadOnlyCaretVisible = txtValue.IsReadOnlyCaretVisible;

        }


        internal void SetTextDecorations(TextDecorationCollection textDecorationCollection)
        {
            // The text is saved, both text and decorations are cleared, the new decorations are
            // applied, and then the same text is put back. The visible content ends up unchanged.
            var value = txtValue.Text;
            txtValue.TextDecorations = null;
            txtValue.Text = string.Empty;
            txtValue.TextDecorations = textDecorationCollection;  
            txtValue.Text = value;

        }

        internal void SetVerticalTextValue(bool isVerticalText)
        {

            // -90 turns the text to read bottom-to-top, and 0 restores it to horizontal. Because
            // it is a LayoutTransform, layout measures the rotated size, and UpdateLayout forces
            // that pass immediately.
            RotateTransform rotateTransform = new RotateTransform { Angle = isVerticalText ? -90 : 0 };

            txtValue.RenderTransformOrigin = new Point(0.5, 0.5);
            txtValue.LayoutTransform = rotateTransform;
            txtValue.UpdateLayout();

        }

        #endregion
    }
}
