/*
 * Holds one toolbox category: a type, a display name, an optional image, a collapse flag and the
 * ProbeControl items it offers.
 */
using System.Collections.Generic;
using System.Windows.Media.Imaging;

namespace Caltalix.Ucprobe.Modules.Docking.Toolbox.ViewModel
{
    /// <summary>
    /// Repräsentiert eine Kategorie aus der die Messelemente gezogen werden.
    /// </summary>
    public class ControlCategory
    {
        public ControlCategory()
        {
            // Strings and the list start empty rather than null; Image starts null.
            Type = string.Empty;
            Name = string.Empty;
            Image = null;
            Controls = new List<ProbeControl>();
        }

        public bool IsCollapsed { get; set; }

        public string Type { get; set; }

        public string Name { get; set; }

        public BitmapSource Image { get; set; }

        public List<ProbeControl> Controls { get; set; }
    }
}
