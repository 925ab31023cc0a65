// Stand-in for Excel interop's ListObject interface.
namespace Microsoft.Office.Interop.Excel
{
    public interface ListObject
    {
        string Name { get; set; }

        Sort Sort { get; }

        dynamic TableStyle { get; set; }
    }
}
