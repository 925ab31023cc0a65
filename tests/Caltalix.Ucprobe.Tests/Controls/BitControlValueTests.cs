/*
 * Checks CustomInt, an integer of a set byte width, signed or unsigned, that can be set as a
 * number, as hex text, one bit at a time or one byte at a time. Setting it as a number or as hex
 * clamps the value to the range of the width. Setting a bit or a byte changes the stored bits
 * directly, so the sign follows the top bit instead of clamping.
 */
using Caltalix.Ucprobe.Controls.CustomControls.Writable.BitControl.Model;
using Xunit;

namespace Caltalix.Ucprobe.Tests.Controls
{
    /// <summary>
    /// The bit control's value: a 1 to 7 byte integer kept in decimal and hex, edited bit by bit
    /// or byte by byte before it is written to the target.
    /// </summary>
    public class BitControlValueTests
    {
        [Fact]
        public void ValuesOutsideTheWidthSaturate()
        {
            // One unsigned byte holds 0 to 255, so 300 becomes 255. Two signed bytes hold -32768
            // to 32767, so -40000 becomes -32768.
            Assert.Equal(255, new CustomInt(1) { ValueNumeric = 300 }.ValueNumeric);
            Assert.Equal(-32768, new CustomInt(2, true) { ValueNumeric = -40000 }.ValueNumeric);
        }

        [Fact]
        public void NegativeValuesShowAsTwosComplementHex()
        {
            // In one signed byte, -1 is the bit pattern FF. Hex and number convert both ways.
            Assert.Equal("FF", new CustomInt(1, true) { ValueNumeric = -1 }.ValueHex);
            Assert.Equal(-1, new CustomInt(1, true) { ValueHex = "FF" }.ValueNumeric);
        }

        [Fact]
        public void TooManyHexDigitsSaturateBySign()
        {
            // Three hex digits do not fit in one byte. The signed value becomes its minimum, -128,
            // and the unsigned value becomes its maximum, 255.
            Assert.Equal(-128, new CustomInt(1, true) { ValueHex = "8FF" }.ValueNumeric);
            Assert.Equal(255, new CustomInt(1) { ValueHex = "1FF" }.ValueNumeric);
        }

        [Fact]
        public void SettingABitChangesTheValue()
        {
            var value = new CustomInt(2);
            // Bits 9 and 0 give 512 + 1 = 513, and bit 8 stays clear.
            value[9] = true;
            value[0] = true;
            Assert.Equal(513, value.ValueNumeric);
            Assert.True(value[9]);
            Assert.False(value[8]);
        }

        [Fact]
        public void SettingTheSignBitWrapsInsteadOfSaturating()
        {
            var value = new CustomInt(1, true) { ValueNumeric = -1 };
            // -1 is 0xFF. Clearing bit 7 gives 0x7F = 127, and setting it again gives back 0xFF =
            // -1, not a clamped value.
            value[7] = false;
            Assert.Equal(127, value.ValueNumeric);
            value[7] = true;
            Assert.Equal(-1, value.ValueNumeric);
        }

        [Fact]
        public void SettingAByteKeepsTheSign()
        {
            var value = new CustomInt(2, true) { ValueNumeric = 5 };
            // 5 is 0x0005. Byte 1 is the high byte, so setting it to 0xFF gives 0xFF05, which is
            // 65285 - 65536 = -251 as a signed 16-bit value.
            value.SetByte(1, 0xFF);
            Assert.Equal(-251, value.ValueNumeric);
        }
    }
}
