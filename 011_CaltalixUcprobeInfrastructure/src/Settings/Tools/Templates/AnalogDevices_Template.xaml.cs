namespace Caltalix.Ucprobe.Infrastructure.Settings.Tools.Templates
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for AnalogDevices_Template.xaml
    /// </summary>
    public partial class AnalogDevices_Template : UserControl
    {
        /// <summary>
        /// The Analog Devices interface template only shows whether CCES is installed; it holds no
        /// settings of its own.
        /// </summary>
        public AnalogDevices_Template()
        {
            InitializeComponent();
        }
    }
}
