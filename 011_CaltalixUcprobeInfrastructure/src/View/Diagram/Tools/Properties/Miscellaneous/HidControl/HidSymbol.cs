namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.HidControl
{
    #region Using directives...

    using System;
    using System.Linq;

    #endregion

    /// <summary>
    /// Define Hid symbol.
    /// </summary>
    [Serializable]
    public class HidSymbol
    {
        #region Properties...

        /// <summary>
        /// Dotted symbol path; Name takes the part after the last dot.
        /// </summary>
        public String Path;

        /// <summary>
        /// Gets/sets a symbol index.
        /// </summary>
        public Int32 Index { get; set; }

        /// <summary>
        /// Get symbol name.
        /// </summary>
        public String Name { get { return (this.Path ?? "N/A").Split('.').Last(); } }

        #endregion

        #region Constructors

        public HidSymbol()
        {
            // -1 marks a symbol with no index assigned yet.
            this.Index = -1;
        }

        #endregion
    }
}
