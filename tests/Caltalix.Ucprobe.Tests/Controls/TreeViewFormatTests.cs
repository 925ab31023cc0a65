/*
 * Checks that EngineeringFormatProvider, passed as the format provider to string.Format, writes
 * doubles with an exponent that is a multiple of three and the set number of decimal places.
 */
using System.Globalization;
using System.Threading;
using Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.TreeView.Model;
using Xunit;

namespace Caltalix.Ucprobe.Tests.Controls
{
    /// <summary>
    /// How the tree view control shows a symbol value in engineering notation.
    /// </summary>
    public class TreeViewFormatTests
    {
        [Fact]
        public void ExponentIsAMultipleOfThree()
        {
            // With the invariant culture the decimal separator is '.', so the expected strings do
            // not depend on the machine's settings.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            var format = new EngineeringFormatProvider { DecimalPlaces = 2 };
            // 12345 is 12.345 × 10^3, which rounds to 12.35 at two places. 0.00456 is 4.56 ×
            // 10^-3. Zero is written as "0" with no exponent.
            Assert.Equal("12.35E+03", string.Format(format, "{0}", 12345.0));
            Assert.Equal("4.56E-03", string.Format(format, "{0}", 0.00456));
            Assert.Equal("0", string.Format(format, "{0}", 0.0));
        }
    }
}
