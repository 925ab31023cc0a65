/*
 * Declares, as read-write properties only, the settings of a text tool: the font and brushes of
 * its text, and how a number is formatted (decimal places, leading zeroes, thousand separator,
 * scaling).
 */
namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.TextTool
{
    using System.Windows;
    using System.Windows.Media;

    /// <summary>
    /// The properties a text tool shows in its properties panel.
    /// </summary>
    public interface ITextToolProperties
    {
        Brush BackgroundValue { get; set; }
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
        /// <summary>
        /// Typed as TextAlignment, unlike the textbox's HorizontalAlignment, so one value can't be
        /// passed between the two interfaces.
        /// </summary>
        TextAlignment TextAlignmentValue { get; set; }
    }
}
