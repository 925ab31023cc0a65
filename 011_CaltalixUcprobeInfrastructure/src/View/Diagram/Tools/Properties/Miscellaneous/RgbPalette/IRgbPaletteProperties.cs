namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.RgbPalette
{

    /// <summary>
    /// The properties an RGB palette shows in its properties panel.
    /// </summary>
    public interface IRgbPaletteProperties
    {
        System.Windows.Media.Color Color { get; set; }
    }
}
