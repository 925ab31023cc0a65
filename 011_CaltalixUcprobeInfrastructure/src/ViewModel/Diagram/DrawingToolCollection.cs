/*
 * An observable list of diagram dropdown view models that tells bound views when items are added
 * or removed. It declares no members of its own.
 */
using System.Collections.ObjectModel;
using System.Windows.Resources;
using System.Windows;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.CustomControls;

namespace Caltalix.Ucprobe.Infrastructure.ViewModel.Diagram
{
    /// <summary>
    /// Represents drawing tool collection.
    /// </summary>
    public class DrawingToolCollection: ObservableCollection<DiagramDropdownViewModel>
    {
        public DrawingToolCollection()
        { 
 
        }
    }
}
