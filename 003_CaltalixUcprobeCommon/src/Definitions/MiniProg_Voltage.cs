namespace Caltalix.Ucprobe.Common.Definitions {
    /// <summary>
    /// The mini prog voltage.
    /// </summary>
    public enum MiniProg_Voltage {
        /// <summary>
        /// The voltage_5.
        /// </summary>
        Voltage_5 = 0,
        /// <summary>
        /// The voltage_3_3.
        /// </summary>
        Voltage_3_3 = 1,
        /// <summary>
        /// The voltage_2_5.
        /// </summary>
        Voltage_2_5 = 2,
        /// <summary>
        /// The voltage_1_8.
        /// </summary>
        Voltage_1_8 = 3,
    }
}
