namespace Caltalix.Ucprobe.Common.Mutual.ObjProperties {
    /// <summary>
    /// Marks a screen that holds data screen properties.
    /// </summary>
    public interface IDataScreenProperties {
    }
}
