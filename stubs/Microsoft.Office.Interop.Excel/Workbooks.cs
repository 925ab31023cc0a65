// Stand-in for Excel interop's Workbooks interface.
using System.Collections;

namespace Microsoft.Office.Interop.Excel
{
    public interface Workbooks : IEnumerable
    {
        Workbook Add(object Template = null);

        Workbook Open(string Filename, object UpdateLinks = null, object ReadOnly = null, object Format = null,
            object Password = null, object WriteResPassword = null, object IgnoreReadOnlyRecommended = null,
            object Origin = null, object Delimiter = null, object Editable = null, object Notify = null,
            object Converter = null, object AddToMru = null, object Local = null, object CorruptLoad = null);
    }
}
