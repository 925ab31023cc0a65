using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using Caltalix.Ucprobe.Common.Settings.Target.JLink.API;

namespace Caltalix.Ucprobe.Common.Settings.Target.JLink.API
{
    /// <summary>
    /// This class wraps all the JLinkDLL commands.
    /// There are two sections. The first one contains the UnmanagedFunctionPointer delegates, and the second one contains
    /// the JLinkDLL command implementations.
    /// Further information regarding the arguments of the methods can be found in the link below:
    /// http://www.segger.com/jlink-manuals.html
    /// </summary>
    [CLSCompliant(false)]
    public class Jlink_API : IDisposable
    {
        #region Core identifiers
        /// <summary>
        /// Core identifiers returned by the probe library. The top byte groups a family. Entries
        /// ending in FFFFFF name a whole family, for example 0x09FFFFFF for ARM9, and the lower
        /// bytes pick a variant within it, for example 0x092000FF for ARM920T.
        /// </summary>
        public const UInt32 JLINK_CORE_NONE			      = 	0x00000000;    //!< Zero Value
        public const UInt32 JLINK_CORE_ANY                =     0xFFFFFFFF;    //!< Any Core
        public const UInt32 JLINK_CORE_CORTEX_M1          =     0x010000FF;    //!< Cortex-M1
        public const UInt32 JLINK_CORE_COLDFIRE           =     0x02FFFFFF;    //!< Coldfire
        public const UInt32 JLINK_CORE_CORTEX_M3          =     0x030000FF;    //!< Cortex-M3
        public const UInt32 JLINK_CORE_CORTEX_M3_R1P0     =     0x03000010;    //!< Cortex-M3 r1p0
        public const UInt32 JLINK_CORE_CORTEX_M3_R1P1     =     0x03000011;    //!< Cortex-M3 r1p1
        public const UInt32 JLINK_CORE_CORTEX_M3_R2P0     =     0x03000020;    //!< Cortex-M3 r2p0
        public const UInt32 JLINK_CORE_SIM                =     0x04FFFFFF;    //!< SIMULATION
        public const UInt32 JLINK_CORE_XSCALE             =     0x05FFFFFF;    //!< XScale
        public const UInt32 JLINK_CORE_CORTEX_M0          =     0x060000FF;    //!< Cortex-M0
        /// <summary>
        /// Shares the 0x06 top byte with Cortex-M0 and differs in the second byte.
        /// </summary>
        public const UInt32 JLINK_CORE_CORTEX_M_V8BASEL   =     0x060100FF;    //!< Cortex-M (Baseline)
        public const UInt32 JLINK_CORE_ARM7               =     0x07FFFFFF;    //!< ARM7
        public const UInt32 JLINK_CORE_ARM7TDMI           =     0x070000FF;    //!< ARM7TDMI
        /// <summary>
        /// Both revision entries keep the ARM7TDMI second byte 0x00 and change the low byte, 0x3F
        /// and 0x4F.
        /// </summary>
        public const UInt32 JLINK_CORE_ARM7TDMI_R3        =     0x0700003F;    //!< ARM7TDMI r3
        public const UInt32 JLINK_CORE_ARM7TDMI_R4        =     0x0700004F;    //!< ARM7TDMI r4
        public const UInt32 JLINK_CORE_ARM7TDMI_S         =     0x070001FF;    //!< ARM7TDMI-S
        /// <summary>
        /// The -S variants use 0x01 in the third byte, mirroring the plain ARM7TDMI revisions.
        /// </summary>
        public const UInt32 JLINK_CORE_ARM7TDMI_S_R3      =     0x0700013F;    //!< ARM7TDMI-S r3
        public const UInt32 JLINK_CORE_ARM7TDMI_S_R4      =     0x0700014F;    //!< ARM7TDMI-S r4
        public const UInt32 JLINK_CORE_CORTEX_A8          =     0x080000FF;    //!< Cortex-A8
		/// <summary>
		/// The A7, A9, A12, A15 and A17 entries share the 0x08 top byte with Cortex-A8 and differ
		/// only in the second byte, 0x08 through 0x0C.
		/// </summary>
		public const UInt32 JLINK_CORE_CORTEX_A7		  =		0x080800FF;    //!< Cortex-A7
		public const UInt32 JLINK_CORE_CORTEX_A9		  =		0x080900FF;    //!< Cortex-A9
		public const UInt32 JLINK_CORE_CORTEX_A12		  =		0x080A00FF;    //!< Cortex-A12
		public const UInt32 JLINK_CORE_CORTEX_A15		  =		0x080B00FF;    //!< Cortex-A15
		public const UInt32 JLINK_CORE_CORTEX_A17		  =		0x080C00FF;    //!< Cortex-A17
        public const UInt32 JLINK_CORE_ARM9               =     0x09FFFFFF;    //!< ARM9
        /// <summary>
        /// For ARM9 parts the second byte carries the part number, for example 0x20 for ARM920T and
        /// 0x26 for ARM926EJ-S.
        /// </summary>
        public const UInt32 JLINK_CORE_ARM9TDMI_S         =     0x090001FF;    //!< ARM9TDMI-S
        public const UInt32 JLINK_CORE_ARM920T            =     0x092000FF;    //!< ARM920T
        public const UInt32 JLINK_CORE_ARM922T            =     0x092200FF;    //!< ARM922T
        public const UInt32 JLINK_CORE_ARM926EJ_S         =     0x092601FF;    //!< ARM926EJ-S
        public const UInt32 JLINK_CORE_ARM946E_S          =     0x094600FF;    //!< ARM946E-S
        public const UInt32 JLINK_CORE_ARM966E_S          =     0x096600FF;    //!< ARM966E-S
        public const UInt32 JLINK_CORE_ARM968E_S          =     0x096801FF;    //!< ARM968E-S
        public const UInt32 JLINK_CORE_ARM11              =     0x0BFFFFFF;    //!< ARM11
        /// <summary>
        /// The ARM1136, ARM1156 and ARM1176 family entries end in FFFF instead of FFFFFF, so their
        /// third byte (0x36, 0x56, 0x76) already separates them. The J, J-S, JF and JF-S variants
        /// then use the next byte, 02, 03, 06 and 07.
        /// </summary>
        public const UInt32 JLINK_CORE_ARM1136            =     0x0B36FFFF;    //!< ARM1136
        public const UInt32 JLINK_CORE_ARM1136J           =     0x0B3602FF;    //!< ARM1136J
        public const UInt32 JLINK_CORE_ARM1136J_S         =     0x0B3603FF;    //!< ARM1136J-S
        public const UInt32 JLINK_CORE_ARM1136JF          =     0x0B3606FF;    //!< ARM1136JF
        public const UInt32 JLINK_CORE_ARM1136JF_S        =     0x0B3607FF;    //!< ARM1136JF-S
        public const UInt32 JLINK_CORE_ARM1156            =     0x0B56FFFF;    //!< ARM1156
        public const UInt32 JLINK_CORE_ARM1176            =     0x0B76FFFF;    //!< ARM1176
        public const UInt32 JLINK_CORE_ARM1176J           =     0x0B7602FF;    //!< ARM1176J
        public const UInt32 JLINK_CORE_ARM1176J_S         =     0x0B7603FF;    //!< ARM1176J-S
        public const UInt32 JLINK_CORE_ARM1176JF          =     0x0B7606FF;    //!< ARM1176JF
        public const UInt32 JLINK_CORE_ARM1176JF_S        =     0x0B7607FF;    //!< ARM1176JF-S
        public const UInt32 JLINK_CORE_CORTEX_R4          =     0x0C0000FF;    //!< Cortex-R4
        public const UInt32 JLINK_CORE_CORTEX_R5          =     0x0C0100FF;    //!< Cortex-R5
        public const UInt32 JLINK_CORE_RX                 =     0x0DFFFFFF;    //!< RX
        /// <summary>
        /// The RX parts end in FFFF. Only the second byte distinguishes them, in groups 0x00 to
        /// 0x08, 0x10 to 0x15, 0x20 to 0x22 and 0x30 to 0x31.
        /// </summary>
        public const UInt32 JLINK_CORE_RX610              =     0x0D00FFFF;    //!< RX610
        public const UInt32 JLINK_CORE_RX62N              =     0x0D01FFFF;    //!< RX62N
        public const UInt32 JLINK_CORE_RX62T              =     0x0D02FFFF;    //!< RX62T
        public const UInt32 JLINK_CORE_RX63N              =     0x0D03FFFF;    //!< RX63N
        public const UInt32 JLINK_CORE_RX630              =     0x0D04FFFF;    //!< RX630
        public const UInt32 JLINK_CORE_RX63T              =     0x0D05FFFF;    //!< RX63T
        public const UInt32 JLINK_CORE_RX621              =     0x0D06FFFF;    //!< RX621
        public const UInt32 JLINK_CORE_RX62G              =     0x0D07FFFF;    //!< RX62G
        public const UInt32 JLINK_CORE_RX631              =     0x0D08FFFF;    //!< RX631
        public const UInt32 JLINK_CORE_RX210              =     0x0D10FFFF;    //!< RX210
        public const UInt32 JLINK_CORE_RX21A              =     0x0D11FFFF;    //!< RX21A
        public const UInt32 JLINK_CORE_RX220              =     0x0D12FFFF;    //!< RX220
        public const UInt32 JLINK_CORE_RX230              =     0x0D13FFFF;    //!< RX230
        public const UInt32 JLINK_CORE_RX231              =     0x0D14FFFF;    //!< RX231
        public const UInt32 JLINK_CORE_RX23T              =     0x0D15FFFF;    //!< RX23T
        public const UInt32 JLINK_CORE_RX111              =     0x0D20FFFF;    //!< RX111
        public const UInt32 JLINK_CORE_RX110              =     0x0D21FFFF;    //!< RX110
        public const UInt32 JLINK_CORE_RX113              =     0x0D22FFFF;    //!< RX113
        public const UInt32 JLINK_CORE_RX64M              =     0x0D30FFFF;    //!< RX64M
        public const UInt32 JLINK_CORE_RX71M              =     0x0D31FFFF;    //!< RX71M
        public const UInt32 JLINK_CORE_CORTEX_M4          =     0x0E0000FF;    //!< Cortex-M4
        /// <summary>
        /// The hex digits are lowercase here, but the value is the same kind of constant as the
        /// others and it matches in the switch the same way.
        /// </summary>
        public const UInt32 JLINK_CORE_CORTEX_M7		  =		0x0E0100ff;    //!< Cortex-M7
        /// <summary>
        /// Shares the 0x0E top byte with Cortex-M4 and Cortex-M7.
        /// </summary>
        public const UInt32 JLINK_CORE_CORTEX_M_V8MAINL   =     0x0E0200FF;    //!< Cortex-M (Mainline)
        public const UInt32 JLINK_CORE_CORTEX_A5          =     0x0F0000FF;    //!< Cortex-A5
		
