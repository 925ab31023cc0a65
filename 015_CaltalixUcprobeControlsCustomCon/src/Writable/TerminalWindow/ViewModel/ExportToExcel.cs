using System;
using System.Windows;
using System.Text.RegularExpressions;

namespace Caltalix.Ucprobe.Controls.CustomControls.Writable.TerminalWindow.ViewModel
{
    public static class ExportToExcel
    {
        public static string ToCsv(this object cellValue)
        {
            string s = cellValue.ToString();
            // Quotes the value if it holds a comma, a quote, CR or LF, doubling any inner quotes.
            // For example, a"b,c becomes "a""b,c".
            if (Regex.Match(s, "(,|\"|\\r|\\n)").Success)
            { 
                // If s contains any of these characters (as per expression), enclose the string with quotes.
                return "\"" + s.Replace("\"", "\"\"") + "\"";
            }
            else
            {
                return s;
            }
        } 
    }
}
