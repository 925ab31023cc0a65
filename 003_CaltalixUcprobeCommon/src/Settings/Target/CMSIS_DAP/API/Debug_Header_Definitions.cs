/*
 * Gathers ARM debug-architecture numbers as named constants. These include the debug-port and
 * access-port register addresses, the offsets of the core debug registers, and bit masks for the
 * control words of the debug, breakpoint, watchpoint, trace, trace-port and FPU blocks. Most
 * fields follow one pattern: a multi-bit field is read as (reg & X_M) >> X_P, and single-bit flags
 * are ORed together to build a value to write. Beside the constants, the class keeps a few
 * writable static fields and three structs that lay register blocks out as consecutive 32-bit
 * words. It has no methods, so all use of these values lies with its callers.
 */
using System;
using System.Runtime.InteropServices;

namespace Caltalix.Ucprobe.Common.Settings.Target.CMSIS_DAP.API
{
    /// <summary>
    /// ARM Debug header definitions
    /// </summary>
    internal sealed class Debug_Header_Definitions
    {
        /// <summary>
        /// An instance field, not a const, so every instance holds its own copy starting at
        /// 0xE0000000.
        /// </summary>
        internal uint PPBAddr = 0xE0000000;

        #region DP Registers

        #region DPIDR
        /// <summary>
        /// Selector values 0 and 1, one per debug-port kind, not bit masks.
        /// </summary>
        internal const uint JTAG_DP = 0U;
        internal const uint SW_DP = 1U;


        /* DPIDR Bit Definitions */
        internal const uint DPID_REV_M = 0xF0000000U;
        /// <summary>
        /// Each _M mask pairs with a _P shift equal to its lowest set bit. For example, a DPIDR of
        /// 0x2BA01477 gives (0x2BA01477 &amp; 0x0FF00000) &gt;&gt; 20 = 0xBA.
        /// </summary>
        internal const uint DPID_REV_P = 28U;
        internal const uint DPID_PARTNO_M = 0x0FF00000U;
        internal const uint DPID_PARTNO_P = 20U;
        /// <summary>
        /// A lone flag at bit 16 with no position constant; test it with a plain AND.
        /// </summary>
        internal const uint DPID_MIN = 0x00010000U;
        internal const uint DPID_VER_M = 0x0000F000U;
        internal const uint DPID_VER_P = 12U;
        /// <summary>
        /// The design field is eleven bits starting at bit 1. For the value above, (0x2BA01477
        /// &amp; 0xFFE) &gt;&gt; 1 = 0x23B, the same number as DPID_DESIGNER.
        /// </summary>
        internal const uint DPID_DESIGN_M = 0x00000FFEU;
        internal const uint DPID_DESIGN_P = 1U;
        internal const uint DPID_DESIGNER = 0x23BU;
        #endregion

        #region DP 8bit Registers
        /* DP 8bit Register Address Map */
        internal const byte DP_IDCODE = 0x00;
        /// <summary>
        /// Several names share an address. The debug-port protocol tells them apart by access
        /// direction or by the bank chosen in SELECT, so 0x00 reads IDCODE but writes ABORT.
        /// </summary>
        internal const byte DP_ABORT = 0x00;
        internal const byte DP_CTRL_STAT = 0x04;
        internal const byte DP_WCR = 0x04;
        internal const byte DP_DLCR = 0x04;
        internal const byte DP_SELECT = 0x08;
        internal const byte DP_RESEND = 0x08;
        internal const byte DP_RDBUFF = 0x0C;
        #endregion

        #region ABORT
        /* ABORT Bit Definitions */
        internal const uint DAPABORT = 0x00000001U;
        /// <summary>
        /// Each ABORT bit is a separate flag, so several sticky conditions clear in one write:
        /// STKERRCLR | WDERRCLR | ORUNERRCLR = 0x1C.
        /// </summary>
        internal const uint STKCMPCLR = 0x00000002U;
        internal const uint STKERRCLR = 0x00000004U;
        internal const uint WDERRCLR = 0x00000008U;
        internal const uint ORUNERRCLR = 0x00000010U;
        #endregion