        public const UInt32 JLINK_CORE_POWER_PC	          =     0x10FFFFFF;    //!< PowerPC
        /// <summary>
        /// The PowerPC variants keep FF in the second byte and put the variant in the third byte,
        /// so the layout differs from the ARM entries.
        /// </summary>
        public const UInt32 JLINK_CORE_POWER_PC_N1        =     0x10FF00FF;    //!< PowerPC - N1
        public const UInt32 JLINK_CORE_POWER_PC_N2        =     0x10FF01FF;    //!< PowerPC - N2
        public const UInt32 JLINK_CORE_MIPS               =     0x11FFFFFF;    //!< MIPS
        /// <summary>
        /// The MIPS variants end in FFFF, like the RX entries.
        /// </summary>
        public const UInt32 JLINK_CORE_MIPS_M4K           =     0x1100FFFF;    //!< MIPS M4K
        public const UInt32 JLINK_CORE_MIPS_MICROAPTIV    =     0x1101FFFF;    //!< MIPS microAptiv
        public const UInt32 JLINK_CORE_EFM8_UNSPEC        =     0x12FFFFFF;    //!< EFM8 unspecific.
        /// <summary>
        /// Shares the 0x12 top byte with the unspecific EFM8 entry.
        /// </summary>
        public const UInt32 JLINK_CORE_CIP51              =     0x1200FFFF;    //!< CIP51
        #endregion


