/*
 * Code-behind for the cloud-only interface template; the constructor only loads its XAML and holds
 * no settings or logic.
 */
namespace Caltalix.Ucprobe.Infrastructure.Settings.Tools.Templates
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for CloudOnly_Template.xaml
    /// </summary>
    public partial class CloudOnly_Template : UserControl
    {
        public CloudOnly_Template()
        {
            InitializeComponent();
        }
    }
}
