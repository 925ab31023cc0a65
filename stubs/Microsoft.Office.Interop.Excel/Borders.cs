// Stand-in for Excel interop's Borders interface.
namespace Microsoft.Office.Interop.Excel
{
    public interface Borders
    {
        Border this[XlBordersIndex Index] { get; }

        dynamic Weight { get; set; }
    }
}
