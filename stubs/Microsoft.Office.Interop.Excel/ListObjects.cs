// Stand-in for Excel interop's ListObjects interface.
namespace Microsoft.Office.Interop.Excel
{
    public interface ListObjects
    {
        ListObject this[object Index] { get; }

        /// <summary>
        /// Every argument is required here; Excel interop makes them optional and adds
        /// TableStyleName.
        /// </summary>
        ListObject Add(XlListObjectSourceType SourceType, object Source, object LinkSource, XlYesNoGuess XlListObjectHasHeaders, object Destination);
    }
}
