// Stand-in for Excel interop's Sheets interface.
using System.Collections;

namespace Microsoft.Office.Interop.Excel
{
    public interface Sheets : IEnumerable
    {
    }
}
