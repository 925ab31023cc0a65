namespace Caltalix.Ucprobe.Infrastructure.License
{
    /// <summary>
    /// Implemented by objects whose availability depends on the active licence.
    /// </summary>
    public interface ILicenseableObject
    {
       ///<summary>
       ///Returns a value that designates a view which is presented in the tool as an editor for a specific object contained in a workspace (diagram or screen)
       ///</summary>
        LicenseObjects LicenseObject { get; }
        /// <summary>
        /// Set from outside to reflect whether the current licence enables this object.
        /// </summary>
        bool IsEnabledWithCurrentLicense { get; set; }

    }
}
