/*
 * Renders a WPF element to a PNG file and decodes raw byte buffers into a string, an unsigned or
 * signed integer, or a double, picking the reading by a symbol size in bytes. The numeric decoders
 * share one pattern: switch on symbolSize, read from offset 0 with BitConverter in machine byte
 * order, and return zero for any other size. Each decoder swallows exceptions, such as from a
 * short or null buffer, and returns an empty string or zero instead.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Text;

namespace Caltalix.Ucprobe.Infrastructure.Model
{
    /// <summary>
    /// Implements common tools
    /// </summary>
    public static class CommonTools
    {
        /// <summary>
        /// Caps the number of characters ByteToString reads from a buffer.
        /// </summary>
        private const int StringDefaultSize = 32;


        public static void ExportToImage(FrameworkElement control, string path)
        {
            // The bitmap size truncates ActualWidth and ActualHeight to whole pixels at 96 DPI, so
            // a width of 120.7 gives 120 pixels.
            var rtb = new RenderTargetBitmap((int)control.ActualWidth, (int)control.ActualHeight, 96d, 96d, System.Windows.Media.PixelFormats.Pbgra32);
            rtb.Render(control);

            // File.Create overwrites any existing file at path.
            using (var stream = File.Create(path))
            {
                var encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(rtb));
                encoder.Save(stream);
                stream.Close();
            }

        }

        /// <summary>
        /// Bytes to string
        /// </summary>
        /// <param name="value"></param>
        /// <param name="symbolSize"></param>
        /// <returns></returns>
        public static string ByteToString(Byte[] value, int symbolSize)
        {
            try
            {
                var result = new StringBuilder();
                // With size 1 the first byte is written as a decimal number, so byte 65 gives
                // "65", not "A".
                if (symbolSize == 1) result.Append(value[0]);
                else
                {
                    // Each byte maps to one char in the 0 to 255 range, stopping at the first zero
                    // byte, the end of the array or 32 characters; {72, 105, 0, 88} gives "Hi".
                    for (var i = 0; i < StringDefaultSize && i < value.Length; i++)
                    {
                        var item = (char)value[i];
                        if (item == 0) break;
                        result.Append(item);
                    }
                }

                return result.ToString();
            }

            catch (System.Exception) { return string.Empty; }
        }

        /// <summary>
        /// Byte to unsigned int
        /// </summary>
        /// <param name="value"></param>
        /// <param name="symbolSize"></param>
        /// <returns></returns>
        [CLSCompliant(false)]
        public static UInt64 ByteToUnsignedInt(Byte[] value, int symbolSize)
        {
            try
            {
                UInt64 result = 0;
                switch (symbolSize)
                {
                    case 1:
                        result = value[0];
                        break;
                    case 2:
                        // BitConverter uses machine byte order, so on a little-endian machine
                        // {0x34, 0x12} gives 0x1234.
                        result = BitConverter.ToUInt16(value,0);
                        break;
                    case 4:
                        result = BitConverter.ToUInt32(value, 0);
                        break;
                    case 8:
                        result = BitConverter.ToUInt64(value, 0);
                        break;
                }

                return result;
            }
            catch (System.Exception)
            {
                // Because failures return 0, a caller cannot tell an error from a real zero value.
                return 0;
            }

        }

        /// <summary>
        /// byte to long int
        /// </summary>
        /// <param name="value"></param>
        /// <param name="symbolSize"></param>
        /// <returns></returns>
        public static Int64 ByteToLongInt(Byte[] value, int symbolSize)
        {
            try
            {
                Int64 result = 0;
                switch (symbolSize)
                {
                    case 1:
                        // Pairing the byte with a zero byte reads it as a char, so the result
                        // stays in 0 to 255 with no sign extension; 0xFF gives 255, not -1.
                        result = BitConverter.ToChar(new byte[] { value[0], 0 }, 0);
                        break;
                    case 2:
                        // Sizes 2, 4 and 8 are signed, so {0xFF, 0xFF} gives -1.
                        result = BitConverter.ToInt16(value,0);
                        break;
                    case 4:
                        result = BitConverter.ToInt32(value, 0);
                        break;
                    case 8:
                        result = BitConverter.ToInt64(value, 0);
                        break;
                }

                return result;
            }
            catch (System.Exception)
            {
                return 0;
            }
        }

        public static double ByteToDouble(byte[] value, int symbolSize)
        {
            double result = 0;
            try
            {
                switch (symbolSize)
                {
                    case 1:
                        // Sizes 1 and 2 read integers (an unsigned byte, a signed 16-bit value),
                        // while sizes 4 and 8 read the bits as an IEEE float or double.
                        result = (float) value[0];
                        break;
                    case 2:
                        result = (float)BitConverter.ToInt16(value, 0);
                        break;
                    case 4:
                        result = (double)BitConverter.ToSingle(value, 0);
                        break;
                    case 8:
                        result = BitConverter.ToDouble(value, 0);
                        break;
                }

                return result;
            }
            catch (System.Exception)
            {
                return 0;
            }
        }
    }
}
