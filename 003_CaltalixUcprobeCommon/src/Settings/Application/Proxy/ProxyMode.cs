namespace Caltalix.Ucprobe.Common.Settings.Application.Proxy {
    /// <summary>
    /// Proxy mode.
    /// </summary>
    public enum ProxyMode {
        /// <summary>
        /// No proxy.
        /// </summary>
        None = 0,

        /// <summary>
        /// Auto.
        /// </summary>
        Auto = 1,

        /// <summary>
        /// Manual.
        /// </summary>
        Manual = 2
    }
}
