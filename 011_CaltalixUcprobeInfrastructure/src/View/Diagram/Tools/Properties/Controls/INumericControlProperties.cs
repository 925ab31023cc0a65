/*
 * Property contract for numeric display controls: font family, size, foreground brush, horizontal
 * text alignment and a thousands-separator switch. These sit on top of the inherited custom and
 * scaling properties, and every member is marked Bindable.
 */
using System.Windows;
using System.Windows.Media;

namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Controls
{
    public interface INumericControlProperties : ICustomProperties ,IScaleProperties
    {
        [System.ComponentModel.Bindable(true)]
         FontFamily NumericFontFamilyValue { get; set; }
        [System.ComponentModel.Bindable(true)]
         double NumericFontSizeValue { get; set; }
        [System.ComponentModel.Bindable(true)]
         Brush NumericForegroundValue { get; set; }
        [System.ComponentModel.Bindable(true)]
         HorizontalAlignment NumericTextAlignmentValue { get; set; }
        [System.ComponentModel.Bindable(true)]
         bool IsThousandSeparatorEnabled { get; set; }
    }
}
