// Stand-in for Excel interop's Constants (values as Excel defines them).
namespace Microsoft.Office.Interop.Excel
{
    public enum Constants
    {
        xlContext = -5002
    }
}