        #region CTRL_STAT
        /* Control & Status Bit Definitions */
        internal const uint ORUNDETECT = 0x00000001U;
        internal const uint STICKYORUN = 0x00000002U;
        /// <summary>
        /// TRNMODE is a two-bit field mask, and the three TRN values are settings already shifted
        /// into place. Set one with (reg &amp; ~TRNMODE) | TRNVERIFY.
        /// </summary>
        internal const uint TRNMODE = 0x0000000CU;
        internal const uint TRNNORMAL = 0x00000000U;
        internal const uint TRNVERIFY = 0x00000004U;
        internal const uint TRNCOMPARE = 0x00000008U;
        internal const uint STICKYCMP = 0x00000010U;
        internal const uint STICKYERR = 0x00000020U;
        internal const uint READOK = 0x00000040U;
        internal const uint WDATAERR = 0x00000080U;
        /// <summary>
        /// Equals the four lane bits ORed together: 0x100 | 0x200 | 0x400 | 0x800 = 0xF00.
        /// </summary>
        internal const uint MASKLANE = 0x00000F00U;
        internal const uint MASKLANE0 = 0x00000100U;
        internal const uint MASKLANE1 = 0x00000200U;
        internal const uint MASKLANE2 = 0x00000400U;
        internal const uint MASKLANE3 = 0x00000800U;
        /// <summary>
        /// Covers bits 12 to 20, nine bits, so the field holds counts up to 511. There is no
        /// position constant; the shift is 12.
        /// </summary>
        internal const uint TRNCNT = 0x001FF000U;
        internal const uint CDBGRSTREQ = 0x04000000U;
        internal const uint CDBGRSTACK = 0x08000000U;
        /// <summary>
        /// Each power-up request is answered by the ACK bit one place above it. CDBGPWRUPREQ |
        /// CSYSPWRUPREQ = 0x50000000, and with both granted the ACK bits read 0xA0000000.
        /// </summary>
        internal const uint CDBGPWRUPREQ = 0x10000000U;
        internal const uint CDBGPWRUPACK = 0x20000000U;
        internal const uint CSYSPWRUPREQ = 0x40000000U;
        internal const uint CSYSPWRUPACK = 0x80000000U;
        #endregion

        #region WCR
        /* Wire Control Bit Definitions */
        internal const uint WIREMODE = 0xc0U;
        internal const uint WIREMODESYNC = 0x40U;
        /// <summary>
        /// A two-bit field whose values 0x0 to 0x300 carry the names 1 to 4, so TURNROUND4 equals
        /// the mask itself.
        /// </summary>
        internal const uint TURNROUND = 0x300U;
        internal const uint TURNROUND1 = 0x0U;
        internal const uint TURNROUND2 = 0x100U;
        internal const uint TURNROUND3 = 0x200U;
        internal const uint TURNROUND4 = 0x300U;
        #endregion

        #region SELECT
        /* Select Bit Definitions */
        internal const uint CTRLSEL = 0x00000001U;
        internal const uint APBANKSEL = 0x000000F0U;
        /// <summary>
        /// APSEL is the top byte, so access port n is chosen with n &lt;&lt; 24; port 1 gives
        /// 0x01000000.
        /// </summary>
        internal const uint APSEL = 0xFF000000U;
        #endregion

        #endregion

        #region AP Registers

        #region AP_BANK_SEL Bit Definitions

        /// <summary>
        /// Static and writable, unlike the constants around them. All callers share one value,
        /// which is zero until something assigns it.
        /// </summary>
        internal static uint AP_Sel;
        internal static byte AP_Bank;

        #endregion

        #region AP-8 bit registers

