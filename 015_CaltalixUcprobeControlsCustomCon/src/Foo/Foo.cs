using System.Globalization;
using System.Windows.Data;

namespace Foo
{
    /// <summary>
    /// Exposes the converter from the Infrastructure converters namespace under this namespace; the
    /// class below with the same name is a separate type.
    /// </summary>
    public class TempConverter : Caltalix.Ucprobe.Infrastructure.View.Converters.DoubleToStringConverter
    {

    }
    #region Converters

    /// <summary>
    /// Converter for <see cref="double"/> to <see cref="string"/>
    /// </summary>
    [ValueConversion(typeof(double), typeof(string))]
    public class DoubleToStringConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// Converts a value. 
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null value is parsed as "0", so null shows as "0". Parsing uses the current
            // culture while formatting below uses the invariant one, so a comma-decimal culture
            // may read "1,5" as 1.5 but write "1.5".
            double temp = double.Parse((value ?? "0").ToString() ?? "0");
            string convertedValue = string.Empty;
            convertedValue = temp.ToString(CultureInfo.InvariantCulture);

            return convertedValue;
        }

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The cast throws if the target value is not a string. A null string skips parsing and
            // yields 0.
            string stringValue = (string)value;
            double number = 0;
            if (stringValue != null
                && !double.TryParse(stringValue, NumberStyles.Float, CultureInfo.InvariantCulture, out number) && !double.TryParse(stringValue, out number))
            {
                // Unparsable text leaves the source unchanged instead of writing a bad value.
                return (Binding.DoNothing);
            }

            return (number);
        }

        #endregion
    }
        #endregion
}