        /// <summary>
        /// Maps a core identifier to a display name by exact match only. A value with no case, for
        /// example 0x03000012, returns string.Empty, not the name of the family it shares a top
        /// byte with. Callers that show the result need to handle the empty string.
        /// </summary>
        public static string GetCoreString(UInt32 value)
        {
            // Stays empty when no case matches.
            string result = string.Empty;

            // Identifiers in the same family share the top byte, for example 0x03 for every
            // Cortex-M3 entry. A generic entry and its variants are still separate cases, so
            // 0x030000FF gives "Cortex-M3" and 0x03000010 gives "Cortex-M3 (R1P0)".
            switch (value)
            {
                // JLINK_CORE_NONE is zero, so a structure left zero-filled by the native side
                // reads as "None".
                case JLINK_CORE_NONE:
                    // Display name for a zero core identifier.
                    result = "None";
                    break;
                // JLINK_CORE_ANY is all ones (0xFFFFFFFF). It is matched as a value in its own
                // right and is not treated as a wildcard.
                case JLINK_CORE_ANY:
                    // Display name for the all-ones value.
                    result = "Any";
                    break;
                case JLINK_CORE_CORTEX_M1:
                    result = "Cortex-M1";
                    break;
                case JLINK_CORE_COLDFIRE:
                    result = "Coldfire";
                    // The ColdFire family entry is matched only by its exact full value.
                    break;
                case JLINK_CORE_CORTEX_M3:
                    result = "Cortex-M3";
                    break;
                case JLINK_CORE_CORTEX_M3_R1P0:
                    result = "Cortex-M3 (R1P0)";
                    break;
                case JLINK_CORE_CORTEX_M3_R1P1:
                    result = "Cortex-M3 (R1P1)";
                    break;
                case JLINK_CORE_CORTEX_M3_R2P0:
                    result = "Cortex-M3 (R2P0)";
                    break;
                case JLINK_CORE_SIM:
                    // The simulation core is reported as "SIM".
                    result = "SIM";
                    break;
                case JLINK_CORE_XSCALE:
                    result = "XScale";
                    break;
                case JLINK_CORE_CORTEX_M0:
                    result = "Cortex-M0";
                    break;
                // The displayed names for the v8 baseline and mainline entries are shortened to
                // "Base" and "MAIN" and do not repeat the constant's own comment text.
                case JLINK_CORE_CORTEX_M_V8BASEL:
                    result = "Cortex-M (Base)";
                    break;
                case JLINK_CORE_ARM7:
                    result = "ARM7";
                    break;
                case JLINK_CORE_ARM7TDMI:
                    result = "ARM7TDMI";
                    break;
                case JLINK_CORE_ARM7TDMI_R3:
                    result = "ARM7TDMI (R3)";
                    break;
                case JLINK_CORE_ARM7TDMI_R4:
                    result = "ARM7TDMI (R4)";
                    break;
                case JLINK_CORE_ARM7TDMI_S:
                    result = "ARM7TDMI-S";
                    break;
                case JLINK_CORE_ARM7TDMI_S_R3:
                    result = "ARM7TDMI-S (R3)";
                    break;
                case JLINK_CORE_ARM7TDMI_S_R4:
                    result = "ARM7TDMI-S (R4)";
                    break;
                case JLINK_CORE_CORTEX_A8:
                    result = "Cortex-A8"; 
                    break;
                case JLINK_CORE_CORTEX_A7:
                    result = "Cortex-A7";
                    break;
                case JLINK_CORE_CORTEX_A9:
                    result = "Cortex-A9";
                    break;
                case JLINK_CORE_CORTEX_A12:
                    result = "Cortex-A12";
                    break;
                case JLINK_CORE_CORTEX_A15:
                    result = "Cortex-A15";
                    break;
                case JLINK_CORE_CORTEX_A17:
                    result = "Cortex-A17";
                    break;
                case JLINK_CORE_ARM9:
                    result = "ARM9";
                    break;
                case JLINK_CORE_ARM9TDMI_S:
                    result = "ARM9TDMI-S";
                    break;
                case JLINK_CORE_ARM920T:
                    result = "ARM920T";
                    break;
                case JLINK_CORE_ARM922T:
                    result = "ARM922T";
                    break;
                case JLINK_CORE_ARM926EJ_S:
                    result = "ARM926EJ-S";
                    break;
                case JLINK_CORE_ARM946E_S:
                    result = "ARM946E-S";
                    break;
                case JLINK_CORE_ARM966E_S:
                    result = "ARM966E-S";
                    break;
                case JLINK_CORE_ARM968E_S:
                    result = "ARM968E-S";
                    break;
                case JLINK_CORE_ARM11:
                    result = "ARM11";
                    break;
                case JLINK_CORE_ARM1136:
                    result = "ARM1136";
                    break;
                case JLINK_CORE_ARM1136J:
                    result = "ARM1136J";
                    break;
                case JLINK_CORE_ARM1136J_S:
                    result = "ARM1136J-S";
                    break;
                case JLINK_CORE_ARM1136JF:
                    result = "ARM1136JF";
                    break;
                case JLINK_CORE_ARM1136JF_S:
                    result = "ARM1136JF-S";
                    break;
                case JLINK_CORE_ARM1156:
                    result = "ARM1156";
                    break;
                case JLINK_CORE_ARM1176:
                    result = "ARM1176";
                    break;
                case JLINK_CORE_ARM1176J:
                    result = "ARM1176J";
                    break;
                case JLINK_CORE_ARM1176J_S:
                    result = "ARM1176J-S";
                    break;
                case JLINK_CORE_ARM1176JF:
                    result = "ARM1176JF";
                    break;
                case JLINK_CORE_ARM1176JF_S:
                    result = "ARM1176JF-S";
                    break;
                case JLINK_CORE_CORTEX_R4:
                    result = "Cortex-R4";
                    break;
                case JLINK_CORE_CORTEX_R5:
                    result = "Cortex-R5";
                    break;
                case JLINK_CORE_RX:
                    result = "RX";
                    break;
                case JLINK_CORE_RX610:
                    result = "RX610";
                    break;
                case JLINK_CORE_RX62N:
                    result = "RX62N";
                    break;
                case JLINK_CORE_RX62T:
                    result = "RX62T";
                    break;
                case JLINK_CORE_RX63N:
                    result = "RX63N";
                    break;
                case JLINK_CORE_RX630:
                    result = "RX630";
                    break;
                case JLINK_CORE_RX63T:
                    result = "RX63T";
                    break;
                case JLINK_CORE_RX621:
                    result = "RX621";
                    break;
                case JLINK_CORE_RX62G:
                    result = "RX62G";
                    break;
                case JLINK_CORE_RX631:
                    result = "RX631";
                    break;
                case JLINK_CORE_RX210:
                    result = "RX210";
                    break;
                case JLINK_CORE_RX21A:
                    result = "RX21A";
                    break;
                case JLINK_CORE_RX220:
                    result = "RX220";
                    break;
                case JLINK_CORE_RX230:
                    result = "RX230";
                    break;
                case JLINK_CORE_RX231:
                    result = "RX231";
                    break;
                case JLINK_CORE_RX23T:
                    result = "RX23T";
                    break;
                case JLINK_CORE_RX111:
                    result = "RX111";
                    break;
                case JLINK_CORE_RX110:
                    result = "RX110";
                    break;
                case JLINK_CORE_RX113:
                    result = "RX113";
                    break;
                case JLINK_CORE_RX64M:
                    result = "RX64M";
                    break;
                case JLINK_CORE_RX71M:
                    result = "RX71M";
                    break;
                case JLINK_CORE_CORTEX_M4:
                    result = "Cortex-M4";
                    break;
                case JLINK_CORE_CORTEX_M7:
                    result = "Cortex-M7";
                    break;
                case JLINK_CORE_CORTEX_M_V8MAINL:
                    result = "Cortex-M (MAIN)";
                    break;
                case JLINK_CORE_CORTEX_A5:
                    result = "Cortex-A5";
                    break;
                case JLINK_CORE_POWER_PC:
                    // Unlike the constant names, the displayed name has a space between "Power"
                    // and "PC".
                    result = "Power PC";
                    break;
                case JLINK_CORE_POWER_PC_N1:
                    result = "Power PC (N1)";
                    break;
                case JLINK_CORE_POWER_PC_N2:
                    result = "Power PC (N2)";
                    break;
                case JLINK_CORE_MIPS:
                    result = "MIPS";
                    break;
                case JLINK_CORE_MIPS_M4K:
                    result = "MIPS (M4K)";
                    break;
                case JLINK_CORE_MIPS_MICROAPTIV:
                    // This is the only MIPS variant whose displayed name drops the "MIPS" prefix.
                    result = "Microaptiv";
                    break;
                case JLINK_CORE_EFM8_UNSPEC:
                    // Only the unspecific EFM8 value maps here, while CIP51 has its own case.
                    result = "EFM8";
                    break;
                case JLINK_CORE_CIP51:
                    result = "CIP51";
                    break;
            }

            // An unmatched value returns string.Empty.
            return result;
        }

        #region Flash area info

        /// <summary>
        /// Sequential layout, two 32-bit fields, 8 bytes per entry. It has to keep this size
        /// because 32 of these structures are laid out inline inside JLINKARM_DEVICE_INFO.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct FLASH_AREA_INFO
        {
            /// <summary>
            /// These fields are not public, so managed code can pass the structure through but
            /// cannot read the values.
            /// </summary>
            [MarshalAs(UnmanagedType.U4)]
            UInt32 Addr;            /* Start address of Flash area */
            [MarshalAs(UnmanagedType.U4)]
            UInt32 Size;
        }

