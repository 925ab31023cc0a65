using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows;

namespace Caltalix.Ucprobe.Infrastructure.View.Converters
{
    [ValueConversion(typeof(Thickness), typeof(string))]
    public class ThicknessToStringConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// Only Top is shown, so the one string stands for all four sides.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Thickness t = (Thickness)value;
            string s = string.Empty;

            if (s != null)
            {
                s = t.Top.ToString(CultureInfo.InvariantCulture);
            }
            return s;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string s = (string)value;
            Thickness t = new Thickness();
            double d = 0.0;

            // Null or text that does not parse is written back as a zero thickness, and a parsed
            // value sets all four sides alike.
            if (s != null && (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d) || double.TryParse(s, out d)))
            {
                t = new Thickness(d);
            }

            return t;
        }

        #endregion
    }
}
