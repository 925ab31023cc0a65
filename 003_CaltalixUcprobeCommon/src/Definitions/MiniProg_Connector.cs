namespace Caltalix.Ucprobe.Common.Definitions {
    /// <summary>
    /// The mini prog connector.
    /// </summary>
    public enum MiniProg_Connector {
        /// <summary>
        /// The pin_5.
        /// </summary>
        Pin_5 = 0,
        /// <summary>
        /// The pin_10.
        /// </summary>
        Pin_10 = 1,
    }
}
