namespace Caltalix.Ucprobe.Common.Definitions {
    using System.ComponentModel;

    /// <summary>
    /// Device Id's for CCES.
    /// </summary>
    public enum CCES_Device_Id {
        /// <summary>
        /// The device 0.
        /// </summary>
        [Description("Device 0")]
        Device0 = 0x0,

        /// <summary>
        /// The device 1.
        /// </summary>
        [Description("Device 1")]
        Device1 = 0x1,

        /// <summary>
        /// The device 2.
        /// </summary>
        [Description("Device 2")]
        Device2 = 0x2,

        /// <summary>
        /// No device selected.
        /// </summary>
        [Description("No Device")]
        No_Device = -1,
    }
}
