using System;
using System.Globalization;
using System.Windows.Data;

namespace Caltalix.Ucprobe.Controls.CustomControls.Graph.Oscilloscope.ViewModel.Related
{
    /// <summary>
    /// Joins two bound strings as "max / min", for example "5 / -2".
    /// </summary>
    public class MinMaxValueConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var stringValue = string.Empty;
            // Any other number of values gives an empty string. Non-string items make the cast
            // throw.
            if (values.Length == 2)
            {
                var maxValue = (string)values[0];
                var minValue = (string) values[1];
                stringValue = maxValue + " / " + minValue;
            }

            return stringValue;
        }

        /// <summary>
        /// This converter only works one way.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
