using System;
using System.Windows.Data;
using System.Globalization;

namespace Caltalix.Ucprobe.Infrastructure.View.Converters
{
    /// <summary>
    /// Checks a radio button when an enum value has the name given as parameter; checking it sets that value.
    /// </summary>
    [ValueConversion(typeof(Enum), typeof(bool))]
    public class EnumToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null && parameter != null && value.ToString() == parameter.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool && (bool)value)
                return Enum.Parse(targetType, parameter.ToString());

            return Binding.DoNothing;
        }
    }
}
