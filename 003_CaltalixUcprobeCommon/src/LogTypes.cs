namespace Caltalix.Ucprobe.Common {
    using System;

    /// <summary>
    ///     Defines various types of events that could be logged.
    /// </summary>
    [Flags]
    public enum LogTypes {
        /// <summary>
        ///     Debug event.
        /// </summary>
        Debug = 0x1,

        /// <summary>
        ///     Verbose event.
        /// </summary>
        Verbose = 0x2,

        /// <summary>
        ///     Message event.
        /// </summary>
        Message = 0x4,

        /// <summary>
        ///     Warning event.
        /// </summary>
        Warning = 0x8,

        /// <summary>
        ///     Error event.
        /// </summary>
        Error = 0x10,

        /// <summary>
        ///     Fatal event.
        /// </summary>
        Fatal = 0x20
    }
}
