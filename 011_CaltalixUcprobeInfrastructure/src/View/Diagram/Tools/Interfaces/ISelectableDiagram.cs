/*
 * Contract for a component that holds a readable and settable selected DiagramVM.
 */
using Caltalix.Ucprobe.Infrastructure.ViewModel.Diagram;

namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces
{
    public interface ISelectableDiagram
    {
        DiagramVM SelectedDiagram { get; set; }
    }
}
