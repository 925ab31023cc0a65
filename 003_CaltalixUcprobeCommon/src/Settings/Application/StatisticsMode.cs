namespace Caltalix.Ucprobe.Common.Settings.Application {
    /// <summary>
    ///     Statistics view modes.
    /// </summary>
    public enum StatisticsMode {
        /// <summary>
        ///     Will show symbols per second.
        /// </summary>
        SymbolsPerSecond = 0,

        /// <summary>
        ///     Will show amount of bytes per second.
        /// </summary>
        BytesPerSecond = 1
    }
}
