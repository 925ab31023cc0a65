using System.Windows.Controls;

namespace Caltalix.Ucprobe.ApplicationSystem.Tools.CustomVersion.Pelrebex
{
    /// <summary>
    /// Interaction logic for Pelrebex_XMC_Selector.xaml
    /// </summary>
    public partial class Pelrebex_XMC_Selector : UserControl
    {
        /// <summary>
        /// Its DataContext is set by Pelrebex_Version_Properties to bind the chip image.
        /// </summary>
        public Pelrebex_XMC_Selector()
        {
            InitializeComponent();
        }
    }
}
