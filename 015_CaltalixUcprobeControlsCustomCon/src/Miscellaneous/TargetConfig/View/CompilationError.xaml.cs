/*
 * Code-behind for a XAML-defined view whose only logic is loading its markup through
 * InitializeComponent in the constructor.
 */
using System.Windows.Controls;

namespace Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.TargetConfig.View
{
    /// <summary>
    /// Interaction logic for CompilationError.xaml
    /// </summary>
    public partial class CompilationError
    {
        public CompilationError()
        {
            InitializeComponent();
        }
    }
}
