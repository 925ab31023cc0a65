/*
 * Edits a CornerRadius as one number in a text field. Convert shows only the top-left radius, and
 * ConvertBack applies the typed number to all four corners.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows;

namespace Caltalix.Ucprobe.Infrastructure.View.Converters
{
     [ValueConversion(typeof(CornerRadius), typeof(string))]
    public class CornerRadiusToStringConverter : IValueConverter
    {
         #region IValueConverter Members

         public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
         {
             CornerRadius d = (CornerRadius)value;
             string s = string.Empty;

             if (s != null)
             {
                 // Uses the top-left value only, so CornerRadius(4,8,8,4) displays "4" in
                 // invariant format.
                 s = d.TopLeft.ToString(CultureInfo.InvariantCulture);
             }
             return s;
         }

         public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
         {
             string s = (string)value;
             CornerRadius c = new CornerRadius();
             double d = 0.0;

             if (s != null)
             {
                 // Parses the invariant format first and then the current culture. For example,
                 // "1,5" becomes 1.5 under a comma-decimal culture. A null string falls through to
                 // the all-zero default radius.
                 if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d) || double.TryParse(s, out d))
                 {
                     c = new CornerRadius(d);
                 }
                 else
                 {
                     // Text that is not a number leaves the bound radius unchanged instead of
                     // resetting it.
                     return Binding.DoNothing;
                 }
             }

             return c;
         }

         #endregion
    }
}
