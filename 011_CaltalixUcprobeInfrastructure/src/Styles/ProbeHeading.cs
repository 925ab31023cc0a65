/*
 * Gives headings their own TextBlock subtype, adding no behavior of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace Caltalix.Ucprobe.Infrastructure.Styles
{
    /// <summary>
    /// Represents probe style.
    /// </summary>
    public class ProbeHeading:TextBlock
    {
        public ProbeHeading()
        { 
        }
    }
}
