/*
 * Despite its name, Convert reads a brush and returns a Color, and ConvertBack turns any value's
 * string form back into a Brush. Together they let a color picker edit a brush property.
 */
using System;
using System.Linq;
using System.Windows.Data;
using System.Windows.Media;
using System.Globalization;


namespace Caltalix.Ucprobe.Infrastructure.View.Converters
{
    [ValueConversion(typeof(Color), typeof(Brush))]
    public class ColorToBrushConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return null;

            LinearGradientBrush lgBrush;

            if ((lgBrush = value as LinearGradientBrush) != null)
            {
                // A gradient brush is reduced to the color of its first stop. A gradient with no
                // stops, or a brush of any other kind, returns null.
                if (lgBrush.GradientStops != null && lgBrush.GradientStops.Any())
                {
                    GradientStop gs;
                    if ((gs = lgBrush.GradientStops.FirstOrDefault()) != null)
                    {
                        return gs.Color;
                    }
                }
            }
            else if (value is SolidColorBrush)
            {
                // The solid brush is rebuilt from its string form, such as "#FFFF0000", and the
                // color of the copy is returned.
                BrushConverter bc = new BrushConverter();
                SolidColorBrush scb = (SolidColorBrush)bc.ConvertFromString(value.ToString());
                return scb.Color;
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return null;

            BrushConverter bc = new BrushConverter();
            // A Color's ToString gives the "#AARRGGBB" form that BrushConverter accepts. Named
            // colors such as "Red" also parse.
            return (Brush)bc.ConvertFromString(value.ToString());
        }

        #endregion
    }
}
