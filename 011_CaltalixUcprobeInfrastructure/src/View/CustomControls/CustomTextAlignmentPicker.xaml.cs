namespace Caltalix.Ucprobe.Infrastructure.View.CustomControls
{
    /// <summary>
    /// Interaction logic for CustomTextAlignmentPicker.xaml
    /// </summary>
    public partial class CustomTextAlignmentPicker
    {
        /// <summary>
        /// Choices and bindings are all defined in XAML; nothing is set here.
        /// </summary>
        public CustomTextAlignmentPicker()
        {
            InitializeComponent();
        }
    }
}
