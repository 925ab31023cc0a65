namespace Caltalix.Ucprobe.Infrastructure.Settings.Tools.Templates
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for CMSISDAP_Template.xaml
    /// </summary>
    public partial class CMSISDAP_Template : UserControl
    {
        /// <summary>
        /// The connected debuggers and the selected one's port, clock and SWJ choice are bound in
        /// XAML; this code-behind fills none of it.
        /// </summary>
        public CMSISDAP_Template()
        {
            InitializeComponent();
        }
    }
}
