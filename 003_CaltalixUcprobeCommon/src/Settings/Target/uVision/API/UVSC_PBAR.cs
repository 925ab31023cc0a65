namespace Caltalix.Ucprobe.Common.Settings.Target.uVision.API {
    /// <summary>
    /// Aggregates the actions of the progress bar.
    /// </summary>
    public enum UVSC_PBAR {
        /// <summary>
        /// Open.
        /// </summary>
        UVSC_PBAR_INIT,

        /// <summary>
        /// Display.
        /// </summary>
        UVSC_PBAR_TEXT,

        /// <summary>
        /// Position.
        /// </summary>
        UVSC_PBAR_POS,

        /// <summary>
        /// Close.
        /// </summary>
        UVSC_PBAR_STOP
    }
}
