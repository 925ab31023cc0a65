namespace Caltalix.Ucprobe.Common {
    /// <summary>
    /// Interface for registration statistics.
    /// </summary>
    public interface IRegistrableStats {
        /// <summary>
        /// Gets the registration type of registrable objects.
        /// </summary>
        /// <returns>
        /// String containing registration type.
        /// </returns>
        string GetRegistrableType();

        /// <summary>
        /// Registers the given registration name in the class.
        /// </summary>
        /// <param name="value">
        /// Value to register.
        /// </param>
        /// <param name="prefix">
        /// Prefix of the name.
        /// </param>
        void RegisterName(string value, string prefix);

        /// <summary>
        /// Deregisters the given registration name from the class.
        /// </summary>
        /// <param name="value">
        /// Value to deregister.
        /// </param>
        void DeregisterName(string value);

        /// <summary>
        /// Gets the registrable objects count.
        /// </summary>
        /// <returns>
        /// Number of registered objects.
        /// </returns>
        int GetRegistrableCount();

        /// <summary>
        /// Gets the prefix objects count.
        /// </summary>
        /// <param name="prefix">
        /// Prefix to check.
        /// </param>
        /// <returns>
        /// Number of registered objects with this prefix.
        /// </returns>
        int GetPrefixCount(string prefix);
    }
}
