/*
 * Declares a textbox's settings: the same text and number formatting members as
 * ITextToolProperties, plus a border brush, border thickness and corner radius, with no shared
 * base between the two interfaces.
 */
namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Writable
{
    using System.Windows;
    using System.Windows.Media;

    /// <summary>
    /// The properties a textbox control shows in its properties panel.
    /// </summary>
    public interface ITextboxControlProperties
    {
        Brush BackgroundValue { get; set; }
        Brush BorderBrush { get; set; }
        /// <summary>
        /// A single double rather than a Thickness, so one value covers all four sides.
        /// </summary>
        double BorderThickness { get; set; }
        /// <summary>
        /// Also one double, so every corner gets the same radius.
        /// </summary>
        double CornerRadius { get; set; }
        int DecimalPlaces { get; set; }
        FontFamily FontFamilyValue { get; set; }
        double FontSizeValue { get; set; }
        FontStyle FontStyleValue { get; set; }
        FontWeight FontWeightValue { get; set; }
        Brush ForegroundValue { get; set; }
        bool IsThousandSeparatorEnabled { get; set; }
        bool IsVerticalText { get; set; }
        int LeadingZeroes { get; set; }
        double ScalingFactor { get; set; }
        string ScalingFormat { get; set; }
        double ScalingOffset { get; set; }
        HorizontalAlignment TextAlignmentValue { get; set; }
    }
}
