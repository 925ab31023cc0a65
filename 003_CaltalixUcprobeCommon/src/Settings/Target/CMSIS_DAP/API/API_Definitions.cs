namespace Caltalix.Ucprobe.Common.Settings.Target.CMSIS_DAP.API
{
    public sealed class API_Definitions
    {
        /// <summary>
        /// These are the entry-point names exported by the native library. Each string must match
        /// the export exactly, since a renamed constant no longer resolves.
        /// </summary>
        internal const string RDDI_Open_FunctionName = "RDDI_Open";
        internal const string RDDI_Close_FunctionName = "RDDI_Close";
        internal const string RDDI_GetLastError_FunctionName = "RDDI_GetLastError";
        internal const string RDDI_SetLogCallback_FunctionName = "RDDI_SetLogCallback";
        internal const string DAP_GetInterfaceVersion_FunctionName = "DAP_GetInterfaceVersion";
        internal const string DAP_Configure_FunctionName = "DAP_Configure";
        internal const string DAP_Connect_FunctionName = "DAP_Connect";
        internal const string DAP_Disconnect_FunctionName = "DAP_Disconnect";
        internal const string DAP_GetSupportedOptimisationLevel_FunctionName = "DAP_GetSupportedOptimisationLevel";
        internal const string DAP_GetNumberOfDAPs_FunctionName = "DAP_GetNumberOfDAPs";
        internal const string DAP_GetDAPIDList_FunctionName = "DAP_GetDAPIDList";
        internal const string DAP_ReadReg_FunctionName = "DAP_ReadReg";
        internal const string DAP_WriteReg_FunctionName = "DAP_WriteReg";
        internal const string DAP_RegAccessBlock_FunctionName = "DAP_RegAccessBlock";
        internal const string DAP_RegWriteBlock_FunctionName = "DAP_RegWriteBlock";	
        internal const string DAP_RegReadBlock_FunctionName = "DAP_RegReadBlock";
        internal const string DAP_RegWriteRepeat_FunctionName = "DAP_RegWriteRepeat";
        internal const string DAP_RegReadRepeat_FunctionName = "DAP_RegReadRepeat";
        internal const string DAP_RegReadWaitForValue_FunctionName = "DAP_RegReadWaitForValue";
        internal const string DAP_Target_FunctionName = "DAP_Target";
        internal const string DAP_DefineSequence_FunctionName = "DAP_DefineSequence";
        internal const string DAP_RunSequence_FunctionName = "DAP_RunSequence";
        internal const string CMSIS_DAP_Detect_FunctionName = "CMSIS_DAP_Detect";
        internal const string CMSIS_DAP_Identify_FunctionName = "CMSIS_DAP_Identify";
        internal const string CMSIS_DAP_ConfigureInterface_FunctionName = "CMSIS_DAP_ConfigureInterface";
        internal const string CMSIS_DAP_DetectNumberOfDAPs_FunctionName = "CMSIS_DAP_DetectNumberOfDAPs";
        internal const string CMSIS_DAP_DetectDAPIDList_FunctionName = "CMSIS_DAP_DetectDAPIDList";
        internal const string CMSIS_DAP_Commands_FunctionName = "CMSIS_DAP_Commands";

        /// <summary>
        /// The backing type is int so that native return codes convert directly. Only RDDI_SUCCESS
        /// (0) counts as success in SUCCEDED, so warning codes such as RDDI_LICENSE_WARNING are
        /// treated as failures.
        /// </summary>
        public enum RDDI_DAP_ERROR_CODE : int
        {
            RDDI_SUCCESS = 0, // success
            RDDI_BADARG = 0x00000001, // Function call with bad argument(s)
            RDDI_INVHANDLE = 0x00000002, // Invalid argument
            RDDI_FAILED = 0x00000003, // Operation failed
            RDDI_TOOMANYCONNECTIONS = 0x00000004, // Too many connections open
            RDDI_BUFFER_OVERFLOW = 0x00000005, // Buffer too small
            RDDI_BROWSE_FAILED = 0x0000000C, // Browsing Windows registry failed
            RDDI_INTERNAL_ERROR = 0x0000000D, // internal error.
            RDDI_PARSE_FAILED = 0x0000000E, // parse operation failed
            RDDI_OUTOFMEM = 0x00000043, // Out of memory
            RDDI_EXTERNAL_CMD_FAILED = 0x0000006E, // error in executing external command
            RDDI_LICENSE_FAILED = 0x00000070, // License check failed to obtain a valid license
            RDDI_LICENSE_WARNING = 0x00008070, // License warning error.
            /// <summary>
            /// This is a cap on generic codes, not a code that is returned. The DAP ranges below
            /// it, starting at 0x1000 and 0x2000, still fall under this limit.
            /// </summary>
            RDDI_MAX_ERR = 0x0000FFFF, // used to limit generic errors

            /// <summary>
            /// Shares the value 0x1000 with RDDI_DAP_MULTI_REG_CMD_ERR, so a returned 0x1000 reads
            /// as whichever name comes first when converted to text.
            /// </summary>
            RDDI_DAP_ERR_START = 0x00001000, // start of IDAP errors
            // ARM CoreSight errors
            RDDI_DAP_MULTI_REG_CMD_ERR = 0x00001000, // Command contains both reads and writes and is too large (ie > optimisation level) 
            RDDI_DAP_DAPINUSE = 0x00001001, // Thrown in Acquire and Discovery when an LDS is already using a DAP.
            RDDI_DAP_NOT_CONFIGURED = 0x00001002, // Connect called without Configure
            RDDI_DAP_NOT_CONNECTED = 0x00001003, // dap function called without connect (or connect failed)
            RDDI_DAP_CONFIG_CONNECTED = 0x00001004, // Configure called after connect
            RDDI_DAP_CONNECT_INUSE = 0x00001005, // Thrown by Connect to switch on one of RDDI_CONNECT_TO_NOTDAPINSTANCE and RDDI_CONNECT_TO_DAPINUSE.
            RDDI_DAP_LEVEL1_NOT_IMPL = 0x00001006, // Interface does not support optimisation level 1
            RDDI_DAP_LEVEL2_NOT_IMPL = 0x00001007, // Interface does not support optimisation level 2
            RDDI_DAP_CONFIG_FAILED = 0x00001008, // parse of config string or file failed
            RDDI_DAP_CONFIG_FILE_NOT_FOUND = 0x00001009, // Thrown when the optional filename in the Configure options is provided but not found.
            RDDI_DAP_CONFIG_FILE_INVALID = 0x0000100A, // Thrown when the optional file contents in the Configure options is invalid.
            RDDI_DAP_CONNECT_FAILED = 0x0000100B, // Connect failed to connect to specified DAP or autodetect a valid DAP
            RDDI_DAP_CONNECTION_LOST = 0x0000100C, // connection was lost
            RDDI_DAP_OPERATION_FAILED = 0x0000100D, // generic operation failure
            RDDI_DAP_OPERATION_TIMEOUT = 0x0000100E, // timeout condition
            RDDI_DAP_DP_STICKY_ERR = 0x0000100f, // debug port operation returned WAIT meaning sticky error bits 
                                          // have been set somewhere (IDAP exit due to this).  code which checks for this should
                                          // call debug port operation again with appropriate action code to clear sticky bits.
            RDDI_DAP_NCONT_STALL = 0x00001010, // stall condition after debug port operation returned OK
            RDDI_DAP_BAD_REGISTER_ID = 0x00001011, // bad reg ID - Legacy 
            RDDI_DAP_REGISTER_NOT_SUPPORTED = 0x00001012, // bad reg ID - Legacy 
            RDDI_DAP_NO_MATCH = 0x00001013, // utility - search mechanisms fell through
            RDDI_DAP_MEMAP_UNSUPPORTED = 0x00001014, // MEMAP is not yet supported.

            /// <summary>
            /// These three codes follow straight after 0x1014 and stay inside the 0x1000 range,
            /// below the 0x2000 block.
            /// </summary>
            RDDI_TARGET_COMMAND_RESPONSE_TOO_SMALL = 0x00001015, // The response we got back from a target command was too small
            RDDI_TARGET_CMD_ERROR = 0x00001016, // A target command returned an error
            RDDI_COMMUNICATION_ERROR = 0x00001017, // A communication error occurred

            /// <summary>
            /// Marks the start of the 0x2000 block. The codes that follow are consecutive, from
            /// 0x2001 to 0x2009.
            /// </summary>
            RDDI_DAP_ERROR = 0x00002000, // start of IDAP errors
	        // publically documented errors (as returned by DAP_GetLastError)
            RDDI_DAP_ERROR_NO_DLL = 0x00002001, // problem opening dll
            RDDI_DAP_ERROR_INTERNAL = 0x00002002, // internal error
            RDDI_DAP_ERROR_POWER = 0x00002003, // problem powering up DAP
            RDDI_DAP_ERROR_DEBUG = 0x00002004, // problem with the debug port
            RDDI_DAP_ERROR_MEMORY = 0x00002005, // problem with memory transactions - see DAP_MemTransStat function
            RDDI_DAP_ERROR_INUSE = 0x00002006, // device is already in use
            RDDI_DAP_ERROR_SWJ = 0x00002007, // not possible to power-up the debug module using Turn-around mechanism; may have to resort to SWJ mechanism instead. 

            // Extra internal RDDI error codes
            CONNECTION_OPTIONS_EMPTY = 0x00002008, // trying to open connection to DAP, but options string is empty - need to select at least one option    
            UNKNOWN_ERROR = 0x00002009 // Should never get this error
        }
    }
}
