namespace Caltalix.Ucprobe.Common {
    /// <summary>
    ///     Various update ways for the symbol.
    /// </summary>
    public enum SymbolUpdateMode {
        /// <summary>
        ///     Symbol should be updated as fast as possible. Parallel and sequential update could be used and will be used together.
        /// </summary>
        Fast,

        /// <summary>
        ///     Symbol should be updated only on request.
        /// </summary>
        Slow,

        /// <summary>
        ///     Symbol should be updated periodically.
        /// </summary>
        Periodic,

        /// <summary>
        ///     Symbol data should be saved only for logging.
        /// </summary>
        Logging
    }
}
