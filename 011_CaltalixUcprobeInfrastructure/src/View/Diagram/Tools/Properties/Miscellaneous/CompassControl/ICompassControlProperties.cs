namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.CompassControl
{

    /// <summary>
    /// Marks the compass control, whose properties panel is opened with it.
    /// </summary>
    public interface ICompassControlProperties
    {

    }
}
