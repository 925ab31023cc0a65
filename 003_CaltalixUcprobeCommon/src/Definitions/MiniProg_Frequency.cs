namespace Caltalix.Ucprobe.Common.Definitions {
    using System.ComponentModel;

    /// <summary>
    /// The mini prog frequency.
    /// </summary>
    public enum MiniProg_Frequency {
        /// <summary>
        /// The mhz_24.
        /// </summary>
        [Description("24 MHz")]
        Mhz_24 = 0,
        /// <summary>
        /// The mhz_16.
        /// </summary>
        [Description("16 MHz")]
        Mhz_16 = 1,
        /// <summary>
        /// The mhz_12.
        /// </summary>
        [Description("12 MHz")]
        Mhz_12,
        /// <summary>
        /// The mhz_8.
        /// </summary>
        [Description("8 MHz")]
        Mhz_8,
        /// <summary>
        /// The mhz_6.
        /// </summary>
        [Description("6 MHz")]
        Mhz_6,
        /// <summary>
        /// The mhz_3_2.
        /// </summary>
        [Description("3.2 MHz")]
        Mhz_3_2,
        /// <summary>
        /// The mhz_3_0.
        /// </summary>
        [Description("3.0 MHz")]
        Mhz_3_0,
        /// <summary>
        /// The mhz_1_6.
        /// </summary>
        [Description("1.6 MHz")]
        Mhz_1_6,
        /// <summary>
        /// The mhz_1_5.
        /// </summary>
        [Description("1.5 MHz")]
        Mhz_1_5,
    }
}
