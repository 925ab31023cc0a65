/*
 * Multi-value converter that shows an element only when exactly two bound values are both true. It
 * is one-way only.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Caltalix.Ucprobe.Modules.Docking.SymbolBrowser.View.Common
{
    public class RemoveSymbol_Visibility_Converter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        { 
            Visibility result = Visibility.Collapsed;
            // Any other number of values falls through and yields Collapsed.
            if (values.Length == 2)
            {
                try
                {
                    // A non-bool value, such as an unset binding value, makes the cast throw, and
                    // the catch turns that into Collapsed. For example, (true, true) gives Visible
                    // and (true, false) gives Collapsed.
                    bool enableRow1 = (bool)values[0];
                    bool enableRow2 = (bool)values[1];
                    result = (enableRow1 && enableRow2) ? Visibility.Visible : Visibility.Collapsed;
                    return result;
                }
                catch
                { result = Visibility.Collapsed; }
            }
            return result;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Throws, so only one-way bindings can use this converter.
            throw new NotSupportedException();
        }

        #endregion
    }
}
