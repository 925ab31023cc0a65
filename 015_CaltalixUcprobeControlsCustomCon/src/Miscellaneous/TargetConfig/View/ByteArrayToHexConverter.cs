/*
 * Turns a SymbolToSendToTarget into text for a one-way WPF binding. It shows either the bytes to
 * write or the bytes read, as hyphen-separated hex pairs, and the converter parameter picks which
 * buffer.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.TargetConfig.Models;


namespace Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.TargetConfig.View
{
    /// <summary>
    /// Convert a byte[] to a string that will be displayed as 1 Hex value per Byte.
    /// Support 2 values, depending on the parameter: 1 for the data to write, 2 for the data read
    /// </summary>
    public class ByteArrayToHexConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter,
                              CultureInfo culture)
        {
            // Any value that is not a SymbolToSendToTarget, including null, gives null, so the
            // bound cell stays blank.
            SymbolToSendToTarget symbolToSendToTarget = value as SymbolToSendToTarget;
            if (symbolToSendToTarget == null)
            {
                return null;
            }
            // Node entries show an empty string, whatever the parameter is.
            if (symbolToSendToTarget.IsNode)
            {
                return string.Empty;
            }
            
            if (parameter == null)
            {
                return null;
            }

            // The parameter is compared through ToString, so both the string "1" and a boxed
            // integer 1 pick the write buffer. BitConverter turns bytes {0x01, 0xAB} into "01-AB".
            if (parameter.ToString() == "1" && symbolToSendToTarget.DataToWrite != null)
            {
                return BitConverter.ToString((byte[])symbolToSendToTarget.DataToWrite);
            }
            else
            {
                if (parameter.ToString() == "2" && symbolToSendToTarget.DataRead != null)
                {
                    return BitConverter.ToString((byte[])symbolToSendToTarget.DataRead);
                }
                else
                {
                    // Reached for any parameter other than "1" or "2", or when the chosen buffer
                    // is null.
                    return "N/A";
                }
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter,
                                  CultureInfo culture)
        {
            // Only display is supported, so a two-way binding that writes back through this
            // converter throws here.
            throw new NotSupportedException();
        }
    }
}
