/*
 * Maps a bool to an opacity, fully opaque for true and faded for false, for dimming disabled
 * elements.
 */
using System;
using System.Windows.Data;
using System.Globalization;


namespace Caltalix.Ucprobe.Infrastructure.View.Converters
{
    [ValueConversion(typeof(bool), typeof(double))]
    public class BooleanToOpacityConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a bool or a string that parses as one, otherwise bool.Parse
            // throws. For example, false gives 0.3.
            return bool.Parse(value.ToString()) ? 1.0 : 0.3;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Don't need this
            return true;
        }

        #endregion
    }
}
