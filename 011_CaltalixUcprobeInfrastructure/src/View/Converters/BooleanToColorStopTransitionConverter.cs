/*
 * Two-way WPF converter between a gauge's ColorStopTransition and a bool. Discrete maps to true.
 * In reverse, true becomes Discrete and false becomes Gradual.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using ComponentArt.Win.DataVisualization.Gauges;


namespace Caltalix.Ucprobe.Infrastructure.View.Converters
{
    [ValueConversion(typeof(ColorStopTransition), typeof(bool))]
    public class BooleanToColorStopTransitionConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {

            // Every transition other than Discrete gives false, so on the way back false always
            // comes out as Gradual.
            if (value is ColorStopTransition)
            {
                ColorStopTransition transition = (ColorStopTransition)value;
                bool b = false;
                if (transition == ColorStopTransition.Discrete)
                    b = true;

                return b;
            }

            // For a value that is not a ColorStopTransition, Binding.DoNothing leaves the target
            // property unchanged instead of forcing false.
            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value goes through its string form, so a bool or the strings "True"/"False"
            // work. Null or any other text makes bool.Parse throw.
            return bool.Parse(value.ToString()) ? ColorStopTransition.Discrete : ColorStopTransition.Gradual;
        }

        #endregion
    }
}
