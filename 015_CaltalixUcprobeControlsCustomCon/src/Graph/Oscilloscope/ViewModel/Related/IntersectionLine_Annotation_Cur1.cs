using System.Windows.Controls;

namespace Caltalix.Ucprobe.Controls.CustomControls.Graph.Oscilloscope.ViewModel.Related
{
    /// <summary>
    /// Content of the oscilloscope's cursor Cur1 coordinates annotation.
    /// </summary>
    public class IntersectionLine_Annotation_Cur1 : UserControl
    {
    }
}
