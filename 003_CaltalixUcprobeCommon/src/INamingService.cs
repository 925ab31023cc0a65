namespace Caltalix.Ucprobe.Common {
    /// <summary>
    ///     Classes that implements service naming interface provide the method to register models, viewmodels and 
    /// </summary>
    public interface INamingService {
        /// <summary>
        /// Performs registration of the class that provides registration service. Model, viewmodel, view and container.
        /// </summary>
        /// <param name="value">
        /// Value that implements IRegistrable interface.
        /// </param>
        /// <returns>
        /// Resulting value after registration. 
        /// </returns>
        string Register(IRegistrable value);

        /// <summary>
        /// Counterpart of Register. Deregister the same instance so its name can be released.
        /// </summary>
        void Deregister(IRegistrable value);
    }
}
