/*
 * Lists register indices and flags for the RDDI-DAP layer, plus one struct laid out for native
 * calls.
 */
using System.Runtime.InteropServices;

namespace Caltalix.Ucprobe.Common.Settings.Target.CMSIS_DAP.API
{
    /// <summary>
    /// RDDI-DAP Header definitions
    /// </summary>
    internal sealed class RDDI_DAP_Header_Definitions
    {
        #region RDDI-DAP Defines

        // RDDI-DAP Registers
        internal const int DAP_REG_DP_0x0 = 0;
        /// <summary>
        /// Indices 0 to 3 are the debug-port words at 0x0 to 0xC, and 4 to 7 are the access-port
        /// words, so an index is address / 4, plus 4 for the AP. AP 0xC therefore gives 7.
        /// </summary>
        internal const int DAP_REG_DP_0x4 = 1;
        internal const int DAP_REG_DP_0x8 = 2;
        internal const int DAP_REG_DP_0xC = 3;
        internal const int DAP_REG_AP_0x0 = 4;
        internal const int DAP_REG_AP_0x4 = 5;
        internal const int DAP_REG_AP_0x8 = 6;
        internal const int DAP_REG_AP_0xC = 7;
        internal const int DAP_REG_DP_ABORT = 8;
        internal const int DAP_REG_JTAG_IDCODE = 9;
        internal const int DAP_REG_DAP_IDR = 10;
        internal const int DAP_REG_MATCH_MASK = 16;
        internal const int DAP_REG_MATCH_RETRY = 17;
        /// <summary>
        /// Bits 16 and 17 act as flags above the index range, so DAP_REG_AP_0xC | DAP_REG_RnW =
        /// 0x10007.
        /// </summary>
        internal const int DAP_REG_RnW = 0x00010000;
        internal const int DAP_REG_WaitForValue = 0x00020000;

        // RDDI-DAP 'friendly name' register names
        // DP Registers
        internal const int DAP_DP_REG_CSW = 1;
        internal const int DAP_DP_REG_APSEL = 2;
        internal const int DAP_DP_REG_RDBUFF = 3;

        // AP Registers
        internal const int DAP_AP_REG_CSW = 4;
        internal const int DAP_AP_REG_TAR = 5;
        internal const int DAP_AP_REG_DRW = 7;
        internal const int DAP_AP_REG_APIDR = 7;
        internal const int DAP_AP_REG_ROMADDR = 6;

        #endregion

        #region UnManaged Structs

        /// <summary>
        /// Each string is an in-place buffer of 160 characters, so the struct has a fixed size when
        /// marshalled and longer text is cut to fit.
        /// </summary>
        public struct RDDI_DAP_CONN_DETAILS
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 160)]
            public string ImplementorName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 160)]
            public string ConnectionDescription;
        }

        #endregion
    }
}
