using System;

namespace Caltalix.Ucprobe.Licensing.Shared.Models
{
    /// <summary>
    /// ActivateLicenseResult
    /// </summary>
    [Serializable]
    public enum ActivateLicenseResult
    {
        /// <summary>
        /// The activation match successfull
        /// </summary>
        ActivationSuccesfull = 0,
        /// <summary>
        /// The license is already activated
        /// </summary>
        LicenseIsAlreadyActivated = 1,
        /// <summary>
        /// The license not found
        /// </summary>
        LicenseNotFound = 2,
        /// <summary>
        /// The time on the client computer is incorrect
        /// </summary>
        ErrorIncorrectTimeOnClientComputer = 3,
        /// <summary>
        /// the error activation
        /// </summary>
        ServerErrorPleaseContactCaltalix = 4
    }

    /// <summary>
    ///  Statistic
    /// </summary>
    public enum EventType
    {


        /// <summary>
        /// Numbering starts at 1, so default(EventType), which is 0, matches no named member.
        /// </summary>
        PurchaseIsMade = 1,
        LicenseIsActivated = 2,
        LicenseIsDeactivated = 3,
        RecurencePaymentDoesNotGoThrough = 4,
        ExceptionOccured = 5

    }


    public enum Source
    {
        /// <summary>
        /// WebService is 0 and therefore the default value of a Source.
        /// </summary>
        WebService = 0,
        WebManager = 1,
        Probe = 2,
        FastSpring = 3
    }

    public enum LogCategory
    {
        /// <summary>
        /// Implicitly numbered 0 to 9 in declaration order. Inserting a member renumbers every
        /// member after it.
        /// </summary>
        None,
        Database,
        PageRequest,
        PageAjaxRequest,
        UnauthorizedRequest,
        Customer,
        User,
        PurchaseOrder,
        Invoice,
        License
    }
}
