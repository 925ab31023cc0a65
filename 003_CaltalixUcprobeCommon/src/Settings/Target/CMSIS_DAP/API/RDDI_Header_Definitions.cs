/*
 * Holds the RDDI log levels as an enum from 0 (FATAL) to 5 (TRACE), where a larger number names a
 * more detailed level.
 */
using System;

namespace Caltalix.Ucprobe.Common.Settings.Target.CMSIS_DAP.API
{
    /// <summary>
    /// RDDI Header Definitions
    /// </summary>
    internal sealed class RDDI_Header_Definitions
    {
        #region LogLevels Enum

        public enum LogLevels
        {
            RDDI_LOGLEVEL_FATAL = 0,
            RDDI_LOGLEVEL_ERROR = 1,
            RDDI_LOGLEVEL_WARNING = 2,
            RDDI_LOGLEVEL_INFO = 3,
            RDDI_LOGLEVEL_DEBUG = 4,
            RDDI_LOGLEVEL_TRACE = 5
        };

        #endregion
    }
}