        #endregion Flash area info

        #region RAM area info

        /// <summary>
        /// Same 8-byte layout as FLASH_AREA_INFO, for the same inline-array reason.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct RAM_AREA_INFO
        {
            /// <summary>
            /// These fields are not public, the same as in FLASH_AREA_INFO.
            /// </summary>
            [MarshalAs(UnmanagedType.U4)]
            UInt32 Addr;            /* Start address of RAM area */
            [MarshalAs(UnmanagedType.U4)]
            UInt32 Size;
        }

        #endregion RAM area info

        #region EndiannessMode

        /// <summary>
        ///     JLinkARM - Target Endianness.
        ///     The following values are contained in the Endian Mode being used on a target:
        ///         0 - Little Endian
        ///         1 - Big Endian
        /// </summary>
        public const int LITTLE_ENDIAN = 0;
        /// <summary>
        /// The same 0 and 1 values that SetEndianMode passes to JLINKARM_SetEndian and that
        /// EndianMode holds in JLINKARM_DEVICE_INFO.
        /// </summary>
        public const int BIG_ENDIAN = 1;

        #endregion // Endianness

        #region Interface indices

        /// <summary>
        /// Interface indices passed to JLINKARM_TIF_Select. Value 2 is not defined in this list.
        /// </summary>
        public const int JTAG    = 0;
        /// <summary>
        /// Pass this value to select the SWD interface instead of JTAG.
        /// </summary>
        public const int SWD     = 1;
        /// <summary>
        /// The index of FINE is 3, not 2.
        /// </summary>
        public const int FINE    = 3;
        /// <summary>
        /// Interface index 4.
        /// </summary>
        public const int ICSP    = 4;
        /// <summary>
        /// Interface index 5.
        /// </summary>
        public const int SPI     = 5;
        /// <summary>
        /// Interface index 6.
        /// </summary>
        public const int C2      = 6;

        #endregion Interface indices

        #region JLINKARM_DEVICE_INFO

        /// <summary>
        /// Native device description filled through a pointer by JLINKARM_DEVICE_GetInfo. Field
        /// order, widths and marshalling attributes must stay as they are, because the native side
        /// writes by offset. Reordering or resizing any field shifts every field after it.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct JLINKARM_DEVICE_INFO 
        {
            /// <summary>
            /// Size of the whole structure, as used by the native side to know which fields the
            /// caller's layout contains.
            /// </summary>
            [MarshalAs(UnmanagedType.U4)]
            public UInt32 SizeOfStruct;

            /// <summary>
            /// LPStr is a pointer to an ANSI zero-terminated string owned by the native side. It is
            /// pointer-sized, so the offsets of the later fields differ between 32-bit and 64-bit
            /// processes.
            /// </summary>
            [MarshalAs(UnmanagedType.LPStr)]
            public string sName;

            /// <summary>
            /// The value can be passed to GetCoreString for a display name.
            /// </summary>
            [MarshalAs(UnmanagedType.U4)]
            public UInt32 CoreId;

            /// <summary>
            /// Start address of the device's flash, or 0 when the native side does not set it.
            /// </summary>
            [MarshalAs(UnmanagedType.U4)]
            public UInt32 FlashAddr;

            /// <summary>
            /// Start address of the device's RAM, 0 when unset.
            /// </summary>
            [MarshalAs(UnmanagedType.U4)]
            public UInt32 RAMAddr;

            // EndianMode = 0 => Little Endian
            // EndianMode = 1 => Big Endian
            [MarshalAs(UnmanagedType.I1)]
            public byte EndianMode;

            /// <summary>
            /// Size in bytes, 0 when the native side leaves the field unset.
            /// </summary>
            [MarshalAs(UnmanagedType.U4)]
            public UInt32 FlashSize;

            /// <summary>
            /// Size in bytes, 0 when unset.
            /// </summary>
            [MarshalAs(UnmanagedType.U4)]
            public UInt32 RAMSize;

            /// <summary>
            /// Another pointer-sized ANSI string owned by the native side.
            /// </summary>
            [MarshalAs(UnmanagedType.LPStr)]
            public string sManu;

            /// <summary>
            /// ByValArray puts 32 entries inline, which is 32 × 8 = 256 bytes. Marshalling expects
            /// exactly SizeConst entries, so an array assigned with a different length does not
            /// match the native layout.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32, ArraySubType = UnmanagedType.Struct)]
            public FLASH_AREA_INFO[] aFlashArea;


            /// <summary>
            /// Another 256 inline bytes (32 × 8) that follow the flash areas directly.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32, ArraySubType = UnmanagedType.Struct)]
            public RAM_AREA_INFO[] aRAMArea;

            /// <summary>
            /// The last field. Its offset depends on every field above it.
            /// </summary>
            [MarshalAs(UnmanagedType.U4)]            
            public UInt32 Core;

        } // JLINKARM_DEVICE_INFO

        #endregion JLINKARM_DEVICE_INFO

        #region DLLFunctions

        /// <summary>
        /// Win32 entry points used to load the probe library from a path chosen at run time,
        /// instead of through a fixed DllImport name.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern IntPtr LoadLibrary(string lpFileName);

        /// <summary>
        /// Export names are passed as strings and resolved in the module identified by the handle.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern IntPtr GetProcAddress(IntPtr hModule, string procedureName);
        
        [DllImport("kernel32.dll")]
        private static extern bool FreeLibrary(IntPtr hModule);

        /// <summary>
        /// Path of the currently loaded library. It is also used by Detach as the sign that a
        /// handle may need releasing.
        /// </summary>
        private string _newestJLinkArmDllPath;

        /// <summary>
        /// Handle from LoadLibrary. Zero means the load failed. It is not reset after FreeLibrary.
        /// </summary>
        private IntPtr _loadedDllHandle;
        #endregion

        #region Command Delegates

        /// <summary>
        /// Closes connection to J-Link.
        /// </summary>
        /// <remarks>
        /// A function which you can call to explicitly close a J-Link connection. While not required, its use is strongly recommended if 
        /// your application has registered an error handler since an error handler will not get called after J-Link has been closed. 
        /// Therefore, failure to call this function will result in your error handler continuing to get called even after your application is closed.
        /// </remarks>
        /// <example>
        /// 		
        /// <code> 
        /// JLINKARM_Close ();
        /// </code>
        /// </example>
        /// <!-- Parameters-->
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void JLINKARM_Close();

        /// <summary>
        ///  Clears the last evaluated error.
        /// </summary>
        /// <example>
        /// 		
        /// <code> 
        /// JLINKARM_ClrError ();
        /// </code>
        /// </example>
        /// <!-- Parameters-->
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void JLINKARM_ClrError();

        /// <summary>
        ///  Clears the RESET line of the target CPU.
        /// </summary>
        /// <!-- Remarks -->
        /// <remarks>
        ///   API function used to clear the RESET signal of the target device.
		///	  This function is only supported if RESET is enabled on target side.
        /// </remarks>
        /// <example>
        /// 		
        /// <code> 
        /// JLINKARM_ClrRESET ();
        /// </code>
        /// </example>
        /// <!-- Parameters-->
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void JLINKARM_ClrRESET();

