using Caltalix.Ucprobe.Infrastructure.Model;

namespace Caltalix.Ucprobe.Infrastructure.Exception.Communication
{
    /// <summary>
    /// A failure of the link to the target, with the interface it happened on, a short hint and
    /// the message shown to the user.
    /// </summary>
    public class ProbeCommunicationException : System.Exception
    {
        /// <summary>
        /// Windows Sockets error codes (WSA*), as SocketException.ErrorCode gives them.
        /// </summary>
        public enum SocketErrorCodes
        {
            Interrupted = 10004,
            AccessDenied = 10013,
            BadAddress = 10014,
            InvalidParameter = 10022,
            TooManyOpenFiles = 10024,
            OperationWouldBlock = 10035,
            OperationInProgress = 10036,
            InprogressAlready = 10037,
            NotSocket = 10038,
            DestinationAddressRequired = 10039,
            MessageSize = 10040,
            ProtocolType = 10041,
            ProtocolOption = 10042,
            ProtocolNotSupported = 10043,
            SocketNotSupported = 10044,
            OperationNotSupported = 10045,
            ProtocolFamilyNotSupported = 10046,
            AddressFamilyNotSupported = 10047,
            AddressAlreadyInUse = 10048,
            AddressNotAvailable = 10049,
            NetworkDown = 10050,
            NetworkUnreachable = 10051,
            NetworkReset = 10052,
            ConnectionAborted = 10053,
            ConnectionReset = 10054,
            NoBufferSpace = 10055,
            IsConnected = 10056,
            Notconnected = 10057,
            Shutdown = 10058,
            TimedOut = 10060,
            ConnectionRefused = 10061,
            HostDown = 10064,
            HostUnreachable = 10065,
            ProcessLimit = 10067,
            SystemNotReady = 10091,
            VersionNotSupported = 10092,
            NotInitialized = 10093,
            Disconnecting = 10101,
            TypeNotFound = 10109,
            HostNotFound = 11001,
            TryAgain = 11002,
            NoRecovery = 11003,
            NoData = 11004
        }

        /// <summary>
        /// Win32 error codes the USB driver calls give back (GetLastError).
        /// </summary>
        public enum USB_ErrorCodes
        {
            NO_ERROR = 0,
            ERROR_SEM_TIMEOUT = 121
        }

        /// <summary>
        /// What went wrong on the serial port.
        /// </summary>
        public enum RS232_ErrorCodes
        {
            NO_ERROR,
            CONNECTION_TIMED_OUT
        }

        public Definitions.InterfaceType InterfaceType { get; set; }

        public string ExceptionErrorHint { get; set; }

        public string ExceptionMessage { get; set; }

        public System.Exception OriginalException { get; set; }

        public SocketErrorCodes ErrorCode { get; set; }

        public USB_ErrorCodes ErrorCodeForUsbInterface { get; set; }

        public RS232_ErrorCodes ErrorCodeForRS232Interface { get; set; }
    }
}
