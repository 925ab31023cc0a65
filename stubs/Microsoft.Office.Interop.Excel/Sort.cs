// Stand-in for Excel interop's Sort interface.
namespace Microsoft.Office.Interop.Excel
{
    public interface Sort
    {
        SortFields SortFields { get; }

        void Apply();
    }
}
