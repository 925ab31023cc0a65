/*
 * Converts between a brush and the named color property of Brushes that has the same color, for
 * picking colors from the list of named brushes.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;
using System.Globalization;
using System.Reflection;

namespace Caltalix.Ucprobe.Infrastructure.View.Converters
{
    [ValueConversion(typeof(PropertyInfo), typeof(Brush))]
    public class PropertyInfoToBrushConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if(value is Brush)
            {
                PropertyInfo[] pis = typeof(Brushes).GetProperties();
                SolidColorBrush brushValue = value as SolidColorBrush;
                BrushConverter bc = new BrushConverter();

                foreach(PropertyInfo pi in pis)
                {
                    // Compares by color, not by reference, so the first named brush with the same
                    // ARGB value wins. Aqua and Cyan share one value. Gradient brushes, and colors
                    // with no name, return null.
                    if (brushValue != null && ((SolidColorBrush)bc.ConvertFromString(pi.Name)).Color == brushValue.Color)
                        return pi;
                }

                return null;
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is PropertyInfo)
            {
                BrushConverter bc = new BrushConverter();
                return (Brush)bc.ConvertFromString(((PropertyInfo)value).Name.ToString(CultureInfo.InvariantCulture));
            }

            // Anything that is not a PropertyInfo becomes a black brush. The property name, such
            // as "Red", is parsed as a brush name.
            return Brushes.Black;
        }

        #endregion
    }
}
