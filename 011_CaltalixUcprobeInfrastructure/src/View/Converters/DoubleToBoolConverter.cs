/*
 * Returns true when a numeric value equals the number given as the converter parameter. This suits
 * selecting one of several fixed values, such as radio buttons.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace Caltalix.Ucprobe.Infrastructure.View.Converters
{
    [ValueConversion(typeof(double), typeof(bool))]
    public class DoubleToBoolConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool bValid = false;
            
            double vd = 0.0;
            double vparam = 0.0;

            // Calls ToString on both value and parameter, so both must be non-null. Text that does
            // not parse as a number gives false.
            if(Double.TryParse(value.ToString(), out vd) &&
               Double.TryParse(parameter.ToString(), out vparam))
            {
                // Exact equality, so a parameter "0.5" matches 0.5 but not a computed 0.49999.
                if(vparam == vd)
                    bValid = true;
            }
            
            return bValid;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // We don't need this
            return true;
        }

        #endregion
    }
}
