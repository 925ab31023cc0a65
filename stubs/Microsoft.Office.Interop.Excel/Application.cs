// Stand-in for Excel interop's Application interface.
namespace Microsoft.Office.Interop.Excel
{
    public interface Application
    {
        /// <summary>
        /// False blocks keyboard and mouse input to Excel while the program writes to it.
        /// </summary>
        bool Interactive { get; set; }
    }
}
