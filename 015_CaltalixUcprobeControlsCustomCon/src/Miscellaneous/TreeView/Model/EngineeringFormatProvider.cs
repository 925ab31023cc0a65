/*
 * Formats numbers in engineering notation, with the exponent as a multiple of three. String.Format
 * obtains this class through GetFormat and then calls Format. Non-double arguments are converted
 * to double through their TypeConverter when possible, and otherwise fall back to ToString.
 */
using System;
using System.ComponentModel;

namespace Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.TreeView.Model
{
    public class EngineeringFormatProvider : IFormatProvider, ICustomFormatter
    {
        public   int DecimalPlaces { get; set; }

        public object GetFormat(Type formatType)
        {
            // Returning this only for ICustomFormatter is what makes String.Format(provider, ...)
            // route each argument to Format.
            if (formatType == typeof(ICustomFormatter))
                return this;
            return null;
        }

        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            double numericValue = Double.NaN;  
            if (arg is double)
            {
                numericValue = (double)arg;
            }
            else
            {
                // /////////////////////////////////////////////////////////////////// 
                // STEP 2: Attempt to convert the input value to a numeric value. 
                // /////////////////////////////////////////////////////////////////// 
                if (arg == null) return String.Empty;
                // Conversion failures are swallowed, so the value stays NaN and the argument's own
                // ToString is returned instead.
                TypeConverter tc = TypeDescriptor.GetConverter(arg);
                if (tc.CanConvertTo(typeof(double)))
                {
                    try
                    {
                        object o = tc.ConvertTo(arg, typeof(double));
                        if (o != null) numericValue = (double)o;
                    }
                    catch 
                    { }
                }
                if (Double.IsNaN(numericValue))
                {
                    if (arg != null) return arg.ToString();
                    else return String.Empty;
                }
            }
            // Log10 is undefined for these values, so they skip the exponent logic and print as
            // plain numbers.
            if (numericValue == 0.0 || Double.IsNaN(numericValue) || Double.IsInfinity(numericValue))
                return numericValue.ToString();

            // For 12340, Log10 gives 4.09, divided by 3 gives 1.36, floored to 1, times 3 gives 3,
            // and the mantissa is 12.34. For 0.0047 the steps give -0.78, floored to -1, so the
            // exponent is -3 and the mantissa is 4.7.
            int exponent = (int)(Math.Floor(Math.Log10(Math.Abs(numericValue)) / 3.0) * 3.0);
            double mantissa = numericValue / Math.Pow(10, exponent);

            string pattern = "0:F{0}";

            pattern = string.Format(pattern, DecimalPlaces);

            // With DecimalPlaces 2 the format becomes "{0:F2}E{1}{2:00}". 12340 prints as
            // "12.34E+03", and 0.0047 prints as "4.70E-03", because the minus sign comes from the
            // exponent itself.
            return string.Format("{" + pattern + "}E{1}{2:00}",
                                 mantissa,
                                 (exponent >= 0) ? "+" : "",
                                 exponent);
        }
    }
}
