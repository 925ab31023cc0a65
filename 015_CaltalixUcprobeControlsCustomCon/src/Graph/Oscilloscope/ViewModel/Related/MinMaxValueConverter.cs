/*
 * Joins two bound values, the max first and then the min, into one text; the conversion works one
 * way only.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Caltalix.Ucprobe.Controls.CustomControls.Graph.Oscilloscope.ViewModel.Related
{
    public class MinMaxValueConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var stringValue = string.Empty;
            // Any other number of values gives an empty string. Non-string items are shown as
            // empty.
            if (values.Length == 2)
            {
                var maxValue = values[0] as string;
                var minValue = values[1] as string;
                // For "5" and "1" the result is "5 / 1".
                stringValue = maxValue + " / " + minValue;
            }

            return stringValue;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Editing the joined text cannot be mapped back to the two sources, so bindings must
            // be one-way.
            throw new NotSupportedException();
        }
    }
}
