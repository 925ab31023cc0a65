namespace Caltalix.Ucprobe.Common {
    /// <summary>
    /// Interface for registration.
    /// </summary>
    public interface IRegistrable {
        /// <summary>
        /// Gets the object prefix.
        /// </summary>
        /// <returns>
        /// Prefix that is used for registration.
        /// </returns>
        string GetObjectPrefix();
        /// <summary>
        /// Gets the registrable types.
        /// </summary>
        /// <returns>
        /// Registration type of the object.
        /// </returns>
        string GetRegistrableType();

        /// <summary>
        /// Gets the registered name.
        /// </summary>
        /// <returns>
        /// Name of the instance,
        /// </returns>
        string GetRegisteredName();
    }
}
