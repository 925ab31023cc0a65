namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.CompassControl
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for CompassControlProperties.xaml
    /// </summary>
    public partial class CompassControlProperties : UserControl, ICompassControlProperties
    {
        /// <summary>
        /// Field used for define type of object used for updation.
        /// </summary>
        private ICompassControlProperties Properties;

        public CompassControlProperties(ICompassControlProperties properties)
        {
            this.Properties = properties;
            InitializeComponent();
            this.DataContext = this;
        }
    }
}
