/*
 * WPF binding converter that turns an ApplicationState into a bool for a control's enabled state.
 * It works one way only.
 */
using System;
using System.Windows.Data;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using System.Globalization;

namespace Caltalix.Ucprobe.Infrastructure.View.Converters
{
    [ValueConversion(typeof(ApplicationState), typeof(bool))]
    public class AppStateToCtrlEnabled_Converter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            //Enable control if stopped
            
            if(value is ApplicationState)
            {
                ApplicationState state = (ApplicationState)value;
                return state == ApplicationState.Stopped;
            }

            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Throws, so use this converter only in OneWay or OneTime bindings.
            throw new NotImplementedException();
        }

        #endregion
    }
}
