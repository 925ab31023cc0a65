/*
 * Declares a repeat button's label, font and on/off colours and labels. Where a push button has
 * ToggleOnValue and ToggleOffValue, this has Interval and ValueToWrite; none of the button
 * interfaces here extends IWritableButtonProperties.
 */
namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Writable
{
    using System.Windows.Media;

    /// <summary>
    /// The properties a repeat button shows in its properties panel.
    /// </summary>
    public interface IRepeatButtonProperties
    {
        string ButtonLabel { get; set; }
        Brush FontColor { get; set; }
        FontFamily FontFamily { get; set; }
        double FontSize { get; set; }
        double Interval { get; set; }
        string LabelOffValue { get; set; }
        string LabelOnValue { get; set; }
        Brush OffColor { get; set; }
        Brush OnColor { get; set; }
        bool ShowButtonTypeLabel { get; set; }
        double ValueToWrite { get; set; }
    }
}
