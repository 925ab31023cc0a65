/*
 * Declares, as read-write properties, the range, step, value, read-only flag and scrolling options
 * a numeric up-down control exposes to its panel.
 */
namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Writable
{

    /// <summary>
    /// The properties a numeric up-down control shows in its properties panel.
    /// </summary>
    public interface INumericUpDownProperties
    {
        bool EnableExtendedScrolling { get; set; }
        bool EnableRangeAdorner { get; set; }
        bool IsReadOnly { get; set; }
        bool IsScrollingOnCircle { get; set; }
        /// <summary>
        /// The validation modes are Syncfusion enums, so every implementer and caller depends on
        /// that library.
        /// </summary>
        Syncfusion.Windows.Shared.MaxValidation Max_Validation { get; set; }
        double MaximumValue { get; set; }
        Syncfusion.Windows.Shared.MinValidation Min_Validation { get; set; }
        double MinimumValue { get; set; }
        double Step { get; set; }
        bool UseNullOption { get; set; }
        double Value { get; set; }
    }
}
