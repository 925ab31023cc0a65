/*
 * An observable collection of strings with no members of its own. Bound views are notified
 * whenever strings are added, removed or replaced.
 */
using System.Collections.ObjectModel;
using System.Windows.Resources;
using System.Windows;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.CustomControls;

namespace Caltalix.Ucprobe.Infrastructure.ViewModel.Diagram
{  
    /// <summary>
    /// Represents shape style connection.
    /// </summary>
    public class ShapesStylesConnection: ObservableCollection<string>
    {
        public ShapesStylesConnection()
        {           
        }            
    }
}
