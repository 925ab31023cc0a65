namespace Caltalix.Ucprobe.Common.Settings.Application.Proxy {
    /// <summary>
    /// Proxy type.
    /// </summary>
    public enum ProxyType {
        /// <summary>
        /// HTTP proxy.
        /// </summary>
        HTTP = 0,

        /// <summary>
        /// SOCKS v.4 proxy.
        /// </summary>
        SOCKS4 = 1,

        /// <summary>
        /// SOCKS v.5 proxy.
        /// </summary>
        SOCKS5 = 2
    }
}
