using System.Diagnostics;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.OS2.KA.Common
{
    /// <summary>
    /// Describes one field of a kernel structure by name, type, size and offset, for reading it
    /// from target memory.
    /// </summary>
    [DebuggerDisplay("Name={SymbolName}, Size={SymbolSize}, Offset={Offset}")]
    public class OS2_KA_Symbol_Offset
    {

        #region Interface

        /// <summary>
        /// Gets or sets the name of the symbol.
        /// </summary>
        /// <value>The name of the symbol.</value>
        public string SymbolName { get; set; }

        /// <summary>
        /// Gets or sets the size of the symbol.
        /// </summary>
        /// <value>The size of the symbol.</value>
        public int SymbolSize { get; set; }

        /// <summary>
        /// Gets or sets the offset.
        /// </summary>
        /// <value>The offset.</value>
        public uint Offset { get; set; }

        /// <summary>
        /// Gets or sets the type of the symbol.
        /// </summary>
        /// <value>The type of the symbol.</value>
        public string SymbolType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is pointer.
        /// </summary>
        /// <value><c>true</c> if this instance is pointer; otherwise, <c>false</c>.</value>
        public bool IsPointer { get; set; }

        #endregion
    }
}
