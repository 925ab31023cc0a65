using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Media.Imaging;
using System.Diagnostics;
namespace Caltalix.Ucprobe.Common.SymbolFileParser.Common.File.CDF
{
    /// <summary>
    /// Class that represents an element present on a CDF group.
    /// Each element represents either a directory or a pdsc file_
    /// </summary>
    [DebuggerDisplay("Name={Name}, Path={Path}, Type={Element_Type}, Size ={FileSize}")]
    public class CDF_Element
    {
        /// <summary>
        /// Constructor of the class.
        /// </summary>
        public CDF_Element()
        {
            Name = string.Empty;
            Element_Type = FileAttributes.Directory;
            Path = string.Empty;
            Children = new ObservableCollection<CDF_Element>();
            FileSize = 0;
        }
        
        /// <summary>
        /// Name of the Cdf element
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Full path of the given Cdf element
        /// </summary>
        public string Path { get; set; }
        
        /// <summary>
        /// Child elements
        /// </summary>
        public ObservableCollection<CDF_Element> Children { get; set; }

        /// <summary>
        /// Type of the element
        /// </summary>
        public FileAttributes Element_Type { get; set; }

        /// <summary>
        /// Size of the given file, if element if Filetype.File
        /// </summary>
        public long FileSize { get; set; }

        /// <summary>
        /// Not set by the constructor, so it stays null until assigned.
        /// </summary>
        public BitmapSource Icon { get; set; }
    }
}
