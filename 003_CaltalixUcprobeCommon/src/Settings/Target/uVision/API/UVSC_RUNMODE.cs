namespace Caltalix.Ucprobe.Common.Settings.Target.uVision.API {
    /// <summary>
    /// Execution modes.
    /// </summary>
    public enum UVSC_RUNMODE {
        /// <summary>
        /// Normal mode.
        /// </summary>
        NORMAL = 0,

        /// <summary>
        /// Binary debug protocol.
        /// </summary>
        LABVIEW = 1,

        /// <summary>
        /// End.
        /// </summary>
        END = 2
    }
}
