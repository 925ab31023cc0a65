// Stand-in for Excel interop's Names interface.
using System.Collections;

namespace Microsoft.Office.Interop.Excel
{
    public interface Names : IEnumerable
    {
        Name Add(object Name, object RefersTo);
    }
}