        /* AP 8bit Register Address Map */
        internal const byte AP_CSW = 0x00;
        /// <summary>
        /// Addresses step by 4. BD0 to BD3 are the four words of the 0x10 bank, and ROM and IDR are
        /// the last two words of the 0xF0 bank.
        /// </summary>
        internal const byte AP_TAR = 0x04;
        internal const byte AP_DRW = 0x0C;
        internal const byte AP_BD0 = 0x10;
        internal const byte AP_BD1 = 0x14;
        internal const byte AP_BD2 = 0x18;
        internal const byte AP_BD3 = 0x1C;
        internal const byte AP_ROM = 0xF8;
        internal const byte AP_IDR = 0xFC;

        #endregion

        #region CSW

        /* CSW Bit Definitions */
        internal const uint CSW_SIZE = 0x00000007U;
        /// <summary>
        /// CSW_SIZE is a three-bit mask, and SIZE8, SIZE16 and SIZE32 are its values 0, 1 and 2. A
        /// 32-bit transfer uses (csw &amp; ~CSW_SIZE) | CSW_SIZE32.
        /// </summary>
        internal const uint CSW_SIZE8 = 0x00000000U;
        internal const uint CSW_SIZE16 = 0x00000001U;
        internal const uint CSW_SIZE32 = 0x00000002U;
        /// <summary>
        /// CSW_ADDRINC masks bits 4 and 5, and the three increment settings are values in that
        /// field, with no increment being 0.
        /// </summary>
        internal const uint CSW_ADDRINC = 0x00000030U;
        internal const uint CSW_NADDRINC = 0x00000000U;
        internal const uint CSW_SADDRINC = 0x00000010U;
        internal const uint CSW_PADDRINC = 0x00000020U;
        internal const uint CSW_DBGSTAT = 0x00000040U;
        internal const uint CSW_TINPROG = 0x00000080U;
        internal const uint CSW_HPROT_PRIV = 0x02000000U;
        internal const uint CSW_HPROT_BUFF = 0x04000000U;
        internal const uint CSW_HPROT_CACHE = 0x08000000U;
        /// <summary>
        /// A one-bit field whose two values are CSW_MSTRCORE (0) and CSW_MSTRDBG, which equals the
        /// mask.
        /// </summary>
        internal const uint CSW_MSTRTYPE = 0x20000000U;
        internal const uint CSW_MSTRCORE = 0x00000000U;
        internal const uint CSW_MSTRDBG = 0x20000000U;
        internal const uint CSW_RESERVED = 0x01000000U;

        #endregion
        #endregion

        #region Debug Registers

        /* Debug Register Address Map */
        internal const uint DBG_OFS = 0xDF0U;
        /// <summary>
        /// Offsets from DBG_OFS, one 32-bit word apart, so DBG_OFS + DBG_EMCR_OFS = 0xDF0 + 12 =
        /// 0xDFC.
        /// </summary>
        internal const uint DBG_HCSR_OFS = 0U;
        internal const uint DBG_CRSR_OFS = 4U;
        internal const uint DBG_CRDR_OFS = 8U;
        internal const uint DBG_EMCR_OFS = 12U;

        #region DHCSR Bit Definitions

        /* DHCSR Debug Halting Control and Status Register */
        internal const uint C_DEBUGEN = (1U << 0);
        internal const uint C_HALT = (1U << 1);
        internal const uint C_STEP = (1U << 2);
        internal const uint C_MASKINTS = (1U << 3);
        internal const uint C_SNAPSTALL = (1U << 5);
        internal const uint S_REGRDY = (1U << 16);
        internal const uint S_HALT = (1U << 17);
        internal const uint S_SLEEP = (1U << 18);
        internal const uint S_LOCKUP = (1U << 19);
        internal const uint S_RETIRE_ST = (1U << 24);
        internal const uint S_RESET_ST = (1U << 25);
        /// <summary>
        /// Places 0xA05F in the upper half-word, giving 0xA05F0000. A write combines it with
        /// control bits, so DBGKEY | C_DEBUGEN | C_HALT = 0xA05F0003. The S_ flags share that upper
        /// half: they describe a value read back, while the key is what gets written there.
        /// </summary>
        internal const uint DBGKEY = (0xA05FU << 16);

