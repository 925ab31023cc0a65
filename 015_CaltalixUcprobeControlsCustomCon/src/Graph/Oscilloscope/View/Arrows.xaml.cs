using System.Windows.Controls;


namespace Caltalix.Ucprobe.Controls.CustomControls.Graph.Oscilloscope.View
{

    /// <summary>
    /// Interaction logic for Arrows.xaml
    /// </summary>
    public partial class Arrows : UserControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public Arrows()
        {
            // Loads the arrow shapes declared in Arrows.xaml; the control has no other behaviour.
            InitializeComponent();
        }
    }
}
