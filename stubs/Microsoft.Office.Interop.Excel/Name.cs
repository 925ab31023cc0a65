// Stand-in for Excel interop's Name interface.
namespace Microsoft.Office.Interop.Excel
{
    public interface Name
    {
        string Name { get; set; }

        dynamic RefersTo { get; set; }

        void Delete();
    }
}