        #endregion

        #region DCRSR Bit Definitions

        /* DCRSR Debug Core Register Selector Register */
        internal const uint REGSEL = 0x0000001FU;
        /// <summary>
        /// REGSEL picks one of up to 32 core registers in bits 0 to 4. REGWR (bit 16) marks a write
        /// and REGRD is its absence, so writing register 2 uses REGWR | 2 = 0x00010002.
        /// </summary>
        internal const uint REGWR = 0x00010000U;
        internal const uint REGRD = 0x00000000U;

        #endregion

        #region DEMCR Bit Definitions

        /* DEMCR Debug Exception and Monitor Control Register */
        internal const uint VC_CORERESET = (1U << 0);
        /// <summary>
        /// Vector-catch flags can be ORed to catch several events at once. Bit 0 and bits 4 to 10
        /// are named here; bits 1 to 3 are not.
        /// </summary>
        internal const uint VC_MMERR = (1U << 4);
        internal const uint VC_NOCPERR = (1U << 5);
        internal const uint VC_CHKERR = (1U << 6);
        internal const uint VC_STATERR = (1U << 7);
        internal const uint VC_BUSERR = (1U << 8);
        internal const uint VC_INTERR = (1U << 9);
        internal const uint VC_HARDERR = (1U << 10);
        internal const uint MON_EN = (1U << 16);
        internal const uint MON_PEND = (1U << 17);
        internal const uint MON_STEP = (1U << 18);
        internal const uint MON_REQ = (1U << 19);
        internal const uint TRCENA = (1U << 24);

        #endregion

        #endregion

        #region System Control Space Registers

        #region ICTR Bit Definitions
        /* Interrupt Controller Type Register */
        internal const uint INTLINESNUM = 0x0000001F;
        #endregion

        #region CPUID Bit Definitions
        /* CPUID Register */
        internal const uint CPUID_PARTNO = 0x0000FFF0;
        /// <summary>
        /// These masks have no position constants. The part number is (cpuid &amp; CPUID_PARTNO)
        /// &gt;&gt; 4, the variant is (cpuid &amp; CPUID_VARIANT) &gt;&gt; 20, and the revision
        /// needs no shift.
        /// </summary>
        internal const uint CPUID_REVISION = 0x0000000F;
        internal const uint CPUID_VARIANT = 0x00F00000;
        #endregion

        #region AIRCR Bit Definitions
        /* AIRCR Register */
        internal const uint VECTRESET = 0x00000001;
        internal const uint VECTCLRACTIVE = 0x00000002;
        internal const uint SYSRESETREQ = 0x00000004;
        /// <summary>
        /// A write carries VECTKEY in the upper half-word together with the request bit: VECTKEY |
        /// SYSRESETREQ = 0x05FA0004.
        /// </summary>
        internal const uint VECTKEY = 0x05FA0000;
        #endregion

        #region DHCSR Bit Definitions
        /* Debug Halt Control Status Register */
        internal const uint HALTED = 0x00000001;
        /// <summary>
        /// Five single-bit flags, 0x01 to 0x10, each tested with a plain AND.
        /// </summary>
        internal const uint BKPT = 0x00000002;
        internal const uint DWTTRAP = 0x00000004;
        internal const uint VCATCH = 0x00000008;
        internal const uint EXTERNAL = 0x00000010;
        #endregion

        #endregion

        #region Floating-point Unit