        /// <summary>
        /// Connects to the target device. 
        /// </summary>
        /// <!-- Remarks -->
        /// <remarks>
        ///   Connects to the target device. 
		///   Reads the device ID to ensure the connection to the target device, if any.
		///   If a RESET pin is connected and enabled to the device, the target device is automatically halted.
		/// </remarks>
        /// <example>
        /// 		
        /// <code> 
        /// JLINKARM_Connect ();
        /// </code>
        /// </example>
        /// <!-- Parameters-->
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int JLINKARM_Connect();

        /// <summary>
        ///  Given a device'd Index Number, returns information about it.
        /// </summary>
        /// <!-- Remarks -->
        /// <remarks>
        ///   This command returns information about a [0... N-1] device that can be supported by a JLinkDLL having
		///	  N devices. This makes it possible for an application to find out what devices are supported by a J-Link 
        ///   DLL. If the device being queried has a Flash bank located at 0x08000000, for example, then this function 
        ///   will set the Flash bank to 0, 0x08000000. Unspecified or undefined fields as well as unsupported fields 
        ///   will be set to 0. JLINKARM_DEVICE_GetInfo returns non-zero if the device specified by the device index has
        ///   device information available. Otherwise, it returns 0 if the device index given is out of range.
		/// </remarks>
        /// <!-- Parameters-->
        /// <param name="deviceIndex">Number of the device to obtain information about</param>
        /// <param name="pDeviceInfo"> Pointer to a JLINKARM_DEVICE_INFO structure used to return device info.
        /// </param>
        /// <returns>
        /// Returns non-zero if device specified by the device index has device information available.
        /// Returns 0 if device index given is out of range.
        /// </returns>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int JLINKARM_DEVICE_GetInfo(int deviceIndex, IntPtr pDeviceInfo);

        /// <summary>
        /// Can be used to execute general J-Link related commands. 
        /// </summary>
        /// <!-- Remarks -->
        /// <remarks>
        /// This can be used to send command string (e.g. "SetSpeed=100") to a J-Link. For a full list of commands,
        /// see the J-Link Commander manual (UM08001).
        /// </remarks>
        /// <example>
        /// 		
        /// <code> 
        /// int status = JLINKARM_ExecCommand ("SetSpeed=100");
        /// </code>
        /// </example>
        /// <!-- Parameters-->
        /// <param name="sIn">input string. This is the command string sent to J-Link.</param>
        /// <param name="sError">	String containing the errors issued.</param>
        /// <param name="BufferSize">Description of output string buffers size.</param>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public delegate int JLINKARM_ExecCommand(
                string sIn,
                IntPtr sError,
                Int32 BufferSize);

        /// <summary>
        /// Verifies if any errors have been recorded.
        /// </summary>
        /// <example>
        /// 		
        /// <code> 
        /// char status = JLINKARM_HasError ();
        /// </code>
        /// </example>
        /// <!-- Parameters-->
        /// <returns>
        /// Returns no error encountered if error is '\0'.
        /// </returns>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate char JLINKARM_HasError();

        /// <summary>
        ///  Verifies if connection to the target exists.
        /// </summary>
        /// <!-- Parameters-->
        /// <returns>
        /// Returns not connected if '0'.
        /// Returns connected if '1'.
        /// </returns>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate char JLINKARM_IsConnected();

        /// <summary>
        /// Verifies if connection to J-Link exists..
        /// </summary>
        /// <!-- Remarks -->
        /// <remarks>
        /// This commoand can be used by applications when they are going to be closed to check if their DLL connection is still
        /// using the J-Link device. If not, this function then closes the connection to ensure that pending functions to J-Link
        /// are executed.
        /// </remarks>
        /// <example>
        /// 		
        /// <code> 
        /// char status = JLINKARM_IsOpen ();
        /// </code>
        /// </example>
        /// <!-- Parameters-->
        /// <returns>
        /// Returns not open if '0'.
        /// Returns open if '1'.
        /// </returns>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate char JLINKARM_IsOpen();

        /// <summary>
        /// Opens a connection to J-Link.
        /// </summary>
        /// <!-- Remarks -->
        /// <remarks>
        ///   A function that can be called to explicitly open a J-Link connection. 
        /// </remarks>
        /// <example>
        /// 		
        /// <code> 
        /// IntPtr hOpen = JLINKARM_Open ();
        /// </code>
        /// </example>
        /// <!-- Parameters-->
        /// <returns>
        /// Returns <>0 if handle is valid.
        /// Returns 0 otherwise.
        /// </returns>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate IntPtr JLINKARM_Open();

        /// <summary>
        ///   Reads target memory.
        /// </summary>
        /// <!-- Remarks -->
        /// <remarks>
        ///   A function which you can use to read from target memory.
        /// </remarks>
        /// <example>
        /// 		
        /// <code> 
        /// int count = JLINKARM_ReadMem (0x20000000, 126, pData);
        /// </code>
        /// </example>
        /// <!-- Parameters-->
        /// <param name="addr">Target address to read from.</param>
        /// <param name="numBytes">Number of bytes to read from the target.</param>
        /// <param name="pData">Pointer to store the data read.</param>
        /// <returns>
        /// Returns -1 whether an error has occurred and no bytes were read.
        /// Returns otherwise the number of bytes actually read.
        /// </returns>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 JLINKARM_ReadMem(UInt32 addr, Int32 numBytes, IntPtr pData);

        /// <summary>
        /// Resets the target CPU.
        /// </summary>
        /// <!-- Remarks -->
        /// <remarks>
        /// API function used to perform a reset of the target CPU.
        /// </remarks>
        /// <example>
        /// 		
        /// <code> 
        /// ResetCommand();
        /// </code>
        /// </example>
        /// <!-- Parameters-->
        /// <returns>
        /// The number of cycles executed after reset.
        /// </returns>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 JLINKARM_Reset();

        /// <summary>
        /// Sets the target's endianness.
        /// </summary>
        /// <!-- Remarks -->
        /// <remarks>
        /// return old endian value. 
        /// * 0: target is little endian
        /// * 1: target is big endian
        /// </remarks>
        /// <example>
        /// 		
        /// <code> 
        /// SetEndianCommand(0);
        /// </code>
        /// </example>
        /// <!-- Parameters-->
        /// <param name="v">
        /// New endian value.
        /// * 0: target is little endian
        /// * 1: target is big endian
        /// </param>
        /// <returns>
        /// Last endian value.
        /// 	0: target is little endian
        /// 	1: target is big endian
        /// </returns>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 JLINKARM_SetEndian(Int32 v);

        /// <summary>
        /// Sets the target interface speed to the maximum.
        /// </summary>
        /// <example>
        /// 		
        /// <code> 
        /// SetMaxSpeedCommand();
        /// </code>
        /// </example>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void JLINKARM_SetMaxSpeed();

        /// <summary>
        /// Set the reset type parameter which controls exactly what the DLL will do to achieve a 
        /// core reset when you call the reset and go functions.
        /// </summary>
        /// <example>
        /// 		
        /// <code> 
        /// SetResetTypeCommand(JLINKARM_CM3_RESET_TYPE_NORMAL);
        /// </code>
        /// </example>
        /// <!-- Parameters-->
        /// <param name="ResetType">
        /// New reset setup.
        /// See JLINKARM_CM3_RESET_TYPE_NORMAL and JLINKARM_CM3_RESET_TYPE_KINETIS below.
        /// </param>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void JLINKARM_SetResetType(Int32 ResetType);

