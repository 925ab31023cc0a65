// Stand-in for Excel interop's Font interface.
namespace Microsoft.Office.Interop.Excel
{
    public interface Font
    {
        dynamic Bold { get; set; }

        dynamic Size { get; set; }
    }
}
