namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Writable
{

    /// <summary>
    /// Marks the button controls that write a value to the target.
    /// </summary>
    public interface IWritableButtonProperties
    {

    }
}
