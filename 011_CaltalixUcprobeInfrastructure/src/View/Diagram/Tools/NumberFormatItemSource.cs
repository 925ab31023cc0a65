/*
 * Supplies a fixed list of composite number-format strings as an enumerable, for example as the
 * items of a list control.
 */
using System.Collections;

namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools
{
    public class NumberFormatItemSource : IEnumerable
    {
        #region Members

        private static string[] numberFormatList;

        #endregion

        #region Constructor(s)

        static NumberFormatItemSource()
        {
            // The array is built once by the static constructor and shared by every instance. For
            // example, "{0:F1}" formats 3.14159 as "3.1", and "{0:N}" formats 1234.5 as "1,234.50"
            // under en-US.
            numberFormatList = new string[]{
                "{0:F0}", 
                "{0:F1}", 
                "{0:F2}", 
                "{0:N}", 
              
    };
        }

        public NumberFormatItemSource()
        {
        }

        #endregion

        #region IEnumerable Implementation

        public IEnumerator GetEnumerator()
        {
            return numberFormatList.GetEnumerator();
        }

        #endregion
    }
}
