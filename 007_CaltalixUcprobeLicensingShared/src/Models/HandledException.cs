/*
 * Declares a serializable exception type with the standard four constructors, including the
 * protected one that restores state from SerializationInfo during deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace Caltalix.Ucprobe.Licensing.Shared.Models {
    [Serializable]
    public class HandledException : System.Exception {
        public HandledException() { }

        public HandledException(string message) : base(message) { }


        [System.Security.SecuritySafeCritical]
        protected HandledException(SerializationInfo info, StreamingContext context) : base(info, context) { }


        public HandledException(string message, Exception innerException) : base(message, innerException) { }
    }
}
