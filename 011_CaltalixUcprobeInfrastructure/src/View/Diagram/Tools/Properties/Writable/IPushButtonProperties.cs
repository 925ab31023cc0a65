/*
 * Declares a push button's label, font, on/off colours and on/off values; the members match
 * IToggleButtonProperties, but the two share no base, so editing one leaves the other unchanged.
 */
namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Writable
{
    using System.Windows.Media;

    /// <summary>
    /// The properties a push button shows in its properties panel.
    /// </summary>
    public interface IPushButtonProperties
    {
        string ButtonLabel { get; set; }
        Brush FontColor { get; set; }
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
