// Stand-in for Excel interop's XlYesNoGuess (values as Excel defines them).
namespace Microsoft.Office.Interop.Excel
{
    public enum XlYesNoGuess
    {
        xlYes = 1
    }
}
