/*
 * Exception that carries a USB error code from ProbeCommunicationException's enum; the constructor
 * stores it in ErrorCode and passes no message to the base.
 */
using System;

namespace Caltalix.Ucprobe.Infrastructure.Exception.Communication
{

    public class USBDeviceException : System.Exception
    {
        public ProbeCommunicationException.USB_ErrorCodes ErrorCode { get; set; }

        public USBDeviceException(ProbeCommunicationException.USB_ErrorCodes error)
        {
            ErrorCode = error;
        }
    }
}
