// Stand-in for Excel interop's Border interface.
namespace Microsoft.Office.Interop.Excel
{
    public interface Border
    {
        dynamic LineStyle { get; set; }
    }
}