        /* Media & VFP Feature Registers */
        internal const uint MVFR0_CM4_VAL = 0x10110021;
        /// <summary>
        /// The _VAL words are whole register values for comparison, not masks. The SFPU values
        /// equal the CM4 ones. The DFPU values differ only in the MVFR0_DPF field (0x221 against
        /// 0x021) and in bits 24 to 27 of MVFR1 (0x12000011 against 0x11000011).
        /// </summary>
        internal const uint MVFR1_CM4_VAL = 0x11000011;
        internal const uint MVFR0_PEL_SFPU_VAL = 0x10110021;
        internal const uint MVFR0_PEL_DFPU_VAL = 0x10110221;
        internal const uint MVFR1_PEL_SFPU_VAL = 0x11000011;
        internal const uint MVFR1_PEL_DFPU_VAL = 0x12000011;
        internal const uint MVFR2_PEL_VAL = 0x00000040;
        /// <summary>
        /// Mask bits 4 to 7 and bits 8 to 11: (0x10110221 &amp; MVFR0_DPF) &gt;&gt; 8 = 2, while
        /// (0x10110021 &amp; MVFR0_DPF) &gt;&gt; 8 = 0.
        /// </summary>
        internal const uint MVFR0_SPF = 0x000000f0;
        internal const uint MVFR0_DPF = 0x00000f00;

        #endregion

        #region Flash Patch and Breakpoint

        #region FP_CTRL Bit Definitions

        /* FP_CTRL Bit Definitions */
        internal const uint FPB_ENABLE = 0x1U;
        /// <summary>
        /// ENABLE and KEY are flags for writing; the counts are read through the mask and position
        /// pairs. A control word of 0x260 gives (0x260 &amp; 0xF0) &gt;&gt; 4 = 6 code and (0x260
        /// &amp; 0xF00) &gt;&gt; 8 = 2 literal comparators.
        /// </summary>
        internal const uint FPB_KEY = 0x2U;
        internal const uint FPB_NUM_CODE = 0xF0U;
        internal const uint FPB_NUM_CODE_P = 4U;
        internal const uint FPB_NUM_LIT = 0xF00U;
        internal const uint FPB_NUM_LIT_P = 8U;
        internal const uint FPB_REV = 0xF0000000U;
        internal const uint FPB_REV_P = 28U;

        #endregion

        #region FP_COMP Bit Definitions

        /* FP_COMP Bit Definitions */
        internal const uint FPB_COMP_M = 0x1FFFFFFCU;
        /// <summary>
        /// FPB_COMP_M keeps bits 2 to 28 of a comparator word, and the top two bits take one of
        /// four settings. FPB_BKPT_LH equals FPB_BKPT_L | FPB_BKPT_H, and FPB_REPLACE is zero.
        /// </summary>
        internal const uint FPB_REPLACE = 0x00000000U;
        internal const uint FPB_BKPT_L = 0x40000000U;
        internal const uint FPB_BKPT_H = 0x80000000U;
        internal const uint FPB_BKPT_LH = 0xC0000000U;

        #endregion

        #region FP_PID Bit Definitions
        /* FP_PID Bit Definitions */
        internal const uint FPB_PEL_COMP_M = 0xFFFFFFFEU;
        #endregion

        #endregion

        #region Data Watchpoint and Trace

        #region DWT_CTRL Bit Definitions