        /// <summary>
        /// Sets target interface speed.
        /// </summary>
        /// <example>
        /// 		
        /// <code> 
        /// SetSpeedCommand(4000);
        /// </code>
        /// </example>
        /// <!-- Parameters-->
        /// <param name="speed">	Value to be set for target speed in kHz.</param>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void JLINKARM_SetSpeed(Int32 speed);

        /// <summary>
        /// Returns a mask of the available target interfaces.
        /// </summary>
        /// <example>
        /// 		
        /// <code> 
        /// GetAvailableJLinkCommand(out mask);
        /// </code>
        /// </example>
        /// <!-- Parameters-->
        /// <param name="pMask">Mask of the available target interfaces.</param>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void JLINKARM_TIF_GetAvailable(out Int32 pMask);

        /// <summary>
        /// Selects the target interface (e.g. SWD or JTAG).
        /// </summary>
        /// <!-- Remarks -->
        /// <remarks>
        /// Sets the target interface to be used. The following interfaces are available:
        /// * JTAG (0)
        /// * SWD (1)
        /// * FINE (3)
        /// * ICSP (4)
        /// * SPI (5)
        /// * C2 (6)
        /// </remarks>
        /// <example>
        /// 		
        /// <code> 
        /// SelectJLinkCommand(SWD);
        /// </code>
        /// </example>
        /// <!-- Parameters-->
        /// <param name="Interface">ID of desired target interface as defined above.</param>
        /// <returns>
        /// 	0: Ok, The previously selected interface is returned if the new one is not available.
        /// 	-1: Error, wrong parameter passed.
        /// </returns>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 JLINKARM_TIF_Select(Int32 Interface);



        /// <summary>
        /// Writes a sequence of up to 20 bit symbols
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void JLINKARM_WriteBits();

        /// <summary>
        /// Writes one or more items (width = U8/16/32) to target memory. 
        /// </summary>
        /// <!-- Remarks -->
        /// <remarks>
        ///Writes the memory of the target system starting at the specified address. 
        ///The activity is always based on 8 bits (byte transfers). 
        /// </remarks>
        /// <example>
        /// 		
        /// <code> 
        /// int count = JLINKARM_WriteMem (addr, 126, pData);
        /// </code>
        /// </example>
        /// <!-- Parameters-->
        /// <param name="addr">Target address to copy up to 'count' bytes to. </param>
        /// <param name="count">Number of bytes for copy operation. </param>
        /// <param name="pData">Bytes to be copied to the target. </param>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 JLINKARM_WriteMem(UInt32 addr, Int32 count, IntPtr pData);

        /// <summary>
        /// Callback for registering an error handler in order to get notified when an error condition is detected.
        /// </summary>
        /// <!-- Remarks -->
        /// <remarks>
        /// This is the delegate type for the function JLINK_OpenEx. This callback is called whenever an error/warning occurs.
        /// </remarks>
        /// <example>
        /// 		
        /// <code> 
        /// OpenExJLinkErrFnct logError = (IntPtr msgStr) => Trace.WriteLine("OpenEx WARNING: " + msgStr);
        /// </code>
        /// </example>
        /// <!-- Parameters-->
        /// <param name="strErr">Zero terminated string containing the error message.</param>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void OpenExJLinkErrFnct(IntPtr strErr);

        /// <summary>
        /// Opens a connection to J-Link and allows registering error and message callbacks at open.
        /// </summary>
        /// <example>
        /// 		
        /// <code> 
        /// IntPtr hOpen = OpenExJLinkCommand(logLog, logError);
        /// </code>
        /// </example>
        /// <!-- Parameters-->
        /// <param name="pfLog">Zero terminated string containing the log message.</param>
        /// <param name="pfErr">Zero terminated string containing the error message.</param>
        /// <returns>
        /// Returns <>0 if handle is valid.
        /// Returns 0 otherwise.
        /// </returns>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate IntPtr OpenExJLinkHandler(OpenExJLinkLogFnct pfLog, OpenExJLinkErrFnct pfErr);

        /// <summary>
        /// Callback for registering a message handler in order to get notified when a message needs to be presented to the user.
        /// </summary>
        /// <!-- Remarks -->
        /// <remarks>
        /// This is the delegate type for the function JLINK_OpenEx. This callback is called whenever a message/info needs to be 
        /// presented to the user. The callback function delegate that can be registered to JLINK_OpenEx.
        /// Takes a log message as a parameter.
        /// </remarks>
        /// <example>
        /// 		
        /// <code> 
        /// Jlink_API.OpenExJLinkLogFnct logLog = (IntPtr msgStr) => Trace.WriteLine("OpenEx Log: " + msgStr);
        /// </code>
        /// </example>
        /// <!-- Parameters-->
        /// <param name="strLog">Zero terminated string containing the log message.</param>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void OpenExJLinkLogFnct(IntPtr strLog);


        #endregion

        #region Commands delegates relations


        /// <summary>
        /// Callback for registering an error handler in order to get notified when an error condition is detected.
        /// </summary>
        public OpenExJLinkErrFnct OpenExJLinkErrFnctCommand { get; set; }

        /// <summary>
        /// Callback for registering a message handler in order to get notified when a message needs to be presented to the user.
        /// </summary>
        public OpenExJLinkLogFnct OpenExJLinkLogFncCommand { get; set; }

        /// <summary>
        /// Reads target memory.
        /// </summary>
        public JLINKARM_ReadMem ReadMemCommand { get; set; }

        /// <summary>
        /// Writes one or more items (width = U8/16/32) to target memory.
        /// </summary>
        public JLINKARM_WriteMem WriteMemCommand { get; set; }

        /// <summary>
        /// Sets target interface speed.
        /// </summary>
        public JLINKARM_SetSpeed SetSpeedCommand { get; set; }

        /// <summary>
        /// Verifies if any errors have been recorded.
        /// </summary>
        public JLINKARM_HasError HasErrorCommand { get; set; }

        /// <summary>
        /// Clears the last evaluated error.
        /// </summary>
        public JLINKARM_ClrError ClrErrorCommand { get; set; }

        /// <summary>
        /// Closes connection to J-Link.
        /// </summary>
        public JLINKARM_Close CloseJLinkCommand { get; set; }

        /// <summary>
        /// Opens a connection to J-Link.
        /// </summary>
        public JLINKARM_Open OpenJLinkCommand { get; set; }

        /// <summary>
        /// Opens a connection to J-Link and allows registering error and message callbacks at open.
        /// </summary>
        public OpenExJLinkHandler OpenExJLinkCommand { get; set; }

        /// <summary>
        /// Verifies if connection to J-Link exists
        /// </summary>
        public JLINKARM_IsOpen IsJLinkOpenedCommand { get; set; }

        /// <summary>
        /// Selects the target interface (e.g. SWD or JTAG).
        /// </summary>
        public JLINKARM_TIF_Select SelectJLinkCommand { get; set; }

        /// <summary>
        /// Returns a mask of the available target interfaces.
        /// </summary>
        public JLINKARM_TIF_GetAvailable GetAvailableJLinkCommand { get; set; }

