/*
 * Models an integer of a fixed byte width, signed or unsigned, and keeps a numeric value and a hex
 * string in step. Writing through ValueNumeric clamps the value to the width's range and rebuilds
 * the hex. ValueHex parses text back into a number. The bit indexer and SetByte edit the value's
 * unsigned two's-complement form, map any result above MaxValue back to a negative, then assign
 * through ValueNumeric. Arithmetic and bitwise operators return a new instance that takes its
 * width and signedness from the left operand. The implicit conversions choose the width from the
 * source type.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Text;
using System.Text.RegularExpressions;

namespace Caltalix.Ucprobe.Controls.CustomControls.Writable.BitControl.Model
{
    [DebuggerDisplay("Dec = {valueNumeric}, Hex = {valueHex}")]
    public class CustomInt
    {
        #region Fields
        /// <summary>
        /// These bounds drive both clamping and the two's-complement wrap. Two unsigned bytes give
        /// 0..65535, and two signed bytes give -32768..32767.
        /// </summary>
        public readonly long MinValue;
        public readonly long MaxValue;
        private readonly bool isSigned;
        /// <summary>
        /// The setters keep valueNumeric and valueHex in step. valueHex starts as "0" to match the
        /// default numeric zero.
        /// </summary>
        private long valueNumeric;
        private string valueHex;
        private readonly int numberOfBytes;
        #endregion 
        #region Constructors
        public CustomInt(int numberOfBytes, bool isSigned = false)
        {
            this.numberOfBytes = numberOfBytes;
            this.isSigned = isSigned;
            this.valueHex = "0";

            // Widths above seven bytes throw. The check runs after the fields are assigned but
            // before the bounds are computed.
            if (numberOfBytes > 7)
            {
                throw new NotFiniteNumberException();
            }
            if (isSigned)
            {
                // Max = 2^(8*numberOfBytes)/2-1 (-128..127)
                MinValue = (long)(Math.Pow(2, (8 * numberOfBytes)) / -2);
                // This mirrors MinValue. For 2 bytes, MinValue = 65536 / -2 = -32768, so MaxValue
                // = 32767.
                MaxValue = ((MinValue * -1) - 1);
            }
            else
            {
                // Max = 2^(8*numberOfBytes)-1 (0..255)
                MinValue = 0;
                MaxValue = (long)(Math.Pow(2, (8 * numberOfBytes)) - 1);
            }
        }
        #endregion
        #region Members
        #region Properties
        public bool this[int index]
        {
            get
            {
                // Bits are numbered from 0 at the least significant end, and index must be below 8
                // * numberOfBytes.
                if (index >= numberOfBytes * 8)
                {
                    throw new NotFiniteNumberException();
                }
                // Each hex digit holds 4 bits, so pick the digit (counted from the right) that contains the requested bit
                int byteNumber = index / 4;
                // ToHex emits no leading zeros, so a digit position beyond the string's length is
                // an implied zero.
                if (byteNumber >= valueHex.Length)
                {
                    // We request false bit
                    return false;
                }
                // We take appropriate hex and convert it to bit array
                string selectedBits = valueHex.Substring(valueHex.Length - 1 - byteNumber, 1);
                // Example: valueHex "A5" with index 5 selects digit position 1, which is 'A'
                // (1010). Bit 5 % 4 = 1 is set, so the result is true.
                BitArray array = new BitArray(new byte[] { byte.Parse(selectedBits, System.Globalization.NumberStyles.HexNumber) });
                // Take the requested bit within that digit
                return array[index % 4];
            }
            set
            {
                if (index >= numberOfBytes * 8)
                {
                    throw new NotFiniteNumberException();
                }
                // Works on the unsigned form within the width (as SetByte does), so the sign bit
                // is handled as an ordinary bit and converted back to signed afterwards.
                BitArray bits = new BitArray(BitConverter.GetBytes(valueNumeric < 0 ? valueNumeric - MinValue - MinValue : valueNumeric));
                // Example, signed 1 byte holding -1: -1 + 128 + 128 = 255. Clearing bit 7 gives
                // 127, which is not above MaxValue, so 127 is stored.
                bits[index] = value;
                byte[] resByteArray = new byte[8];
                bits.CopyTo(resByteArray, 0);
                
                long ret = BitConverter.ToInt64(resByteArray, 0);
                // A result above MaxValue has its sign bit set, so adding 2 * MinValue maps it
                // back. For a signed byte, 200 - 256 = -56.
                if (ret > MaxValue)
                {
                    ret = (ret + MinValue) + MinValue;
                }
                // Assigning through the property clamps the value and refreshes valueHex.
                ValueNumeric = ret;
            }
        }

        public long ValueNumeric
        {
            get
            {
                return valueNumeric;
            }
            set
            {
                // Out-of-range values saturate rather than wrap. Assigning 300 to an unsigned
                // 1-byte value stores 255, which ToHex renders as "FF".
                if (value > MaxValue)
                {
                    value = MaxValue;
                }
                else if (value < MinValue)
                {
                    value = MinValue;
                }
                valueNumeric = value;
                valueHex = ToHex(value);
            }
        }

        public string ValueHex
        {
            get
            {
                return valueHex;
            }
            set
            {
                // When entered hex number can't be converted to long and produce overflow/lowflow exception, let's try to detect it ourselfs
                if (value.Length > numberOfBytes * 2)
                {
                    // It's signed and we'v enterted value over max. positive long
                    if (isSigned && Regex.Match(value, "(?i)^([8-9]|[a-f])").Success)
                    {
                        // A leading digit of 8 to F marks the top bit of the over-long input as
                        // set, so a signed value saturates to MinValue. Any other input saturates
                        // to MaxValue.
                        ValueNumeric = MinValue;
                    }
                    else
                    {
                        ValueNumeric = MaxValue;
                    }
                }
                else
                {
                    // The text is kept as typed, so it may hold leading zeros or lower-case digits
                    // that ToHex would not produce.
                    valueHex = value; // Set the value as is
                    valueNumeric = long.Parse(value, System.Globalization.NumberStyles.HexNumber);
                    if (valueNumeric > MaxValue)
                    {
                        // The hex is read as an unsigned pattern, and anything above MaxValue is a
                        // negative signed value. For a signed byte, "FF" = 255 becomes 255 - 256 =
                        // -1.
                        valueNumeric = (valueNumeric + MinValue) + MinValue;
                    }
                }
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Replaces one byte of the value's unsigned form, with index 0 as the least significant
        /// byte. Example, signed 2 bytes holding -2 (FFFE): setting byte 0 to 0x10 gives FF10 =
        /// 65296, which becomes 65296 - 65536 = -240.
        /// </summary>
        public void SetByte(int index, byte newValue)
        {
            long ret = 0;
            // Convert negative number by compensation 2^(8*numberOfBytes)
            if (valueNumeric < 0)
            {
                ret = valueNumeric - MinValue - MinValue;
            }
            else
            {
                ret = valueNumeric;
            }
            byte[] bytes = BitConverter.GetBytes(ret);
            bytes[index] = newValue;
            ret = BitConverter.ToInt64(bytes, 0);
            // Convert it back
            if (ret > MaxValue)
            {
                ret = (ret + MinValue) + MinValue;
            }
            //To make sure about ValueConstraining
            ValueNumeric = ret;
        }
        /// <summary>
        /// Negative values are rendered as their two's-complement pattern within the width. For a
        /// signed byte, -1 gives 256 - 1 = 255, which is "FF".
        /// </summary>
        private string ToHex(long val)
        {
            if (val >= 0)
            {
                return val.ToString("X");
            }
            return (-2 * this.MinValue + val).ToString("X");
        }

        #endregion
        #region Operators
        /// <summary>
        /// The left operand alone sets the result's width and signedness. The raw long result is
        /// clamped, so 200 + 100 on unsigned bytes gives 255.
        /// </summary>
        public static CustomInt operator +(CustomInt left, CustomInt right)
        {
            return new CustomInt(left.numberOfBytes, left.isSigned) { ValueNumeric = left.ValueNumeric + right.valueNumeric };
        }

        public static CustomInt operator -(CustomInt left, CustomInt right)
        {
            return new CustomInt(left.numberOfBytes, left.isSigned) { ValueNumeric = left.ValueNumeric - right.valueNumeric };
        }
        /// <summary>
        /// A zero right operand throws DivideByZeroException here and in the % operator.
        /// </summary>
        public static CustomInt operator /(CustomInt left, CustomInt right)
        {
            return new CustomInt(left.numberOfBytes, left.isSigned) { ValueNumeric = left.ValueNumeric / right.valueNumeric };
        }
        public static CustomInt operator *(CustomInt left, CustomInt right)
        {
            return new CustomInt(left.numberOfBytes, left.isSigned) { ValueNumeric = left.ValueNumeric * right.valueNumeric };
        }
        /// <summary>
        /// This is bitwise exclusive or on the long values, not a power.
        /// </summary>
        public static CustomInt operator ^(CustomInt left, CustomInt right)
        {
            return new CustomInt(left.numberOfBytes, left.isSigned) { ValueNumeric = left.ValueNumeric ^ right.valueNumeric };
        }
        public static CustomInt operator &(CustomInt left, CustomInt right)
        {
            return new CustomInt(left.numberOfBytes, left.isSigned) { ValueNumeric = left.ValueNumeric & right.valueNumeric };
        }
        public static CustomInt operator |(CustomInt left, CustomInt right)
        {
            return new CustomInt(left.numberOfBytes, left.isSigned) { ValueNumeric = left.ValueNumeric | right.valueNumeric };
        }
        public static CustomInt operator %(CustomInt left, CustomInt right)
        {
            return new CustomInt(left.numberOfBytes, left.isSigned) { ValueNumeric = left.ValueNumeric % right.valueNumeric };
        }
        /// <summary>
        /// Each conversion matches the source type's size and signedness, so every source value
        /// fits its range without clamping.
        /// </summary>
        [CLSCompliant(false)]
        public static implicit operator CustomInt(sbyte value)
        {
            return new CustomInt(1, true) { ValueNumeric = value };
        }
        public static implicit operator CustomInt(byte value)
        {
            return new CustomInt(1, false) { ValueNumeric = value };
        }
        public static implicit operator CustomInt(short value)
        {
            return new CustomInt(2, true) { ValueNumeric = value };
        }
        [CLSCompliant(false)]
        public static implicit operator CustomInt(ushort value)
        {
            return new CustomInt(2, false) { ValueNumeric = value };
        }
        public static implicit operator CustomInt(int value)
        {
            return new CustomInt(4, true) { ValueNumeric = value };
        }
        [CLSCompliant(false)]
        public static implicit operator CustomInt(uint value)
        {
            return new CustomInt(4, false) { ValueNumeric = value };
        }
        #endregion
        #endregion

    }
}
