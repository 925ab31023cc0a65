namespace Caltalix.Ucprobe.Infrastructure.Settings.Tools.Templates
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for AnalogDevices_Template.xaml
    /// </summary>
    public partial class AnalogDevices_Template : UserControl
    {
        /// <summary>
        /// Empty layout for the Analog Devices interface template; it holds no settings of its own.
        /// </summary>
        public AnalogDevices_Template()
        {
            InitializeComponent();
        }
    }
}