        /// <summary>
        /// Sets the target interface speed to the maximum.
        /// </summary>
        public JLINKARM_SetMaxSpeed SetMaxSpeedCommand { get; set; }

        /// <summary>
        /// Given a device'd Index Number, returns information about it.
        /// </summary>
        public JLINKARM_DEVICE_GetInfo GetInfo_Command { get; set; }

        /// <summary>
        /// Can be used to execute general J-Link related commands.
        /// </summary>
        public JLINKARM_ExecCommand ExecCommand { get; set; }

        /// <summary>
        /// Resets the target CPU.
        /// </summary>
        public JLINKARM_Reset ResetCommand { get; set; }

        /// <summary>
        /// Clears the RESET line of the target CPU.
        /// </summary>
        public JLINKARM_ClrRESET ClrResetCommand { get; set; }

        /// <summary>
        /// Set the reset type parameter which controls exactly what the DLL will do to achieve a core reset when you call the reset and go functions.
        /// </summary>
        public JLINKARM_SetResetType SetResetTypeCommand { get; set; }

        /// <summary>
        /// Sets the target's endianness.
        /// </summary>
        public JLINKARM_SetEndian SetEndianCommand { get; set; }

        #endregion

        #region Command Methods

        /// <summary>
        /// Sets the target's endianness, if the DLL has been loaded.
        /// </summary>
        /// <param name="endianMode">Endianness of the target.</param>
        public void SetEndianMode(EndiannessMode endianMode)
        {
            // Any mode other than EndiannessMode.LittleEndian maps to 1, the big-endian value expected
            // by JLINKARM_SetEndian. The value returned by the native call, which is the previous
            // endianness, is discarded.
            int endian = (endianMode == EndiannessMode.LittleEndian) ? LITTLE_ENDIAN : BIG_ENDIAN;
            // SetEndianCommand is null until a library has been loaded and bound, so calling this
            // method before SetDllPath does nothing instead of throwing.
            if (SetEndianCommand != null)
            {
                // The native return value is the previous endianness, 0 or 1.
                SetEndianCommand(endian);
            }
        }

        #endregion Command Methods

        #region Setup

        /// <summary>
        /// Loads the native library at the given path and rebinds all command delegates. The result
        /// is false when LoadLibrary returns a zero handle. In that case errorMessage and title
        /// stay empty and no delegate is rebound.
        /// </summary>
        public bool SetDllPath(string value, out string errorMessage, out string title)
        {
            errorMessage = string.Empty;
            // Both out values must be assigned before any return, which these two lines guarantee
            // on the failure path.
            title = string.Empty;

            var result = false;
            
            // The new library is loaded first. The previously loaded library is released only once
            // the new one has loaded, so a path that fails leaves the current module and its
            // delegates in place.
            IntPtr newHandle = LoadLibrary(value);

            // A zero handle means LoadLibrary could not load the file at that path, so no export
            // lookup is attempted.
            if (newHandle != IntPtr.Zero)
            {
                Detach();

                // The path and handle are stored only after a successful load.
                _newestJLinkArmDllPath = value;
                _loadedDllHandle = newHandle;

                // The out strings are reassigned by InitFunctionsDelegates, which leaves them
                // empty.
                result = InitFunctionsDelegates(out title, out errorMessage);                
            }

            return result;
        }

        /// <summary>
        /// Releases the library handle from the last SetDllPath call. It does nothing while no
        /// non-empty path has been set, which covers the first call from SetDllPath. The Command
        /// properties keep their delegates after this call, so they must not be invoked until a new
        /// library has been loaded.
        /// </summary>
        public void Detach()
        {
            // The check is on the stored path, not on the handle value.
            if (!string.IsNullOrEmpty(_newestJLinkArmDllPath))
            {
                FreeLibrary(_loadedDllHandle);
                // Cleared so that a later SetDllPath does not free this handle a second time,
                // which would unload the module it has just loaded.
                _newestJLinkArmDllPath = null;
            }
        }

