namespace Caltalix.Ucprobe.Common.Settings.Target.uVision.API {
    /// <summary>
    /// Execution status codes.
    /// </summary>
    public enum UVSC_CB_TYPE {
        /// <summary>
        /// Error notification.
        /// </summary>
        UVSC_CB_ERROR = 0,

        /// <summary>
        /// Asynchronous status changed.
        /// </summary>
        UVSC_CB_ASYNC_MSG = 1,

        /// <summary>
        /// Disconnected from uVision.
        /// </summary>
        UVSC_CB_DISCONNECTED = 2,

        /// <summary>
        /// BuildOutput messages.
        /// </summary>
        UVSC_CB_BUILD_OUTPUT_MSG = 3,

        /// <summary>
        /// Progress bar messages.
        /// </summary>
        UVSC_CB_PROGRESS_BAR_MSG = 4,

        /// <summary>
        /// Command window output.
        /// </summary>
        UVSC_CB_CMD_OUTPUT_MSG = 5
    }
}
