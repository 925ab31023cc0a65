namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Writable
{
    using System.Windows.Media;

    /// <summary>
    /// The properties a toggle button, a checkbox and an iPhone-style switch show in their properties panel.
    /// </summary>
    public interface IToggleButtonProperties
    {
        string ButtonLabel { get; set; }
        System.Windows.Media.Brush FontColor { get; set; }
        FontFamily FontFamily { get; set; }
        double FontSize { get; set; }
        string LabelOffValue { get; set; }
        string LabelOnValue { get; set; }
        Brush OffColor { get; set; }
        Brush OnColor { get; set; }
        bool ShowButtonTypeLabel { get; set; }
        double ToggleOffValue { get; set; }
        double ToggleOnValue { get; set; }
    }
}
