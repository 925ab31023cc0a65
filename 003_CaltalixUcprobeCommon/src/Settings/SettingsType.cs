namespace Caltalix.Ucprobe.Common.Settings {
    /// <summary>
    ///     List of all possible types used by the program.
    /// </summary>
    public enum SettingsType {
        /// <summary>
        ///     JTAG UART communication settings.
        /// </summary>
        JTAGUARTSettings,

        /// <summary>
        ///     RS-232 communication settings.
        /// </summary>
        RS232Settings,

        /// <summary>
        ///     Segger J-Link communication settings.
        /// </summary>
        SeggerJLinkSettings,

        /// <summary>
        ///     TCP/IP communication settings.
        /// </summary>
        TCPIPSettings,

        /// <summary>
        ///     USB communication settings.
        /// </summary>
        USBSettings,

        /// <summary>
        ///     CMSIS/DAP communications settings.
        /// </summary>
        CMSISDAPSettings,

        /// <summary>
        ///     Cypress PSoC MiniProg communications settings.
        /// </summary>
        CypressSettings,

        /// <summary>
        ///     Not applied.
        /// </summary>
        NotApplied,

        /// <summary>
        /// Setting for the CloudOnly Mode.
        /// </summary>
        CloudOnlySettings,

        /// <summary>
        /// uVision Keil communication.
        /// </summary>
        uVisionSettings,

        /// <summary>
        /// Analog Devices settings.
        /// </summary>
        AnalogDevices_Settings,

        /// <summary>
        /// The name a diagram node uses for the interface whose symbols choose their processor.
        /// </summary>
        ManyTCPServers = AnalogDevices_Settings,

        /// <summary>
        /// The symbol browser's custom symbols list.
        /// </summary>
        CUSTOM_SYMBOL,
    }
}
