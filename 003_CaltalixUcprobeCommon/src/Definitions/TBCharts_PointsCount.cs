namespace Caltalix.Ucprobe.Common.Definitions {
    using System.ComponentModel;

    /// <summary>
    /// Number of points that need to be sampled before removal from log.
    /// </summary>
    public enum TBCharts_PointsCount {
        /// <summary>
        /// 100 samples.
        /// </summary>
        [Description("100 Samples")]
        P100 = 0,

        /// <summary>
        /// 200 samples.
        /// </summary>
        [Description("200 Samples")]
        P200 = 1,

        /// <summary>
        /// 500 samples.
        /// </summary>
        [Description("500 Samples")]
        P500 = 2,

        /// <summary>
        /// 1000 samples.
        /// </summary>
        [Description("1000 Samples")]
        P1000 = 3,

        /// <summary>
        /// 2000 samples.
        /// </summary>
        [Description("2000 Samples")]
        P2000 = 4,

        /// <summary>
        /// 5000 samples.
        /// </summary>
        [Description("5000 Samples")]
        P5000 = 5
    }
}
