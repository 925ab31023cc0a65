namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.LEDsControl
{
    /// <summary>
    /// The shape a LED is drawn with.
    /// </summary>
    public enum ShapeType
    {
        Ellipse,
        Rectangle,
        Triangle
    }
}
