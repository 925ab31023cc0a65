namespace Caltalix.Ucprobe.Common.Definitions {
    /// <summary>
    /// PSoC Family.
    /// </summary>
    public enum PSoCFamily {
        /// <summary>
        /// Auto.
        /// </summary>
        Auto = 0,

        /// <summary>
        /// PSoC 1.
        /// </summary>
        PSoC1,

        /// <summary>
        /// PSoC 3/5.
        /// </summary>
        PSoC3_5,

        /// <summary>
        /// PSoC 4.
        /// </summary>
        PSoC4,

        /// <summary>
        /// PSoC 5 LP.
        /// </summary>
        PSoC5_LP
    }
}