        /// <summary>
        /// Binds every exported function the tool uses to its matching Command property. This
        /// requires _loadedDllHandle to be a non-zero handle from LoadLibrary, which SetDllPath
        /// checks before calling here.
        /// </summary>
        private bool InitFunctionsDelegates(out string title, out string errorMessage)
        {
            // Out parameters must be assigned on every path, and these stay empty on the
            // successful return.
            errorMessage = string.Empty;
            title = string.Empty;

            // The export names must be spelled exactly as the native library exports them, because
            // GetProcAddress matches the name literally. The variable names differ in places, for
            // example pJLINKARM_Command resolves JLINKARM_ExecCommand.
            IntPtr pJLINKARM_Close = GetProcAddress(_loadedDllHandle, "JLINKARM_Close");
            // Each of these lookups returns zero if the loaded library does not export that name.
            IntPtr pJLINKARM_ReadMem = GetProcAddress(_loadedDllHandle, "JLINKARM_ReadMem");
            IntPtr pJLINKARM_WriteMem = GetProcAddress(_loadedDllHandle, "JLINKARM_WriteMem");
            IntPtr pJLINKARM_SetSpeed = GetProcAddress(_loadedDllHandle, "JLINKARM_SetSpeed");
            IntPtr pJLINKARM_HasError = GetProcAddress(_loadedDllHandle, "JLINKARM_HasError");
            IntPtr pJLINKARM_ClrError = GetProcAddress(_loadedDllHandle, "JLINKARM_ClrError");
            IntPtr pJLINKARM_Open = GetProcAddress(_loadedDllHandle, "JLINKARM_Open");
            IntPtr pJLINKARM_IsOpen = GetProcAddress(_loadedDllHandle, "JLINKARM_IsOpen");
            IntPtr pJLINKARM_Select = GetProcAddress(_loadedDllHandle, "JLINKARM_TIF_Select");
            // Looks up the export that reports the mask of available interfaces.
            IntPtr pJLINKARM_GetAvailable = GetProcAddress(_loadedDllHandle,"JLINKARM_TIF_GetAvailable");
            // The OpenEx export is bound to OpenExJLinkHandler. Callback delegates passed to it
            // must stay referenced by managed code for as long as the native side may call them,
            // because the garbage collector can collect a delegate that nothing else references.
            IntPtr pJLINKARM_OpenEx = GetProcAddress(_loadedDllHandle, "JLINKARM_OpenEx");
            IntPtr pJLINKARM_SetMaxSpeed = GetProcAddress(_loadedDllHandle, "JLINKARM_SetMaxSpeed");
            IntPtr pJLINKARM_GetInfo = GetProcAddress(_loadedDllHandle, "JLINKARM_DEVICE_GetInfo");
            IntPtr pJLINKARM_Command = GetProcAddress(_loadedDllHandle, "JLINKARM_ExecCommand");
            IntPtr pJLINKARM_Reset = GetProcAddress(_loadedDllHandle, "JLINKARM_Reset");
            IntPtr pJLINKARM_ClrReset = GetProcAddress(_loadedDllHandle, "JLINKARM_ClrRESET");
            IntPtr pJLINKARM_SetResetType = GetProcAddress(_loadedDllHandle, "JLINKARM_SetResetType");
            IntPtr pJLINKARM_SetEndian = GetProcAddress(_loadedDllHandle, "JLINKARM_SetEndian");

            // Each delegate is built over the address found by name above, so the delegate's
            // signature and Cdecl convention must match the native export exactly. A mismatch is
            // not detected here; it shows up only when the command is called. If an export is
            // missing, GetProcAddress returns zero, and Marshal.GetDelegateForFunctionPointer
            // throws on a zero pointer. That exception reaches the caller of SetDllPath instead of
            // producing a false result.
            CloseJLinkCommand = (JLINKARM_Close)Marshal.GetDelegateForFunctionPointer(pJLINKARM_Close, typeof(JLINKARM_Close));
            ReadMemCommand = (JLINKARM_ReadMem)Marshal.GetDelegateForFunctionPointer(pJLINKARM_ReadMem, typeof(JLINKARM_ReadMem));
            WriteMemCommand = (JLINKARM_WriteMem)Marshal.GetDelegateForFunctionPointer(pJLINKARM_WriteMem, typeof(JLINKARM_WriteMem));
            SetSpeedCommand = (JLINKARM_SetSpeed)Marshal.GetDelegateForFunctionPointer(pJLINKARM_SetSpeed, typeof(JLINKARM_SetSpeed));
            HasErrorCommand = (JLINKARM_HasError)Marshal.GetDelegateForFunctionPointer(pJLINKARM_HasError, typeof(JLINKARM_HasError));
            ClrErrorCommand = (JLINKARM_ClrError)Marshal.GetDelegateForFunctionPointer(pJLINKARM_ClrError, typeof(JLINKARM_ClrError));
            OpenJLinkCommand = (JLINKARM_Open)Marshal.GetDelegateForFunctionPointer(pJLINKARM_Open, typeof(JLINKARM_Open));
            IsJLinkOpenedCommand = (JLINKARM_IsOpen)Marshal.GetDelegateForFunctionPointer(pJLINKARM_IsOpen, typeof(JLINKARM_IsOpen));
            // The interface value passed to this delegate should be one of the interface index
            // constants.
            SelectJLinkCommand = (JLINKARM_TIF_Select)Marshal.GetDelegateForFunctionPointer(pJLINKARM_Select, typeof(JLINKARM_TIF_Select));
            GetAvailableJLinkCommand = (JLINKARM_TIF_GetAvailable)Marshal.GetDelegateForFunctionPointer(pJLINKARM_GetAvailable, typeof(JLINKARM_TIF_GetAvailable));
            // OpenExJLinkErrFnctCommand and OpenExJLinkLogFncCommand are properties on this
            // instance, so storing callbacks there keeps them referenced while the instance is
            // alive.
            OpenExJLinkCommand = (OpenExJLinkHandler)Marshal.GetDelegateForFunctionPointer(pJLINKARM_OpenEx, typeof(OpenExJLinkHandler));
            SetMaxSpeedCommand = (JLINKARM_SetMaxSpeed)Marshal.GetDelegateForFunctionPointer(pJLINKARM_SetMaxSpeed, typeof(JLINKARM_SetMaxSpeed));
            GetInfo_Command = (JLINKARM_DEVICE_GetInfo)Marshal.GetDelegateForFunctionPointer(pJLINKARM_GetInfo, typeof(JLINKARM_DEVICE_GetInfo));
            ExecCommand = (JLINKARM_ExecCommand)Marshal.GetDelegateForFunctionPointer(pJLINKARM_Command, typeof(JLINKARM_ExecCommand));
            // The native call returns the number of cycles run after the reset.
            ResetCommand = (JLINKARM_Reset)Marshal.GetDelegateForFunctionPointer(pJLINKARM_Reset, typeof(JLINKARM_Reset));
            ClrResetCommand = (JLINKARM_ClrRESET)Marshal.GetDelegateForFunctionPointer(pJLINKARM_ClrReset, typeof(JLINKARM_ClrRESET));
            // The reset type values are the JLINKARM_CM3_RESET_TYPE constants.
            SetResetTypeCommand = (JLINKARM_SetResetType)Marshal.GetDelegateForFunctionPointer(pJLINKARM_SetResetType, typeof(JLINKARM_SetResetType));
            SetEndianCommand = (JLINKARM_SetEndian)Marshal.GetDelegateForFunctionPointer(pJLINKARM_SetEndian, typeof(JLINKARM_SetEndian));
            
            // Reaching this line means every name resolved and every delegate was built, so true
            // is the only value this method returns. Both out strings stay empty on this path.
            return true;
        }

        #endregion Setup

        #region Utils

        /// <summary> 
        /// This class contains extension methods for converting to/from string 
        /// and bytes arrays 
        /// </summary> 
        public static class ExtensionMethods
        {

            /// <summary> 
            /// Converts a unmanaged pointer to a .NET string 
            /// </summary> 
            public static string ToStr(IntPtr pointer)
            {
                // Used to read native strings, such as the messages passed to the OpenEx log and
                // error callbacks.
                StringBuilder text = new StringBuilder();

                // The unsafe block requires the assembly to be compiled with unsafe code allowed.
                unsafe
                {
                    // The pointer must be non-zero and point to a zero-terminated byte string.
                    // Reading stops only at the first zero byte.
                    byte* p = (byte*)pointer;
                    // Each byte is widened directly to a char, so byte values above 0x7F become
                    // the characters with the same code, for example 0xE9 becomes 'é'. This is not
                    // an ASCII or code-page decode.
                    while (*p != 0)
                        text.Append((char)(*p++));
                }

                // An empty result means the first byte was already zero.
                return text.ToString();
            }

            /// <summary> 
            /// Converts a c# string to a byte array for PInvoke 
            /// </summary> 
            public static byte[] ToBytes(string data)
            {
                // A null input gives null, not an empty array, so callers can still tell "no
                // string" apart from "".
                if (data == null)
                    return null;

                // Encoding.ASCII replaces any character above 0x7F with '?'. No terminating zero
                // is appended, so a caller that needs a C string must add it.
                return System.Text.Encoding.ASCII.GetBytes(data);
            }

            /// <summary> 
            /// Converts a byte array to a c# string for PInvoke 
            /// </summary> 
            public static string ToStringASCII(byte[] data)
            {
                // Null in, null out, the same rule as ToBytes.
                if (data == null)
                    return null;

                // Zero bytes are decoded as '\0' characters and are kept in the result. The string
                // is not cut at the first zero.
                return System.Text.Encoding.ASCII.GetString(data);
            }

            /// <summary>
            /// Verify if a pointer is valid
            /// </summary>
            public static bool IsPointerValid(IntPtr pointer)
            {
                // Only compares with zero. A non-zero pointer is not otherwise checked.
                if (pointer != IntPtr.Zero)
                    return true;

                // Reached only for IntPtr.Zero.
                return false;
            }
        }


        #endregion UTils

        #region Constants

        /// <summary>
        /// Reset type control.
        /// </summary>
        public const Int32 JLINKARM_CM3_RESET_TYPE_NORMAL = 0;
        /// <summary>
        /// Values for JLINKARM_SetResetType.
        /// </summary>
        public const Int32 JLINKARM_CM3_RESET_TYPE_KINETIS = 6;

        #endregion

        #region IDisposable Members
        /// <summary>
        /// Only suppresses finalization. The native library stays loaded until Detach is called.
        /// </summary>
        public void Dispose()
        {
            // The class declares no finalizer in this file, so this call affects only the
            // instance's finalization registration.
            GC.SuppressFinalize(this);
        }

        #endregion IDisposable Members
    }
}
