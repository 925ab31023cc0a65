namespace Caltalix.Ucprobe.Common.Settings.Target.uVision.API {
    /// <summary>
    /// Definitions for status codes.
    /// </summary>
    public enum UVSC_STATUS {
        /// <summary>
        /// Operation complete.
        /// </summary>
        UVSC_STATUS_SUCCESS = 0,

        /// <summary>
        /// Operation failed (see Last error).
        /// </summary>
        UVSC_STATUS_FAILED = 1,

        /// <summary>
        /// Not supported.
        /// </summary>
        UVSC_STATUS_NOT_SUPPORTED = 2,

        /// <summary>
        /// uVision not initialized.
        /// </summary>
        UVSC_STATUS_NOT_INIT = 3,

        /// <summary>
        /// Operation time-out.
        /// </summary>
        UVSC_STATUS_TIMEOUT = 4,

        /// <summary>
        /// Invalid UVSC context.
        /// </summary>
        UVSC_STATUS_INVALID_CONTEXT = 5,

        /// <summary>
        /// Invalid command parameter.
        /// </summary>
        UVSC_STATUS_INVALID_PARAM = 6,

        /// <summary>
        /// Buffer too small.
        /// </summary>
        UVSC_STATUS_BUFFER_TOO_SMALL = 7,

        /// <summary>
        /// A callback is still registered.
        /// </summary>
        UVSC_STATUS_CALLBACK_IN_USE = 8,

        /// <summary>
        /// Error executing a command.
        /// </summary>
        UVSC_STATUS_COMMAND_ERROR = 9,

        /// <summary>
        /// End of defines.
        /// </summary>
        UVSC_STATUS_END = 10
    }
}