        /* DWT_CTRL Bit Definitions */
        internal const uint DWT_CYCCNTEN = 0x00000001U;
        /// <summary>
        /// POSTSET and POSTCNT are four-bit fields at bits 1 and 5, read as (ctrl &amp;
        /// DWT_POSTSET) &gt;&gt; DWT_POSTSET_P. NUMCOMP works the same way: a control word of
        /// 0x40000000 reads as (0x40000000 &amp; 0xF0000000) &gt;&gt; 28 = 4.
        /// </summary>
        internal const uint DWT_POSTSET = 0x0000001EU;
        internal const uint DWT_POSTSET_P = 1U;
        internal const uint DWT_POSTCNT = 0x000001E0U;
        internal const uint DWT_POSTCNT_P = 5U;
        internal const uint DWT_CYCTAP = 0x00000200U;
        /// <summary>
        /// A two-bit mask whose three nonzero values are SYNCTAP24, 26 and 28; SYNCTAP28 equals the
        /// mask.
        /// </summary>
        internal const uint DWT_SYNCTAP = 0x00000C00U;
        internal const uint DWT_SYNCTAP24 = 0x00000400U;
        internal const uint DWT_SYNCTAP26 = 0x00000800U;
        internal const uint DWT_SYNCTAP28 = 0x00000C00U;
        internal const uint DWT_PCSAMPLEEN = 0x00001000U;
        /// <summary>
        /// Bits 16 to 22 are separate enable flags that can be ORed together.
        /// </summary>
        internal const uint DWT_EXCTRCEN = 0x00010000U;
        internal const uint DWT_CPIEVTEN = 0x00020000U;
        internal const uint DWT_EXCEVTEN = 0x00040000U;
        internal const uint DWT_SLEEPEVTEN = 0x00080000U;
        internal const uint DWT_LSUEVTEN = 0x00100000U;
        internal const uint DWT_FOLDEVTEN = 0x00200000U;
        internal const uint DWT_CYCEVTEN = 0x00400000U;
        internal const uint DWT_NUMCOMP = 0xF0000000U;
        internal const uint DWT_NUMCOMP_P = 28U;

        #endregion

        #region DWT_COMP Bit Definitions

        /* DWT_COMP Bit Definitions */
        internal const uint DWT_FUNCTION = 0x0FU;
        /// <summary>
        /// DWT_FUNCTION is a four-bit field, and the sixteen codes 0x0 to 0xF fill it exactly.
        /// </summary>
        internal const uint DWT_DISABLED = 0x0U;
        internal const uint DWT_ITM_PC = 0x1U;
        internal const uint DWT_ITM_DRW = 0x2U;
        internal const uint DWT_ITM_DRW_PC = 0x3U;
        internal const uint DWT_WP_PC = 0x4U;
        internal const uint DWT_WP_R = 0x5U;
        internal const uint DWT_WP_W = 0x6U;
        internal const uint DWT_WP_RW = 0x7U;
        internal const uint DWT_ETM_PC = 0x8U;
        internal const uint DWT_ETM_R = 0x9U;
        internal const uint DWT_ETM_W = 0xAU;
        internal const uint DWT_ETM_RW = 0xBU;
        internal const uint DWT_ITM_DR = 0xCU;
        internal const uint DWT_ITM_DW = 0xDU;
        internal const uint DWT_ITM_DR_PC = 0xEU;
        internal const uint DWT_ITM_DW_PC = 0xFU;
        /// <summary>
        /// From here on the constants lie outside the function field. DATAVSIZE B, H and W are the
        /// values 0x000, 0x400 and 0x800 of the two-bit field at bits 10 and 11.
        /// </summary>
        internal const uint DWT_EMITRANGE = 0x20U;
        internal const uint DWT_CYCMATCH = 0x80U;
        internal const uint DWT_DATAVMATCH = 0x100U;
        internal const uint DWT_DATAVSIZEB = 0x000U;
        internal const uint DWT_DATAVSIZEH = 0x400U;
        internal const uint DWT_DATAVSIZEW = 0x800U;
        /// <summary>
        /// Plain numbers, 12 and 16, rather than bit masks like their neighbours.
        /// </summary>
        internal const uint DWT_DATAVADDR0 = 12U;
        internal const uint DWT_DATAVADDR1 = 16U;
        internal const uint DWT_MATCHED = 0x1000000U;

        #endregion
        #endregion

        #region Instrumentation Trace Macrocell

        #region ITM_TCR Bit Definitions

