namespace Caltalix.Ucprobe.Infrastructure.View.CustomControls
{
    /// <summary>
    /// Interaction logic for CustomCOMPortPicker.xaml
    /// </summary>
    public partial class CustomCOMPortPicker
    {
        /// <summary>
        /// Choices and bindings are all defined in XAML; nothing is set here.
        /// </summary>
        public CustomCOMPortPicker()
        {
            InitializeComponent();
        }
    }
}
