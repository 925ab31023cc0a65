namespace Caltalix.Ucprobe.Common.Settings.Target.uVision.API {
    /// <summary>
    /// Asynchronous execution status codes.
    /// </summary>
    public enum UV_OPERATION {
        /// <summary>
        /// Breakpoints enumeration.
        /// </summary>
        UV_DBG_BP_ENUMERATED = 0x5005,

        /// <summary>
        /// Breakpoints ended.
        /// </summary>
        UV_DBG_BP_ENUM_END = 0x5006,

        /// <summary>
        /// Project groups enumeration start.
        /// </summary>
        UV_PRJ_ENUM_GROUPS_START = 0x5007,

        /// <summary>
        /// Project groups enumeration.
        /// </summary>
        UV_PRJ_ENUM_GROUPS_ENU = 0x5008,

        /// <summary>
        /// Project groups enumeration end.
        /// </summary>
        UV_PRJ_ENUM_GROUPS_END = 0x5009,

        /// <summary>
        /// Project files enumeration start.
        /// </summary>
        UV_PRJ_ENUM_FILES_START = 0x500A,

        /// <summary>
        /// Project files enumeration.
        /// </summary>
        UV_PRJ_ENUM_FILES_ENU = 0x500B,

        /// <summary>
        /// Project files enumeration end.
        /// </summary>
        UV_PRJ_ENUM_FILES_END = 0x500C,

        /// <summary>
        /// Progress bar initialize.
        /// </summary>
        UV_PRJ_PBAR_INIT = 0x500D,

        /// <summary>
        /// Progress bar stop.
        /// </summary>
        UV_PRJ_PBAR_STOP = 0x500E,

        /// <summary>
        /// Progress bar values.
        /// </summary>
        UV_PRJ_PBAR_SET = 0x500F,

        /// <summary>
        /// Progress bar text.
        /// </summary>
        UV_PRJ_PBAR_TEXT = 0x5010,

        /// <summary>
        /// Debug symbols enumeration start.
        /// </summary>
        UV_DBG_ENUM_SYMTP_START = 0x5011,

        /// <summary>
        /// Debug symbols enumeration.
        /// </summary>
        UV_DBG_ENUM_SYMTP_ENU = 0x5012,

        /// <summary>
        /// Debug symbols enumeration end.
        /// </summary>
        UV_DBG_ENUM_SYMTP_END = 0x5013,

        /// <summary>
        /// Stack debug symbols enumeration start.
        /// </summary>
        UV_DBG_ENUM_STACK_START = 0x5014,

        /// <summary>
        /// Stack debug symbols enumeration.
        /// </summary>
        UV_DBG_ENUM_STACK_ENU = 0x5015,

        /// <summary>
        /// Stack debug symbols enumeration end.
        /// </summary>
        UV_DBG_ENUM_STACK_END = 0x5016,

        /// <summary>
        /// Various stuff debug symbols enumeration start.
        /// </summary>
        UV_DBG_ENUM_VTR_START = 0x5017,

        /// <summary>
        /// Various stuff debug symbols enumeration.
        /// </summary>
        UV_DBG_ENUM_VTR_ENU = 0x5018,

        /// <summary>
        /// Various stuff debug symbols enumeration end.
        /// </summary>
        UV_DBG_ENUM_VTR_END = 0x5019,

        /// <summary>
        /// Command output to serial port.
        /// </summary>
        UV_DBG_CMD_OUTPUT = 0x5020,

        /// <summary>
        /// Serial port output.
        /// </summary>
        UV_DBG_SERIAL_OUTPUT = 0x5120,

        /// <summary>
        /// Project target enumeration start.
        /// </summary>
        UV_PRJ_ENUM_TARGETS_START = 0x5021,

        /// <summary>
        /// Project target enumeration.
        /// </summary>
        UV_PRJ_ENUM_TARGETS_ENU = 0x5022,

        /// <summary>
        /// Project target enumeration end.
        /// </summary>
        UV_PRJ_ENUM_TARGETS_END = 0x5023,

        /// <summary>
        /// Project register groups enumeration start.
        /// </summary>
        UV_DBG_ENUM_REGISTER_GROUPS_START = 0x5024,

        /// <summary>
        /// Project register groups enumeration.
        /// </summary>
        UV_DBG_ENUM_REGISTER_GROUPS_ENU = 0x5025,

        /// <summary>
        /// Project register groups enumeration end.
        /// </summary>
        UV_DBG_ENUM_REGISTER_GROUPS_END = 0x5026,

        /// <summary>
        /// Project registers enumeration start.
        /// </summary>
        UV_DBG_ENUM_REGISTERS_START = 0x5027,

        /// <summary>
        /// Project registers enumeration.
        /// </summary>
        UV_DBG_ENUM_REGISTERS_ENU = 0x5028,

        /// <summary>
        /// Project registers enumeration end.
        /// </summary>
        UV_DBG_ENUM_REGISTERS_END = 0x5029,

        /// <summary>
        /// ITM serial output data.
        /// </summary>
        UV_DBG_ITM_OUTPUT = 0x5030,

        /// <summary>
        /// Get Watch and Call Window Vars (struct PERIODIC_WATCH).
        /// </summary>
        UV_DBG_ENUM_VARIABLES_START = 0x5040,

        /// <summary>
        /// Get Watch and Call Window Vars (struct PERIODIC_WATCH).
        /// </summary>
        UV_DBG_ENUM_VARIABLES_ENU = 0x5041,

        /// <summary>
        /// Get Watch and Call Window Vars (struct PERIODIC_WATCH).
        /// </summary>
        UV_DBG_ENUM_VARIABLES_END = 0x5042,

        /// <summary>
        /// Get RTOS Tasks debug symbols enumeration start.
        /// </summary>
        UV_DBG_ENUM_TASKS_START = 0x5050,

        /// <summary>
        /// Get RTOS Tasks debug symbols enumeration.
        /// </summary>
        UV_DBG_ENUM_TASKS_ENU = 0x5051,

        /// <summary>
        /// Get RTOS Tasks debug symbols enumeration end.
        /// </summary>
        UV_DBG_ENUM_TASKS_END = 0x5052,

        /// <summary>
        /// Get System Analyzer Menus enumeration start.
        /// </summary>
        UV_DBG_ENUM_MENUS_START = 0x5060,

        /// <summary>
        /// Get System Analyzer Menus enumeration.
        /// </summary>
        UV_DBG_ENUM_MENUS_ENU = 0x5061,

        /// <summary>
        /// Get System Analyzer Menus enumeration end.
        /// </summary>
        UV_DBG_ENUM_MENUS_END = 0x5062,

        // RTA5: Messages from RTX Task Analyzer
        /// <summary>
        /// Get messages from RTX Task Analyzer.
        /// </summary>
        UV_RTA_MESSAGE = 0x6000,

        /// <summary>
        /// RTA5 incompatible.
        /// </summary>
        UV_RTA_INCOMPATIBLE = 0x6001,

        // Test notifications
        /// <summary>
        /// Test notification.
        /// </summary>
        UV_TST_1 = 0xFF00,

        /// <summary>
        /// Test notification.
        /// </summary>
        UV_TST_2 = 0xFF01,

        /// <summary>
        /// Test notification.
        /// </summary>
        UV_TST_3 = 0xFF02,

        /// <summary>
        /// Test notification.
        /// </summary>
        UV_TST_4 = 0xFF03,

        /// <summary>
        /// Test notification.
        /// </summary>
        UV_TST_5 = 0xFF04,

        /// <summary>
        /// Test notification.
        /// </summary>
        UV_TST_6 = 0xFF05,

        /// <summary>
        /// Test notification.
        /// </summary>
        UV_TST_7 = 0xFF06,

        /// <summary>
        /// Test notification.
        /// </summary>
        UV_TST_8 = 0xFF07,

        /// <summary>
        /// Test notification.
        /// </summary>
        UV_TST_9 = 0xFF08,

        /// <summary>
        /// Test notification.
        /// </summary>
        UV_TST_10 = 0xFF09,
    }
}