        /* ITM_TCR Bit Definitions */
        internal const uint ITM_ITMENA = 0x00000001U;
        /// <summary>
        /// The enables are single-bit flags: ITM_ITMENA | ITM_TSENA | ITM_SYNCENA = 0x7.
        /// </summary>
        internal const uint ITM_TSENA = 0x00000002U;
        internal const uint ITM_SYNCENA = 0x00000004U;
        internal const uint ITM_DWTENA = 0x00000008U;
        internal const uint ITM_SWOENA = 0x00000010U;
        /// <summary>
        /// The mask 0x300 covers two bits, and the three prescaler values are its nonzero settings,
        /// with ITM_TSPRESC64 equal to the mask. ITM_ATBIDMSK spans bits 16 to 22.
        /// </summary>
        internal const uint ITM_TSPRESC = 0x000000300U;
        internal const uint ITM_TSPRESC4 = 0x00000100U;
        internal const uint ITM_TSPRESC16 = 0x00000200U;
        internal const uint ITM_TSPRESC64 = 0x00000300U;
        internal const uint ITM_ATBIDMSK = 0x007F0000U;

        #endregion

        #region ITM_ID Bit Definitions

        /* ITM_ID Bit Definitions */
        internal const uint ITM_ATBID = 0x00000001U;

        #endregion

        #region ITM_LAR Bit Definitions

        /* ITM_LAR Bit Definitions */
        internal const uint ITM_UNLOCK = 0xC5ACCE55U;

        #endregion

        #endregion

        #region Trace Port Interface Unit

        #region TPIU_SPPR Bit Definitions

        /* TPIU_SPPR Bit Definitions */
        internal const uint TPIU_TRACE_PORT = 0x0U;
        /// <summary>
        /// Whole values 0, 1 and 2 for the protocol register, not flags, so only one of them is
        /// written at a time.
        /// </summary>
        internal const uint TPIU_SWO_MANCHESTER = 0x1U;
        internal const uint TPIU_SWO_UART = 0x2U;

        #endregion
        #endregion

        #region ANALOG DEVICES Specific

        /// <summary>
        /// Writable statics like AP_Sel and AP_Bank: one shared value per process, zero until
        /// assigned.
        /// </summary>
        internal static uint CSW_Val;
        internal static uint RWPage;

        #endregion

        #region Structures

        /// <summary>
        /// Four consecutive 32-bit words, 16 bytes in the default sequential struct layout.
        /// </summary>
        public struct CMP
        {
            [MarshalAs(UnmanagedType.U4)]
            public uint COMP;
            [MarshalAs(UnmanagedType.U4)]
            public uint MASK;
            [MarshalAs(UnmanagedType.U4)]
            public uint FUNC;
            [MarshalAs(UnmanagedType.U4)]
            public uint Rsrvd;
        }

        /// <summary>
        /// Eight 32-bit words, with Rsrvd in the eighth slot, followed by the comparator array. The
        /// type itself does not fix the array's length.
        /// </summary>
        public struct RgDWT
        {
            [MarshalAs(UnmanagedType.U4)]
            public uint CTRL;
            [MarshalAs(UnmanagedType.U4)]
            public uint CYCCNT;
            [MarshalAs(UnmanagedType.U4)]
            public uint CPICNT;
            [MarshalAs(UnmanagedType.U4)]
            public uint EXCCNT;
            [MarshalAs(UnmanagedType.U4)]
            public uint SLEEPCNT;
            [MarshalAs(UnmanagedType.U4)]
            public uint LSUCNT;
            [MarshalAs(UnmanagedType.U4)]
            public uint FOLDCNT;
            [MarshalAs(UnmanagedType.U4)]
            public uint Rsrvd;
            [MarshalAs(UnmanagedType.AsAny)]
            public CMP[] Comparators;
        }

        /// <summary>
        /// Two 32-bit words followed by an array of comparator words of any length.
        /// </summary>
        public struct RgFBP
        {
            [MarshalAs(UnmanagedType.U4)]
            public uint CTRL;
            [MarshalAs(UnmanagedType.U4)]
            public uint REMAP;
            [MarshalAs(UnmanagedType.AsAny)]
            public uint[] COMP;
        }

        #endregion
    }
}
