namespace Caltalix.Ucprobe.Common.Settings.Target.uVision.API {
    /// <summary>
    /// Status codes.
    /// </summary>
    public enum UV_STATUS {
        /// <summary>
        /// Operation complete.
        /// </summary>
        UV_STATUS_SUCCESS = 0,

        /// <summary>
        /// Operation failed (see LastError).
        /// </summary>
        UV_STATUS_FAILED = 1,

        /// <summary>
        /// Project file not open.
        /// </summary>
        UV_STATUS_NO_PROJECT = 2,

        /// <summary>
        /// Project file not writable.
        /// </summary>
        UV_STATUS_WRITE_PROTECTED = 3,

        /// <summary>
        /// Project target not defined.
        /// </summary>
        UV_STATUS_NO_TARGET = 4,

        /// <summary>
        /// Project toolset not defined.
        /// </summary>
        UV_STATUS_NO_TOOLSET = 5,

        /// <summary>
        /// Debugger not active (active debug is needed).
        /// </summary>
        UV_STATUS_NOT_DEBUGGING = 6,

        /// <summary>
        /// Item already present.
        /// </summary>
        UV_STATUS_ALREADY_PRESENT = 7,

        /// <summary>
        /// Invalid item name.
        /// </summary>
        UV_STATUS_INVALID_NAME = 8,

        /// <summary>
        /// Item not found.
        /// </summary>
        UV_STATUS_NOT_FOUND = 9,

        /// <summary>
        /// Debugger is active.
        /// </summary>
        UV_STATUS_DEBUGGING = 10,

        /// <summary>
        /// Target is executing.
        /// </summary>
        UV_STATUS_TARGET_EXECUTING = 11,

        /// <summary>
        /// Target is stopped.
        /// </summary>
        UV_STATUS_TARGET_STOPPED = 12,

        /// <summary>
        /// Could not parse expression.
        /// </summary>
        UV_STATUS_PARSE_ERROR = 13,

        /// <summary>
        /// Index out of range.
        /// </summary>
        UV_STATUS_OUT_OF_RANGE = 14,

        /// <summary>
        /// Breakpoint cancelled.
        /// </summary>
        UV_STATUS_BP_CANCELLED = 15,

        /// <summary>
        /// Bad breakpoint address.
        /// </summary>
        UV_STATUS_BP_BADADDRESS = 16,

        /// <summary>
        /// Breakpoints not supported by this target.
        /// </summary>
        UV_STATUS_BP_NOTSUPPORTED = 17,

        /// <summary>
        /// Could not set breakpoint.
        /// </summary>
        UV_STATUS_BP_FAILED = 18,

        /// <summary>
        /// Breakpoint already present.
        /// </summary>
        UV_STATUS_BP_REDEFINED = 19,

        /// <summary>
        /// Breakpoint is disabled.
        /// </summary>
        UV_STATUS_BP_DISABLED = 20,

        /// <summary>
        /// Breakpoint is enabled.
        /// </summary>
        UV_STATUS_BP_ENABLED = 21,

        /// <summary>
        /// Created breakpoint okay.
        /// </summary>
        UV_STATUS_BP_CREATED = 22,

        /// <summary>
        /// Deleted breakpoint okay.
        /// </summary>
        UV_STATUS_BP_DELETED = 23,

        /// <summary>
        /// Could not create breakpoint.
        /// </summary>
        UV_STATUS_BP_NOTFOUND = 24,

        /// <summary>
        /// Target build created program.
        /// </summary>
        UV_STATUS_BUILD_OK_WARNINGS = 25,

        /// <summary>
        /// Target build failed.
        /// </summary>
        UV_STATUS_BUILD_FAILED = 26,

        /// <summary>
        /// Target build cancelled.
        /// </summary>
        UV_STATUS_BUILD_CANCELLED = 27,

        /// <summary>
        /// Not supported by current debug session.
        /// </summary>
        UV_STATUS_NOT_SUPPORTED = 28,

        /// <summary>
        /// Target build time-Out.
        /// </summary>
        UV_STATUS_TIMEOUT = 29,

        /// <summary>
        /// Unexpected message received.
        /// </summary>
        UV_STATUS_UNEXPECTED_MSG = 30,

        /// <summary>
        /// Writing and verifying controller flash failed.
        /// </summary>
        UV_STATUS_VERIFY_FAILED = 31,

        /// <summary>
        /// Required address map does not exist in debug.
        /// </summary>
        UV_STATUS_NO_ADRMAP = 32,

        /// <summary>
        /// Information string, e.g., start of Log Messages.
        /// </summary>
        UV_STATUS_INFO = 33,

        /// <summary>
        /// No memory access possible, CPU running or Flash operation.
        /// </summary>
        UV_STATUS_NO_MEM_ACCESS = 34,

        /// <summary>
        /// Virtual memory programming by DEBUG DLL (slow).
        /// </summary>
        UV_STATUS_FLASH_DOWNLOAD = 35,

        /// <summary>
        /// Project is being built. Cannot download.
        /// </summary>
        UV_STATUS_BUILDING = 36,

        /// <summary>
        /// Real Device Debugging.
        /// </summary>
        UV_STATUS_HARDWARE = 37,

        /// <summary>
        /// Simulation.
        /// </summary>
        UV_STATUS_SIMULATOR = 38,

        /// <summary>
        /// Buffer too small.
        /// </summary>
        UV_STATUS_BUFFER_TOO_SMALL = 39,

        /// <summary>
        /// End of defines.
        /// </summary>
        UV_STATUS_END = 40
    }
}
