namespace Caltalix.Ucprobe.Infrastructure.Settings.Tools.Templates
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for CMSISDAP_Template.xaml
    /// </summary>
    public partial class CMSISDAP_Template : UserControl
    {
        /// <summary>
        /// The template's only control is the cboConnectedDebuggers combo box, and this code-behind
        /// fills none of it.
        /// </summary>
        public CMSISDAP_Template()
        {
            InitializeComponent();
        }
    }
}
