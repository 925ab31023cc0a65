namespace Caltalix.Ucprobe.Common.Definitions {
    using System.ComponentModel;

    /// <summary>
    /// Processor Id's for CCES.
    /// </summary>
    public enum CCES_Processor_Id {
        /// <summary>
        /// The core 0.
        /// </summary>
        [Description("Core 0")]
        Core0 = 0x0,

        /// <summary>
        /// The core 1.
        /// </summary>
        [Description("Core 1")]
        Core1 = 0x1,

        /// <summary>
        /// The core 2.
        /// </summary>
        [Description("Core 2")]
        Core2 = 0x2,

        /// <summary>
        /// No core or processor selected.
        /// </summary>
        [Description("No Core")]
        NoCore_NoProcessor = -1,
    }
}
