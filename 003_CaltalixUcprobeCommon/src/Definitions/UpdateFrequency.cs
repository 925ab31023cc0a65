namespace Caltalix.Ucprobe.Common.Definitions {
    using System.ComponentModel;

    /// <summary>
    /// Possible update frequencies.
    /// </summary>
    public enum UpdateFrequency {
        /// <summary>
        /// 50 milliseconds.
        /// </summary>
        [Description("50 ms")]
        Ms50 = 0,

        /// <summary>
        /// 100 milliseconds.
        /// </summary>
        [Description("100 ms")]
        Ms100 = 1,

        /// <summary>
        /// 200 milliseconds.
        /// </summary>
        [Description("200 ms")]
        Ms200 = 2,

        /// <summary>
        /// 500 milliseconds.
        /// </summary>
        [Description("500 ms")]
        Ms500 = 3,

        /// <summary>
        /// 1 second.
        /// </summary>
        [Description("1 s")]
        S1 = 4,

        /// <summary>
        /// 2 seconds.
        /// </summary>
        [Description("2 s")]
        S2 = 5,

        /// <summary>
        /// 5 seconds.
        /// </summary>
        [Description("5 s")]
        S5 = 6,

        /// <summary>
        /// 10 seconds.
        /// </summary>
        [Description("10 s")]
        S10 = 7,

        /// <summary>
        /// 20 seconds.
        /// </summary>
        [Description("20 s")]
        S20 = 8,

        /// <summary>
        /// 30 seconds.
        /// </summary>
        [Description("30 s")]
        S30 = 9,

        /// <summary>
        /// 1 minute.
        /// </summary>
        [Description("60 s")]
        S60 = 10,

        /// <summary>
        /// 2 minutes.
        /// </summary>
        [Description("2 min")]
        M2 = 11,

        /// <summary>
        /// 5 minutes.
        /// </summary>
        [Description("5 min")]
        M5 = 12,

        /// <summary>
        /// 10 minutes.
        /// </summary>
        [Description("10 min")]
        M10 = 13,

        /// <summary>
        /// 30 minutes.
        /// </summary>
        [Description("30 min")]
        M30 = 14
    }
}
