/*
 * Two-way converter between a number and its text, with invariant-culture output and lenient
 * parsing on input.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace Caltalix.Ucprobe.Infrastructure.View.Converters
{
     [ValueConversion(typeof(double), typeof(string))]
    public class DoubleToStringConverter : IValueConverter
    {
         #region IValueConverter Members

         public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
         {
             double d;
             string s = string.Empty;

             // The value is read through its current-culture string and written in invariant form.
             // Anything that does not parse shows as an empty string.
             if (Double.TryParse(value.ToString(), out d))
             {
                 s = d.ToString(CultureInfo.InvariantCulture);
             }
             return s;
         }

         public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
         {
             string s = (string)value;
             double d = 0.0;

             // Tries invariant format, then current culture. A null string yields 0.0, and
             // unparsable text returns Binding.DoNothing so the source keeps its value.
             if (s != null && !Double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d) && !Double.TryParse(s, out d))
             {
                 return Binding.DoNothing;
             }
             return d;
         }

         #endregion
    }
}
