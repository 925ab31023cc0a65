using System.Windows.Controls;

namespace Caltalix.Ucprobe.Controls.CustomControls.Graph.Oscilloscope.ViewModel.Related
{
    /// <summary>
    /// Content of the oscilloscope's measurements panel annotation.
    /// </summary>
    public class Measurements_Annotation : UserControl
    {
    }
}
