/*
 * Maps Telerik tile view item states to fluid content control states and back. Both directions
 * fall back to the middle state for any value outside the three named ones.
 */
using System;
using Telerik.Windows.Controls;
using System.Windows.Data;
using System.Globalization;

namespace Caltalix.Ucprobe.Infrastructure.View.Converters
{
    public class FluidContentStateConverter : IValueConverter
    {

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The cast throws if the value is not a TileViewItemState, so bind only that type
            // here.
            switch ((TileViewItemState)value)
            {
                case TileViewItemState.Minimized:
                    return FluidContentControlState.Small; 
                case TileViewItemState.Restored:
                    return FluidContentControlState.Normal; 
                case TileViewItemState.Maximized:
                    return FluidContentControlState.Large; 
                // An unrecognized state shows normal-size content rather than failing.
                default:
                    return FluidContentControlState.Normal;
            }            
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch ((FluidContentControlState)value)
            {
                case FluidContentControlState.Small:
                    return TileViewItemState.Minimized; 
                case FluidContentControlState.Normal:
                    return TileViewItemState.Restored; 
                case FluidContentControlState.Large:
                    return TileViewItemState.Maximized; 
                // Small, Normal and Large round-trip exactly to Minimized, Restored and Maximized.
                // Any other value restores the tile.
                default:
                    return TileViewItemState.Restored;
            }     
        }

        #endregion
    }
}
