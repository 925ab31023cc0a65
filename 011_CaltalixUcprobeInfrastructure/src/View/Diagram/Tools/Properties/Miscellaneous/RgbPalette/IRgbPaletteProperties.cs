namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.RgbPalette
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// The properties an RGB palette shows in its properties panel.
    /// </summary>
    public interface IRgbPaletteProperties
    {
        System.Windows.Media.Color Color { get; set; }
    }
}
