/*
 * Drives a debug probe through a native CMSIS-DAP library loaded at run time. InitLibrary binds
 * the DLL's exports to delegates held in static properties, and OpenPort stores the device handle
 * that every later native call receives as its first argument. RDDI_DAP_ReadARMMem and
 * RDDI_DAP_WriteARMMem clip a transfer to one page. The block routines then select bank 0, force
 * CSW bits, set TAR and repeat DRW accesses. Each register result passes through
 * RDDI_DAP_CheckStatus, which aborts on a timeout or sticky error and reports a memory error that
 * the DP helpers retry once. Delegates, handles and Debug_Header_Definitions fields are static, so
 * all instances share them.
 */
namespace Caltalix.Ucprobe.Common.Settings.Target.CMSIS_DAP.API
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Runtime.InteropServices;

    #pragma warning disable 169
    /// <summary>
    /// Holds no instance state beyond DAP_Ix and Port. The native entry points, the module handle
    /// and the device handle are static, so a second instance sees the library and device opened by
    /// the first.
    /// </summary>
    public sealed class CMSIS_DAP_API
    {
        /// <summary>
        /// Each delegate below mirrors one export of the native library and uses the cdecl
        /// convention, so the caller cleans the stack. A signature that does not match its export
        /// is not detected when the delegate is bound. This one marshals cfg as an ANSI string.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl,CharSet=CharSet.Ansi)]
        public delegate int CMSIS_DAP_ConfigureInterface(IntPtr pHandle, Int32 idx, 
                                                         String cfg);

        /// <summary>
        /// Reports through noOfIFs how many probe interfaces the library found; Detect forwards the
        /// count unchanged.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int CMSIS_DAP_Detect(IntPtr pHandle, out Int32 noOfIFs);

        /// <summary>
        /// The native side writes up to sizeOfArray IDs into dap_id_array, and [Out] copies them
        /// back into the managed array after the call.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int CMSIS_DAP_DetectDAPIDList(IntPtr pHandle,
                                                      [Out] Int32[] dap_id_array,
                                                      Int32 sizeOfArray);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int CMSIS_DAP_DetectNumberOfDAPs(IntPtr pHandle, 
                                                         out Int32 noOfDAPs);

        /// <summary>
        /// Fills str with up to len characters for identity item idNo of interface ifNo.
        /// RDDI_DAP_GetDeviceInfo passes a StringBuilder of capacity 256 with len 256.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int CMSIS_DAP_Identify(IntPtr pHandle, 
                                               Int32 ifNo,
                                               Int32 idNo,
                                               StringBuilder str, Int32 len);

        /// <summary>
        /// Configure passes null for configFileName, and only after the interface itself has been
        /// configured.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int DAP_Configure(IntPtr pHandle,
                                          String configFileName);

        /// <summary>
        /// pConnDetails points at an unmanaged copy of RDDI_DAP_CONN_DETAILS that the native side
        /// fills. Connect allocates that copy and frees it.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int DAP_Connect(IntPtr pHandle,IntPtr pConnDetails);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int DAP_DefineSequence();

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int DAP_Disconnect(IntPtr pHandle);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int DAP_GetDAPIDList(IntPtr pHandle,
                                                  [Out] Int32[] dap_id_array,
                                                  Int32 sizeOfArray);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int DAP_GetInterfaceVersion(IntPtr pHandle, 
                                                    out Int32 version);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int DAP_GetNumberOfDAPs(IntPtr pHandle, 
                                                out Int32 noOfDAPs);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int DAP_GetSupportedOptimisationLevel(IntPtr pHandle,
                                                              out Int32 version);

        /// <summary>
        /// regID is a register number, not a byte address. The DP helpers pass adr &gt;&gt; 2, so
        /// DP address 0x08 becomes register 2.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int DAP_ReadReg(IntPtr pHandle,Int32 DAP_ID, Int32 regID,
                                        out UInt32 value);

        /// <summary>
        /// The [In] and [Out] attributes make regIDArray copy only into native code and dataArray
        /// copy only back out.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int DAP_RegAccessBlock(IntPtr pHandle, Int32 DAP_ID, Int32 numRegs,
                                               [In] UInt32[] regIDArray, [Out] UInt32[] dataArray);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int DAP_RegReadBlock();

        /// <summary>
        /// Returns a single value through dataArray despite the name; the block form below takes an
        /// array instead.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int DAP_RegReadRepeat(IntPtr pHandle, Int32 DAP_ID, UInt32 numRepeats,
                                              Int32 regID, out UInt32 dataArray);

        /// <summary>
        /// Array form of the repeated read. RDDI_DAP_ReadBlock passes a UInt32 array with
        /// numRepeats entries, which [Out] copies back after the call.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int DAP_RegReadRepeatBlock(IntPtr pHandle, Int32 DAP_ID, UInt32 numRepeats,
                                                    Int32 regID, [Out] UInt32[] dataArray);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int DAP_RegReadWaitForValue();

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int DAP_RegWriteBlock();

        /// <summary>
        /// dataArray carries the raw bytes of every word to write. RDDI_DAP_WriteBlock builds it as
        /// numRepeats copies of one 32-bit value, so its length is numRepeats * 4.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int DAP_RegWriteRepeat(IntPtr pHandle, Int32 DAP_ID, UInt32 numRepeats,
                                               Int32 regID, Byte[] dataArray);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int DAP_RunSequence();

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int DAP_Target();

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int DAP_WriteReg(IntPtr pHandle, Int32 DAP_ID, Int32 regID,
                                         UInt32 value);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int RDDI_Close(IntPtr pHandle);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int RDDI_GetLastError();

        /// <summary>
        /// On success the native side writes the new handle into pHandle; OpenPort passes
        /// IntPtr.Zero for pDetails.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int RDDI_Open(ref IntPtr pHandle, IntPtr pDetails);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int RDDI_SetLogCallback();

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int CMSIS_DAP_Commands();

        /// <summary>
        /// Chooses how RDDI_DAP_CheckStickyError detects and clears a sticky error. SW (0) aborts,
        /// while JTAG (1) writes CTRL/STAT back.
        /// </summary>
        internal enum SelectedPort
        {
            SW = 0,
            JTAG
        };

        /// <summary>
        /// Windows loader functions used to load the CMSIS-DAP library at run time and look up each
        /// export by name.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern IntPtr LoadLibrary(string lpFileName);

        /// <summary>
        /// Returns IntPtr.Zero when the named export is missing from the module.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern IntPtr GetProcAddress(
           IntPtr hModule, string procedureName);

        [DllImport("kernel32.dll")]
        private static extern bool FreeLibrary(IntPtr hModule);

        /// <summary>
        /// Each static delegate property from here on is null until InitLibrary succeeds and the
        /// matching Set method binds it. OpenPort and ClosePort test their delegate for null, while
        /// the other wrappers invoke theirs without a check.
        /// </summary>
        private static RDDI_Open RDDI_Open_Command
        {
            get;
            set;
        }

        private static RDDI_Close RDDI_Close_Command
        {
            get;
            set;
        }

        private static RDDI_GetLastError RDDI_GetLastError_Command
        {
            get;
            set;
        }

        private static RDDI_SetLogCallback RDDI_SetLogCallback_Command
        {
            get;
            set;
        }

        private static DAP_GetInterfaceVersion DAP_GetInterfaceVersion_Command
        {
            get;
            set;
        }

        private static DAP_Configure DAP_Configure_Command
        {
            get;
            set;
        }

        private static DAP_Connect DAP_Connect_Command
        {
            get;
            set;
        }

        private static DAP_Disconnect DAP_Disconnect_Command
        {
            get;
            set;
        }

        private static DAP_GetSupportedOptimisationLevel DAP_GetSupportedOptimisationLevel_Command
        {
            get;
            set;
        }

        private static DAP_GetNumberOfDAPs DAP_GetNumberOfDAPs_Command
        {
            get;
            set;
        }

        private static DAP_GetDAPIDList DAP_GetDAPIDList_Command
        {
            get;
            set;
        }

        private static DAP_ReadReg DAP_ReadReg_Command
        {
            get;
            set;
        }

        private static DAP_WriteReg DAP_WriteReg_Command
        {
            get;
            set;
        }

        private static DAP_RegAccessBlock DAP_RegAccessBlock_Command
        {
            get;
            set;
        }

        private static DAP_RegWriteBlock DAP_RegWriteBlock_Command
        {
            get;
            set;
        }

        private static DAP_RegReadBlock DAP_RegReadBlock_Command
        {
            get;
            set;
        }

        private static DAP_RegWriteRepeat DAP_RegWriteRepeat_Command
        {
            get;
            set;
        }

        private static DAP_RegReadRepeat DAP_RegReadRepeat_Command
        {
            get;
            set;
        }

        private static DAP_RegReadRepeatBlock DAP_RegReadRepeatBlock_Command
        {
            get;
            set;
        }

        private static DAP_RegReadWaitForValue DAP_RegReadWaitForValue_Command
        {
            get;
            set;
        }

        private static DAP_Target DAP_Target_Command
        {
            get;
            set;
        }

        private static DAP_DefineSequence DAP_DefineSequence_Command
        {
            get;
            set;
        }

        private static DAP_RunSequence DAP_RunSequence_Command
        {
            get;
            set;
        }

        private static CMSIS_DAP_Detect CMSIS_DAP_Detect_Command
        {
            get;
            set;
        }

        private static CMSIS_DAP_Identify CMSIS_DAP_Identify_Command
        {
            get;
            set;
        }

        private static CMSIS_DAP_ConfigureInterface CMSIS_DAP_ConfigureInterface_Command
        {
            get;
            set;
        }

        private static CMSIS_DAP_DetectNumberOfDAPs CMSIS_DAP_DetectNumberOfDAPs_Command
        {
            get;
            set;
        }

        private static CMSIS_DAP_DetectDAPIDList    CMSIS_DAP_DetectDAPIDList_Command
        {
            get;
            set;
        }

        private static CMSIS_DAP_Commands CMSIS_DAP_Commands_Command
        {
            get;
            set;
        }

        /// <summary>
        /// Module handle from LoadLibrary; it is IntPtr.Zero when loading failed, and InitLibrary
        /// and ReleaseLibrary test for that before using it.
        /// </summary>
        private static IntPtr   MainLibraryHandle;
        /// <summary>
        /// Device handle from RDDI_Open, passed as the first argument to every native call.
        /// OpenPort resets it to IntPtr.Zero on failure, and the block routines refuse to run while
        /// it is zero.
        /// </summary>
        private static IntPtr   DeviceHandle;

        /// <summary>
        /// Index of the DAP that the register helpers and block routines address; PowerUpTheDAP
        /// takes its own DAP_ID argument instead.
        /// </summary>
        public Int32            DAP_Ix
        {
            get;
            set;
        }

        /// <summary>
        /// Selects the sticky-error handling in RDDI_DAP_CheckStickyError; any value other than SW
        /// and JTAG skips the check.
        /// </summary>
        internal SelectedPort   Port
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes the library.
        /// </summary>
        /// <param name="libraryPath">Full path to CMSIS-DAP library file.</param>
        internal void InitLibrary(String libraryPath)
        {
            // If loading fails the handle stays IntPtr.Zero and nothing is bound, so each delegate
            // keeps whatever it held before, or null if nothing was bound yet.
            MainLibraryHandle = LoadLibrary(libraryPath);
            if (MainLibraryHandle != IntPtr.Zero)            
                InitFunctionsDelegate();
        }

        /// <summary>
        /// Releases the library.
        /// </summary>
        internal void ReleaseLibrary()
        {
            // Does nothing when no library was loaded.
            if (MainLibraryHandle != IntPtr.Zero)
                FreeLibrary(MainLibraryHandle);
        }

        /// <summary>
        /// Opens the port.
        /// </summary>
        /// <returns>The error code.</returns>
        internal API_Definitions.RDDI_DAP_ERROR_CODE OpenPort()
        {            
            // RDDI_DAP_ERR_START is what callers get when RDDI_Open was never bound.
            var ret = API_Definitions.RDDI_DAP_ERROR_CODE.RDDI_DAP_ERR_START;

            if (RDDI_Open_Command != null)
            {
                // No open details are passed: ptr stays IntPtr.Zero and ptr_Res receives the
                // handle.
                IntPtr  ptr     = IntPtr.Zero;                
                IntPtr  ptr_Res = IntPtr.Zero;

                ret    = (API_Definitions.RDDI_DAP_ERROR_CODE)RDDI_Open_Command(ref ptr_Res, ptr);
                // A failed open clears DeviceHandle, so later block reads and writes return
                // RDDI_DAP_ERROR_INTERNAL instead of using an old handle.
                DeviceHandle = ret == API_Definitions.RDDI_DAP_ERROR_CODE.RDDI_SUCCESS ? ptr_Res : IntPtr.Zero;
            }
            
            return ret;
        }

        /// <summary>
        /// Closes the port.
        /// </summary>
        /// <returns>The error code.</returns>
        internal API_Definitions.RDDI_DAP_ERROR_CODE ClosePort()
        {
            var ret = API_Definitions.RDDI_DAP_ERROR_CODE.RDDI_DAP_ERR_START;

            // Closes whatever DeviceHandle holds, IntPtr.Zero included. Without a bound RDDI_Close
            // the result is RDDI_DAP_ERR_START.
            if (RDDI_Close_Command != null)            
                ret = (API_Definitions.RDDI_DAP_ERROR_CODE)RDDI_Close_Command(DeviceHandle);            
            
            return ret;
        }

        /// <summary>
        /// Connects the specified implementor name.
        /// </summary>
        /// <param name="implementorName">Returned name of the implementor.</param>
        /// <param name="connectionDescription">Returned description of the connection.</param>
        /// <returns>The error code.</returns>
        internal API_Definitions.RDDI_DAP_ERROR_CODE Connect(out String implementorName, out String connectionDescription)
        {
            // A default-valued struct is sized with Marshal.SizeOf, so the unmanaged buffer has
            // the struct's native layout size for the library to fill.
            var con = new RDDI_DAP_Header_Definitions.RDDI_DAP_CONN_DETAILS();

            var buff = Marshal.AllocHGlobal(Marshal.SizeOf(con));

            try
            {
                // Copies the struct into the buffer before the call; the native side then writes
                // the connection details over it.
                Marshal.StructureToPtr(con, buff, true);
                var ret = (API_Definitions.RDDI_DAP_ERROR_CODE)DAP_Connect_Command(DeviceHandle, buff);
                // Reads the buffer back into a new struct so the strings the library wrote reach
                // the out parameters, even when ret reports a failure.
                con = (RDDI_DAP_Header_Definitions.RDDI_DAP_CONN_DETAILS)Marshal.PtrToStructure(buff, typeof(RDDI_DAP_Header_Definitions.RDDI_DAP_CONN_DETAILS));
                implementorName     = con.ImplementorName;
                connectionDescription = con.ConnectionDescription;
                return ret;
            }
            catch
            {
                // Any exception while marshalling or calling, including an unbound DAP_Connect
                // delegate, yields empty strings and RDDI_FAILED.
                implementorName = String.Empty;
                connectionDescription = String.Empty;
                return API_Definitions.RDDI_DAP_ERROR_CODE.RDDI_FAILED;
            }
            finally
            {
                // Runs on every path, so the unmanaged buffer is released whether the call
                // returned or threw.
                Marshal.FreeHGlobal(buff);
            }
        }

        /// <summary>
        /// Disconnects the device.
        /// </summary>
        /// <returns>The error code.</returns>
        internal API_Definitions.RDDI_DAP_ERROR_CODE Disconnect()
        {
            return (API_Definitions.RDDI_DAP_ERROR_CODE)DAP_Disconnect_Command(DeviceHandle);
        }

        /// <summary>
        /// Like the other thin wrappers here, it only casts the native int result to
        /// RDDI_DAP_ERROR_CODE and forwards the out value.
        /// </summary>
        internal API_Definitions.RDDI_DAP_ERROR_CODE Detect(out Int32 noOfIFs)
        {
            return (API_Definitions.RDDI_DAP_ERROR_CODE)CMSIS_DAP_Detect_Command(DeviceHandle, out noOfIFs);
        }

        internal API_Definitions.RDDI_DAP_ERROR_CODE GetInterfaceVersion(out Int32 version)
        {
            return (API_Definitions.RDDI_DAP_ERROR_CODE)DAP_GetInterfaceVersion_Command(DeviceHandle, out version);
        }

        internal API_Definitions.RDDI_DAP_ERROR_CODE GetOptimizationLevel(out Int32 level)
        {
            return (API_Definitions.RDDI_DAP_ERROR_CODE)DAP_GetSupportedOptimisationLevel_Command(DeviceHandle, out level);
        }

        internal API_Definitions.RDDI_DAP_ERROR_CODE Configure(Int32 idx, String cfg)
        {
            // Configuration takes two steps. The interface at idx gets cfg first, and only if that
            // succeeds is DAP_Configure called with no file name. The first failing code is the
            // one returned.
            var ret = (API_Definitions.RDDI_DAP_ERROR_CODE)CMSIS_DAP_ConfigureInterface_Command(DeviceHandle, idx, cfg);
            if(ret == API_Definitions.RDDI_DAP_ERROR_CODE.RDDI_SUCCESS)
                ret = (API_Definitions.RDDI_DAP_ERROR_CODE)DAP_Configure_Command(DeviceHandle, null);
            
            return ret;
        }

        /// <summary>
        /// List the number of detected DAPs.
        /// </summary>
        /// <param name="count">Count of the detected DAPs.</param>
        /// <param name="array">List of detected DAPs.</param>
        /// <returns>The error code.</returns>
        internal API_Definitions.RDDI_DAP_ERROR_CODE GetDAPList(out Int32 count, out Int32[] array)
        {
            // count comes straight from the native call. If that call fails, array is a
            // zero-filled array of that count and the failure code is returned.
            var ret = (API_Definitions.RDDI_DAP_ERROR_CODE)CMSIS_DAP_DetectNumberOfDAPs_Command(DeviceHandle, out count);
            array   = new Int32[count]; 
            
            if (ret == API_Definitions.RDDI_DAP_ERROR_CODE.RDDI_SUCCESS)
            {
                // The ID buffer passed to the native call holds count * 4 entries, and that whole
                // buffer becomes the returned array; with count 2 the caller gets 8 entries.
                var tmpArray    = new Int32[count * 4];
                ret             = (API_Definitions.RDDI_DAP_ERROR_CODE) CMSIS_DAP_DetectDAPIDList_Command(DeviceHandle, tmpArray, tmpArray.Length);
                array           = tmpArray;
            }

            return ret;
        }
        
        /// <summary>
        /// Powers up the DAP and setups the debug power.
        /// </summary>
        /// <param name="DAP_ID">The identifier of the DAP for which the operation should be done.</param>
        /// <returns>The error code.</returns>
        internal API_Definitions.RDDI_DAP_ERROR_CODE PowerUpTheDAP(Int32 DAP_ID)
        {
            // Reads register DAP_REG_DP_0x4 into dap_stat and stops at the first failing native
            // call. This method uses its DAP_ID parameter rather than DAP_Ix.
            var dap_stat    = 0u;

            // Read Stat
            var ret =(API_Definitions.RDDI_DAP_ERROR_CODE) DAP_ReadReg_Command(DeviceHandle, DAP_ID, RDDI_DAP_Header_Definitions.DAP_REG_DP_0x4, out dap_stat);
                
            if (ret != API_Definitions.RDDI_DAP_ERROR_CODE.RDDI_SUCCESS)
                return ret;

            // dap_val keeps only the top four bits. If any lower bit is set, the register is
            // rewritten with those top bits plus 0x30. For example, dap_stat 0xF0000040 gives
            // dap_val 0xF0000000 and writes 0xF0000030, while 0x00000000 or 0xF0000000 skips the
            // write.
            var dap_val = dap_stat & 0xF0000000;

            // Check that debug power is requested
            if (dap_stat != dap_val)
            {
                dap_val  |= 0x30;             
                ret       = (API_Definitions.RDDI_DAP_ERROR_CODE)DAP_WriteReg_Command(DeviceHandle, DAP_ID, RDDI_DAP_Header_Definitions.DAP_REG_DP_0x4, dap_val);

                if (ret != API_Definitions.RDDI_DAP_ERROR_CODE.RDDI_SUCCESS)
                    return ret;
            }

            // Check that power is granted
            ret = (API_Definitions.RDDI_DAP_ERROR_CODE)DAP_ReadReg_Command(DeviceHandle, DAP_ID, RDDI_DAP_Header_Definitions.DAP_REG_DP_0x4, out dap_stat);

            if (ret != API_Definitions.RDDI_DAP_ERROR_CODE.RDDI_SUCCESS)
                return ret;

            // Check that acknowledge is set
            dap_val  = dap_stat | 0xF0000000;

            // dap_val is the fresh reading with its top four bits forced on. The two sides match
            // only when the reading is exactly 0xF0000000. Any other value, such as 0x00000030,
            // writes 0xF0000030 back and rereads the register.
            if (dap_val != (dap_stat & 0xF0000000))
            {
                ret = (API_Definitions.RDDI_DAP_ERROR_CODE)DAP_WriteReg_Command(DeviceHandle, DAP_ID, RDDI_DAP_Header_Definitions.DAP_REG_DP_0x4, dap_val);

                if (ret != API_Definitions.RDDI_DAP_ERROR_CODE.RDDI_SUCCESS)
                    return ret;

                ret = (API_Definitions.RDDI_DAP_ERROR_CODE)DAP_ReadReg_Command(DeviceHandle, DAP_ID, RDDI_DAP_Header_Definitions.DAP_REG_DP_0x4, out dap_stat);

                if (ret != API_Definitions.RDDI_DAP_ERROR_CODE.RDDI_SUCCESS)
                    return ret;

                // After the rewrite both bits of 0xA0000000 must read back set. A reading of
                // 0xA0000030 passes, while 0x80000030 returns RDDI_DAP_ERROR_POWER.
                if ((dap_stat & 0xA0000000) != 0xA0000000)
                    return API_Definitions.RDDI_DAP_ERROR_CODE.RDDI_DAP_ERROR_POWER; 
            }

            // Reaching here means the last native call succeeded, so ret is RDDI_SUCCESS.
            return ret;  
        }

        /// <summary>
        /// Fills the device information for the specified index.
        /// </summary>
        /// <param name="deviceInfo">The device information.</param>
        /// <param name="ix">The index.</param>
        /// <returns>System.Boolean.</returns>
        internal bool RDDI_GetDeviceInfo(out DeviceInfoObject deviceInfo, Int32 ix)
        {
            deviceInfo = new DeviceInfoObject();
            String tmpDeviceName, tmpDevVendor, tmpInfoTxt, 
                   tmpProduct, tmpFW, tmpS;

            // All six identity queries run even when an earlier one fails, so every string field
            // gets whatever the library returned for it.
            var ret_Vendor          = RDDI_DAP_GetDeviceInfo(RDDI_DAP_CMSIS_Header_Definitions.DeviceInfo.Vendor, ix, out tmpInfoTxt);
            var ret_Product         = RDDI_DAP_GetDeviceInfo(RDDI_DAP_CMSIS_Header_Definitions.DeviceInfo.Product, ix, out tmpProduct);
            var ret_Serial          = RDDI_DAP_GetDeviceInfo(RDDI_DAP_CMSIS_Header_Definitions.DeviceInfo.SerialNumber, ix, out tmpS);
            var ret_FWVer           = RDDI_DAP_GetDeviceInfo(RDDI_DAP_CMSIS_Header_Definitions.DeviceInfo.FirmwareVersion, ix, out tmpFW);
            var ret_DevName         = RDDI_DAP_GetDeviceInfo(RDDI_DAP_CMSIS_Header_Definitions.DeviceInfo.DeviceName, ix, out tmpDeviceName);
            var ret_Vendor2         = RDDI_DAP_GetDeviceInfo(RDDI_DAP_CMSIS_Header_Definitions.DeviceInfo.DeviceVendor, ix, out tmpDevVendor);
             
            deviceInfo.DeviceName           = tmpDeviceName;
            deviceInfo.DeviceVendor         = tmpDevVendor;
            deviceInfo.FirmwareVersion      = tmpFW;
            deviceInfo.Product              = tmpProduct;
            deviceInfo.SerialNumber         = tmpS;
            deviceInfo.Vendor               = tmpInfoTxt;

            // True only when all six queries returned RDDI_SUCCESS. A single failure makes the
            // whole result false, while the other fields stay filled.
            return ret_DevName == API_Definitions.RDDI_DAP_ERROR_CODE.RDDI_SUCCESS &&
                   ret_Vendor == API_Definitions.RDDI_DAP_ERROR_CODE.RDDI_SUCCESS &&
                   ret_Product == API_Definitions.RDDI_DAP_ERROR_CODE.RDDI_SUCCESS &&
                   ret_Serial == API_Definitions.RDDI_DAP_ERROR_CODE.RDDI_SUCCESS &&
                   ret_FWVer == API_Definitions.RDDI_DAP_ERROR_CODE.RDDI_SUCCESS && 
                   ret_Vendor2 == API_Definitions.RDDI_DAP_ERROR_CODE.RDDI_SUCCESS;
        }

        /// <summary>
        /// Initializes the debugging variables.
        /// </summary>
        internal void InitDebuggingVariables()
        {
            // Resets the shared access state kept on Debug_Header_Definitions, which every
            // instance and the block routines read. RWPage must stay a power of two, because
            // RDDI_DAP_ReadARMMem and RDDI_DAP_WriteARMMem mask addresses with RWPage - 1.
            Debug_Header_Definitions.AP_Sel     = 0;
            Debug_Header_Definitions.AP_Bank    = 0x00;
            Debug_Header_Definitions.CSW_Val    = 0x04;
            Debug_Header_Definitions.RWPage     = 0x400; // 1024

            // Select the AP and bank 0 through the DP SELECT register.
            if (RDDI_DAP_WriteDP(Debug_Header_Definitions.DP_SELECT, Debug_Header_Definitions.AP_Sel) == API_Definitions.RDDI_DAP_ERROR_CODE.RDDI_SUCCESS)
                Debug_Header_Definitions.AP_Bank = 0x00;                                                        // Init the AP_Bank variable with the right value.                 

            // With CSW_Val just set to 0x04, its low three bits are 4, so this branch always runs
            // here. CSW_Val becomes (0x04 & ~0x07) | 0x01 = 0x01 and is written to the AP's CSW
            // register, and the result of that write is ignored.
            if((Debug_Header_Definitions.CSW_Val & 0x07) != 0x01)
            {
                Debug_Header_Definitions.CSW_Val &= ~0x07u;
                Debug_Header_Definitions.CSW_Val |= 0x01;        // Select the data size on the MEM-AP
                RDDI_DAP_WriteAP(Debug_Header_Definitions.AP_CSW, Debug_Header_Definitions.CSW_Val);
            }

            return;
        }

        /// <summary>
        /// Reads the ARM mem.
        /// </summary>
        /// <param name="nAdr">The nadr.</param>
        /// <param name="data">The data.</param>
        /// <param name="nMany">The nmany.</param>
        /// <returns>The error code.</returns>
        internal API_Definitions.RDDI_DAP_ERROR_CODE RDDI_DAP_ReadARMMem(UInt32 nAdr, out List<Byte> data, UInt32 nMany)
        {
            // don't cross Page_Boundary:
            var val = Debug_Header_Definitions.RWPage - (nAdr & (Debug_Header_Definitions.RWPage - 1));
            // val is the byte count left before the next RWPage boundary; with RWPage 0x400 and
            // nAdr 0x20000F00 it is 0x100. A shorter request is rounded down to whole words (0x42
            // becomes 0x40, and 3 becomes 0 and then fails). A request of val bytes or more reads
            // exactly val, so the caller must issue another call for the rest.
            if (nMany < val) val = nMany & 0xFFFFFFFC;
            return RDDI_DAP_ReadBlock(nAdr, out data, val);
        }

        /// <summary>
        /// Writes the ARM mem.
        /// </summary>
        /// <param name="nAdr">The nAdr.</param>
        /// <param name="value">The value.</param>
        /// <param name="nMany">The nmany.</param>
        /// <returns>The error code.</returns>
        internal API_Definitions.RDDI_DAP_ERROR_CODE RDDI_DAP_WriteARMMem(UInt32 nAdr, UInt32 value, UInt32 nMany)
        {
            // don't cross Page_Boundary:
            var val = Debug_Header_Definitions.RWPage - (nAdr & (Debug_Header_Definitions.RWPage - 1));
            // Same clipping as the read: val is the room left in the page, capped to nMany rounded
            // down to a word. An unaligned start at page offset 0x302 leaves 0xFE, which is not a
            // whole word, so a request that long or longer is rejected by RDDI_DAP_WriteBlock.
            if (nMany < val) val = nMany & 0xFFFFFFFC;
            return RDDI_DAP_WriteBlock(nAdr, value, val);
        }

        /// <summary>
        /// Initializes the functions delegate.
        /// </summary>
        private void InitFunctionsDelegate()
        {            
            // Binding runs in this order. If an export is missing, GetProcAddress returns
            // IntPtr.Zero and GetDelegateForFunctionPointer throws ArgumentNullException, which
            // leaves that delegate and all later ones unbound and propagates out of InitLibrary.
            if (MainLibraryHandle != IntPtr.Zero)
            {
                SetRDDI_Functions_Delegates();
                SetRDDI_DAP_Level0_FunctionsDelegates();
                SetRDDI_DAP_Level1_FunctionsDelegates();
                SetCMSIS_DAP_FunctionsDelegates();
            }
        }

        /// <summary>
        /// Sets the CMSI s_ da p_ function delegates.
        /// </summary>
        private void SetCMSIS_DAP_FunctionsDelegates()
        {
            // All six exports are looked up before any delegate is created, so a missing one stops
            // the assignments below at its position.
            var CMSIS_DAP_Detect_ptr                    = GetProcAddress(MainLibraryHandle, "CMSIS_DAP_Detect");
            var CMSIS_DAP_Identify_ptr                  = GetProcAddress(MainLibraryHandle, "CMSIS_DAP_Identify");
            var CMSIS_DAP_ConfigureInterface_ptr        = GetProcAddress(MainLibraryHandle, "CMSIS_DAP_ConfigureInterface");
            var CMSIS_DAP_DetectNumberOfDAPs_ptr        = GetProcAddress(MainLibraryHandle, "CMSIS_DAP_DetectNumberOfDAPs");
            var CMSIS_DAP_DetectDAPIDList_ptr           = GetProcAddress(MainLibraryHandle, "CMSIS_DAP_DetectDAPIDList");
            var CMSIS_DAP_Commands_ptr                  = GetProcAddress(MainLibraryHandle, "CMSIS_DAP_Commands");

            CMSIS_DAP_Detect_Command                    = (CMSIS_DAP_Detect)Marshal.GetDelegateForFunctionPointer(CMSIS_DAP_Detect_ptr, typeof(CMSIS_DAP_Detect));
            CMSIS_DAP_Identify_Command                  = (CMSIS_DAP_Identify)Marshal.GetDelegateForFunctionPointer(CMSIS_DAP_Identify_ptr, typeof(CMSIS_DAP_Identify));
            CMSIS_DAP_ConfigureInterface_Command        = (CMSIS_DAP_ConfigureInterface)Marshal.GetDelegateForFunctionPointer(CMSIS_DAP_ConfigureInterface_ptr, typeof(CMSIS_DAP_ConfigureInterface));
            CMSIS_DAP_DetectNumberOfDAPs_Command        = (CMSIS_DAP_DetectNumberOfDAPs)Marshal.GetDelegateForFunctionPointer(CMSIS_DAP_DetectNumberOfDAPs_ptr, typeof(CMSIS_DAP_DetectNumberOfDAPs));
            CMSIS_DAP_DetectDAPIDList_Command           = (CMSIS_DAP_DetectDAPIDList)Marshal.GetDelegateForFunctionPointer(CMSIS_DAP_DetectDAPIDList_ptr, typeof(CMSIS_DAP_DetectDAPIDList));
            CMSIS_DAP_Commands_Command                  = (CMSIS_DAP_Commands)Marshal.GetDelegateForFunctionPointer(CMSIS_DAP_Commands_ptr, typeof(CMSIS_DAP_Commands));
        }

        /// <summary>
        /// Sets the RDDI_DAP_ Level 0_ functions delegates.
        /// </summary>
        private void SetRDDI_DAP_Level0_FunctionsDelegates()
        {
            // The delegate type passed with each pointer decides how arguments are marshalled, so
            // each export must be paired with the delegate matching its native signature.
            var DAP_GetInterfaceVersion_ptr             = GetProcAddress(MainLibraryHandle, "DAP_GetInterfaceVersion");
            var DAP_Configure_ptr                       = GetProcAddress(MainLibraryHandle, "DAP_Configure");
            var DAP_Connect_ptr                         = GetProcAddress(MainLibraryHandle, "DAP_Connect");
            var DAP_Disconnect_ptr                      = GetProcAddress(MainLibraryHandle, "DAP_Disconnect");
            var DAP_GetSupportedOptimisationLevel_ptr   = GetProcAddress(MainLibraryHandle, "DAP_GetSupportedOptimisationLevel");
            var DAP_GetNumberOfDAPs_ptr                 = GetProcAddress(MainLibraryHandle, "DAP_GetNumberOfDAPs");
            var DAP_GetDAPIDList_ptr                    = GetProcAddress(MainLibraryHandle, "DAP_GetDAPIDList");
            var DAP_ReadReg_ptr                         = GetProcAddress(MainLibraryHandle, "DAP_ReadReg");
            var DAP_WriteReg_ptr                        = GetProcAddress(MainLibraryHandle, "DAP_WriteReg");
            var DAP_RegAccessBlock_ptr                  = GetProcAddress(MainLibraryHandle, "DAP_RegAccessBlock");
            var DAP_RegWriteBlock_ptr                   = GetProcAddress(MainLibraryHandle, "DAP_RegWriteBlock");
            var DAP_RegReadBlock_ptr                    = GetProcAddress(MainLibraryHandle, "DAP_RegReadBlock");
            var DAP_RegWriteRepeat_ptr                  = GetProcAddress(MainLibraryHandle, "DAP_RegWriteRepeat");
            var DAP_RegReadRepeat_ptr                   = GetProcAddress(MainLibraryHandle, "DAP_RegReadRepeat");
            var DAP_RegReadWaitForValue_ptr             = GetProcAddress(MainLibraryHandle, "DAP_RegReadWaitForValue");            
            var DAP_Target_ptr                          = GetProcAddress(MainLibraryHandle, "DAP_Target");
            
            DAP_GetInterfaceVersion_Command             = (DAP_GetInterfaceVersion)Marshal.GetDelegateForFunctionPointer(DAP_GetInterfaceVersion_ptr, typeof(DAP_GetInterfaceVersion));
            DAP_Configure_Command                       = (DAP_Configure)Marshal.GetDelegateForFunctionPointer(DAP_Configure_ptr, typeof(DAP_Configure));
            DAP_Connect_Command                         = (DAP_Connect)Marshal.GetDelegateForFunctionPointer(DAP_Connect_ptr, typeof(DAP_Connect));
            DAP_Disconnect_Command                      = (DAP_Disconnect)Marshal.GetDelegateForFunctionPointer(DAP_Disconnect_ptr, typeof(DAP_Disconnect));
            DAP_GetSupportedOptimisationLevel_Command   = (DAP_GetSupportedOptimisationLevel)Marshal.GetDelegateForFunctionPointer(DAP_GetSupportedOptimisationLevel_ptr, typeof(DAP_GetSupportedOptimisationLevel));
            DAP_GetNumberOfDAPs_Command                 = (DAP_GetNumberOfDAPs)Marshal.GetDelegateForFunctionPointer(DAP_GetNumberOfDAPs_ptr, typeof(DAP_GetNumberOfDAPs));
            DAP_GetDAPIDList_Command                    = (DAP_GetDAPIDList)Marshal.GetDelegateForFunctionPointer(DAP_GetDAPIDList_ptr, typeof(DAP_GetDAPIDList));
            DAP_ReadReg_Command                         = (DAP_ReadReg)Marshal.GetDelegateForFunctionPointer(DAP_ReadReg_ptr, typeof(DAP_ReadReg));
            DAP_WriteReg_Command                        = (DAP_WriteReg)Marshal.GetDelegateForFunctionPointer(DAP_WriteReg_ptr, typeof(DAP_WriteReg));
            DAP_RegAccessBlock_Command                  = (DAP_RegAccessBlock)Marshal.GetDelegateForFunctionPointer(DAP_RegAccessBlock_ptr, typeof(DAP_RegAccessBlock));
            DAP_RegWriteBlock_Command                   = (DAP_RegWriteBlock)Marshal.GetDelegateForFunctionPointer(DAP_RegWriteBlock_ptr, typeof(DAP_RegWriteBlock));
            DAP_RegReadBlock_Command                    = (DAP_RegReadBlock)Marshal.GetDelegateForFunctionPointer(DAP_RegReadBlock_ptr, typeof(DAP_RegReadBlock));
            DAP_RegWriteRepeat_Command                  = (DAP_RegWriteRepeat)Marshal.GetDelegateForFunctionPointer(DAP_RegWriteRepeat_ptr, typeof(DAP_RegWriteRepeat));
            DAP_RegReadRepeat_Command                   = (DAP_RegReadRepeat)Marshal.GetDelegateForFunctionPointer(DAP_RegReadRepeat_ptr, typeof(DAP_RegReadRepeat));
            DAP_RegReadRepeatBlock_Command              = (DAP_RegReadRepeatBlock)Marshal.GetDelegateForFunctionPointer(DAP_RegReadRepeat_ptr, typeof(DAP_RegReadRepeatBlock));
            DAP_RegReadWaitForValue_Command             = (DAP_RegReadWaitForValue)Marshal.GetDelegateForFunctionPointer(DAP_RegReadWaitForValue_ptr, typeof(DAP_RegReadWaitForValue));            
            DAP_Target_Command                          = (DAP_Target)Marshal.GetDelegateForFunctionPointer(DAP_Target_ptr, typeof(DAP_Target));            
        }

        /// <summary>
        /// Sets the RDDI_DAP_ Level 1_ functions delegates.
        /// </summary>
        private void SetRDDI_DAP_Level1_FunctionsDelegates()
        {
            var DAP_DefineSequence_ptr      = GetProcAddress(MainLibraryHandle, "DAP_DefineSequence");
            var DAP_RunSequence_ptr         = GetProcAddress(MainLibraryHandle, "DAP_RunSequence");
            DAP_DefineSequence_Command      = (DAP_DefineSequence)Marshal.GetDelegateForFunctionPointer(DAP_DefineSequence_ptr, typeof(DAP_DefineSequence));
            DAP_RunSequence_Command         = (DAP_RunSequence)Marshal.GetDelegateForFunctionPointer(DAP_RunSequence_ptr, typeof(DAP_RunSequence));
        }

        /// <summary>
        /// Sets the RDDI_ function delegates.
        /// </summary>
        private void SetRDDI_Functions_Delegates()
        {
            // Binding RDDI_Open here is what lets OpenPort's null check pass; until then OpenPort
            // returns RDDI_DAP_ERR_START.
            var RDDI_Open_ptr               = GetProcAddress(MainLibraryHandle, "RDDI_Open");
            var RDDI_Close_ptr              = GetProcAddress(MainLibraryHandle, "RDDI_Close");
            var RDDI_GetLastError_ptr       = GetProcAddress(MainLibraryHandle, "RDDI_GetLastError");
            var RDDI_SetLogCallback_ptr     = GetProcAddress(MainLibraryHandle, "RDDI_SetLogCallback");
            
            RDDI_Open_Command               = (RDDI_Open)Marshal.GetDelegateForFunctionPointer(RDDI_Open_ptr, typeof(RDDI_Open));
            RDDI_Close_Command              = (RDDI_Close)Marshal.GetDelegateForFunctionPointer(RDDI_Close_ptr, typeof(RDDI_Close));
            RDDI_GetLastError_Command       = (RDDI_GetLastError)Marshal.GetDelegateForFunctionPointer(RDDI_GetLastError_ptr, typeof(RDDI_GetLastError));
            RDDI_SetLogCallback_Command     = (RDDI_SetLogCallback)Marshal.GetDelegateForFunctionPointer(RDDI_SetLogCallback_ptr, typeof(RDDI_SetLogCallback));
        }

        /// <summary>
        /// Rdids the da p_ get device information.
        /// </summary>
        /// <param name="info">The information.</param>
        /// <param name="ix">The ix.</param>
        /// <param name="infoTxt">The information text.</param>
        /// <returns>The error code.</returns>
        private API_Definitions.RDDI_DAP_ERROR_CODE RDDI_DAP_GetDeviceInfo(RDDI_DAP_CMSIS_Header_Definitions.DeviceInfo info, Int32 ix, out String infoTxt)        
        {
            // The 256 passed as the length below matches the builder's capacity, giving the native
            // side the buffer size it may fill.
            var strBld = new StringBuilder(256);
            API_Definitions.RDDI_DAP_ERROR_CODE ret;

            // Each DeviceInfo value maps to one identity code for CMSIS_DAP_Identify. Any other
            // value throws ArgumentOutOfRangeException before a native call is made.
            switch (info)
            {
                case RDDI_DAP_CMSIS_Header_Definitions.DeviceInfo.Vendor:
                     ret = (API_Definitions.RDDI_DAP_ERROR_CODE)CMSIS_DAP_Identify_Command(DeviceHandle, ix, RDDI_DAP_CMSIS_Header_Definitions.RDDI_CMSIS_DAP_ID_VENDOR, strBld, 256);
                    break;

                case RDDI_DAP_CMSIS_Header_Definitions.DeviceInfo.Product:
                     ret = (API_Definitions.RDDI_DAP_ERROR_CODE)CMSIS_DAP_Identify_Command(DeviceHandle, ix, RDDI_DAP_CMSIS_Header_Definitions.RDDI_CMSIS_DAP_ID_PRODUCT, strBld, 256);
                    break;

                case RDDI_DAP_CMSIS_Header_Definitions.DeviceInfo.SerialNumber:
                     ret = (API_Definitions.RDDI_DAP_ERROR_CODE)CMSIS_DAP_Identify_Command(DeviceHandle, ix, RDDI_DAP_CMSIS_Header_Definitions.RDDI_CMSIS_DAP_ID_SER_NUM, strBld, 256);
                    break;

                case RDDI_DAP_CMSIS_Header_Definitions.DeviceInfo.FirmwareVersion:
                     ret = (API_Definitions.RDDI_DAP_ERROR_CODE)CMSIS_DAP_Identify_Command(DeviceHandle, ix, RDDI_DAP_CMSIS_Header_Definitions.RDDI_CMSIS_DAP_ID_FW_VER, strBld, 256);
                    break;

                case RDDI_DAP_CMSIS_Header_Definitions.DeviceInfo.DeviceVendor:
                     ret = (API_Definitions.RDDI_DAP_ERROR_CODE)CMSIS_DAP_Identify_Command(DeviceHandle, ix, RDDI_DAP_CMSIS_Header_Definitions.RDDI_CMSIS_DAP_ID_DEVICE_VENDOR, strBld, 256);
                     break;

                case RDDI_DAP_CMSIS_Header_Definitions.DeviceInfo.DeviceName:
                     ret = (API_Definitions.RDDI_DAP_ERROR_CODE)CMSIS_DAP_Identify_Command(DeviceHandle, ix, RDDI_DAP_CMSIS_Header_Definitions.RDDI_CMSIS_DAP_ID_DEVICE_NAME, strBld, 256);
                     break;

                default:
                    throw new ArgumentOutOfRangeException("info");
            }

            // The text is taken even when ret reports failure, so a failed query yields an empty
            // string if the library wrote nothing.
            infoTxt   = strBld.ToString();
            return ret;
        }

        /// <summary>
        /// Rdids the da p_ write block.
        /// </summary>
        /// <param name="adr">The adr.</param>
        /// <param name="value">The value.</param>
        /// <param name="nMany">The n many.</param>
        /// <returns>The error code.</returns>
        private API_Definitions.RDDI_DAP_ERROR_CODE RDDI_DAP_WriteBlock(UInt32 adr, UInt32 value, UInt32 nMany)
        {
            // Four preconditions return RDDI_DAP_ERROR_INTERNAL without touching the device: no
            // open handle, a zero length, a length that is not a multiple of 4, or more than
            // RWPage bytes.
            if (DeviceHandle == IntPtr.Zero)
                return API_Definitions.RDDI_DAP_ERROR_CODE.RDDI_DAP_ERROR_INTERNAL;

            if (nMany == 0)
                return API_Definitions.RDDI_DAP_ERROR_CODE.RDDI_DAP_ERROR_INTERNAL;

            // Word Address    
            if ((nMany & 0x03) != 0x00)
                return API_Definitions.RDDI_DAP_ERROR_CODE.RDDI_DAP_ERROR_INTERNAL;

            if (nMany > Debug_Header_Definitions.RWPage)
                return API_Definitions.RDDI_DAP_ERROR_CODE.RDDI_DAP_ERROR_INTERNAL;

            // Assure CSW setting
            API_Definitions.RDDI_DAP_ERROR_CODE ret;

            // If an earlier AP access left another register bank selected, SELECT is rewritten
            // with bank 0 so that CSW, TAR and DRW are reachable. AP_Bank is cleared only after
            // that write succeeds.
            if (Debug_Header_Definitions.AP_Bank != 0x00)
            {
                ret = RDDI_DAP_WriteDP(Debug_Header_Definitions.DP_SELECT, Debug_Header_Definitions.AP_Sel);

                if (ret != API_Definitions.RDDI_DAP_ERROR_CODE.RDDI_SUCCESS)
                    return ret;

                Debug_Header_Definitions.AP_Bank = 0x00;
            }

            // Bits 0x37 of CSW must read 0x12 before a block transfer. Otherwise those bits are
            // replaced, so 0x01 becomes (0x01 & ~0x37) | 0x12 = 0x12, and the new value is written
            // to the AP's CSW register.
            if ((Debug_Header_Definitions.CSW_Val & 0x37) != 0x12)
            {
                Debug_Header_Definitions.CSW_Val &= ~0x37u;
                Debug_Header_Definitions.CSW_Val |=  0x12;

                ret = RDDI_DAP_WriteAP(Debug_Header_Definitions.AP_CSW, Debug_Header_Definitions.CSW_Val);

                if (ret != API_Definitions.RDDI_DAP_ERROR_CODE.RDDI_SUCCESS)
                    return ret;
            }

            // Write TAR-Register:
            ret = RDDI_DAP_WriteAP(Debug_Header_Definitions.AP_TAR, adr);

            // TAR is loaded with the start address before any DRW access, and a failure here stops
            // the transfer.
            if (ret != API_Definitions.RDDI_DAP_ERROR_CODE.RDDI_SUCCESS)
                return ret;

            // Write DRW-Register:
            var ptrData = new List<Byte>();
            // Builds nMany bytes holding the same 32-bit value once per word, in the machine's
            // byte order. nMany 8 with value 0x11223344 gives two copies and numRepeats 2.
            for (var i = 0; i < nMany >> 2; i++)
                ptrData.AddRange(BitConverter.GetBytes(value));
            ret = (API_Definitions.RDDI_DAP_ERROR_CODE)DAP_RegWriteRepeat_Command(DeviceHandle, DAP_Ix, nMany >> 2, RDDI_DAP_Header_Definitions.DAP_AP_REG_DRW, ptrData.ToArray());
            // A timeout or sticky error reported by the repeat write is aborted in
            // RDDI_DAP_CheckStatus and comes back as RDDI_DAP_ERROR_MEMORY; it is not retried
            // here.
            ret = RDDI_DAP_CheckStatus(ret);

            if (ret != API_Definitions.RDDI_DAP_ERROR_CODE.RDDI_SUCCESS)            
                return ret;            

            // Even after a successful write, CTRL/STAT is read so that a sticky error raised
            // during the transfer turns into a failure code.
            ret = RDDI_DAP_StickyError();
            return ret;
        }

        /// <summary>
        /// Rdids the da p_ read block.
        /// </summary>
        /// <param name="adr">The adr.</param>
        /// <param name="data">The data.</param>
        /// <param name="nMany">The n many.</param>
        /// <returns>The error code.</returns>
        private  API_Definitions.RDDI_DAP_ERROR_CODE RDDI_DAP_ReadBlock(UInt32 adr, out List<Byte> data, UInt32 nMany)        
        {
            API_Definitions.RDDI_DAP_ERROR_CODE ret;
            var buff = new List<Byte>();

            // Every early return sets data to a new empty list, so callers always receive a
            // non-null list and tell failure by the code.
            if (DeviceHandle == IntPtr.Zero)
            {
                data = new List<Byte>();

                return API_Definitions.RDDI_DAP_ERROR_CODE.RDDI_DAP_ERROR_INTERNAL;
            }

            if (nMany == 0)
            {
                data = new List<Byte>();

                return API_Definitions.RDDI_DAP_ERROR_CODE.RDDI_DAP_ERROR_INTERNAL;
            }

            // Word Address    
            if ((nMany & 0x03) != 0x00)
            {
                data = new List<Byte>();

                return API_Definitions.RDDI_DAP_ERROR_CODE.RDDI_DAP_ERROR_INTERNAL;
            }
            
            if (nMany > Debug_Header_Definitions.RWPage)
            {
                data = new List<Byte>();

                return API_Definitions.RDDI_DAP_ERROR_CODE.RDDI_DAP_ERROR_INTERNAL;
            }

            // Same bank and CSW preparation as RDDI_DAP_WriteBlock, so a read that follows an
            // access to another bank still reaches CSW, TAR and DRW in bank 0.
            if (Debug_Header_Definitions.AP_Bank != 0)
            {
                ret = RDDI_DAP_WriteDP(Debug_Header_Definitions.DP_SELECT, Debug_Header_Definitions.AP_Sel);

                if (ret != API_Definitions.RDDI_DAP_ERROR_CODE.RDDI_SUCCESS)
                {
                    data = new List<Byte>();

                    return ret;
                }                    

                // Cleared only after SELECT is written, so a failed write leaves the cached bank
                // nonzero and the next block call tries the switch again.
                Debug_Header_Definitions.AP_Bank = 0;
            }

            // Assure CSW setting
            if ((Debug_Header_Definitions.CSW_Val & 0x37) != 0x12)
            {
                Debug_Header_Definitions.CSW_Val &= ~0x37u;
                Debug_Header_Definitions.CSW_Val |=  0x12;

                ret = RDDI_DAP_WriteAP(Debug_Header_Definitions.AP_CSW, Debug_Header_Definitions.CSW_Val);

                if (ret != API_Definitions.RDDI_DAP_ERROR_CODE.RDDI_SUCCESS)
                {
                    data = new List<Byte>();

                    return ret;
                }                    
            }

            // Write TAR-Register:
            ret = RDDI_DAP_WriteAP(Debug_Header_Definitions.AP_TAR, adr);

            if (ret != API_Definitions.RDDI_DAP_ERROR_CODE.RDDI_SUCCESS)
            {
                data = new List<Byte>();

                return ret;
            }
           
            // Read DRW-Register:
            var val = new UInt32[nMany >> 2];
            // The native call fills one UInt32 in val for each of the nMany >> 2 repeats
            // requested. All of those bytes are copied into data.
            ret = (API_Definitions.RDDI_DAP_ERROR_CODE)DAP_RegReadRepeatBlock_Command(DeviceHandle, DAP_Ix, nMany >> 2, RDDI_DAP_Header_Definitions.DAP_AP_REG_DRW, val);
            // Timeouts and sticky errors from the repeat read are aborted and reported as
            // RDDI_DAP_ERROR_MEMORY, and the words already in val are discarded.
            ret = RDDI_DAP_CheckStatus(ret);

            if (ret != API_Definitions.RDDI_DAP_ERROR_CODE.RDDI_SUCCESS)
            {
                data = new List<Byte>();

                return ret;
            }
                
            // The read words are kept only if CTRL/STAT shows no sticky error, so a detected
            // sticky error also yields empty data.
            ret = RDDI_DAP_StickyError();

            if (ret != API_Definitions.RDDI_DAP_ERROR_CODE.RDDI_SUCCESS)
            {
                data = new List<Byte>();

                return ret;
            }

            // Each word is expanded to four bytes in the machine's byte order, so nMany 16 reads
            // four words and returns 16 bytes.
            foreach (var word in val)
                buff.AddRange(BitConverter.GetBytes(word));
            data       = new List<Byte>(buff.Count);
            data.AddRange(buff);

            return ret;
        }

        /// <summary>
        /// Reads the DP.
        /// </summary>
        /// <param name="adr">The adr.</param>
        /// <param name="val">The value.</param>
        /// <returns>The error code.</returns>
        private API_Definitions.RDDI_DAP_ERROR_CODE RDDI_DAP_ReadDP(Byte adr, out UInt32 val)
        {
            // locked records that one RDDI_DAP_ERROR_MEMORY has already been seen. The first such
            // result retries the read, a second returns RDDI_DAP_ERROR_DEBUG, and any other code,
            // success included, ends the loop.
            var locked = false;
            API_Definitions.RDDI_DAP_ERROR_CODE ret;

            while (true)
            {
                // The byte address becomes a register number by dropping its low two bits, so DP
                // address 0x04 is register 1.
                ret = (API_Definitions.RDDI_DAP_ERROR_CODE)DAP_ReadReg_Command(DeviceHandle, DAP_Ix, adr >> 2, out val);
                ret = RDDI_DAP_CheckStatus(ret);

                if (ret != API_Definitions.RDDI_DAP_ERROR_CODE.RDDI_DAP_ERROR_MEMORY) break;

                if (locked)
                    return API_Definitions.RDDI_DAP_ERROR_CODE.RDDI_DAP_ERROR_DEBUG;

                locked = true;
            }

            return ret;
        }


        /// <summary>
        /// Rdids the da p_ write DP.
        /// </summary>
        /// <param name="adr">The adr.</param>
        /// <param name="val">The val.</param>
        /// <returns>The error code.</returns>
        private API_Definitions.RDDI_DAP_ERROR_CODE RDDI_DAP_WriteDP(Byte adr, UInt32 val)
        {
            // Same single-retry rule as RDDI_DAP_ReadDP. Because RDDI_DAP_CheckStatus turns a
            // timeout or sticky error into RDDI_DAP_ERROR_MEMORY after a successful abort, the
            // write is tried at most twice.
            var locked = false;
            API_Definitions.RDDI_DAP_ERROR_CODE ret;

            while (true)
            {
                ret = (API_Definitions.RDDI_DAP_ERROR_CODE)DAP_WriteReg_Command(DeviceHandle, DAP_Ix, adr >> 2, val);
                ret = RDDI_DAP_CheckStatus(ret);

                if (ret != API_Definitions.RDDI_DAP_ERROR_CODE.RDDI_DAP_ERROR_MEMORY) break;

                if (locked) 
                    return API_Definitions.RDDI_DAP_ERROR_CODE.RDDI_DAP_ERROR_DEBUG;

                locked = true;
            }

            return ret;
        }

        /// <summary>
        /// Rdids the da p_ write AP.
        /// </summary>
        /// <param name="adr">The adr.</param>
        /// <param name="val">The value.</param>
        /// <returns>The error code.</returns>
        private API_Definitions.RDDI_DAP_ERROR_CODE RDDI_DAP_WriteAP(Byte adr, UInt32 val)
        {           
            API_Definitions.RDDI_DAP_ERROR_CODE ret;

            // Write address bank select register
            if (((adr ^ Debug_Header_Definitions.AP_Bank) & 0xF0) != 0x00)
            {
                   // The high nibble of adr picks the AP register bank. SELECT is rewritten only
                   // when it differs from the cached AP_Bank, so adr 0xF8 with AP_Bank 0x00 writes
                   // AP_Sel | 0xF0. AP_Bank changes only on success, so a failed switch is
                   // attempted again on the next call, while this call still goes on to the
                   // register write.
                   ret = RDDI_DAP_WriteDP(Debug_Header_Definitions.DP_SELECT, Debug_Header_Definitions.AP_Sel | (adr & 0xF0u));

                if (ret == API_Definitions.RDDI_DAP_ERROR_CODE.RDDI_SUCCESS) 
                    Debug_Header_Definitions.AP_Bank = (Byte)(adr & 0xF0);
            }
            
            // Write to AP selected a address [3:2]
            adr &= 0x0F;
            // The register number is 4 plus the word index within the bank: after masking to the
            // low nibble, adr 0x04 maps to register 5 and adr 0xF8 to register 6. Only this
            // write's status is returned.
            ret = (API_Definitions.RDDI_DAP_ERROR_CODE)DAP_WriteReg_Command(DeviceHandle, DAP_Ix, 4 + (adr >> 2), val);
            ret = RDDI_DAP_CheckStatus(ret);

            return ret;
        }

        /// <summary>
        /// Rdids the da p_ check status.
        /// </summary>
        /// <param name="status">The status.</param>
        /// <returns>The error code.</returns>
        private API_Definitions.RDDI_DAP_ERROR_CODE RDDI_DAP_CheckStatus(API_Definitions.RDDI_DAP_ERROR_CODE status)
        {
            API_Definitions.RDDI_DAP_ERROR_CODE ret;
            // A timeout triggers an abort with DAPABORT, and a DP sticky error an abort with 0x0C.
            // Either case maps to RDDI_DAP_ERROR_MEMORY when the abort succeeds, or to the abort's
            // own code when it fails.
            switch (status)
            {
                case API_Definitions.RDDI_DAP_ERROR_CODE.RDDI_DAP_OPERATION_TIMEOUT: // Timeout
                     ret = RDDI_DAP_Abort(Debug_Header_Definitions.DAPABORT);
                      
                    if (ret != API_Definitions.RDDI_DAP_ERROR_CODE.RDDI_SUCCESS)
                        return ret;

                    return API_Definitions.RDDI_DAP_ERROR_CODE.RDDI_DAP_ERROR_MEMORY;

                // Sticky error
                case API_Definitions.RDDI_DAP_ERROR_CODE.RDDI_DAP_DP_STICKY_ERR:
                     ret = RDDI_DAP_Abort(0x0C);

                    if (ret != API_Definitions.RDDI_DAP_ERROR_CODE.RDDI_SUCCESS)
                        return ret;

                    return API_Definitions.RDDI_DAP_ERROR_CODE.RDDI_DAP_ERROR_MEMORY;
            }

            // Other codes pass through unchanged, so callers see native errors other than the two
            // handled above as they were returned.
            if (status != API_Definitions.RDDI_DAP_ERROR_CODE.RDDI_SUCCESS)
                return status;

            ret = API_Definitions.RDDI_DAP_ERROR_CODE.RDDI_SUCCESS;
            return ret;
        }

        /// <summary>
        /// Rdids the da p_ sticky error.
        /// </summary>
        /// <returns>The error code.</returns>
        private API_Definitions.RDDI_DAP_ERROR_CODE RDDI_DAP_StickyError()
        {
            API_Definitions.RDDI_DAP_ERROR_CODE ret;
            UInt32 dp_stat;
            // Uses the retrying DP read, so a timeout on the status read itself is aborted and
            // retried once before giving up.
            ret = RDDI_DAP_ReadDP(Debug_Header_Definitions.DP_CTRL_STAT, out dp_stat);

            if (ret != API_Definitions.RDDI_DAP_ERROR_CODE.RDDI_SUCCESS)
                return ret;

            ret = RDDI_DAP_CheckStickyError(dp_stat);
            return ret;
        }

        /// <summary>
        /// Rdids the da p_ check sticky error.
        /// </summary>
        /// <param name="dp_stat">The dp_stat.</param>
        /// <returns>The error code.</returns>
        private API_Definitions.RDDI_DAP_ERROR_CODE RDDI_DAP_CheckStickyError(UInt32 dp_stat)
        {
            var ret = API_Definitions.RDDI_DAP_ERROR_CODE.RDDI_SUCCESS;

            // The check depends on Port. For SW, any bit of 0xA0 being set, for example dp_stat
            // 0x20, triggers an abort with 0x0C. For JTAG, a set STICKYERR writes the read value
            // back to CTRL/STAT. Either path returns RDDI_DAP_ERROR_MEMORY once its clearing write
            // succeeds.
            switch (Port)
            {
                case SelectedPort.SW:
                     if ((dp_stat & 0xA0) != 0x00)
                     {
                          ret = RDDI_DAP_Abort(0x0C);

                          if(ret != API_Definitions.RDDI_DAP_ERROR_CODE.RDDI_SUCCESS)
                              return ret;

                          return API_Definitions.RDDI_DAP_ERROR_CODE.RDDI_DAP_ERROR_MEMORY;
                     }

                     break;

               case SelectedPort.JTAG:
                    if ((dp_stat & Debug_Header_Definitions.STICKYERR) != 0x00)
                    {
                         ret = RDDI_DAP_WriteDP(Debug_Header_Definitions.DP_CTRL_STAT, dp_stat);

                         if (ret != API_Definitions.RDDI_DAP_ERROR_CODE.RDDI_SUCCESS)
                             return ret;

                         return API_Definitions.RDDI_DAP_ERROR_CODE.RDDI_DAP_ERROR_MEMORY;
                    }

                    break;
            }

            return ret;
        }

        /// <summary>
        /// Rdids the da p_ abort.
        /// </summary>
        /// <param name="val">The val.</param>
        /// <returns>The error code.</returns>
        private API_Definitions.RDDI_DAP_ERROR_CODE RDDI_DAP_Abort(UInt32 val)
        {
            // Writes straight to DAP_REG_DP_ABORT through the native call, without
            // RDDI_DAP_CheckStatus. An abort that itself fails therefore returns its raw code and
            // cannot start another abort.
            return (API_Definitions.RDDI_DAP_ERROR_CODE)DAP_WriteReg_Command(DeviceHandle, DAP_Ix, RDDI_DAP_Header_Definitions.DAP_REG_DP_ABORT, val);
        }
    }
    #pragma warning restore 169
}
