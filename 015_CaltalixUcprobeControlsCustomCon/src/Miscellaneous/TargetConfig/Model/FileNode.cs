using System;
using System.Windows.Controls;

namespace Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.TargetConfig.Model
{
    /// <summary>
    /// Allows the creation of doubly Linked list of Strings
    /// </summary>
    class FileNode
    {
        /// <summary>
        /// Holds the file name
        /// </summary>
        public string FileName
        { get; set; }

        /// <summary>
        /// Double linked node that points to the parent node
        /// </summary>
        public FileNode Parent
        { get; set; }

        /// <summary>
        /// Double linked node that points to the child node
        /// </summary>
        public FileNode Child
        { get; set; }
    }
}
