namespace Caltalix.Ucprobe.Common.Settings.Target.JLink.Common {
    using System.ComponentModel;

    /// <summary>
    /// JLink types.
    /// </summary>
    public enum JLinkType {
        /// <summary>
        /// No change.
        /// </summary>
        [Description("Don't Change")]
        NONE = 0,

        /// <summary>
        /// JTAG.
        /// </summary>
        [Description("JTAG")]
        JTAG = 1,

        /// <summary>
        /// SWD.
        /// </summary>
        [Description("SWD")]
        SWD = 2,

        /// <summary>
        /// FINE
        /// </summary>
        [Description("FINE")]
        FINE = 3,

        /// <summary>
        /// ICSP
        /// </summary>
        [Description("ICSP")]
        ICSP = 4,

        /// <summary>
        /// SPI
        /// </summary>
        [Description("SPI")]
        SPI = 5,

        /// <summary>
        /// C2
        /// </summary>
        [Description("C2")]
        C2 = 6,
    }
}
